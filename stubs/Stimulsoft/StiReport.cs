// Stand-in for Stimulsoft Reports.Net (report engine; plain stand-in, see shared/design.md §2).
// A report holds its template (.mrt: report name, data sources, variables, components), the
// registered data and the variables. Render lays them out as text lines; ExportDocument writes
// them as a simple PDF, an xlsx sheet or a JPEG image. Called members only; other parts add
// theirs in their own files (StiReport.<Part>.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;

namespace Stimulsoft.Report
{
    public enum StiExportFormat
    {
        None,
        Pdf,
        Excel2007,
        Image,
        ImageJpeg,
        Text,
        Csv
    }

    public partial class StiReport : IDisposable
    {
        public StiReport()
        {
            Dictionary = new StiDictionary(this);
            Pages = new StiPagesCollection { new StiPage { Name = "Page1" } };
            DataStore = new List<DataTable>();
            RenderedLines = new List<string>();
        }

        public string ReportName { get; set; } = "Report";
        public string ReportAlias { get; set; }
        public StiDictionary Dictionary { get; private set; }
        public StiPagesCollection Pages { get; private set; }
        public bool IsRendered { get; private set; }
        public bool IsCompiled { get; private set; }

        /// <summary>The data registered with RegData (tables in registration order).</summary>
        public List<DataTable> DataStore { get; private set; }

        /// <summary>The text lines produced by the last Render.</summary>
        public List<string> RenderedLines { get; private set; }

        #region Template

        public StiReport Load(byte[] template)
        {
            using (var ms = new MemoryStream(template))
                return Load(ms);
        }

        public StiReport Load(string path)
        {
            using (var fs = File.OpenRead(path))
                return Load(fs);
        }

        /// <summary>Reads the template XML: ReportName, Dictionary (DataSources, Variables) and the pages' components.</summary>
        public StiReport Load(Stream stream)
        {
            XDocument doc = XDocument.Load(stream);
            XElement raiz = doc.Root;
            ReportName = (string)raiz.Element("ReportName") ?? ReportName;
            ReportAlias = (string)raiz.Element("ReportAlias");
            XElement dicionario = raiz.Element("Dictionary");
            if (dicionario != null)
                Dictionary.Ler(dicionario);
            Pages.Clear();
            XElement paginas = raiz.Element("Pages");
            if (paginas != null)
            {
                foreach (XElement p in paginas.Elements())
                {
                    var pagina = new StiPage { Name = (string)p.Element("Name") ?? p.Name.LocalName };
                    LerComponentes(p, pagina.Components);
                    Pages.Add(pagina);
                }
            }
            if (Pages.Count == 0)
                Pages.Add(new StiPage { Name = "Page1" });
            IsRendered = false;
            return this;
        }

        private static void LerComponentes(XElement origem, StiComponentsCollection destino)
        {
            XElement componentes = origem.Element("Components");
            if (componentes == null)
                return;
            foreach (XElement c in componentes.Elements())
            {
                string tipo = (string)c.Attribute("type") ?? "Text";
                StiComponent componente;
                if (tipo == "RichText")
                    componente = new StiRichText { RtfText = (string)c.Element("Text") };
                else if (tipo == "Panel" || tipo == "DataBand" || tipo == "Container")
                    componente = new StiContainer();
                else
                    componente = new StiText { Text = (string)c.Element("Text") };
                componente.Name = (string)c.Element("Name") ?? c.Name.LocalName;
                if (componente is StiContainer container)
                    LerComponentes(c, container.Components);
                destino.Add(componente);
            }
        }

        #endregion

        #region Data

        public void RegData(DataSet dataSet)
        {
            RegData(dataSet, true);
        }

        public void RegData(DataSet dataSet, bool clearDataStore)
        {
            if (clearDataStore)
                DataStore.Clear();
            foreach (DataTable tabela in dataSet.Tables)
                RegData(tabela.TableName, tabela);
        }

        public void RegData(string name, DataTable table)
        {
            DataStore.RemoveAll(t => t.TableName == name);
            if (table.TableName != name)
            {
                table = table.Copy();
                table.TableName = name;
            }
            DataStore.Add(table);
        }

        public void RegData(string name, DataSet dataSet)
        {
            foreach (DataTable tabela in dataSet.Tables)
                RegData(tabela.TableName, tabela);
        }

        #endregion

        #region Engine

        /// <summary>No script to compile in the stand-in; the report is only marked compiled.</summary>
        public void Compile()
        {
            IsCompiled = true;
        }

        public void Render()
        {
            Render(false);
        }

        /// <summary>
        /// Lays out the report as text lines: the report name, each variable with its value, then
        /// for each data source bound by the template (every registered table when it binds none)
        /// its name, the column names and one line per row, and the text components.
        /// </summary>
        public void Render(bool showProgress)
        {
            var linhas = new List<string> { ReportAlias ?? ReportName, string.Empty };
            foreach (StiVariable v in Dictionary.Variables)
            {
                if (v.ValueObject != null && !(v.ValueObject is System.Drawing.Image))
                    linhas.Add(v.Name + ": " + Convert.ToString(v.ValueObject, CultureInfo.CurrentCulture));
            }
            foreach (StiComponent c in GetComponents())
            {
                if (c is StiText t && !string.IsNullOrEmpty(t.Text))
                    linhas.Add(t.Text);
            }

            IEnumerable<DataTable> tabelas = Dictionary.DataSources.Count == 0
                ? DataStore
                : Dictionary.DataSources.Select(ds => DataStore.FirstOrDefault(t => string.Equals(t.TableName, ds.NameInSource ?? ds.Name, StringComparison.OrdinalIgnoreCase))).Where(t => t != null);
            foreach (DataTable tabela in tabelas)
            {
                linhas.Add(string.Empty);
                linhas.Add(tabela.TableName);
                linhas.Add(string.Join(" | ", tabela.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow r in tabela.Rows)
                    linhas.Add(string.Join(" | ", r.ItemArray.Select(i => Convert.ToString(i, CultureInfo.CurrentCulture))));
            }
            RenderedLines = linhas;
            IsRendered = true;
        }

        public StiComponentsCollection GetComponents()
        {
            var todos = new StiComponentsCollection();
            foreach (StiPage p in Pages)
                Coletar(p.Components, todos);
            return todos;
        }

        private static void Coletar(StiComponentsCollection origem, StiComponentsCollection destino)
        {
            foreach (StiComponent c in origem)
            {
                destino.Add(c);
                if (c is StiContainer container)
                    Coletar(container.Components, destino);
            }
        }

        public StiComponent GetComponentByName(string name)
        {
            return GetComponents().FirstOrDefault(c => c.Name == name);
        }

        #endregion

        #region Export

        public void ExportDocument(StiExportFormat format, string file)
        {
            ExportDocument(format, file, null);
        }

        public void ExportDocument(StiExportFormat format, string file, StiExportSettings settings)
        {
            using (var fs = File.Create(file))
                ExportDocument(format, fs, settings);
        }

        public void ExportDocument(StiExportFormat format, Stream stream)
        {
            ExportDocument(format, stream, null);
        }

        public void ExportDocument(StiExportFormat format, Stream stream, StiExportSettings settings)
        {
            if (!IsRendered)
                Render(false);
            switch (format)
            {
                case StiExportFormat.Pdf:
                    StiPdfWriter.Write(RenderedLines, stream, settings as StiPdfExportSettings);
                    break;
                case StiExportFormat.Excel2007:
                    StiXlsxWriter.Write(RenderedLines, stream);
                    break;
                case StiExportFormat.Image:
                case StiExportFormat.ImageJpeg:
                    StiImageWriter.Write(RenderedLines, stream, settings as StiImageExportSettings);
                    break;
                default:
                    var w = new StreamWriter(stream);
                    foreach (string l in RenderedLines)
                        w.WriteLine(l);
                    w.Flush();
                    break;
            }
        }

        /// <summary>The rendered document (its text lines, UTF-8).</summary>
        public byte[] SaveDocumentToByteArray()
        {
            if (!IsRendered)
                Render(false);
            return System.Text.Encoding.UTF8.GetBytes(string.Join("\n", RenderedLines));
        }

        #endregion

        public void Dispose()
        {
        }
    }

    public partial class StiPagesCollection : List<StiPage>
    {
    }

    public enum StiReportCacheThreadMode
    {
        None,
        Auto,
        On
    }

    /// <summary>Global options: only the ones the product sets.</summary>
    public static partial class StiOptions
    {
        public static partial class Engine
        {
            public static partial class ReportCache
            {
                public static StiReportCacheThreadMode ThreadMode { get; set; } = StiReportCacheThreadMode.Auto;
            }
        }

        public static partial class Localization
        {
            /// <summary>The loaded localization (key = value pairs from the XML's elements).</summary>
            public static Dictionary<string, string> Texts { get; } = new Dictionary<string, string>();

            public static void Load(Stream stream)
            {
                XDocument doc = XDocument.Load(stream);
                foreach (XElement e in doc.Descendants().Where(x => !x.HasElements))
                    Texts[e.Parent == null ? e.Name.LocalName : e.Parent.Name.LocalName + "." + e.Name.LocalName] = e.Value;
            }
        }
    }
}

namespace Stimulsoft.Base
{
    public static partial class StiLicense
    {
        public static string Key { get; set; }
    }
}

namespace Stimulsoft.Base.Drawing
{
    public enum StiPenStyle { Solid, Dash, Dot, None }
}

namespace Stimulsoft.Base.Localization
{
    public static partial class StiLocalization
    {
        public static string Get(string category, string key)
        {
            string valor;
            return Stimulsoft.Report.StiOptions.Localization.Texts.TryGetValue(category + "." + key, out valor) ? valor : key;
        }
    }
}

namespace Stimulsoft.Report.Units
{
    public enum StiReportUnitType { Centimeters, HundredthsOfInch, Inches, Millimeters }
}

namespace Stimulsoft.Report.Engine
{
    public enum StiRenderState { None, Rendering, Rendered }
}

namespace Stimulsoft.Report.Events
{
    public delegate void StiExportEventHandler(object sender, System.EventArgs e);
}

namespace Stimulsoft.Report.Dialogs
{
    public partial class StiForm : Stimulsoft.Report.Components.StiContainer
    {
    }
}

namespace Stimulsoft.Report.BarCodes
{
    public partial class StiBarCode : Stimulsoft.Report.Components.StiComponent
    {
        public string Code { get; set; }
    }
}
