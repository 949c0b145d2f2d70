/*
 * Builds a bank statement report from the DataSet held by an ImpressaoExtratoBancario request and
 * hands it back as a Stimulsoft report object, as PDF bytes or as a PDF file. ImprimirBase does
 * all the work in a fixed order. It renames the request's first two tables, then saves the
 * distinct accounts found in the entries table through ListaSelecao to get a key. It passes that
 * key to a stored procedure and merges the returned tables into the same DataSet. Last, it loads
 * the embedded template and registers variables and data. Imprimir, GerarPdf and Relatorio all
 * read the _Report field that ImprimirBase leaves behind. An empty connection string or a zero
 * system code falls back to the BaseUtility values.
 */
using Stimulsoft.Report;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using ObteRa.Properties;
using System.Web.Security;
using SyvaVia;

/// <summary>
/// - Número: Serial Number
/// Descrição: Impressao Extrato Bancário
/// </summary>
/// 

public class ImpressaoExtratoBancarioProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    #region ATRIBUTOS

    /// <summary>
    /// Stays null when the entries table is empty; Imprimir then returns null, GerarPdf writes
    /// nothing and Relatorio returns null.
    /// </summary>
    private StiReport _Report;
    /// <summary>
    /// Export wrapper around _Report; GerarPdf uses the instance created in ImprimirBase rather
    /// than making its own.
    /// </summary>
    private StimulReportProcess oSR;
    protected internal DataSet _oDs;
    /// <summary>
    /// Supplies the input DataSet, file name, bank name and output directory; only the object
    /// constructor sets it, and ImprimirBase needs it to be present.
    /// </summary>
    private ImpressaoExtratoBancario _ImpressaoExtratoBancario;
    private int _idSolicitacao;
    private int _TipoArquivo;
    private int _CodigoSistema;
    private string _ArquivoGerado = string.Empty;
    private string _StringConexao = string.Empty;
    private string _Mensagem_Retorno_ComConteudo = string.Empty;
    private string _Mensagem_Retorno_SemConteudo = string.Empty;

    #endregion

    #region CONSTRUTORES

    /// <summary>
    /// Metodo Construtor
    /// </summary>
    public ImpressaoExtratoBancarioProcess()
    { }

    /// <summary>
    /// The argument must cast to ImpressaoExtratoBancario; a failed cast is rethrown as a plain
    /// Exception that carries only the original message.
    /// </summary>
    public ImpressaoExtratoBancarioProcess(object oImpressaoExtratoBancario)
    {
        try
        {
            this._ImpressaoExtratoBancario = (ImpressaoExtratoBancario)oImpressaoExtratoBancario;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }


    /// <summary>
    /// Destrutor
    /// </summary>
    ~ImpressaoExtratoBancarioProcess()
    {
        // The cleanup below runs only when a connection string was assigned; otherwise the
        // finalizer does nothing at all.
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

            if (_ImpressaoExtratoBancario != null)
            {
                _ImpressaoExtratoBancario = null;
            }
            Dispose();
        }
    }

    #endregion

    #region DISPOSE

    /// <summary>
    /// Only suppresses finalization, so an explicit Dispose call also skips the report disposal
    /// done in the finalizer.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
    #endregion
    #region Imprimir

#pragma warning disable CA1822 // Marque os membros como static
#pragma warning disable CA1024 // Use propriedades quando apropriado
#pragma warning disable CA1044 // As propriedades não devem ser gravadas apenas
    /// <summary>
    /// Fixed value, independent of whatever was stored in the TipoArquivo property.
    /// </summary>
    public int TipoArquivoSaida()
    {
        return 2;
    }

#pragma warning restore CA1024 // Use propriedades quando apropriado
#pragma warning restore CA1822 // Marque os membros como static
#pragma warning restore CA1044 // As propriedades não devem ser gravadas apenas

#pragma warning disable CA1024 // Use propriedades quando apropriado
    /// <summary>
    /// GerarPdf joins this name to the request's DiretorioGerado with a backslash and records it in
    /// ArquivoGerado.
    /// </summary>
    public string NomeArqSaida()
    {
        return  "ExtratoBancario.pdf";
    }
#pragma warning restore CA1024 // Use propriedades quando apropriado

    /// <summary>
    /// When left empty, AlimentaSgLista and ProcessaQuery take BaseUtility.Retorna_StringConexao()
    /// and ParametrosQuebraPagina uses the parameterless ParamSistema; the finalizer and the
    /// finally block in Imprimir also test it.
    /// </summary>
    public string StringConexao
    {
        get { return _StringConexao; }
        set { _StringConexao = value; }
    }

    /// <summary>
    /// Zero makes the stored procedure call and the parameter lookup use
    /// BaseUtility.GetCodigoSistema() instead.
    /// </summary>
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
    /// Builds a fresh export wrapper over the current _Report, so it works after Imprimir has
    /// cleared oSR; it returns null if no report was built.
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
    /// GoException and GoExceptionOperacional are rethrown with their own type, and any other
    /// exception becomes a GoException; only the message text is carried over.
    /// </summary>
    public object Imprimir()
    {
        try
        {
            ImprimirBase();
            if (_Report != null)
            {
                return _Report;
            }else
            {
                return null;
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
        finally
        {
            // With no explicit connection string the wrapper reference is dropped after each call;
            // the returned report object is unaffected.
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
            // Table index 1 holds the entries; when it has no rows, no key is written, no query
            // runs and _Report keeps its previous value.
            if (_ImpressaoExtratoBancario._oDs.Tables[1].Rows.Count == 0)
            {
                return;
            }

            // AlimentaSgLista reads the entries table by the name LANCAMENTOS, so the renaming has
            // to happen before it is called.
            _ImpressaoExtratoBancario._oDs.Tables[0].TableName = "ARQUIVO";
            _ImpressaoExtratoBancario._oDs.Tables[1].TableName = "LANCAMENTOS";

            // AlimentaSgLista fills chave from ListaSelecao.Gravar and ProcessaQuery sends it as
            // @p_Chave, so these two calls must keep this order.
            int chave = 0;
            AlimentaSgLista(ref chave);

            ProcessaQuery(chave);

            _Report = new StiReport();
            // The template comes from the assembly resources; the three variables are added to its
            // dictionary after loading.
            _Report.Load(global::ObteRa.Properties.Resource_Stimul.ImpressaoExtratoBancario);
            oSR = new StimulReportProcess(_Report);
            _Report.Dictionary.Variables.Add("nomeArquivo", _ImpressaoExtratoBancario._Nome_Arquivo);
            _Report.Dictionary.Variables.Add("nomeBanco", _ImpressaoExtratoBancario._NomeBanco);
            // SepararConta is read from the system parameters each time the report is built.
            _Report.Dictionary.Variables.Add("SepararConta", this.ParametrosQuebraPagina());

            // Registers ARQUIVO and LANCAMENTOS, plus LOGO and CONTAS_BANCARIAS when ProcessaQuery
            // merged them; Synchronize then updates the dictionary from the registered data.
            _Report.RegData(_ImpressaoExtratoBancario._oDs, false);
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
    /// Saves one row per distinct bank account found in the entries and returns the key that Gravar
    /// produces for that set. Example: five entries spread over two accounts give two saved rows.
    /// </summary>
    protected void AlimentaSgLista(ref int chave)
    {
        ListaSelecao oListaSelecao = null;
        DataTable objDT = null;

        try
        {
            string _Str_Local_Conexao = string.Empty;

            objDT = new DataTable();

            objDT.Columns.Add("cod_banco", typeof(Int32));
            objDT.Columns.Add("agencia", typeof(String));
            objDT.Columns.Add("dac_agencia", typeof(String));
            objDT.Columns.Add("conta_corrente", typeof(String));
            objDT.Columns.Add("dac_conta_corrente", typeof(String));

            // ToTable with distinct set to true keeps one row per combination of the five columns;
            // the copy maps them by position onto the lowercase names, so BANCO becomes cod_banco.
            foreach (DataRow dr in _ImpressaoExtratoBancario._oDs.Tables["LANCAMENTOS"].DefaultView.ToTable("distinct", true, new string[] { "BANCO", "AGENCIA", "DAC_AGENCIA", "CONTA_CORRENTE", "DAC_CONTA_CORRENTE" }).Rows)
            {
                objDT.Rows.Add(new object[] { dr["BANCO"], dr["AGENCIA"], dr["DAC_AGENCIA"], dr["CONTA_CORRENTE"], dr["DAC_CONTA_CORRENTE"] });
            }

            // Only an exactly empty string selects the BaseUtility default; any other value is
            // used as given.
            if (_StringConexao == string.Empty)
                _Str_Local_Conexao = BaseUtility.Retorna_StringConexao();
            else
                _Str_Local_Conexao = _StringConexao;

            oListaSelecao = new ListaSelecao(_Str_Local_Conexao);
            chave = oListaSelecao.Gravar(objDT);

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
            // The temporary table is disposed whether or not Gravar succeeded.
            oListaSelecao = null;

            if (objDT != null)
                objDT.Dispose();
        }
    }

    /// <summary>
    /// Runs the report procedure for the saved account key and adds its result tables to the
    /// request's DataSet.
    /// </summary>
    private void ProcessaQuery(int chave)
    {
        DataSet oDs = new DataSet();
        string _Str_Local_Conexao = string.Empty;

        if (_StringConexao == string.Empty)
            _Str_Local_Conexao = BaseUtility.Retorna_StringConexao();
        else
            _Str_Local_Conexao = _StringConexao;

        csDALTelmerix objDAL = new csDALTelmerix(_Str_Local_Conexao);
        DbCommand oComm = objDAL.Cria_Comando("GLBSP_IMPRESSAO_EXTRATO_BANCARIO");
        oComm.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParameter = new DbParameter[2];
        objParameter[0] = objDAL.Cria_Parametro("@p_Chave");
        objParameter[1] = objDAL.Cria_Parametro("@p_Cod_Sistema");

        for (int i = 0; i < objParameter.Length; i++)
            objParameter[i].IsNullable = true;

        objParameter[0].Value = chave;
        // Example: with CodigoSistema left at 0, the value from BaseUtility.GetCodigoSistema() is
        // sent instead.
        objParameter[1].Value = (_CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema);

        oComm.Parameters.AddRange(objParameter);

        try
        {
            objDAL.ExecuteQuery(ref oComm, ref oDs, "table");
           
            // Merging happens only when the second result table has rows; after renaming to LOGO
            // and CONTAS_BANCARIAS, Merge adds both tables next to ARQUIVO and LANCAMENTOS.
            if (oDs.Tables.Count > 0 && oDs.Tables[1].Rows.Count > 0)
            {
                oDs.Tables[0].TableName = "LOGO";
                oDs.Tables[1].TableName = "CONTAS_BANCARIAS";

                _ImpressaoExtratoBancario._oDs.Merge(oDs);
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
            oComm = null;
            objDAL = null;
            oDs = null;
        }
    }

    /// <summary>
    /// Scans the list returned by ListaParametros from index 1 onward for the parameter name and
    /// reads the item right after it. Only the exact text "True" gives true, the last match wins,
    /// and no match gives false.
    /// </summary>
    protected bool ParametrosQuebraPagina()
    {
        ArrayList Lst = null;

        try
        {
            ParamSistema objParam = string.IsNullOrWhiteSpace(_StringConexao) ? new ParamSistema() : new ParamSistema(_StringConexao);
            Lst = new ArrayList();
            bool Separar_ContaCorrente = false;

            // The name is wrapped in single quotes for the query, while the loop compares against
            // the unquoted name.
            string sParam = "'IMPRESSAO_EXTRATO_CONTA_BANCARIA_SEPARAR'";

            Lst = objParam.ListaParametros((byte)0, sParam, _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema);

            for (int i = 1; i < Lst.Count; i++)
            {
                if (Lst[i].ToString() == "IMPRESSAO_EXTRATO_CONTA_BANCARIA_SEPARAR")
                {
                    if (Lst[i + 1].ToString() == "True")
                        Separar_ContaCorrente = true;
                    else
                        Separar_ContaCorrente = false;
                }

            }
            return Separar_ContaCorrente;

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
    /// Writes DiretorioGerado\ExtratoBancario.pdf and records the file name. When the entries table
    /// is empty, nothing is written and ArquivoGerado keeps its previous value.
    /// </summary>
    public void GerarPdf()
    {
        try
        {
            string arqSaida = NomeArqSaida();

            this.ImprimirBase();
            if (_Report != null)
            {
                this.oSR.ExportaPdf(_ImpressaoExtratoBancario.DiretorioGerado + "\\" + arqSaida);
                _ArquivoGerado = arqSaida;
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

#pragma warning disable CA1024 // Use propriedades quando apropriado
    /// <summary>
    /// Empty until GerarPdf has exported a file.
    /// </summary>
    public string ArquivoGerado { get { return _ArquivoGerado; } }
#pragma warning restore CA1024 // Use propriedades quando apropriado

#pragma warning disable CA1024 // Use propriedades quando apropriado
    public int Codigo_Empresa { get { throw new Exception("The method or operation is not implemented."); } }
#pragma warning restore CA1024 // Use propriedades quando apropriado

    public int IdSolicitacao { get { return this._idSolicitacao; } set { this._idSolicitacao = value; } }


#pragma warning disable CA1024 // Use propriedades quando apropriado
    public int LinhasAfetadas { get { throw new Exception("The method or operation is not implemented."); } }
#pragma warning restore CA1024 // Use propriedades quando apropriado


    public int TipoArquivo { get { return this._TipoArquivo; } set { this._TipoArquivo = value; } }

    #endregion
}
