/*
 * An ObjectDataSource that, when the select call fails, marks the error as handled and throws its
 * inner exception instead, so pages see the exception raised by the select method rather than the
 * exception that wraps it.
 */
using System;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ControlesTelmerix {
    [ToolboxData("<{0}:ObjectDataSourceGo ID='ObjectDataSourceGo' runat=server></{0}:ObjectDataSourceGo>"),
     AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
     AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class ObjectDataSourceGo : System.Web.UI.WebControls.ObjectDataSource {
       
        public ObjectDataSourceGo() : base(){
            this.Selected += new ObjectDataSourceStatusEventHandler(ObjectDataSourceGo_Selected);
        }

        protected void ObjectDataSourceGo_Selected(object sender, ObjectDataSourceStatusEventArgs e) {
            if (e.Exception != null) {
                e.ExceptionHandled = true;
                throw e.Exception.InnerException;
            }
        }


    }
}
