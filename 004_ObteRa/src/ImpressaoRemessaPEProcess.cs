/*
 * Builds a PDF report of a remittance's payments from a print request. A caller either passes an
 * ImpressaoRemessaPE to the object constructor and calls Imprimir(), or calls an Imprimir overload
 * with the values directly. Both paths copy the inputs into the _lancamentos, _banco and related
 * fields and then run ImprimirBase. ImprimirBase calls ProcessaQuery to fill _oDs from a stored
 * procedure, checks and names its tables, and loads layout flags through PesquisarParametros. It
 * then optionally rewrites payment links and binds the data to an embedded report layout.
 * Relatorio exports that report as PDF bytes, so it has to follow a successful Imprimir call.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;

using Stimulsoft.Report;


using DALTelmerix;
using SyvaVia;

public class ImpressaoRemessaPEProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    /// <summary>
    /// Only the object constructor sets this; Imprimir() without arguments reads its fields and
    /// fails with a plain Exception when it is null.
    /// </summary>
    private ImpressaoRemessaPE _ImpressaoRemessaPE = null;

    // Relatorio
    private StiReport _Report = null;
    /// <summary>
    /// Wraps _Report and does the PDF export in Relatorio; ImprimirBase creates both together.
    /// </summary>
    private StimulReportProcess oSR;
    /// <summary>
    /// ProcessaQuery fills this. ImprimirBase then expects at least six tables and renames them
    /// Logotipo, ContasLideres, ContasBancarias, Pagamentos, ResumoContaBancaria and
    /// ResumoPagamentos, in that order.
    /// </summary>
    protected internal DataSet _oDs = null;

    private int _IdSolicitacao;

    private string _ArquivoGerado = string.Empty;

    // Variaveis de controle dos parametros 
    protected internal string _lancamentos1 = string.Empty;
    protected internal string _lancamentos2 = string.Empty;
    protected internal string _lancamentos3 = string.Empty;
    protected internal string _nomearquivo = string.Empty;

    protected internal int? _banco;
    protected internal int _nroRemessa;
    /// <summary>
    /// These flags and _Classificacao are not caller inputs. PesquisarParametros sets each one when
    /// its key is returned; otherwise it keeps its earlier value (false or 0 on a new instance).
    /// They then become report variables.
    /// </summary>
    protected internal bool _SeparaPag;
    protected internal bool _ImpLinhaDig;
    protected internal int _Classificacao;
    protected internal bool _IncluirLinks;
    protected internal bool _ImpTotaisDias;
    protected internal bool _ImpResumoPagto;
    protected internal bool _CobrancaOnline;
    protected internal int _Chave;

    /// <summary>
    /// Blank means defaults: BaseUtility.Retorna_StringConexao() for the query, and the
    /// parameterless ParamSistema and LicencaFuncionalidades constructors.
    /// </summary>
    private string _StringConexao               = String.Empty;
    private int _CodigoSistema;
    private string _Mensagem_Retorno_ComConteudo = String.Empty;
    private string _Mensagem_Retorno_SemConteudo = String.Empty;

    public ImpressaoRemessaPEProcess()
    {
    }

    /// <summary>
    /// Casts the argument to ImpressaoRemessaPE. Any other type fails the cast, and the failure
    /// surfaces as a plain Exception with the cast message.
    /// </summary>
    public ImpressaoRemessaPEProcess(object ImpressaoRemessaPE)
    {
        try { this._ImpressaoRemessaPE = (ImpressaoRemessaPE)ImpressaoRemessaPE; }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Returns PDF bytes only once _Report exists; on a fresh instance it returns null.
    /// </summary>
    public byte[] Relatorio()
    {
        if (this._Report != null)
            return oSR.ExportaPdf();
        else
            return null;
    }

    /// <summary>
    /// Cleanup in the finalizer runs only when a connection string was set. It disposes the report
    /// and drops references before calling Dispose.
    /// </summary>
    ~ImpressaoRemessaPEProcess()
    {
        if (!String.IsNullOrWhiteSpace(_StringConexao))
        {
            if (this._Report != null)
                this._Report.Dispose();

            if (this.oSR != null)
                this.oSR = null;

            if (this._ImpressaoRemessaPE != null)
                this._ImpressaoRemessaPE = null;

            this.Dispose();
        }
    }
    #region IDisposable Members

    /// <summary>
    /// Only suppresses finalization and does not dispose _Report itself.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
    #endregion

    /// <summary>
    /// The output is fixed: PDF format with the file name RelArquivoRemessa.pdf.
    /// </summary>
    public int TipoArquivoSaida()
    {
        return (int)ObteRa.ARQRetornoFormatacao.PDF;
    }

    public string NomeArqSaida()
    {
        return "RelArquivoRemessa.pdf";
    }

    public string StringConexao
    {
        get { return this._StringConexao; }
        set { this._StringConexao = value; }
    }

    public int CodigoSistema
    {
        get { return this._CodigoSistema; }
        set { this._CodigoSistema = value; }
    }
    
    /// <summary>
    /// Mensagem de retorno com conteudo customizado
    /// </summary>
    public string Mensagem_Retorno_ComConteudo
    {
        get { return this._Mensagem_Retorno_ComConteudo; }
        set { this._Mensagem_Retorno_ComConteudo = value; }
    }

    /// <summary>
    /// Mensagem de retorno sem conteudo customizado
    /// </summary>
    public string Mensagem_Retorno_SemConteudo
    {
        get { return this._Mensagem_Retorno_SemConteudo; }
        set { this._Mensagem_Retorno_SemConteudo = value; }
    }

    /// <summary>
    /// Copies all eight values from the request object, including _CobrancaOnline and _Chave, and
    /// then builds the report. It returns the StiReport as object, or null when _Report was not
    /// created.
    /// </summary>
    public object Imprimir()
    {
        // Each catch rethrows a new exception of the same type that carries only the original
        // message, so callers can still branch on GoException versus GoExceptionOperacional.
        try
        {
            this._lancamentos1 = this._ImpressaoRemessaPE._Lancamentos1;
            this._lancamentos2 = this._ImpressaoRemessaPE._Lancamentos2;
            this._lancamentos3 = this._ImpressaoRemessaPE._Lancamentos3;
            this._nomearquivo  = this._ImpressaoRemessaPE._NomeArquivo;
            this._banco        = this._ImpressaoRemessaPE._Banco;
            this._nroRemessa = this._ImpressaoRemessaPE._NroRemessa;
            this._CobrancaOnline = this._ImpressaoRemessaPE._CobrancaOnline;
            this._Chave = this._ImpressaoRemessaPE._Chave;

            // The copies above must come first, because ProcessaQuery reads these fields to build
            // its parameters.
            this.ImprimirBase();

            // Verificando se o Relatorio foi criado na memoria
            if (this._Report != null)
                return this._Report;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

        return null;
    }

    /// <summary>
    /// Leaves _CobrancaOnline and _Chave untouched, so they keep earlier values: false and 0 on a
    /// new instance, or whatever a previous call set.
    /// </summary>
    public object Imprimir(string lancamentos1, string lancamentos2, string lancamentos3, string nomearquivo, int? banco, int nro_remessa)
    {
        try
        {
            this._lancamentos1 = lancamentos1;
            this._lancamentos2 = lancamentos2;
            this._lancamentos3  = lancamentos3;
            this._nomearquivo   = nomearquivo;
            this._banco         = banco;
            this._nroRemessa = nro_remessa;

            this.ImprimirBase();

            // Verificando se o Relatorio foi criado na memoria e está pronto para ser impresso
            if (this._Report != null)
                return this._Report;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

        return null;
    }

    /// <summary>
    /// Full overload that matches the request-object path, except that banco may be null.
    /// </summary>
    public object Imprimir(string lancamentos1, string lancamentos2, string lancamentos3, string nomearquivo, int? banco, int nro_remessa, bool cobranca_online, int chave)
    {
        try
        {
            this._lancamentos1      = lancamentos1;
            this._lancamentos2      = lancamentos2;
            this._lancamentos3      = lancamentos3;
            this._nomearquivo       = nomearquivo;
            this._banco             = banco;
            this._nroRemessa        = nro_remessa;
            this._CobrancaOnline    = cobranca_online;
            this._Chave = chave;

            this.ImprimirBase();

            // Verificando se o Relatorio foi criado na memoria e está pronto para ser impresso
            if (this._Report != null)
                return this._Report;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

        return null;
    }

    /// <summary>
    /// The order matters. ProcessaQuery fills _oDs, and PesquisarParametros sets _IncluirLinks and
    /// the layout flags. Only then are links rewritten and variables added, since both steps read
    /// those fields.
    /// </summary>
    private void ImprimirBase()
    {
        try
        {
            this.ProcessaQuery();
            // An empty DataSet, or no rows in table index 3 (the payments table), stops the run
            // with a GoExceptionOperacional carrying the message shown.
            if (this._oDs.Tables.Count == 0)
                throw new GoExceptionOperacional("Nenhum registro encontrado");

            if (this._oDs.Tables[3].Rows.Count == 0)
                throw new GoExceptionOperacional("Não foi encontrada movimentação para a remessa selecionada ou os lançamentos encontram-se baixados");
            
            if (this._oDs.Tables.Count == 0)
                return;

            if (this._oDs.Tables[3].Rows.Count == 0)
                return;
            
            // Cria Relatorio
            this._oDs.Tables[0].TableName = "Logotipo";
            this._oDs.Tables[1].TableName = "ContasLideres";
            this._oDs.Tables[2].TableName = "ContasBancarias";
            this._oDs.Tables[3].TableName = "Pagamentos";
            this._oDs.Tables[4].TableName = "ResumoContaBancaria";
            this._oDs.Tables[5].TableName = "ResumoPagamentos";

            this.PesquisarParametros();

            // The layout is loaded from an embedded resource, and oSR wraps this same report
            // instance for the later export.
            this._Report = new StiReport();
            this._Report.Load(ObteRa.Properties.Resource_Stimul.ImpressaoRemessaPE);
            oSR = new StimulReportProcess(_Report);

            if (_IncluirLinks)
            {
                // Only rows with tem_docto above zero are changed. For nrolancto 1234, the link
                // becomes the row's link + "AbrirDoctos.aspx?LANCTO=" + the URL-escaped encrypted
                // "1234" + "&TIPO=" + the escaped encrypted "P", passed through
                // BaseUtility.AddIdentifClienteUrl. This must happen before RegData so the report
                // receives the rewritten values.
                foreach (DataRow dtaRow in _oDs.Tables[3].Rows)
                {
                    if (Convert.ToInt32(dtaRow["tem_docto"]) > 0)
                    {
                        dtaRow["link"] = BaseUtility.AddIdentifClienteUrl
                            (dtaRow["link"].ToString()
                            + "AbrirDoctos.aspx?LANCTO="
                            + Uri.EscapeDataString(SolvaDex.CryptorEngine.Encrypt(dtaRow["nrolancto"].ToString(), true))
                            + "&TIPO="
                            + Uri.EscapeDataString(SolvaDex.CryptorEngine.Encrypt("P", true)));
                    }
                }
            }

            // These variables pass the parameter-derived flags to the layout; IncluirLink is
            // passed as 1 or 0 rather than as a bool.
            this._Report.Dictionary.Variables.Add("varSeparaPagina", this._SeparaPag);
            this._Report.Dictionary.Variables.Add("varClassificacao", this._Classificacao);
            this._Report.Dictionary.Variables.Add("varImpLinhaDig", this._ImpLinhaDig);
            this._Report.Dictionary.Variables.Add("varImpTotaisDias", this._ImpTotaisDias);
            this._Report.Dictionary.Variables.Add("varImpResumoPagto", this._ImpResumoPagto);
            
            if (this._IncluirLinks)
                this._Report.Dictionary.Variables.Add("IncluirLink", 1);
            else
                this._Report.Dictionary.Variables.Add("IncluirLink", 0);
            
            // Runs after every row edit, and Synchronize then updates the report dictionary to
            // match the registered data.
            this._Report.RegData(this._oDs, false);
            this._Report.Dictionary.Synchronize();
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    // String completa de parametros
    // ARQ_REMESSA_PEGTO_ELETRONICO_CLASSIFICA','ARQ_REMESSA_PEGTO_ELETRONICO_SEPARAR','ARQ_REMESSA_PEGTO_ELETRONICO_LINHADIG
    protected void PesquisarParametros()
    {
        // Reads six system parameters for the current system code into the layout fields, choosing
        // the connection the same way ProcessaQuery does.
        ParamSistema   objParamSistema = null;
        ArrayList      arParametros    = null;

        try
        {
            // Carrega parametros do Sistema
            if (String.IsNullOrWhiteSpace(this._StringConexao))
                objParamSistema = new ParamSistema();
            else
                objParamSistema = new ParamSistema(this._StringConexao);

            arParametros = new ArrayList();
            // The keys go out as one quoted, comma-separated string. The comparisons below must
            // use exactly these spellings, including PAGTO in the last key where the others use
            // PEGTO.
            string chaveSet = "'ARQ_REMESSA_PEGTO_ELETRONICO_CLASSIFICA'," +
                              "'ARQ_REMESSA_PEGTO_ELETRONICO_SEPARAR'," +
                              "'ARQ_REMESSA_PEGTO_ELETRONICO_LINHADIG'," +
                              "'ARQ_REMESSA_PEGTO_ELETRONICO_LINKS'," +
                              "'ARQ_REMESSA_PEGTO_ELETRONICO_TOTAIS_DIAS'," +
                              "'ARQ_REMESSA_PAGTO_ELETRONICO_IMP_RESUMO_PAGTO'";

            arParametros = objParamSistema.ListaParametros(0, chaveSet,
                this._CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : this._CodigoSistema);

            int totalElementos = arParametros.Count;

            // Scans the flat list starting at index 1. An element equal to a key is taken as the
            // key and the element after it as its value. For example, [...,
            // "ARQ_REMESSA_PEGTO_ELETRONICO_SEPARAR", "True", ...] sets _SeparaPag to true. Index
            // 0 is never checked as a key.
            for (int i = 1; i < totalElementos; i++)
            {
                if (arParametros[i].ToString() == "ARQ_REMESSA_PEGTO_ELETRONICO_CLASSIFICA")
                {
                    // The classification value must parse as an integer. The boolean values go
                    // through Convert.ToBoolean, which accepts only "True" or "False" in any case
                    // and throws FormatException otherwise.
                    this._Classificacao = Convert.ToInt32(arParametros[i + 1].ToString());
                }
                else if (arParametros[i].ToString() == "ARQ_REMESSA_PEGTO_ELETRONICO_SEPARAR")
                {
                    this._SeparaPag = Convert.ToBoolean(arParametros[i + 1].ToString());
                }
                else if (arParametros[i].ToString() == "ARQ_REMESSA_PEGTO_ELETRONICO_LINHADIG")
                {
                    this._ImpLinhaDig = Convert.ToBoolean(arParametros[i + 1].ToString());
                }
                else if (arParametros[i].ToString() == "ARQ_REMESSA_PEGTO_ELETRONICO_LINKS")
                {
                    this._IncluirLinks = Convert.ToBoolean(arParametros[i + 1].ToString());
                }
                else if (arParametros[i].ToString() == "ARQ_REMESSA_PEGTO_ELETRONICO_TOTAIS_DIAS")
                {
                    this._ImpTotaisDias = Convert.ToBoolean(arParametros[i + 1].ToString());
                }
                else if (arParametros[i].ToString() == "ARQ_REMESSA_PAGTO_ELETRONICO_IMP_RESUMO_PAGTO")
                {
                    this._ImpResumoPagto = Convert.ToBoolean(arParametros[i + 1].ToString());
                }
            }
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally // Trata finalização e liberação de memoria
        {
            objParamSistema = null;
            arParametros = null;
        }
    }

    public void GerarPdf()
    {
    }

    // Processa a Query e retorna um data set com os dados necesários para o relatorio da remessa eletronica dos bancos
    private void ProcessaQuery()
    {
        // Runs the report procedure with ten parameters and stores the returned DataSet in _oDs
        // only when the call succeeds; on failure _oDs keeps its previous value.
        DataSet oDs = new DataSet();
        string StringConexao = string.Empty;

        if (string.IsNullOrWhiteSpace(this._StringConexao))
            StringConexao = BaseUtility.Retorna_StringConexao();
        else
            StringConexao = this._StringConexao;

        // Uses the SqlClient provider explicitly, with the connection string falling back to
        // BaseUtility when _StringConexao is blank.
        csDALTelmerix objTelmerix = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
        LicencaFuncionalidades licFuncionalidades = null;
        // The licence object follows the same blank-or-explicit connection choice as the
        // data-access object.
        if (String.IsNullOrWhiteSpace(_StringConexao))
            licFuncionalidades = new LicencaFuncionalidades();
        else
            licFuncionalidades = new LicencaFuncionalidades(50, _StringConexao);

        // Prepara o objeto DbCommand com os dados da procedure
        DbCommand dbCommand = objTelmerix.Cria_Comando("CNDSP_IMPRESSAO_REMESSA_PE");
        dbCommand.CommandType = CommandType.StoredProcedure;

        // Prepara os paramtetros que serão passados em tempo de execução
        DbParameter[] dbParameters = new DbParameter[10];
        dbParameters[0] = objTelmerix.Cria_Parametro("@p_Lancamentos1");
        dbParameters[1] = objTelmerix.Cria_Parametro("@p_Lancamentos2");
        dbParameters[2] = objTelmerix.Cria_Parametro("@p_Lancamentos3");
        dbParameters[3] = objTelmerix.Cria_Parametro("@p_Nome_Arquivo");
        dbParameters[4] = objTelmerix.Cria_Parametro("@p_Banco");
        dbParameters[5] = objTelmerix.Cria_Parametro("@p_Cod_Sistema");
        dbParameters[6] = objTelmerix.Cria_Parametro("@p_Possui_Gerencial");
        dbParameters[7] = objTelmerix.Cria_Parametro("@p_Nro_Remessa");
        dbParameters[8] = objTelmerix.Cria_Parametro("@p_CobrancaOnline");
        dbParameters[9] = objTelmerix.Cria_Parametro("@p_Chave");

        // Prepara a possibilidade de nulidade dos paramenros externos da procedure
        foreach (DbParameter prParam in dbParameters)
            prParam.IsNullable = true;

        // Preenche os paramtetros que seram passados em tempo de execução
        dbParameters[0].Value = this._lancamentos1;
        dbParameters[1].Value = this._lancamentos2;
        dbParameters[2].Value = this._lancamentos3;
        dbParameters[3].Value = this._nomearquivo;
        dbParameters[4].Value = this._banco;
        // Uses the same GetCodigoSistema fallback as PesquisarParametros, so the query and the
        // parameter lookup share one system code.
        dbParameters[5].Value = this._CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : this._CodigoSistema;
        // The Gerencial licence check is passed as @p_Possui_Gerencial, as it is in the validation
        // query of the request class.
        dbParameters[6].Value = licFuncionalidades.Tem_Sistema((int)SyvaVia.CodigosSistema.Gerencial);
        dbParameters[7].Value = this._nroRemessa;
        dbParameters[8].Value = this._CobrancaOnline;
        dbParameters[9].Value = this._Chave;

        // Adiciona os paramtetros no objeto
        dbCommand.Parameters.AddRange(dbParameters);
        
        try
        {
            // Executa o procedure o e armazena o resultado no DataSet
            objTelmerix.ExecuteQuery(ref dbCommand, ref oDs, "table");
            // ImprimirBase renames the first six tables afterwards, so the report does not rely on
            // the names this fill gives them.
            this._oDs = oDs;
        }
        catch (GoException goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoException(goex.Message);
        }
        catch (GoExceptionOperacional goex)
        {
            // Trata erro retornado pelo sistema telmerix
            throw new GoExceptionOperacional(goex.Message);
        }
        // Trata milefiscalizaçãolhões de erros devidamente identificado-os    
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally // Trata finalização e liberação de memoria
        {
            dbCommand = null;
            objTelmerix = null;
            oDs = null;
        }
    }

    public int IdSolicitacao
    {
        get
        {
            return _IdSolicitacao;
        }

        set
        {
            _IdSolicitacao = value;
        }
    }

    public int Codigo_Empresa
    {
        get
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    public string ArquivoGerado
    {
        get
        {
            return this._ArquivoGerado;
        }
    }
}
