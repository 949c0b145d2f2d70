/*
 * A Telerik menu preset with the Classic render mode and a skin read from the "SkinMenu" app
 * setting, falling back to "Material" when that setting is absent.
 */
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace ControlesTelmerix
{
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:RadMenuGo ID='RadMenuGo' runat=server></{0}:RadMenuGo>")]
    public class RadMenuGo : RadMenu
    {
        #region "Construtores"
        public RadMenuGo()
        {
            this.Skin = ConfigurationManager.AppSettings["SkinMenu"] != null ? ConfigurationManager.AppSettings["SkinMenu"] : "Material";
            this.RenderMode = RenderMode.Classic;
        }
        #endregion
    }
}
