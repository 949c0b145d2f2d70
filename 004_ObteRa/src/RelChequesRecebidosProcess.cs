/*
 * Builds the received-cheques report as a PDF. Processar runs the GLBSP_REL_CHEQUES_RECEBIDOS
 * stored procedure with the filters held by a RelChequesRecebidos request and stores the resulting
 * DataSet on that request. ImprimirBase then names its tables, loads the embedded Stimulsoft
 * layout, adds header variables and binds the data into _Report. Imprimir returns that report
 * object, GerarPdf writes it to a timestamped file and Relatorio exports it to bytes, so Relatorio
 * yields data only after one of the other two has built _Report. StringConexao and CodigoSistema
 * must be set before these calls; an empty or zero value falls back to BaseUtility.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Resources;
using DALTelmerix;
using Stimulsoft.Report;
using SyvaVia;
using ObteRa;
public class RelChequesRecebidosProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    #region Declarations

    /// <summary>
    /// Stays null until ImprimirBase finds entry rows; a later run that finds none returns early
    /// and leaves the previous report here.
    /// </summary>
    private StiReport _Report;
    /// <summary>
    /// Exporter wrapping _Report. ImprimirBase and Relatorio each replace it, and Imprimir clears
    /// it when no connection string is set.
    /// </summary>
    private StimulReportProcess oSR;
    private RelChequesRecebidos _RelChequesRecebidos;
    private int _idSolicitacao;
    private Int32 _TipoArquivo;
    private int _CodigoSistema;
    DataSet oDs = new DataSet();

    string _ArquivoGerado = string.Empty;
    string _StringConexao = string.Empty;
    string _Mensagem_Retorno_ComConteudo = string.Empty;
    string _Mensagem_Retorno_SemConteudo = string.Empty;

    #endregion

    /// <summary>
    /// The request arrives as object and is cast here; a value of another type fails the cast and
    /// is rethrown as a plain Exception with the same message.
    /// </summary>
    public RelChequesRecebidosProcess(Object oRelChequesRecebidos)
    {
        try
        {
            _RelChequesRecebidos = (RelChequesRecebidos)oRelChequesRecebidos;
        }
        catch (Exception ex)
        {
            throw (new Exception(ex.Message));
        }
    }

    /// <summary>
    /// Cleans up only when a connection string was set: it disposes the report, drops references
    /// and calls Dispose, which only suppresses finalization. An explicit Dispose call therefore
    /// keeps this cleanup from ever running.
    /// </summary>
    ~RelChequesRecebidosProcess()
    {
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            if (_Report != null)
                _Report.Dispose();
            if (oSR != null)
                oSR = null;
            if (_RelChequesRecebidos != null)
                _RelChequesRecebidos = null;
            Dispose();
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
    public int TipoArquivoSaida()
    {
        return (int)IGlobulRel.eTipoArquivo.acrobat;
    }

    /// <summary>
    /// Fixed name, unlike the timestamped name GerarPdf writes to disk.
    /// </summary>
    public string NomeArqSaida()
    {
        return "RelChequesRecebidos.pdf";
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

    /// <summary>
    /// Creates a fresh exporter for the current _Report on every call; returns null when no report
    /// has been built.
    /// </summary>
    public byte[] Relatorio()
    {
        if (_Report != null)
        {
            oSR = new StimulReportProcess(_Report);
            return oSR.ExportaPdf();
        }

        return null;
    }

    private void Processar()
    {

        DataSet oDs = new DataSet();
        string sConn = string.Empty;

        // Only the empty string, the field's initial value, takes the BaseUtility fallback.
        if (_StringConexao == string.Empty)
        {
            sConn = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            sConn = _StringConexao;
        }

        csDALTelmerix oDalTelmerix = new csDALTelmerix(sConn, "System.Data.SqlClient", false);

        DbCommand oCmd = oDalTelmerix.Cria_Comando("GLBSP_REL_CHEQUES_RECEBIDOS");
        oCmd.CommandType = CommandType.StoredProcedure;
        // ADO.NET counts CommandTimeout in seconds, so the procedure may run up to 5000 seconds.
        oCmd.CommandTimeout = 5000;

        // The assignments below fill these parameters by index, so adding or moving one means
        // renumbering those assignments.
        DbParameter[] oParameters = {
                oDalTelmerix.Cria_Parametro("@p_Periodo_Ini"),
                oDalTelmerix.Cria_Parametro("@p_Periodo_Fin"),
                oDalTelmerix.Cria_Parametro("@p_Selecao_Cheques"),
                oDalTelmerix.Cria_Parametro("@p_Terminal"),
                oDalTelmerix.Cria_Parametro("@p_Dt_Terminal"),
                oDalTelmerix.Cria_Parametro("@p_Cod_Banco"),
                oDalTelmerix.Cria_Parametro("@p_Conta_Bancaria"),
                oDalTelmerix.Cria_Parametro("@p_Cod_Sistema")
        };


        #region
        for (int ixt = 0; ixt < oParameters.Length; ixt++)
        {
            oParameters[ixt].IsNullable = true;
        }
        #endregion
        oParameters[0].Value = _RelChequesRecebidos._dtIni;
        oParameters[1].Value = _RelChequesRecebidos._dtFin;
        oParameters[2].Value = _RelChequesRecebidos._SelecaoCheques;
        oParameters[3].Value = _RelChequesRecebidos._CodTerminal;
        oParameters[4].Value = _RelChequesRecebidos._DtTerminal;
        oParameters[5].Value = _RelChequesRecebidos._CodBanco;
        oParameters[6].Value = _RelChequesRecebidos._ContaBancaria;

        // Zero, the field default, means unset and takes BaseUtility.GetCodigoSistema(); a
        // CodigoSistema of 5 is sent as 5.
        oParameters[7].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;

        oCmd.Parameters.AddRange(oParameters);

        try
        {
            oDalTelmerix.ExecuteQuery(ref oCmd, ref oDs, "table");
            _RelChequesRecebidos.Ds = oDs;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            oCmd = null;
            oDalTelmerix = null;
            oDs = null;
        }
    }


    /// <summary>
    /// Returns the built StiReport as object, or null when ImprimirBase has built none.
    /// </summary>
    public Object Imprimir()
    {
        try
        {
            ImprimirBase();
            if (_Report != null)
            {
                return _Report;
            }
            else
            {
                return null;
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // With no connection string the exporter is dropped, so a later Relatorio call builds
            // its own.
            if (string.IsNullOrWhiteSpace(_StringConexao))
            {
                oSR = null;
            }
        }
    }

    private void ImprimirBase()
    {
        try
        {
            //GERA OS DADOS PARA O RELATÓRIO
            Processar();

            // The procedure's results are used by position: index 0 becomes LOGO, 1 CTA_BANCARIA
            // and 2 LANCAMENTOS, and these names are set before RegData registers the DataSet.
            if (_RelChequesRecebidos.Ds.Tables.Count == 0)
                return;

            // An empty third result set (the entries) ends the run before any report object is
            // created.
            if (_RelChequesRecebidos.Ds.Tables[2].Rows.Count == 0)
                return;

            _RelChequesRecebidos.Ds.Tables[0].TableName = "LOGO";
            _RelChequesRecebidos.Ds.Tables[1].TableName = "CTA_BANCARIA";
            _RelChequesRecebidos.Ds.Tables[2].TableName = "LANCAMENTOS";

            _Report = new StiReport();
            _Report.Load(ObteRa.Properties.Resource_Stimul.RelChequesRecebidos);
            oSR = new StimulReportProcess(_Report);

            // Maps the selection code to header text: 1 gives "Cheques a Depositar", 2 gives
            // "Cheques Depositados", and any other value, 0 included, keeps "Cheques".
            string selecao = "Cheques";
            if (_RelChequesRecebidos._SelecaoCheques == 1)
                selecao = "Cheques a Depositar";
            else if (_RelChequesRecebidos._SelecaoCheques == 2)
                selecao = "Cheques Depositados";

            _Report.Dictionary.Variables.Add("periodo_inicial", _RelChequesRecebidos._dtIni);
            _Report.Dictionary.Variables.Add("periodo_final", _RelChequesRecebidos._dtFin);
            _Report.Dictionary.Variables.Add("banco", _RelChequesRecebidos._CodBanco.ToString());
            _Report.Dictionary.Variables.Add("contaBancaria", _RelChequesRecebidos._ContaBancaria.ToString());
            _Report.Dictionary.Variables.Add("selecao", selecao);

            // RegData registers the renamed DataSet with the report, and Synchronize then updates
            // the report dictionary from it.
            _Report.RegData(_RelChequesRecebidos.Ds);
            _Report.Dictionary.Synchronize();
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Exports only when a report was built. With no data, nothing is written and ArquivoGerado
    /// keeps its previous value.
    /// </summary>
    public void GerarPdf()
    {
        try
        {
            string Arquivo = string.Empty;
            // Day, month, two-digit year, hours, minutes and seconds, then the millisecond from a
            // second DateTime.Now read, padded by "00#" to three digits: millisecond 7 gives 007
            // and 45 gives 045.
            Arquivo = "RelChequesRecebidos-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
            ImprimirBase();

            if (_Report != null)
            {
                oSR.ExportaPdf(_RelChequesRecebidos.DiretorioGerado+ "\\" + Arquivo);
                // Only the file name is kept; the directory stays on the request.
                _ArquivoGerado = Arquivo;
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    /// <summary>
    /// Reading this property always throws.
    /// </summary>
    public int Codigo_Empresa { get => throw new Exception("The method or operation is not implemented."); }

    public int IdSolicitacao
    {
        get { return _idSolicitacao; }
        set { _idSolicitacao = value; }
    }

    /// <summary>
    /// Reading this property always throws.
    /// </summary>
    public int LinhasAfetadas { get => throw new Exception("The method or operation is not implemented."); }

    public int TipoArquivo
    {
        get { return _TipoArquivo; }
        set { _TipoArquivo = value; }
    }
}
