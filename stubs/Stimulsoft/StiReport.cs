// Stand-in for Stimulsoft Reports.Net (report engine; plain stand-in).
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

    /// <summary>
    /// The engine part of the stand-in report (StiReport.SyraNor.cs holds the template, RegData and
    /// Render): pages and components of the template, export of the rendered lines, compile.
    /// </summary>
    public partial class StiReport
    {
        private StiPagesCollection pages;

        /// <summary>The pages of the template read by Load(Stream)/Load(string), with their components.</summary>
        public StiPagesCollection Pages
        {
            get
            {
                if (pages == null)
                    pages = new StiPagesCollection { new StiPage { Name = "Page1" } };
                return pages;
            }
        }

        /// <summary>True once Render has laid out lines.</summary>
        public bool IsRendered
        {
            get { return RenderedLines != null && RenderedLines.Count > 0; }
        }

        #region Template

        public void Load(string path)
        {
            Load(File.ReadAllBytes(path));
            LerPaginas(XDocument.Load(path).Root);
        }

        public void Load(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                byte[] bytes = ms.ToArray();
                Load(bytes);
                LerPaginas(XDocument.Load(new MemoryStream(bytes)).Root);
            }
        }

        /// <summary>Reads the pages' components (Name, type="Text|RichText|Panel|DataBand", Text).</summary>
        private void LerPaginas(XElement raiz)
        {
            pages = new StiPagesCollection();
            XElement paginas = raiz.Element("Pages");
            if (paginas != null)
            {
                foreach (XElement p in paginas.Elements())
                {
                    var pagina = new StiPage { Name = (string)p.Element("Name") ?? p.Name.LocalName };
                    LerComponentes(p, pagina.Components);
                    pages.Add(pagina);
                }
            }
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
                else if (tipo == "DataBand")
                    componente = new StiDataBand();
                else if (tipo == "Panel" || tipo == "Container")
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

        #region Engine

        /// <summary>No script to compile in the stand-in.</summary>
        public void Compile()
        {
        }

        public void Render()
        {
            Render(false);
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

        /// <summary>Writes the rendered lines (rendering first when needed) in the format asked.</summary>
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

// The namespaces below are named by using directives of 003 (StimulReportProcess, GoPageRelatorioBase);
// a namespace exists in a referenced assembly only through a type, so each keeps one, with no members.
namespace Stimulsoft.Base.Drawing
{
    public enum StiPenStyle { }
}

namespace Stimulsoft.Base.Localization
{
    public static partial class StiLocalization
    {
    }
}

namespace Stimulsoft.Report.Units
{
    public enum StiReportUnitType { }
}

namespace Stimulsoft.Report.Engine
{
    public enum StiRenderState { }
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
    }
}
