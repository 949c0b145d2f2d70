using System;
using System.IO;
using System.Net;
using AspNetHost;
using Xunit;

namespace ControlesTelmerix.Tests
{
    // C1: os controles do ControlesTelmerix renderizam os seus padrões numa página servida pelo
    // stand-in do servidor ASP.NET.
    public class ControlesTests
    {
        private const string WebConfig =
            "<?xml version=\"1.0\"?><configuration><system.web>" +
            "<compilation debug=\"false\" />" +
            "<anonymousIdentification enabled=\"true\" />" +
            "<profile enabled=\"true\" defaultProvider=\"Memoria\"><providers><clear /><add name=\"Memoria\" type=\"ControlesTelmerix.Tests.PerfilMemoria, ControlesTelmerix.Tests\" /></providers>" +
            "<properties><add name=\"PageSize\" type=\"System.String\" defaultValue=\"\" allowAnonymous=\"true\" /></properties></profile>" +
            "<httpHandlers><add verb=\"*\" path=\"controles.aspx\" type=\"ControlesTelmerix.Tests.PaginaControles, ControlesTelmerix.Tests\" /></httpHandlers>" +
            "</system.web></configuration>";

        [Fact]
        public void Pagina_com_os_controles_renderiza_os_padroes()
        {
            string app = Path.Combine(Path.GetTempPath(), "controles_" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(app, "bin");
            Directory.CreateDirectory(bin);
            try
            {
                File.WriteAllText(Path.Combine(app, "web.config"), WebConfig);
                foreach (Type t in new[] { typeof(PaginaControles), typeof(RadGridGo), typeof(Telerik.Web.UI.RadGrid) })
                    File.Copy(t.Assembly.Location, Path.Combine(bin, Path.GetFileName(t.Assembly.Location)), true);

                string html;
                using (AspNetServer servidor = AspNetServer.Start(app, 0))
                using (var cliente = new WebClient())
                {
                    cliente.Encoding = System.Text.Encoding.UTF8;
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
                try { Directory.Delete(app, true); } catch (IOException) { }
            }
        }
    }
}
