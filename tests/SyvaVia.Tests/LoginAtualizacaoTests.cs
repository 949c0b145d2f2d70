/*
 * Checks that a successful login through GoPageBase.EfetuarLogin asks AtualizacaoServidor for
 * materials, notices and throttling rules. It also checks that the returned notices and materials
 * are written through batched inserts into temporary tables. The default_aspx handler below runs
 * the login inside an application built by PaginasTests.CriarAplicacao, with the update service
 * URL placed in appSettings. After the redirect, the test reads the requests the update server
 * recorded and the commands the database recorded.
 */
using System;
using System.Linq;
using System.Net;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetHost;
using servers;
using Telerik.Web.UI;
using Xunit;

namespace SyvaVia.Tests
{
    // Ao entrar no sistema, GoPageBase traz do WsAtualizacao (stand-in) os avisos, os materiais de
    // ajuda e as regras de throttling do cliente e grava avisos e materiais no banco.
    public class LoginAtualizacaoTests
    {
        [Fact]
        public void Login_grava_os_avisos_e_os_materiais_do_sistema_trazidos_do_WsAtualizacao()
        {
            using (var banco = new BancoStandIn())
            using (var atualizacao = new AtualizacaoServidor())
            {
                // AlertasTests.LicencaDoBanco sets the licence rows, and the requests below are
                // expected to carry client 12.
                AlertasTests.LicencaDoBanco(banco);
                atualizacao.Avisos.Add(new AtualizacaoServidor.Aviso { Codigo = 5, Sistema = 85, Descricao = "Nova versão do balancete", DataInclusao = new DateTime(2026, 12, 1), DataBaixa = new DateTime(2027, 1, 1) });
                // One material is for system 85 and one for system 82; only the one matching the
                // application's code 85 is expected in the inserts.
                atualizacao.Materiais.Add(new AtualizacaoServidor.Material { Id = 40, Sistema = 85, PaginaId = 7, Tipo = 1, Descricao = "Manual do balancete", Url = "http://ajuda.example/balancete.pdf",
                    DataExibicao = new DateTime(2026, 12, 1), DataDocto = new DateTime(2026, 12, 1), IdTema = 3, Tema = "Prestação de contas", Ordem = 1 });
                atualizacao.Materiais.Add(new AtualizacaoServidor.Material { Id = 41, Sistema = 82, PaginaId = 9, Tipo = 1, Descricao = "Manual da folha", Url = "http://ajuda.example/folha.pdf",
                    DataExibicao = new DateTime(2026, 12, 1), DataDocto = new DateTime(2026, 12, 1), IdTema = 4, Tema = "Folha", Ordem = 1 });
                // The update service URL goes into appSettings, and default.aspx is routed to
                // default_aspx.
                string app = PaginasTests.CriarAplicacao(banco,
                    "<add key=\"wsgosoft.wsatualizacao\" value=\"" + atualizacao.Url + "WsAtualizacao.asmx\" />",
                    "<add verb=\"*\" path=\"default.aspx\" type=\"SyvaVia.Tests.default_aspx, SyvaVia.Tests\" />");
                try
                {
                    using (AspNetServer servidor = AspNetServer.Start(app, 0))
                    {
                        var cookies = new CookieContainer();
                        string corpo;
                        using (var resposta = PaginasTests.Pedir(servidor.Url + "default.aspx?usuario=maria", cookies, out corpo))
                        {
                            // A successful login answers with a 302 redirect and sets the
                            // .TELMERIX forms-authentication cookie named in web.config.
                            Assert.True(resposta.StatusCode == HttpStatusCode.Found, (int)resposta.StatusCode + " " + corpo);
                            Assert.NotNull(cookies.GetCookies(new Uri(servidor.Url))[".TELMERIX"]);
                        }

                        var materiais = atualizacao.Requisicoes.Single(r => r.Operacao == "Materiais_Lista");
                        Assert.Equal("12", materiais.Parametros["Cliente"]);
                        Assert.Equal("85", materiais.Parametros["Sistema"]);
                        Assert.Contains(atualizacao.Requisicoes, r => r.Operacao == "Avisos_ListaNovo" && r.Parametros["Cliente"] == "12");
                        Assert.Contains(atualizacao.Requisicoes, r => r.Operacao == "RecuperarThrottling");
                        string[] comandos = banco.Comandos();
                        // Notices go into #AVISOS with the literal key 'CND@AVISOS', then the
                        // description, then code 5.
                        Assert.Contains(comandos, c => c.Contains("INSERT INTO #AVISOS") && c.Contains("'CND@AVISOS', 'Nova versão do balancete', 5,"));
                        // Exactly one batched insert is expected for the materials. Its parameters
                        // are numbered per row, with the suffix _1 marking the first row.
                        string doctos = comandos.Single(c => c.Contains("INSERT INTO #DOCTOS"));
                        Assert.Contains("@p_id_1=40 | @p_cod_aplicacao_1=85 | @p_paginaid_1=7 | @p_tipo_1=1 | @p_descricao_1=Manual do balancete | @p_url_1=http://ajuda.example/balancete.pdf", doctos);
                        // The system 82 material has been filtered out before the insert.
                        Assert.DoesNotContain("Manual da folha", doctos);
                        Assert.Contains("@p_id_temas_1=3 | @p_nome_1=Prestação de contas", comandos.Single(c => c.Contains("INSERT INTO #TEMAS (")));
                        // The link row has id 1, group 3 matching the material's IdTema, document
                        // 40 matching its Id, and order 1.
                        Assert.Contains("@p_id_temas_1=1 | @p_idgrupo_temas_1=3 | @p_iddocto_temas_1=40 | @p_ordem_temas_1=1", comandos.Single(c => c.Contains("INSERT INTO #TEMASDOCTOS")));
                        // A paramsistema_condo command stores the CND@PEGADOCTOS key.
                        Assert.Contains(comandos, c => c.Contains("paramsistema_condo") && c.Contains("@p_chave_doctos=CND@PEGADOCTOS"));
                    }
                }
                finally
                {
                    try { System.IO.Directory.Delete(app, true); } catch (System.IO.IOException) { }
                }
            }
        }
    }

    /// <summary>
    /// Página de entrada do teste (default.aspx do produto, que não está nas fontes): aceito o usuário,
    /// conclui a entrada por GoPageBase.EfetuarLogin, como a página do produto faz depois da senha e do PIN.
    /// </summary>
    public class default_aspx : GoPageBase, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// ControleLogin is set in the constructor, so it is already in place when GoPageBase's
        /// OnInit and OnLoad run.
        /// </summary>
        public default_aspx()
        {
            ControleLogin = true;
        }

        /// <summary>
        /// The head, the form and the RadAjaxManager are added before base.OnInit, so they already
        /// exist when GoPageBase's own initialisation runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            Controls.Add(new HtmlHead());
            var form = new HtmlForm { ID = "form1" };
            Controls.Add(form);
            form.Controls.Add(new RadAjaxManager { ID = "RadAjaxManager1" });
            base.OnInit(e);
        }

        /// <summary>
        /// base.OnLoad runs first. The login then happens only when a usuario query value is
        /// present, and it uses system 85 with the last flag false.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!string.IsNullOrEmpty(Request.QueryString["usuario"]))
                EfetuarLogin(85, Request.QueryString["usuario"], false);
        }
    }
}
