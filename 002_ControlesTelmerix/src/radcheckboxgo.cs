/*
 * Adds two properties to the standard CheckBox, a data column name and a read-only-on-edit flag,
 * with no behaviour of its own; neither value is read in this class.
 */
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace ControlesTelmerix {
    [ToolboxData("<{0}:RadCheckboxGo ID='RadCheckboxGo' runat=server></{0}:RadCheckboxGo>"),
     AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
     AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class RadCheckboxGo : System.Web.UI.WebControls.CheckBox {

        /// <summary>
        /// Plain fields, not ViewState: both values are rebuilt from markup on each request, and a
        /// value set only in code is lost on postback.
        /// </summary>
        private string _NomeColuna = string.Empty;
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

    }
}
