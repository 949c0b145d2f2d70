namespace TalsaRia.App_Code
{
    /// <summary>
    /// The desktop program's report processor (FichasPagamentos): it shows a rendered report in the
    /// report viewer. Unlike the web application's (SyvaVia), it reads no settings from a database.
    /// </summary>
    public class StimulReportProcess
    {
        private readonly Stimulsoft.Report.StiReport _Report;

        public StimulReportProcess(Stimulsoft.Report.StiReport Report)
        {
            _Report = Report;
        }

        /// <summary>
        /// Each module has its own template, whose page already carries that module's paper.
        /// </summary>
        public void ConfigurarPapel(int Sistema)
        {
        }

        /// <summary>
        /// Shows the rendered report in the viewer; NomeArquivo names the report, and so the file its viewer saves.
        /// </summary>
        public void MostraRelatorio(string NomeArquivo)
        {
            _Report.ReportName = NomeArquivo;
            _Report.Show(true);
        }
    }
}
