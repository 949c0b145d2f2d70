// Stand-in for the Stimulsoft report designer, with the members that
// GoRelatorio calls: StiDesignerControl shows the template it holds (name, data sources,
// variables, page texts) and raises StiOptions.Engine.GlobalEvents' LoadingReportInDesigner
// (toolbar "Abrir"), SavingReportInDesigner (toolbar "Salvar") and ClosingDesigner (when its form
// closes; a handler that sets Cancel keeps the form open).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Stimulsoft.Report.Design;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Base
{
    public static partial class StiLicense
    {
        /// <summary>
        /// Only stored here, while in Stimulsoft setting the key activates the licence.
        /// </summary>
        public static string Key { get; set; }
    }
}

namespace Stimulsoft.Report
{
    public partial class StiSavingObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Nothing reads Processed after the handlers run, for saving or loading, while
        /// Stimulsoft's designer skips its own dialog when a handler sets it.
        /// </summary>
        public bool Processed { get; set; }
    }

    public partial class StiLoadingObjectEventArgs : EventArgs
    {
        public bool Processed { get; set; }
    }

    public delegate void StiSavingObjectEventHandler(object sender, StiSavingObjectEventArgs e);

    public delegate void StiLoadingObjectEventHandler(object sender, StiLoadingObjectEventArgs e);

    public static partial class StiOptions
    {
        public static partial class Configuration
        {
            /// <summary>
            /// Stored but never read: the designer's captions are fixed whatever localization is
            /// set, where Stimulsoft loads the named localization file from this folder.
            /// </summary>
            public static string DirectoryLocalization { get; set; }

            public static string Localization { get; set; }
        }

        public static partial class Engine
        {
            public static partial class GlobalEvents
            {
                public static event StiSavingObjectEventHandler SavingReportInDesigner;

                public static event StiLoadingObjectEventHandler LoadingReportInDesigner;

                public static event CancelEventHandler ClosingDesigner;

                internal static void InvokeSavingReportInDesigner(object sender, StiSavingObjectEventArgs e)
                {
                    SavingReportInDesigner?.Invoke(sender, e);
                }

                internal static void InvokeLoadingReportInDesigner(object sender, StiLoadingObjectEventArgs e)
                {
                    LoadingReportInDesigner?.Invoke(sender, e);
                }

                internal static void InvokeClosingDesigner(object sender, CancelEventArgs e)
                {
                    ClosingDesigner?.Invoke(sender, e);
                }
            }
        }
    }
}

namespace Stimulsoft.Report.Design
{
    public partial class StiDesignerControl : UserControl
    {
        private readonly ToolStrip toolbar;
        private readonly TextBox conteudo;
        private StiReport report;
        private Form formulario;

        public StiDesignerControl()
        {
            toolbar = new ToolStrip { Name = "tsStandard", Dock = DockStyle.Top };
            var abrir = new ToolStripButton("Abrir") { Name = "btnAbrir" };
            abrir.Click += (s, e) => StiOptions.Engine.GlobalEvents.InvokeLoadingReportInDesigner(this, new StiLoadingObjectEventArgs());
            var salvar = new ToolStripButton("Salvar") { Name = "btnSalvar" };
            salvar.Click += (s, e) => StiOptions.Engine.GlobalEvents.InvokeSavingReportInDesigner(this, new StiSavingObjectEventArgs());
            toolbar.Items.Add(abrir);
            toolbar.Items.Add(salvar);
            conteudo = new TextBox { Name = "txtModelo", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            Controls.Add(conteudo);
            Controls.Add(toolbar);
        }

        public bool ShowToolbarStandard
        {
            get { return toolbar.Visible; }
            set { toolbar.Visible = value; }
        }

        public StiReport Report
        {
            get { return report; }
            set
            {
                report = value;
                Mostrar();
            }
        }

        private void Mostrar()
        {
            var sb = new StringBuilder();
            if (report != null)
            {
                sb.AppendLine("Relatório: " + report.ReportName);
                foreach (StiDataSource s in report.Dictionary.DataSources.Items)
                    sb.AppendLine("Fonte de dados: " + s.Name + " (" + string.Join(", ", s.Columns.Select(c => c.Name)) + ")");
                foreach (StiVariable v in report.Dictionary.Variables)
                    sb.AppendLine("Variável: " + v.Name + " = " + v.ValueObject);
                foreach (string t in report.PageTexts)
                    sb.AppendLine(t);
            }
            conteudo.Text = sb.ToString();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (formulario != null) formulario.FormClosing -= Formulario_FormClosing;
            formulario = FindForm();
            if (formulario != null) formulario.FormClosing += Formulario_FormClosing;
        }

        private void Formulario_FormClosing(object sender, FormClosingEventArgs e)
        {
            var args = new CancelEventArgs();
            StiOptions.Engine.GlobalEvents.InvokeClosingDesigner(this, args);
            e.Cancel = args.Cancel;
        }
    }
}
