/*
 * Extends the standard image button with two data-column name properties and a switch that stops
 * the click from posting back. The column names are only stored here. The switch takes effect in
 * OnInit, which appends a client-side "return false;" to the click script, so the browser runs any
 * given script but does not submit the form.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ControlesTelmerix {
    [ToolboxData("<{0}:ImageButtonGo ID='ImageGo' runat=server></{0}:ImageButtonGo>"),
     AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
     AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class ImageButtonGo : System.Web.UI.WebControls.ImageButton  {
       
        /// <summary>
        /// Held in plain fields rather than ViewState, so these values last only for the current
        /// request and must come from markup or be set again in code each time.
        /// </summary>
        private string _NomeColunaImageUrl = string.Empty;
        private string _NomeColunaTooltip = string.Empty;
        private bool _ImpedirPostBack;

        [Bindable(true), 
        Category("Behavior"),
        DefaultValue(""),
        Description("Nome da coluna da fonte de dados para ImageUrl"), 
        Localizable(true)]
        public string NomeColunaImageUrl
        {
            get
            {
                return _NomeColunaImageUrl;
            }
            set
            {
                _NomeColunaImageUrl= value;
            }
        }

        [Bindable(true), 
        Category("Behavior"),
        DefaultValue(""),
        Description("Nome da coluna da fonte de dados para Tooltip"), 
        Localizable(true)]
        public string NomeColunaTooltip
        {
            get
            {
                return _NomeColunaTooltip;
            }
            set
            {
                _NomeColunaTooltip= value;
            }
        }

        [Bindable(true), 
        Category("Behavior"),
        DefaultValue(""),
        Description("Nome da coluna da fonte de dados para Tooltip"), 
        Localizable(true)]
        public bool ImpedirPostBack
        {
            get
            {
                return _ImpedirPostBack;
            }
            set
            {
                _ImpedirPostBack = value;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Properties from markup are already set when OnInit runs, but setting ImpedirPostBack
            // from code after Init has no effect. Example: OnClientClick "abrir()" becomes
            // "abrir();return false;", and an empty one becomes "return false;".
            if (_ImpedirPostBack)
            {
                if (!string.IsNullOrWhiteSpace(OnClientClick) && !OnClientClick.EndsWith(";"))
                    OnClientClick = OnClientClick + ";";

                OnClientClick = OnClientClick + "return false;";
            }
        }
    }
}
