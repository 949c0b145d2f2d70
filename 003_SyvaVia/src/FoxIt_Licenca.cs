using System.Configuration;

/// <summary>Carrega a licença do rasterizador de PDF (AppSettings FoxitLicenca) antes do uso.</summary>
public static class FoxIt_Licenca
{
    public static void Carrega_Licenca()
    {
        Foxit.PDF.Rasterizer.PdfRasterizer.LicenseKey = ConfigurationManager.AppSettings["FoxitLicenca"];
    }
}
