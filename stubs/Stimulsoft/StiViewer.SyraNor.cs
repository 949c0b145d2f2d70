// Stand-in for the Stimulsoft report viewer: Show and ShowDotMatrix
// open a plain window with the lines of the rendered report, titled StiOptions.Viewer.ViewerTitle.
using System.Drawing;
using System.Windows.Forms;

namespace Stimulsoft.Report
{
    public partial class StiReport
    {
        public void Show(bool modal)
        {
            AbrirVisualizador(modal, false);
        }

        /// <summary>The dot-matrix preview: the same lines in a fixed-pitch font.</summary>
        public void ShowDotMatrix(bool modal)
        {
            AbrirVisualizador(modal, true);
        }

        private void AbrirVisualizador(bool modal, bool matricial)
        {
            var form = new Form { Text = StiOptions.Viewer.ViewerTitle ?? ReportName, Width = 800, Height = 600 };
            if (matricial) form.ShowInTaskbar = StiOptions.Viewer.DotMatrix.ShowInTaskbar;
            var text = new TextBox
            {
                Name = "txtRelatorio",
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Font = matricial ? new Font(FontFamily.GenericMonospace, 10f) : new Font(FontFamily.GenericSansSerif, 10f),
                Lines = RenderedLines.ToArray()
            };
            form.Controls.Add(text);
            if (modal) form.ShowDialog();
            else form.Show();
        }
    }

    public static partial class StiOptions
    {
        public static partial class Viewer
        {
            public static string ViewerTitle { get; set; }

            public static partial class DotMatrix
            {
                public static bool AutoRefresh { get; set; }

                public static bool ShowInTaskbar { get; set; } = true;
            }
        }
    }
}
