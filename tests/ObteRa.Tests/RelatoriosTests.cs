using System;
using Xunit;

namespace ObteRa.Tests
{
    // O10 (favorecidos pela fila), O8 (DIRF por beneficiário) e O2 (conciliação bancária): PDF com os dados lidos.
    public class RelatoriosTests
    {
        [Fact]
        public void Relatorio_de_favorecidos_pela_fila()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("CNDSP_Relatorio_Favorecidos",
                    Ambiente.Tabela("Table", new[] { "logo" }, new object[] { "" }),
                    Ambiente.Tabela("Table1", new[] { "codigo", "nome" }, new object[] { "12", "Jardins e Cia" }, new object[] { "15", "Eletrica Luz" }));

                var descritor = new RelatorioFavorecidos(10, 20, 1, "maria");
                string pdf = Fila.Pdf(Fila.Executar(amb, descritor, "CND@RelatorioFavorecidos"));

                Assert.Contains("12 Jardins e Cia - classificacao 1", pdf);
                Assert.Contains("15 Eletrica Luz - classificacao 1", pdf);
                Assert.Contains("EXEC CNDSP_Relatorio_Favorecidos | @p_Codigo_Inicial=10 | @p_Codigo_Final=20 | @p_sistema=85", amb.Comandos());
            }
        }

        [Fact]
        public void Dirf_por_beneficiario()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("GLBSP_DIRF_RELATORIO",
                    Ambiente.Tabela("Table", new[] { "logo" }, new object[] { "" }),
                    Ambiente.Tabela("Table1", new[] { "ano", "beneficiario", "rendimento" }, new object[] { "2025", "Joao da Silva", "48000,00" }));

                var descritor = new RelDirf(true, false, false, 1, 99, null, null, null, null, 1, 2025, "123", false, null, 85);
                string pdf = Relatorio.Pdf(new RelDirfProcess(descritor).Imprimir());

                Assert.Contains("Ano 2025: Joao da Silva 48000,00", pdf);
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC GLBSP_DIRF_RELATORIO | @p_ProcessarCondominio=True | @p_ProcessarImoveis=False") && c.Contains("@p_Ano=2025 | @p_Cod_Beneficiario=123"));
            }
        }

        [Fact]
        public void Conciliacao_bancaria_do_periodo()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("GLBSP_CONCILIACAO_RELAT",
                    Ambiente.Tabela("Table", new[] { "logo" }, new object[] { "" }),
                    Ambiente.Tabela("Table1", new[] { "conta" }, new object[] { "7" }),
                    Ambiente.Tabela("Table2", new[] { "historico", "valor" }),
                    Ambiente.Tabela("Table3", new[] { "historico", "valor" }, new object[] { "Tarifa bancaria", "-12,50" }));

                var descritor = new RelatorioConciliacao(7, 7, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), false, 1);
                string pdf = Relatorio.Pdf(new RelatorioConciliacaoProcess(descritor).Imprimir());

                Assert.Contains("Tarifa bancaria -12,50", pdf);
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC GLBSP_CONCILIACAO_RELAT | @p_CONTABANC_INICIAL=7 | @p_CONTABANC_FINAL=7 | @p_DATA_INICIAL=2026-11-01"));
            }
        }
    }
}
