/*
 * Base class for user controls hosted on a GoPageBase page. It passes CSS and script registration,
 * ajax wiring, RadWindow registration and chart scripts on to that page. OnInit finds the page,
 * runs the DefinirRadWindows hook and creates the PreenchimentoPadrao helper. OnLoad registers the
 * RegistraCss and RegistraJs lists, raises Load and runs the DefineAjax hook. On the first request
 * only, it then data-binds and applies the default fill, followed by AposPreenchimentoPadrao.
 * Derived controls extend this through the empty virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ControlesTelmerix;
using Telerik.Web.UI;
using System.Web;

    public class GoUserControlBase : UserControl, IGoUserControl
    {
        /// <summary>
        /// Stays null when the hosting page is not a GoPageBase; the ajax and RadWindow helpers
        /// then do nothing.
        /// </summary>
        private GoPageBase _oPage = null;
        public GoPageBase oPage
        {
            get { return _oPage;}
            set { _oPage = value;}
        }
        /// <summary>
        /// Null until a derived control assigns a list. OnLoad skips null lists and reads them only
        /// once, so they must be filled before OnLoad runs.
        /// </summary>
        private List<string> _RegistraCss = null;
        protected List<string> RegistraCss
        {
            get {return _RegistraCss;}
            set {_RegistraCss = value;}
        }
        private List<string> _RegistraJs = null;
        protected List<string> RegistraJs
        {
            get {return _RegistraJs;}
            set {_RegistraJs = value;}
        }
        public bool IgnorarPostBack { get; set; }
        public bool DadosFicticios { get; set; }

        PreenchimentoPadrao _oPreenchimentoPadrao = null;
        /// <summary>
        /// These setters write into _oPreenchimentoPadrao, which is created in OnInit, so setting
        /// any of them before OnInit throws NullReferenceException.
        /// </summary>
        public string Set_CodigoInicial { set { _oPreenchimentoPadrao.Set_CodigoInicial = value; } }
        public string Set_CodigoFinal { set { _oPreenchimentoPadrao.Set_CodigoFinal = value; } }
        public string Set_DataInicial { set { _oPreenchimentoPadrao.Set_DataInicial = value; } }
        public string Set_DataFinal { set { _oPreenchimentoPadrao.Set_DataFinal = value; } }
        public string Set_Mes { set { _oPreenchimentoPadrao.Set_Mes = value; } }
        public string Set_Ano { set { _oPreenchimentoPadrao.Set_Ano = value; } }
        public string Set_Codigo_Tabela { set { _oPreenchimentoPadrao.Set_Codigo_Tabela = value; } }
        public string Set_Codigo_Contrato { set { _oPreenchimentoPadrao.Set_Codigo_Contrato = value; } }
        public string Set_Codigo_Imovel { set { _oPreenchimentoPadrao.Set_Codigo_Imovel = value; } }
        public string Set_Codigo_Locador { set { _oPreenchimentoPadrao.Set_Codigo_Locador = value; } }
        public string[] Set_Ordem { set { _oPreenchimentoPadrao.Set_Ordem = value; } }
        public string Set_ControleFocus { set { _oPreenchimentoPadrao.Set_ControleFocus = value; } }
        public bool Set_ControlarFocus { set { _oPreenchimentoPadrao.Set_ControlarFocus = value; } }
        private bool _RecuperacaoDados { get; set; }
        public bool RecuperacaoDados {get { return _RecuperacaoDados; } set { _RecuperacaoDados = value; }}

        protected override void OnInit(EventArgs e)
        {
            if (oPage == null)
            {
                if (Page != null)
                {
                    if (Page is GoPageBase)
                    {
                        oPage = Page as GoPageBase; 
                    }
                }
            }
            // The hook runs after oPage is resolved, so AdicionarRadWindow calls made from it can
            // reach the page.
            DefinirRadWindows();

            if (_oPreenchimentoPadrao == null)
            {_oPreenchimentoPadrao = new PreenchimentoPadrao(this);}

            base.OnInit(e);
        }
        
        protected virtual void DefinirRadWindows()
        { 
        }

        public void AdicionarRadWindow(RadWindow wnd)
        {
            try
            {
                // A null window, or a page that is not a GoPageBase, is ignored without error.
                if ((wnd != null) && (oPage != null))
                {
                    oPage.AdicionarRadWindow(wnd);
                }

            }
            catch (Exception ex)
            { throw ex; }
        }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (oPage == null)
                {
                    if (Page != null)
                    {
                        if (Page is GoPageBase)
                        {
                            oPage = Page as GoPageBase;
                        }
                    }
                }

                // Registration needs a GoPageBase page; on any other page the CSS and script lists
                // are ignored.
                if (oPage != null)
                {
                    if (RegistraCss != null)
                    {
                        oPage.RegistrarCss(RegistraCss.ToArray());
                    }

                    if (RegistraJs != null)
                    {
                        oPage.RegistrarJavaScript(RegistraJs.ToArray());
                    }
                }


                // base.OnLoad raises the Load event, so the control's own Load handlers run before
                // DefineAjax and before the first-request data binding.
                base.OnLoad(e);

                DefineAjax();

                // Data binding and the default fill happen only on the first request, never on
                // postbacks.
                if (!IsPostBack)
                {
                    DataBind();

                    if (_oPreenchimentoPadrao != null)
                    {
                        DefinePreenchimentoPadrao();
                    }
                }
            }
            catch (Exception ex)
            { throw ex; }
        }

        protected virtual void DefineAjax()
        { 
        }

        protected void SalvarPreenchimentoPadrao()
        {
            // Requires OnInit to have already created the helper.
            _oPreenchimentoPadrao.SalvarPreenchimentoPadrao();
        }

        protected void DefinePreenchimentoPadrao()
        {
            _oPreenchimentoPadrao.DefinePreenchimentoPadrao();
            // The hook runs after the default values are applied, so overrides see them.
            AposPreenchimentoPadrao();
        }
        protected virtual void AposPreenchimentoPadrao()
        {

        }

        /// <summary>
        /// Define associações com o painel para a exibição do loading na execução post back.
        /// </summary>
        /// <param name="Acionador">Onde se encontra o trigger para a atualização.</param>
        /// <param name="Atualizar">Quais paineis devem ser atualizados.</param>
        /// <param name="Loading">Controle loading que atualizará.</param>
        protected void DefinirAjax(Control Acionador, Control Atualizar, Control Loading)
        {
            try
            {
                // Without a GoPageBase page, the ajax association is silently skipped.
                if (oPage != null)
                {
                    oPage.DefinirControlesAjax(Acionador, Atualizar, Loading);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected void DefinirAjax(Control Acionador, Control Atualizar, Control Loading, UpdatePanelRenderMode TipoRender)
        {
            try
            {
                if (oPage != null)
                {
                    oPage.DefinirControlesAjax(Acionador, Atualizar, Loading, TipoRender);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected void Erro(Exception ex)
        {
            // Passes the page, even when it is null, together with a fixed false flag to the
            // shared error display.
            BaseUtility.MostraErro(ex, oPage, false);
        }

        ////Exibe um gráfico apex chart na página do usuário, no momento de maior performance do post back (js enviado durante o processamento do ajax)
        protected void GerarGraficoApex(Apex.Charts objChart, string preRenderScript = null)
        {
            var scriptGraph = objChart.ScriptarGrafico(GraficosTipos.ApexCharts, objChart, preRenderScript);
            // Needs oPage and its oRadAjaxManager to be set; the script is queued on that
            // manager's response scripts.
            oPage.oRadAjaxManager.ResponseScripts.Add(scriptGraph);
        }
    }
