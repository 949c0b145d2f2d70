// Replacement for Telerik UI for WinForms (Telerik.WinControls, Telerik.WinControls.UI): each Rad control
// derives from the nearest Windows Forms control and adds only the members and events the product code uses,
// so that the framework draws, lays out and binds them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum DisplayStyle { None, Text, Image, ImageAndText }
    public enum RadDropDownStyle { DropDown, DropDownList }

    /// <summary>The element tree root of a Rad control: only the layout values the designer sets.</summary>
    public partial class RootRadElement
    {
        /// <summary>
        /// These values are only stored. On a Telerik control they shape the control and set its
        /// size limits, but here they change nothing.
        /// </summary>
        public bool ApplyShapeToControl { get; set; }
        public Size MaxSize { get; set; }
        public Size MinSize { get; set; }
        public Padding Padding { get; set; }
    }

    /// <summary>A child element of a Rad control (RadWaitingBar.GetChildAt).</summary>
    public partial class RadElement
    {
    }
}

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On, Indeterminate }
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls;
    using Telerik.WinControls.Enumerations;

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public partial class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ToggleState toggleState) { ToggleState = toggleState; }
        public ToggleState ToggleState { get; private set; }
    }

    public partial class RadForm : Form, ISupportInitialize
    {
        private readonly RootRadElement rootElement = new RootRadElement();
        public RootRadElement RootElement { get { return rootElement; } }
        /// <summary>
        /// In each control of this file that has ThemeName, it is only stored. Telerik applies the
        /// named theme's look to the control.
        /// </summary>
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadButton : Button, ISupportInitialize
    {
        private readonly RootRadElement rootElement = new RootRadElement();
        public RootRadElement RootElement { get { return rootElement; } }
        private DisplayStyle displayStyle = DisplayStyle.ImageAndText;
        private string text = string.Empty;
        public string ThemeName { get; set; }

        /// <summary>Image only hides the caption; the caption stays readable through Text.</summary>
        public DisplayStyle DisplayStyle
        {
            get { return displayStyle; }
            set { displayStyle = value; base.Text = value == DisplayStyle.Image ? string.Empty : text; }
        }

        public override string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; base.Text = displayStyle == DisplayStyle.Image ? string.Empty : text; }
        }

        public ContentAlignment ImageAlignment { get { return ImageAlign; } set { ImageAlign = value; } }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadLabel : Label, ISupportInitialize
    {
        public RadLabel() { AutoSize = true; }
        public string ThemeName { get; set; }
        public ContentAlignment ImageAlignment { get { return ImageAlign; } set { ImageAlign = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadTextBoxBase : TextBox, ISupportInitialize
    {
        private readonly RootRadElement rootElement = new RootRadElement();
        public RootRadElement RootElement { get { return rootElement; } }
        public bool EnableGestures { get; set; }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadTextBox : RadTextBoxBase
    {
    }

    public enum MaskType { None, DateTime, Numeric, Standard, Regex, IP, EMail }

    /// <summary>Standard masks go to MaskedTextBox; Numeric and the others accept free text.</summary>
    public partial class RadMaskedEditBox : MaskedTextBox, ISupportInitialize
    {
        private MaskType maskType = MaskType.None;
        private string mask = string.Empty;
        public string ThemeName { get; set; }

        public MaskType MaskType
        {
            get { return maskType; }
            set { maskType = value; base.Mask = value == MaskType.Standard ? mask : string.Empty; }
        }

        public new string Mask
        {
            get { return mask; }
            set { mask = value ?? string.Empty; base.Mask = maskType == MaskType.Standard ? mask : string.Empty; }
        }

        public object Value
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadDateTimePicker : DateTimePicker, ISupportInitialize
    {
        public string ThemeName { get; set; }

        /// <summary>A value outside MinDate..MaxDate (the designers set new DateTime(0)) is taken as the nearest limit.</summary>
        public new DateTime Value
        {
            get { return base.Value; }
            set { base.Value = value < MinDate ? MinDate : value > MaxDate ? MaxDate : value; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadCheckBox : CheckBox, ISupportInitialize
    {
        public event StateChangedEventHandler ToggleStateChanged;
        public string ThemeName { get; set; }

        public ToggleState ToggleState
        {
            get { return CheckState == CheckState.Checked ? ToggleState.On : CheckState == CheckState.Indeterminate ? ToggleState.Indeterminate : ToggleState.Off; }
            set { CheckState = value == ToggleState.On ? CheckState.Checked : value == ToggleState.Indeterminate ? CheckState.Indeterminate : CheckState.Unchecked; }
        }

        public bool IsChecked { get { return Checked; } set { Checked = value; } }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            if (ToggleStateChanged != null) ToggleStateChanged(this, new StateChangedEventArgs(ToggleState));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadRadioButton : RadioButton, ISupportInitialize
    {
        public event StateChangedEventHandler ToggleStateChanged;
        public string ThemeName { get; set; }

        public ToggleState ToggleState
        {
            get { return Checked ? ToggleState.On : ToggleState.Off; }
            set { Checked = value == ToggleState.On; }
        }

        public bool IsChecked { get { return Checked; } set { Checked = value; } }

        public CheckState CheckState { get { return Checked ? CheckState.Checked : CheckState.Unchecked; } set { Checked = value == CheckState.Checked; } }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (ToggleStateChanged != null) ToggleStateChanged(this, new StateChangedEventArgs(ToggleState));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>An item of RadDropDownList: shows Text, carries Value.</summary>
    public partial class RadListDataItem
    {
        public RadListDataItem() { }
        public RadListDataItem(string text) { Text = text; }
        public RadListDataItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
        /// <summary>An item the designer marks Selected is the list's selection once the list is initialised.</summary>
        public bool Selected { get; set; }
        public bool TextWrap { get; set; }
        public override string ToString() { return Text; }
    }

    public partial class RadDropDownList : ComboBox, ISupportInitialize
    {
        public RadDropDownList() { base.DropDownStyle = ComboBoxStyle.DropDown; }
        public string ThemeName { get; set; }

        public new RadDropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown; }
            set { base.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        /// <summary>Items added by hand are RadListDataItems: their Value is the selected value.</summary>
        public new object SelectedValue
        {
            get
            {
                RadListDataItem item = SelectedItem as RadListDataItem;
                if (item != null) return item.Value;
                return DataSource != null ? base.SelectedValue : SelectedItem;
            }
            set
            {
                if (DataSource != null) { base.SelectedValue = value; return; }
                for (int i = 0; i < Items.Count; i++)
                {
                    RadListDataItem item = Items[i] as RadListDataItem;
                    if (item != null && Equals(item.Value, value)) { SelectedIndex = i; return; }
                }
                SelectedIndex = -1;
            }
        }

        public void BeginInit() { }

        public void EndInit()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                RadListDataItem item = Items[i] as RadListDataItem;
                if (item != null && item.Selected) { SelectedIndex = i; break; }
            }
        }
    }

    public partial class RadGroupBox : GroupBox, ISupportInitialize
    {
        private readonly RootRadElement rootElement = new RootRadElement();
        public RootRadElement RootElement { get { return rootElement; } }
        public string ThemeName { get; set; }
        public string HeaderText { get { return Text; } set { Text = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadPanel : Panel, ISupportInitialize
    {
        private readonly RootRadElement rootElement = new RootRadElement();
        public RootRadElement RootElement { get { return rootElement; } }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RadWaitingBarElement : RadElement
    {
        public Size WaitingIndicatorSize { get; set; }
    }

    /// <summary>Indeterminate progress: a marquee bar that runs between StartWaiting and StopWaiting.</summary>
    public partial class RadWaitingBar : ProgressBar, ISupportInitialize
    {
        private readonly RadWaitingBarElement element = new RadWaitingBarElement();
        public RadWaitingBar() { Style = ProgressBarStyle.Continuous; }
        public string ThemeName { get; set; }
        /// <summary>
        /// Only stored. Telerik draws the Text on the bar when this is set.
        /// </summary>
        public bool ShowText { get; set; }
        /// <summary>
        /// Kept on the element but never drawn. The marquee uses the ProgressBar's own block size
        /// instead.
        /// </summary>
        public Size WaitingIndicatorSize { get { return element.WaitingIndicatorSize; } set { element.WaitingIndicatorSize = value; } }
        /// <summary>
        /// The index is ignored, so every call returns the same RadWaitingBarElement. Telerik
        /// returns the child at that position.
        /// </summary>
        public RadElement GetChildAt(int index) { return element; }
        public void StartWaiting() { Style = ProgressBarStyle.Marquee; }
        public void StopWaiting() { Style = ProgressBarStyle.Continuous; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>Menu bar of a RadForm: a MenuStrip.</summary>
    public partial class RadMenu : MenuStrip, System.ComponentModel.ISupportInitialize
    {
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>An entry of RadMenu: a ToolStripMenuItem.</summary>
    public partial class RadMenuItem : ToolStripMenuItem
    {
        public RadMenuItem() { }
        public RadMenuItem(string text) : base(text) { }
    }
}
