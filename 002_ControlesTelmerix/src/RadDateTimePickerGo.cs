/*
 * Extends the Telerik date-time picker with a required flag kept in view state, two designer
 * properties held in fields, and fixed defaults. The defaults cover skin, width, minimum date,
 * input behaviour and the time popup. The constructor wires Init and Load handlers. Init applies
 * the configuration in ConfiguraObj. Load applies the required flag again, after view state has
 * been restored on postback, so the restored value is the one used.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Configuration;
using System.ComponentModel;

namespace ControlesTelmerix
{
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:RadDateTimePickerGo ID='RadDateTimePickerGo' runat=server></{0}:RadDateTimePickerGo>")]
    public class RadDateTimePickerGo : RadDateTimePicker
    {
        private bool _Readonly_Edicao;
        private string _NomeColuna = string.Empty;

        #region "Propriedades" 

        /// <summary>
        /// View-state entry behind Obrigatorio. The getter unboxes it directly, so the constructor
        /// seeds it with false before anything reads it.
        /// </summary>
        [Browsable(false)]
        public bool _Obrigatorio
        {
            get
            {
                return (bool)ViewState["Obrigatorio_Value"];
            }
            set
            {
                ViewState["Obrigatorio_Value"] = value;
            }
        }

        /// <summary>
        /// Setting the flag applies it to the control at once through ControlUtility.Obrigatorio,
        /// in addition to the calls made from ConfiguraObj and the Load handler.
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        [DefaultValue("false")]
        [Description("Valor Obrigatório.")]
        [Localizable(true)]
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

        /// <summary>
        /// Backed by a plain field rather than view state, so the value exists only on requests
        /// where markup or code sets it.
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        [DefaultValue("false")]
        [Description("Se o objeto deve estar em modo readonly na edição")]
        [Localizable(true)]
        public bool Readonly_Edicao
        {
            get
            {
                return _Readonly_Edicao;
            }
            set
            {
                _Readonly_Edicao = value;
            }
        }

        /// <summary>
        /// Plain field starting as an empty string rather than null; like Readonly_Edicao, it is
        /// not kept across postbacks by this class.
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        [DefaultValue("")]
        [Description("Nome da coluna da fonte de dados")]
        [Localizable(true)]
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
        #endregion

        #region Construtores

        public RadDateTimePickerGo()
        {
            _Obrigatorio = false;

            Init += new EventHandler(RadDateTimePickerGo_Init);
            Load += new EventHandler(RadDateTimePickerGo_Load);

            // Skin comes from the "SkinCalendar" app setting when present, otherwise "Material".
            Skin = ConfigurationManager.AppSettings["SkinCalendar"] != null ? ConfigurationManager.AppSettings["SkinCalendar"] : "Material";
            RenderMode = RenderMode.Classic;

            this.Width = Unit.Pixel(165);
        }
        #endregion Construtores

        #region Eventos da Classe
        private void RadDateTimePickerGo_Load(object sender, EventArgs e)
        {
            ControlUtility.Obrigatorio(this, Obrigatorio);
        }

        private void RadDateTimePickerGo_Init(object sender, EventArgs e)
        {
            ConfiguraObj();
        }
        #endregion Eventos da Classe

        #region Métodos

        protected void ConfiguraObj()
        {
            this.MinDate = new System.DateTime(1900, 1, 1); //Forçado para evitar estouro de campo no BD

            Width = Unit.Pixel(165);
            DateInput.SelectionOnFocus = SelectionOnFocus.SelectAll;
            DateInput.MaxLength = 16;
            ControlUtility.Obrigatorio(this, Obrigatorio);

            // Ajustando tamanhos de fonte
            DateInput.Font.Size = FontUnit.Parse("13px");
            // A tooltip given in markup is kept; the default text applies only when none is set.
            if (string.IsNullOrEmpty(this.ToolTip))
            {
                this.ToolTip = "Digite a data e o horário";
            }
            DatePopupButton.ToolTip = "Visualizar calendário";
            TimePopupButton.ToolTip = "Visualizar horário";
            // A tabindex of -1 takes both popup buttons out of the keyboard tab order, so tabbing
            // moves between inputs only.
            DatePopupButton.Attributes.Add("tabindex", "-1");
            TimePopupButton.Attributes.Add("tabindex", "-1");
            // The time list steps every 30 minutes, giving 48 entries per day laid out in 6
            // columns, which makes 8 rows.
            TimeView.Interval = new TimeSpan(0, 30, 0);
            TimeView.Columns = 6;

        }
        #endregion
    }
}
