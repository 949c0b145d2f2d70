/*
 * Builds the ASP.NET page base classes for this system, choosing which style and script bundles
 * each page loads from its type name, its login state and the lookup flag. GoPageSIGADM also
 * stores system and portfolio settings through ConfigurarPropriedades. Those settings feed the
 * Google Tag Manager call in OnLoad, so ConfigurarPropriedades must run before OnLoad for the
 * counts to be non-null. The process and report variants share one simpler rule: the base bundle
 * always, and the Funcao style only outside lookup mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;

public class GoPageSIGADM : GoPageBase
{
    public int SistemaLogin //Usar esta propriedade para referenciar o código dos Sistemas da tabela Global_SistemaLogin
    {
        get
        {
            return this._SistemaLogin;
        }
    }

    /// <summary>
    /// Holds whatever ConfigurarPropriedades last stored; stays null when that method is called
    /// without a count.
    /// </summary>
    public int? CarteiraQtde
    {
        get
        {
            return this._CarteiraQtde;
        }
    }

    public string CarteiraDescricao
    {
        get
        {
            return this._CarteiraDescricao;
        }
    }

    public int? CarteiraUnidadeQtde
    {
        get
        {
            return this._CarteiraUnidadeQtde;
        }
    }

    public string CarteiraUnidadeDescricao
    {
        get
        {
            return this._CarteiraUnidadeDescricao;
        }
    }

    /// <summary>
    /// Fixed comma-separated list of single-quoted names written by ConfigurarPropriedades; for
    /// system 50 AtualizarChaves returns the same text.
    /// </summary>
    public string AtualizarChavesAdm
    {
        get
        {
            return this._AtualizarChavesAdm;
        }
    }

    public string AtualizarChaves
    {
        get
        {
            return this._AtualizarChaves;
        }
    }

    #region "Propriedades Privadas"
    /// <summary>
    /// Returns a new list on every read; a page whose type name contains any entry still gets its
    /// page-specific bundles when Loockup is true.
    /// </summary>
    List<string> no_loockup //Lista de páginas cujo HeadFuncao deve aparecer mesmo com o ?loockup=true
    {
        get
        {
            List<string> lngetlist = new List<string>() { "default_aspx", "dashboard_aspx", "dashboard_configuracoes_aspx", "configuracoesperfil_aspx", "avisos_avisos_aspx", "usr_alterarsenha_aspx", "sigadmprocessos_gerenciadorprocessos_aspx" };
            return lngetlist;
        }
    }

    /// <summary>
    /// Every optional argument defaults to null, so a call passing only sistemaLogin clears any
    /// earlier portfolio values.
    /// </summary>
    protected void ConfigurarPropriedades(int sistemaLogin, int? carteiraQtde = null, string carteiraDescricao = null, int? carteiraUnidadeQtde = null, string carteiraUnidadeDescricao = null)
    {           
        _SistemaLogin = sistemaLogin;
        _CarteiraQtde = carteiraQtde;
        _CarteiraDescricao = carteiraDescricao;
        _CarteiraUnidadeQtde = carteiraUnidadeQtde;
        _CarteiraUnidadeDescricao = carteiraUnidadeDescricao;
        _AtualizarChavesAdm = "'Cob_Online_Versao'," +
                              "'Migra_Seguros_Versao'," +
                              "'Fitbank_Versao'," +
                              "'Tracksale_Versao'," +
                              "'Tracksale_Teste_Versao'," +
                              "'PDF_Versao'," +
                              "'ArmazenamentoPublico_Versao'," +
                              "'Zendesk_Versao'," +
                              "'AhreasS3_Versao'";

        // Picks the per-system list; for example 85 gets its own five names, 88 and 90 get the
        // same two, and 99 or any unlisted code gets an empty string.
        switch (_SistemaLogin)
        {
            case 50:
                _AtualizarChaves = _AtualizarChavesAdm;
                break;
            case 85:
                _AtualizarChaves = "'LanleLio_Versao'," +
                                   "'Tracksale_Versao'," +
                                   "'Zendesk_Versao'," +
                                   "'Jaldatix_Prod_Versao'," +
                                   "'Jaldatix_Teste_Versao'";
                break;
            case 82:
                _AtualizarChaves = "'eSocial_AmbTeste_Versao','eSocial_AmbProducao_Versao','Tracksale_Versao','Zendesk_Versao','ECONSIGNADO_CONSULTAR_API_Versao'";
                break;
            case 87:
                _AtualizarChaves = "QUABETOR Oferta de Imóveis";
                break;
            case 88:
                _AtualizarChaves = "'Tracksale_Versao','Zendesk_Versao'";
                break;
            case 89:
                _AtualizarChaves = "'WEBSERVICE_Versao','INTEGRACAO_NOTAS_Versao','Tracksale_Versao','Zendesk_Versao'";
                break;
            case 90:
                _AtualizarChaves = "'Tracksale_Versao','Zendesk_Versao'";
                break;
            case 99:
                _AtualizarChaves = "";
                break;
            default:
                _AtualizarChaves = "";
                break;
        };
    }

    #endregion

    #region "Construtor"

    /// <summary>
    /// Only pages whose type name ends with one of these entries load the dashboard codes in the
    /// constructor.
    /// </summary>
    string[] paginasConfigurar = new string[] { "default_aspx", "dashboard_configuracoes_aspx" };

    /// <summary>
    /// Matching uses Page.ToString(), which yields the page's type name, so the lowercased text
    /// ends with the compiled page name.
    /// </summary>
    public GoPageSIGADM(System.Web.UI.Page page = null) : base()
    {
        // When no page is given, the existing this.Page is used, so it must be set before the next
        // line calls ToString on it.
        if (page != null) this.Page = page;

        string pageUrl = this.Page.ToString().ToLower();
        // The two entries cannot both end the same name, so a count of 1 means the name ends with
        // exactly one of them.
        if (paginasConfigurar.Where(c => pageUrl.EndsWith(c)).Count() == 1)
        {
            // Dashboard codes are loaded only for an authenticated user outside ControleLogin, and
            // are exposed to the page as the ParJson data source.
            if (Membership.GetUser() != null && !ControleLogin)
            {
                DataTable dtDashboardCodigo = new Dashboard_ObteRa().ListarCodigoDashboard();
                GoDataSources[GoDataSourceTipo.ParJson] = dtDashboardCodigo;
            }
        }
    }

    #endregion

    #region "Eventos"
    protected override void OnInitComplete(EventArgs e)
    {
        // The block is skipped only when a request is both a postback and an Ajax request; every
        // other request rebuilds the bundles.
        if (!IsPostBack || !IsAjaxRequest) //postback e ajax request herda definições da pagina aspx e do contexto da sessão
        {
            bool gopage = false;
            string paginaAtual = this.Page.ToString().ToLower();

            // gopage tells both helpers to load the full page bundle; usr_alterarsenha_aspx is
            // absent here even though it is in no_loockup.
            if (paginaAtual.Contains("default_aspx") ||
                paginaAtual.Contains("dashboard_aspx") || paginaAtual.Contains("dashboard_configuracoes_aspx") ||
                paginaAtual.Contains("configuracoesperfil_aspx") ||
                paginaAtual.Contains("avisos_avisos_aspx") ||
                paginaAtual.Contains("sigadmprocessos_gerenciadorprocessos_aspx"))
            { gopage = true; }

            StyleHelper sh = new StyleHelper(oPage, true);
            ScriptHelper osh = new ScriptHelper(oPage, true);

            sh.AddGoPage(gopage);
            osh.AddGoPage(gopage);

            // Runs on normal requests and, in lookup mode, only for pages in no_loockup; other
            // lookup pages get just the base bundle and MaisOpcoes.
            if (!Loockup || no_loockup.Where(c => this.Page.ToString().ToLower().Contains(c)).Count() > 0) //Usado para carregar somente o conteúdo principal da página
            {
                // Containment rather than equality is used, so "asp.dashboard_configuracoes_aspx"
                // takes this branch but skips AddFuncao because it does not contain
                // "dashboard_aspx".
                if (paginaAtual.Contains("default_aspx") || paginaAtual.Contains("dashboard_aspx") || paginaAtual.Contains("dashboard_configuracoes_aspx"))
                {
                    // In ControleLogin the page shows the login form, so only login styles and
                    // validators load instead of the dashboard widgets.
                    if (ControleLogin)
                    {
                        sh.AddLogin();
                        osh.AddValidadores();
                    }
                    else
                    {
                        sh.AddGomenu();
                        sh.AddGridstack();
                        sh.AddDashboard();
                        sh.AddAvisos();
                        if (paginaAtual.Contains("dashboard_aspx")) sh.AddFuncao();

                        osh.AddGridstack();
                        osh.AddDashboard();
                        osh.AddHtml2Canvas();
                        osh.AddApex();
                    }

                    // The carousel and notice scripts are added for the default page whether or
                    // not ControleLogin is set.
                    if (paginaAtual.Contains("default_aspx"))
                    {
                        sh.AddSplide();
                        osh.AddSplide();
                        osh.AddAvisos();
                    }
                }
                else if (paginaAtual.Contains("configuracoesperfil_aspx"))
                {
                    osh.AddValidadores();
                }
                else //(!)default_aspx && (!)itens relacionados ao gridstack && (!)configuracoesperfil_aspx
                {
                    sh.AddFuncao();

                    if (paginaAtual.Contains("avisos_avisos_aspx"))
                    {
                        sh.AddAvisos();
                        osh.AddAvisos();
                    }
                    else if (paginaAtual.Contains("usr_alterarsenha_aspx"))
                    {
                        osh.AddValidadores();
                    }
                    else if (paginaAtual.Contains("sigadmprocessos_gerenciadorprocessos_aspx"))
                    {
                        sh.AddGerenciador();
                    }
                }
            }

            //Referencia ICON Fontawesome para os botões do ckeditor
            if (this.MaisOpcoes) osh.AddMaisOpcoes();

            // Merge runs after every Add call on each helper, so any resource added later in this
            // method would not be included.
            sh.Merge();
            osh.Merge();
        }

        // The base handler runs after the bundles are registered, including on requests that
        // skipped the block.
        base.OnInitComplete(e);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // Tag Manager is inserted only on the first, non-postback load of the default page outside
        // ControleLogin, using the counts from ConfigurarPropriedades.
        if (!IsPostBack && this.Page.ToString().ToLower().Contains("default_aspx") && !ControleLogin)
        {
            InserirGoogleTagManager(CarteiraQtde, CarteiraUnidadeQtde);
        }
    }
    #endregion
}

/// <summary>
/// Process pages never use the full page bundle, passing false to both helpers.
/// </summary>
public class GoPageProcessoSIGADM : GoPageProcessoBase
{
    protected override void OnInitComplete(EventArgs e)
    {
        if (!IsPostBack || !IsAjaxRequest) //postback e ajax request herda definições da pagina aspx e do contexto da sessão
        {
            StyleHelper sh = new StyleHelper(oPage, true);
            ScriptHelper osh = new ScriptHelper(oPage, true);

            sh.AddGoPage(false);
            // In lookup mode only the base style is added, leaving out the Funcao style.
            if (!Loockup)
            {
                sh.AddFuncao();
            }

            osh.AddGoPage(false);

            //Referencia ICON Fontawesome para os botões do ckeditor
            if (this.MaisOpcoes) osh.AddMaisOpcoes();

            sh.Merge();
            osh.Merge();
        }

        base.OnInitComplete(e);
    }
}

/// <summary>
/// Same bundle rules as the process page variant, applied to report pages.
/// </summary>
public class GoPageRelatorioSIGADM : GoPageRelatorioBase
{
    protected override void OnInitComplete(EventArgs e)
    {
        if (!IsPostBack || !IsAjaxRequest) //postback e ajax request herda definições da pagina aspx e do contexto da sessão
        {
            StyleHelper sh = new StyleHelper(oPage, true);
            ScriptHelper osh = new ScriptHelper(oPage, true);

            sh.AddGoPage(false);
            if (!Loockup)
            {
                sh.AddFuncao();
            }

            osh.AddGoPage(false);

            //Referencia ICON Fontawesome para os botões do ckeditor
            if (this.MaisOpcoes) osh.AddMaisOpcoes();

            sh.Merge();
            osh.Merge();
        }

        base.OnInitComplete(e);
    }
}

/// <summary>
/// Adds no members; user controls take all behaviour from GoUserControlBase.
/// </summary>
public class GoUserControlSIGADM : GoUserControlBase
{

}
