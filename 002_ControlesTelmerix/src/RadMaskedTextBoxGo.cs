/*
 * Extends the Telerik masked text box with a required flag kept in view state, a mask type chosen
 * from TipoMascara, and two designer properties held in fields. Init runs ConfiguraObj, which
 * turns the mask type into a digit mask and a width. The Load handler and the SetStyleClasses
 * override apply the required flag again at those later points in the page life cycle.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Web;
using System.ComponentModel;

namespace ControlesTelmerix
{
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:RadMaskedTextBoxGo ID='RadMaskedTextBoxGo' runat=server></{0}:RadMaskedTextBoxGo>")]
    public class RadMaskedTextBoxGo : RadMaskedTextBox
    {
        #region "Enums"
        /// <summary>
        /// String is 0, so it is the default for the backing field. ConfiguraObj maps each InteiroN
        /// value to a mask of N '#' characters.
        /// </summary>
        public enum TipoMascara
        {
            String = 0,
            Inteiro2,
            Inteiro3,
            Inteiro4,
            Inteiro5,
            Inteiro6,
            Inteiro7,
            Inteiro8,
            Inteiro9,
            Inteiro10,
            Inteiro11,
            Inteiro12,
            Inteiro13,
            Inteiro14
        }
        #endregion "Enums"

        #region "Propriedades"

        /// <summary>
        /// Tipo is read only by ConfiguraObj, which runs at Init. A value set after Init does not
        /// change the mask unless ConfiguraObj runs again.
        /// </summary>
        private TipoMascara _TipoMascara;
        private bool _Readonly_Edicao;
        private string _NomeColuna = string.Empty;

        /// <summary>
        /// View-state entry behind Obrigatorio. The getter unboxes it directly, so the constructor
        /// seeds it with false before any read.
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
        /// Setting the flag applies it to the control at once, in addition to the calls from
        /// ConfiguraObj, the Load handler and SetStyleClasses.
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

        [Bindable(true)]
        [Category("Behavior")]
        [DefaultValue(TipoMascara.String)]
        [Description("Tipo da Mascara.")]
        [Localizable(true)]
        public TipoMascara Tipo
        {
            get
            {
                return _TipoMascara;
            }
            set
            {
                _TipoMascara = value;
            }
        }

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

        public RadMaskedTextBoxGo()
        {
            _Obrigatorio = false;

            Init += new EventHandler(RadMaskedTextBoxGo_Init);
            Load += new EventHandler(RadMaskedTextBoxGo_Load);

            // The skin is fixed to "Material" here rather than read from an app setting.
            Skin = "Material";
            RenderMode = RenderMode.Classic;
        }
        #endregion Construtores

        #region Eventos da Classe
        private void RadMaskedTextBoxGo_Load(object sender, EventArgs e)
        {
            ControlUtility.Obrigatorio(this, Obrigatorio);
        }

        private void RadMaskedTextBoxGo_Init(object sender, EventArgs e)
        {
            ConfiguraObj();
        }
        #endregion Eventos da Classe

        #region Propriedades da Classe

        /// <summary>
        /// Runs the base style-class logic first, then calls ControlUtility.Obrigatorio with an
        /// extra true argument, so that call comes after the base classes are set.
        /// </summary>
        protected override void SetStyleClasses()
        {
            base.SetStyleClasses();
            ControlUtility.Obrigatorio(this, Obrigatorio, true);
        }

        #endregion

        #region Métodos

        protected void ConfiguraObj()
        {
            SelectionOnFocus = SelectionOnFocus.SelectAll;
            // Each case sets a mask of N '#' positions and clears both prompt characters. It also
            // widens the box with the digit count; for example, Inteiro4 gives "####" at 40px, and
            // Inteiro14 gives 14 positions at 120px. String matches no case and leaves Mask and
            // Width unchanged.
            switch (_TipoMascara)
            {
                case TipoMascara.Inteiro2:
                    Mask = "##";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(30);
                    break;
                case TipoMascara.Inteiro3:
                    Mask = "###";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(35);
                    break;
                case TipoMascara.Inteiro4:
                    Mask = "####";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(40);
                    break;
                case TipoMascara.Inteiro5:
                    Mask = "#####";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(47);
                    break;
                case TipoMascara.Inteiro6:
                    Mask = "######";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(55);
                    break;
                case TipoMascara.Inteiro7:
                    Mask = "#######";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(63);
                    break;
                case TipoMascara.Inteiro8:
                    Mask = "########";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(70);
                    break;
                case TipoMascara.Inteiro9:
                    Mask = "#########";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(78);
                    break;
                case TipoMascara.Inteiro10:
                    Mask = "##########";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(85);
                    break;
                case TipoMascara.Inteiro11:
                    Mask = "###########";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(95);
                    break;
                case TipoMascara.Inteiro12:
                    Mask = "############";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(105);
                    break;
                case TipoMascara.Inteiro13:
                    Mask = "#############";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(110);
                    break;
                case TipoMascara.Inteiro14:
                    Mask = "##############";
                    PromptChar = "";
                    DisplayPromptChar = "";
                    Width = Unit.Pixel(120);
                    break;
            }
            // The required flag and the 13px font are applied after the switch, for every mask
            // type including String.
            ControlUtility.Obrigatorio(this, Obrigatorio);
            Font.Size = FontUnit.Parse("13px");
        }
        #endregion
    }
}
