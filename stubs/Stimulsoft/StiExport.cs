// Stand-in for Stimulsoft Reports.Net: export settings and the writers of the rendered text lines
// (a simple PDF with the standard Helvetica font, an xlsx sheet, a JPEG image).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;

namespace Stimulsoft.Report.Export
{
    public partial class StiExportSettings
    {
    }

    [Flags]
    public enum StiUserAccessPrivileges
    {
        None = 0,
        PrintDocument = 1,
        ModifyContents = 2,
        CopyTextAndGraphics = 4,
        AddOrModifyTextAnnotations = 8,
        All = PrintDocument | ModifyContents | CopyTextAndGraphics | AddOrModifyTextAnnotations
    }

    public enum StiPdfAllowEditable { No, Yes }
    public enum StiImageResolutionMode { Exactly, NoMoreThan, Auto }
    public enum StiImageType { Bmp, Gif, Jpeg, Pcx, Png, Tiff, Emf, Svg, Svgz }
    public enum StiImageFormat { Color, Grayscale, Monochrome }

    public partial class StiPdfExportSettings : StiExportSettings
    {
        /// <summary>
        /// StiPdfWriter never reads these settings, so the PDF is neither encrypted with the
        /// passwords nor limited by the privileges, as Stimulsoft's own export would do.
        /// </summary>
        public StiPdfAllowEditable AllowEditable { get; set; } = StiPdfAllowEditable.No;
        public StiUserAccessPrivileges UserAccessPrivileges { get; set; } = StiUserAccessPrivileges.All;
        public StiImageResolutionMode ImageResolutionMode { get; set; } = StiImageResolutionMode.Auto;
        public float ImageResolution { get; set; } = 100;
        public float ImageQuality { get; set; } = 0.75f;
        public string PasswordInputUser { get; set; } = string.Empty;
        public string PasswordInputOwner { get; set; } = string.Empty;
    }

    public partial class StiImageExportSettings : StiExportSettings
    {
        public StiImageType ImageType { get; set; } = StiImageType.Png;
        /// <summary>
        /// StiImageWriter ignores ImageFormat, so Grayscale and Monochrome still give colour, and
        /// saves every ImageType except Png and Bmp as JPEG, where Stimulsoft writes Gif, Tiff, Svg
        /// and the rest in their own formats.
        /// </summary>
        public StiImageFormat ImageFormat { get; set; } = StiImageFormat.Color;
        public int ImageResolution { get; set; } = 100;
        public double ImageZoom { get; set; } = 1;
    }

    internal static class StiPdfWriter
    {
        private const int LinhasPorPagina = 60;

        /// <summary>A4 pages, 10 pt Helvetica, 60 lines a page (WinAnsi text).</summary>
        public static void Write(IList<string> linhas, Stream destino, StiPdfExportSettings settings)
        {
            var paginas = new List<IList<string>>();
            for (int i = 0; i < Math.Max(1, linhas.Count); i += LinhasPorPagina)
                paginas.Add(linhas.Skip(i).Take(LinhasPorPagina).ToList());

            var objetos = new List<string>();
            // 1 catalog, 2 pages, 3 font, then (page, content) pairs
            objetos.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objetos.Add("<< /Type /Pages /Kids [" + string.Join(" ", paginas.Select((p, i) => (4 + i * 2) + " 0 R")) + "] /Count " + paginas.Count + " >>");
            objetos.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            // Code page 1252 turns characters outside Windows-1252 into '?', whereas Stimulsoft's
            // PDF export can embed fonts for any Unicode text.
            Encoding ansi = Encoding.GetEncoding(1252);
            foreach (IList<string> pagina in paginas)
            {
                int numeroConteudo = objetos.Count + 2;
                objetos.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + numeroConteudo + " 0 R >>");
                var conteudo = new StringBuilder("BT /F1 10 Tf 12 TL 40 800 Td\n");
                foreach (string l in pagina)
                    conteudo.Append('(').Append(Escapar(l)).Append(") Tj T*\n");
                conteudo.Append("ET");
                int tamanho = ansi.GetByteCount(conteudo.ToString());
                objetos.Add("<< /Length " + tamanho + " >>\nstream\n" + conteudo + "\nendstream");
            }

            var saida = new MemoryStream();
            var posicoes = new List<long>();
            Escrever(saida, ansi, "%PDF-1.4\n");
            for (int i = 0; i < objetos.Count; i++)
            {
                posicoes.Add(saida.Length);
                Escrever(saida, ansi, (i + 1) + " 0 obj\n" + objetos[i] + "\nendobj\n");
            }
            long xref = saida.Length;
            var fim = new StringBuilder("xref\n0 " + (objetos.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long p in posicoes)
                fim.Append(p.ToString("0000000000", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            fim.Append("trailer\n<< /Size " + (objetos.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Escrever(saida, ansi, fim.ToString());
            saida.Position = 0;
            saida.CopyTo(destino);
        }

        private static void Escrever(Stream s, Encoding e, string texto)
        {
            byte[] b = e.GetBytes(texto);
            s.Write(b, 0, b.Length);
        }

        private static string Escapar(string texto)
        {
            return (texto ?? string.Empty).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }

    internal static class StiXlsxWriter
    {
        /// <summary>One sheet, one line a row, " | " separated values in separate cells (inline strings).</summary>
        public static void Write(IList<string> linhas, Stream destino)
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                Entrada(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Entrada(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Entrada(zip, "xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entrada(zip, "xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                var folha = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                for (int r = 0; r < linhas.Count; r++)
                {
                    folha.Append("<row r=\"" + (r + 1) + "\">");
                    string[] celulas = (linhas[r] ?? string.Empty).Split(new[] { " | " }, StringSplitOptions.None);
                    for (int c = 0; c < celulas.Length; c++)
                        folha.Append("<c r=\"" + Coluna(c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(celulas[c]) + "</t></is></c>");
                    folha.Append("</row>");
                }
                folha.Append("</sheetData></worksheet>");
                Entrada(zip, "xl/worksheets/sheet1.xml", folha.ToString());
            }
            ms.Position = 0;
            ms.CopyTo(destino);
        }

        private static string Coluna(int indice)
        {
            string nome = string.Empty;
            for (indice++; indice > 0; indice = (indice - 1) / 26)
                nome = (char)('A' + (indice - 1) % 26) + nome;
            return nome;
        }

        private static void Entrada(ZipArchive zip, string nome, string conteudo)
        {
            using (var w = new StreamWriter(zip.CreateEntry(nome).Open(), new UTF8Encoding(false)))
                w.Write(conteudo);
        }
    }

    internal static class StiImageWriter
    {
        /// <summary>The lines drawn on a white page image (A4 proportions at the resolution and zoom given).</summary>
        public static void Write(IList<string> linhas, Stream destino, StiImageExportSettings settings)
        {
            settings = settings ?? new StiImageExportSettings();
            double escala = settings.ImageResolution / 72.0 * settings.ImageZoom;
            int largura = Math.Max(1, (int)(595 * escala));
            int altura = Math.Max(1, (int)(842 * escala));
            using (var bmp = new Bitmap(largura, altura))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var fonte = new Font(FontFamily.GenericSansSerif, (float)(10 * escala), GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                float y = (float)(40 * escala);
                foreach (string l in linhas)
                {
                    g.DrawString(l ?? string.Empty, fonte, Brushes.Black, (float)(40 * escala), y);
                    y += (float)(12 * escala);
                }
                ImageFormat formato = settings.ImageType == StiImageType.Png ? ImageFormat.Png : settings.ImageType == StiImageType.Bmp ? ImageFormat.Bmp : ImageFormat.Jpeg;
                bmp.Save(destino, formato);
            }
        }
    }
}
