/*
 * Starts a hosted ASP.NET application from a temporary folder and checks over HTTP what the
 * ControlesTelmerix controls render, plus two direct checks on control code. CriarAplicacao writes
 * a web.config that maps controles.aspx and grade.aspx to PaginaControles and PaginaGrade and
 * installs PerfilMemoria as the profile provider, then copies the needed assemblies into bin. Each
 * HTTP test starts its own server on its own folder and deletes that folder in finally, whatever
 * the outcome.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using AspNetHost;
using Xunit;

namespace ControlesTelmerix.Tests
{
    // Os controles do ControlesTelmerix renderizam os seus padrões numa página servida pelo
    // stand-in do servidor ASP.NET.
    public class ControlesTests
    {
        /// <summary>
        /// Anonymous identification plus the anonymous PageSize property let requests without a
        /// login read and write the profile through PerfilMemoria; the two handlers route each page
        /// name straight to its Page class, so no .aspx file has to exist on disk.
        /// </summary>
        private const string WebConfig =
            "<?xml version=\"1.0\"?><configuration><system.web>" +
            "<compilation debug=\"false\" />" +
            "<anonymousIdentification enabled=\"true\" />" +
            "<profile enabled=\"true\" defaultProvider=\"Memoria\"><providers><clear /><add name=\"Memoria\" type=\"ControlesTelmerix.Tests.PerfilMemoria, ControlesTelmerix.Tests\" /></providers>" +
            "<properties><add name=\"PageSize\" type=\"System.String\" defaultValue=\"\" allowAnonymous=\"true\" /></properties></profile>" +
            "<httpHandlers><add verb=\"*\" path=\"controles.aspx\" type=\"ControlesTelmerix.Tests.PaginaControles, ControlesTelmerix.Tests\" />" +
            "<add verb=\"*\" path=\"grade.aspx\" type=\"ControlesTelmerix.Tests.PaginaGrade, ControlesTelmerix.Tests\" /></httpHandlers>" +
            "</system.web></configuration>";

        /// <summary>Pasta temporária da aplicação: web.config e os assemblies da página em bin.</summary>
        private static string CriarAplicacao()
        {
            string app = Path.Combine(Path.GetTempPath(), "controles_" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(app, "bin");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(app, "web.config"), WebConfig);
            // The hosted application resolves the types named in web.config from its own bin, so
            // the assemblies holding the test pages, RadGridGo and the grid base class are copied
            // there.
            foreach (Type t in new[] { typeof(PaginaControles), typeof(RadGridGo), typeof(Telerik.Web.UI.RadGrid) })
                File.Copy(t.Assembly.Location, Path.Combine(bin, Path.GetFileName(t.Assembly.Location)), true);
            return app;
        }

        [Fact]
        public void Pagina_com_os_controles_renderiza_os_padroes()
        {
            string app = CriarAplicacao();
            try
            {

                string html;
                using (AspNetServer servidor = AspNetServer.Start(app, 0))
                using (var cliente = new WebClient())
                {
                    cliente.Encoding = System.Text.Encoding.UTF8;
                    // A failing page comes back as a WebException; reading its response body and
                    // rethrowing with it puts the server's error page in the failure message
                    // instead of only the status code.
                    try
                    {
                        html = cliente.DownloadString(servidor.Url + "controles.aspx");
                    }
                    catch (WebException ex) when (ex.Response != null)
                    {
                        using (var leitor = new StreamReader(ex.Response.GetResponseStream()))
                            throw new Exception(leitor.ReadToEnd(), ex);
                    }
                }

                // Grade: modelo de "nenhum registro" e a skin padrão.
                Assert.Contains("Nenhum registro encontrado!", html);
                Assert.Contains("RadGrid_Material", html);
                // Máscara de 4 dígitos e marcadores de campo obrigatório.
                Assert.Contains("data-mask=\"####\"", html);
                // The alternation accepts the name and class attributes in either order, and [^>]*
                // keeps both inside the same tag.
                Assert.Matches("name=\"codigo\"[^>]*class=\"ctgEnabled ctgReq\"|class=\"ctgEnabled ctgReq\"[^>]*name=\"codigo\"", html);
                // Seletores de data: data mínima, tamanho, dicas em português.
                Assert.Contains("data-min-date=\"1900-01-01\"", html);
                Assert.Contains("title=\"Digite a data\"", html);
                Assert.Contains("title=\"Digite a data e o horário\"", html);
                Assert.Contains("title=\"Visualizar calendário\"", html);
                Assert.Contains("title=\"Visualizar horário\"", html);
                Assert.Contains("maxlength=\"16\"", html);
            }
            finally
            {
                // An IOException on cleanup is swallowed so it cannot turn a passing test into a
                // failure; the temp folder is then left behind.
                try { Directory.Delete(app, true); } catch (IOException) { }
            }
        }
    
        [Fact]
        public void FindControlByCssClass_acha_o_controle_aninhado_entre_textos_da_marcacao()
        {
            // The text box sits two panels down, after literal controls in both, and its CssClass
            // holds two classes, so the assertion needs the search to skip non-matching children,
            // descend, and match ctgReq as one class among several.
            var painel = new System.Web.UI.WebControls.Panel();
            var interno = new System.Web.UI.WebControls.Panel();
            var campo = new System.Web.UI.WebControls.TextBox { CssClass = "campo ctgReq" };
            painel.Controls.Add(new System.Web.UI.LiteralControl("Nome: "));
            painel.Controls.Add(interno);
            interno.Controls.Add(new System.Web.UI.LiteralControl(" "));
            interno.Controls.Add(campo);

            Assert.Same(campo, ControlUtility.FindControlByCssClass<System.Web.UI.WebControls.TextBox>(painel, "ctgReq"));
        }

        [Fact]
        public void RadDateRangePickerGo_le_as_datas_postadas_com_o_dia_primeiro_em_qualquer_cultura()
        {
            var cultura = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under en-US a culture-driven parse would read the first posted value month-first;
            // the asserts expect day-first for both fields, and finally restores the thread's
            // culture for the tests that follow.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                var periodo = new RadDateRangePickerGo { ID = "periodo" };
                // The end date is posted under the control's ID plus _DataFinal, the start date
                // under the bare ID.
                var postados = new NameValueCollection { { "periodo", "03/04/2025" }, { "periodo_DataFinal", "25/04/2025" } };

                Assert.True(periodo.LoadPostData("periodo", postados));
                Assert.Equal(new DateTime(2025, 4, 3), periodo.DataInicial);
                Assert.Equal(new DateTime(2025, 4, 25), periodo.DataFinal);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = cultura;
            }
        }

        [Fact]
        public void Comando_de_tamanho_de_pagina_do_RadGridGo_muda_a_pagina_e_grava_no_perfil()
        {
            string app = CriarAplicacao();
            try
            {
                using (AspNetServer servidor = AspNetServer.Start(app, 0))
                {
                    string url = servidor.Url + "grade.aspx";
                    string html;
                    using (var cliente = new WebClient { Encoding = Encoding.UTF8 })
                        html = cliente.DownloadString(url);
                    // PaginaGrade binds twelve rows, so ten matches on the first GET show the
                    // grid's default page size of ten.
                    Assert.Equal(10, Regex.Matches(html, ">linha-\\d+<").Count);

                    // Postback do botão do paginador com o novo tamanho de página.
                    var campos = new NameValueCollection();
                    // Copies every hidden field, view state among them, so the POST is processed
                    // as a postback of this page; the pattern needs the attributes in the order
                    // type, name, id, value, and values are HTML-decoded before being sent again.
                    foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                        campos[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
                    // Rendered names carry their naming containers' prefixes, so the box and the
                    // button are found by ID suffix; posting the button's name with its text is
                    // what raises its CustomChangePageSize command.
                    campos[Regex.Match(html, "name=\"([^\"]*tbPageSize)\"").Groups[1].Value] = "5";
                    campos[Regex.Match(html, "name=\"([^\"]*btPageSize)\"").Groups[1].Value] = "Alterar";
                    using (var cliente = new WebClient { Encoding = Encoding.UTF8 })
                        html = Encoding.UTF8.GetString(cliente.UploadValues(url, campos));
                    Assert.Equal(5, Regex.Matches(html, ">linha-\\d+<").Count);

                    // O tamanho ficou no perfil: uma nova grade já nasce com 5 linhas por página.
                    using (var cliente = new WebClient { Encoding = Encoding.UTF8 })
                        html = cliente.DownloadString(url);
                    // A fresh GET carries no view state yet shows five rows, so the size can only
                    // come from PerfilMemoria, whose static dictionary outlives each request.
                    Assert.Equal(5, Regex.Matches(html, ">linha-\\d+<").Count);
                }
            }
            finally
            {
                try { Directory.Delete(app, true); } catch (IOException) { }
            }
        }
}
}
