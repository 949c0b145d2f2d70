// Replacement for Winnovative Word to PDF (WnvWordToPdf): converts a Word document to PDF by handing
// it to LibreOffice in headless mode (soffice --convert-to pdf; Debian package libreoffice-writer).
using System;
using System.Diagnostics;
using System.IO;

namespace WnvWordToPdf
{
    public partial class WordToPdfConverter
    {
        /// <summary>Kept for the product's licence setting; the replacement needs no key.</summary>
        public string LicenseKey { get; set; }

        public byte[] ConvertWordStream(Stream wordStream)
        {
            string pasta = Path.Combine(Path.GetTempPath(), "wordtopdf_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            try
            {
                string entrada = Path.Combine(pasta, "documento.docx");
                using (var fs = File.Create(entrada))
                {
                    if (wordStream.CanSeek)
                        wordStream.Position = 0;
                    wordStream.CopyTo(fs);
                }
                var info = new ProcessStartInfo("soffice", "--headless --norestore -env:UserInstallation=file://" + pasta + "/perfil --convert-to pdf --outdir \"" + pasta + "\" \"" + entrada + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                using (Process p = Process.Start(info))
                {
                    p.StandardOutput.ReadToEnd();
                    string erro = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    string saida = Path.Combine(pasta, "documento.pdf");
                    if (p.ExitCode != 0 || !File.Exists(saida))
                        throw new InvalidOperationException("soffice: " + erro);
                    return File.ReadAllBytes(saida);
                }
            }
            finally
            {
                try { Directory.Delete(pasta, true); } catch (IOException) { }
            }
        }
    }
}
