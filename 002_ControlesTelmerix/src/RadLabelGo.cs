/*
 * A standard ASP.NET label that carries two extra designer properties, Readonly_Edicao and
 * NomeColuna, which this class stores but does not use itself.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Web;
using System.ComponentModel;

namespace ControlesTelmerix
{
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:RadLabelGo ID='RadLabelGo' runat=server></{0}:RadLabelGo>")]
    public class RadLabelGo : Label
    {
        /// <summary>
        /// Backing fields, not view state, so the values exist only on requests where markup or
        /// code sets them. NomeColuna starts as an empty string rather than null.
        /// </summary>
        private bool _Readonly_Edicao;
        private string _NomeColuna = string.Empty;

        #region "Propriedades"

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

    }
}
