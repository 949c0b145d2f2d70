/*
 * Wraps the Telerik date picker with fixed defaults and a required flag kept in ViewState. The
 * constructor seeds the flag and picks the skin. At Init, ConfiguraObj fixes the width, minimum
 * date, input length and tooltips, and applies the CSS classes through ControlUtility.Obrigatorio,
 * which strips ctgEnabled and ctgReq and then adds ctgEnabled back, plus ctgReq when required.
 * Load applies them again with the flag as restored from ViewState, and the Obrigatorio setter
 * applies them at once whenever it changes.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Security.Permissions;
using System.Web;
using Telerik.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace ControlesTelmerix {

    [ToolboxData("<{0}:RadDatePickerGo ID='RadDatePickerGo' runat=server></{0}:RadDatePickerGo>"),
     AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
     AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class RadDatePickerGo : RadDatePicker {

        private string _NomeColuna = string.Empty;
        private bool _Readonly_Edicao;

        [Browsable(false)]
        public bool _Obrigatorio
        {
            // The cast needs a stored value; the constructor writes false so reading before any
            // assignment does not fail.
            get { return (bool)ViewState["Obrigatorio_Value"]; }
            set { ViewState["Obrigatorio_Value"] = value; }
        }

        [Bindable(true),
        Category("Behavior"),
        DefaultValue("false"),
        Description("Valor Obrigatório."),
        Localizable(true)]
        public bool Obrigatorio
        {
            get
            {
                return _Obrigatorio;
            }
            set
            {
                _Obrigatorio = value;
                ControlUtility.Obrigatorio(this, value);
            }
        }

        [Bindable(true),
        Category("Behavior"),
        DefaultValue("false"),
        Description("Se o objeto deve estar em modo readonly na edição"),
        Localizable(true)]
        public bool Readonly_Edicao
        {
            get { return _Readonly_Edicao; }
            set { _Readonly_Edicao = value; }
        }

        [Bindable(true),
        Category("Behavior"),
        DefaultValue(""),
        Description("Nome da coluna da fonte de dados"),
        Localizable(true)]
        public string NomeColuna
        {
            get
            {
                return _NomeColuna;
            }
            set
            {
                _NomeColuna = value;
            }
        }

        //**********************************************************************
        //Constructor
        public RadDatePickerGo() : base()
        {
            _Obrigatorio = false;
            Init += new EventHandler(RadDatePickerGo_Init);
            Load += new EventHandler(RadDatePickerGo_Load);

            // The skin comes from the SkinCalendar app setting and falls back to Material when the
            // key is absent.
            Skin = ConfigurationManager.AppSettings["SkinCalendar"] ?? "Material";
            RenderMode = RenderMode.Classic;
            this.Width = Unit.Pixel(105);
        }

        private void RadDatePickerGo_Load(object sender, EventArgs e)
        {
            ControlUtility.Obrigatorio(this, Obrigatorio);
        }

        private void RadDatePickerGo_Init(object sender, EventArgs e)
        {
            ConfiguraObj();
        }

        protected void ConfiguraObj()
        {
            // Runs at Init, after markup values are applied, so any MinDate or Width given in
            // markup is replaced here.
            MinDate = new DateTime(1900, 1, 1);
            this.Width = Unit.Pixel(105);

            // The whole text is selected on focus so typing replaces the current date, and the
            // typed input is capped at ten characters.
            this.DateInput.SelectionOnFocus = SelectionOnFocus.SelectAll;
            this.DateInput.MaxLength = 10;

            ControlUtility.Obrigatorio(this, Obrigatorio);

            this.DateInput.Font.Size = FontUnit.Parse("13px");
            if (string.IsNullOrEmpty(this.ToolTip)) this.ToolTip = "Digite a data";
            this.DatePopupButton.ToolTip = "Visualizar calendário";
            // A tabindex of -1 keeps the calendar button out of the keyboard tab order, so Tab
            // moves from the date input straight to the next field.
            this.DatePopupButton.Attributes.Add("tabindex", "-1");
        }
    }
}
