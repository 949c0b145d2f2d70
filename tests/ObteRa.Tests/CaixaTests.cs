/*
 * Runs the daily cash movement summary through the request queue, using a canned two-table
 * response from the procedure. It exports the resulting report to PDF, checks that each line comes
 * out prefixed with terminal 3, and checks the procedure call logged with the date, the terminal
 * and PagtoEletronico False.
 */
using System;
using System.Linq;
using Xunit;

namespace ObteRa.Tests
{
    // Caixa — resumo do movimento diário pela fila de solicitações, em PDF.
    public class CaixaTests
    {
        [Fact]
        public void Resumo_do_movimento_diario_sai_em_pdf_pela_fila()
        {
            using (var amb = new Ambiente())
            {
                // The first table has a single row with an empty logo; the second holds the
                // description and value lines that the PDF must show.
                amb.Resposta("GLBSP_RESUMO_MOVIMENTO_DIARIO_CAIXA",
                    Ambiente.Tabela("Table", new[] { "logo" }, new object[] { "" }),
                    Ambiente.Tabela("Table1", new[] { "descricao", "valor" }, new object[] { "Recebimentos em dinheiro", "1520,40" }, new object[] { "Vales pagos", "80,00" }));

                var descritor = new ResumoMovimentoDiarioCaixa(new DateTime(2026, 12, 11), 3, "maria");
                string pdf = Fila.Pdf(Fila.Executar(amb, descritor, "CND@ResumoMovimentoDiarioCaixa"));

                Assert.Contains("Terminal 3: Recebimentos em dinheiro 1520,40", pdf);
                Assert.Contains("Terminal 3: Vales pagos 80,00", pdf);
                // This is an exact match against one logged command, so the parameter order and
                // the date format matter.
                Assert.Contains("EXEC GLBSP_RESUMO_MOVIMENTO_DIARIO_CAIXA | @p_Data_Movimento=2026-12-11 00:00:00 | @p_Terminal=3 | @p_PagtoEletronico=False", amb.Comandos());
            }
        }
    }
}
