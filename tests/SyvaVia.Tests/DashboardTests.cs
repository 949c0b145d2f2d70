/*
 * Three tests around the dashboard. One builds an Apex chart from a DataTable and parses the JSON
 * options out of the generated script. One runs a hosted ASP.NET app, signs in, calls
 * PaginaDashboard and checks that the stored layout is written back. One round-trips a Percentual
 * through PercentualConverter. PaginaDashboard is the handler the hosted test reaches.
 */
using System.Data;
using System.Linq;
using System.Net;
using Apex;
using AspNetHost;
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
            dados.Rows.Add("Nov", 99.0, 13);
            // The chart Id "cardReceitas" becomes part of the script's variable names
            // (optcardReceitas, chartcardReceitas). DesabilitarAnimacao is checked below as
            // chart.animations.enabled = false.
            var grafico = new Charts(new Options { Chart = new Chart { Id = "cardReceitas" } }) { DesabilitarAnimacao = true, NaoApurarAltura = true };
            // The filter "condominio = 12" keeps the Out and Nov rows and drops the 99.0 row for
            // 13, so categories are ["Out","Nov"] and the series has 2 values.
            grafico.Options.AxisX = new AxisX { Categories = grafico.ListarDadosSerie(dados, "mes", "condominio = 12").ToArray() };
            grafico.Options.SeriesData = new[] { new SeriesData { Name = "Receitas", Data = grafico.ListarDadosSerie(dados, "valor", "condominio = 12").ToArray() } };

            // O controle de dashboard (GoUserControlBase.GerarGraficoApex) pede GraficosTipos.ApexCharts.
            string script = grafico.ScriptarGrafico(GraficosTipos.ApexCharts, grafico);

            // The options JSON sits between "let optcardReceitas = " and "\r\nlet
            // chartcardReceitas"; its length is fim - i - inicio.Length.
            string inicio = "let optcardReceitas = ";
            int i = script.IndexOf(inicio);
            Assert.True(i >= 0, script);
            int fim = script.IndexOf("\r\nlet chartcardReceitas");
            JObject opcoes = JObject.Parse(script.Substring(i + inicio.Length, fim - i - inicio.Length));
            Assert.Equal(new[] { "Out", "Nov" }, opcoes["xaxis"]["categories"].ToObject<string[]>());
            Assert.Equal("Receitas", (string)opcoes["series"][0]["name"]);
            Assert.Equal(2, opcoes["series"][0]["data"].Count());
            Assert.False((bool)opcoes["chart"]["animations"]["enabled"]);
            // noData is never set in this test, yet its text must come out as "SEM INFORMAÇÕES".
            Assert.Equal("SEM INFORMAÇÕES", (string)opcoes["noData"]["text"]);
            Assert.EndsWith("chartcardReceitas.render()})();", script.TrimEnd());
        }

        [Fact]
        public void MontaDashboard_grava_de_volta_o_layout_do_usuario_com_acentos()
        {
            using (var banco = new BancoStandIn())
            {
                // The layout has an accented title, so the test checks that it is written back as
                // UTF-8.
                string layout = "[{\"id\":1,\"padrao\":true,\"cards\":[{\"id\":5,\"index\":1,\"config\":[{\"name\":\"titulo\",\"value\":\"Condomínio\"}]}]}]";
                var param = new DataTable("Table");
                foreach (string c in new[] { "codigo", "chave", "valor" })
                    param.Columns.Add(c);
                // The layout is stored as UTF-8 bytes in the byte[] column imagem, while valor
                // stays null.
                param.Columns.Add("imagem", typeof(byte[]));
                param.Rows.Add("85", "DASHBOARD_maria", null, System.Text.Encoding.UTF8.GetBytes(layout));
                banco.Resposta("CNDSP_PARAMSISTEMA_LISTA", param);
                // The handlers fragment maps dashboard.aspx to PaginaDashboard in the generated
                // app.
                string app = PaginasTests.CriarAplicacao(banco, handlers: "<add verb=\"*\" path=\"dashboard.aspx\" type=\"SyvaVia.Tests.PaginaDashboard, SyvaVia.Tests\" />");
                try
                {
                    using (AspNetServer servidor = AspNetServer.Start(app, 0))
                    {
                        var cookies = new CookieContainer();
                        string corpo;
                        // The sign-in response only sets the forms cookie, which the shared
                        // CookieContainer sends with the dashboard request.
                        PaginasTests.Pedir(servidor.Url + "entrar.aspx?usuario=maria", cookies, out corpo).Close();
                        using (var resposta = PaginasTests.Pedir(servidor.Url + "dashboard.aspx", cookies, out corpo))
                            Assert.True(resposta.StatusCode == HttpStatusCode.OK, corpo);
                    }
                    // Single fails if the save command appears zero times or more than once.
                    string gravado = banco.Comandos().Single(c => c.StartsWith("EXEC CNDSP_PARAMSISTEMA_OPERACAO"));
                    Assert.Contains("@p_CHAVE=DASHBOARD_maria", gravado);
                    // Bytes are logged as hex with no dashes: BitConverter gives "22-43-..." and
                    // Replace joins it, so í shows as its two UTF-8 bytes C3AD.
                    Assert.Contains(System.BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes("\"Condomínio\"")).Replace("-", ""), gravado);
                }
                finally
                {
                    // The app folder is removed even when the test fails; an IOException during
                    // removal is ignored.
                    try { System.IO.Directory.Delete(app, true); } catch (System.IO.IOException) { }
                }
            }
        }

        [Fact]
        public void Percentual_escrito_pelo_conversor_e_lido_de_volta()
        {
            var conversor = new PercentualConverter();
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new Percentual(25), conversor);

            // A Percentual of 25 is written as the JSON string "25%".
            Assert.Equal("\"25%\"", json);
            // Reading the string back into a nullable Percentual gives the sbyte 25.
            Assert.Equal((sbyte)25, Newtonsoft.Json.JsonConvert.DeserializeObject<Percentual?>(json, conversor).Value.Value);
        }
    }

    /// <summary>Página do teste do dashboard: monta o dashboard do usuário logado, sem página nem miniaturas.</summary>
    public class PaginaDashboard : System.Web.IHttpHandler
    {
        /// <summary>
        /// The handler keeps no fields, so one instance may serve every request.
        /// </summary>
        public bool IsReusable => true;
        public void ProcessRequest(System.Web.HttpContext context)
        {
            int? id = null;
            // id is passed by ref so the id chosen by MontaDashboard can be written to the
            // response.
            new Dashboard().MontaDashboard(null, ref id, new System.Web.UI.Control(), null, null, null, false, false, 1);
            context.Response.Write(id);
        }
    }
}
