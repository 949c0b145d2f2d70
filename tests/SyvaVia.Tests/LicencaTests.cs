/*
 * Checks the refusal paths of Licenca.Ativacao, starting from parameters that hold only the
 * encrypted licensed-for name and customer key. LicencaServidor records each request and answers
 * Get_Ativacao with a not-found status; one test instead points at a port where nothing is
 * listening. Each case must leave LicencaAtivada false and write the encrypted value False under a
 * parameter key. Each case also checks whether the licence service was contacted at all. Every
 * test registers the rows and calls LeLicenca before Ativacao.
 */
using System.Linq;
using servers;
using SolvaDex;
using Xunit;

namespace SyvaVia.Tests
{
    // Ativação e validação da licença. A instalação parte do que uma instalação sem licença tem
    // (o nome "licenciado para" e a chave digitada pelo cliente, nada ativado); o stand-in do WsLicenca
    // sempre recusa e só os caminhos de recusa do próprio código rodam (nada é ativado).
    public class LicencaTests
    {
        /// <summary>
        /// Both values are registered encrypted. The Ativacao calls that are meant to match pass
        /// the same name and key as plain text.
        /// </summary>
        private static void InstalacaoSemLicenca(BancoStandIn banco)
        {
            banco.Resposta("CNDSP_PARAMSISTEMA_VALOR_LISTA", new[] { "chave", "valor" },
                new object[] { "TELMERIX8501", CryptorEngine.Encrypt("Condomínio Teste", true) },
                new object[] { "TELMERIX8502", CryptorEngine.Encrypt("ABCD-1234", true) });
        }

        private static string Gravado(bool valor)
        {
            return " | @p_VALOR=" + CryptorEngine.Encrypt(valor.ToString(), true) + " ";
        }

        [Fact]
        public void Ativacao_recusada_pelo_servidor_de_licencas_grava_o_sistema_desativado()
        {
            using (var banco = new BancoStandIn())
            using (var servidor = new LicencaServidor())
            {
                Configuracao.Banco(banco, 85);
                // Points the licence web service setting at the local server's WsLicenca.asmx.
                Configuracao.Definir("wsgosoft.wslicenca", servidor.Url + "WsLicenca.asmx");
                InstalacaoSemLicenca(banco);
                var licenca = new Licenca(85, banco.StringConexao);
                licenca.LeLicenca();

                int status = licenca.Ativacao("Condomínio Teste", "ABCD-1234");

                // A refusal comes back as the server's status code converted to int, not as an
                // exception.
                Assert.Equal(int.Parse(LicencaServidor.StatusLicencaNaoEncontrada), status);
                Assert.False(licenca.LicencaAtivada);
                Assert.False(licenca.ServidorAtivado);
                var ativacao = servidor.Requisicoes.Single(r => r.Operacao == "Get_Ativacao");
                // The client is sent as 0 and the system as 85. The token is checked against
                // LicencaServidor.Token built from the key and the system code padded to eight
                // digits, 00000085.
                Assert.Equal("0", ativacao.Parametros["Cliente"]);
                Assert.Equal("85", ativacao.Parametros["Sistema"]);
                Assert.Equal(LicencaServidor.Token("ABCD-1234", "00000085"), ativacao.Parametros["token"]);
                // A refused activation stops before asking for the next validation.
                Assert.DoesNotContain(servidor.Requisicoes, r => r.Operacao == "Get_ProximaValidacao");
                Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC CNDSP_PARAMSISTEMA_OPERACAO") && c.Contains("@p_CHAVE=TELMERIX8506" + Gravado(false)));
            }
        }

        [Fact]
        public void Nome_chave_ou_chave_de_avaliacao_que_nao_conferem_sao_recusados_sem_consultar_o_servidor()
        {
            using (var banco = new BancoStandIn())
            using (var servidor = new LicencaServidor())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("wsgosoft.wslicenca", servidor.Url + "WsLicenca.asmx");
                InstalacaoSemLicenca(banco);
                var licenca = new Licenca(85, banco.StringConexao);
                licenca.LeLicenca();

                // Each mismatch gives its own EStatusProdutoFiscal value: first a different name,
                // then a different key, then a key containing '@'.
                Assert.Equal((int)EStatusProdutoFiscal.LicensedForIncorreto, licenca.Ativacao("Outro Condomínio", "ABCD-1234"));
                Assert.Equal((int)EStatusProdutoFiscal.ChaveIncorreta, licenca.Ativacao("Condomínio Teste", "ABCD-9999"));
                // Chave de avaliação ('@'): nenhuma é aceita.
                Assert.Equal((int)EStatusProdutoFiscal.ChaveIncorreta, licenca.Ativacao("Condomínio Teste", "ABCD-1234@1234567890"));

                Assert.False(licenca.LicencaAtivada);
                // All three refusals are decided without the server, which receives no request.
                Assert.Empty(servidor.Requisicoes);
                // Each refusal writes the deactivated value once, so three calls produce three
                // writes.
                Assert.Equal(3, banco.Comandos().Count(c => c.StartsWith("EXEC CNDSP_PARAMSISTEMA_OPERACAO") && c.Contains("@p_CHAVE=TELMERIX8506" + Gravado(false))));
            }
        }

        [Fact]
        public void Sem_resposta_do_servidor_de_licencas_o_servidor_e_gravado_desativado()
        {
            using (var banco = new BancoStandIn())
            {
                Configuracao.Banco(banco, 85);
                // Porta livre sem ninguém escutando: o serviço de licenças não responde.
                var livre = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                // Binding port 0 gets a free port from the system. Stopping the listener straight
                // away leaves that port closed, so the connection is refused.
                livre.Start();
                int porta = ((System.Net.IPEndPoint)livre.LocalEndpoint).Port;
                livre.Stop();
                Configuracao.Definir("wsgosoft.wslicenca", "http://127.0.0.1:" + porta + "/WsLicenca.asmx");
                InstalacaoSemLicenca(banco);
                var licenca = new Licenca(85, banco.StringConexao);
                licenca.LeLicenca();

                // With no service the call throws instead of returning a status, and any exception
                // type is accepted.
                Assert.ThrowsAny<System.Exception>(() => licenca.Ativacao("Condomínio Teste", "ABCD-1234"));

                Assert.False(licenca.LicencaAtivada);
                Assert.False(licenca.ServidorAtivado);
                // Here the deactivated value goes under a key made of IdentificacaoServidor
                // followed by "@8500", not under TELMERIX8506.
                Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC CNDSP_PARAMSISTEMA_OPERACAO") && c.Contains("@p_CHAVE=" + licenca.IdentificacaoServidor + "@8500" + Gravado(false)));
            }
        }
    }
}
