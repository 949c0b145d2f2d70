/*
 * Renders a date-range picker as an outer span that holds two hidden inputs, one for the start
 * date and one for the end date, plus a span showing an embedded calendar image. On postback it
 * reads both values back. Dates travel as "dd/MM/yyyy" strings and are kept in view state, so they
 * survive between requests. LoadPostData compares the posted values with the stored ones and
 * reports whether either changed. The page then raises DateRangeChanged through
 * RaisePostDataChangedEvent, or through RaisePostBackEvent when AutoPostBack is on.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security.AntiXss;

using ControlesTelmerix.Properties;
using Telerik.Web.UI;
using System.IO;
using System.Globalization;

namespace ControlesTelmerix
{
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    public class RadDateRangePickerGo : Control, IPostBackDataHandler, IPostBackEventHandler
    {
        /// <summary>
        /// Start date kept in view state. The "as DateTime?" cast returns null for a missing key,
        /// and LoadPostData stores null when the posted field holds no valid date.
        /// </summary>
        public DateTime? DataInicial
        {
            get
            {
                return ViewState["DataInicial"] as DateTime?;
            }
            set
            {
                ViewState["DataInicial"] = value;
            }
        }

        public DateTime? DataFinal
        {
            get
            {
                return ViewState["DataFinal"] as DateTime?;
            }
            set
            {
                ViewState["DataFinal"] = value;
            }
        }
        
        /// <summary>
        /// CssClass is an auto-property, not a view-state entry, so it only has a value on requests
        /// where markup or code sets it. RenderControl writes it onto the outer span.
        /// </summary>
        public string CssClass
        {
            get;
            set;
        }

        public event EventHandler DateRangeChanged;

        /// <summary>
        /// The getter treats a missing view-state entry as false, which matches the declared
        /// default.
        /// </summary>
        [DefaultValue(false)]

        public virtual bool AutoPostBack
        {
            get
            {
                object autoPostBack = ViewState["AutoPostBack"];
                return autoPostBack != null && (bool)autoPostBack;
            }
            set
            {
                ViewState["AutoPostBack"] = value;
            }
        }

        /// <summary>
        /// Emits the inner markup in a fixed order: start input, end input, then the icon span. The
        /// start input takes the control's own ClientID and UniqueID, so the page can route posted
        /// data under that name to LoadPostData. The end input uses the same names with
        /// "_DataFinal" appended, which LoadPostData reads back.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            base.RenderChildren(writer);

            // Campo Datainicial
            writer.Indent++;
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID ?? string.Empty);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID ?? string.Empty);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            // A null date writes a null value attribute. The format must match the one
            // LoadPostData parses, or a round-tripped value would fail to parse and clear the
            // date.
            writer.AddAttribute(HtmlTextWriterAttribute.Value, DataInicial?.ToString("dd/MM/yyyy"));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.WriteLine();

            // AddAttribute only applies to the next tag rendered. The onchange built here
            // therefore lands on the end-date input below, not on the start input, which is
            // already closed.
            if (this.AutoPostBack)
            {
                PostBackOptions postBackOptions = new PostBackOptions(this, string.Empty);
                if (this.Page.Form != null)
                {
                    postBackOptions.AutoPostBack = true;
                }
                // Passing true registers the reference for event validation; the generated script
                // posts back with this control as target, which makes the page call
                // RaisePostBackEvent.
                string postBackSelectEventReference = this.Page.ClientScript.GetPostBackEventReference(postBackOptions, true);
                writer.AddAttribute("onchange", postBackSelectEventReference);
            }

            // Campo Datafinal
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_DataFinal");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID + "_DataFinal");
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, DataFinal?.ToString("dd/MM/yyyy"));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.WriteLine();


            // The icon span gets this class plus inline styles: a centred, non-repeating
            // background image with 8px horizontal padding.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadDateRangePickerGo");

            string valor = string.Empty;
            //Convertendo a imagem de embbeded p/ Base 64. Evita problema de performance com thread lock / mutex
            using (MemoryStream ms = new MemoryStream())
            {
                // The resource image is re-encoded in its raw format on every render and turned
                // into Base64 for an inline data URI, so the browser needs no separate request for
                // the icon.
                Resources.datePicker.Save(ms, Resources.datePicker.RawFormat);
                valor = Convert.ToBase64String(ms.ToArray());
            }

            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, "\"data:image/png;base64," + valor + "\"");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0 8px");
            writer.AddStyleAttribute("background-position", "center");
            writer.AddStyleAttribute("background-repeat", "no-repeat");
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.RenderEndTag();
            writer.WriteLine();
            writer.Indent--;
        }

        /// <summary>
        /// Replaces the default rendering. Nothing is written when Visible is false. Otherwise an
        /// outer span carrying CssClass, the UniqueID as name, and data-ripple and daterangepicker
        /// attributes wraps the output of RenderChildren.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            if (!this.Visible)
                return;
            writer.WriteBeginTag("span");
            writer.Write(" class=\"" + this.CssClass + "\"" + " name=\"" + UniqueID + "\"" + " data-ripple=\"true\"" + " daterangepicker");
            writer.Write(HtmlTextWriter.TagRightChar);
            this.RenderChildren(writer);
            writer.WriteEndTag("span");
            writer.WriteLine();
        }



        /// <summary>
        /// Returns true when either date differs from its stored value. A posted date equal to the
        /// stored one adds nothing. An empty, missing or unparsable field clears the stored date
        /// and counts as a change only if a date was stored before. Both dates are updated even
        /// when result is already true, because the assignments follow the || checks.
        /// </summary>
        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string postedValueDtIni = postCollection[this.UniqueID];
            string postedValueDtFim = postCollection[this.UniqueID + "_DataFinal"];
            bool result = false;

            // Parsed with the same "dd/MM/yyyy" format used when rendering, so the day always
            // comes first whatever the server culture.
            if (DateTime.TryParseExact(postedValueDtIni, "dd/MM/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime novaDtIni))
            {
                result = DataInicial == null || DataInicial != novaDtIni;
                DataInicial = novaDtIni;
            }
            else
            {
                result = DataInicial != null;
                DataInicial = null;
            }
            if (DateTime.TryParseExact(postedValueDtFim, "dd/MM/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime novaDtFim))
            {
                result = result || (DataFinal == null || DataFinal != novaDtFim);
                DataFinal = novaDtFim;
            }
            else
            {
                result = result || (DataFinal != null);
                DataFinal = null;
            }

            return result;
        }

        /// <summary>
        /// With AutoPostBack on, the change is raised through RaisePostBackEvent instead, so this
        /// path skips it.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            if (!AutoPostBack)
                OnDateRangeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Called when this control is the postback target, as set up by the onchange script in
        /// RenderChildren. The argument is ignored.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            OnDateRangeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises DateRangeChanged with EventArgs.Empty, whatever argument is passed in. Derived
        /// classes can override this to add work around the handlers.
        /// </summary>
        protected virtual void OnDateRangeChanged(EventArgs eventArgs)
        {
            if (DateRangeChanged != null)
                DateRangeChanged(this, EventArgs.Empty);
        }

    }

}
