/*
 * Builds the bank reconciliation report from the filters held in a RelatorioConciliacao request.
 * ImprimirBase runs ProcessaQuery against GLBSP_CONCILIACAO_RELAT unless the data was already
 * loaded, stores the result on the request's Ds, names its four tables, loads the template and
 * sets the report variables. Imprimir returns the built report for preview, GerarPdf writes it to
 * the request's DiretorioGerado, and GerarPdf_WS first loads data through ProcessaQuery_WS and
 * returns the PDF bytes. Relatorio exports through the exporter that ImprimirBase creates, so a
 * report must be built first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Stimulsoft.Report;
using ObteRa.Properties;
using DALTelmerix;
using System.Xml.Serialization;
using SyvaVia;

[Serializable()]
public class RelatorioConciliacaoProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    #region Atributos
    #region Privados
    /// <summary>
    /// Supplies every filter, and the queries store their result in its Ds, which ImprimirBase
    /// reads back.
    /// </summary>
    private RelatorioConciliacao _RelatorioConciliacao;
    /// <summary>
    /// Created together with oSR in ImprimirBase; it stays null while the query returns no tables
    /// or no account rows.
    /// </summary>
    private StiReport _Report;
    private StimulReportProcess oSR;
    private int _IdSolicitacao;
    private int _CodigoSistema;

    private string _ArquivoGerado = string.Empty;

    private DataSet oDs = new DataSet();
    /// <summary>
    /// When empty, both queries fall back to BaseUtility.Retorna_StringConexao; when set, the
    /// finalizer runs its cleanup.
    /// </summary>
    private string _StringConexao = string.Empty;
    private string _Mensagem_Retorno_ComConteudo = string.Empty;
    private string _Mensagem_Retorno_SemConteudo = string.Empty;
    #endregion

    #endregion

    #region Construtores
    /// <summary>
    /// Construtor do objeto da classe de processamento de geraçãoo de relatório de conciliação bancária
    /// </summary>
    /// <param name="RelatorioConciliacao">Objeto contendo instãncia da classe RelatorioConciliacao</param>
    public RelatorioConciliacaoProcess(object RelatorioConciliacao)
    {
        // A null argument stores null and fails later when a query reads its filters; an argument
        // of another type fails the cast and is rethrown as a plain Exception.
        try
        {
            _RelatorioConciliacao = (RelatorioConciliacao)RelatorioConciliacao;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    #endregion

    #region Destrutores
    /// <summary>
    /// Cleanup runs only when a connection string was set; Dispose itself only suppresses
    /// finalization.
    /// </summary>
    ~RelatorioConciliacaoProcess()
    {
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            if (_Report != null)
            {
                _Report.Dispose();
            }
            if (oSR != null)
            {
                oSR = null;
            }

            if (_RelatorioConciliacao != null)
            {
                _RelatorioConciliacao = null;
            }

            this.Dispose();
        }
    }
    #endregion

    #region Métodos
    #region Publicos
    public void Dispose()
    {
        System.GC.SuppressFinalize(this);
    }
    public string ArquivoGerado
    {
        get { return this._ArquivoGerado; }
    }
    public int TipoArquivoSaida()
    {
        return 2;
    }
    public string NomeArqSaida()
    {
        return "RelConciliacao.pdf";
    }
    public int CodigoSistema
    {
        get { return _CodigoSistema; }
        set { _CodigoSistema = value; }
    }
    /// <summary>
    /// String de conexão do banco que irá processar a query para geração dos dados
    /// </summary>
    public string StringConexao
    {
        get { return _StringConexao; }
        set { _StringConexao = value; }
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
    #region Métodos da Interface IRelatorioObjProcess
    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }
    public int IdSolicitacao
    {
        get { return _IdSolicitacao; }
        set { _IdSolicitacao = value; }
    }
    /// <summary>
    /// Gerar o relatório em PDF
    /// </summary>
    public void GerarPdf()
    {
        try
        {
            string nomeArq = string.Empty;

            // Prefix plus the time as ddMMyyHHmmss and milliseconds padded to three digits, so 45
            // ms gives "045".
            nomeArq = "RelConciliacao-" + System.DateTime.Now.ToString("ddMMyyHHmmss") + System.DateTime.Now.Millisecond.ToString("00#") + ".pdf";

            // False makes ImprimirBase run the standard query first.
            ImprimirBase(false);

            if (_Report != null)
            {
                oSR.ExportaPdf(_RelatorioConciliacao.DiretorioGerado + "\\" + nomeArq);
                _ArquivoGerado = nomeArq;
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
            // The exporter is dropped whether or not a file was written.
            oSR = null;
        }
    }
    /// <summary>
    /// Imprime a prévia do relatório em relação à rastreamento das movimentações processadas pelo aplicativo.
    /// </summary>
    public object Imprimir()
    {
        try
        {
            // Runs the standard query each time, so the preview reflects the current filters; it
            // returns null when there is nothing to print.
            ImprimirBase(false);

            if (_Report != null)
            {
                return _Report;
            }
            return null;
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
    public byte[] Relatorio()
    {
        try
        {
            // Checks _Report but exports through oSR, which is left set after Imprimir or
            // GerarPdf_WS.
            if (_Report != null)
            {
                return oSR.ExportaPdf();
            }
            return null;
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
    #endregion
    #endregion
    #region Privados
    /// <summary>
    /// Processa o sql para obter os dados e popular o dataset
    /// </summary>
    private void ProcessaQuery()
    {
        DataSet _RetTable = new DataSet();
        string _StrConexao = string.Empty;
        // Holds the mapped value of the request's _Ativos option.
        int _condoAtivos = 0;

        #region Conexão
        if (_StringConexao == string.Empty)
        {
            _StrConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            _StrConexao = _StringConexao;
        }

        csDALTelmerix oDAL = new csDALTelmerix(_StrConexao, "System.Data.SqlClient", false);

        // Zero is replaced by the system code from BaseUtility and kept in the field for later
        // calls.
        if (_CodigoSistema == 0)
        {
            _CodigoSistema = BaseUtility.GetCodigoSistema();
        }

        DbCommand dbCommand = oDAL.Cria_Comando("GLBSP_CONCILIACAO_RELAT");
        dbCommand.CommandType = CommandType.StoredProcedure;
        DbParameter[] arParam = {oDAL.Cria_Parametro("@p_CONTABANC_INICIAL"), oDAL.Cria_Parametro("@p_CONTABANC_FINAL"),
                                 oDAL.Cria_Parametro("@p_DATA_INICIAL"),oDAL.Cria_Parametro("@p_DATA_FINAL"),
                                 oDAL.Cria_Parametro("@p_SISTEMA"), oDAL.Cria_Parametro("@p_CONDO_ATIVOS")};

        // Every parameter is marked nullable because the start and end dates on the request may be
        // null.
        for (int i = 0; i < arParam.Length; i++)
        {
            arParam[i].IsNullable = true;
        }

        arParam[0].Value = _RelatorioConciliacao._ContaIni;
        arParam[1].Value = _RelatorioConciliacao._ContaFin;
        arParam[2].Value = _RelatorioConciliacao._DataIni;
        arParam[3].Value = _RelatorioConciliacao._DataFin;
        arParam[4].Value = _CodigoSistema;

        // Options 2 and 3 send 1 and 0, and any other value is sent as is, so 1 stays 1; for 2 and
        // 3 the request's text summary also omits the active-only line.
        if (_RelatorioConciliacao._Ativos == 2)
        {
            _condoAtivos = 1;
        }
        else if (_RelatorioConciliacao._Ativos == 3)
        {
            _condoAtivos = 0;
        }
        else
        {
            _condoAtivos = _RelatorioConciliacao._Ativos;
        }

        arParam[5].Value = _condoAtivos;
        #endregion

        dbCommand.Parameters.AddRange(arParam);

        try
        {
            oDAL.ExecuteQuery(ref dbCommand, ref _RetTable, "table");
            // The result goes onto the request, which is where ImprimirBase looks for it.
            _RelatorioConciliacao.Ds = _RetTable;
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
            dbCommand = null;
            oDAL = null;
            _RetTable = null;
        }
    }
    private void ProcessaQuery_WS()
    {
        DataSet _RetTable = new DataSet();
        string _StrConexao = string.Empty;

        #region Conexão
        if (_StringConexao == string.Empty)
        {
            _StrConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            _StrConexao = _StringConexao;
        }

        csDALTelmerix oDAL = new csDALTelmerix(_StrConexao, "System.Data.SqlClient", false);

        ParamSistema oBancoDados = new ParamSistema();

        if (_CodigoSistema == 0)
        {
            _CodigoSistema = BaseUtility.GetCodigoSistema();
        }

        DbCommand dbCommand = oDAL.Cria_Comando("GLBSP_CONCILIACAO_RELAT_WS");
        dbCommand.CommandType = CommandType.StoredProcedure;
        DbParameter[] arParam = {oDAL.Cria_Parametro("@p_CONTABANC_INICIAL"), oDAL.Cria_Parametro("@p_CONTABANC_FINAL"),
                                 oDAL.Cria_Parametro("@p_DATA_INICIAL"),oDAL.Cria_Parametro("@p_DATA_FINAL"),
                                 oDAL.Cria_Parametro("@p_Randow")};

        // The same random value is sent to the procedure and appended to the name passed to
        // GravaParametros, so the two refer to the same run.
        string rnd = BaseUtility.NumeroRandom(9).ToString();

        for (int i = 0; i < arParam.Length; i++)
        {
            arParam[i].IsNullable = true;
        }

        arParam[0].Value = _RelatorioConciliacao._ContaIni;
        arParam[1].Value = _RelatorioConciliacao._ContaFin;
        arParam[2].Value = _RelatorioConciliacao._DataIni;
        arParam[3].Value = _RelatorioConciliacao._DataFin;
        arParam[4].Value = rnd;
        #endregion

        dbCommand.Parameters.AddRange(arParam);

        try
        {
            // Called before the query and inside the same try, so a failure here stops the query
            // from running.
            oBancoDados.GravaParametros("U", 0, "GLBSP_CONCILIACAO_RELAT_WS_" + rnd, null, null, 50);
            oDAL.ExecuteQuery(ref dbCommand, ref _RetTable, "table");
            _RelatorioConciliacao.Ds = _RetTable;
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
            dbCommand = null;
            oDAL = null;
            _RetTable = null;
        }
    }
    /// <summary>
    /// Inicia a impressão do relatório
    /// </summary>
    /// <param name="bWs">Indica se os dados já foram obtidos pela consulta do serviço web</param>
    private void ImprimirBase(bool bWs)
    {
        try
        {
            // The web service path passes true because ProcessaQuery_WS already filled Ds, and
            // running the standard query would replace it.
            if (!bWs)
            {
                ProcessaQuery();
            }

            // A procedure that returns no tables leaves _Report unchanged rather than failing on
            // the index below.
            if (_RelatorioConciliacao.Ds.Tables.Count == 0)
            {
                return;
            }

            // An empty account table also returns early; when it has rows, tables 2 and 3 must
            // exist or the renaming below throws.
            if (_RelatorioConciliacao.Ds.Tables[1].Rows.Count == 0)
            {
                return;
            }


            _RelatorioConciliacao.Ds.Tables[0].TableName = "LOGO";
            _RelatorioConciliacao.Ds.Tables[1].TableName = "CONTA_BANCARIA";
            _RelatorioConciliacao.Ds.Tables[2].TableName = "MOVIMENTACAO_ADM";
            _RelatorioConciliacao.Ds.Tables[3].TableName = "MOVIMENTACAO_BANC";

            _Report = new StiReport();
            _Report.Load(Resource_Stimul.RelConciliacao);

            oSR = new StimulReportProcess(_Report);

            #region Funcções de usuário/variáveis
            // Variable names must match the template; Condo_Ativos shows 2 for options 2 and 3, so
            // option 3 shows 2 while the query received 0.
            _Report.Dictionary.Variables.Add("DataIni", _RelatorioConciliacao._DataIni);
            _Report.Dictionary.Variables.Add("Datafin", _RelatorioConciliacao._DataFin);
            _Report.Dictionary.Variables.Add("Quebra", _RelatorioConciliacao._Quebra);
            _Report.Dictionary.Variables.Add("Condo_Ativos", _RelatorioConciliacao._Ativos == 2 || _RelatorioConciliacao._Ativos == 3 ? 2 : _RelatorioConciliacao._Ativos);
            #endregion

            // Binds the four named tables so the template's data sources resolve by name.
            _Report.RegData(_RelatorioConciliacao.Ds, false);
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
    /// Gerar o relatório em PDF
    /// </summary>
    public byte[] GerarPdf_WS()
    {
        try
        {
            // Order matters: the web service query fills Ds first, and ImprimirBase is told to
            // skip the standard query so that data is kept.
            ProcessaQuery_WS();
            ImprimirBase(true);

            if (_Report != null)
            {
                // Returns the PDF bytes without writing a file; null means the query gave no
                // account rows.
                return oSR.ExportaPdf();
            }
            return null;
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
    #endregion

    #region "Métodos da Interface IRelatoriosApp"
    public int LinhasAfetadas
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }
    #endregion
    #endregion

}
