// Replacement for Telerik's RadMessageBox: a modal window (RadMessageBoxForm) with the caption, the text,
// the icon kind and the buttons asked for (captions from the current RadMessageLocalizationProvider); Show returns the DialogResult of the button pressed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

    public partial class RadMessageBox
    {
        public static DialogResult Show(string text)
        {
            return Show(null, text, string.Empty, MessageBoxButtons.OK, RadMessageIcon.None);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(null, text, caption, MessageBoxButtons.OK, RadMessageIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(null, text, caption, buttons, RadMessageIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon, MessageBoxDefaultButton defaultButton)
        {
            // The default button is ignored here, so the first button stays the accept button;
            // Telerik's RadMessageBox makes the given one the default.
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            using (RadMessageBoxForm form = new RadMessageBoxForm(text, caption, buttons, icon))
            {
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }
    }

    /// <summary>The window RadMessageBox shows.</summary>
    public partial class RadMessageBoxForm : Form
    {
        /// <summary>
        /// The icon is accepted but never shown, unlike Telerik's box, which draws it.
        /// </summary>
        public RadMessageBoxForm(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            MessageText = text ?? string.Empty;
            Text = caption ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 150);

            Label label = new Label { Name = "lblMessage", Text = MessageText, Location = new Point(12, 12), Size = new Size(396, 90) };
            Controls.Add(label);

            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40 };
            Controls.Add(panel);
            DialogResult[] results;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: results = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case MessageBoxButtons.YesNo: results = new[] { DialogResult.Yes, DialogResult.No }; break;
                case MessageBoxButtons.YesNoCancel: results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
                case MessageBoxButtons.RetryCancel: results = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
                case MessageBoxButtons.AbortRetryIgnore: results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
                default: results = new[] { DialogResult.OK }; break;
            }
            for (int i = results.Length - 1; i >= 0; i--)
            {
                Button button = new Button { Name = "btn" + results[i], Text = ButtonText(results[i].ToString()), DialogResult = results[i] };
                panel.Controls.Add(button);
                if (i == 0) AcceptButton = button;
            }
        }

        public string MessageText { get; private set; }

        /// <summary>Button captions come from the program's RadMessageLocalizationProvider.</summary>
        private static string ButtonText(string id)
        {
            return Telerik.WinControls.Localization.LocalizationProvider<RadMessageLocalizationProvider>.CurrentProvider.GetLocalizedString(id);
        }
    }
}
