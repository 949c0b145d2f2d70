/*
 * Wraps the Telerik calendar with a skin, a required flag in ViewState and an optional popup mode.
 * At Init, ConfiguraObj applies the ctgEnabled/ctgReq classes through ControlUtility.Obrigatorio,
 * adds the RadCalendarGo class, sets a default tooltip and applies the popup and one-month
 * options; Load reapplies the classes. In popup mode the calendar is hidden and narrowed to 25
 * pixels, and RenderChildren writes a picker div with an embedded image that is tied to the
 * calendar by its client id. DayRender flags selected days while the control is disabled.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ControlesTelmerix.Properties;
using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;

namespace ControlesTelmerix {
    [ToolboxData("<{0}:RadCalendarGo ID='RadCalendarGo' runat=server></{0}:RadCalendarGo>"),
     AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
     AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class RadCalendarGo : RadCalendar {

        private string _NomeColuna = string.Empty;
        private bool _Readonly_Edicao;
        /// <summary>
        /// These options are read at Init, at Load and during render; as plain fields they are not
        /// kept across postbacks.
        /// </summary>
        private bool _ShowPopupButton;
        private bool _OneMonthOnly;

        [Browsable(false)]
        public bool _Obrigatorio
        {
            // The constructor writes false first, so this cast finds a value even before
            // Obrigatorio is assigned.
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

        [Bindable(true),
        Category("Behavior"),
        DefaultValue(""),
        Description("Exibe apenas do popup para o calendário"),
        Localizable(true)]
        public bool ShowPopupButton
        {
            get
            {
                return _ShowPopupButton;
            }
            set
            {
                _ShowPopupButton = value;
            }
        }

        [Bindable(true),
        Category("Behavior"),
        DefaultValue(""),
        Description("Não exibe botões para acessar outros meses no calendário"),
        Localizable(true)]
        public bool OneMonthOnly
        {
            get
            {
                return _OneMonthOnly;
            }
            set
            {
                _OneMonthOnly = value;
            }
        }



        //**********************************************************************
        //Constructor
        public RadCalendarGo() : base()
        {
            _Obrigatorio = false;
            Init += new EventHandler(RadCalendarGo_Init);
            Load += new EventHandler(RadCalendarGo_Load);
            DayRender += RadCalendarGo_DayRender;

            Skin = ConfigurationManager.AppSettings["SkinCalendar"] ?? "Material";
            RenderMode = RenderMode.Classic;

            if (_ShowPopupButton)
            {
                this.Width = Unit.Pixel(25);
            }

            if (_OneMonthOnly)
            {
                ShowFastNavigationButtons = false;
                ShowNavigationButtons = false;
                ShowOtherMonthsDays = false;
                EnableMonthYearFastNavigation = false;
            }
        }

        private void RadCalendarGo_Load(object sender, EventArgs e)
        {
            ControlUtility.Obrigatorio(this, Obrigatorio);

            // The Contains check keeps the class from being appended twice, since ConfiguraObj
            // also adds it at Init.
            if (!CssClass.Contains("RadCalendarGo")) CssClass = CssClass + " RadCalendarGo";
            // Popup mode hides the calendar with an inline display:none; RenderChildren writes the
            // picker div that stands in for it.
            if (_ShowPopupButton) Style[HtmlTextWriterStyle.Display] = "none";
        }

        private void RadCalendarGo_Init(object sender, EventArgs e)
        {
            ConfiguraObj();
        }

        protected void RadCalendarGo_DayRender(object sender, DayRenderEventArgs e)
        {
            // When the calendar is disabled, each day in SelectedDates gets the attribute
            // rcSelectedGo="True" (bool.TrueString) as a hook for styles or script to mark it; an
            // enabled calendar gets nothing extra.
            if (!Enabled && SelectedDates.Contains(new RadDate(e.Day.Date)))
            {
                e.Cell.Attributes["rcSelectedGo"] = bool.TrueString;
            }
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // The calendar's own children are written first, so the picker div follows them.
            base.RenderChildren(writer);

            if (_ShowPopupButton)
            {
                writer.Indent++;

                // Build starting tag - Start
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadCalendarGo RadCalendarPicker");

                // The embedded datePicker image is saved to memory and Base64-encoded on every
                // render to build a data URI for the background, so no separate image file is
                // served.
                var base64String = string.Empty;
                using (var ms = new MemoryStream())
                {
                    Resources.datePicker.Save(ms, Resources.datePicker.RawFormat);
                    base64String = Convert.ToBase64String(ms.ToArray());
                }

                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, "\"data:image/png;base64," + base64String + "\"");
                writer.AddStyleAttribute("background-position", "center");
                writer.AddStyleAttribute("background-repeat", "no-repeat");
                writer.AddAttribute("data-ripple", "true");

                // The picker gets the id ClientID_Picker and a radcalendarpicker attribute holding
                // the calendar's ClientID, which ties the div to its calendar for client-side
                // code; name carries the control's UniqueID.
                writer.AddAttribute("id", ClientID + "_Picker");
                writer.AddAttribute("name", this.UniqueID);
                writer.AddAttribute("radcalendarpicker", ClientID);

                writer.RenderBeginTag(HtmlTextWriterTag.Div);

                writer.RenderEndTag();

                writer.WriteLine();
                writer.Indent--;
            }
        }

        protected void ConfiguraObj()
        {
            ControlUtility.Obrigatorio(this, Obrigatorio);

            if (!CssClass.Contains("RadCalendarGo")) CssClass = CssClass + " RadCalendarGo";
            if (_ShowPopupButton) Style[HtmlTextWriterStyle.Display] = "none";
            if (string.IsNullOrEmpty(this.ToolTip)) this.ToolTip = "Visualizar calendário para selecionar os dias";

            if (_ShowPopupButton)
            {
                this.Width = Unit.Pixel(25);
            }

            // Runs at Init, when values from markup are already in place. With OneMonthOnly, the
            // navigation and fast month/year buttons and the days of adjacent months are turned
            // off.
            if (_OneMonthOnly)
            {
                ShowFastNavigationButtons = false;
                ShowNavigationButtons = false;
                ShowOtherMonthsDays = false;
                EnableMonthYearFastNavigation = false;
            }
        }
    }
}
