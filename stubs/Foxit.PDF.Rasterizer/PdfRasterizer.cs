// Replacement for the Foxit PDF rasterizer (Foxit.PDF.Rasterizer): renders every page of a PDF to an
// image by handing the document to pdftoppm (Debian package poppler-utils). Called members only.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Foxit.PDF.Rasterizer
{
    public enum ImageFormat { Jpeg, Png }

    public enum ImageSize { Dpi72 = 72, Dpi96 = 96, Dpi150 = 150, Dpi300 = 300, Dpi600 = 600 }

    public partial class InputPdf
    {
        public InputPdf(byte[] pdf) { Bytes = pdf; }
        public InputPdf(string path) { Bytes = File.ReadAllBytes(path); }
        public byte[] Bytes { get; private set; }
    }

    public partial class PdfRasterizer
    {
        private readonly InputPdf _pdf;

        /// <summary>Kept for the product's licence loader; the replacement needs no key.</summary>
        public static string LicenseKey { get; set; }

        public PdfRasterizer(InputPdf pdf) { _pdf = pdf; }

        /// <summary>One image (bytes) per page, in page order.</summary>
        public byte[][] Draw(ImageFormat format, ImageSize size)
        {
            string pasta = Path.Combine(Path.GetTempPath(), "rasterizer_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            try
            {
                string entrada = Path.Combine(pasta, "entrada.pdf");
                File.WriteAllBytes(entrada, _pdf.Bytes);
                string tipo = format == ImageFormat.Png ? "-png" : "-jpeg";
                var info = new ProcessStartInfo("pdftoppm", tipo + " -r " + (int)size + " \"" + entrada + "\" \"" + Path.Combine(pasta, "pagina") + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                using (Process p = Process.Start(info))
                {
                    string erro = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                        throw new InvalidOperationException("pdftoppm: " + erro);
                }
                string extensao = format == ImageFormat.Png ? ".png" : ".jpg";
                return Directory.GetFiles(pasta, "pagina*" + extensao)
                    .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f).Substring(Path.GetFileNameWithoutExtension(f).LastIndexOf('-') + 1)))
                    .Select(File.ReadAllBytes)
                    .ToArray();
            }
            finally
            {
                try { Directory.Delete(pasta, true); } catch (IOException) { }
            }
        }
    }
}
