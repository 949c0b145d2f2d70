using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Web.Security;
using System.Web.Profile;
using DALTelmerix;
using System.Data.Common;
using Telerik.Web.UI;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System.Data.SqlClient;
using SyvaVia.Helpers;
using System.IO.Compression;
using System.Reflection;
using System.Web.Security.AntiXss;
using System.Security.Principal;
using Newtonsoft.Json;

public class GoPageBase : Page, IGoPage
{
    /// <summary>
    /// OnInit adds this to the page header only when BaseUtility.IsSIGADM() is true. The matching
    /// noscript iframe is built separately in OnInit and placed just after the body opening.
    /// </summary>
    public const string ScriptGoogleTagManager = "(function (w, d, s, l, i) {w[l] = w[l] || []; w[l].push({'gtm.start': new Date().getTime(), event: 'gtm.js'});var f = d.getElementsByTagName(s)[0],j = d.createElement(s),dl = l != 'dataLayer' ? '&l=' + l : '';j.async = true;j.src = 'https://www.googletagmanager.com/gtm.js?id=' + i + dl;f.parentNode.insertBefore(j, f);})(window, document, 'script', 'dataLayer', 'GTM-XXXXXXX');";
    public const string CookieMessage = "Usamos cookies para otimizar o desempenho das nossas aplicações e oferecer a você a melhor experiência de usuário." +
                " Ao usar nossas aplicações, você aceita nosso uso de cookies." +
                "<a href=\"https://talnevan.com/legal/politica-de-cookies/\" target=\"_blank\"> Saiba mais.</a>";

    /// <summary>
    /// Sets the consent cookie with path / and an expiry far in the future. It then adds the
    /// cookie-close class to the enclosing cookie bar so the slide-down animation runs.
    /// ScriptCookie carries its own copy of this handler.
    /// </summary>
    public const string CookieFunction =
         "function cookieConfirm(e)" +
         "{ let d = new Date(2147483647 * 1000); document.cookie = '.erpcookie_=1; expires=' + d.toUTCString() + '; path=/'; e.target.closest('.cookie-bar').classList.add('cookie-close'); }";

    //Para utilizar o ERPCOOKIE é acionar o método InserirCoockieAlert.
    public const string ScriptCookie = "(function(d,b,g){var s, i, e, w, t;if(d.getElementById(g)){return}if (typeof(getCookie) === 'function') {c = getCookie('.erpcookie_')} else {return;}if (c) {return}s = d.getElementsByTagName(b)[0];if (s === null || s === undefined) s = d.getElementsByTagName('head')[0];i = d.createElement(b);i.id = g + '_' + b;i.type='text/css';i.innerHTML = '.cookie-bar { font-size: 1.5rem;opacity:1;max-height:999px;min-height:30px;border-radius:10px;box-shadow:rgb(149 157 165 / 20%) 0px 8px 24px;position:fixed;bottom:3rem;width:80%;display:flex;left:10%;justify-content:center;padding:15px 20px 15px;box-sizing: border-box;direction: ltr;padding: 0 20px;z-index: 99999;overflow: hidden;text-align: left;-webkit-transition: all 1.25s;-moz-transition: all 1.25s;transition: all 1.25s;background-color: #fff;padding: .8rem; } ';" +
        "i.innerHTML += '.ckbar-inner { display: -webkit-flex;display: flex;-webkit-align-items: center;align-items: center;-webkit-justify-content: center;justify-content: center;position: relative;box-sizing: border-box;z-index: 99999;overflow: hidden;color: #0a0a0a;left: 0;bottom: 0;width: 100%;background-color: #ffffff;line-height: 1.5; } ';" +
        "i.innerHTML += '.ckbar-right-side { flex-shrink: 0; } ';" +
        "i.innerHTML += '.ckbar-btn { background: var(--app);color: var(--app-contrast);border: 0;padding: 6px 9px;border-radius: 6px;margin: 0 0 0 20px;cursor: pointer;-webkit-transition: all 0.25s;-moz-transition: all 0.25s;transition: all 0.25s; } ';" +
        "i.innerHTML += '.ckbar-btn:focus, .ckbar-btn:hover { background: var(--app-dark); } ';" +
        "i.innerHTML += '@media screen and (max-width: 1200px) { .cookie-bar { font-size: 1.2rem; } } ';" +
        "i.innerHTML += '@media screen and (max-width: 800px) { .cookie-bar { font-size: 1rem; } } ';" +
        "i.innerHTML += '.cookie-close { animation-name:cookie-slidedown;animation-duration:0.6s;animation-fill-mode:forwards;animation-timing-function:ease-out; } ';" +
        "i.innerHTML += '@keyframes cookie-slidedown {0%{bottom:3rem}100%{bottom:-6rem;display:none;}} ';" +
        "s.parentNode.insertBefore(i, s);e = '<div id=\"' + g + '\" class=\"cookie-bar\"><div class=\"ckbar-inner\"><span class=\"ckbar-left-side\">Usamos cookies para otimizar o desempenho das nossas aplicações e oferecer a você a melhor experiência de usuário. Ao usar nossas aplicações, você aceita nosso uso de cookies.<a href=\"https://talnevan.com/legal/politica-de-cookies/\" target=\"_blank\"> Saiba mais.</a></span><span class=\"ckbar-right-side\"><button id=\"cookie-confirm\" class=\"ckbar-btn\" tabindex=\"0\" onclick=\"cookieConfirm(this)\">Ciente</button></span></div>';w = document.createElement('div');w.innerHTML = e;d.body.appendChild(w.firstChild);t = d.getElementById('cookie-confirm');t.onclick = function cookieConfirm(e){ let d = new Date(2147483647 * 1000); document.cookie = '.erpcookie_=1; expires=' + d.toUTCString() + '; path=/'; e.target.closest('.cookie-bar').classList.add('cookie-close'); }}(document, 'style', 'cookie-bar'));";
    /// <summary>
    /// Each %TRACK_...% token must be replaced before the script is sent. The element id
    /// tracksale-js makes a second copy on the same document return without loading the library
    /// again. Errors thrown by the library's init are caught and ignored on the client.
    /// </summary>
    public const string ScriptTrackSale = "(function(f,b,g){var a ={key: \"%TRACK_CHAVE%\",campaign: \"%TRACK_CAMPANHA%\",name: \"%TRACK_CLIENTE_NOME%\",email: \"%TRACK_CLIENTE_EMAIL%\",tags:{\"Cod_Cliente\": \"%TRACK_CODCLIENTE%\",\"Empresa\": \"%TRACK_EMPRESA%\",\"Produto\": \"%TRACK_PRODUTO%\"},salute: \"%TRACK_CLIENTE_NOME%, tudo bem?\",thanks: \"Obrigado, %TRACK_CLIENTE_NOME%!\"};var e; var c=f.getElementsByTagName(b)[0];if(f.getElementById(g)){return}e=f.createElement(b);e.id=g;e.src='https://cdn.tracksale.co/tracksale-js/tracksale.js';e.type='text/javascript';e.async=true;e.onload=e.onreadystatechange=function() { var h = this.readyState; if (h && h != 'complete' && h != 'loaded') { return} try { var d = new Tracksale(); d.init(a)} catch (i) { } };c.parentNode.insertBefore(e, c)}(document, 'script', 'tracksale-js'));";
    /// <summary>
    /// InserirIndexCX fills these tokens and JavaScript-encodes the text values. The script-indecx
    /// id guard means that adding the script twice still loads the widget once. Errors from the
    /// widget initialiser are swallowed on the client.
    /// </summary>
    public const string ScriptIndexCX = "(function(){  var c = {    key: \"%TRACK_CHAVE%\",action: \"%TRACK_CAMPANHA%\",name: \"%TRACK_CLIENTE_NOME%\",   email: \"%TRACK_CLIENTE_EMAIL%\",   phone: \"%TRACK_TELEFONE%\",   indicators: { Cliente: \"%TRACK_EMPRESA%\",Licenca_ERP:\"%TRACK_CODCLIENTE%\",CNPJ: \"%TRACK_CNPJ%\", Licenca_CRM: \"%TRACK_ERP%\" , Produto: \"%TRACK_PRODUTO%\" , WhatsApp: \"%TRACK_CELULAR%\" }}; var e; if (document.getElementById(\"script-indecx\")) { return } e = document.createElement(\"script\"); e.id  = \"script-indecx\"; e.src = \"https://indecx-widget.s3.amazonaws.com/widget-production-v3.js\"; e.type = \"text/javascript\"; e.async = true; e.onload = e.onreadystatechange = function() { var h = this.readyState; if (h && h != \"complete\" && h != \"loaded\") { return } try { IndeCX(c); } catch (i) {} }; document.body.appendChild(e); }()) ";
    /// <summary>
    /// Unlike the other scripts this is a complete script tag. InserirZenDesk therefore adds it to
    /// the header markup instead of passing it to the AJAX manager's response scripts.
    /// </summary>
    public const string ScriptZendesk = "<script id=\"ze-snippet\" src=\"https://static.zdassets.com/ekr/snippet.js?key=%ZENDESK_KEY%\"> </script>";

    /// <summary>
    /// Pushes one acessou-sistema event onto dataLayer. %GTM_QUANTIDADES% is spliced in as raw
    /// object members after a trailing comma. An empty replacement therefore still gives a valid
    /// object literal, and a value such as 'qntEmpresas':4 adds one member.
    /// </summary>
    public const string ScriptGoogleTagManagerDataLayer = "(function() {" +
                                                            "if (dataLayer) {" +
                                                                "dataLayer.push({" +
                                                                    "'administradora': '%GTM_ADMINISTRADORA%'," +
                                                                    "'cidade': '%GTM_CIDADE%'," +
                                                                    "'estado': '%GTM_ESTADO%'," +
                                                                    "'event': 'acessou-sistema'," +
                                                                    "'produtos': '%GTM_PRODUTOS%'," +
                                                                    "'tipoLicenca': '%GTM_TIPOLICENCA%'," +
                                                                    "'usaPJBank': '%GTM_PJBANK%'," +
                                                                    "'vertical': '%GTM_VERTICAL%'," +
                                                                    "%GTM_QUANTIDADES%" +
                                                                "});" +
                                                            "} else {" +
                                                                "console.warn('dataLayer not found');" +
                                                            "}" +
                                                        "})();";

    /// <summary>
    /// The inner loader defines stub methods that queue calls in pendo._q until the agent script
    /// arrives, which is why pendo.initialize can run right after the loader. %LICENCA_CODIGO% sits
    /// outside quotes, so InserirPendo must replace it with a bare number; every other token is
    /// inside a quoted string.
    /// </summary>
    private const string ScriptPendo =
        "(function(apiKey){" +
            "(function(p,e,n,d,o){var v,w,x,y,z;o=p[d]=p[d]||{};o._q=o._q||[];" +
            "v=['initialize','identify','updateOptions','pageLoad','track'];for(w=0,x=v.length;w<x;++w)(function(m){" +
                "o[m]=o[m]||function(){o._q[m===v[0]?'unshift':'push']([m].concat([].slice.call(arguments,0)));};" +
            "})(v[w]);" +
            "y=e.createElement(n);y.async=!0;y.src='https://cdn.pendo.io/agent/static/'+apiKey+'/pendo.js';z=e.getElementsByTagName(n)[0];z.parentNode.insertBefore(y,z);" +
            "})(window,document,'script','pendo');" +

            // Initializes the Pendo agent
            "pendo.initialize({" +
                "visitor: {" +

                    "id: '%USER_EMAIL%'," +
                    "email: '%USER_EMAIL%'," +
                    "full_name: '%USER_NAME%'" +
                "}," +

                "account: {" +
                    "id: %LICENCA_CODIGO%," +
                    "name: '%LICENCA_NOME%'," +
                    "tagTipoLicenca: '%LICENCA_TIPO%'," +
                    "tagVertical: '%VERTICAL%'" +
                "}" +
            "});" +
        "})('PENDO_API_KEY');";

    /// <summary>
    /// Has no tokens, so InserirClarity adds it verbatim. The loader creates a queueing function
    /// before the tag script loads, so calls made before the script arrives are kept.
    /// </summary>
    private const string ScriptClarity =
        "(function(c,l,a,r,i,t,y){" +
        "c[a]=c[a]||function(){(c[a].q=c[a].q||[]).push(arguments)};" +
        "t=l.createElement(r);t.async=1;t.src=\"https://www.clarity.ms/tag/\"+i;" +
        "y=l.getElementsByTagName(r)[0];y.parentNode.insertBefore(t,y);" +
        "})(window, document, \"clarity\", \"script\", \"CLARITY_PROJECT_ID\");";

	#region Singleton

	/// <summary>
	/// Created with each page instance, so the collection lives for a single request. Derived pages
	/// may swap it through the protected setter of GoDataSources.
	/// </summary>
	private GoDataSources<GoDataSourceTipo, DataTable> _GoDataSources { get; set; } = new GoDataSources<GoDataSourceTipo, DataTable>();

	public GoDataSources<GoDataSourceTipo, DataTable> GoDataSources
	{
		get { return _GoDataSources; }
		protected set { _GoDataSources = value; }
	}

	#endregion

	#region Propriedades de acesso ao Singleton

	/// <summary>
	/// Derived pages fill this through the write-only ControlsSAAS setter. OnLoadComplete hides
	/// every control in it when MostrarControlesSAAS returns false. Null means nothing is hidden.
	/// </summary>
	protected IEnumerable<Control> _controlsSAAS;
    public IEnumerable<Control> ControlsSAAS
    {
        set { _controlsSAAS = value; }
    }

    #endregion

    #region Propriedades de acesso ao objeto de controle da classe oPreenchimentoPadrao

    /// <summary>
    /// These write-only properties forward to _oPreenchimentoPadrao, which OnInit creates.
    /// Assigning one before OnInit has run dereferences a null field and throws
    /// NullReferenceException.
    /// </summary>
    public string Set_CodigoInicial
        { set { _oPreenchimentoPadrao.Set_CodigoInicial = value; } }
    public string Set_CodigoFinal
        { set { _oPreenchimentoPadrao.Set_CodigoFinal = value; } }
    public string Set_DataInicial
        { set { _oPreenchimentoPadrao.Set_DataInicial = value; } }
    public string Set_DataFinal
        { set { _oPreenchimentoPadrao.Set_DataFinal = value; } }
    public string Set_Mes
        { set { _oPreenchimentoPadrao.Set_Mes = value; } }
    public string Set_Ano
        { set { _oPreenchimentoPadrao.Set_Ano = value; } }

    public string Set_Codigo_Tabela
        { set { _oPreenchimentoPadrao.Set_Codigo_Tabela = value; } }
    public string Set_Codigo_Contrato
        { set { _oPreenchimentoPadrao.Set_Codigo_Contrato = value; } }
    public string Set_Codigo_Imovel
        { set { _oPreenchimentoPadrao.Set_Codigo_Imovel = value; } }
    public string Set_Codigo_Locador
        { set { _oPreenchimentoPadrao.Set_Codigo_Locador = value; } }
	
    public string[] Set_Ordem
        { set { _oPreenchimentoPadrao.Set_Ordem = value; } }
    public string Set_ControleFocus
        { set { _oPreenchimentoPadrao.Set_ControleFocus = value; } }
    public bool Set_ControlarFocus
        { set { _oPreenchimentoPadrao.Set_ControlarFocus = value; } }

    #endregion

    #region Propriedades de acesso global à página

    /// <summary>
    /// OnLoad registers these paths before base.OnLoad runs, so a derived page has to fill the
    /// lists earlier, for example in its constructor or OnInit. Null lists are skipped.
    /// </summary>
    protected List<string> RegistraCss { get; set; }
    protected List<string> RegistraJs { get; set; }

    /// <summary>
    /// Set in OnInit when a control with ID maisopcoes is found. When true, OnLoad loads saved
    /// options on first requests and recreates the hidden save and restore buttons on every
    /// request.
    /// </summary>
    protected bool MaisOpcoes { get; private set; }
    /// <summary>
    /// When true, OnLoad lets the default page render for a visitor who is not logged in on an
    /// on-premise install. It also keeps the survey and support scripts, Pendo and Clarity from
    /// being added.
    /// </summary>
    protected bool ControleLogin { get; set; } = false;

    /// <summary>
    /// ConfigurarPropriedades is expected to fill these values. EfetuarLogin calls that hook on the
    /// cloud path and then passes _SistemaLogin, _CarteiraQtde and the two key strings to
    /// VerificarLicenca.
    /// </summary>
    protected int _SistemaLogin { get; set; }
    protected int? _CarteiraQtde { get; set; }
    protected string _CarteiraDescricao { get; set; }
    protected int? _CarteiraUnidadeQtde { get; set; }
    protected string _CarteiraUnidadeDescricao { get; set; }

    /// <summary>
    /// When VerificarLicenca re-activates a license, non-blank values here make it run
    /// Chaves.Atualiza_Chaves: the admin string for the Config license and the other for the
    /// current system.
    /// </summary>
    protected string _AtualizarChavesAdm { get; set; }
    protected string _AtualizarChaves { get; set; }

	/// <summary>
	/// Returns false when the page holds no RadAjaxManager, instead of throwing.
	/// </summary>
	protected bool IsAjaxRequest
	{
		get
		{
			return oRadAjaxManager != null && oRadAjaxManager.IsAjaxRequest;
		}
	}

    /// <summary>
    /// OnInit sets this to true when the isWnd query value parses as true. OnInit never sets it
    /// back to false.
    /// </summary>
    bool _Loockup;
    public bool Loockup
    {
        get { return _Loockup; }
        set { _Loockup = value; }
    }

    /// <summary>
    /// Created in OnInit after base.OnInit, so it is still null while handlers of the page Init
    /// event run.
    /// </summary>
    public OperacaoWebHelper OperacaoHelper
    {
        get;
        private set;
    }

    /// <summary>
    /// Read from Membership in OnInit. It is null for an anonymous request, and on-premise OnLoad
    /// then treats the visitor as not logged in.
    /// </summary>
    public string Username
    {
        get;
        private set;
    }

    /// <summary>
    /// Computed only when Username is non-blank; otherwise it keeps the default false.
    /// </summary>
    public bool IsAdmin
    {
        get;
        private set;
    }

    #endregion

    /// <summary>
    /// Retorna a instância do Telerik RadAjaxManager
    /// </summary>
    public virtual RadAjaxManager oRadAjaxManager
    {
        // The getter does not cache. Every read calls BaseUtility.FindControl again, so a method
        // that uses the manager many times can keep it in a local variable. The other manager
        // properties below follow the same pattern.
        get { return GetRadAjaxManager(); }
    }

    private RadAjaxManager GetRadAjaxManager()
    {
        return BaseUtility.FindControl<RadAjaxManager>(this, true);
    }

    /// <summary>
    /// Retorna a instância do Telerik RadAjaxManagerProxy
    /// </summary>
    public virtual RadAjaxManagerProxy oRadAjaxManagerProxy
    {
        get { return GetRadAjaxManagerProxy(); }
    }

    private RadAjaxManagerProxy GetRadAjaxManagerProxy()
    {
        return BaseUtility.FindControl<RadAjaxManagerProxy>(this, true);
    }

    /// <summary>
    /// Retorna a instância do Telerik RadScriptManager
    /// </summary>
    public virtual RadScriptManager oRadScriptManager
    {
        get { return GetRadScriptManager(); }
    }

    private RadScriptManager GetRadScriptManager()
    {
        return BaseUtility.FindControl<RadScriptManager>(this, true);
    }

    /// <summary>
    /// Retorna a instância do Telerik RadStyleSheetManager
    /// </summary>
    public virtual RadStyleSheetManager oRadStyleSheetManager
    {
        get { return GetRadStyleSheetManager(); }
    }

    private RadStyleSheetManager GetRadStyleSheetManager()
    {
        return BaseUtility.FindControl<RadStyleSheetManager>(this, true);
    }

    /// <summary>
    /// Retorna a instância do ScriptManager
    /// </summary>
    public virtual ScriptManager oScriptManager
    {
        get { return GetScriptManager(); }
    }

    private ScriptManager GetScriptManager()
    {
        return BaseUtility.FindControl<ScriptManager>(this, true);
    }

    /// <summary>
    /// When true, DestroiRelatorioVisualizado returns at once. DestruirRelatorioPronto clears it
    /// for its own call and restores it afterwards.
    /// </summary>
    bool _NaoDestruirRelatorioVisualizado;

    public bool NaoDestruirRelatorioVisualizado
    {
        set { _NaoDestruirRelatorioVisualizado = value; }
    }
    
    /// <summary>
    /// Retorna a instância do Telerik RadWindowManager
    /// </summary>
    public virtual RadWindowManager oRadWindowManager
    {
        get { return GetWindowManager(); }
    }

    private RadWindowManager GetWindowManager()
    {
        return BaseUtility.FindControl<RadWindowManager>(this, true);
    }

    /// <summary>
    /// Retorna a instância do Painel de AJAX padrão
    /// </summary>
    public virtual RadAjaxLoadingPanel oRadAjaxLoadingPanel_Geral
    {
        // Each of these three properties maps a TipoAjaxLoadingPanel value to a panel ID in
        // GetRadAjaxLoadingPanel, and it searches the tree again on every read.
        get { return GetRadAjaxLoadingPanel((int)TipoAjaxLoadingPanel.Geral); }
    }

    /// <summary>
    /// Retorna a instância do Painel de AJAX de Painéis
    /// </summary>
    public virtual RadAjaxLoadingPanel oRadAjaxLoadingPanel_Painel
    {
        get { return GetRadAjaxLoadingPanel((int)TipoAjaxLoadingPanel.Painel); }
    }

    /// <summary>
    /// Retorna a instância do Painel de AJAX interno
    /// </summary>
    public virtual RadAjaxLoadingPanel oRadAjaxLoadingPanel_Interno
    {
        get { return GetRadAjaxLoadingPanel((int)TipoAjaxLoadingPanel.Mini); }
    }

    /// <summary>
    /// Hook for derived pages. EfetuarLogin calls it with the default argument before the cloud
    /// license check. This base version leaves the _Sistema and _Carteira fields untouched.
    /// </summary>
    protected virtual void ConfigurarPropriedades(bool getCarteira = true)
    {
    }

    /// <summary>
    /// Maps the panel kind to a fixed control ID: Geral to ajlGeral, Painel to ajlPainel and Mini
    /// to ajlPainelMini. Any other number falls back to ajlGeral.
    /// </summary>
    private RadAjaxLoadingPanel GetRadAjaxLoadingPanel(int tipo)
    {
        string sIdPainel = String.Empty;
        switch(tipo)
        {
            case (int)TipoAjaxLoadingPanel.Geral:
                {
                    sIdPainel = "ajlGeral";
                    break;
                }
            case (int)TipoAjaxLoadingPanel.Painel:
                {
                    sIdPainel = "ajlPainel";
                    break;
                }
            case (int)TipoAjaxLoadingPanel.Mini:
                {
                    sIdPainel = "ajlPainelMini";
                    break;
                }
            default:
                {
                    sIdPainel = "ajlGeral";
                    break;
                }
        }
        return BaseUtility.FindControl<RadAjaxLoadingPanel>(this, sIdPainel, true);
    }

    protected Solicitacao oSolicita;
    /// <summary>
    /// OnInit creates this once, passing a reference to this page. The Set_ properties,
    /// SalvarPreenchimentoPadrao and DefinePreenchimentoPadrao all act on it.
    /// </summary>
    private PreenchimentoPadrao _oPreenchimentoPadrao;

    /// <summary>
    /// Returns this page, so code that holds the object through IGoPage can reach the Page members.
    /// </summary>
    public Page oPage
    {
        get
        {
            return this;
        }
    }

    /// <summary>
    /// Derived pages set this name. It prefixes Session keys: ARQUIVO plus the name for cached
    /// reports, and the name plus restauraopcoes for the restore notice. It also selects the saved
    /// options in MaisOpcoes. If it is left empty, report cleanup skips the page's own file and
    /// DefineNomeArquivo returns Report.
    /// </summary>
    protected string _NomeClasse = string.Empty;

    public GoPageBase()
	{

    }

    protected override void InitializeCulture()
    {
        base.InitializeCulture();
    }
    
    bool _OnInit;
    /// <summary>
    /// _OnInit is raised first so that AdicionarRadWindow accepts windows added from
    /// DefinirRadWindows, or anywhere else until OnLoad begins.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        _OnInit = true;
        #region Atribuição Inicial

        // Page.FindControl searches only the page's own naming container. A maisopcoes control
        // nested inside another naming container is not found here.
        this.MaisOpcoes = FindControl("maisopcoes") != null;

        // Runs before base.OnInit raises the page Init event, with _OnInit already true, so
        // overrides can call AdicionarRadWindow.
        DefinirRadWindows();

        #region PARAMETROS REQUEST - gerais

        // Only a value that bool.TryParse accepts as true, such as true or True, turns lookup mode
        // on. Values such as 1 or yes leave it unchanged.
        string paramMobile = Request.QueryString.Get("isWnd");
		if (!string.IsNullOrWhiteSpace(paramMobile))
		{
			bool valorMobile = false;
			bool.TryParse(paramMobile, out valorMobile);
			if (valorMobile)
			{
				Loockup = true;
			}
		}

        #endregion

        // Created before base.OnInit so that handlers of the page Init event can already use the
        // Set_ properties.
        if (_oPreenchimentoPadrao == null)
            _oPreenchimentoPadrao = new PreenchimentoPadrao(this);

        #endregion Atribuição Inicial

        base.OnInit(e);

        #region Inserir Google Tag Manager

        // The head script and the noscript iframe are added only for the system that IsSIGADM
        // recognises.
        if (BaseUtility.IsSIGADM())
        {
            LiteralControl oLitGtmScriptBodyBegin = new LiteralControl(@"<script type=""text/javascript"">" +
                ScriptGoogleTagManager +
            "</script>");

            Header.Controls.Add(oLitGtmScriptBodyBegin);

            // Fallback for browsers without JavaScript. It belongs right after the body opening,
            // which the loop below looks for.
            LiteralControl oLitGtmScriptBodyEnd = new LiteralControl(@"<noscript>" +
                "<iframe src=\"https://www.googletagmanager.com/ns.html?id=GTM-XXXXXXX\" height=\"0\" width=\"0\" style=\"display:none;visibility:hidden\"></iframe>" +
            "</noscript>");

            // Scans only the page's top-level controls. A literal whose text contains body, in any
            // case, gets the iframe inserted right after it; an HTML control whose tag name
            // contains body gets it as its first child. The loop breaks right after inserting, so
            // the changed collection is not enumerated further. When no control matches, no iframe
            // is added.
            foreach (Control c in this.Controls)
            {
                if (c is LiteralControl)
                {
                    if (!string.IsNullOrWhiteSpace(((LiteralControl)c).Text) && ((LiteralControl)c).Text.ToLower().Contains("body"))
                    {
                        int index = this.Controls.IndexOf(c);
                        this.Controls.AddAt(index + 1, oLitGtmScriptBodyEnd);
                        break;
                    }
                    continue;
                }
                if (c is HtmlControl)
                {
                    if (!string.IsNullOrWhiteSpace(((HtmlControl)c).TagName) && ((HtmlControl)c).TagName.ToLower().Contains("body"))
                    {
                        c.Controls.AddAt(0, oLitGtmScriptBodyEnd);
                        break;
                    }
                    continue;
                }
                continue;
            }
        }

            #endregion

            // Definir visualização de operações

            OperacaoHelper = new OperacaoWebHelper(this);

            #region Atribuição do usuário logado

            // Membership.GetUser() without arguments returns the signed-in user or null. The
            // null-conditional keeps an anonymous request from throwing.
            Username = Membership.GetUser()?.UserName;

            if (!string.IsNullOrWhiteSpace(Username))
            {
                IsAdmin = BaseUtility.GetUsuarioAdministrador(Username);
            }

            #endregion
	}

    protected virtual void DefinirRadWindows()
    {
    }

    /// <summary>
    /// Accepted only while _OnInit is true, that is from the start of OnInit until OnLoad begins;
    /// later calls throw GoExceptionOperacional. The parameter is already typed RadWindow, so the
    /// is test only filters out null, which is ignored without error.
    /// </summary>
    public void AdicionarRadWindow(RadWindow wnd)
    {
        try
        {
            if(_OnInit)
            {
                if (wnd is RadWindow)
                {
                    this.oRadWindowManager.Windows.Add(wnd);
                }
            }
            else
            {
                throw new GoExceptionOperacional("Não é possível adicionar a janela após a inicialização da página");
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }


    #region protected override void OnLoadComplete(EventArgs e)

    /// <summary>
    /// Runs after Load and the postback control events, so derived pages may assign ControlsSAAS in
    /// their OnLoad or in event handlers.
    /// </summary>
    protected override void OnLoadComplete(EventArgs e)
    {
        base.OnLoadComplete(e);
        if (_controlsSAAS != null && !MostrarControlesSAAS())
        {
            foreach (Control c in _controlsSAAS)
            {
                c.Visible = false;
            }
        }
    }

    #endregion protected override void OnLoadComplete(EventArgs e)

    #region protected override void OnLoad(EventArgs e)

    /// <summary>
    /// The order matters. First comes the login decision and any redirect. Then CSS and JS are
    /// registered before base.OnLoad, followed by report cleanup, AJAX wiring and data-source error
    /// hooks. Next come first-request filling and script injection, then the options panel
    /// controls, and ConfigurarOperacoes runs last.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        // Ends the window in which AdicionarRadWindow accepts windows.
        _OnInit = false;
        bool LoginOk = false;
        bool expirar = false;
        // Both codes are read up front: the cloud check compares the license, and the cookie test
        // below builds its name from the system code.
        int codigoLicenca = SaasUtility.LicencaSelecionada();
        int codSistema = BaseUtility.GetCodigoSistema();
        if (BaseUtility.AplicacaoNuvem())
        {
            bool? usuarioAtualizado;
            // The call returns (license, user) pairs. If the pair for the selected license and
            // current user is among them, the login is refused below. In the cloud, LoginOk stays
            // false unless DadosLicenca.TemAplicacao is true.
            IEnumerable<KeyValuePair<int, string>> listLogado = GoLicencaColecao.AtualizarUsuario(out usuarioAtualizado, Username, false, false, false, null);
            if (DadosLicenca.TemAplicacao)
            {
                // Requires a positive client code and a non-blank user name.
                LoginOk = DadosLicenca.Cliente > 0 && !string.IsNullOrWhiteSpace(Username);
                if (LoginOk)
                {
                    try
                    {
                        KeyValuePair<int, string> valor = new KeyValuePair<int, string>(codigoLicenca, Username);
                        if (listLogado != null && listLogado.Count() > 0 && listLogado.Contains(valor))
                        {
                            LoginOk = false;
                        }
                        else if (!IsPostBack)
                        {
                            // On the first GET the selected license code is encrypted and
                            // Base64-encoded into ViewState. This ties later postbacks to the
                            // license chosen when the page was first served.
                            this.ViewState["LICENCA_COOKIE"] = Convert.ToBase64String(Cryptography.Encrypt(codigoLicenca.ToString()));
                        }
                        else
                        {
                            // A postback must carry that ViewState value, and it must decrypt to
                            // the license selected now. Example: the page was served for license
                            // 12 and SaasUtility now reports 15, so 12 == 15 fails and the visitor
                            // is sent to CloudConexao.aspx.
                            string licencaView = this.ViewState["LICENCA_COOKIE"] != null ? this.ViewState["LICENCA_COOKIE"].ToString() : string.Empty;
                            LoginOk = !string.IsNullOrWhiteSpace(licencaView);
                            if (LoginOk)
                            {
                                licencaView = Cryptography.Decrypt(Convert.FromBase64String(licencaView));
                                LoginOk = int.Parse(licencaView) == codigoLicenca;
                            }
                        }
                    }
                    catch
                    {
                        // Invalid Base64, a failed decryption or a non-numeric result all end here
                        // as not logged in.
                        LoginOk = false;
                    }
                }
            }
        }
        else
        {
            // On-premise, any non-blank membership user counts as logged in.
            LoginOk = !string.IsNullOrWhiteSpace(Username);
        }

        try
        {
            // The consent cookie name includes the system code, so code 3 gives .erpcookie_3. A
            // missing cookie sets expirar, and the default page then shows the banner. Errors
            // while reading cookies are ignored and leave expirar false.
            if (Request.Cookies[".erpcookie_" + codSistema.ToString()] == null)
            {
                expirar = true;
            }
        }
        catch
        { 
        }

        // Page.ToString() yields the compiled type name, which contains default_aspx for the
        // default page. Other pages are always checked. The default page is checked in the cloud
        // or when ControleLogin is false, so an on-premise login page with ControleLogin true
        // renders for anonymous visitors instead of redirecting to itself.
        if (!LoginOk)
        {
            String currentPage = this.Page.ToString().ToLower();
            if (!currentPage.Contains("default_aspx") ||
                (currentPage.Contains("default_aspx") &&
                (BaseUtility.AplicacaoNuvem() || !ControleLogin)))
            {   //quando for a página de login não pode verificar se está logado, caso contrario um loop será criado

                // The error, restricted-access, password, two-factor, access-definition and blank
                // pages are exempt, so a visitor who is not logged in can still reach them.
                if (!currentPage.Contains("global_error_aspx") && !currentPage.Contains("acessorestrito_aspx")
                    && !currentPage.Contains("alteracaosenha_aspx") && !currentPage.Contains("esqueciminhasenha_aspx")
                    && !currentPage.Contains("adicionara2f_aspx") && !currentPage.Contains("definicaoacesso_aspx")
                    && !currentPage.Contains("_blank_aspx"))
                {
                    // In the cloud the ViewState license is cleared and the response ends with a
                    // redirect to CloudConexao.aspx under the application root. The return matters
                    // only if that redirect does not abort the request.
                    if (BaseUtility.AplicacaoNuvem())
                    {
                        this.ViewState["LICENCA_COOKIE"] = null;
                        Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/CloudConexao.aspx", true);
                        return;
                    }
                    // On-premise the forms authentication login page is used, and the return stops
                    // the rest of OnLoad for this request.
                    FormsAuthentication.RedirectToLoginPage();
                    return;
                }
            }
        }

        #region RegistraCss

        // Registered before base.OnLoad so the Load handlers of derived pages already see these
        // links and script references.
        if (RegistraCss != null)
        {
            RegistrarCss(RegistraCss.ToArray());
        }

        #endregion RegistraCss

        #region RegistraJs

        if (RegistraJs != null)
        {
            RegistrarJavaScript(RegistraJs.ToArray());
        }

        #endregion RegistraJs

        //Sempre executa a rotina base.OnLoad(e). Coloque aqui o código a ser executado antes da classe pai.
        base.OnLoad(e);

        //Destruindo o relatório visualizado imediatamente. Quem chamar de novo vai recriar.
        DestroiRelatorioVisualizado();

        //Definindo os controles que participam do AJAX
        DefineAjax();

        // Runs on every request after DefineAjax and attaches error handling to each
        // ObjectDataSource on the page.
        DefineEventos();

        //Se não for PostBack, preenche objetos
        if (!IsPostBack)
        {
            // Runs only on the first GET. The default-fill helper fills the form, then
            // AposPreenchimentoPadrao runs.
            if (_oPreenchimentoPadrao != null)
                DefinePreenchimentoPadrao();

            #region Mais Opções

            // Saved options are read into the panel first. The derived page may then adjust the
            // initial display, and last the script that opens or closes the panel is queued.
            if (this.MaisOpcoes)
            {
                btnLerMaisOpcoes();
                ControleExibicaoInicial();
                btnDefineSituacaoPainelMaisOpcoes();
            }

            #endregion Mais Opções

            #region Tratamento para gravação do cookie de alerta do sigadm - ERPCOOKIE

            // The banner runs only on the default page, and only when the cookie check above found
            // no cookie.
            if (this.Page.ToString().ToLower().Contains("default_aspx"))
            {
                if (expirar)
                {
                    InserirCoockieAlert(codSistema);
                }
            }

            //Trackzale
            if (LoginOk)
            {
                // Skipped for system code 99 and for pages with ControleLogin set. Pendo and
                // Clarity are added whenever this block runs; the other three calls depend on the
                // same ControleLogin test.
                if ((codSistema != 99) && (!ControleLogin))
                {
                    MembershipUser User = Membership.GetUser();
                    if (!ControleLogin)
                    {
                        InserirTrackSale(User);
                        InserirIndexCX(User);
                        InserirZenDesk(User);

                    }
                    InserirPendo(User);
                    InserirClarity();
                }
            }

            #endregion
        }

        #region Mais Opções

        // This block also runs on postbacks. Dynamically created buttons must exist again on each
        // request with the same IDs, or their Click events are not raised.
        if (this.MaisOpcoes)
        {
            //Faz verificação se precisa mostrar o painel de ajuda
            if (Session[_NomeClasse + "restauraopcoes"] != null && Session[_NomeClasse + "restauraopcoes"].ToString() == "1")
            {
                Session[_NomeClasse + "restauraopcoes"] = null;
                BaseUtility.MessageBox(this, "Opções restauradas com sucesso.", "Aviso", true);
            }

            Control _oPanel = this.FindControl("maisopcoes");

            // Hidden with display:none and placed in validation group maisopcoes. Its Click
            // handler saves the panel's options.
            ImageButton btnGravarMaisOpcoes = new ImageButton();
            btnGravarMaisOpcoes.ID = "btnGravarMaisOpcoes";
            btnGravarMaisOpcoes.ValidationGroup = "maisopcoes";
            btnGravarMaisOpcoes.Style.Add(HtmlTextWriterStyle.Display, "none");
            btnGravarMaisOpcoes.CssClass = "maisopcoes-gravar";
            btnGravarMaisOpcoes.Click += new ImageClickEventHandler(btnGravarMaisOpcoes_Click);
            this.Form.Controls.Add(btnGravarMaisOpcoes);
            
            // A click on the save button refreshes the options panel through AJAX and shows the
            // Painel loading panel.
            this.oRadAjaxManager.AjaxSettings.AddAjaxSetting(btnGravarMaisOpcoes, _oPanel, this.oRadAjaxLoadingPanel_Painel);

            // Same pattern for restoring defaults. Its handler deletes the saved options and
            // redirects.
            ImageButton btnRestaurarOpcoesPadrao = new ImageButton();
            btnRestaurarOpcoesPadrao.ID = "btnRestaurarOpcoesPadrao";
            btnRestaurarOpcoesPadrao.ValidationGroup = "maisopcoes";
            btnRestaurarOpcoesPadrao.Style.Add(HtmlTextWriterStyle.Display, "none");
            btnRestaurarOpcoesPadrao.CssClass = "maisopcoes-restaurar";
            btnRestaurarOpcoesPadrao.Click += new ImageClickEventHandler(btnRestaurarOpcoesPadrao_Click);
            this.Form.Controls.Add(btnRestaurarOpcoesPadrao);

            this.oRadAjaxManager.AjaxSettings.AddAjaxSetting(btnRestaurarOpcoesPadrao, _oPanel, this.oRadAjaxLoadingPanel_Painel);

            // Added with the value false on every request, as a sibling of the two buttons in the
            // form.
            HtmlInputHidden hdMaisOpcoes = new HtmlInputHidden();
            hdMaisOpcoes.ID = "hdMaisOpcoes";
            hdMaisOpcoes.Value = "false";
            this.Form.Controls.Add(hdMaisOpcoes);
        }

        #endregion Mais Opções

        #region Adicionar script para ajax position


        // Only on full postbacks. The manager's response scripts call ajaxRequestPos when the page
        // defines it, and the typeof test keeps pages without that function from failing.
        if (IsPostBack && !IsAjaxRequest && oRadAjaxManager != null && oRadAjaxManager.ResponseScripts != null)
        {
            oRadAjaxManager.ResponseScripts.Add("if (typeof ajaxRequestPos === 'function') ajaxRequestPos();");
        }

        #endregion Adicionar script para ajax position

        // Refreshes the user's date record only for accepted logins.
        if (LoginOk)
            new Usuario().AtualizaDataUsuario();

        // Last hook, run after all standard wiring, where derived pages set up controls that
        // depend on the operation.
        ConfigurarOperacoes();
    }


    #region Inserir CookieAlert

    /// <summary>
    /// Gives the consent-bar script a cookie name that matches the one OnLoad checks. In the cloud
    /// every .erpcookie_ becomes .saascookie and the method returns. Otherwise the system code is
    /// appended, so code 5 yields .erpcookie_5.
    /// </summary>
    public void InserirCoockieAlert(int CodigoSistema)
    {
        if (oRadAjaxManager != null && oRadAjaxManager.ResponseScripts != null)
        {
            string sScriptCookie = ScriptCookie;
            if (BaseUtility.AplicacaoNuvem())
            {
                sScriptCookie = sScriptCookie.Replace(".erpcookie_", ".saascookie");
                return;
            }
            sScriptCookie = sScriptCookie.Replace(".erpcookie_", ".erpcookie_" + CodigoSistema.ToString());
        }
    }

    #endregion

    #region InserirTrackSale

    protected void InserirTrackSale(MembershipUser User)
    {
    }

    #endregion

    #region InserirIndexCX
    /// <summary>
    /// Adds the ScriptIndexCX survey for accounts older than 15 days when the four Tracksale_
    /// parameters are configured and the current month is listed. Excluded license codes and a
    /// missing user row end the method without a script.
    /// </summary>
    public void InserirIndexCX(MembershipUser User)
    {
        if (oRadAjaxManager != null && oRadAjaxManager.ResponseScripts != null)
        {
            // Measured from the membership account's creation date, not from a login.
            TimeSpan diasPosLogin = DateTime.Now - User.CreationDate;
            int licenca = DadosLicenca.Cliente;

            // These client license codes never get the survey.
            if (licenca == 9999 || licenca == 9900 || licenca == 9930 || licenca == 9998 || licenca == 9985)
            {
                return;
            }

            // Example: an account created 10 days ago gives TotalDays of about 10, which is not
            // above 15, so nothing is added.
            if (diasPosLogin.TotalDays > 15)
            {
                string sMesAtual = DateTime.Now.Month.ToString();
                int codSistema = BaseUtility.GetCodigoSistema();

                string sParam_Chave = "Tracksale_Chave";

                string sParam_Campanha = "Tracksale_Campanha";

                string sParam_MesesExibicao = "Tracksale_MesesExibicao";

                string sParam_Ativo = "Tracksale_Ativo";

                string chave = string.Empty;
                string campanha = string.Empty;
                string mesesExibicao = string.Empty;
                string ativo = string.Empty;

                Usuario oUsuario = new Usuario();
                // The status row supplies name, phone and mobile. Without a row the method returns
                // before decrypting anything.
                DataTable dtUsuario = oUsuario.GetUsuariosStatus('C', User.UserName, null, null);

                // ListaParametrosValor returns a flat list in which each key is followed by its
                // value, so each value is read at IndexOf(key) + 1 and then decrypted. The keys
                // are passed as a single quoted, comma-separated string.
                ArrayList alParam = new ParamSistema().ListaParametrosValor(0, "'" + sParam_Chave + "','" + sParam_Campanha + "','" + sParam_MesesExibicao + "','" + sParam_Ativo + "'", codSistema);

                if (dtUsuario.Rows.Count == 0)
                    return;

                if (alParam.IndexOf(sParam_Chave) >= 0)
                    chave = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf(sParam_Chave) + 1].ToString(), true);

                if (alParam.IndexOf(sParam_Campanha) >= 0)
                    campanha = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf(sParam_Campanha) + 1].ToString(), true);

                if (alParam.IndexOf(sParam_MesesExibicao) >= 0)
                    mesesExibicao = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf(sParam_MesesExibicao) + 1].ToString(), true);

                if (alParam.IndexOf(sParam_Ativo) >= 0)
                    ativo = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf(sParam_Ativo) + 1].ToString(), true);

                // All four values must be set and not 0, and the month list must contain the
                // current month number. In March sMesAtual is 3, so a list such as 3,9 passes.
                if ((!string.IsNullOrWhiteSpace(chave)) && chave != "0" &&
                    (!string.IsNullOrWhiteSpace(campanha)) && campanha != "0" &&
                    (mesesExibicao.Contains(sMesAtual)) &&
                    (!string.IsNullOrWhiteSpace(ativo)) && ativo != "0")
                {
                    string TrackSaleJS = ScriptIndexCX;

                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_CHAVE%", HttpUtility.JavaScriptStringEncode(chave));
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_CAMPANHA%", HttpUtility.JavaScriptStringEncode(campanha));
                    // The display name falls back to the login name when the status row has an
                    // empty name.
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_CLIENTE_NOME%", HttpUtility.JavaScriptStringEncode((!string.IsNullOrEmpty(dtUsuario.Rows[0]["nome"].ToString())) ? dtUsuario.Rows[0]["nome"].ToString() : User.UserName));
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_CLIENTE_EMAIL%", HttpUtility.JavaScriptStringEncode(User.Email));
                    // The license code is an integer, so it goes in without JavaScript encoding.
                    // The other text values are encoded because they land inside quoted strings.
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_CODCLIENTE%", licenca.ToString());
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_EMPRESA%", HttpUtility.JavaScriptStringEncode(DadosLicenca.LicenciadoPara));
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_CNPJ%", HttpUtility.JavaScriptStringEncode(DadosLicenca.CnpjCpf.ToString()));
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_TELEFONE%", HttpUtility.JavaScriptStringEncode(dtUsuario.Rows[0]["telefone"].ToString()));
                    // The mobile value falls back to the landline when empty.
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_CELULAR%", HttpUtility.JavaScriptStringEncode(string.IsNullOrEmpty(dtUsuario.Rows[0]["celular"].ToString()) ? dtUsuario.Rows[0]["telefone"].ToString() : dtUsuario.Rows[0]["celular"].ToString()));
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_ERP%", string.Empty);
                    TrackSaleJS = TrackSaleJS.Replace("%TRACK_PRODUTO%", "Talnevan");

                    oRadAjaxManager.ResponseScripts.Add(TrackSaleJS);
                }
            }
        }
    }

    #endregion
    
    #region Inserir Zendesk
    /// <summary>
    /// Adds the Zendesk widget and a JWT login for the current user to the page header when the
    /// Zendesk_ parameters are configured. The user's e-mail must contain @: the alias is built
    /// around its first @, and without one Substring receives -1 and throws.
    /// </summary>
    protected void InserirZenDesk(MembershipUser User)
    {
        if (oRadAjaxManager?.ResponseScripts == null)
        {
            return;
        }

        int codSistema = BaseUtility.GetCodigoSistema();
        string chave = string.Empty;
        string exibir = string.Empty;
        string secret = string.Empty;
        string secretKey = string.Empty;
        string tipoContrato = string.Empty;
        string nome = string.Empty;
        string email = string.Empty;

        // Parameters are read for the current system first. When the list is null or holds less
        // than one key/value pair, the set stored under system 50 is used instead.
        ArrayList alParam = new ParamSistema().ListaParametrosValor(0, "'Zendesk_Key','Zendesk_Exibir','Zendesk_SecretKey','Zendesk_Secret'", codSistema);

		if (alParam == null || alParam.Count <= 1)
		{
            alParam = new ParamSistema().ListaParametrosValor(0, "'Zendesk_Key','Zendesk_Exibir','Zendesk_SecretKey','Zendesk_Secret'", 50);
        }

		if (alParam.IndexOf("Zendesk_Key") >= 0)
            chave = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf("Zendesk_Key") + 1].ToString(), true);

        if (alParam.IndexOf("Zendesk_Exibir") >= 0)
            exibir = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf("Zendesk_Exibir") + 1].ToString(), true);

        if (alParam.IndexOf("Zendesk_SecretKey") >= 0)
            secretKey = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf("Zendesk_SecretKey") + 1].ToString(), true);

        if (alParam.IndexOf("Zendesk_Secret") >= 0)
            secret = SolvaDex.CryptorEngine.Decrypt(alParam[alParam.IndexOf("Zendesk_Secret") + 1].ToString(), true);

        // Exibir must be set and not 0, and the key and both secrets must be present; otherwise no
        // widget is added.
        if (string.IsNullOrWhiteSpace(exibir) || exibir == "0" || string.IsNullOrWhiteSpace(chave) || string.IsNullOrWhiteSpace(secret) || string.IsNullOrWhiteSpace(secretKey))
        {
            return;
        }

        email = User.Email;
        int indexFirstArroba = email.IndexOf('@');
        string beforeArroba = email.Substring(0, indexFirstArroba);
        string afterArroba = email.Substring(indexFirstArroba);
        string emailLogin = "ahreaserp+" + User.UserName;
        email = beforeArroba + "+" + emailLogin + afterArroba;

        // Folha maps to folha, Imoveis to erp_locação, and every other system to erp_condo. The
        // value is sent as a conversation field.
        if (codSistema == (int)TipoLicenca.Folha)
        {
            tipoContrato = "folha";
        }
        else
        {
            if (codSistema == (int)TipoLicenca.Imoveis)
            {
                tipoContrato = "erp_locação";
            }
            else
            {
                tipoContrato = "erp_condo";
            }
        }

        Usuario oUsuario = new Usuario();
        DataTable dtUsuario = oUsuario.GetUsuariosStatus('C', User.UserName, null, null);
        if (dtUsuario.Rows.Count > 0 && !string.IsNullOrEmpty(dtUsuario.Rows[0]["nome"].ToString()))
        {
            nome = dtUsuario.Rows[0]["nome"].ToString();
        }
        else
        {
            nome = User.UserName;
        }

        // The token is signed with the secret pair read from the parameters and carries the
        // aliased e-mail and the display name.
        string jwt = Cryptography.GenerateToken_ZenDesk(secretKey, secret, email, email, nome);
        // The key is inserted into the script URL as is, without encoding.
        string zenDeskJS = ScriptZendesk.Replace("%ZENDESK_KEY%", chave);
        // The second script logs the user in with the token and sets two conversation fields, to
        // the contract type and the licensee name. It also defines logoutZD, which Logout queues,
        // and sets the widget offset.
        string zenDeskJS2 = " <script>" +
            "zE(\"messenger\", \"loginUser\", function (callback) { callback(\"" + HttpUtility.JavaScriptStringEncode(jwt) + "\");}); ";
            zenDeskJS2 += " zE(\"messenger:set\", \"conversationFields\", [ { id: \"27717256905367\", value: \"" + HttpUtility.JavaScriptStringEncode(tipoContrato) + "\" }, { id: \"27717346130199\", value: \"" + HttpUtility.JavaScriptStringEncode(DadosLicenca.LicenciadoPara) + "\" } ]); ";
            zenDeskJS2 += " function logoutZD() { zE(\"messenger\", \"logoutUser\"); } ";
            zenDeskJS2 +=
            " window.zESettings = { webWidget: { offset: { horizontal: '22px', vertical: '22px' } } }; ";
            zenDeskJS2 += " </script>";

        LiteralControl lit = new LiteralControl(zenDeskJS + zenDeskJS2);
        // Added to the header markup rather than to the AJAX response scripts, so it is rendered
        // as part of the page HTML.
        Header.Controls.Add(lit);
    }
    #endregion

    #region Inserir Google Tag Manager Data Layer

    /// <summary>
    /// Queues the tag manager dataLayer event with the vertical, product list, license type, city,
    /// state and carteira counts. Systems without a vertical, and codes the switch does not list,
    /// return without a script.
    /// </summary>
    protected void InserirGoogleTagManager(int? CarteiraQtde, int? CarteiraUnidadeQtde)
    {
        if (oRadAjaxManager != null && oRadAjaxManager.ResponseScripts != null)
        {
            string vertical = string.Empty;
            string quantidades = string.Empty;

            switch (BaseUtility.GetCodigoSistema())
            {
                case (int)TipoLicenca.Administrador:
                    {
                        vertical = "Config";
                        break;
                    }
                case (int)TipoLicenca.Condo:
                    {
                        vertical = "Condo";
                        // Example: Condo with CarteiraQtde 12 and CarteiraUnidadeQtde 340 gives
                        // 'qntCondominios':12, 'qntUnidades':340. A null count formats as an empty
                        // string.
                        quantidades = string.Format("'qntCondominios':{0}", CarteiraQtde);
                        quantidades += string.Format(", 'qntUnidades':{0}", CarteiraUnidadeQtde);
                        break;
                    }
                case (int)TipoLicenca.Folha:
                    {
                        vertical = "Folha";
                        quantidades = string.Format("'qntEmpresas':{0}", CarteiraQtde);
                        quantidades += string.Format(", 'qntFuncionarios':{0}", CarteiraUnidadeQtde);
                        break;
                    }
                case (int)TipoLicenca.Gerencial:
                    {
                        vertical = "Gerencial";
                        quantidades = string.Format("'qntEmpresas':{0}", CarteiraQtde);
                        break;
                    }
                case (int)TipoLicenca.Imoveis:
                    {
                        vertical = "Imóveis";
                        quantidades = string.Format("'qntLocadores':{0}", CarteiraQtde);
                        break;
                    }
                case (int)TipoLicenca.Notas:
                    {
                        vertical = "Notas";
                        quantidades = string.Format("'qntEmpresas':{0}", CarteiraQtde);
                        break;
                    }
                case (int)TipoLicenca.Hospitalares:
                    {
                        vertical = string.Empty;
                        break;
                    }
                case (int)TipoLicenca.Teste:
                    {
                        vertical = string.Empty;
                        break;
                    }
                case (int)TipoLicenca.Conciliacao:
                    {
                        vertical = string.Empty;
                        break;
                    }
                case (int)TipoLicenca.Contabilidade:
                    {
                        vertical = string.Empty;
                        break;
                    }
            }

            if (string.IsNullOrWhiteSpace(vertical)) return;

            // City and state come from the GSFMONIT_ parameters in the same key-then-value list
            // layout. They are read without decryption and without a system code.
            ArrayList alParamGSFMONIT = new ParamSistema().ListaParametrosValor(0, "'GSFMONIT_CIDADE', 'GSFMONIT_ESTADO'");
            string Cidade = string.Empty;
            string Estado = string.Empty;
            if (alParamGSFMONIT.IndexOf("GSFMONIT_CIDADE") >= 0)
                Cidade = alParamGSFMONIT[alParamGSFMONIT.IndexOf("GSFMONIT_CIDADE") + 1].ToString();
            if (alParamGSFMONIT.IndexOf("GSFMONIT_ESTADO") >= 0)
                Estado = alParamGSFMONIT[alParamGSFMONIT.IndexOf("GSFMONIT_ESTADO") + 1].ToString();

            // Each licensed product adds its name and a comma. Trim(',') then drops the trailing
            // comma, so Condo plus Folha gives Condo,Folha.
            string licencas = string.Empty;
            if (DadosLicenca.TemCondo) { licencas += "Condo,"; }
            if (DadosLicenca.TemFolha) { licencas += "Folha,"; }
            if (DadosLicenca.TemGerencial) { licencas += "Gerencial,"; }
            if (DadosLicenca.TemImoveis) { licencas += "Imóveis,"; }
            if (DadosLicenca.TemNotas) { licencas += "Notas,"; }

            string tipoLicenca = "On-Premise";
            if (BaseUtility.AplicacaoNuvem()) { tipoLicenca = "SAAS"; }

            LicencaFuncionalidades oFun = new LicencaFuncionalidades();
            // True when Tem_Funcionalidade reports feature 0049 absent. It is written as Sim or
            // Não into the matching dataLayer member.
            bool bUsaPJBank = (oFun.Tem_Funcionalidade("0049") == false); //0049 - Sistema de Cobrança.

            string GTMScript = ScriptGoogleTagManagerDataLayer;
            GTMScript = GTMScript.Replace("%GTM_ADMINISTRADORA%", HttpUtility.JavaScriptStringEncode(DadosLicenca.LicenciadoPara)); // nome da administradora da licença
            GTMScript = GTMScript.Replace("%GTM_CIDADE%", HttpUtility.JavaScriptStringEncode(Cidade));
            GTMScript = GTMScript.Replace("%GTM_ESTADO%", HttpUtility.JavaScriptStringEncode(Estado));
            GTMScript = GTMScript.Replace("%GTM_PRODUTOS%", licencas.Trim(','));
            GTMScript = GTMScript.Replace("%GTM_TIPOLICENCA%", tipoLicenca);
            GTMScript = GTMScript.Replace("%GTM_PJBANK%", bUsaPJBank ? "Sim" : "Não");
            GTMScript = GTMScript.Replace("%GTM_VERTICAL%", "Talnevan - " + vertical); // nome do 'produto' atual
            GTMScript = GTMScript.Replace("%GTM_QUANTIDADES%", quantidades); // determinar quais são os parâmetros de quantidade para cada 'produto'
            oRadAjaxManager.ResponseScripts.Add(GTMScript);
        }
    }
    #endregion

    #region Inserir Pendo
    /// <summary>
    /// Queues the Pendo agent with visitor and account data. The vertical switch matches the tag
    /// manager one, but an empty vertical does not stop this method; the tag then holds only the
    /// fixed prefix.
    /// </summary>
    public void InserirPendo(MembershipUser user)
    {
        if (oRadAjaxManager?.ResponseScripts == null)
        {
            return;
        }

        string vertical = string.Empty;


        switch (BaseUtility.GetCodigoSistema())
        {
            case (int)TipoLicenca.Administrador:
                {
                    vertical = "Config";
                    break;
                }
            case (int)TipoLicenca.Condo:
                {
                    vertical = "Condo";
                    break;
                }
            case (int)TipoLicenca.Folha:
                {
                    vertical = "Folha";
                    break;
                }
            case (int)TipoLicenca.Gerencial:
                {
                    vertical = "Gerencial";
                    break;
                }
            case (int)TipoLicenca.Imoveis:
                {
                    vertical = "Imóveis";
                    break;
                }
            case (int)TipoLicenca.Notas:
                {
                    vertical = "Notas";
                    break;
                }
            case (int)TipoLicenca.Hospitalares:
                {
                    vertical = string.Empty;
                    break;
                }
            case (int)TipoLicenca.Teste:
                {
                    vertical = string.Empty;
                    break;
                }
            case (int)TipoLicenca.Conciliacao:
                {
                    vertical = string.Empty;
                    break;
                }
            case (int)TipoLicenca.Contabilidade:
                {
                    vertical = string.Empty;
                    break;
                }
        }

        string PendoJS = ScriptPendo;
        PendoJS = PendoJS.Replace("%USER_EMAIL%", HttpUtility.JavaScriptStringEncode(user.Email));
        PendoJS = PendoJS.Replace("%USER_NAME%", HttpUtility.JavaScriptStringEncode(user.UserName));
        // Inserted as a bare number, matching the unquoted token in ScriptPendo.
        PendoJS = PendoJS.Replace("%LICENCA_CODIGO%", DadosLicenca.Licenca.ToString());
        PendoJS = PendoJS.Replace("%LICENCA_NOME%", HttpUtility.JavaScriptStringEncode(DadosLicenca.LicenciadoPara));
        PendoJS = PendoJS.Replace("%LICENCA_TIPO%", BaseUtility.AplicacaoNuvem() ? "SAAS" : "On-Premise");
        PendoJS = PendoJS.Replace("%VERTICAL%", "Talnevan - " + vertical);
        oRadAjaxManager.ResponseScripts.Add(PendoJS);
    }
    #endregion

    #region Inserir Clarity
    /// <summary>
    /// Queues the fixed session-recording script when a manager with response scripts exists.
    /// </summary>
    public void InserirClarity()
    {
        if (oRadAjaxManager?.ResponseScripts == null)
        {
            return;
        }

        oRadAjaxManager.ResponseScripts.Add(ScriptClarity);
    }
    #endregion

    #endregion protected override void OnLoad(EventArgs e)

    #region void DefinirEventos()
    
    /// <summary>
    /// Dem: Definir os eventos dos componentes genéricos da classe, o mesmo é chamado apenas no método OnLoad do GoPageBase.
    /// Quem participa desse evento é o ObjDataSource simples ou em panel.
    /// </summary>
    private void DefineEventos()
    {

		try
		{
			// Every ObjectDataSource on the page gets a Selected handler. When the select method
			// failed, Erro receives the inner exception, and setting ExceptionHandled stops the
			// data source from rethrowing it.
			var oDataSources = BaseUtility.FindControls<ObjectDataSource>(this);
			if (oDataSources != null && oDataSources.Count() > 0)
			{
				foreach (ObjectDataSource oDataSource in oDataSources)
				{
					oDataSource.Selected += new ObjectDataSourceStatusEventHandler(
						delegate (Object sender, ObjectDataSourceStatusEventArgs e)
						{
							if (e.Exception != null)
							{
								Erro(e.Exception.InnerException);
								e.ExceptionHandled = true;
							}
							return;
						}
					);
				}
			}
		}
		catch (Exception ex)
		{
			throw ex;
		}
	}    
    #endregion

    #region Destroi Relatórios

    /// <summary>
    /// Forces cleanup of this page's report now, postbacks included. The page key is added to the
    /// Session list RELATORIODESTROI, which is created if needed. The NaoDestruir flag is lifted
    /// for the call and restored afterwards, and the pnlFrame panel is hidden.
    /// </summary>
    public void DestruirRelatorioPronto()
    {
        try
        {
            ArrayList _RELATORIODESTROI = null;
            if (Session["RELATORIODESTROI"] != null)
            {
                _RELATORIODESTROI = (ArrayList)Session["RELATORIODESTROI"];
            }
            else
            {
                _RELATORIODESTROI = new ArrayList();
                Session["RELATORIODESTROI"] = _RELATORIODESTROI;
            }
            if (!_RELATORIODESTROI.Contains("ARQUIVO" + _NomeClasse))
            {
                _RELATORIODESTROI.Add("ARQUIVO" + _NomeClasse);
            }

            // Saved so the caller's setting survives the forced cleanup.
            bool _NaoDestruirRelatorioVisualizadoAux = _NaoDestruirRelatorioVisualizado;
            _NaoDestruirRelatorioVisualizado = false;
            DestroiRelatorioVisualizado(true);
            Panel _oPanelFrame = GetPanel("pnlFrame");
            if (_oPanelFrame != null)
                _oPanelFrame.Visible = false;
            _NaoDestruirRelatorioVisualizado = _NaoDestruirRelatorioVisualizadoAux;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Disposes report objects and streams stored in Session. The list RELATORIODESTROI holds keys
    /// made of ARQUIVO plus a class name. On a GET, or when ignorarPostback is true, each listed
    /// entry and its ARQUIVO_PRONTO_ variant is disposed and set to null, and the list is emptied.
    /// </summary>
    private void DestroiRelatorioVisualizado(bool ignorarPostback = false)
    {
        if (_NaoDestruirRelatorioVisualizado) { return; }

        // Signed-in users on the default and e-mail pages keep their reports.
        if (Membership.GetUser() != null)
        {
            if ((this.ToString().ToLower().Contains("default_aspx") || this.ToString().ToLower().Contains("enviaremail_aspx")))
            {
                return;
            }
        }
        object rpt;
        ArrayList RELATORIODESTROI = (ArrayList)Session["RELATORIODESTROI"];
        // Handles this page's own report when its key is not listed yet. A postback disposes the
        // object at once and leaves the Session entry in place; a GET adds the key so the sweep
        // below removes it. A list created here is not stored back in Session and lives only for
        // this call.
        if (_NomeClasse != string.Empty)
        {
            //verifica se existe o arquivo na sessão
            if (RELATORIODESTROI == null || !RELATORIODESTROI.Contains("ARQUIVO" + _NomeClasse))
            {
                if (Session["ARQUIVO" + _NomeClasse] != null)
                {
                    if (this.IsPostBack)
                    {
                        DestroiObj(Session["ARQUIVO" + _NomeClasse]);
                    }
                    else
                    {
                        if (RELATORIODESTROI == null)
                        {
                            RELATORIODESTROI = new ArrayList();
                        }
                        RELATORIODESTROI.Add("ARQUIVO" + _NomeClasse);
                    }
                }
            }
        }

        // The sweep is skipped on ordinary postbacks, so OnLoad sweeps only on GETs.
        if (!ignorarPostback && this.IsPostBack) return;

        if (RELATORIODESTROI != null)
        {
            if (RELATORIODESTROI.Count > 0)
            {
                // Example: the key ARQUIVOFolhaRel disposes Session[ARQUIVOFolhaRel], then also
                // closes and clears Session[ARQUIVO_PRONTO_FolhaRel].
                foreach (object str in RELATORIODESTROI)
                {
                    rpt = Session[str.ToString()];
                    DestroiObj(rpt);
                    rpt = null;
                    DestroiObjStream(Session[str.ToString()]);
                    Session[str.ToString()] = null;
                    DestroiObjStream(Session[str.ToString().Replace("ARQUIVO", "ARQUIVO_PRONTO_")]);
                    Session[str.ToString().Replace("ARQUIVO", "ARQUIVO_PRONTO_")] = null;
                }
                // Emptying the list in place also empties the one held in Session when the list
                // came from there.
                RELATORIODESTROI.Clear();
            }
        }

    }

    /// <summary>
    /// Closes and then disposes a Stream. Anything else, including null, is ignored.
    /// </summary>
    private void DestroiObjStream(object obj)
    {
        if (obj != null)
        {
            if (obj is Stream)
            {
                (obj as Stream).Close();
                (obj as Stream).Dispose();
            }
        }
    }

    /// <summary>
    /// Disposes a Stimulsoft report and swallows any error from Dispose. Other objects are handled
    /// as streams.
    /// </summary>
    private void DestroiObj(object rpt)
    {
        if (rpt != null)
        {
            if (rpt is StiReport)
            {
                try
                {
                    if (rpt is StiReport)
                    {
                        (rpt as StiReport).Dispose();
                    }
                }
                catch
                {

                }
            }
            else
            {
                DestroiObjStream(rpt);
            }
        }
    }

    #endregion

    #region Definição dos controles que participam do AJAX

    /// <summary>
    /// Hook that OnLoad calls after base.OnLoad. Derived pages register their AJAX pairs here with
    /// the overloads below.
    /// </summary>
    protected virtual void DefineAjax() { }

    protected virtual void DefineAjax(Control obj1, Control obj2, Control Loading)
    {
        DefinirControlesAjax(obj1, obj2, Loading);
    }

    protected virtual void DefineAjax(Control obj1, Control obj2, Control Loading, UpdatePanelRenderMode RenderMode)
    {
        DefinirControlesAjax(obj1, obj2, Loading, RenderMode);
    }

    /// <summary>
    /// Registers in the RadAjaxManager that obj1 updates obj2, first removing any matching setting
    /// so repeated calls do not stack. When the initiator is not a Panel, pnlFrame is updated too.
    /// Without a manager nothing is registered.
    /// </summary>
    public void DefinirControlesAjax(Control obj1, Control obj2, Control Loading)
    {
        RemoverAjaxSettingsDuplicado(obj1, obj2);
        if (oRadAjaxManager != null)
        {
            if (Loading != null)
            {
                // The loading control must be a RadAjaxLoadingPanel; any other type makes the cast
                // throw InvalidCastException.
                oRadAjaxManager.AjaxSettings.AddAjaxSetting(obj1, obj2, (RadAjaxLoadingPanel)Loading);  //telerik Ajax
            }
            else
            {
                oRadAjaxManager.AjaxSettings.AddAjaxSetting(obj1, obj2, null);  //telerik Ajax
            }
            
            if (!(obj1 is Panel))
            {
                DefineAjaxFrameVisualiza(obj1);
            }
        }
    }

    /// <summary>
    /// Same as the overload above, with the render mode passed on to the manager.
    /// </summary>
    public void DefinirControlesAjax(Control obj1, Control obj2, Control Loading, UpdatePanelRenderMode RenderMode)
    {
        RemoverAjaxSettingsDuplicado(obj1, obj2);
        if (oRadAjaxManager != null)
        {
            if (Loading != null)
            {
                oRadAjaxManager.AjaxSettings.AddAjaxSetting(obj1, obj2, (RadAjaxLoadingPanel)Loading, RenderMode);  //telerik Ajax
            }
            else
            {
                oRadAjaxManager.AjaxSettings.AddAjaxSetting(obj1, obj2, null, RenderMode);  //telerik Ajax
            }

            if (!(obj1 is Panel))
            {
                DefineAjaxFrameVisualiza(obj1);
            }
        }
    }


    /// <summary>
    /// Looks for a setting whose AjaxControlID equals obj1's ClientID with underscores turned into
    /// dollar signs, so ctl00_btnSalvar becomes ctl00$btnSalvar. The setting must also have a null
    /// updated list or one that holds obj2's ID in the same form. Only the first match is removed,
    /// and errors are rethrown only when debugging is enabled.
    /// </summary>
    private void RemoverAjaxSettingsDuplicado(Control obj1, Control obj2)
    {
        try
        {
            if (oRadAjaxManager != null && oRadAjaxManager.AjaxSettings != null && oRadAjaxManager.AjaxSettings.Count > 0)
            {
                AjaxSetting a = (from AjaxSetting s in oRadAjaxManager.AjaxSettings
                                 where (s.AjaxControlID == obj1.ClientID.Replace('_', '$')
                                 && (s.UpdatedControls == null || s.UpdatedControls.Cast<AjaxUpdatedControl>().Count(t => t.ControlID == obj2.ClientID.Replace('_', '$')) > 0))
                                 select s).FirstOrDefault();
                if (a != null)
                    oRadAjaxManager.AjaxSettings.Remove(a);
            }
        }
        catch (Exception ex)
        {
            if (HttpContext.Current.IsDebuggingEnabled)
                throw ex;
        }
    }

    /// <summary>
    /// Makes obj1 also refresh pnlFrame, replacing any earlier setting for the same pair. Pages
    /// without pnlFrame are unaffected.
    /// </summary>
    protected virtual void DefineAjaxFrameVisualiza(Control obj1)
    {
        Panel _oPanelFrame = GetPanel("pnlFrame");
        if (_oPanelFrame != null)
        {
            RemoverAjaxSettingsDuplicado(obj1, _oPanelFrame);
            oRadAjaxManager.AjaxSettings.AddAjaxSetting(obj1, _oPanelFrame, null);
        }
    }

    protected Panel GetPanel(string sId)
    {
        return BaseUtility.FindControl<Panel>(this, sId, true);
    }

    #endregion

    #region Controlar formulários

    /// <summary>
    /// Hook called at the end of OnLoad; the base version does nothing.
    /// </summary>
    protected virtual void ConfigurarOperacoes() { }

    /// <summary>
    /// Hook for switching the form by operation; the base version does nothing.
    /// </summary>
    public virtual void ControlarForm(TipoOperacao operacao) { }

    #endregion Controlar formulários


    #region Métodos chamadores de pesquisas

    #region Empresa_LK - Lista de Empresas

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de empresas.
    /// </summary>
    /// <param name="txtEmpresa">Parãmetro txtEmpresa_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Empresa_LK(Control txt)
    {
        // Defaults the client close handler to OnClientClose. Each lookup builder below returns a
        // JavaScript call as text. The target control's ClientID is quoted, but the close handler
        // is inserted unquoted, so MetodoClose must name a client function.
        return Empresa_LK(txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de empresas.
    /// </summary>
    /// <param name="txtEmpresa">Parãmetro txtEmpresa_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Empresa_LK(Control txt, string MetodoClose)
    {
        // The application root and any query values are concatenated as given. The two numbers
        // after the URL are fixed for each lookup window.
        return "OpenJanela('Lista de Empresa','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EmpresaSel.aspx'" +
        ",480,650,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }
    #endregion Empresa_LK - Lista de Empresas

    #region Funcionario_LK - Lista de Funcionários

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de funcionários.
    /// </summary>
    /// <param name="Empresa">Código da Empresa para pesquisa de funcionários.</param>
    /// <param name="txt">Parãmetro txtFuncionario_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Funcionario_LK(string Empresa, Control txt)
    {
        // Passes the text 1 as Ativo together with the default close handler.
        return Funcionario_LK(Empresa, "1", txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de funcionários.
    /// </summary>
    /// <param name="Empresa">Código da Empresa para pesquisa de funcionários.</param>
    /// <param name="Ativo">0 - Funcionários Ativos, 1 - Funcionários Inativos, 2 - Todos os funcionários.</param>
    /// <param name="txt">Parãmetro txtFuncionario_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Funcionario_LK(string Empresa, string Ativo, Control txt)
    {
        return Funcionario_LK(Empresa, Ativo, txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de funcionários.
    /// </summary>
    /// <param name="Empresa">Código da Empresa para pesquisa de funcionários.</param>
    /// <param name="Ativo">0 - Funcionários Ativos, 1 - Funcionários Inativos, 2 - Todos os funcionários.</param>
    /// <param name="txt">Parãmetro txtFuncionario_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Funcionario_LK(string Empresa, string Ativo, Control txt, string MetodoClose)
    {
        // Empresa and Ativo become the Empresa and SelecionarFuncs query values.
        return "OpenJanela('Lista de Funcionários','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/FuncionarioSel.aspx?Empresa=" + Empresa + "&SelecionarFuncs=" + Ativo + "'," +
        "480,600,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }

    protected virtual string Colaborador_LK(string Empresa, string Vinculo, Control txt)
	{
		// Always requests active collaborators (Ativos=true), filtered by company and Vinculo.
		return Colaborador_LK(Empresa, Vinculo, txt, "OnClientClose");
	}

	protected virtual string Colaborador_LK(string Empresa, string Vinculo, Control txt, string MetodoClose)
	{
		return $"OpenJanela('Lista de Colaboradores','{this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ColaboradorSel.aspx?Empresa=" + Empresa + "&Ativos=true&Vinculo=" + Vinculo}',480,550,false,{MetodoClose},false,'{txt.ClientID}',null);";
	}

	#endregion Funcionario_LK - Lista de Funcionários

	#region Evento_Lk - Lista de Eventos

	/// <summary>
	/// Dem: Monta script para chamar a janela de pesquisa de Eventos.
	/// </summary>
	/// <param name="txt">Parãmetro txtEvento_OnClientClose.</param>
	/// <returns>Retorna um script.</returns>
	protected virtual string Evento_Lk(Control txt)
    {
        return Evento_Lk(txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Eventos.
    /// </summary>
    /// <param name="txt">Parãmetro txtEvento_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(Control txt, string MetodoClose)
    {
        return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx',450,550,false," +
        MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Eventos.
    /// </summary>
    /// <param name="EventIni">Código do Evento inicial.</param>
    /// <param name="txt">Parãmetro txtEvento_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(int EventIni, Control txt)
    {
        // EventIni goes into the query as its decimal text. This overload always uses
        // OnClientClose.
        return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?EventIni=" + Convert.ToString(EventIni) + "',450,550,false,OnClientClose,false,'" + txt.ClientID + "',null);";
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Eventos.
    /// </summary>
    /// <param name="EventIni">Código do Evento inicial.</param>
    /// <param name="EventFin">Código do Evento Final.</param>
    /// <param name="txt">Parãmetro txtEvento_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(int EventIni, int EventFin, Control txt)
    {
        return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?EventIni="
        + Convert.ToString(EventIni) + "&EventFin=" + Convert.ToString(EventFin) + "',450,550,false,OnClientClose,false,'" + txt.ClientID + "',null);";
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Eventos.
    /// </summary>
    /// <param name="EventIni">Código do Evento inicial.</param>
    /// <param name="EventFin">Código do Evento Final.</param>
    /// <param name="desc">Filtro a ser aplicado no conteúdo do que for escrito.</param>
    /// <param name="txt">Parãmetro txtEvento_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(int EventIni, int EventFin, string desc, Control txt)
    {
        return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?EventIni="
        + Convert.ToString(EventIni) + "&EventFin=" + Convert.ToString(EventFin) + "&desc=" + desc +
        "',450,550,false,OnClientClose,false,'" + txt.ClientID + "',null);";
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Eventos.
    /// </summary>
    /// <param name="EventIni">Código do Evento inicial.</param>
    /// <param name="EventFin">Código do Evento Final.</param>
    /// <param name="Naturez">Natureza do evento. ( P - Provento, D - Desconto, B - Base do 13º, F - Fundo de Garantia )</param>
    /// <param name="txt">Parãmetro txtEvento_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(int EventIni, int EventFin, char Naturez, Control txt)
    {
        return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?EventIni="
        + Convert.ToString(EventIni) + "&EventFin=" + Convert.ToString(EventFin) + "&Natureza=" + Naturez.ToString() +
        "',450,550,false,OnClientClose,false,'" + txt.ClientID + "',null);";
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Eventos pela descrição.
    /// </summary>
    /// <param name="desc">Filtro que será aplicado no conteúdo do que for escrito.</param>
    /// <param name="txt">Txt para ser inserido o código do evento.</param>
    /// <param name="txt2">Txt para ser inserido a descrição do evento.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(string desc, Control txt, Control txt2)
    {
        // Uses OnClientCloseDesc and passes a second ClientID, so the lookup can fill both the
        // code and the description.
        return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?desc=" + desc
        + "',450,550,false,OnClientCloseDesc,false,'" + txt.ClientID + "','" + txt2.ClientID + "');";
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de eventos.
    /// </summary>
    /// <param name="EventIni">Código do evento inicial.</param>
    /// <param name="EventFin">Código do evento final.</param>
    /// <param name="desc">Filtro que será aplicado no conteúdo do que for escrito.</param>
    /// <param name="Naturez">Natureza do evento. ( P - Provento, D - Desconto, B - Base do 13º, F - Fundo de Garantia )</param>
    /// <param name="Empresa">Código da empresa que utiliza o evento.</param>
    /// <param name="CodigoTabela">Código da Tabela de Eventos.</param>
    /// <param name="txt">Txt para ser inserido a informação.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(int EventIni, int EventFin, string desc, char Naturez, string Empresa, string CodigoTabela, Control txt)
    {
        return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?EventIni=" + Convert.ToString(EventIni) + "&EventFin=" + Convert.ToString(EventFin) + "&desc=" + desc + "&Natureza=" + Naturez.ToString() + "&Empresa=" + Empresa.ToString() + "&TabEventos=" + CodigoTabela.ToString() + "',450,550,false,OnClientClose,false,'" + txt.ClientID + "',null);";
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de eventos pela descrição.
    /// </summary>
    /// <param name="desc">Filtro que será aplicado no conteúdo do que for escrito.</param>
    /// <param name="txt">Txt para ser inserido o código do evento.</param>
    /// <param name="txt2">Txt para ser inserido a descrição do evento.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Evento_Lk(string desc, Control txt, Control txt2, string Empresa, string CodigoTabela)
    {
		// Without txt2 the script passes the literal null in place of the second ID.
		if (txt2 != null)
		{
			return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?desc=" + desc + "&Empresa=" + Empresa.ToString()
			+ "&TabEventos=" + CodigoTabela.ToString() + "',450,550,false,OnClientCloseDesc,false,'" + txt.ClientID + "','" + txt2.ClientID + "');";
		}

		return "OpenJanela('Lista de eventos.','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EventoSel.aspx?desc=" + desc + "&Empresa=" + Empresa.ToString()
			+ "&TabEventos=" + CodigoTabela.ToString() + "',450,550,false,OnClientCloseDesc,false,'" + txt.ClientID + "',null);";

	}
    #endregion Evento_Lk - Lista de Eventos

    #region Condomínio_LK - Lista de Condomínios

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Condomínios.
    /// </summary>
    /// <param name="txt">Parâmetro txtCondominio_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Condominio_LK(Control txt)
    {
        // A null tipo_inscricao concatenates as an empty string, so the URL ends with
        // tipo_inscricao= and no value.
        return Condominio_LK(null, txt, "OnClientClose");
    }

    protected virtual string Condominio_LK(string tipo_inscricao, Control txt)
    {
        return Condominio_LK(tipo_inscricao, txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Condomínios.
    /// </summary>
    /// <param name="txt">Parâmetro txtCondominio_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Condominio_LK(Control txt, string MetodoClose)
    {
        return Condominio_LK(null, txt, MetodoClose);
    }

    protected virtual string Condominio_LK(string tipo_inscricao, Control txt, string MetodoClose)
    {
        // Calls OpenJanela_new, which takes two extra trailing arguments, 0 and 1.
        return "OpenJanela_new('TelmeRix Informática - Lista de Condomínios','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/CondominioSel.aspx?tipo_inscricao=" + tipo_inscricao + "'" +
        ",430,1100,false," + MetodoClose + ",false,'" + txt.ClientID + "',null,0,1);";
    }
    #endregion Condomínio_LK - Lista de Condomínios

    #region Bloco_LK - Lista de Blocos

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Blocos.
    /// </summary>
    /// <param name="Condominio">Condomínio para pesquisa dos blocos com filtro do Condomínio à ser passado.</param>
    /// <param name="txt">Parâmetro txtBloco_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Bloco_LK(string Condominio, Control txt)
    {
        return Bloco_LK(Condominio, txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Blocos.
    /// </summary>
    /// <param name="Condominio">Condomínio para pesquisa dos blocos com filtro do Condomínio à ser passado.</param>
    /// <param name="txt">Parâmetro txtBloco_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Bloco_LK(string Condominio, Control txt, string MetodoClose)
    {
        return "OpenJanela('TelmeRix Informática - Lista de Blocos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/BlocosSel.aspx?condominio=" + Condominio + "'" +
        ",480,580,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }
    #endregion Bloco_LK - Lista de Blocos

    #region Unidade_LK - Lista de Unidades

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Unidades.
    /// </summary>
    /// <param name="Condominio">Condomínio para pesquisa das unidades com filtro do Condomínio à ser passado.</param>
    /// <param name="Bloco">Bloco para pesquisa das unidades com filtro do Bloco à ser passado.</param>
    /// <param name="txt">Parâmetro txtUnidade_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Unidade_LK(string Condominio, string Bloco, Control txt)
    {
        return Unidade_LK(Condominio, Bloco, txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Unidades.
    /// </summary>
    /// <param name="Condominio">Condomínio para pesquisa das unidades com filtro do Condomínio à ser passado.</param>
    /// <param name="Bloco">Bloco para pesquisa das unidades com filtro do Bloco à ser passado.</param>
    /// <param name="txt">Parâmetro txtUnidade_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Unidade_LK(string Condominio, string Bloco, Control txt, string MetodoClose)
    {
        return "OpenJanela('TelmeRix Informática - Lista de Unidades','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/UnidadesSel.aspx?condominio=" + Condominio
        + "&bloco=" + Bloco + "',580,580,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }
    #endregion Unidade_LK - Lista de Unidades

    #region PlanodeContas_LK - Lista de Plano de contas

    /// <summary>
    /// The shorter overloads all forward to the eleven-argument version with false flags and empty
    /// Conta and PaginaAcesso.
    /// </summary>
    protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, bool RetornaCodigoConta, Control txt)
    {
        return PlanodeContas_LK(CodPlano, Tipo, Condominio, RetornaCodigoConta, txt, "OnClientClose");
    }

    protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, Control txt)
    {
        return PlanodeContas_LK(CodPlano, Tipo, Condominio, false, txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Plano de Contas.
    /// </summary>
    /// <param name="CodPlano">Código do Plano de Contas para pesquisa.</param>
    /// <param name="Tipo">Tipo do Plano de Contas para pesquisa. ( A - Ativo, R - Receita, P - Passivo, D - Despesa, V - Provisão, E - Encargo, G - Aplicação )</param>
    /// <param name="Condominio">Condomínio do Plano de Contas para pesquisa.</param>
    /// <param name="RetornaCodigoConta">Se True retorna o código da conta ao invés do código do plano.</param>
    /// <param name="txt">Parâmetro txtPlano_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, bool RetornaCodigoConta, Control txt, string MetodoClose)
	{
		return PlanodeContas_LK(CodPlano, Tipo, Condominio, RetornaCodigoConta, txt, MetodoClose, false, false, false, "", "");
	}

    protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, Control txt, bool Enabled_Plano, bool Enabled_Conta, bool Enabled_tipoConta, string Conta, string PaginaAcesso)
	{
		return PlanodeContas_LK(CodPlano, Tipo, Condominio, false, txt, "OnClientClose", Enabled_Plano, Enabled_Conta, Enabled_tipoConta, Conta, PaginaAcesso);
	}

	protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, bool RetornaCodigoConta, Control txt, string MetodoClose, bool Enabled_Plano, bool Enabled_Conta, bool Enabled_tipoConta, string Conta, string PaginaAcesso)
	{
		// Boolean flags go in as True or False, the output of bool.ToString().
		return "OpenJanela_new('TelmeRix Informática - Plano de Contas','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/PlanoDeContasSel.aspx?Cod_Plano=" + CodPlano + "&Tipo=" + Tipo + "&Condo=" + Condominio + "&RetornaCodigoConta=" + RetornaCodigoConta.ToString() + "&Enabled_Plano=" + Enabled_Plano.ToString() + "&Enabled_Conta=" + Enabled_Conta.ToString() + "&Enabled_tipoConta=" + Enabled_tipoConta.ToString() + "&Conta=" + Conta + "&PaginaAcesso=" + PaginaAcesso + "',530,600,false," + MetodoClose + ",false,'" + txt.ClientID + "',null,0,1);";
	}

	/// <summary>
	/// Dem: Monta script para chamar a janela de pesquisa de Plano de Contas.
	/// </summary>
	/// <param name="CodPlano">Código do Plano de Contas para pesquisa.</param>
	/// <param name="Tipo">Tipo do Plano de Contas para pesquisa. ( A - Ativo, R - Receita, P - Passivo, D - Despesa, V - Provisão, E - Encargo, G - Aplicação )</param>
	/// <param name="Condominio">Condomínio do Plano de Contas para pesquisa.</param>
	/// <param name="RetornaCodigoConta">Se True retorna o código da conta ao invés do código do plano nos dois campos (code fonte e id fonte).</param>
	/// <param name="txt">Parâmetro txtCodigo_OnClientClose.</param>
	/// <param name="txt2">Parâmetro txtDescricao_OnClientClose.</param>
	/// <returns>Retorna um script.</returns>
	protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, bool RetornaCodigoConta, Control txt, Control txt2)
    {
        // Forwards to the two-target overload with RetornaSubConta set to false.
        return PlanodeContas_LK(CodPlano, Tipo, Condominio, RetornaCodigoConta, false, txt, txt2, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Plano de Contas.
    /// </summary>
    /// <param name="CodPlano">Código do Plano de Contas para pesquisa.</param>
    /// <param name="Tipo">Tipo do Plano de Contas para pesquisa. ( A - Ativo, R - Receita, P - Passivo, D - Despesa, V - Provisão, E - Encargo, G - Aplicação )</param>
    /// <param name="Condominio">Condomínio do Plano de Contas para pesquisa.</param>
    /// <param name="RetornaCodigoConta">Se True retorna o código da conta ao invés do código do plano nos dois campos (code fonte e id fonte).</param>
    /// <param name="RetornaSubConta">Se True retorna o código da subconta (1, por exemplo) ao invés do código do plano nos dois campos (code fonte e id fonte).</param>
    /// <param name="txt">Parâmetro txtCodigo_OnClientClose.</param>
    /// <param name="txt2">Parâmetro txtDescricao_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, bool RetornaCodigoConta, bool RetornaSubConta, Control txt, Control txt2)
    {
        return PlanodeContas_LK(CodPlano, Tipo, Condominio, RetornaCodigoConta, RetornaSubConta, txt, txt2, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Plano de Contas.
    /// </summary>
    /// <param name="CodPlano">Código do Plano de Contas para pesquisa.</param>
    /// <param name="Tipo">Tipo do Plano de Contas para pesquisa. ( A - Ativo, R - Receita, P - Passivo, D - Despesa, V - Provisão, E - Encargo, G - Aplicação )</param>
    /// <param name="Condominio">Condomínio do Plano de Contas para pesquisa.</param>
    /// <param name="txt">Parâmetro txtCodigo_OnClientClose.</param>
    /// <param name="txt2">Parâmetro txtDescricao_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, Control txt, Control txt2)
    {
        return PlanodeContas_LK(CodPlano, Tipo, Condominio, false, false, txt, txt2, "OnClientClose");
    }
		


    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Plano de Contas.
    /// </summary>
    /// <param name="CodPlano">Código do Plano de Contas para pesquisa.</param>
    /// <param name="Tipo">Tipo do Plano de Contas para pesquisa. ( A - Ativo, R - Receita, P - Passivo, D - Despesa, V - Provisão, E - Encargo, G - Aplicação )</param>
    /// <param name="Condominio">Condomínio do Plano de Contas para pesquisa.</param>
    /// <param name="RetornaCodigoConta">Se True retorna o código da conta ao invés do código do plano nos dois campos (code fonte e id fonte).</param>
    /// <param name="RetornaSubConta">Se True retorna o código da subconta (1, por exemplo) ao invés do código do plano nos dois campos (code fonte e id fonte).</param>
    /// <param name="txt">Parâmetro txtCodigo_OnClientClose.</param>
    /// <param name="txt2">Parâmetro txtDescricao_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string PlanodeContas_LK(string CodPlano, string Tipo, string Condominio, bool RetornaCodigoConta, bool RetornaSubConta, Control txt, Control txt2, string MetodoClose)
    {
        // Fills two targets, code and description, through the two quoted ClientIDs.
        return "OpenJanela_new('TelmeRix Informática - Plano de Contas','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/PlanoDeContasSel.aspx?Cod_Plano=" + CodPlano + "&Tipo=" + Tipo + "&Condo=" +
        Condominio + "&RetornaCodigoConta=" + RetornaCodigoConta.ToString() + "&RetornaSubConta=" + RetornaSubConta.ToString() + "',530,600,false," + MetodoClose + ",false,'" +
        txt.ClientID + "','" + txt2.ClientID + "',0,1);";
    }
    #endregion PlanodeContas_LK - Lista de Plano de contas
    
    #region PlanodeContasImoveis_LK - Lista de Plano de Contas Imóveis
    protected virtual string PlanodeContasImoveis_LK(Control txt)
    {
        return PlanodeContasImoveis_LK(txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Plano de Contas de Imóveis.
    /// </summary>
    /// <param name="txt">Parãmetro txtPlano_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string PlanodeContasImoveis_LK(Control txt, string MetodoClose)
    {
        return "OpenJanela_new('TelmeRix Informática - Plano de Contas','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/PlanoContasImoveisSel.aspx',530,600,false," + MetodoClose + ",false,'" + txt.ClientID + "',null,0,1);";
    }
    #endregion PlanodeContasImoveis_LK - Lista de Plano de Contas Imóveis

    #region ContasBancarias_LK - Lista de contas bancárias
    protected virtual string ContasBancarias_LK(Control txt)
    {
        return ContasBancarias_LK(txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Contas Bancárias.
    /// </summary>
    /// <param name="txt">Parãmetro txtConta_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string ContasBancarias_LK(Control txt, string MetodoClose)
    {
        // Always adds controle=1 to the query.
        return "OpenJanela_new('TelmeRix Informática - Lista de Contas Bancárias','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ContasBancariasSel.aspx?controle=1',650,1150,false," + MetodoClose + ",false,'" + txt.ClientID + "',null,0,1);";
    }
    #endregion ContasBancarias_LK - Lista de contas bancárias

    #region Gerentes_LK - Lista de Gestores
    protected virtual string Gerentes_LK(Control txt)
    {
        return Gerentes_LK(txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Gerente.
    /// </summary>
    /// <param name="txt">Parãmetro txtEscritorio_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Gerentes_LK(Control txt, string MetodoClose)
    {
        return "OpenJanela('TelmeRix Informática - Lista de Gerentes','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/GerentesSel.aspx',500,600,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }
    #endregion Gerentes_LK - Lista de Gestores

    #region Clientes_LK - Lista de Clientes (Empresas)
    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Cliente.
    /// </summary>
    /// <param name="txt">Parãmetro txtCliente_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Clientes_LK(Control txt, string tipo)
    {
		// The height is 520 in both cases; the width is 800 for Condo and 880 for every other
		// system.
		int codSistema = BaseUtility.GetCodigoSistema();

		string height = codSistema == (int)TipoLicenca.Condo ? "520" : "520";
		string width = codSistema == (int)TipoLicenca.Condo ? "800" : "880";

		return "OpenJanela('TelmeRix Informática - Lista de Clientes','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ClientesSel.aspx?tipo=" + tipo + "'," + height + "," + width + ",false,OnClientClose,false,'" + txt.ClientID + "',null);";
	}

    #endregion Clientes_LK - Lista de Clientes (Empresas)

    #region Plano_LK - Lista de Planos
    protected virtual string Plano_LK(Control txt)
    {
        return Plano_LK(txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Planos.
    /// </summary>
    /// <param name="txt">Parãmetro txtPlano_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Plano_LK(Control txt, string MetodoClose)
    {
        return "OpenJanela('TelmeRix Informática - Lista de Planos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/PlanoSel.aspx',550,650,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }
    #endregion Plano_LK - Lista de Planos

    #region PlanoContas_LK - Lista de Plano de Contas
    protected virtual string PlanoContas_LK(string Plano, string Tipo, string movimento, Control txt)
    {
        return PlanoContas_LK(Plano, Tipo, movimento, txt, "OnClientClose");
    }

    protected virtual string PlanoContas_LK(string Plano, string Tipo, string movimento, string conta_aglu, Control txt)
    {
        return PlanoContas_LK(Plano, Tipo, movimento, conta_aglu, txt, "OnClientClose");
    }

    protected virtual string PlanoContas_LK(string Plano, string Tipo, string movimento, string conta_aglu, string grupo, Control txt)
    {
        return PlanoContas_LK(Plano, Tipo, movimento, conta_aglu, grupo, txt, "OnClientClose");
    }

    /// <summary>
    /// Defaults movimento to empty text.
    /// </summary>
    protected virtual string PlanoContas_LK(string Plano, string Tipo, Control txt)
    {
        return PlanoContas_LK(Plano, Tipo, "", txt, "OnClientClose");
    }

    protected virtual string PlanoContas_LK(string Plano, Control txt)
    {
        // Defaults Tipo to R and movimento to empty text.
        return PlanoContas_LK(Plano, "R", "", txt, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Plano de Contas.
    /// </summary>
    /// <param name="Plano">Código do Plano de Contas para pesquisa.</param>
    /// <param name="Tipo">Tipo do Plano de Contas para pesquisa. ( S - Sintético, A - Analítico )</param>
    /// <param name="txt">Parãmetro txtPlanoConta_OnClientClose.</param>
    /// <param name="MetodoClose">nome do método a ser passado para a função OpenJanelaAux.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string PlanoContas_LK(string Plano, string Tipo, string movimento, Control txt, string MetodoClose)
    {
        return "OpenJanela('TelmeRix Informática - Plano de Contas','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/PlanoContasSel.aspx?Plano=" + Plano + "&Tipo=" + Tipo + "&movimento=" + movimento + "',500,670,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }

    protected virtual string PlanoContas_LK(string Plano, string Tipo, string movimento, string conta_aglu, Control txt, string MetodoClose)
    {
        return "OpenJanela('TelmeRix Informática - Plano de Contas','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/PlanoContasSel.aspx?Plano=" + Plano + "&Tipo=" + Tipo + "&movimento=" + movimento + "&conta_aglu=" + conta_aglu + "',500,670,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }

    protected virtual string PlanoContas_LK(string Plano, string Tipo, string movimento, string conta_aglu, string grupo, Control txt, string MetodoClose)
    {
        return "OpenJanela('TelmeRix Informática - Plano de Contas','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/PlanoContasSel.aspx?Plano=" + Plano + "&Tipo=" + Tipo + "&movimento=" + movimento + "&conta_aglu=" + conta_aglu + "&grupo=" + grupo + "',500,670,false," + MetodoClose + ",false,'" + txt.ClientID + "',null);";
    }
    #endregion PlanoContas_LK - Lista de Plano de Contas

    #region EmpresasGerencial_LK - Lista de Empresas do gerencial
    protected virtual string EmpresasGerencial_LK(Control txt)
    {

        return EmpresasGerencial_LK(txt, "OnClientClose");
    }

    protected virtual string EmpresasGerencial_LK(Control txt, string MetodoClose)
    {

        return "OpenJanela_new('TelmeRix Informática - Empresas','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/EmpresaSel.aspx',480,1000,false," + MetodoClose + ",false,'" + txt.ClientID + "',null,0,1);";
    }
    #endregion EmpresasGerencial_LK - Lista de Empresas do gerencial

    #region Movimentos_Gerencial_LK - Lista de Movimentos (Gerencial)
    protected virtual string Movimentos_Gerencial_LK(string empresa, Control txt)
    {
        // The argument order changes here: the overload called takes txt first, then empresa.
        return Movimentos_Gerencial_LK(txt, empresa, "OnClientClose");
    }

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Movimentos.
    /// </summary>
    /// <param name="txt">Parãmetro txtNumero_OnClientClose.</param>
    /// <param name="empresa">Código da empresa que será pesquisada.</param>
    /// <returns>Retorna um script.</returns>

    protected virtual string Movimentos_Gerencial_LK(Control txt, string empresa, string MetodoClose)
    {
        return "OpenJanela_new('TelmeRix Informática - Movimentos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/MovimentoSel.aspx?empresa=" + empresa + "',480,600,false," + MetodoClose + ",false,'" + txt.ClientID + "',null,0,1);";
    }
    #endregion Movimentos_Gerencial_LK - Lista de Movimentos (Gerencial)

    #region Lancamentos_Gerencial_LK - Lista de Lançamentos (Gerencial)
    protected virtual string Lancamentos_Gerencial_LK(Control txt, string empresa, string movimento, string data, string MetodoClose)
    {
        return "OpenJanela_new('TelmeRix Informática - Laçamentos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/LancamentoSel.aspx?empresa=" + empresa + "&movto=" + movimento + "&data=" + data + "',580,750,false," + MetodoClose + ",false,'" + txt.ClientID + "',null,0,1);";
    }

    protected virtual string Lancamentos_Gerencial_LK(Control txt, string empresa, string movimento, string data)
    {
        return Lancamentos_Gerencial_LK(txt, empresa, movimento, data, "OnClientClose");
    }
    #endregion Lancamentos_Gerencial_LK - Lista de Lançamentos (Gerencial)

    #region Recibos_LK - Lista de Recibos
    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Recibos.
    /// </summary>
    /// <param name="tipoPeriodo">Tipo de Período do Recibo para filtrar na pesquisa. ( M - Mensal, Q - Quinzenal, S - Semanal, E - Específico, D - Diário )</param>
    /// <param name="IncluirLocadores">Se True inclui os locadores da tela de locadore para calcular os recibos.</param>
    /// <param name="txt">Parãmetro txtCtlPeriodo_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    protected virtual string Recibos_LK(string tipoPeriodo, bool IncluirLocadores, Control txt)
    {
        // IncluirLocadores goes in as True or False.
        return "OpenJanela('TelmeRix Informática - Lista de Recibos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/RecibosSel.aspx?Tipo=" + tipoPeriodo + "&IncluirLocadores=" + IncluirLocadores.ToString() + "',550,1050,false,OnClientClose," +
        "false,'" + txt.ClientID + "',null);";
    }

    protected virtual string Recibos_LK(string tipoPeriodo, int cobranca, Control txt)
	{
		// cobranca is added as its integer text.
		return "OpenJanela('TelmeRix Informática - Lista de Recibos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/RecibosSel.aspx?Tipo=" + tipoPeriodo + "&Cobranca=" + cobranca.ToString() + "',550,1050,false,OnClientClose," +
		"false,'" + txt.ClientID + "',null);";
	}

	protected virtual string Recibos_LK(string tipoPeriodo, Control txt)
    {
        return "OpenJanela('TelmeRix Informática - Lista de Recibos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/RecibosSel.aspx?Tipo=" + tipoPeriodo + "',550,1050,false,OnClientClose," +
        "false,'" + txt.ClientID + "',null);";
    }
    #endregion Recibos_LK - Lista de Recibos

    #region Locador_LK - Lista de Locadores
    /// <summary>
    /// A blank tipo drops the query string entirely; otherwise tipo is appended.
    /// </summary>
    protected virtual string Locador_LK(Control txt, string tipo)
    {
        string LinhaPrincipal = string.Empty;
        if (string.IsNullOrWhiteSpace(tipo))
        {
            LinhaPrincipal = "OpenJanela('TelmeRix Informática - Lista de Locadores','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/LocadoresSel.aspx',600,850,false,OnClientClose," +
            "false,'" + txt.ClientID + "',null);";
        }
        else
        {
            LinhaPrincipal = "OpenJanela('TelmeRix Informática - Lista de Locadores','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/LocadoresSel.aspx?tipo=" + tipo + "',600,850,false,OnClientClose," +
            "false,'" + txt.ClientID + "',null);";
        }
        return LinhaPrincipal;
    }

    protected virtual string Locador_LK(Control txt)
    {
        return Locador_LK(txt, "");
    }
    #endregion Locador_LK - Lista de Locadores

    #region Imoveis_LK - Lista de Imóveis
    /// <summary>
    /// A blank baixado leaves the URL ending in a bare question mark; otherwise BAIXADO carries the
    /// value.
    /// </summary>
    protected virtual string Imoveis_LK(Control txt, string baixado)
    {
        string LinhaPrincipal = string.Empty;
        if (!string.IsNullOrWhiteSpace(baixado))
        {
            LinhaPrincipal = "OpenJanela('TelmeRix Informática - Lista de Imóveis','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ImoveisSel.aspx?BAIXADO=" + baixado + "',720,1150,false,OnClientClose," +
            "false,'" + txt.ClientID + "',null);";
        }
        else
        {
            LinhaPrincipal = "OpenJanela('TelmeRix Informática - Lista de Imóveis','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ImoveisSel.aspx?',720,1150,false,OnClientClose," +
            "false,'" + txt.ClientID + "',null);";
        }
        return LinhaPrincipal;
    }
    protected virtual string Imoveis_LK(Control txt)
    {
        return Imoveis_LK(txt, "");
    }
    #endregion Imoveis_LK - Lista de Imóveis

    #region Contrato_LK - Lista de Contratos
    protected virtual string Contrato_LK(Control txt)
    {
        // Passes an extra null after the second ID, unlike most builders here.
        return "OpenJanela('TelmeRix Informática - Lista de Contratos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ContratosSel.aspx',700,1200,false,OnClientClose," +
        "false,'" + txt.ClientID + "',null, null);";
    }

    protected virtual string Contrato_LK(Control txt, bool contrato_dimob)
    {
        string LinhaPrincipal = string.Empty;
        // When contrato_dimob is true, contrat_dimob=1 is added to the query.
        if (contrato_dimob == false)
        {
            LinhaPrincipal = "OpenJanela('TelmeRix Informática - Lista de Contratos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ContratosSel.aspx',700,1200,false,OnClientClose," +
            "false,'" + txt.ClientID + "',null, null);";
        }
        else
        {
            LinhaPrincipal = "OpenJanela('TelmeRix Informática - Lista de Contratos','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/ContratosSel.aspx?contrat_dimob=1',700,1200,false,OnClientClose," +
            "false,'" + txt.ClientID + "',null, null);";
        }
        return LinhaPrincipal;
    }
    #endregion Contrato_LK - Lista de Contratos

    #region NotasFiscais_LK - Lista de Notas Fiscais

    /// <summary>
    /// Dem: Monta script para chamar a janela de pesquisa de Notas Fiscais.
    /// </summary>
    /// <param name="txt">Parâmetro txtNumero_OnClientClose.</param>
    /// <returns>Retorna um script.</returns>
    public string NotasFiscais_LK(string empresa,Control txt)
    {
        // These two overloads are public. empresa, and situacao in the second overload, become
        // query values.
        return "OpenJanela('TelmeRix Informática - Lista de Notas Fiscais','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/NotasFiscaisSel.aspx?empresa=" + empresa + "',520,700,false,OnClientClose," +
        "false,'" + txt.ClientID + "',null);";
    }

    public string NotasFiscais_LK(string empresa, string situacao, Control txt)
    {
        return "OpenJanela('TelmeRix Informática - Lista de Notas Fiscais','" + this.Page.Request.ApplicationPath.TrimEnd('/') + "/Global/NotasFiscaisSel.aspx?empresa=" + empresa + "&situacao=" + situacao + "',520,700,false,OnClientClose," +
        "false,'" + txt.ClientID + "',null);";
    }

    #endregion NotasFiscais_LK - Lista de Notas Fiscais

    #endregion Métodos chamadores de pesquisas

    #region Método para tratamento de erro

    /// <summary>
    /// Dem: Inicia processo de mostra de ERRO.
    /// </summary>
    /// <param name="ex">Objeto gerado de erro na aplicação.</param>
    protected void Erro(object ex)
    {
        Erro(ex, false);
    }

    /// <summary>
    /// Dem: Inicia processo de mostra de ERRO.
    /// </summary>
    /// <param name="ex">Objeto gerado de erro na aplicação.</param>
    /// <param name="sys">Se true utiliza a classe de erro do TELMERIX_ERP_SISTEMA, caso contrário utiliza da classa TELMERIX_ERP_LIB.</param>
    protected void Erro(object ex, bool sys)
    {
        // Delegates display to BaseUtility.MostraErro, with this page as host.
        BaseUtility.MostraErro(ex, this, sys);
    }

    #endregion

    #region Método auxiliar para gerar nome a partir da classe que a solicitou.
    /// <summary>
    /// Dem: Retorna o nome do arquivo segundo a classe da página atual.
    /// </summary>
    /// <returns>Retorna uma string do arquivo.</returns>
    protected string DefineNomeArquivo()
    {
        // Strips everything up to the first @ when it is not the first character. Folha@RelRecibo
        // gives RelRecibo, while @Rel stays @Rel because IndexOf returns 0.
        string sArquivo;
        if (_NomeClasse != String.Empty)
            sArquivo = _NomeClasse;
        else
            return "Report";
        if (sArquivo.IndexOf('@') > 0)
            sArquivo = sArquivo.Substring(sArquivo.IndexOf('@') + 1);
        return sArquivo;
    }
    #endregion

    #region Métodos para Processamento de mais opções

    /// <summary>
    /// Dem: Processa a busca de mais opções salvas para o Panel de mais opções em específico.
    /// </summary>
    public ImageButton ProcuraImageButton(string nome)
    {
        return BaseUtility.FindControl<ImageButton>(this, nome, true);
    }

    public RadTextBox ProcuraRadTextBox(string nome)
    {
        return BaseUtility.FindControl<RadTextBox>(this, nome, true);
    }
    
    /// <summary>
    /// Loads saved options for _NomeClasse into the maisopcoes panel. LiberaMemoria runs even if
    /// loading throws.
    /// </summary>
    protected void btnLerMaisOpcoes()
    {
        MaisOpcoes helper = new MaisOpcoes(_NomeClasse);
        try
        {
            helper.RecuperaOpcoes(FindControl("maisopcoes") as Panel);
        }
        finally
        {
            helper.LiberaMemoria();
        }
    }

    /// <summary>
    /// Dem: Processa a gravação de mais opções salvas para o Panel de mais opções em específico.
    /// </summary>
    protected void btnGravarMaisOpcoes_Click(object sender, ImageClickEventArgs e)
    {
        // Saves the panel's current values and reports success. The helper is released in finally.
        MaisOpcoes helper = new MaisOpcoes(_NomeClasse);
        try
        {
            helper.GravaOpcoes(FindControl("maisopcoes") as Panel);
            BaseUtility.MessageBox(this, "Opções gravadas com sucesso.");
        }
        finally
        {
            helper.LiberaMemoria();
        }
    }

    /// <summary>
    /// The finally block sets the restore flag and redirects to the same path even when
    /// ExcluirOpcoes throws. Response.Redirect(string) ends the response, and OnLoad on the
    /// reloaded page shows the notice.
    /// </summary>
    protected void btnRestaurarOpcoesPadrao_Click(object sender, ImageClickEventArgs e)
    {
        MaisOpcoes helper = new MaisOpcoes(_NomeClasse);
        try
        {
            helper.ExcluirOpcoes(FindControl("maisopcoes") as Panel);
        }
        finally
        {
            helper.LiberaMemoria();
            Session[_NomeClasse + "restauraopcoes"] = "1";
            Response.Redirect(Request.Path);
        }
    }

    /// <summary>
    /// Queues MostrarMaisOpcoes(true) when the stored state is 1, and MostrarMaisOpcoes(false) for
    /// any other value.
    /// </summary>
    protected void btnDefineSituacaoPainelMaisOpcoes()
    {
        MaisOpcoes helper = new MaisOpcoes(_NomeClasse);
        try
        {
            if (helper.LeMaisOpcoesPanel() == 1)
                this.oRadAjaxManager.ResponseScripts.Add("MostrarMaisOpcoes(true)");
            else
                this.oRadAjaxManager.ResponseScripts.Add("MostrarMaisOpcoes(false)");
        }
        finally
        {
            helper.LiberaMemoria();
        }
    }

    /// <summary>
    /// Stores 1 when txtControleMaisOpcoes holds exactly 1, and 0 otherwise. A page without that
    /// text box stores nothing.
    /// </summary>
    protected void GravarSituacaoPanelMaisOpcoes()
    {
        RadTextBox txtControleMaisOpcoes = ProcuraRadTextBox("txtControleMaisOpcoes");
        if (txtControleMaisOpcoes == null) return;
        int situ = 0;
        if (txtControleMaisOpcoes.Text == "1") { situ = 1; }
        MaisOpcoes helper = null;
        try
        {
            helper = new MaisOpcoes(_NomeClasse);
            helper.GravaMaisOpcoesPanel(situ);
        }
        finally
        {
            helper.LiberaMemoria();
        }
    }

    /// <summary>
    /// Dem: Faz a definição da situação que o painel de mais opções deve estar ao entrar na página (quando aberto ou fechado).
    /// </summary>
    protected virtual void ControleExibicaoInicial() { }

    #endregion Métodos para Processamento de mais opções

    #region Métodos para tratamento do Preenchimento Padrão

    /// <summary>
    /// Dem: Define os objetos do Preenchimento Padrão com o método do objeto _oPreenchimentoPadrao.
    /// </summary>
    protected void SalvarPreenchimentoPadrao()
    {
        // Delegates to the helper created in OnInit.
        _oPreenchimentoPadrao.SalvarPreenchimentoPadrao();
    }

    /// <summary>
    /// Dem: Define os Tipos dos objetos do Preenchimento Padrão com os objetos
    /// dos métodos da classe.
    /// </summary>
    protected void DefinePreenchimentoPadrao()
    {
        // The helper fills the controls first, so the hook runs with the defaults already in
        // place.
        _oPreenchimentoPadrao.DefinePreenchimentoPadrao();
        AposPreenchimentoPadrao();
    }

    /// <summary>
    /// Dem: Chama o método do Preenchimento Padrão Atual.
    /// </summary>
    protected virtual void AposPreenchimentoPadrao() { }

    #endregion Métodos para tratamento do Preenchimento Padrão

    #region Métodos Registraadores de CSS e JavaScript

    /// <summary>
    /// Dem: Adiciona dinamicamente paths de arquivos CSS a página já carregada.
    /// </summary>
    /// <param name="pathArquivoCss">Strings com os paths dos arquivos CSS (pode ser um ou mais pathes.</param>
    public void RegistrarCss(params string[] pathArquivoCss)
    {
        // Adds one link tag per path unless the header already holds a literal with identical
        // text. A path that differs only in case or query string is added again.
        try 
        {
            if (pathArquivoCss != null)
            {
                for (int i = 0; i < pathArquivoCss.Length; i++)
                {
                    LiteralControl cssRef = new LiteralControl("<link rel=\"stylesheet\" href=\"" + pathArquivoCss[i] + "\"/>");
                    if (Header.Controls.Cast<Control>().Where(w => w.GetType() == typeof(LiteralControl) &&
                        ((LiteralControl)w).Text == cssRef.Text).Count() == 0)
                    {
                        Header.Controls.Add(cssRef);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Dem: Adiciona dinamicamente paths de arquivos JavaScript ao master da página.
    /// </summary>
    /// <param name="pathArquivoJavaScript">Strings com os paths dos arquivos JavaScript (pode ser um ou mais pathes.</param>
    public void RegistrarJavaScript(params string[] pathArquivoJavaScript)
    {
        // Adds a ScriptReference for each path to the page's ScriptManager unless the collection
        // reports it as already present.
        try
        {
            if (pathArquivoJavaScript != null)
            {
                for (int i = 0; i < pathArquivoJavaScript.Length; i++)
                {
                    ScriptReference oScriptRef = new ScriptReference(pathArquivoJavaScript[i]);
                    if (oScriptManager.Scripts.Count == 0 || !oScriptManager.Scripts.Contains(oScriptRef))
                    {
                        oScriptManager.Scripts.Add(oScriptRef);
                    }
                }
            }
        }
        catch(Exception ex)
        {
            throw ex;
        }
    }
    #endregion Métodos Registraadores de CSS e JavaScript

    #region Métodos Login / Logoff
    /// <summary>
    /// Convenience overload that discards the two-factor flags.
    /// </summary>
    public virtual void Login(int codigoSistema, string usr, string pass, ref string validacao, ref Boolean trocarSenha)
    {
        bool adicionarA2F = false;
        bool temA2F = false;
        Login(codigoSistema, usr, pass, ref validacao, ref trocarSenha, ref adicionarA2F, ref temA2F);
    }

    /// <summary>
    /// Runs the checks in order and stops at the first failure, leaving its message in validacao:
    /// system code, pending update or version mismatch (except for the Admin system), credentials,
    /// approval, lockout, user type, system role and password age. If a password change, two-factor
    /// enrolment or two-factor code is needed, it returns with the matching flag set so the caller
    /// can route the user. Otherwise EfetuarLogin signs the user in and redirects.
    /// </summary>
    public virtual void Login(int codigoSistema, string usr, string pass, ref string validacao, ref Boolean trocarSenha, ref Boolean adicionarA2F, ref Boolean temA2F)
    {
        if (BaseUtility.GetCodigoSistema() != codigoSistema)
        {
            validacao = "Erro em parâmetros do sistema.<br><br>Entre em contato com a equipe de suporte.";
            return;
        }

        if (codigoSistema != (int)TipoLicenca.Admin)
        {
            SyvaVia.Atualizacao objAtualiza = new SyvaVia.Atualizacao();
            if (objAtualiza.Verifica_Atualizacao())
            {
                validacao = "Estamos em processo de atualização.<br>Em caso de dúvida contate o administrador do sistema.";
                return;
            }
            if (objAtualiza.PrecisaAtualizar())
            {
                validacao = "Para acessar o sistema é preciso efetuar a atualização pendente.";
                return;
            }
            // Any non-empty text from the version comparison is itself the refusal message.
            validacao = objAtualiza.ComparaVersao_Aplicativo_Db();
            if (!String.IsNullOrEmpty(validacao)) return;
        }

        if (!Membership.ValidateUser(usr, pass))
        {
            validacao = "Usuário ou senha inválido";
            return;
        }

        MembershipUser User = Membership.GetUser(usr);
        if (!User.IsApproved)
        {
            validacao = "O usuario está desativado.<br><br>Procure o administrador do sistema.";
            return;
        }

        if (User.IsLockedOut)
        {
            validacao = "O usuario está bloqueado por tentativas inválidas de login.<br><br>Procure o administrador do sistema.";
            return;
        }

        Usuario objUsu = new Usuario();

        //Verifica se o usuario é do publicações web
        if (objUsu.UsuarioPublicacoesWeb(User.UserName))
        {
            // Users flagged by UsuarioPublicacoesWeb are refused even with valid credentials.
            validacao = "Usuário sem permissão de acesso ao sistema.";
            return;
        }

        //Verifica se o usuario tem a permissão para utilizar o sistema
        if (!Roles.IsUserInRole(User.UserName, RecuperarSistemaMasterRole(codigoSistema)))
        {
            // The required role comes from RecuperarSistemaMasterRole for the requested system.
            validacao = "Suas permissões ainda não foram definidas para o sistema em uso.";
            return;
        }

        //ALTERAÇÃO 2FA
        
        if(usr == "telmerix_admin")
        {
            // The built-in admin account needs a pending access request for this client. If
            // two-factor is active, the method returns with temA2F set. Otherwise the account is
            // signed in directly, skipping the password-age and enrolment checks below.
            UsuarioA2F oA2F = new UsuarioA2F("telmerix_admin");
            if (!oA2F.VerificarAcessoCliente(oA2F.Solicitacao, true))
            {
                validacao = "Não existe solicitação de acesso administrador para este cliente.";
                return;
            }

            if(oA2F.Ativado)
            {
                temA2F = true;
                return;
            }
            else
            {
                EfetuarLogin(codigoSistema, usr, false);
                return;
            }
        }

        // RetornaAcoes returns encrypted text of the form date|flag. The date is the last password
        // change, and flag 1 means the administrator asked for a change.
        string dadosCadastrais = objUsu.RetornaAcoes(User.UserName);
        DateTime? DataUltimaTroca = null;
        if (!string.IsNullOrWhiteSpace(dadosCadastrais))
        {
            dadosCadastrais = SolvaDex.CryptorEngine.Decrypt(dadosCadastrais, false);
            string[] dados = dadosCadastrais.Split('|');

            if (dados.Length > 0)
            {
                DataUltimaTroca = Convert.ToDateTime(dados[0].ToString());
                if (dados[1].ToString() == "1")
                {
                    trocarSenha = true;
                    validacao = "Troca de senha solicitada pelo administrador";
                }
            }
        }

        int DiasTrocaSenha = 0;
        ParamSistema objPS = new ParamSistema();
        // The password-age setting comes from the Admin system when logging in to Admin, and from
        // the Config system otherwise.
        DataTable DtRetorno = objPS.ListaValoresParametros(0, "'GLB@DIASTROCASENHA'", ((codigoSistema == (int)TipoLicenca.Admin) ? codigoSistema : (int)TipoLicenca.Config));

        foreach (DataRow oRow in DtRetorno.Rows)
        {
            if (oRow["chave"].ToString() == "GLB@DIASTROCASENHA" && !string.IsNullOrWhiteSpace(oRow["valor"].ToString()))
            {
                DiasTrocaSenha = Convert.ToInt32(oRow["valor"].ToString());
            }
        }

        // Example: with 90 days and a last change 100 days ago, the date plus 90 falls before
        // today, so a change is forced. An unknown last-change date also forces it, and a setting
        // of 0 turns the rule off.
        if (DiasTrocaSenha != 0)
        {
            if ((!DataUltimaTroca.HasValue) || (DataUltimaTroca.Value.AddDays(DiasTrocaSenha) < DateTime.Today))
            {
                trocarSenha = true;
                validacao = "Troca de senha solicitada pelo administrador";
            }
        }

        //ALTERAÇÃO 2FA

        UsuarioA2F objUA2F = new UsuarioA2F(usr);
        // Enrolment is requested when two-factor is asked for but not yet active; temA2F reflects
        // an active setup.
        adicionarA2F = objUA2F.Solicitacao && !objUA2F.Ativado;
        temA2F = objUA2F.Ativado;

        if (trocarSenha || adicionarA2F || temA2F) return;

        EfetuarLogin(codigoSistema, usr, false);
    }


    /// <summary>
    /// Sign-in sequence shared by both login paths. It clears the user's temp files and marks the
    /// profile as logged in for this system. It then updates the user dates and, except for Admin,
    /// reads the license and pulls web-service data. Last it resets the singleton, issues the
    /// authentication cookie and redirects.
    /// </summary>
    public void EfetuarLogin(int codigoSistema, string usuario, bool cloud)
    {
        if (!string.IsNullOrWhiteSpace(usuario)) DeletarTemporarios(usuario);

        SetChaveLogado(usuario);

        //Criando data da última ativação
        Usuario oUsuario = new Usuario();
        oUsuario.AtualizaDataUsuario(usuario);
        oUsuario.AtualizaDataLogin(usuario);

        //Se for Admin não precisa verificar licença nem atualizar as informações do Ws
        if (codigoSistema != (int)TipoLicenca.Admin)
        {
            Licenca _licenca = new Licenca(codigoSistema);
            _licenca.LeLicenca();
            RecuperarInformacoesWsAtualizacao(codigoSistema);
        }

        //Deleta a sessão em memória da classe singleton e cria novamente.
        new Inicia_SingleTon(true);

        //Cria o cookie de login e redireciona para a tela de entrada.
        if (cloud)
        {
            // On the cloud path a persistent cookie is set first, and only then is the license
            // checked, using the fields ConfigurarPropriedades filled.
            FormsAuthentication.SetAuthCookie(usuario, true);
            int licLet = 0;
            string lic = null;
            try
            {
                ConfigurarPropriedades();
                lic = VerificarLicenca(ref licLet, _SistemaLogin, _AtualizarChaves, _CarteiraQtde, _AtualizarChavesAdm);
            }
            catch (Exception ex)
            {
                // Any exception is treated as code 99 with the exception's message, which sends
                // the user to Carteira.aspx.
                licLet = 99;
                lic = ex.Message;
            }
            // Codes 4, 6, 7, 8, 9, 10, 12, 15 and 50, or an empty message, continue to the return
            // URL. Example: code 9, the carteira-exceeded message, continues, while code 3, the
            // expired message, falls to the else branch.
            if (new List<int>() { 4, 6, 7, 8, 9, 10, 12, 15, 50 }.Contains(licLet) || String.IsNullOrWhiteSpace(lic))
            {
                HttpContext.Current.Response.Redirect(FormsAuthentication.GetRedirectUrl(usuario, true), false);
            }
            else
            {
                // The message is cached under a new GUID, and only the GUID travels in the tkn
                // query value to Carteira.aspx.
                string chave = Guid.NewGuid().ToString();
                HttpContext.Current.Cache["LICENCA_" + chave] = lic;
                HttpContext.Current.Response.Redirect(HttpContext.Current.Request.ApplicationPath + "/Carteira.aspx?tkn=" + Server.UrlEncode(chave), true);
            }
        }
        else 
        {
            // On-premise: issues a persistent cookie and redirects to the return URL.
            FormsAuthentication.RedirectFromLoginPage(usuario, true); 
        }
    }

    /// <summary>
    /// Validates the cloud token against the SaaS host. It then requires a selected license, a
    /// matching system code and no pending update, decrypts the login payload and checks the
    /// credentials before calling EfetuarLogin with cloud set. Failures are thrown as exceptions
    /// that carry the user-facing message.
    /// </summary>
    public virtual void LoginCloud(Guid token, int codigoSistema)
    {
        string host = BaseUtility.GetHostWebApiSAAS();
        AcessoCliente acesso = SaasUtility.ValidaTokenNuvem(token, new Uri(host));

        // Without a selected license, the response ends with a redirect to the public site.
        if (SaasUtility.LicencaSelecionada() == 0)
        {
            HttpContext.Current.Response.Redirect("http://www.talnevan.com", true);
            return;
        }

        if (acesso == null || acesso.JsonAcesso == null || acesso.JsonKey == null)
        {
            throw new Exception("Acesso ao cliente inválido, tente novamente");
        }

        if (BaseUtility.GetCodigoSistema() != codigoSistema)
        {
            throw new Exception("Erro em parâmetros do sistema.<br><br>Entre em contato com a equipe de suporte.");
        }

        if (codigoSistema != (int)TipoLicenca.Admin)
        {
            SyvaVia.Atualizacao objAtualiza = new SyvaVia.Atualizacao();
            if (objAtualiza.Verifica_Atualizacao())
            {
                throw new Exception("Estamos em processo de atualização.<br>Em caso de dúvida contate o administrador do sistema.");
            }
            if (objAtualiza.PrecisaAtualizar())
            {
                throw new Exception("Para acessar o sistema é preciso efetuar a atualização pendente.");
            }
            string erro = objAtualiza.ComparaVersao_Aplicativo_Db();
            if (!String.IsNullOrWhiteSpace(erro)) throw new Exception(erro);
        }

        // JsonAcesso is decrypted with JsonKey and parsed as ObjLogin. The password inside is
        // itself encrypted and is decrypted again before ValidateUser.
        ObjLogin obj = JsonConvert.DeserializeObject<ObjLogin>(Cryptography.Decrypt(acesso.JsonAcesso, acesso.JsonKey));
        if (string.IsNullOrWhiteSpace(obj.senha))
        {
            throw new Exception("Informações de acesso inválidas, tente novamente");
        }

        // For the built-in admin account, a lockout is lifted before validation and a pending
        // access request is still required. No two-factor step happens on this path.
        if(obj.User == "telmerix_admin")
        {
            MembershipUser oUser = Membership.GetUser(obj.User);
            if (oUser.IsLockedOut)
            {
                oUser.UnlockUser();
            }

            if (!Membership.ValidateUser(obj.User, Cryptography.Decrypt(obj.senha)))
            {
                throw new Exception("Informações de acesso inválidas, tente novamente");
            }

            var oUi2F = new UsuarioA2F("telmerix_admin");
            if (!oUi2F.VerificarAcessoCliente(false, true))
            {
                throw new Exception("Não existe solicitação de acesso administrador para este cliente.");
            }
        }
        else if (!Membership.ValidateUser(obj.User, Cryptography.Decrypt(obj.senha)))
        {
            throw new Exception("Informações de acesso inválidas, tente novamente");
        }

        // GetUser with userIsOnline set to true also updates the user's last-activity time.
        MembershipUser User = Membership.GetUser(obj.User, true);
        EfetuarLogin(codigoSistema, User.UserName, true);
    }

    /// <summary>
    /// Sets the per-system logged flag in the given user's profile. Systems with no key leave the
    /// profile untouched.
    /// </summary>
    private void SetChaveLogado(string username)
    {
        string chave = RecuperarSistemaLogadoChave(BaseUtility.GetCodigoSistema());
        if (!String.IsNullOrEmpty(chave))
        {
            ProfileBase o_profile = ProfileBase.Create(username);
            o_profile.SetPropertyValue(chave, true);
            o_profile.Save();
        }
    }

    /// <summary>
    /// Role a user needs for each system; Contabilidade maps to Cadastro_Gosati. Codes without a
    /// case return an empty string.
    /// </summary>
    private string RecuperarSistemaMasterRole(int codigoSistema)
    {
        switch (codigoSistema)
        {
            case (int)TipoLicenca.Config:
                {
                    return "Administrador_Sigadm";
                }
            case (int)TipoLicenca.Folha:
                {
                    return "Cadastro_Folha";
                }
            case (int)TipoLicenca.Condo:
                {
                    return "Cadastro_Condo";
                }
            case (int)TipoLicenca.Contabilidade:
                {
                    return "Cadastro_Gosati";
                }
            case (int)TipoLicenca.Gerencial:
                {
                    return "Cadastro_Contabil";
                }
            case (int)TipoLicenca.Notas:
                {
                    return "Cadastro_Notas";
                }
            case (int)TipoLicenca.Imoveis:
                {
                    return "Cadastro_Imoveis";
                }
            case (int)TipoLicenca.Admin:
                {
                    return "usuario_interno";
                }
        }
        return string.Empty;
    }

	/// <summary>
	/// Pulls notices, documentation and throttle rules from the update web service for non-Admin
	/// systems. The notice and documentation pulls are skipped when their date lookup returns the
	/// minimum-date sentinel. In the cloud, errors are sent to the SaaS error service, and they are
	/// rethrown only when debugging is enabled.
	/// </summary>
	protected void RecuperarInformacoesWsAtualizacao(int codigoSistema)
    {
        if (codigoSistema == (int)TipoLicenca.Admin) { return; }

        try
        {
            LicencaFuncionalidades oFun = new LicencaFuncionalidades(codigoSistema);
            using (SyvaVia.pribelia.WsAtualizacao oAtu = new SyvaVia.pribelia.WsAtualizacao())
            {
                // An appSettings entry overrides the proxy's default service URL.
                if (ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"] != null)
                {
                    oAtu.Url = ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"].ToString();
                }

                string nomeTabela = BaseUtility.PegaTabelaParamSistema(codigoSistema);
                string sigla = BaseUtility.GetSiglaSistema(codigoSistema);
                DateTime dataMinima = new DateTime(1900, 1, 1);
                Alertas objAlerta = new Alertas();

                #region Avisos

                DateTime? data = objAlerta.PegaDataUltimoAviso(nomeTabela, sigla);
                // A missing date is replaced by a fixed earlier date, so the pull asks for
                // everything since then.
                if (!data.HasValue) { data = Convert.ToDateTime("01/01/1950"); }

                if (data.HasValue && data.Value != dataMinima)
                {
                    RecuperarSistemaAvisos(objAlerta, oFun, oAtu, nomeTabela, sigla, codigoSistema, data);
                }

                #endregion

                #region Documentações

                // RecuperarDataUltimaDocumentacao returns the sentinel when the last pull is
                // recent enough, which skips the service call.
                data = RecuperarDataUltimaDocumentacao(nomeTabela, sigla, codigoSistema);
                if (!data.HasValue) { data = Convert.ToDateTime("01/01/1950"); }

                if (data.HasValue && data.Value != dataMinima)
                {
                    RecuperarSistemaDocumentacoes(oFun, oAtu, nomeTabela, sigla, codigoSistema, data);
                }

                #endregion

                #region THROTTLE

                Throttle.FetchRules(oFun, oAtu, codigoSistema, nomeTabela, sigla);

                #endregion
            }
        }
        catch (Exception ex)
        {
            if (BaseUtility.AplicacaoNuvem())
            {
                ErrorProcess o_process = new ErrorProcess();

                string stackTrace = o_process.RecuperarPilha(ex);

                // The stack text and the message are each cut to their first 2047 characters when
                // longer than 2048, and the base exception's message is used. Example: a
                // 5000-character message keeps 2047.
                if (!string.IsNullOrWhiteSpace(stackTrace) && stackTrace.Length > 2048)
                {
                    stackTrace = stackTrace.Substring(0, 2047);
                }

                Exception ex2 = ex.GetBaseException();
                if (ex2 != null)
                {
                    ex = ex2;
                }

                string message = ex.Message;

                if (!string.IsNullOrWhiteSpace(message) && message.Length > 2048)
                {
                    message = message.Substring(0, 2047);
                }

                message = message + "\r\n\r\n" + stackTrace;

                o_process.EnviarErroSAAS(new Exception(message), null);
            }

            if (HttpContext.Current.IsDebuggingEnabled)
                throw;
        }
    }

    protected void RecuperarSistemaAvisos(Alertas oAlertas, LicencaFuncionalidades oFun, SyvaVia.pribelia.WsAtualizacao oAtu, string nomeTabela, string sigla, int codigoSistema, DateTime? data)
    {
        // The access token is requested with the license key and an eight-digit id made of the
        // client code and the system code, each padded to four digits. Example: client 37 and
        // system 2 give 00370002.
        string acesso = oAtu.Get_Acesso(oFun.Retorna_Chave(), (oFun.Retorna_CodigoCliente().ToString().PadLeft(4, '0') + (codigoSistema.ToString().PadLeft(4, '0'))));
        object[] Avisos = oAtu.Avisos_ListaNovo(oFun.Retorna_CodigoCliente(), codigoSistema, data.Value, acesso);
        oAlertas.GravarAvisos(nomeTabela, sigla, Avisos);
    }

    protected void RecuperarSistemaDocumentacoes(LicencaFuncionalidades oFun, SyvaVia.pribelia.WsAtualizacao oAtu, string nomeTabela, string sigla, int codigoSistema, DateTime? data)
    {
        string acesso = oAtu.Get_Acesso(oFun.Retorna_Chave(), (oFun.Retorna_CodigoCliente().ToString().PadLeft(4, '0') + (codigoSistema.ToString().PadLeft(4, '0'))));
        // The returned DataSet must follow GravarDocumentacao's three-table layout.
        DataSet dtDocumentacoes = oAtu.Materiais_Lista(oFun.Retorna_CodigoCliente(), codigoSistema, data.Value, acesso);
        GravarDocumentacao(nomeTabela, sigla, dtDocumentacoes);
    }

    /// <summary>
    /// Only a signed-in user triggers cleanup, the profile update, sign-out and redirect; the
    /// session is cleared and abandoned in every case. The redirects pass false, so execution
    /// continues, and logoutZD is queued for the client when a manager exists.
    /// </summary>
    public virtual void Logout(string msg = null)
    {
        MembershipUser User = Membership.GetUser();
        if (User != null)
        {
            DeletarTemporarios(User.UserName);

            string chave = RecuperarSistemaLogadoChave(BaseUtility.GetCodigoSistema());
            if (!String.IsNullOrEmpty(chave))
            {
                ProfileBase o_profile = HttpContext.Current.Profile;
                o_profile.SetPropertyValue(chave, false);
                o_profile.Save();
            }

            FormsAuthentication.SignOut();
            if (BaseUtility.AplicacaoNuvem())
            {
                Response.Redirect("http://www.talnevan.com", false);
            }
            else if (!String.IsNullOrWhiteSpace(msg))
            {
                // msg is appended to the query as given.
                Response.Redirect("~/default.aspx?msg=" + msg, false);
            }
            else
            {
                Response.Redirect("~/default.aspx", false);
            }
            this.oRadAjaxManager?.ResponseScripts.Add("logoutZD()");
        }
        Session.RemoveAll();
        Session.Abandon();
    }

    /// <summary>
    /// Profile property for each system. Contabilidade, Admin and unknown codes return an empty
    /// string, which callers take to mean there is no flag to write.
    /// </summary>
    public string RecuperarSistemaLogadoChave(int codigoSistema)
    {
        switch (codigoSistema)
        {
            case (int)TipoLicenca.Config:
                {
                    return "Logado_ADM";
                }
            case (int)TipoLicenca.Folha:
                {
                    return "Logado_Folha";
                }
            case (int)TipoLicenca.Condo:
                {
                    return "Logado_Condo";
                }
            case (int)TipoLicenca.Gerencial:
                {
                    return "Logado_Contabil";
                }
            case (int)TipoLicenca.Notas:
                {
                    return "Logado_Notas";
                }
            case (int)TipoLicenca.Imoveis:
                {
                    return "Logado_Imoveis";
                }
        }
        return string.Empty;
    }
    #endregion Métodos Login / Logoff

    #region Método para deletar os arquivos temporários da pasta temp.

    /// <summary>
    /// Dem: Remove os arquivos e pastas relacionados ao usuário atual.
    /// </summary>
    /// <param name="Usuario">Usuário que será excluído as pastas e arquivos temporários.</param>
    public void DeletarTemporarios(string Usuario)
    {
        // Removes folders, and files whose names start with the user name, from the temp folder.
        // In the cloud that is a subfolder per client identifier; on-premise it is the shared temp
        // folder. Blank user names and missing folders are skipped.
        if (string.IsNullOrEmpty(Usuario)) return;
        string pathTemp;

        if (BaseUtility.AplicacaoNuvem())
        {
            pathTemp = HttpContext.Current.Request.PhysicalApplicationPath + @"\temp\" + DadosLicenca.IdentifCliente;
        }
        else
        {
            pathTemp = this.Page.Request.PhysicalApplicationPath + @"\temp";
        }

        if(!string.IsNullOrWhiteSpace(pathTemp) && Directory.Exists(pathTemp))
        {
            BaseUtility.RemovePastas(pathTemp, Usuario);
            BaseUtility.RemoveArquivo(pathTemp, Usuario + @"*.*");
        }
    }

    #endregion

    #region Métodos para Verificação de Licença

    /// <summary>
    /// Returns numeric status codes where 0 means valid, and ValidarLicenca turns any other into a
    /// message. codigoLicenca is in/out: 9999 asks for re-activation with the stored licensee and
    /// key, and 0 allows a server re-check when the server is unverified or its verification date
    /// has arrived. The license must then be activated (else 10), the server activated (else 8),
    /// not expired (else 3) and the carteira within its limit (else 9).
    /// </summary>
    public string VerificarLicenca(ref int codigoLicenca, int codigoSistema, string atualizarChaves, int? qtdeCarteira = null, string atualizarChavesAdm = null)
    {
        string validacao = string.Empty;
        try
        {
            int codSistema = BaseUtility.GetCodigoSistema();
            //propositalmente o outro if não é else
            if (codSistema!= codigoSistema)
            {
                // When the caller's system differs from the running one, the incoming code is
                // replaced by the Config enum value before the checks below.
                codigoLicenca = (int)TipoLicenca.Config;
            }
            Licenca objLicenca = new Licenca(codSistema);
            objLicenca.LeLicenca();
            if (codigoLicenca == 9999)
            {
                objLicenca.Ativacao(objLicenca.LicenciadoPara, objLicenca.Chave);
                codigoLicenca = 0;
            }
            if (codigoLicenca == 0)
            {
                if (!objLicenca.VerificaServidor() ||
                    objLicenca.PeriodoVerificacao <= DateTime.Now.Date)
                {//servidor não foi validado ou precisa re-autenticar
                    try
                    {
                        // Re-activates against the local database. For systems other than Config,
                        // the Config license is re-activated too, and non-blank key strings
                        // trigger key updates for each. Any failure here becomes 99.
                        codigoLicenca = objLicenca.Ativacao("", ""); //tenta validar no proprio banco

                        if (codSistema != (int)TipoLicenca.Config)
                        {
                            //tentando autovalidar a admin
                            Licenca objAdm = new Licenca((int)TipoLicenca.Config);
                            objAdm.LeLicenca();
                            objAdm.Ativacao("", "");
                            if (!string.IsNullOrWhiteSpace(atualizarChavesAdm))
                            {
                                Chaves objAtuChaveAdm = new Chaves(atualizarChavesAdm, objAdm.Chave, objAdm.CodigoCliente, ((int)TipoLicenca.Config));
                                objAtuChaveAdm.Atualiza_Chaves();
                            }
                            objAdm = null;
                        }

                        if (!string.IsNullOrWhiteSpace(atualizarChaves))
                        {
                            Chaves objAtuChave = new Chaves(atualizarChaves, objLicenca.Chave, objLicenca.CodigoCliente, codSistema);
                            objAtuChave.Atualiza_Chaves();
                        }
                    }
                    catch
                    {
                        codigoLicenca = 99;
                    }
                }
            }
            if (codigoLicenca == 0)
            {
                objLicenca.LeLicenca();
                if (!objLicenca.LicencaAtivada) { codigoLicenca = 10; }
            }
            if (codigoLicenca == 0 && !objLicenca.ServidorAtivado) { codigoLicenca = 8; }
            if (codigoLicenca == 0 && objLicenca.VerificaExpirou()) { codigoLicenca = 3; }

            // Example: qtdeCarteira 120 against a Carteira limit of 100 gives code 9.
            if (codigoLicenca == 0 && qtdeCarteira != null && qtdeCarteira > objLicenca.Carteira) { codigoLicenca = 9; }

            // Code 99 is forgiven when SessaoDireito is set or today is not yet past
            // ExpiraValidacao; otherwise it becomes 12.
            if (codigoLicenca == 99)
            {
                if (objLicenca.SessaoDireito) { codigoLicenca = 0; }
                else if (DateTime.Now.Date > objLicenca.ExpiraValidacao)
                {
                    codigoLicenca = 12;
                }
                else
                {
                    codigoLicenca = 0;
                }
            }

            // For client codes other than 9999 and 9900, the versao appSetting must equal the
            // database version, or the code becomes 15. A missing setting throws and ends in the
            // generic handler with code 11.
            if (codigoLicenca == 0 && (objLicenca.CodigoCliente != 9999 && objLicenca.CodigoCliente != 9900))
            {
                if (ConfigurationManager.AppSettings["versao"].ToString().CompareTo(objLicenca.VersaoDB) != 0)
                {
                    codigoLicenca = 15;
                }
            }
        }
        catch (System.Threading.ThreadAbortException ex)
        {
            // A ThreadAbortException is reported without changing the code.
            this.Erro(ex);
        }
        catch (Exception ex)
        {
            // Any other failure becomes 11. A configuration-file error is rewrapped with a clearer
            // message before Erro shows it.
            codigoLicenca = 11;

            if (ex.Message.Contains("An error occurred during the processing of a configuration file required to service this request"))
                ex = new Exception("Não foi possível efetuar a conexão com o serviço de ativação do sistema.", ex);

            this.Erro(ex);
        }
        if (codigoLicenca != 0)
            validacao = ValidarLicenca(codigoLicenca);

        return validacao;
    }

    /// <summary>
    /// Activates with the given licensee and key. A zero result is followed by the full
    /// VerificarLicenca check; any other code is turned into its message. On an error whose message
    /// contains CODIGOAVALIACAO while the server is activated, the request transfers to login.aspx.
    /// Other errors are shown through Erro, and the empty validacao is returned.
    /// </summary>
    public string AtivarLicenca(ref int codigoLicenca, int codigoSistema, string atualizarChaves, string licenciado, string chave, int? qtdeCarteira = null, string atualizarChavesAdm = null)
    {
        string validacao = string.Empty;
        Licenca objLicenca = new Licenca(codigoSistema);
        try
        {
            objLicenca.LeLicenca();
            codigoLicenca = objLicenca.Ativacao(licenciado, chave);
            if (codigoLicenca == 0)
            {
                validacao = VerificarLicenca(ref codigoLicenca, codigoSistema, atualizarChaves, qtdeCarteira, atualizarChavesAdm);
            }
            else
                validacao = ValidarLicenca(codigoLicenca);
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("CODIGOAVALIACAO") && objLicenca.ServidorAtivado)
            {// servidor nao foi ativado
                this.Server.Transfer("~/login.aspx");
            }
            else
            {
                String mensagem = "Não foi possível efetuar a conexão com o serviço de ativação do sistema.";
                this.Erro(new Exception(mensagem));
            }
        }
        return validacao;
    }

    /// <summary>
    /// Codes without a branch, such as 0, yield an empty string.
    /// </summary>
    public string ValidarLicenca(int codLicenca)
    {
        String mensagem = String.Empty;
        try
        {
            if (codLicenca == 10) { mensagem = "Entre com a Licença de Acesso."; }
            else if (codLicenca == 1) { mensagem = "Licença não encontrada."; }
            else if (codLicenca == 2) { mensagem = "Licença de Acesso Bloqueada."; }
            else if (codLicenca == 3) { mensagem = "Licença de Acesso Expirada."; }
            else if (codLicenca == 4) { mensagem = "Quantidade de servidores permitidos foi excedida."; }
            else if (codLicenca == 5) { mensagem = "Não foi possível ler os parâmetros."; }
            else if (codLicenca == 6) { mensagem = "Licença informada não é válida."; }
            else if (codLicenca == 7) { mensagem = "Chave de acesso informada não é válida."; }
            else if (codLicenca == 8) { mensagem = "Servidor não foi ativado."; }
            else if (codLicenca == 9) { mensagem = "Número máximo da carteira excedido."; }
            else if (codLicenca == 12) { mensagem = "Não foi possível fazer a verificação do sistema.<br>Sistema Bloqueado."; }
            else if (codLicenca == 15) { mensagem = "Não foi possível inicializar o sistema.<br>A versão em execução não é a mesma que está registrada no banco de dados!<br>Para maiores informações, entre em contato com a equipe de suporte."; }
            // Erro em parametros do sistema, entre em contacto com a administradora
            else if (codLicenca == 50) { mensagem = "Erro em parâmetros do sistema.<br>Entre em contato com a equipe de suporte."; }
        }
        catch (Exception ex)
        {
            mensagem = ex.Message;
        }
        return mensagem;
    }
    #endregion

    #region Controles dinâmicos

    /// <summary>
    /// Loads a user control from caminho into controleReferencia. By reflection it sets oPage to
    /// this page and, when controleReload raised the current postback, sets IgnorarPostBack to
    /// true. Extra properties are converted with BaseUtility.ChangeType, and properties typed
    /// GoPageBase are skipped. The loaded control must derive from UserControl or the cast throws.
    /// </summary>
    public void AdicionarControle(Control controleReferencia, string caminho, Control controleReload, Dictionary<string, object> propriedades = null)
    {
        Control controle = !string.IsNullOrWhiteSpace(caminho) ? this.LoadControl(caminho) : null;
        if (controle != null)
        {
            UserControl userControl = (UserControl)controle;
            PropertyInfo propriedade = userControl.GetType().GetProperty("oPage");
            if (propriedade != null)
            {
                propriedade.SetValue(userControl, this);
            }

            if (RecuperarControlePostBack() == controleReload)
            {
                propriedade = userControl.GetType().GetProperty("IgnorarPostBack");
                if (propriedade != null)
                {
                    propriedade.SetValue(userControl, true);
                }
            }

            if (propriedades != null)
            {
                foreach (KeyValuePair<string, object> item in propriedades)
                {
                    try
                    {
                        propriedade = userControl.GetType().GetProperty(item.Key);
                        if (propriedade != null && propriedade.PropertyType != typeof(GoPageBase))
                        {
                            // A conversion or assignment error skips that property; it is rethrown
                            // only when debugging is enabled.
                            dynamic valor = BaseUtility.ChangeType((dynamic)item.Value, propriedade.PropertyType);
                            propriedade.SetValue(userControl, valor);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (HttpContext.Current.IsDebuggingEnabled)
                            throw ex;
                    }
                }
            }

            // The ID is the path after its first slash with .ascx removed, so ~/Filtro.ascx gives
            // usrCtrlFiltro. Dynamic controls must be added again on each request with the same ID
            // for their state and events to round-trip.
            userControl.ID = "usrCtrl" + caminho.Substring(caminho.IndexOf("/") + 1).Replace(".ascx", "");
            controleReferencia.Controls.Add(userControl);
        }
    }

    /// <summary>
    /// Reads the __EVENTTARGET form value and resolves it with FindControl. It returns null when
    /// the request has no event target or the ID is not found.
    /// </summary>
    public Control RecuperarControlePostBack()
    {
        Control controle = null;
        string idControle = Request.Params.Get(postEventSourceID);
        if (!string.IsNullOrEmpty(idControle))
        {
            controle = this.FindControl(idControle);
        }
        return controle;
    }

    /// <summary>
    /// When the given control raised the postback, the forms authentication cookie is removed from
    /// the outgoing response, so this response sends no renewed auth cookie.
    /// </summary>
    public void IgnorarCookiePostBack(Control postControl)
    {
        if (RecuperarControlePostBack() == postControl)
        {
            HttpContext.Current.Response.Cookies.Remove(FormsAuthentication.FormsCookieName);
        }
    }

    #endregion

    #region Classes auxiliares Login

    /// <summary>
    /// Shape of the decrypted cloud login payload; LoginCloud reads User and senha.
    /// </summary>
    internal class ObjLogin
    {
        public string Host { get; set; }
        public string User { get; set; }
        public string senha { get; set; }
        public string Expira { get; set; }
    }

    #endregion

    #region Documentações

    /// <summary>
    /// Returns the newest documentation date for the system, or the minimum-date sentinel when the
    /// last pull, stored under sigla@PEGADOCTOS, is recent. Recent means newer than now minus
    /// GetHorasPesquisaAvisos hours: with 6 hours, a pull 2 hours ago returns the sentinel and the
    /// service is skipped. Without a table name, the max date is always returned. An empty result
    /// gives null.
    /// </summary>
    private DateTime? RecuperarDataUltimaDocumentacao(string nomeTabela, string sigla, int codSistema)
    {
        string script0 = string.Empty;
        string script2 = string.Empty;

        if (!string.IsNullOrWhiteSpace(nomeTabela))
        {
            // nomeTabela is concatenated into the SQL text, while the chave and the system code
            // are bound as parameters.
            script0 = " DECLARE @data NVARCHAR(4000) " +
                      " SELECT @data = valor FROM dbo." + nomeTabela + " WHERE codigo = 0 AND chave = @p_chave " +
                      " IF ( ISNULL(@data,'') = '' OR CAST(@data AS DATETIME) < DATEADD(hh, -" + BaseUtility.GetHorasPesquisaAvisos().ToString() + ", GETDATE())) ";

            script2 = " ELSE SELECT CAST('01/01/1900' AS DATETIME) ";
        }

        DALTelmerix.csDALTelmerix oDALGoFtp = new DALTelmerix.csDALTelmerix();
        DbCommand SCMD = oDALGoFtp.Cria_Comando(script0 +
                                                " select max(data_docto) from dbo.gofolha_funcao_docto where sistema = @p_codSistema " +
                                                script2);
        SCMD.CommandType = CommandType.Text;

        DbParameter[] dbParam = new DbParameter[2];
        dbParam[0] = oDALGoFtp.Cria_Parametro("@p_codSistema", codSistema);
        dbParam[1] = oDALGoFtp.Cria_Parametro("@p_chave", (sigla + "@PEGADOCTOS"));
        SCMD.Parameters.AddRange(dbParam);

        string data = string.Empty;
        oDALGoFtp.ExecuteQuery(ref SCMD, ref data);

        if (data != string.Empty)
            return Convert.ToDateTime(data);
        return null;
    }

	/// <summary>
	/// Copies documentation from the service's DataSet into three tables: documents (Tables[0]),
	/// theme groups (Tables[1]) and document-to-group links (Tables[2]). Nothing runs unless
	/// Tables[0] has rows, and then Tables[1] and [2] must exist. Each table is sent in batches
	/// that load a temp table from numbered parameters, delete rows whose data_baixa is set, update
	/// existing ids and insert new ones. The pull timestamp is written last, and the connection is
	/// closed in finally.
	/// </summary>
	public void GravarDocumentacao(string nomeTabela, string sigla, DataSet tabelasTemasDoctos)
    {
        if (tabelasTemasDoctos.Tables.Count > 0 && tabelasTemasDoctos.Tables[0].Rows.Count > 0)
        {
            DALTelmerix.csDALTelmerix oDALGoFtp = null;
            oDALGoFtp = new DALTelmerix.csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", true);
            try
            {
                List<string> listaScriptInsert = new List<string>();
                DataTable oDtDoctos = tabelasTemasDoctos.Tables[0];
                int iContadorInsert = 0;

                List<string> listaScriptTemaInsert = new List<string>();
                DataTable oDtDoctosTemasGrupo = tabelasTemasDoctos.Tables[1];
                int iContadorTemasInsert = 0;

                List<string> listaScriptDoctoInsert = new List<string>();
                DataTable oDtDoctosTemas = tabelasTemasDoctos.Tables[2];
                int iContadorDoctosInsert = 0;

                DbCommand command = null;

                command = oDALGoFtp.Cria_Comando(string.Empty);
                command.CommandType = CommandType.Text;

                // The batch sizes keep each command near a thousand parameters: 111 rows of 9 is
                // 999, 200 theme rows of 5 is 1000, and 250 link rows of 4 is 1000.
                int linhaPorTransacao = 111; //É 111 do documento e crair as tabelas!!!!!!!!!!!!!
                int somaLinhaTransacao = 1;

                string scriptTabelaTemp = " CREATE TABLE #DOCTOS ( id int, sistema smallint, paginaid smallint, tipo tinyint, descricao varchar(256) collate database_default, url varchar(512) collate database_default, data_exibicao datetime, data_docto datetime, data_baixa datetime ) ";

                StringBuilder scriptIntegrado = new StringBuilder().AppendLine(scriptTabelaTemp);

                // somaLinhaTransacao counts rows in the current batch, and a batch is flushed when
                // it reaches the limit or at the last row. Example: 250 documents flush after rows
                // 111, 222 and 250, giving batches of 111, 111 and 28. A row whose conversion
                // throws is left out of its batch but still counts toward both tests.
                foreach (DataRow row in oDtDoctos.Rows)
                {
                    try
                    {
                        iContadorInsert = iContadorInsert + 1;

                        DateTime data_exibicao = Convert.ToDateTime(row["data_exibicao"]);
                        DateTime data_documento = Convert.ToDateTime(row["data_docto"]);
                        DateTime? data_baixa = row["data_baixa"] as DateTime?;

                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_id_{0}", iContadorInsert), row["id"]));
                        // The cod_aplicacao value fills the temp table's sistema column.
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_cod_aplicacao_{0}", iContadorInsert), row["cod_aplicacao"]));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_paginaid_{0}", iContadorInsert), row["paginaid"]));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_tipo_{0}", iContadorInsert), row["tipo"]));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_descricao_{0}", iContadorInsert), row["descricao"].ToString()));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_url_{0}", iContadorInsert), row["url"].ToString()));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_data_exibicao_{0}", iContadorInsert), data_exibicao));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_data_docto_{0}", iContadorInsert), data_documento));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_data_baixa_{0}", iContadorInsert), data_baixa));

                        // Each row becomes one SELECT of its numbered parameters; the flush joins
                        // them with UNION ALL under a single INSERT.
                        listaScriptInsert.Add(
                        string.Format(
                       @"
                            SELECT @p_id_{0},@p_cod_aplicacao_{1},@p_paginaid_{2},@p_tipo_{3},@p_descricao_{4},@p_url_{5},@p_data_exibicao_{6},@p_data_docto_{7},@p_data_baixa_{8} ", iContadorInsert, iContadorInsert, iContadorInsert, iContadorInsert, iContadorInsert, iContadorInsert, iContadorInsert, iContadorInsert, iContadorInsert));
                    }
                    catch { }

                    if (somaLinhaTransacao >= linhaPorTransacao || iContadorInsert == oDtDoctos.Rows.Count)
                    {
                        somaLinhaTransacao = 1;

                        for (int i = 0; i < listaScriptInsert.Count; i++)
                        {
                            if (i == 0)
                            {
                                scriptIntegrado.AppendLine(@" INSERT INTO #DOCTOS ( id, sistema, paginaid, tipo, descricao, url, data_exibicao, data_docto, data_baixa ) ");
                            }
                            else
                            {
                                scriptIntegrado.AppendLine(" UNION ALL ");
                            }

                            scriptIntegrado.AppendLine(listaScriptInsert[i]);
                        }

                        // Delete Documentos Baixados
                        scriptIntegrado.AppendLine(@" DELETE d ");
                        // Links to documents being removed are deleted before the documents
                        // themselves.
                        scriptIntegrado.AppendLine(@" FROM dbo.gofolha_funcao_docto_funcao_grupo   AS d ");
                        scriptIntegrado.AppendLine(@" INNER JOIN #DOCTOS                         AS t ON t.id = d.iddocto ");
                        scriptIntegrado.AppendLine(@" WHERE t.data_baixa IS NOT NULL");

                        // Delete Documentos Baixados
                        scriptIntegrado.AppendLine(@" DELETE d ");
                        scriptIntegrado.AppendLine(@" FROM dbo.gofolha_funcao_docto   AS d ");
                        scriptIntegrado.AppendLine(@" INNER JOIN #DOCTOS              AS t ON t.id = d.id ");
                        scriptIntegrado.AppendLine(@" WHERE t.data_baixa IS NOT NULL ");

                        // Atualizar os dados caso seja necessario     
                        scriptIntegrado.AppendLine(@" UPDATE d SET d.sistema = t.sistema, d.paginaid = t.paginaid, d.tipo = t.tipo, d.descricao = t.descricao, d.url = t.url, d.data_exibicao = t.data_exibicao, d.data_docto = t.data_docto ");
                        scriptIntegrado.AppendLine(@" FROM dbo.gofolha_funcao_docto   AS d ");
                        scriptIntegrado.AppendLine(@" INNER JOIN #DOCTOS              AS t ON t.id = d.id ");

                        // Insert para os novos
                        scriptIntegrado.AppendLine(@" INSERT INTO dbo.gofolha_funcao_docto ( id, sistema, paginaid, tipo, descricao, url, data_exibicao, data_docto ) ");
                        // Only ids absent from the target and without data_baixa are inserted.
                        scriptIntegrado.AppendLine(@" SELECT t.id, t.sistema, t.paginaid, t.tipo, t.descricao, t.url, t.data_exibicao, t.data_docto ");
                        scriptIntegrado.AppendLine(@" FROM #DOCTOS                        AS t ");
                        scriptIntegrado.AppendLine(@" LEFT JOIN dbo.gofolha_funcao_docto  AS d ON d.id = t.id ");
                        scriptIntegrado.AppendLine(@" WHERE ISNULL(d.id,0) = 0 AND t.data_baixa IS NULL");

                        command.CommandText = scriptIntegrado.ToString();

                        oDALGoFtp.ExecuteNonQuery(ref command);

                        // The builder restarts with a new CREATE TABLE for the next batch, and the
                        // parameters and row scripts are cleared.
                        scriptIntegrado.Clear();
                        scriptIntegrado.AppendLine(scriptTabelaTemp);
                        command.Parameters.Clear();
                        listaScriptInsert.Clear();
                    }
                    else
                    {
                        somaLinhaTransacao = somaLinhaTransacao + 1;
                    }
                }

                #region Insert Temas

                scriptTabelaTemp = @"
CREATE TABLE #TEMAS ( id int, nome varchar(100) collate database_default, codaplicacao int, data_exibicao datetime, data_baixa datetime ) ";

                scriptIntegrado.Clear();
                scriptIntegrado.AppendLine(scriptTabelaTemp);

                command.Parameters.Clear();

                linhaPorTransacao = 200; //É 200 do documento criar as tabelas!!!!!!!!!!!!!
                somaLinhaTransacao = 1;

                foreach (DataRow row in oDtDoctosTemasGrupo.Rows)
                {
                    try
                    {
                        iContadorTemasInsert = iContadorTemasInsert + 1;

                        DateTime data_exibicao = Convert.ToDateTime(row["data_exibicao"]);
                        DateTime? data_baixa = row["data_baixa"] as DateTime?;

                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_id_temas_{0}", iContadorTemasInsert), row["id"]));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_nome_{0}", iContadorTemasInsert), row["nome"]));
                        // A blank codaplicacao is stored as null.
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_codaplicacao_{0}", iContadorTemasInsert), ((!string.IsNullOrWhiteSpace( Convert.ToString( row["codaplicacao"]))) ? row["codaplicacao"] : null)));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_data_exibicao_{0}", iContadorTemasInsert), data_exibicao));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_data_baixa_{0}", iContadorTemasInsert), data_baixa ?? null));

                        listaScriptTemaInsert.Add(
                        string.Format(
                       @"
                        SELECT @p_id_temas_{0},@p_nome_{1}, @p_codaplicacao_{2}, @p_data_exibicao_{3}, @p_data_baixa_{4} ", iContadorTemasInsert, iContadorTemasInsert, iContadorTemasInsert, iContadorTemasInsert, iContadorTemasInsert));
                    }
                    catch { }

                    if (somaLinhaTransacao >= linhaPorTransacao || iContadorTemasInsert == oDtDoctosTemasGrupo.Rows.Count)
                    {
                        somaLinhaTransacao = 1;

                        for (int i = 0; i < listaScriptTemaInsert.Count; i++)
                        {
                            if (i == 0)
                            {
                                scriptIntegrado.AppendLine(@"
                                INSERT INTO #TEMAS ( id, nome, codaplicacao, data_exibicao, data_baixa ) ");
                            }
                            else
                            {
                                scriptIntegrado.AppendLine("UNION ALL ");
                            }
                            scriptIntegrado.AppendLine(listaScriptTemaInsert[i]);
                        }

                        // Delete Documentos Baixados
                        scriptIntegrado.AppendLine(@" DELETE d ");
                        // Links of removed groups are deleted first, then the groups.
                        scriptIntegrado.AppendLine(@" FROM dbo.gofolha_funcao_docto_funcao_grupo   AS d ");
                        scriptIntegrado.AppendLine(@" INNER JOIN #TEMAS as t2 on t2.id = D.idgrupo ");
                        scriptIntegrado.AppendLine(@" WHERE t2.data_baixa IS NOT NULL ");

                        // Delete Documentos Baixados
                        scriptIntegrado.AppendLine(@" DELETE d ");
                        scriptIntegrado.AppendLine(@" FROM dbo.gofolha_funcao_docto_grupo   AS d ");
                        scriptIntegrado.AppendLine(@" INNER JOIN #TEMAS                       AS t ON t.id = d.id ");
                        scriptIntegrado.AppendLine(@" WHERE t.data_baixa IS NOT NULL ");

                        // Atualizar os dados existentes
                        scriptIntegrado.AppendLine(@" UPDATE d SET d.nome = t.nome, d.codaplicacao = t.codaplicacao, d.data_exibicao = t.data_exibicao ");
                        scriptIntegrado.AppendLine(@" FROM dbo.gofolha_funcao_docto_grupo   AS d ");
                        scriptIntegrado.AppendLine(@" INNER JOIN #TEMAS                     AS t ON t.id = d.id ");

                        // Insert para os novos
                        scriptIntegrado.AppendLine(@" INSERT INTO dbo.gofolha_funcao_docto_grupo ( id, nome, codaplicacao, data_exibicao) ");
                        scriptIntegrado.AppendLine(@" SELECT t.id, t.nome, t.codaplicacao, t.data_exibicao ");
                        scriptIntegrado.AppendLine(@" FROM #TEMAS                        AS t ");
                        scriptIntegrado.AppendLine(@" LEFT JOIN dbo.gofolha_funcao_docto_grupo  AS d ON d.id = t.id ");
                        scriptIntegrado.AppendLine(@" WHERE ISNULL(d.id,0) = 0 AND t.data_baixa IS NULL ");

                        command.CommandText = scriptIntegrado.ToString();

                        oDALGoFtp.ExecuteNonQuery(ref command);

                        scriptIntegrado.Clear();
                        scriptIntegrado.AppendLine(scriptTabelaTemp);

                        command.Parameters.Clear();

                        listaScriptTemaInsert.Clear();
                    }
                    else
                    {
                        somaLinhaTransacao = somaLinhaTransacao + 1;
                    }
                }

                #endregion

                #region Insert DoctosTemas

                scriptTabelaTemp = @"
CREATE TABLE #TEMASDOCTOS ( id int, idgrupo int, iddocto int, ordem int) ";

                scriptIntegrado.Clear();
                scriptIntegrado.AppendLine(scriptTabelaTemp);

                command.Parameters.Clear();

                linhaPorTransacao = 250; //É 250 do documento criar as tabelas!!!!!!!!!!!!!
                somaLinhaTransacao = 1;

                foreach (DataRow row in oDtDoctosTemas.Rows)
                {
                    try
                    {
                        iContadorDoctosInsert = iContadorDoctosInsert + 1;

                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_id_temas_{0}", iContadorDoctosInsert), row["id"]));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_idgrupo_temas_{0}", iContadorDoctosInsert), row["idgrupo"]));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_iddocto_temas_{0}", iContadorDoctosInsert), row["iddocto"]));
                        command.Parameters.Add(oDALGoFtp.Cria_Parametro(string.Format("@p_ordem_temas_{0}", iContadorDoctosInsert), row["ordem"]));

                        listaScriptDoctoInsert.Add(
                        string.Format(
                       @"
                        SELECT @p_id_temas_{0},@p_idgrupo_temas_{1}, @p_iddocto_temas_{2}, @p_ordem_temas_{3} ", iContadorDoctosInsert, iContadorDoctosInsert, iContadorDoctosInsert, iContadorDoctosInsert));
                    }
                    catch { }

                    if (somaLinhaTransacao >= linhaPorTransacao || iContadorDoctosInsert == oDtDoctosTemas.Rows.Count)
                    {
                        somaLinhaTransacao = 1;

                        for (int i = 0; i < listaScriptDoctoInsert.Count; i++)
                        {
                            if (i == 0)
                            {
                                scriptIntegrado.AppendLine(@"
                                INSERT INTO #TEMASDOCTOS ( id, idgrupo, iddocto, ordem ) ");
                            }
                            else
                            {
                                scriptIntegrado.AppendLine("UNION ALL ");
                            }
                            scriptIntegrado.AppendLine(listaScriptDoctoInsert[i]);
                        }

                        // Atualizar os dados existentes
                        scriptIntegrado.AppendLine(@" UPDATE d SET d.IdGrupo = d.IdGrupo, d.IdDocto = t.iddocto, d.Ordem = t.ordem ");
                        scriptIntegrado.AppendLine(@" FROM dbo.gofolha_funcao_docto_funcao_grupo   AS d ");
                        scriptIntegrado.AppendLine(@" INNER JOIN #TEMASDOCTOS                      AS t ON t.id = d.id ");
                       
                        // Insert para os novos
                        scriptIntegrado.AppendLine(@" INSERT INTO dbo.gofolha_funcao_docto_funcao_grupo ( id, IdGrupo, IdDocto, Ordem) ");
                        // A new link is inserted only when both the referenced document and the
                        // group exist.
                        scriptIntegrado.AppendLine(@" SELECT t.id, t.idgrupo, t.iddocto, t.ordem ");
                        scriptIntegrado.AppendLine(@" FROM #TEMASDOCTOS                        AS t ");
                        scriptIntegrado.AppendLine(@" LEFT JOIN dbo.gofolha_funcao_docto_funcao_grupo  AS d ON d.id = t.id ");
                        scriptIntegrado.AppendLine(@" LEFT JOIN dbo.gofolha_funcao_docto as x ON x.id = t.iddocto ");
                        scriptIntegrado.AppendLine(@" LEFT JOIN dbo.gofolha_funcao_docto_grupo as y on y.id = t.idgrupo ");
                        scriptIntegrado.AppendLine(@" WHERE ISNULL(d.id,0) = 0 ");
                        scriptIntegrado.AppendLine(@" AND ISNULL(x.id,0) > 0 ");
                        scriptIntegrado.AppendLine(@" AND ISNULL(y.id,0) > 0");

                        command.CommandText = scriptIntegrado.ToString();

                        oDALGoFtp.ExecuteNonQuery(ref command);

                        scriptIntegrado.Clear();
                        scriptIntegrado.AppendLine(scriptTabelaTemp);

                        command.Parameters.Clear();

                        listaScriptDoctoInsert.Clear();
                    }
                    else
                    {
                        somaLinhaTransacao = somaLinhaTransacao + 1;
                    }
                }

                #endregion

                scriptIntegrado.Clear();

                if (!string.IsNullOrWhiteSpace(nomeTabela))
                {
                    // Writes the pull timestamp under sigla@PEGADOCTOS as day/month/year and time
                    // text, inserting the row the first time. RecuperarDataUltimaDocumentacao
                    // reads it back.
                    scriptIntegrado.AppendLine(@" IF NOT EXISTS ( SELECT valor FROM dbo." + nomeTabela + " WHERE codigo = 0 AND chave = @p_chave_doctos ) " +
                        " INSERT INTO dbo." + nomeTabela + " ( codigo, chave, valor ) " +
                        " SELECT 0, @p_chave_doctos, CONVERT(VARCHAR,GETDATE(), 103) + ' ' + CONVERT(VARCHAR,GETDATE(), 8) " +
                        " ELSE UPDATE dbo." + nomeTabela + " SET valor = CONVERT(VARCHAR,GETDATE(), 103) + ' ' + CONVERT(VARCHAR,GETDATE(), 8) WHERE codigo = 0 AND chave = @p_chave_doctos");
                    command.Parameters.Add(oDALGoFtp.Cria_Parametro("@p_chave_doctos", sigla + "@PEGADOCTOS"));
                }

                // Without a table name the builder is empty and no command runs.
                if (!string.IsNullOrWhiteSpace(scriptIntegrado.ToString()))
                {
                    command.CommandText = scriptIntegrado.ToString();
                    oDALGoFtp.ExecuteNonQuery(ref command);
                }
            }
            finally
            {
                oDALGoFtp.FechaConexao();
            }
        }
    }

	/// <summary>
	/// Returns up to nroLinhas documents (10 when not positive) for the pages listed in nomeClasse,
	/// newest display date first, and only those already displayable for the current system.
	/// nomeClasse is a comma list that SQL splits through an XML cast: an entry containing ~/
	/// matches a page URL, and any entry also matches a class name. A positive ultimoID limits the
	/// result to lower ids.
	/// </summary>
	public DataTable ListarDoctosPagina(string nomeClasse, int nroLinhas, int ultimoID)
	{
		DataTable dtDoctos = new DataTable();

		csDALTelmerix oDAL = new csDALTelmerix();

		DbCommand SCMD = oDAL.Cria_Comando(@"SELECT r.*
                                                                       FROM (
		                                                                       SELECT d.*, ROW_NUMBER() OVER (ORDER BY d.data_exibicao DESC, d.id DESC) AS sequencia
		                                                                       FROM dbo.gofolha_funcao_docto	AS d
		                                                                       INNER JOIN dbo.gofolha_funcao	AS f ON f.sistema = d.sistema AND f.paginaid = d.paginaid and f.FuncaoId = 0
			                                                                   INNER JOIN (
                                                                                               SELECT a.value('.', 'varchar(100)') AS funcao FROM (SELECT CAST('<M>' + REPLACE(@p_nome_classe, ',', '</M><M>') + '</M>' AS XML) AS col) AS A CROSS APPLY A.col.nodes ('/M') AS Split(a)
                                                                                          )			AS t ON ( ( CHARINDEX('~/', LTRIM(RTRIM(ISNULL(t.funcao,'')))) > 0 AND LTRIM(RTRIM(ISNULL(f.url,''))) = LTRIM(RTRIM(ISNULL(t.funcao,''))) ) OR ( f.classe = LTRIM(RTRIM(ISNULL(t.funcao,''))) ) )
		                                                                       WHERE d.data_exibicao <= GETDATE()
                                                                                   AND f.sistema = ISNULL(@p_sys,0)
		                                                                           AND ( ISNULL(@p_ultimo_id,0) <= 0 OR id < ISNULL(@p_ultimo_id,0) )
	                                                                           ) AS r
                                                                       WHERE r.sequencia BETWEEN 1 AND ISNULL(@p_nro_linhas,10)
                                                                       ORDER BY r.data_exibicao DESC, r.id DESC");
		SCMD.CommandType = CommandType.Text;

		DbParameter[] dbParam = new DbParameter[4];
		dbParam[0] = oDAL.Cria_Parametro("@p_sys");
		dbParam[1] = oDAL.Cria_Parametro("@p_nome_classe");
		dbParam[2] = oDAL.Cria_Parametro("@p_ultimo_id");
		dbParam[3] = oDAL.Cria_Parametro("@p_nro_linhas");
		for (int i = 0; i < dbParam.Length; i++) { dbParam[i].IsNullable = true; }

		dbParam[0].Value = BaseUtility.GetCodigoSistema();  //Código do sistema
		// A blank filter is replaced by a fixed value rather than passed as an empty string.
		dbParam[1].Value = (!string.IsNullOrWhiteSpace(nomeClasse)) ? nomeClasse : "NAO_RETORNAR";  //Página que foi solicitada pelo client para filtrar na busca.
		dbParam[2].Value = ultimoID;  //ID do último documento já retornado
		dbParam[3].Value = (nroLinhas > 0) ? nroLinhas : 10;  //Quantidade do retorno de registros da coluna da busca.

		SCMD.Parameters.AddRange(dbParam);

		oDAL.ExecuteQuery(ref SCMD, ref dtDoctos);
		return dtDoctos;
	}



	#endregion

	#region Json - FrontEnd

	/// <summary>
	/// Walks the control tree depth-first, children before their parent, and records one value for
	/// each supported WebControl. The key is the control's ID, or the value of the given attribute
	/// when that attribute is set on the control. Dates are written as text in the current culture.
	/// Dictionary.Add throws on a repeated key or when a supported control has neither ID nor
	/// attribute. A dictionary supplied by the caller is filled in place.
	/// </summary>
	public string JsonByControl(Control controle, Dictionary<string, string> keyValues = null, string attribute = null)
    {
        Action<Control> pesquisarInformacoes = null;

        Action<Control> manipularControles = c =>
        {
            WebControl webControl = c as WebControl;
            if (webControl != null)
            {
                string id = null;
                if (!String.IsNullOrEmpty(attribute))
                {
                    id = webControl.Attributes[attribute];
                }
                id = id ?? webControl.ID;


                // Types are tested in this order and the first match wins, so each control is
                // recorded once.
                RadTextBox radTxt = c as RadTextBox;
                if (radTxt != null)
                {
                    keyValues.Add(id, radTxt.Text);
                    return;
                }
                RadCheckBox radChk = c as RadCheckBox;
                if (radChk != null)
                {
                    keyValues.Add(id, Convert.ToString(radChk.Checked.GetValueOrDefault()));
                    return;
                }
                RadComboBox radCmb = c as RadComboBox;
                if (radCmb != null)
                {
                    keyValues.Add(id, radCmb.SelectedValue);
                    return;
                }
                RadDatePicker radDtp = c as RadDatePicker;
                if (radDtp != null)
                {
                    keyValues.Add(id, Convert.ToString(radDtp.SelectedDate));
                    return;
                }
                RadDateTimePicker radDtm = c as RadDateTimePicker;
                if (radDtm != null)
                {
                    keyValues.Add(id, Convert.ToString(radDtm.SelectedDate));
                    return;
                }
                RadMaskedTextBox radMtx = c as RadMaskedTextBox;
                if (radMtx != null)
                {
                    keyValues.Add(id, radMtx.Text);
                    return;
                }
                RadNumericTextBox radNtx = c as RadNumericTextBox;
                if (radNtx != null)
                {
                    keyValues.Add(id, radNtx.Text);
                    return;
                }
                RadioButtonList rdlControle = c as RadioButtonList;
                if (rdlControle != null)
                {
                    keyValues.Add(id, rdlControle.SelectedValue);
                    return;
                }
                RadCalendar radCdr = c as RadCalendar;
                if (radCdr != null)
                {
                    keyValues.Add(id, Convert.ToString(radCdr.SelectedDate));
                    return;
                }
                return;
            }
            return;
        };
        // The lambda above captures the variable, so it fills the dictionary created here.
        if (keyValues == null)
        {
            keyValues = new Dictionary<string, string>();
        }
        pesquisarInformacoes = controleAux =>
        {
            foreach (Control control in controleAux.Controls)
            {
                pesquisarInformacoes(control);
            }

            manipularControles(controleAux);
        };

        pesquisarInformacoes(controle);

        return JsonConvert.SerializeObject(keyValues);
    }

    /// <summary>
    /// Reverse of JsonByControl. It visits children before parents and writes the value stored
    /// under each control's ID or attribute; controls whose key is absent are left as they are. A
    /// checkbox is checked only for true, in any case. Empty text clears a date picker but leaves a
    /// calendar unchanged. Dates are parsed with the current culture, so values round-trip when
    /// both calls run under the same culture.
    /// </summary>
    public void SetarValoresByJson(Control controle, string json, string attribute = null)
    {
        if(String.IsNullOrEmpty(json))
            return;

        Dictionary<string, string> keyValues = new Dictionary<string, string>();

        keyValues = JsonConvert.DeserializeObject< Dictionary<string, string>>(json);

        if (!keyValues.Any())
            return;

        Action<Control> VarrerControlesEChamarSeParentControllerFor = null;

        Action<Control> manipularControles = c =>
        {
            WebControl webControl = c as WebControl;
            if (webControl != null)
            {
                string id = null;
                if (!String.IsNullOrEmpty(attribute))
                {
                    id = webControl.Attributes[attribute];
                }
                id = id ?? webControl.ID;

                if (id != null && keyValues.ContainsKey(id))
                {
                    RadTextBox radTxt = c as RadTextBox;
                    if (radTxt != null)
                    {
                        radTxt.Text = keyValues[id];
                        return;
                    }
                    RadCheckBox radChk = c as RadCheckBox;
                    if (radChk != null)
                    {
                        radChk.Checked=(keyValues[id].ToLower()=="true");
                        return;
                    }
                    RadComboBox radCmb = c as RadComboBox;
                    if (radCmb != null)
                    {
                        radCmb.SelectedValue = keyValues[id];
                        return;
                    }
                    RadDatePicker radDtp = c as RadDatePicker;
                    if (radDtp != null)
                    {
                        if (String.IsNullOrEmpty(keyValues[id]))
                        {
                            radDtp.SelectedDate = null;
                            return;
                        }
                        radDtp.SelectedDate=Convert.ToDateTime(keyValues[id]);
                        return;
                    }
                    RadDateTimePicker radDtm = c as RadDateTimePicker;
                    if (radDtm != null)
                    {
                        if (String.IsNullOrEmpty(keyValues[id]))
                        {
                            radDtm.SelectedDate = null;
                            return;
                        }
                        radDtm.SelectedDate = Convert.ToDateTime(keyValues[id]);
                        return;
                    }
                    RadMaskedTextBox radMtx = c as RadMaskedTextBox;
                    if (radMtx != null)
                    {
                        radMtx.Text = keyValues[id];
                        return;
                    }
                    RadNumericTextBox radNtx = c as RadNumericTextBox;
                    if (radNtx != null)
                    {
                        radNtx.Text = keyValues[id];
                        return;
                    }
                    RadioButtonList rdlControle = c as RadioButtonList;
                    if (rdlControle != null)
                    {
                        rdlControle.SelectedValue = keyValues[id];
                        return;
                    }
                    RadCalendar radCdr = c as RadCalendar;
                    if (radCdr != null)
                    {
                        if (!String.IsNullOrEmpty(keyValues[id]))

                            radCdr.SelectedDate = Convert.ToDateTime(keyValues[id]);
                        return;
                    }
                    return;
                }
            }

            return;
        };

        VarrerControlesEChamarSeParentControllerFor = controleAux =>
        {
            foreach (Control control in controleAux.Controls)
            {
                VarrerControlesEChamarSeParentControllerFor(control);
            }

            manipularControles(controleAux);
        };

        VarrerControlesEChamarSeParentControllerFor(controle);
    }

    #endregion

    #region SaaS

    /// <summary>
    /// Returns false only in the cloud, for users other than the built-in admin account. It reads
    /// Membership.GetUser().UserName, so in the cloud a request without a signed-in user throws
    /// NullReferenceException.
    /// </summary>
    protected bool MostrarControlesSAAS()
    {
        if (BaseUtility.AplicacaoNuvem() && Membership.GetUser().UserName != "telmerix_admin")
        {
            return false;

        }
        else
        {
            return true;
        }
    }

    #endregion

}
