using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

namespace SyvaVia.Tests
{
    /// <summary>Página do teste F2: um cadastro do produto sobre GoPageBase, com o formulário e o RadAjaxManager.</summary>
    public class PaginaCadastro : GoPageBase, System.Web.SessionState.IRequiresSessionState
    {
        protected override void OnInit(EventArgs e)
        {
            var head = new HtmlHead();
            Controls.Add(head);
            var form = new HtmlForm { ID = "form1" };
            Controls.Add(form);
            form.Controls.Add(new RadAjaxManager { ID = "RadAjaxManager1" });
            base.OnInit(e);
        }
    }
}
