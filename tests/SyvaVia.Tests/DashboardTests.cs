using System.Data;
using System.Linq;
using Apex;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SyvaVia.Tests
{
    // Gráfico Apex de um card do dashboard: série tirada dos dados e script com as opções em JSON.
    public class DashboardTests
    {
        [Fact]
        public void ScriptarGrafico_do_card_gera_as_opcoes_com_a_serie_dos_dados()
        {
            var dados = new DataTable();
            dados.Columns.Add("mes");
            dados.Columns.Add("valor", typeof(double));
            dados.Columns.Add("condominio", typeof(int));
            dados.Rows.Add("Out", 1500.5, 12);
            dados.Rows.Add("Nov", 1720.0, 12);
            // The filter "condominio = 12" drops this row, so only two points remain.
            dados.Rows.Add("Nov", 99.0, 13);
            var grafico = new Charts(new Options { Chart = new Chart { Id = "cardReceitas" } }) { DesabilitarAnimacao = true, NaoApurarAltura = true };
            // Categories and values are taken with the same filter, so they stay aligned.
            grafico.Options.AxisX = new AxisX { Categories = grafico.ListarDadosSerie(dados, "mes", "condominio = 12").ToArray() };
            grafico.Options.SeriesData = new[] { new SeriesData { Name = "Receitas", Data = grafico.ListarDadosSerie(dados, "valor", "condominio = 12").ToArray() } };

            // O controle de dashboard (GoUserControlBase.GerarGraficoApex) pede GraficosTipos.ApexCharts.
            string script = grafico.ScriptarGrafico(GraficosTipos.ApexCharts, grafico);

            string inicio = "let optcardReceitas = ";
            int i = script.IndexOf(inicio);
            Assert.True(i >= 0, script);
            // The options JSON sits between "let opt<Id> = " and the CRLF before "let chart<Id>".
            // The Id comes from Chart.Id.
            int fim = script.IndexOf("\r\nlet chartcardReceitas");
            JObject opcoes = JObject.Parse(script.Substring(i + inicio.Length, fim - i - inicio.Length));
            Assert.Equal(new[] { "Out", "Nov" }, opcoes["xaxis"]["categories"].ToObject<string[]>());
            Assert.Equal("Receitas", (string)opcoes["series"][0]["name"]);
            Assert.Equal(2, opcoes["series"][0]["data"].Count());
            Assert.False((bool)opcoes["chart"]["animations"]["enabled"]);
            Assert.Equal("SEM INFORMAÇÕES", (string)opcoes["noData"]["text"]);
            // The chart is rendered inside a self-invoking function at the end of the script.
            Assert.EndsWith("chartcardReceitas.render()})();", script.TrimEnd());
        }

        [Fact]
        public void Percentual_escrito_pelo_conversor_e_lido_de_volta()
        {
            var conversor = new PercentualConverter();
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new Percentual(25), conversor);

            // A Percentual is written as a string with a percent sign, and read back into the same
            // sbyte value.
            Assert.Equal("\"25%\"", json);
            Assert.Equal((sbyte)25, Newtonsoft.Json.JsonConvert.DeserializeObject<Percentual?>(json, conversor).Value.Value);
        }
    }
}
