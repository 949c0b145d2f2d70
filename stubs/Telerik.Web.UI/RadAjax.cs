// Replacement for Telerik UI for ASP.NET AJAX (Telerik.Web.UI): Ajax manager, loading panel, script and
// style managers and windows. Without client-side Ajax the page posts back normally; the response
// scripts are written as startup scripts and the windows as plain hidden dialogs.
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public partial class RadAjaxControl : WebControl
    {
        public RadAjaxControl() : base(HtmlTextWriterTag.Div)
        {
        }

        public List<string> ResponseScripts { get; } = new List<string>();

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (ResponseScripts.Count > 0 && Page != null)
                Page.ClientScript.RegisterStartupScript(GetType(), ClientID + "_scripts", string.Join(Environment.NewLine, ResponseScripts), true);
        }
    }

    public partial class RadAjaxManager : RadAjaxControl
    {
        public AjaxSettingsCollection AjaxSettings { get; } = new AjaxSettingsCollection();
        /// <summary>
        /// Only stored. Telerik's manager queues up to this many pending Ajax requests.
        /// </summary>
        public int RequestQueueSize { get; set; }

        /// <summary>True for a postback raised by the Ajax manager (__EVENTTARGET is this control).</summary>
        public bool IsAjaxRequest
        {
            get { return Page != null && Page.IsPostBack && Page.Request.Form["__EVENTTARGET"] == UniqueID; }
        }
    }

    public partial class RadAjaxManagerProxy : RadAjaxControl
    {
        public AjaxSettingsCollection AjaxSettings { get; } = new AjaxSettingsCollection();
    }

    public partial class RadAjaxLoadingPanel : Panel
    {
        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
    }

    public partial class AjaxSettingsCollection : List<AjaxSetting>
    {
        public void AddAjaxSetting(Control ajaxifiedControl, Control updatedControl, RadAjaxLoadingPanel loadingPanel)
        {
            AddAjaxSetting(ajaxifiedControl, updatedControl, loadingPanel, System.Web.UI.UpdatePanelRenderMode.Block);
        }

        /// <summary>
        /// loadingPanel and renderMode are ignored here. Telerik's manager shows that loading panel
        /// over the updated controls during the request, and uses the render mode for their
        /// wrapper.
        /// </summary>
        public void AddAjaxSetting(Control ajaxifiedControl, Control updatedControl, RadAjaxLoadingPanel loadingPanel, System.Web.UI.UpdatePanelRenderMode renderMode)
        {
            AjaxSetting setting = Find(s => s.AjaxControlID == ajaxifiedControl.ID);
            if (setting == null)
            {
                setting = new AjaxSetting { AjaxControlID = ajaxifiedControl.ID };
                Add(setting);
            }
            setting.UpdatedControls.Add(new AjaxUpdatedControl { ControlID = updatedControl.ID });
        }
    }

    public partial class AjaxSetting
    {
        public string AjaxControlID { get; set; }
        public List<AjaxUpdatedControl> UpdatedControls { get; } = new List<AjaxUpdatedControl>();
    }

    public partial class AjaxUpdatedControl
    {
        public string ControlID { get; set; }
    }

    public partial class RadScriptManager : ScriptManager
    {
    }

    public partial class RadStyleSheetManager : Control
    {
    }

    public partial class RadWindowManager : WebControl
    {
        public RadWindowManager() : base(HtmlTextWriterTag.Div) { }
        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
        public List<RadWindow> Windows { get; } = new List<RadWindow>();

        protected override void CreateChildControls()
        {
            foreach (RadWindow janela in Windows)
                Controls.Add(janela);
        }

        protected override void OnPreRender(EventArgs e)
        {
            EnsureChildControls();
            foreach (RadWindow janela in Windows)
                if (!Controls.Contains(janela))
                    Controls.Add(janela);
            base.OnPreRender(e);
        }
    }

    /// <summary>A dialog: an iframe of NavigateUrl inside a div, shown when VisibleOnPageLoad.</summary>
    public partial class RadWindow : WebControl
    {
        public RadWindow() : base(HtmlTextWriterTag.Div) { }
        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
        public string NavigateUrl { get; set; }
        public string Title { get; set; }
        public bool VisibleOnPageLoad { get; set; }
        /// <summary>
        /// Modal, DestroyOnClose and OnClientClose are only stored. Telerik's window greys out the
        /// page when modal and calls the OnClientClose handler when it closes; nothing here does
        /// either.
        /// </summary>
        public bool Modal { get; set; }
        public bool DestroyOnClose { get; set; }
        public string OnClientClose { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(Title))
                writer.AddAttribute(HtmlTextWriterAttribute.Title, Title);
            if (!VisibleOnPageLoad)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(NavigateUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(NavigateUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
                writer.RenderEndTag();
            }
            base.RenderContents(writer);
        }
    }
}
