/*
 * Tests for reports whose PDF must contain the rows that the mocked procedure results supply. One
 * report runs through the request queue (Fila.Executar), the others through their process's
 * Imprimir. The bank-statement tests check the order of writes: the file header returns an id, the
 * detail rows are inserted, and reconciliation runs with that id, or a transaction is rolled back
 * when a row fails. Results are passed to amb.Resposta as DataSet-style tables "Table", "Table1"
 * and so on. The first of these holds only an empty logo.
 */
using System;
using System.Linq;
using Xunit;

namespace ObteRa.Tests
{
    // Relatórios de favorecidos (pela fila), DIRF por beneficiário e conciliação bancária: PDF com os dados lidos.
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
                // The class string selects which report the queued descriptor runs as.
                string pdf = Fila.Pdf(Fila.Executar(amb, descritor, "CND@RelatorioFavorecidos"));

                Assert.Contains("12 Jardins e Cia - classificacao 1", pdf);
                Assert.Contains("15 Eletrica Luz - classificacao 1", pdf);
                // @p_sistema=85 is not among the descriptor's arguments, so the process adds it.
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

                // Arguments are positional: the first three flags become @p_ProcessarCondominio
                // and @p_ProcessarImoveis, and 2025 and "123" become @p_Ano and
                // @p_Cod_Beneficiario.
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
                // Table2 is empty, so the report must still render when one section has no rows.
                amb.Resposta("GLBSP_CONCILIACAO_RELAT",
                    Ambiente.Tabela("Table", new[] { "logo" }, new object[] { "" }),
                    Ambiente.Tabela("Table1", new[] { "conta" }, new object[] { "7" }),
                    Ambiente.Tabela("Table2", new[] { "historico", "valor" }),
                    Ambiente.Tabela("Table3", new[] { "historico", "valor" }, new object[] { "Tarifa bancaria", "-12,50" }));

                var descritor = new RelatorioConciliacao(7, 7, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), false, 1);
                string pdf = Relatorio.Pdf(new RelatorioConciliacaoProcess(descritor).Imprimir());

                Assert.Contains("Tarifa bancaria -12,50", pdf);
                // Dates reach the procedure as yyyy-MM-dd whatever the culture.
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC GLBSP_CONCILIACAO_RELAT | @p_CONTABANC_INICIAL=7 | @p_CONTABANC_FINAL=7 | @p_DATA_INICIAL=2026-11-01"));
            }
        }
        [Fact]
        public void Fichas_de_vales_impressas_e_depois_exportadas_em_pdf()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("GLBSP_IMPRESSAO_FICHAS_VALES",
                    Ambiente.Tabela("Table", new[] { "logo" }, new object[] { "" }),
                    Ambiente.Tabela("Table1", new[] { "numero", "favorecido", "data", "valor" }, new object[] { "101", "Joao da Silva", "05/11/2026", "150,00" }),
                    Ambiente.Tabela("Table2", new[] { "nome" }, new object[] { "Aurora Adm" }));

                // Imprimir() runs first; Relatorio() then returns the PDF bytes, which are decoded
                // as ISO-8859-1 so the text can be searched.
                var processo = new ImpressaoFichasValesProcess(new ImpressaoFichasVales(100, 110, false, 1, "maria"));
                Assert.NotNull(processo.Imprimir());
                string pdf = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(processo.Relatorio());

                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("101 Joao da Silva 05/11/2026 150,00", pdf);
            }
        }

        [Fact]
        public void Extrato_lido_e_gravado_e_conciliado()
        {
            using (var amb = new Ambiente())
            {
                // The "cbarquiv" result gives the file id, 88, that GravaArquivo returns and that
                // the detail rows and the reconciliation then use.
                amb.Resposta("cbarquiv", Ambiente.Tabela("t", new[] { "id" }, new object[] { "88" }));
                amb.Resposta("GLBSP_PROCESSA_CONCILIACAO", Ambiente.Tabela("t", new[] { "linhas_afetadas" }, new object[] { "2" }));
                string[] colunas = { "BANCO", "DATA_ARQUIVO", "TAMANHO", "AGENCIA", "DAC_AGENCIA", "CONTA_CORRENTE", "DAC_CONTA_CORRENTE", "NUMERO_ARQUIVO",
                                     "TIPO_REGISTRO", "DATA", "VALOR", "SINAL", "CATEGORIA", "CODIGO", "HISTORICO", "DOCTO", "SEQ_REGISTRO" };
                var extrato = Ambiente.Tabela("extrato", colunas,
                    new object[] { "341", "30/11/2026", "240", "1234", "5", "12345", "6", "77", "1", "28/11/2026", "1520,40", "C", "", "101", "DEPOSITO", "555", "1" },
                    new object[] { "341", "30/11/2026", "240", "1234", "5", "12345", "6", "77", "1", "29/11/2026", "12,50", "D", "105", "", "TARIFA", "", "2" });

                var processo = new LeitArqExtContaBancariaProcess();
                string id = processo.GravaArquivo("EXT1130.RET", extrato, "maria");
                processo.GravaDetalhes(id, extrato, null);

                string[] cmds = amb.Comandos();
                Assert.Equal("88", id);
                Assert.Contains(cmds, c => c.StartsWith("SQL insert into cbarquiv") && c.Contains("@p_nomeArquivo=EXT1130.RET | @p_oDt_BANCO=341"));
                // One insert for each statement row, two here.
                Assert.Equal(2, cmds.Count(c => c.StartsWith("SQL set dateformat dmy  INSERT INTO cblancto")));
                // "1520,40" is written as 1520.40, and the empty CATEGORIA becomes 0.
                Assert.Contains(cmds, c => c.Contains("INSERT INTO cblancto") && c.Contains("@p_valor=1520.40 | @p_sinal=C | @p_categoria=0 | @p_codigo=101 | @p_historico=DEPOSITO"));
                Assert.Contains(cmds, c => c.StartsWith("EXEC GLBSP_PROCESSA_CONCILIACAO | @p_Id=88 | @p_Chave="));
            }
        }

        [Fact]
        public void Linha_do_extrato_que_falha_desfaz_as_linhas_gravadas_e_nao_concilia()
        {
            using (var amb = new Ambiente())
            {
                // O banco recusa a gravação da linha (resposta ilegível do cblancto).
                System.IO.File.WriteAllText(System.IO.Path.Combine(amb.Pasta, "cblancto.xml"), "recusado");
                string[] colunas = { "BANCO", "AGENCIA", "DAC_AGENCIA", "CONTA_CORRENTE", "DAC_CONTA_CORRENTE", "NUMERO_ARQUIVO",
                                     "TIPO_REGISTRO", "DATA", "VALOR", "SINAL", "CATEGORIA", "CODIGO", "HISTORICO", "DOCTO", "SEQ_REGISTRO" };
                var extrato = Ambiente.Tabela("extrato", colunas,
                    new object[] { "341", "1234", "5", "12345", "6", "77", "1", "28/11/2026", "1520,40", "C", "", "101", "DEPOSITO", "555", "1" });

                Assert.ThrowsAny<Exception>(() => new LeitArqExtContaBancariaProcess().GravaDetalhes("88", extrato, "maria"));

                string[] cmds = amb.Comandos();
                int inicio = Array.IndexOf(cmds, "BEGIN TRANSACTION");
                // The transaction must already be open when the first insert is sent, or the
                // rollback could not undo it.
                Assert.True(inicio >= 0 && inicio < Array.FindIndex(cmds, c => c.Contains("INSERT INTO cblancto")));
                // The rollback is the last command, so reconciliation never runs after a failed
                // row.
                Assert.Equal("ROLLBACK", cmds.Last());
                Assert.DoesNotContain(cmds, c => c.Contains("GLBSP_PROCESSA_CONCILIACAO"));
            }
        }
    }
}
