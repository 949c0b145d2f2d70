using System;
using System.Linq;
using servers;
using SolvaDex;
using Xunit;

namespace SyvaVia.Tests
{
    // Avisos do WsAtualizacao (stand-in) trazidos para o banco por Alertas.PegaAvisos.
    public class AlertasTests
    {
        [Fact]
        public void PegaAvisos_grava_so_os_avisos_do_sistema_posteriores_ao_ultimo()
        {
            using (var banco = new BancoStandIn())
            using (var servidor = new AtualizacaoServidor())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("wsgosoft.wsatualizacao", servidor.Url + "WsAtualizacao.asmx");
                LicencaDoBanco(banco);
                banco.Resposta("AlertaProcessoDetalhe", new[] { "data" }, new object[] { "2026-12-10T08:00:00" });
                servidor.Avisos.Add(new AtualizacaoServidor.Aviso { Codigo = 1, Sistema = 85, Descricao = "Versão 5.1 liberada", DataInclusao = new DateTime(2026, 12, 1), DataBaixa = new DateTime(2027, 1, 1) });
                servidor.Avisos.Add(new AtualizacaoServidor.Aviso { Codigo = 2, Sistema = 85, Descricao = "Manutenção programada", DataInclusao = new DateTime(2026, 12, 11), DataBaixa = new DateTime(2027, 1, 1), Push = true });
                servidor.Avisos.Add(new AtualizacaoServidor.Aviso { Codigo = 3, Sistema = 82, Descricao = "Novo eSocial", DataInclusao = new DateTime(2026, 12, 12), DataBaixa = new DateTime(2027, 1, 1) });

                new Alertas().PegaAvisos(null, "CND@AVISOS");

                var gravados = banco.Comandos().Where(c => c.StartsWith("EXEC AVISOSATUALIZA_OPERACAO")).ToList();
                Assert.Single(gravados);
                Assert.Contains("@p_codigo=2 | @p_descricao=Manutenção programada", gravados[0]);
                Assert.Contains("@p_chave=CND@AVISOS", gravados[0]);
                Assert.Contains("@p_Push=True", gravados[0]);
                var pedido = servidor.Requisicoes.Single(r => r.Operacao == "Avisos_ListaNovo");
                Assert.Equal("12", pedido.Parametros["Cliente"]);
                Assert.StartsWith("2026-12-10T08:00:00", pedido.Parametros["dt_ult_aviso"]);
            }
        }

        [Fact]
        public void PegaAvisos_grava_cada_aviso_com_a_sua_propria_chave()
        {
            using (var banco = new BancoStandIn())
            using (var servidor = new AtualizacaoServidor())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("wsgosoft.wsatualizacao", servidor.Url + "WsAtualizacao.asmx");
                LicencaDoBanco(banco);
                banco.Resposta("AlertaProcessoDetalhe", new[] { "data" }, new object[] { "2026-12-10T08:00:00" });
                servidor.Avisos.Add(new AtualizacaoServidor.Aviso { Codigo = 4, Sistema = 85, Descricao = "Seguro a vencer", DataInclusao = new DateTime(2026, 12, 11), DataBaixa = new DateTime(2027, 1, 1), Chave = "SEGUROS" });
                servidor.Avisos.Add(new AtualizacaoServidor.Aviso { Codigo = 5, Sistema = 85, Descricao = "Versão 5.2 liberada", DataInclusao = new DateTime(2026, 12, 12), DataBaixa = new DateTime(2027, 1, 1) });
                servidor.Avisos.Add(new AtualizacaoServidor.Aviso { Codigo = 6, Sistema = 85, Descricao = "Contrato a vencer", DataInclusao = new DateTime(2026, 12, 13), DataBaixa = new DateTime(2027, 1, 1), Chave = "CONTRATOS" });

                new Alertas().PegaAvisos(null, "CND@AVISOS");

                var gravados = banco.Comandos().Where(c => c.StartsWith("EXEC AVISOSATUALIZA_OPERACAO")).ToList();
                Assert.Equal(3, gravados.Count);
                Assert.Contains("@p_codigo=4 |", gravados[0]);
                Assert.Contains("@p_chave=SEGUROS", gravados[0]);
                Assert.Contains("@p_codigo=5 |", gravados[1]);
                Assert.Contains("@p_chave=CND@AVISOS", gravados[1]);
                Assert.Contains("@p_codigo=6 |", gravados[2]);
                Assert.Contains("@p_chave=CONTRATOS", gravados[2]);
            }
        }

        /// <summary>Chave e cliente da licença (xxxSP_PARAMSISTEMA_LISTA), lidos por LicencaFuncionalidades.</summary>
        internal static void LicencaDoBanco(BancoStandIn banco)
        {
            banco.Resposta("CNDSP_PARAMSISTEMA_LISTA", new[] { "codigo", "chave", "valor", "descricao" },
                new object[] { "0", "TELMERIX8502", CryptorEngine.Encrypt("ABCD-1234", true), "" },
                new object[] { "0", "TELMERIX8507", CryptorEngine.Encrypt("12", true), "" });
        }
    }
}
