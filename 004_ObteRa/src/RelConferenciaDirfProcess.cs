/*
 * Produces the DIRF conference report as a PDF file, as PDF bytes or as a StiReport object, all
 * from a RelConferenciaDirf request. ProcessarQuery runs the DIRF processing procedure in
 * conference mode and stores the result in the request's Ds. ImprimirBase names the result tables
 * and binds them to a report template. GerarPdf, Imprimir and Relatorio then export or return that
 * report. Because _report and _stimulReportProcess are shared between these calls, Relatorio only
 * returns data after GerarPdf or Imprimir has built a report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using Stimulsoft.Report;
using SyvaVia;


public class RelConferenciaDirfProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    #region "Region variaveis da Classe"
    private int _codigoSistema = 0;
    private int _idSolicitacao = 0;

    private string _arquivoGerado = string.Empty;
    private string _mensagemRetornoComConteudo = string.Empty;
    private string _mensagemRetornoSemConteudo = string.Empty;
    private string _stringConexao = string.Empty;

    private StiReport _report = null;
    private StimulReportProcess _stimulReportProcess = null;
    private RelConferenciaDirf _relConferenciaDirf;
    #endregion

    #region Construtor e Destrutor
    /// <summary>
    /// The argument must be a RelConferenciaDirf; any other type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    public RelConferenciaDirfProcess(object relConferenciaDirf)
    {
        _relConferenciaDirf = (RelConferenciaDirf)relConferenciaDirf;
    }

    /// <summary>
    /// The finalizer releases the report only when StringConexao is non-blank, and once Dispose has
    /// been called the finalizer does not run at all.
    /// </summary>
    ~RelConferenciaDirfProcess()
    {
        if (!string.IsNullOrWhiteSpace(_stringConexao))
        {
            if (_report != null)
                _report.Dispose();

            if (_stimulReportProcess != null)
                _stimulReportProcess = null;

            if (_relConferenciaDirf != null)
                _relConferenciaDirf = null;

            this.Dispose();
        }
    }
    #endregion

    #region Metodos e Atributos da Interface IRelatorioObjProcess
    /// <summary>
    /// Reading this property always throws.
    /// </summary>
    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public int CodigoSistema
    {
        get
        {
            return _codigoSistema;
        }
        set
        {
            _codigoSistema = value;
        }
    }

    public int IdSolicitacao
    {
        get
        {
            return _idSolicitacao;
        }
        set
        {
            _idSolicitacao = value;
        }
    }

    public string ArquivoGerado
    {
        get
        {
            return _arquivoGerado;
        }
    }

    public string Mensagem_Retorno_ComConteudo
    {
        get
        {
            return _mensagemRetornoComConteudo;
        }
        set
        {
            _mensagemRetornoComConteudo = value;
        }
    }

    public string Mensagem_Retorno_SemConteudo
    {
        get
        {
            return _mensagemRetornoSemConteudo;
        }
        set
        {
            _mensagemRetornoSemConteudo = value;
        }
    }

    public string StringConexao
    {
        get
        {
            return _stringConexao;
        }
        set
        {
            _stringConexao = value;
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    public void GerarPdf()
    {
        try
        {
            DateTime dtArquivo = DateTime.Now;

            // The name appends ddMMyyHHmmss and the millisecond padded to three digits, so a
            // millisecond value of 7 formats as 007.
            string nomeArqPdf = string.Format("RelConferenciaDirf-{0:ddMMyyHHmmss}{1:00#}.pdf", dtArquivo, dtArquivo.Millisecond);
            //carregando report
            ImprimirBase();
            // If ImprimirBase found nothing to print on a fresh instance, _report stays null, no
            // file is written and ArquivoGerado stays empty.
            if (_report != null)
            {
                // The file goes into the request's DiretorioGerado joined with a backslash;
                // ArquivoGerado keeps only the file name, not the full path.
                _stimulReportProcess.ExportaPdf(_relConferenciaDirf.DiretorioGerado + "\\" + nomeArqPdf);
                _arquivoGerado = nomeArqPdf;
            }
        }
        finally
        {
            // The process object is dropped here, so a later Relatorio call rebuilds it from
            // _report.
            _stimulReportProcess = null;
        }
    }

    /// <summary>
    /// Returns the StiReport itself, or null when there was no data to print.
    /// </summary>
    public object Imprimir()
    {
        try
        {
            ImprimirBase();
            if (_report != null)
                return (object)_report;
        }
        finally
        {
            // Without StringConexao the process object is dropped; Relatorio recreates it when
            // needed.
            if (string.IsNullOrWhiteSpace(_stringConexao))
                _stimulReportProcess = null;
        }
        return null;
    }

    private void ImprimirBase()
    {
        // The query must run first, because the check and renames below read the Ds it stores.
        ProcessarQuery();
        // No report is built when the procedure returns no tables or when table 3, renamed Imposto
        // below, has no rows. Whenever tables are returned, the code indexes tables 0 to 4, so at
        // least five are required.
        if (_relConferenciaDirf.Ds.Tables.Count == 0 || (_relConferenciaDirf.Ds.Tables.Count != 0 && _relConferenciaDirf.Ds.Tables[3].Rows.Count == 0))
            return;
  
        _report = new StiReport();
            
        //setando nome do DataSet
        _relConferenciaDirf.Ds.Tables[0].TableName = "Logotipo";
        // The names are fixed by position, so the procedure's result order must stay Logotipo,
        // Cabecalho, Beneficiario, Imposto, Lancamentos.
        _relConferenciaDirf.Ds.Tables[1].TableName = "Cabecalho";
        _relConferenciaDirf.Ds.Tables[2].TableName = "Beneficiario";
        _relConferenciaDirf.Ds.Tables[3].TableName = "Imposto";
        _relConferenciaDirf.Ds.Tables[4].TableName = "Lancamentos";

        //Carregando Report.
        _report.Load(ObteRa.Properties.Resource_Stimul.RelConferenciaDirf);
        // A new process object is created for each report built, and GerarPdf exports through it.
        _stimulReportProcess = new StimulReportProcess(_report);

        //Registra dataset
        _report.RegData(_relConferenciaDirf.Ds);
        // Synchronize follows RegData so the report dictionary reflects the registered tables.
        _report.Dictionary.Synchronize();
    }

    /// <summary>
    /// Always the same fixed name, unlike the time-stamped name that GerarPdf writes.
    /// </summary>
    public string NomeArqSaida()
    {
        return @"RelConferenciaDirf.pdf";
    }

    private void ProcessarQuery()
    {
        // An empty StringConexao means the connection string comes from BaseUtility; otherwise the
        // given one is used with the SqlClient provider.
        string strConexao = _stringConexao == string.Empty ? BaseUtility.Retorna_StringConexao() : _stringConexao;

        DataSet ds = new System.Data.DataSet();
        csDALTelmerix oDALTelmerix = new csDALTelmerix(strConexao, "System.Data.SqlClient", false);

        DbCommand p_Command = oDALTelmerix.Cria_Comando("GLBSP_DIRF_PROCESSAMENTO");

        p_Command.CommandType = CommandType.StoredProcedure;

        DbParameter[] arrParametros = new DbParameter[16]{
               oDALTelmerix.Cria_Parametro("@p_ProcessarCondominio")
               ,oDALTelmerix.Cria_Parametro("@p_ProcessarImoveis")
               ,oDALTelmerix.Cria_Parametro("@p_ProcessarContabilidade")
               ,oDALTelmerix.Cria_Parametro("@p_CondominioInicial")
               ,oDALTelmerix.Cria_Parametro("@p_CondominioFinal")
               ,oDALTelmerix.Cria_Parametro("@p_LocadorInicial")
               ,oDALTelmerix.Cria_Parametro("@p_LocadorFinal")
               ,oDALTelmerix.Cria_Parametro("@p_EmpresaInicial")
               ,oDALTelmerix.Cria_Parametro("@p_EmpresaFinal")
               ,oDALTelmerix.Cria_Parametro("@p_Ano")
               ,oDALTelmerix.Cria_Parametro("@p_ReProcessar")
               ,oDALTelmerix.Cria_Parametro("@p_TemGerencial")
               ,oDALTelmerix.Cria_Parametro("@p_RelConferencia")
               ,oDALTelmerix.Cria_Parametro("@p_CodBeneficiario")
               ,oDALTelmerix.Cria_Parametro("@p_Sistema")
               ,oDALTelmerix.Cria_Parametro("@p_UserName")
            };

        for (int intCont = 0; intCont < arrParametros.Length; intCont++)
        {
            arrParametros[intCont].IsNullable = true;
        }

        arrParametros[0].Value = _relConferenciaDirf._condominio;
        arrParametros[1].Value = _relConferenciaDirf._imoveis;
        arrParametros[2].Value = _relConferenciaDirf._gerenContab;
        arrParametros[3].Value = _relConferenciaDirf._condominioInicial;
        arrParametros[4].Value = _relConferenciaDirf._condominioFinal;
        arrParametros[5].Value = _relConferenciaDirf._locadorInicial;
        arrParametros[6].Value = _relConferenciaDirf._locadorFinal;
        arrParametros[7].Value = _relConferenciaDirf._empresaInicial;
        arrParametros[8].Value = _relConferenciaDirf._empresaFinal;
        arrParametros[9].Value = _relConferenciaDirf._anoBase;
        // Conference mode: @p_ReProcessar is always false, @p_RelConferencia is true and the
        // request's beneficiary code is sent, whereas ProcessaDirf sends @p_RelConferencia false.
        arrParametros[10].Value = false;
        arrParametros[11].Value = _relConferenciaDirf._temGerencial;
        arrParametros[12].Value = true;
        arrParametros[13].Value = _relConferenciaDirf._codBeneficiario;
        arrParametros[14].Value = _relConferenciaDirf._codSistema;

        // The administrator check follows the connection choice. With no StringConexao the
        // one-argument check is used; otherwise it also receives the system code and the
        // connection string. Only non-administrators get @p_UserName set.
        if (_stringConexao == string.Empty)
        {
            if (!BaseUtility.GetUsuarioAdministrador(_relConferenciaDirf._usuario))
            {
                arrParametros[15].Value = _relConferenciaDirf._usuario;
            }
        }
        else
        {
            if (!BaseUtility.GetUsuarioAdministrador(_relConferenciaDirf._usuario, _relConferenciaDirf._codSistema,
                                                     _stringConexao))
            {
                arrParametros[15].Value = _relConferenciaDirf._usuario;
            }
        }

        p_Command.Parameters.AddRange(arrParametros);
        oDALTelmerix.ExecuteQuery(ref p_Command, ref ds, "tables");

        // The result replaces the request's Ds, which ImprimirBase then reads.
        _relConferenciaDirf.Ds = ds;
    }

    /// <summary>
    /// Exports the last built report to bytes, recreating the process object if an earlier call
    /// dropped it; returns null when no report has been built.
    /// </summary>
    public byte[] Relatorio()
    {
        if (_report != null)
        {
            if (_stimulReportProcess == null) _stimulReportProcess = new StimulReportProcess(_report);
            return _stimulReportProcess.ExportaPdf();
        }

        return null;
    }

    public int TipoArquivoSaida()
    {
        //Aqui so vai retornar 2 - Pdf, pois o restante do relatorio é gerado no RelDirf.
        return 2;
    }
    #endregion
}
