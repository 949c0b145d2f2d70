using System;
using System.Data;
using Stimulsoft.Report;
using SyvaVia;

/// <summary>
/// Ficha de comprovante de um pagamento do PJBank (PJBank_Pagamento): o comprovante baixado do
/// banco, o número da cópia e o usuário que o processou.
/// </summary>
[Serializable]
public class FichasPagamentos
{
    public int NroCopia { get; set; }
    public string Usuario { get; set; }
    public byte[] Comprovante { get; set; }

    public FichasPagamentos(int NroCopia, string Usuario, byte[] Comprovante)
    {
        this.NroCopia = NroCopia;
        this.Usuario = Usuario;
        this.Comprovante = Comprovante;
    }
}

/// <summary>
/// Gera a ficha de comprovante (PDF) de FichasPagamentos: Imprimir() monta o relatório com os dados
/// da ficha, Relatorio() devolve o PDF.
/// </summary>
public class FichasPagamentosProcess : IDisposable
{
    private readonly FichasPagamentos _ficha;
    private StiReport _report;

    public string StringConexao { get; set; }

    public FichasPagamentosProcess(object Ficha)
    {
        _ficha = (FichasPagamentos)Ficha;
    }

    public object Imprimir()
    {
        var ds = new DataSet("FichasPagamentos");
        DataTable dt = ds.Tables.Add("Ficha");
        dt.Columns.Add("nro_copia", typeof(int));
        dt.Columns.Add("usuario", typeof(string));
        dt.Columns.Add("data_geracao", typeof(DateTime));
        dt.Columns.Add("comprovante", typeof(byte[]));
        dt.Rows.Add(_ficha.NroCopia, _ficha.Usuario, DateTime.Now, _ficha.Comprovante);

        _report = new StiReport();
        _report.ReportName = "FichaComprovantePJBank";
        _report.RegData(ds, false);
        _report.Dictionary.Synchronize();
        return _report;
    }

    /// <summary>PDF da ficha montada por Imprimir().</summary>
    public byte[] Relatorio()
    {
        if (_report == null)
            Imprimir();
        return new StimulReportProcess(_report).ExportaPdf();
    }

    public void Dispose()
    {
        if (_report != null)
            _report.Dispose();
        GC.SuppressFinalize(this);
    }
}
