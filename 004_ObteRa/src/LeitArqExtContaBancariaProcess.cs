/*
 * Stores imported bank statement files and their lines, runs the reconciliation procedure on them,
 * and builds a PDF report of imported files. GravaArquivo inserts one header row into cbarquiv and
 * returns its new identity. GravaDetalhes uses that identity as id_arquiv for every statement line
 * it inserts into cblancto, then calls ProcessarConciliacao. ProcessarConciliacao runs
 * GLBSP_PROCESSA_CONCILIACAO and, when nothing was affected, leaves an "already processed" message
 * in the session and in Mensagem_Retorno_SemConteudo. For the report, either Imprimir overload
 * copies its settings into fields and calls ImprimirBase, which fetches data through
 * ProcessaQuery, loads the template and binds the data; Relatorio and GerarPdf then export the
 * report built that way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Web;
using DALTelmerix;
using ObteRa.Properties;
using Stimulsoft.Report;
using System.Xml.Serialization;
using SyvaVia;

[Serializable()]
public class LeitArqExtContaBancariaProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    #region Atributos
    #region Protegidos
    /// <summary>
    /// Filled by ProcessaQuery; ImprimirBase renames table 0 to LOGO and table 1 to LANCAMENTOS and
    /// binds the whole set to the report.
    /// </summary>
    protected internal DataSet _oDs;
    protected internal DataSet _oDsLeit;
    #endregion

    #region Privados
    /// <summary>
    /// Built by ImprimirBase; it stays null when the query's second table is empty, and then
    /// Relatorio and both Imprimir overloads return null and GerarPdf writes no file.
    /// </summary>
    private StiReport _Report;
    /// <summary>
    /// Exporter wrapping _Report; Imprimir may clear it, and Relatorio builds a fresh one on each
    /// call, so Relatorio does not depend on it.
    /// </summary>
    private StimulReportProcess oSR;

    /// <summary>
    /// File name without directory, set by GerarPdf only after a PDF was written; it stays empty
    /// otherwise.
    /// </summary>
    private string _ArquivoGerado = string.Empty;

    /// <summary>
    /// When empty, ProcessarConciliacao and ProcessaQuery fall back to
    /// BaseUtility.Retorna_StringConexao and use the administrator checks that take no connection;
    /// the finalizer also cleans up only when this is set.
    /// </summary>
    private string _StringConexao = string.Empty;
    private string _Mensagem_Retorno_ComConteudo = string.Empty;
    private string _Mensagem_Retorno_SemConteudo = string.Empty;

    /// <summary>
    /// Request object, set only by the one-argument constructor; the parameterless Imprimir copies
    /// all its settings, and GerarPdf reads its DiretorioGerado.
    /// </summary>
    private LeitArqExtContaBancaria _LeitArqExtContaBancaria;

    private int _idSolicitacao;
    private int _TipoArquivo;
    private int _Chave;
    private DateTime? _Data;
    private string _Nome_Arquivo;
    private string _NomeBanco;
    private bool _separarConta;
    private bool _imprimirCodLancto;

    private string _Usuario;

    /// <summary>
    /// Comma-separated list of ids, set by GravarProcessamento and split by ListaLancto.
    /// </summary>
    private string _lancto;

    /// <summary>
    /// Zero means not set; the parameterless Imprimir and ProcessarConciliacao then fall back to
    /// BaseUtility.GetCodigoSistema.
    /// </summary>
    private int _CodigoSistema;
    #endregion
    #endregion

    #region Construtores
    public LeitArqExtContaBancariaProcess()
    {

    }

    /// <summary>
    /// Casts the request object; a null argument leaves the field null, and an object of another
    /// type fails the cast and is rethrown as a plain Exception that carries only the message.
    /// </summary>
    public LeitArqExtContaBancariaProcess(object oLeitArqExtContaBancaria)
    {
        try
        {
            _LeitArqExtContaBancaria = (LeitArqExtContaBancaria)oLeitArqExtContaBancaria;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    #endregion

    #region Destrutores
    /// <summary>
    /// Runs cleanup only when a connection string was set; it disposes the report and then calls
    /// Dispose, which only suppresses finalization.
    /// </summary>
    ~LeitArqExtContaBancariaProcess()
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
            if (_LeitArqExtContaBancaria != null)
            {
                _LeitArqExtContaBancaria = null;
            }

            this.Dispose();
        }
    }
    #endregion

    #region Metodos
    #region Publicos
    /// <summary>
    /// Releases nothing itself; it only stops the finalizer from running later.
    /// </summary>
    public void Dispose()
    {
        System.GC.SuppressFinalize(this);
    }
    public int TipoArquivoSaida()
    {
        return 2;
    }
    public string NomeArqSaida()
    {
        return "LeitArqExtContaBancaria.pdf";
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
    /// Needs _Report from an earlier Imprimir or GerarPdf call, otherwise it returns null; each
    /// call makes a new exporter and returns the PDF bytes.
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
    /// <summary>
    /// Reads only the first row of oDt for BANCO, DATA_ARQUIVO and TAMANHO, all passed as strings;
    /// a null or empty table returns null without touching the database.
    /// </summary>
    public string GravaArquivo(string nomeArquivo, DataTable oDt, string Usuario)
    {
        if (oDt == null || oDt.Rows.Count == 0)
        {
            return null;
        }

        csDALTelmerix oDAL = new csDALTelmerix();
        // The batch inserts the header and then selects @@IDENTITY, the last identity value made
        // on that connection, so the single returned value is the new cbarquiv id; the insert just
        // made ensures the table has a row for the top 1 select.
        DbCommand dbCommand = oDAL.Cria_Comando(@"insert into cbarquiv (arquivo, banco, data_arquivo, data_leitura, usuario, tamanho) select @p_nomeArquivo, @p_oDt_BANCO, @p_oDt_DATA_ARQUIVO, @p_DateTime,@p_Usuario, @p_oDt_TAMANHO select top 1 @@IDENTITY from cbarquiv ");
        dbCommand.CommandType = CommandType.Text;
        DbParameter[] dbParameter = {oDAL.Cria_Parametro("@p_nomeArquivo", nomeArquivo),
                                     oDAL.Cria_Parametro("@p_oDt_BANCO", oDt.Rows[0]["BANCO"].ToString()),
                                     oDAL.Cria_Parametro("@p_oDt_DATA_ARQUIVO", oDt.Rows[0]["DATA_ARQUIVO"].ToString()),
                                     oDAL.Cria_Parametro("@p_DateTime", DateTime.Now),
                                     oDAL.Cria_Parametro("@p_Usuario", Usuario),
                                     oDAL.Cria_Parametro("@p_oDt_TAMANHO", oDt.Rows[0]["TAMANHO"].ToString())};

        dbCommand.Parameters.AddRange(dbParameter);

        string _Id = string.Empty;
        // _Id receives the identity read by the batch; GravaDetalhes expects this value as its id
        // argument.
        oDAL.ExecuteQuery(ref dbCommand, ref _Id);

        return _Id;
    }
    /// <summary>
    /// Expects the id returned by GravaArquivo; all row commands are built first and executed
    /// afterwards, so a bad row value that throws while building stops the method before any
    /// insert.
    /// </summary>
    public void GravaDetalhes(string id, DataTable oDt, string Usuario)
    {
        if (oDt == null || oDt.Rows.Count == 0)
        {
            return;
        }

        // The connection is kept open between the line inserts, so they all run in one transaction.
        csDALTelmerix oDAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", true);
        DbCommand dbCommand = null;

        string sqlCommand = " INSERT INTO cblancto (id_arquiv, banco, agencia, dac_agencia, conta_corrente, dac_conta_corrente, numero_arquivo, tipo_registro, data, valor, sinal, categoria, codigo, historico, docto, seq_registro) ";
        string sqlValores = " select @p_id_arquiv, @p_banco, @p_agencia, @p_dac_agencia, @p_conta_corrente, @p_dac_conta_corrente, @p_numero_arquivo, @p_tipo_registro, @p_data, @p_valor, @p_sinal, @p_categoria, @p_codigo, @p_historico, @p_docto, @p_seq_registro ";
        List<DbCommand> lstComandos = new List<DbCommand>();

        foreach (DataRow dr in oDt.AsEnumerable())
        {
            // Blank cells get defaults: CATEGORIA becomes "0", CODIGO, HISTORICO and DOCTO become
            // empty strings; a DBNull cell gives an empty ToString, so null cells take the same
            // defaults.
            string _Categoria = "0";

            if (!string.IsNullOrEmpty(dr["CATEGORIA"].ToString()))
            {
                _Categoria = dr["CATEGORIA"].ToString();
            }
            string _Codigo = string.Empty;
            if (!string.IsNullOrEmpty(dr["CODIGO"].ToString()))
            {
                _Codigo = dr["CODIGO"].ToString();
            }

            string _Historico = string.Empty;
            if (!string.IsNullOrEmpty(dr["HISTORICO"].ToString()))
            {
                _Historico = dr["HISTORICO"].ToString();
            }

            string _Docto = string.Empty;
            if (!string.IsNullOrEmpty(dr["DOCTO"].ToString()))
            {
                _Docto = dr["DOCTO"].ToString();
            }

            // Kept as object so a blank sequence can be stored as SQL NULL, not as an empty
            // string.
            object _SeqRegistro = DBNull.Value;
            if (!string.IsNullOrEmpty(dr["SEQ_REGISTRO"].ToString()))
            {
                _SeqRegistro = dr["SEQ_REGISTRO"].ToString();
            }

            // "set dateformat dmy" makes the server read the DATA string with the day first, since
            // the date is sent as text rather than as a typed value.
            DbCommand dbComandoLinha = oDAL.Cria_Comando("set dateformat dmy " + sqlCommand + sqlValores);
            // VALOR swaps commas for dots so the server reads the decimal part, for example
            // "1234,56" becomes "1234.56"; every other column is sent as its text.
            DbParameter[] dbParameter = {oDAL.Cria_Parametro("@p_id_arquiv", id),
                                         oDAL.Cria_Parametro("@p_banco", dr["BANCO"].ToString()),
                                         oDAL.Cria_Parametro("@p_agencia", dr["AGENCIA"].ToString()),
                                         oDAL.Cria_Parametro("@p_dac_agencia", dr["DAC_AGENCIA"].ToString()),
                                         oDAL.Cria_Parametro("@p_conta_corrente", dr["CONTA_CORRENTE"].ToString()),
                                         oDAL.Cria_Parametro("@p_dac_conta_corrente", dr["DAC_CONTA_CORRENTE"].ToString()),
                                         oDAL.Cria_Parametro("@p_numero_arquivo", dr["NUMERO_ARQUIVO"].ToString()),
                                         oDAL.Cria_Parametro("@p_tipo_registro", dr["TIPO_REGISTRO"].ToString()),
                                         oDAL.Cria_Parametro("@p_data", dr["DATA"].ToString()),
                                         oDAL.Cria_Parametro("@p_valor", dr["VALOR"].ToString().Replace(",", ".")),
                                         oDAL.Cria_Parametro("@p_sinal", dr["SINAL"].ToString()),
                                         oDAL.Cria_Parametro("@p_categoria", _Categoria),
                                         oDAL.Cria_Parametro("@p_codigo", _Codigo),
                                         oDAL.Cria_Parametro("@p_historico", _Historico),
                                         oDAL.Cria_Parametro("@p_docto", _Docto),
                                         oDAL.Cria_Parametro("@p_seq_registro", _SeqRegistro)};

            dbComandoLinha.Parameters.AddRange(dbParameter);
            lstComandos.Add(dbComandoLinha);
        }

        try
        {
            // Each line is inserted by its own call, all in one transaction: a failure part-way
            // undoes the earlier lines of the file.
            DbTransaction dbTransacao = oDAL.BeginTransaction();
            try
            {
                foreach (DbCommand dbComandoLinha in lstComandos)
                {
                    // Held in the outer variable so the finally block can clear it.
                    dbCommand = dbComandoLinha;
                    dbCommand.Transaction = dbTransacao;
                    oDAL.ExecuteNonQuery(ref dbCommand);
                }
            }
            catch
            {
                // Rolls back before rethrowing, so none of this file's lines remain; the cbarquiv
                // header row was inserted by GravaArquivo on its own and is outside this
                // transaction.
                oDAL.Rollback();
                throw;
            }
            oDAL.Commit();
            // Runs only after the commit, so reconciliation sees the whole file; a non-numeric id
            // throws here, and the committed lines are then not undone.
            ProcessarConciliacao(Convert.ToInt32(id), Usuario);
        }
        catch (GoException ex)
        {
            // Each handler rethrows a new exception of the same kind with only the message; any
            // other type becomes a plain Exception.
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
        }
    }
    /// <summary>
    /// Runs GLBSP_PROCESSA_CONCILIACAO for one file id with an 8000-second timeout; when the result
    /// has no rows or its linhas_afetadas is 0, the file is treated as already processed.
    /// </summary>
    public void ProcessarConciliacao(int id, string usuario)
    {
        DataTable tblResult = new DataTable();
        string _StrConexao = string.Empty;
        // A fresh key for each call, from BaseUtility.ChaveLista, shadowing the field of the same
        // name.
        int _Chave = BaseUtility.ChaveLista();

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
        DbCommand dbCommand = oDAL.Cria_Comando("GLBSP_PROCESSA_CONCILIACAO");
        dbCommand.CommandType = CommandType.StoredProcedure;
        dbCommand.CommandTimeout = 8000;
        DbParameter[] arParam = {oDAL.Cria_Parametro("@p_Id"),
                                 oDAL.Cria_Parametro("@p_Chave"),
                                 oDAL.Cria_Parametro("@p_UserName")};
        arParam[0].Value = id;
        arParam[1].Value = _Chave;

        // @p_UserName is left unset for administrators and gets the user name for everyone else;
        // which administrator check runs depends on whether a connection string was set.
        if (_StringConexao == string.Empty)
        {
            if (!BaseUtility.GetUsuarioAdministrador(usuario))
            {
                arParam[2].Value = usuario;
            }
        }
        else
        {
            if (!BaseUtility.GetUsuarioAdministrador(usuario, _CodigoSistema, _StringConexao))
            {
                arParam[2].Value = usuario;
            }
        }
        #endregion

        dbCommand.Parameters.AddRange(arParam);

        try
        {
            oDAL.ExecuteQuery(ref dbCommand, ref tblResult);

            // int.Parse throws on a non-integer cell; a DBNull cell gives an empty string and
            // throws a FormatException.
            if (tblResult.Rows.Count == 0 || int.Parse(tblResult.Rows[0]["linhas_afetadas"].ToString()) == 0)
            {
                var CodigoSistema = _CodigoSistema != 0 ? _CodigoSistema : BaseUtility.GetCodigoSistema();

                // HttpContext.Current is null outside a web request, so this path needs a running
                // request with a session.
                System.Web.SessionState.HttpSessionState Sessao = HttpContext.Current.Session;
                
                // System code 90 writes the IMV key and 85 writes the CND key; any other code,
                // including the fallback from BaseUtility, writes the GER key.
                switch (CodigoSistema)
                {
                    case 90:
                        Sessao["MENSAGEMIMV@LeitArqExtContaBancaria"] = "Processamento não efetuado! O arquivo informado já foi processado.";
                        break;
                    case 85:
                        Sessao["MENSAGEMCND@LeitArqExtContaBancaria"] = "Processamento não efetuado! O arquivo informado já foi processado.";
                        break;
                    default:
                        Sessao["MENSAGEMGER@LeitArqExtContaBancaria"] = "Processamento não efetuado! O arquivo informado já foi processado.";
                        break;
                }

                // The same text is kept on the instance for callers that read
                // Mensagem_Retorno_SemConteudo instead of the session.
                _Mensagem_Retorno_SemConteudo = "Processamento não efetuado! O arquivo informado já foi processado.";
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
    /// <summary>
    /// Processes each id in order: "12, 15" calls ProcessarConciliacao for 12 and then 15, since
    /// Convert.ToInt32 accepts surrounding spaces; an empty entry such as in "12,,15" throws after
    /// 12 was already processed.
    /// </summary>
    public void GravarProcessamento(string id_lancto, string usuario)
    {
        _lancto = id_lancto;

        try
        {
            List<string> lstLancto = ListaLancto();

            foreach (string lancto in lstLancto)
            {
                int id = Convert.ToInt32(lancto);
                ProcessarConciliacao(id, usuario);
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
    /// <summary>
    /// Splits only on commas; a null _lancto throws before any id is processed.
    /// </summary>
    private List<string> ListaLancto()
    {
        List<string> lstLancto = new List<string>();
        lstLancto.AddRange(_lancto.Split(','));
        return lstLancto;
    }
    #endregion
    #region Privados
    /// <summary>
    /// Runs GLBSP_RELATORIO_ARQUIVOS_CONCILIACAO with _Chave, _CodigoSistema and the user, so one
    /// of the Imprimir overloads must set those fields first; _CodigoSistema is sent as it stands,
    /// even zero.
    /// </summary>
    private void ProcessaQuery()
    {
        DataSet _RetTable = new DataSet();
        string _StrConexao = string.Empty;

        #region Cnexão
        if (_StringConexao == string.Empty)
        {
            _StrConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            _StrConexao = _StringConexao;
        }

        csDALTelmerix oDAL = new csDALTelmerix(_StrConexao, "System.Data.SqlClient", false);
        DbCommand dbCommand = oDAL.Cria_Comando("GLBSP_RELATORIO_ARQUIVOS_CONCILIACAO");
        dbCommand.CommandType = CommandType.StoredProcedure;
        DbParameter[] arParam = {
                                    oDAL.Cria_Parametro("@p_Chave"), 
                                    oDAL.Cria_Parametro("@p_Cod_Sistema"),
                                    oDAL.Cria_Parametro("@p_UserName"),
                                };

        for (int i = 0; i < arParam.Length; i++)
        {
            arParam[i].IsNullable = true;
        }

        arParam[0].Value = _Chave;
        arParam[1].Value = _CodigoSistema;

        // Uses the administrator check that takes no arguments rather than checking _Usuario;
        // administrators send a null user, others send _Usuario.
        if (BaseUtility.GetUsuarioAdministrador())
        {
            arParam[2].Value = null;
        }
        else
        {
            arParam[2].Value = _Usuario;
        }
        #endregion

        dbCommand.Parameters.AddRange(arParam);

        try
        {
            // The DataSet filled here keeps its tables in the order the procedure returns them;
            // ImprimirBase relies on that order when naming them.
            oDAL.ExecuteQuery(ref dbCommand, ref _RetTable, "table");
            _oDs = _RetTable;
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
            // Clearing the local leaves _oDs pointing at the filled DataSet.
            _RetTable = null;
        }
    }
    /// <summary>
    /// Prepara os dados para impressão
    /// </summary>
    public object Imprimir()
    {
        try
        {
            // Copies every setting from the request object, which must have been given to the
            // constructor; _CodigoSistema keeps a value already set and otherwise falls back to
            // BaseUtility.
            _Chave = _LeitArqExtContaBancaria._Chave;
            _CodigoSistema = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;
            _Nome_Arquivo = _LeitArqExtContaBancaria._Nome_Arquivo;
            _NomeBanco = _LeitArqExtContaBancaria._NomeBanco;
            _Data = _LeitArqExtContaBancaria._Data;
            _Usuario = _LeitArqExtContaBancaria._Usuario;
            _oDsLeit = _LeitArqExtContaBancaria._oDs;
            _separarConta = _LeitArqExtContaBancaria._separarConta;
            _imprimirCodLancto = _LeitArqExtContaBancaria._imprimirCodLancto;

            ImprimirBase();

            if (_Report != null)
            {
                return _Report;
            }
            return null;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            // Any other exception is turned into a GoException here, whereas the seven-argument
            // overload rethrows a plain Exception.
            throw new GoException(ex.Message.ToString());
        }
        finally
        {
            // The exporter is dropped only when no connection string was set; Relatorio builds its
            // own, so export still works afterwards.
            if (string.IsNullOrWhiteSpace(_StringConexao))
            {
                oSR = null;
            }
        }
    }
    /// <summary>
    /// Takes every setting as arguments and never reads the request object, so it also works after
    /// the parameterless constructor; CodigoSistema is stored unchanged, including zero.
    /// </summary>
    public StiReport Imprimir(int chave, int CodigoSistema, string cod_banco, string nomeArquivo, bool separarConta, bool imprimirCodLancto, string usuario)
    {
        try
        {
            _Chave = chave;
            _CodigoSistema = CodigoSistema;
            _NomeBanco = cod_banco;
            _Nome_Arquivo = nomeArquivo;
            _separarConta = separarConta;
            _imprimirCodLancto = imprimirCodLancto;
            _Usuario = usuario;

            ImprimirBase();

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
        finally
        {
            if (string.IsNullOrWhiteSpace(_StringConexao))
            {
                oSR = null;
            }
        }
    }
    /// <summary>
    /// Returns early when table 1 has no rows, leaving _Report as it was: null on a first run, or a
    /// report this instance built earlier; fewer than two tables makes the row check throw.
    /// </summary>
    private void ImprimirBase()
    {
        try
        {
            ProcessaQuery();

            if (_oDs.Tables[1].Rows.Count == 0)
            {
                return;
            }

            _oDs.Tables[0].TableName = "LOGO";
            _oDs.Tables[1].TableName = "LANCAMENTOS";

            _Report = new StiReport();
            // The layout comes from the embedded resource; the table and variable names set here
            // must match the names it uses.
            _Report.Load(Resource_Stimul.LeitExtratoContaBancaria);

            oSR = new StimulReportProcess(_Report);

            #region Funcções de usuário/variáveis
            // Passed as report variables so the template can show the file and bank names and
            // switch account grouping and the entry code column.
            _Report.Dictionary.Variables.Add("nomeArquivo", _Nome_Arquivo);
            _Report.Dictionary.Variables.Add("nomeBanco", _NomeBanco);
            _Report.Dictionary.Variables.Add("SepararConta", _separarConta);
            _Report.Dictionary.Variables.Add("ImprimirCodLancto", _imprimirCodLancto);
            #endregion

            // Registers the whole DataSet so the template finds LOGO and LANCAMENTOS by name;
            // Synchronize then brings the report dictionary in line with the registered data.
            _Report.RegData(_oDs, false);
            _Report.Dictionary.Synchronize();
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new GoException(ex.Message.ToString());
        }
    }
    /// <summary>
    /// Does not copy settings from the request object, so the fields must already hold the chave,
    /// system code and user that ProcessaQuery sends.
    /// </summary>
    public void GerarPdf()
    {
        try
        {
            string nomeArq = string.Empty;

            // Name is a prefix, the time as ddMMyyHHmmss and the milliseconds padded to three
            // digits, so 7 ms gives "007" and 45 ms gives "045".
            nomeArq = "LeitArqExtContaBancariaProcess-" + System.DateTime.Now.ToString("ddMMyyHHmmss") + System.DateTime.Now.Millisecond.ToString("00#") + ".pdf";

            ImprimirBase();

            if (_Report != null)
            {
                // Writes into the request object's DiretorioGerado, joined with a backslash, and
                // records the name only after the export returns.
                oSR.ExportaPdf(_LeitArqExtContaBancaria.DiretorioGerado + "\\" + nomeArq);
                _ArquivoGerado = nomeArq;
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new GoException(ex.Message.ToString());
        }
    }
    #endregion
    #endregion

    #region "Propriedades"
    public string ArquivoGerado
    {
        get { return this._ArquivoGerado; }
    }
    #region Métodos da Interface IRelatorioObjProcess
    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }
    public int IdSolicitacao
    {
        get { return _idSolicitacao; }
        set { _idSolicitacao = value; }
    }
    #region Métodos da Interface IRelatoriosApp
    public int LinhasAfetadas
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }
    #endregion
    public int TipoArquivo
    {
        get { return _TipoArquivo; }
        set { _TipoArquivo = value; }
    }
    #endregion
    #endregion
}
