/*
 * Drives pages built on GoPageBase through AspNetServer, a host started on a temporary application
 * folder. CriarAplicacao writes that folder's web.config and copies the test assemblies into bin.
 * The config holds the connection, forms authentication, in-memory membership, role and profile
 * providers, and the handler routes. Pedir issues GET requests that keep cookies and never follow
 * redirects. Most tests sign in with entrar.aspx, reuse its cookie, and then check page output,
 * postbacks that store user preferences, and the anonymous redirect. One test checks the JSON
 * round trip of control values. Each hosted test removes its folder in finally.
 */
using System;
using System.IO;
using System.Net;
using AspNetHost;
using Xunit;

namespace SyvaVia.Tests
{
    // Página do framework (GoPageBase) servida pelo stand-in do servidor ASP.NET.
    public class PaginasTests
    {
        /// <summary>Aplicação numa pasta temporária: web.config e os assemblies do teste em bin.</summary>
        internal static string CriarAplicacao(BancoStandIn banco, string appSettings = "", string handlers = "")
        {
            // A GUID in the folder name keeps repeated or parallel runs apart.
            string app = Path.Combine(Path.GetTempPath(), "paginas_" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(app, "bin");
            Directory.CreateDirectory(bin);
            // web.config sets forms authentication with login.aspx and the .TELMERIX cookie, and
            // points the three providers at in-memory types from the test assembly. It declares
            // the CND_ profile properties as strings defaulting to empty, plus Logado_Condo, and
            // maps cadastro.aspx and entrar.aspx. The appSettings and handlers arguments are
            // inserted as raw text, so callers must pass well-formed XML fragments.
            File.WriteAllText(Path.Combine(app, "web.config"),
                "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"Provider\" value=\"System.Data.SqlClient\" /><add key=\"ManterConexao\" value=\"false\" />" +
                "<add key=\"CodigoSistema\" value=\"85\" /><add key=\"versao\" value=\"1.0\" />" + appSettings + "</appSettings>" +
                "<connectionStrings><add name=\"StringConexao\" connectionString=\"" + banco.StringConexao + "\" /></connectionStrings>" +
                "<system.web><compilation debug=\"false\" />" +
                "<authentication mode=\"Forms\"><forms loginUrl=\"login.aspx\" name=\".TELMERIX\" /></authentication>" +
                "<membership defaultProvider=\"Memoria\"><providers><clear /><add name=\"Memoria\" type=\"SyvaVia.Tests.MembrosMemoria, SyvaVia.Tests\" /></providers></membership>" +
                "<roleManager enabled=\"true\" defaultProvider=\"Memoria\"><providers><clear /><add name=\"Memoria\" type=\"SyvaVia.Tests.PapeisMemoria, SyvaVia.Tests\" /></providers></roleManager>" +
                "<anonymousIdentification enabled=\"true\" />" +
                "<profile enabled=\"true\" defaultProvider=\"Memoria\"><providers><clear /><add name=\"Memoria\" type=\"ControlesTelmerix.Tests.PerfilMemoria, SyvaVia.Tests\" /></providers>" +
                "<properties>" + string.Concat(Array.ConvertAll(new[] { "CND_Empresa_Ini", "CND_Empresa_Fin", "CND_Mes", "CND_Ano", "CND_Per_Ini", "CND_Per_Fin" },
                    p => "<add name=\"" + p + "\" type=\"System.String\" defaultValue=\"\" />")) +
                "<add name=\"Logado_Condo\" type=\"System.Boolean\" defaultValue=\"false\" /></properties></profile>" +
                "<httpHandlers><add verb=\"*\" path=\"cadastro.aspx\" type=\"SyvaVia.Tests.PaginaCadastro, SyvaVia.Tests\" />" +
                "<add verb=\"*\" path=\"entrar.aspx\" type=\"SyvaVia.Tests.Entrar, SyvaVia.Tests\" />" + handlers + "</httpHandlers>" +
                "</system.web></configuration>");
            // Copies every DLL next to the test runner into bin, overwriting any existing copy, so
            // the hosted application can load the pages, providers and product code.
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)), true);
            return app;
        }

        /// <summary>GET sem seguir redirecionamentos; devolve a resposta (também as de erro) e o corpo.</summary>
        internal static HttpWebResponse Pedir(string url, CookieContainer cookies, out string corpo)
        {
            var pedido = (HttpWebRequest)WebRequest.Create(url);
            // Redirects are returned, not followed, so tests can assert the 302 status and the
            // Location header.
            pedido.AllowAutoRedirect = false;
            pedido.CookieContainer = cookies;
            HttpWebResponse resposta;
            // GetResponse throws WebException for 4xx and 5xx statuses. When the exception carries
            // a response, that response is used so callers can read the error body; without one,
            // the exception propagates.
            try { resposta = (HttpWebResponse)pedido.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { resposta = (HttpWebResponse)ex.Response; }
            // The body is read in full here, and the caller owns the returned response and must
            // close or dispose it.
            using (var leitor = new StreamReader(resposta.GetResponseStream()))
                corpo = leitor.ReadToEnd();
            return resposta;
        }

        [Fact]
        public void Usuario_autenticado_recebe_a_pagina()
        {
            using (var banco = new BancoStandIn())
            {
                string app = CriarAplicacao(banco);
                try
                {
                    using (AspNetServer servidor = AspNetServer.Start(app, 0))
                    {
                        var cookies = new CookieContainer();
                        string corpo;
                        // Signing in stores the authentication cookie in the container, and the
                        // response is closed straight away because only the cookie is needed.
                        Pedir(servidor.Url + "entrar.aspx?usuario=maria", cookies, out corpo).Close();

                        using (var resposta = Pedir(servidor.Url + "cadastro.aspx", cookies, out corpo))
                            Assert.True(resposta.StatusCode == HttpStatusCode.OK, (int)resposta.StatusCode + " " + resposta.Headers["Location"] + " " + corpo);
                        Assert.Contains("<form", corpo);
                        // A página registra o acesso do usuário logado.
                        Assert.Contains(banco.Comandos(), c => c.Contains("=maria"));
                    }
                }
                finally
                {
                    // An IOException while removing the folder is swallowed, so the test's own
                    // outcome stands.
                    try { Directory.Delete(app, true); } catch (IOException) { }
                }
            }
        }

        [Fact]
        public void Mais_opcoes_do_usuario_sao_restauradas_e_gravadas()
        {
            using (var banco = new BancoStandIn())
            {
                // Preference keys have the form user|class|control. CadastroTeste is the
                // _NomeClasse that PaginaCadastro sets, and the rows cover the maisopcoes panel
                // and the nome field inside it.
                banco.Resposta("CNDSP_PARAMSISTEMA_VALOR_LISTA", new[] { "chave", "valor" },
                    new object[] { "maria|CadastroTeste|maisopcoes", "1" }, new object[] { "maria|CadastroTeste|nome", "Edifício Sol" });
                string app = CriarAplicacao(banco);
                try
                {
                    using (AspNetServer servidor = AspNetServer.Start(app, 0))
                    {
                        var cookies = new CookieContainer();
                        string html;
                        Pedir(servidor.Url + "entrar.aspx?usuario=maria", cookies, out html).Close();
                        Pedir(servidor.Url + "cadastro.aspx", cookies, out html).Close();
                        // Both attribute orders are accepted, because the rendered input may put
                        // name or value first.
                        Assert.Matches("name=\"nome\"[^>]*value=\"Edifício Sol\"|value=\"Edifício Sol\"[^>]*name=\"nome\"", html);

                        // Postback do botão "gravar mais opções" com o campo alterado.
                        var campos = new System.Collections.Specialized.NameValueCollection();
                        // Hidden inputs such as the view state are copied back from the rendered
                        // page so that the postback is accepted; their values are HTML-decoded
                        // first.
                        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                            campos[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
                        campos["nome"] = "Edifício Lua";
                        // An image button posts its click as name.x and name.y, so these two
                        // fields make the postback read as a click on btnGravarMaisOpcoes.
                        campos["btnGravarMaisOpcoes.x"] = "1";
                        campos["btnGravarMaisOpcoes.y"] = "1";
                        using (var cliente = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                        {
                            // WebClient has no cookie container, so the signed-in cookie is copied
                            // across as a header.
                            cliente.Headers[HttpRequestHeader.Cookie] = cookies.GetCookieHeader(new Uri(servidor.Url));
                            cliente.UploadValues(servidor.Url + "cadastro.aspx", campos);
                        }
                        // The changed field must be stored under the same user|class|control key
                        // it was restored from.
                        Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC CNDSP_PARAMSISTEMA_OPERACAO") && c.Contains("@p_CHAVE=maria|CadastroTeste|nome | @p_VALOR=Edifício Lua"));
                    }
                }
                finally
                {
                    try { Directory.Delete(app, true); } catch (IOException) { }
                }
            }
        }

        [Fact]
        public void Preenchimento_padrao_traz_o_codigo_salvo_pela_acao_da_pagina()
        {
            using (var banco = new BancoStandIn())
            {
                string app = CriarAplicacao(banco);
                try
                {
                    using (AspNetServer servidor = AspNetServer.Start(app, 0))
                    {
                        var cookies = new CookieContainer();
                        string html;
                        Pedir(servidor.Url + "entrar.aspx?usuario=maria", cookies, out html).Close();
                        Pedir(servidor.Url + "cadastro.aspx", cookies, out html).Close();
                        // Before any save, the codigo field must not already show 12.
                        Assert.DoesNotMatch("name=\"codigo\"[^>]*value=\"12\"", html);

                        var campos = new System.Collections.Specialized.NameValueCollection();
                        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                            campos[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
                        campos["codigo"] = "12";
                        // salvar is the field PaginaCadastro.OnLoad checks on postback before
                        // calling SalvarPreenchimentoPadrao.
                        campos["salvar"] = "1";
                        using (var cliente = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                        {
                            cliente.Headers[HttpRequestHeader.Cookie] = cookies.GetCookieHeader(new Uri(servidor.Url));
                            try { cliente.UploadValues(servidor.Url + "cadastro.aspx", campos); }
                            catch (WebException ex) when (ex.Response != null) { throw new Exception(new StreamReader(ex.Response.GetResponseStream()).ReadToEnd()); }
                        }

                        // A plain GET, not a postback, must now render 12 in codigo, which shows
                        // the saved value is restored on an ordinary load.
                        Pedir(servidor.Url + "cadastro.aspx", cookies, out html).Close();
                        Assert.Matches("name=\"codigo\"[^>]*value=\"12\"|value=\"12\"[^>]*name=\"codigo\"", html);
                    }
                }
                finally
                {
                    try { Directory.Delete(app, true); } catch (IOException) { }
                }
            }
        }

        /// <summary>Formulário de filtros: texto (num painel interno), caixa, combo e data.</summary>
        private sealed class Formulario
        {
            public readonly System.Web.UI.WebControls.Panel Painel = new System.Web.UI.WebControls.Panel { ID = "filtros" };
            public readonly Telerik.Web.UI.RadTextBox Nome = new Telerik.Web.UI.RadTextBox { ID = "nome" };
            public readonly Telerik.Web.UI.RadCheckBox Ativos = new Telerik.Web.UI.RadCheckBox { ID = "ativos" };
            public readonly Telerik.Web.UI.RadComboBox Bloco = new Telerik.Web.UI.RadComboBox { ID = "bloco" };
            public readonly Telerik.Web.UI.RadDatePicker Vencimento = new Telerik.Web.UI.RadDatePicker { ID = "vencimento" };

            public Formulario()
            {
                // The nome box sits inside a nested panel, so the JSON round trip has to reach
                // controls below the first level.
                var interno = new System.Web.UI.WebControls.Panel { ID = "interno" };
                Painel.Controls.Add(interno);
                interno.Controls.Add(Nome);
                Painel.Controls.Add(Ativos);
                // Two items make selecting B a real change rather than a fall back to the first
                // item.
                Bloco.Items.Add(new System.Web.UI.WebControls.ListItem("Bloco A", "A"));
                Bloco.Items.Add(new System.Web.UI.WebControls.ListItem("Bloco B", "B"));
                Painel.Controls.Add(Bloco);
                Painel.Controls.Add(Vencimento);
            }
        }

        [Fact]
        public void Valores_dos_controles_vao_para_o_JSON_e_voltam_para_outro_formulario()
        {
            var pagina = new PaginaCadastro();
            var origem = new Formulario();
            origem.Nome.Text = "Edifício Sol";
            origem.Ativos.Checked = true;
            origem.Bloco.SelectedValue = "B";
            origem.Vencimento.SelectedDate = new DateTime(2026, 12, 10);

            // JsonByControl reads the values out of the panel, and SetarValoresByJson writes them
            // into a fresh Formulario. The four asserts cover one control of each type: text,
            // check box, combo and date.
            string json = pagina.JsonByControl(origem.Painel);
            var destino = new Formulario();
            pagina.SetarValoresByJson(destino.Painel, json);

            Assert.Equal("Edifício Sol", destino.Nome.Text);
            Assert.True(destino.Ativos.Checked);
            Assert.Equal("B", destino.Bloco.SelectedValue);
            Assert.Equal(new DateTime(2026, 12, 10), destino.Vencimento.SelectedDate);
        }

        [Fact]
        public void Pedido_sem_login_vai_para_a_pagina_de_login()
        {
            using (var banco = new BancoStandIn())
            {
                string app = CriarAplicacao(banco);
                try
                {
                    using (AspNetServer servidor = AspNetServer.Start(app, 0))
                    {
                        // This request is built without Pedir and without a cookie container, so
                        // it is anonymous.
                        var pedido = (HttpWebRequest)WebRequest.Create(servidor.Url + "cadastro.aspx");
                        pedido.AllowAutoRedirect = false;
                        HttpWebResponse resposta;
                        try { resposta = (HttpWebResponse)pedido.GetResponse(); }
                        catch (WebException ex) when (ex.Response != null) { resposta = (HttpWebResponse)ex.Response; }
                        using (resposta)
                        {
                            string corpo = new StreamReader(resposta.GetResponseStream()).ReadToEnd();
                            Assert.True(resposta.StatusCode == HttpStatusCode.Found, (int)resposta.StatusCode + " " + corpo);
                            // Location must start with the loginUrl from web.config; only the
                            // prefix is checked because forms authentication may append a return
                            // URL.
                            Assert.StartsWith("/login.aspx", resposta.Headers["Location"]);
                        }
                    }
                }
                finally
                {
                    try { Directory.Delete(app, true); } catch (IOException) { }
                }
            }
        }
    }
}
