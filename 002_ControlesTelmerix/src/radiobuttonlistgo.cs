/*
 * Adds three properties to the standard RadioButtonList: a data column name, a read-only-on-edit
 * flag and a default value, which is described as the default for insertion. The class only stores
 * them; no code here reads them or selects the default.
 */
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace ControlesTelmerix {
    [ToolboxData("<{0}:RadioButtonListGo ID='RadioButtonListGo' runat=server></{0}:RadioButtonListGo>"),
     AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
     AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class RadioButtonListGo : System.Web.UI.WebControls.RadioButtonList {

        private string _NomeColuna = string.Empty;
        /// <summary>
        /// Kept in plain fields, not ViewState, so each request gets them again from markup, and a
        /// value assigned only in code does not survive a postback.
        /// </summary>
        private string _ValorPadrao = string.Empty;
        private bool _Readonly_Edicao;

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
        Description("Valor padrão para Inserção"),
        Localizable(true)]
        public string ValorPadrao
        {
            get
            {
                return _ValorPadrao;
            }
            set
            {
                _ValorPadrao = value;
            }
        }

    }
}
