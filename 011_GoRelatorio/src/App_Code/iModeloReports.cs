/*
 * Common contract the designer form uses to load, save, permission-check and log a report
 * template, whatever its storage.
 */
using Stimulsoft.Report;
using System.Data;

namespace GoRelatorio.App_Code
{
    public interface iModeloReports
    {
        bool Padrao();
        string Classe();
        int Sistema();
        bool PermissaoEditar();
        void SalvarReport(StiReport sti);
        StiReport CarregarReport();
        StiReport LoadUltimaVersaoReport();
        DataSet Criar_Dataset();
        string InfoLog();
    }
}
