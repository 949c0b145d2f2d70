/*
 * Builds a Stimulsoft report from an inline template whose Contas source reads ds.Contas,
 * registers a DataSet named "ds" holding that table, and exports it through
 * StimulReportProcess.ExportaPdf. The PDF bytes are read as Windows-1252 text so that the drawn
 * lines can be matched against the data rows.
 */
using System.Data;
using System.IO;
using System.Text;
using Stimulsoft.Report;
using Xunit;

namespace SyvaVia.Tests
{
    // Relatórios: o StimulReportProcess exporta para PDF o DataSet registrado no relatório.
    public class StimulReportProcessTests
    {
        /// <summary>
        /// The text component prints "{Contas.nome} = {Contas.saldo}" once per row, so the row
        /// "Caixa", "150,00" gives "Caixa = 150,00".
        /// </summary>
        private const string Modelo =
            "<StiSerializer version=\"1.02\" type=\"Net\" application=\"StiReport\">" +
            "<Dictionary><DataSources><Contas><Name>Contas</Name><NameInSource>ds.Contas</NameInSource></Contas></DataSources></Dictionary>" +
            "<Pages><Page1><Name>Page1</Name><Components><Text1 type=\"Text\"><Name>Text1</Name><Text>{Contas.nome} = {Contas.saldo}</Text></Text1></Components></Page1></Pages>" +
            "<ReportName>Saldos</ReportName></StiSerializer>";

        [Fact]
        public void ExportaPdf_escreve_as_linhas_do_DataSet_registrado()
        {
            using (var banco = new BancoStandIn())
            {
                Configuracao.Banco(banco, 85);
                var contas = new DataTable("Contas");
                contas.Columns.Add("nome", typeof(string));
                contas.Columns.Add("saldo", typeof(string));
                contas.Rows.Add("Caixa", "150,00");
                contas.Rows.Add("Banco (Itau)", "2.300,10");
                // The DataSet name "ds" and the table name "Contas" together match NameInSource
                // "ds.Contas", which is how the template's source finds these rows.
                var ds = new DataSet("ds");
                ds.Tables.Add(contas);

                var relatorio = new StiReport();
                relatorio.Load(Encoding.UTF8.GetBytes(Modelo));
                relatorio.RegData(ds, false);

                byte[] pdf = new StimulReportProcess(relatorio).ExportaPdf();

                string conteudo = Encoding.GetEncoding(1252).GetString(pdf);
                Assert.StartsWith("%PDF-1.4", conteudo);
                Assert.Contains("(Caixa = 150,00) Tj", conteudo);
                // PDF string literals escape parentheses with a backslash, so "Banco (Itau)" is
                // drawn as Banco \(Itau\).
                Assert.Contains("(Banco \\(Itau\\) = 2.300,10) Tj", conteudo);
            }
        }
    }
}
