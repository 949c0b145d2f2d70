// Replacement for Telerik UI for ASP.NET AJAX (Telerik.Web.UI): input controls over System.Web's TextBox.
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public partial class RadInputControl : TextBox
    {
        public RadInputControl()
        {
            HoveredStyle = new Style();
            InvalidStyle = new Style();
            EnabledStyle = new Style();
            FocusedStyle = new Style();
            EmptyMessageStyle = new Style();
            ReadOnlyStyle = new Style();
        }

        public string Skin { get; set; }
        public RenderMode RenderMode { get; set; }
        public string EmptyMessage { get; set; }
        public SelectionOnFocus SelectionOnFocus { get; set; }
        /// <summary>
        /// Of the state styles, only EnabledStyle and ReadOnlyStyle reach the markup, through
        /// data-rad-class. Telerik's input also switches styles on hover, on invalid input, on
        /// focus and while the empty message shows.
        /// </summary>
        public Style HoveredStyle { get; private set; }
        public Style InvalidStyle { get; private set; }
        public Style EnabledStyle { get; private set; }
        public Style FocusedStyle { get; private set; }
        public Style EmptyMessageStyle { get; private set; }
        public Style ReadOnlyStyle { get; private set; }

        /// <summary>Merges the state style classes into CssClass before rendering.</summary>
        protected virtual void SetStyleClasses()
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            SetStyleClasses();
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string estado = ReadOnly ? ReadOnlyStyle.CssClass : EnabledStyle.CssClass;
            string classe = ("riTextBox " + (string.IsNullOrEmpty(Skin) ? "" : "RadInput_" + Skin + " ") + (estado ?? "")).Trim();
            if (!string.IsNullOrEmpty(classe))
                writer.AddAttribute("data-rad-class", classe);
            if (!string.IsNullOrEmpty(EmptyMessage))
                writer.AddAttribute("placeholder", EmptyMessage);
            if (SelectionOnFocus == SelectionOnFocus.SelectAll)
                writer.AddAttribute("onfocus", "this.select();");
            base.AddAttributesToRender(writer);
        }
    }

    public partial class RadTextBox : RadInputControl
    {
    }

    public partial class RadDateInput : RadInputControl
    {
    }

    public partial class RadMaskedTextBox : RadInputControl
    {
        /// <summary>
        /// The mask is only written out as data-mask. Nothing here limits typing to the mask the
        /// way Telerik's box does.
        /// </summary>
        public string Mask { get; set; }
        public string PromptChar { get; set; } = "_";
        public string DisplayPromptChar { get; set; } = "_";

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(Mask))
                writer.AddAttribute("data-mask", Mask);
            base.AddAttributesToRender(writer);
        }
    }

    public partial class RadNumericTextBox : RadInputControl
    {
        public RadNumericTextBox()
        {
            NegativeStyle = new Style();
        }

        public Style NegativeStyle { get; private set; }

        public double? Value
        {
            get
            {
                double valor;
                if (double.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out valor))
                    return valor;
                return null;
            }
            set { Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty; }
        }
    }
}
