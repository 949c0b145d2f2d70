using System.Linq;
using servers;
using SolvaDex;
using Xunit;

namespace SyvaVia.Tests
{
    // F3: ativação e validação da licença perguntam ao WsLicenca do endereço configurado; o stand-in
    // sempre recusa e o próprio caminho de recusa do código roda (nada é ativado).
    public class LicencaTests
    {
        [Fact]
        public void Ativacao_recusada_pelo_servidor_de_licencas_desativa_o_sistema()
        {
            using (var banco = new BancoStandIn())
            using (var servidor = new LicencaServidor())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("wsgosoft.wslicenca", servidor.Url + "WsLicenca.asmx");
                string maquina = Licenca.GetIdentificacaoServidor();
                banco.Resposta("CNDSP_PARAMSISTEMA_VALOR_LISTA", new[] { "chave", "valor" },
                    new object[] { "TELMERIX8501", CryptorEngine.Encrypt("Condomínio Teste", true) },
                    new object[] { "TELMERIX8502", CryptorEngine.Encrypt("ABCD-1234", true) },
                    new object[] { "TELMERIX8503", CryptorEngine.Encrypt("01/01/1980", true) },
                    new object[] { "TELMERIX8506", CryptorEngine.Encrypt("True", true) },
                    new object[] { "TELMERIX8507", CryptorEngine.Encrypt("12", true) },
                    new object[] { maquina + "@8500", CryptorEngine.Encrypt("True", true) });

                var licenca = new Licenca(85, banco.StringConexao);
                licenca.LeLicenca();
                Assert.True(licenca.LicencaAtivada);

                int status = licenca.Ativacao("Condomínio Teste", "ABCD-1234");

                Assert.Equal(1, status);
                Assert.False(licenca.LicencaAtivada);
                var ativacao = servidor.Requisicoes.Single(r => r.Operacao == "Get_Ativacao");
                Assert.Equal("12", ativacao.Parametros["Cliente"]);
                Assert.Equal("85", ativacao.Parametros["Sistema"]);
                Assert.Equal(LicencaServidor.Token("ABCD-1234", "00120085"), ativacao.Parametros["token"]);
                Assert.Contains("EXEC CNDSP_PARAMSISTEMA_OPERACAO | @p_Tp=U | @p_CODIGO=0 | @p_CHAVE=TELMERIX8506 | @p_VALOR=" + CryptorEngine.Encrypt("False", true) + " | @p_IMAGEM=", banco.Comandos());
            }
        }

        [Fact]
        public void Sem_resposta_do_servidor_apos_o_prazo_offline_o_servidor_e_desativado()
        {
            using (var banco = new BancoStandIn())
            {
                Configuracao.Banco(banco, 85);
                // Porta livre sem ninguém escutando: o serviço de licenças não responde.
                var livre = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                livre.Start();
                int porta = ((System.Net.IPEndPoint)livre.LocalEndpoint).Port;
                livre.Stop();
                Configuracao.Definir("wsgosoft.wslicenca", "http://127.0.0.1:" + porta + "/WsLicenca.asmx");
                string maquina = Licenca.GetIdentificacaoServidor();
                string ontem = System.DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy");
                banco.Resposta("CNDSP_PARAMSISTEMA_VALOR_LISTA", new[] { "chave", "valor" },
                    new object[] { "TELMERIX8501", CryptorEngine.Encrypt("Condomínio Teste", true) },
                    new object[] { "TELMERIX8502", CryptorEngine.Encrypt("ABCD-1234", true) },
                    new object[] { "TELMERIX8503", CryptorEngine.Encrypt("01/01/1980", true) },
                    new object[] { "TELMERIX8506", CryptorEngine.Encrypt("True", true) },
                    new object[] { "TELMERIX8507", CryptorEngine.Encrypt("12", true) },
                    new object[] { maquina + "@8500", CryptorEngine.Encrypt("True", true) },
                    new object[] { maquina + "@8502", CryptorEngine.Encrypt(ontem, true) });
                var licenca = new Licenca(85, banco.StringConexao);
                licenca.LeLicenca();

                Assert.ThrowsAny<System.Exception>(() => licenca.Ativacao("Condomínio Teste", "ABCD-1234"));

                Assert.False(licenca.ServidorAtivado);
                Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC CNDSP_PARAMSISTEMA_OPERACAO") && c.Contains("@p_CHAVE=" + maquina + "@8500 | @p_VALOR=" + CryptorEngine.Encrypt("False", true) + " "));
            }
        }
    }
}
