/*
 * Wraps a Word-to-PDF converter: each constructor creates it and applies the license key, and
 * ConvertePDF turns the stored Word stream into PDF bytes.
 */
using System.IO;
using WnvWordToPdf;

public class ConversorPDF
{
    MemoryStream _Report;
    public WordToPdfConverter converter;

    private void CarregarLicenca()
    {
        converter.LicenseKey = "YOUR_LICENSE_KEY";
    }

    public ConversorPDF()
    {
        converter = new WordToPdfConverter();
        CarregarLicenca();
    }

    public ConversorPDF(MemoryStream Report)
	{
        converter = new WordToPdfConverter();
        _Report = Report;
        CarregarLicenca();
    }

    /// <summary>
    /// Converte para PDF
    /// </summary>
    public byte[] ConvertePDF()
    {
        // Converts the stream passed to the stream constructor; the parameterless constructor does
        // not set _Report.
        return converter.ConvertWordStream(_Report);
    }
}
