/*
 * Builds the daily cash movement summary for one date and terminal. ImprimirBase runs the stored
 * procedure through ProcessaQuery and stores the DataSet on the request object. If there are
 * movement rows, it then names the tables, loads the embedded template and binds the data and
 * variables. Relatorio returns the PDF bytes, GerarPdf writes the PDF into the request's
 * DiretorioGerado, and Imprimir returns the StiReport itself. On a fresh instance with no movement
 * rows, no report is created: Relatorio returns null and GerarPdf writes nothing.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using Stimulsoft.Report;
using SyvaVia;

/// <summary>
/// Resumo do movimento diário do caixa (por data e terminal), do modelo embutido ResumoMovimentoDiarioCaixa.
/// </summary>
public class ResumoMovimentoDiarioCaixaProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    #region Declarations
    /// <summary>
    /// Request object that supplies the date, terminal and electronic-payment filters and receives
    /// the query result in Ds.
    /// </summary>
    private ResumoMovimentoDiarioCaixa _ResumoMovimentoDiarioCaixa;
    private StiReport _Report;
    /// <summary>
    /// Created only together with _Report and wraps it, so it is usable only after ImprimirBase
    /// built a report.
    /// </summary>
    private StimulReportProcess oSR;
    private int _IdSolicitacao;
    private int _CodigoSistema;

    /// <summary>
    /// Set only after GerarPdf exported a file, so it stays empty when there was nothing to print.
    /// </summary>
    string _ArquivoGerado = string.Empty;
    string _StringConexao = string.Empty;
    string _Mensagem_Retorno_ComConteudo = string.Empty;
    string _Mensagem_Retorno_SemConteudo = string.Empty;
    #endregion

    /// <summary>
    /// The cast throws InvalidCastException for any other object type.
    /// </summary>
    public ResumoMovimentoDiarioCaixaProcess(Object oResumoMovimentoDiarioCaixa)
    {
        _ResumoMovimentoDiarioCaixa = (ResumoMovimentoDiarioCaixa)oResumoMovimentoDiarioCaixa;
    }

    public void Dispose()
    {
        if (_Report != null)
            _Report.Dispose();
        GC.SuppressFinalize(this);
    }

    #region IRelatoriosApp
    public string NomeArqSaida()
    {
        // The milliseconds are padded to three digits by "00#", so 5 ms becomes "005".
        return "ResumoMovimentoDiarioCaixa_" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
    }

    public string StringConexao
    {
        get { return _StringConexao; }
        set { _StringConexao = value; }
    }

    public int CodigoSistema
    {
        get { return _CodigoSistema; }
        set { _CodigoSistema = value; }
    }

    public int TipoArquivoSaida()
    {
        return (int)IGlobulRel.eTipoArquivo.acrobat;
    }

    public byte[] Relatorio()
    {
        ImprimirBase();
        return _Report != null ? oSR.ExportaPdf() : null;
    }

    public string Mensagem_Retorno_ComConteudo
    {
        get { return _Mensagem_Retorno_ComConteudo; }
        set { _Mensagem_Retorno_ComConteudo = value; }
    }

    public string Mensagem_Retorno_SemConteudo
    {
        get { return _Mensagem_Retorno_SemConteudo; }
        set { _Mensagem_Retorno_SemConteudo = value; }
    }
    #endregion

    #region IRelatorioObjProcess
    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    public int IdSolicitacao
    {
        get { return _IdSolicitacao; }
        set { _IdSolicitacao = value; }
    }

    public object Imprimir()
    {
        try
        {
            ImprimirBase();
            return _Report;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    public void GerarPdf()
    {
        try
        {
            // The file name is fixed before the query runs and is recorded in ArquivoGerado only
            // after the export succeeds.
            string Arquivo = NomeArqSaida();
            ImprimirBase();

            if (_Report != null)
            {
                // The output path is the request's directory joined with a backslash.
                oSR.ExportaPdf(_ResumoMovimentoDiarioCaixa.DiretorioGerado + "\\" + Arquivo);
                _ArquivoGerado = Arquivo;
            }
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
    #endregion

    private void ProcessaQuery()
    {
        DataSet oDs = new DataSet();
        // An empty StringConexao falls back to the application's default connection string.
        string sConn = _StringConexao == string.Empty ? BaseUtility.Retorna_StringConexao() : _StringConexao;

        csDALTelmerix oDalTelmerix = new csDALTelmerix(sConn, "System.Data.SqlClient", false);
        DbCommand oCmd = oDalTelmerix.Cria_Comando("GLBSP_RESUMO_MOVIMENTO_DIARIO_CAIXA");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParameters = {
            oDalTelmerix.Cria_Parametro("@p_Data_Movimento"),
            oDalTelmerix.Cria_Parametro("@p_Terminal"),
            oDalTelmerix.Cria_Parametro("@p_PagtoEletronico") };

        for (int ixt = 0; ixt < oParameters.Length; ixt++)
            oParameters[ixt].IsNullable = true;

        oParameters[0].Value = _ResumoMovimentoDiarioCaixa._DtMovimento;
        oParameters[1].Value = _ResumoMovimentoDiarioCaixa._NumTerminal;
        oParameters[2].Value = _ResumoMovimentoDiarioCaixa._cbPagElet;
        oCmd.Parameters.AddRange(oParameters);

        try
        {
            // The procedure's result sets land in oDs; ImprimirBase expects the logo first and the
            // movement rows second.
            oDalTelmerix.ExecuteQuery(ref oCmd, ref oDs, "table");
            _ResumoMovimentoDiarioCaixa.Ds = oDs;
        }
        finally
        {
            oCmd = null;
            oDalTelmerix = null;
        }
    }

    private void ImprimirBase()
    {
        ProcessaQuery();

        // Sem movimento no dia não há relatório.
        if (_ResumoMovimentoDiarioCaixa.Ds.Tables.Count < 2 || _ResumoMovimentoDiarioCaixa.Ds.Tables[1].Rows.Count == 0)
            return;

        // Os nomes das tabelas são as fontes de dados do modelo.
        _ResumoMovimentoDiarioCaixa.Ds.Tables[0].TableName = "Logo";
        _ResumoMovimentoDiarioCaixa.Ds.Tables[1].TableName = "Movimento";

        _Report = new StiReport();
        // The template bytes come from the embedded resource of the same name.
        _Report.Load(ObteRa.Properties.Resource_Stimul.ResumoMovimentoDiarioCaixa);
        _Report.Dictionary.Variables.Add("data", _ResumoMovimentoDiarioCaixa._DtMovimento);
        _Report.Dictionary.Variables.Add("terminal", _ResumoMovimentoDiarioCaixa._NumTerminal);
        // The wrapper is built on the same report instance, so later data registration is visible
        // to its export.
        oSR = new StimulReportProcess(_Report);
        _Report.RegData(_ResumoMovimentoDiarioCaixa.Ds);
        // Synchronize aligns the template dictionary with the DataSet just registered.
        _Report.Dictionary.Synchronize();
    }
}
