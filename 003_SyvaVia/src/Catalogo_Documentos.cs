/*
 * Manages document catalogs and the files in them. Catalog and document rows are written and
 * queried through stored procedures and SQL sent via the DAL, while file bytes are uploaded, read
 * and deleted through the wsDocumentos web service, with a local ControleCache in front of it
 * unless the storage mode is 2. The service URL, timeout and storage mode are loaded by the
 * constructors into the static Catalogo_Documentos_Param and shared by all instances, so they are
 * in place before any service call. Adding a file creates the database row first, uploads the
 * bytes under the new row id, stamps the inclusion date and caches the bytes, and deletes the row
 * again if any of that fails. Reads look in the cache first and store what the service returns,
 * and linking or unlinking catalogs to lancamentos writes GoLOG entries and can also delete the
 * catalog itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using SyvaVia.wsDocumentos;

using DALTelmerix;
using SyvaVia;
using System.Web.Security;
using Foxit.PDF.Rasterizer;
using MailKit.Net.Smtp;
using System.Threading;

/// <summary>
/// Each instance keeps the connection, user and system code it was built with, plus _Dt and _IdLog,
/// which hold the outcome of the most recent delete or document operation. Read those right after
/// the call that set them, because the next call overwrites them. Web-service settings are not per
/// instance: they live in the static Catalogo_Documentos_Param and every instance in the process
/// shares them.
/// </summary>
public class Catalogo_Documentos
{
    #region Variaveis e Construtores

    /// <summary>
    /// Set only when the storage mode is not 2, and null otherwise. Each method that reads or
    /// writes it either tests it for null or is reached only after such a test, so in mode 2 every
    /// read and write goes straight to the document web service. Entries are keyed by catalog id
    /// and document id joined with Path.Combine, together with the extension.
    /// </summary>
    private readonly ControleCache _cache;
    /// <summary>
    /// Filled by the 'D' branch of Operacao_Documento and of OperacaoCatalogo_Documentos with the
    /// rows their delete procedures return. ExcluirCatalogo_Documentos hands this table back to its
    /// caller; other operations leave it as it was.
    /// </summary>
    private DataTable _Dt;

    private int _CodSistema;
    /// <summary>
    /// True only for instances made by the three-argument constructor. It makes the DAL receive
    /// this instance's system code and user, and makes the log writers open their connection from
    /// the log connection string derived from _StringConexao.
    /// </summary>
    private bool _SegPlano;
    /// <summary>
    /// Copied from the DAL after each Operacao_Documento call that reaches execution; callers can
    /// also set it through IdLog.
    /// </summary>
    private int _IdLog = 0;

    /// <summary>
    /// Empty means the defaults apply: CarregaParametros then builds ParamSistema without a
    /// connection string, and Fornecedor_Mapa uses the DAL's parameterless constructor.
    /// </summary>
    private string _StringConexao = string.Empty;
    private string _Usuario = string.Empty;

    /// <summary>
    /// Client under which a document is stored when a calling program names it (wsTalsaRia); blank: the licence's.
    /// </summary>
    public string IdentifCliente { get; set; }

    /// <summary>
    /// Web-request constructor. The user is the current membership user, or an empty name when
    /// nobody is logged in, and the connection and system code come from BaseUtility. _SegPlano
    /// stays false, so the DAL and the logs use their own defaults for user and connection.
    /// </summary>
    public Catalogo_Documentos()
    {
        MembershipUser atualUsuario = Membership.GetUser();
        _StringConexao = BaseUtility.Retorna_StringConexao();
        _Usuario = atualUsuario != null ? atualUsuario.UserName : string.Empty;
        _CodSistema = BaseUtility.GetCodigoSistema();
        _SegPlano = false;

        // ParametroCarregado is static, so once a load succeeds the parameter query is not run
        // again in this process. CarregaParametros marks the load as done only when URL_DOCTOS has
        // a value, so while that parameter is blank every new instance queries again.
        if (Catalogo_Documentos_Param.ParametroCarregado == false)
        {
            CarregaParametros();
        }

        // Has to come after the parameter load, because ModoArmazenamento is filled by it; any
        // mode other than 2 gets a document cache.
        if (Catalogo_Documentos_Param.ModoArmazenamento != 2)
        {
            _cache = new ControleCache(ControleCache.Funcionalidade.ControleDocumentos);
        }
    }

    /// <summary>
    /// Background constructor for callers without a web session: the connection string, user name
    /// and system code are supplied explicitly and used for every DAL call and log this instance
    /// makes.
    /// </summary>
    public Catalogo_Documentos(string StringConexao, string Usuario, int Cod_Sistema)
    {
        _StringConexao = StringConexao;
        _Usuario = Usuario;
        _CodSistema = Cod_Sistema;

        if (Catalogo_Documentos_Param.ParametroCarregado == false)
        {
            CarregaParametros();
        }

        // SegundoPlano is static, so building one background instance switches the shared flag for
        // the whole process; the web constructor never sets it back to false.
        Catalogo_Documentos_Param.SegundoPlano = _SegPlano = true;

        if (Catalogo_Documentos_Param.ModoArmazenamento != 2)
        {
            _cache = new ControleCache(ControleCache.Funcionalidade.ControleDocumentos);
        }
    }

    public int IdLog
    {
        get
        {
            return _IdLog;
        }
        set
        {
            _IdLog = value;
        }
    }

    /// <summary>
    /// Reads the five document parameters into a CD_Param, stamps it with the licence and client,
    /// and publishes it through Catalogo_Documentos_Param.AdicionarParametro. A blank value is
    /// skipped, so the matching CD_Param field keeps whatever default CD_Param gives it.
    /// </summary>
    protected void CarregaParametros()
    {
        ParamSistema oParam;
        if (!String.IsNullOrWhiteSpace(_StringConexao))
        {
            oParam = new ParamSistema(_StringConexao);
        }
        else
        {
            oParam = new ParamSistema();
        }
        CD_Param oCdParam = new CD_Param();
        oCdParam._Licenca = DadosLicenca.Licenca;
        oCdParam._Cliente = DadosLicenca.Cliente;

        // The list comes back flat, alternating name and value, which is why the loop steps by two
        // and reads each value at i + 1. For example ["ARMAZENA_DOCTOS", "3", "TEMPO_TIMEOUT",
        // "5"] gives storage mode 3 and a five-minute timeout, and names not in the chain below
        // are ignored.
        ArrayList oLista = oParam.ListaParametrosValor(0, "'ARMAZENA_DOCTOS','STRINGCONEXAO_DOCTOS','URL_DOCTOS','WEBSERVICE_DOCTOS','TEMPO_TIMEOUT'", 50);
        for (int i = 0; i < oLista.Count; i += 2)
        {
            if (oLista[i].ToString() == "ARMAZENA_DOCTOS")
            {
                if (oLista[i + 1].ToString() != "")
                    oCdParam._ModoArmazena = Convert.ToInt32(oLista[i + 1].ToString());
            }
            else if (oLista[i].ToString() == "URL_DOCTOS")
            {
                // The URL is passed through BaseUtility.AddIdentifClienteUrl before being stored,
                // so the stored publication URL is not the raw parameter text.
                if (oLista[i + 1].ToString() != "")
                    oCdParam._UrlPublicacao = BaseUtility.AddIdentifClienteUrl(oLista[i + 1].ToString());
            }
            else if (oLista[i].ToString() == "WEBSERVICE_DOCTOS")
            {
                if (oLista[i + 1].ToString() != "")
                    oCdParam._UrlWebService_Doctos = oLista[i + 1].ToString();
            }
            else if (oLista[i].ToString() == "STRINGCONEXAO_DOCTOS")
            {
                // The connection string is kept in the parameter table encrypted and is decrypted
                // here before being stored.
                if (oLista[i + 1].ToString() != "")
                    oCdParam._StringConexao_BD_Doctos = SolvaDex.CryptorEngine.Decrypt(oLista[i + 1].ToString(), false);
            }
            else if (oLista[i].ToString() == "TEMPO_TIMEOUT")
            {
                // The value is in minutes. Callers later convert it to milliseconds for the
                // web-service Timeout, so "5" becomes 300000 ms; while Timeout is null they pass
                // -1 instead.
                if (oLista[i + 1].ToString() != "")
                    oCdParam._Timeout = TimeSpan.FromMinutes(Convert.ToDouble(oLista[i + 1].ToString()));
            }
        }
        // The load only counts as done when a publication URL was found; anything else leaves the
        // flag false and triggers another load on the next construction.
        if (string.IsNullOrWhiteSpace(oCdParam._UrlPublicacao))
        {
            oCdParam._ParametroCarregado = false;
        }
        else
        {
            oCdParam._ParametroCarregado = true;
        }

        Catalogo_Documentos_Param.AdicionarParametro(oCdParam);
    }

    /// <summary>
    /// Insere/Altera/Exclui documento do catalogo.
    /// </summary>
    /// <returns>retorna o id do documento cadastrado</returns>
    protected decimal Operacao_Documento(char cTp, decimal? id, decimal? id_catalogo, string nome, string ext, int? sequencia, bool excluir_definitivo, bool bloqueio_log, string nomeOriginal = null, string bloco = null, string id_file_sl = null, string document_type = null)
    {
        // Same operation with regimento fixed to false; the optional names and codes pass through
        // unchanged.
        return Operacao_Documento(cTp, id, id_catalogo, nome, ext, sequencia, excluir_definitivo, bloqueio_log, false, nomeOriginal, bloco, id_file_sl, document_type);
    }

    /// <summary>
    /// Insere/Altera/Exclui documento do catalogo.
    /// </summary>
    /// <returns>retorna o id do documento cadastrado</returns>
    protected decimal Operacao_Documento(char cTp,
        decimal? id,
        decimal? id_catalogo,
        string nome,
        string ext,
        int? sequencia,
        bool excluir_definitivo,
        bool bloqueio_log,
        bool regimento,
        string nomeOriginal = null,
        string bloco = null,
        string id_file_sl = null,
        string document_type = null)
    {
        // cTp is sent as @p_OPERACAO; the callers in this class use 'I' for inserts, 'U' for
        // updates and 'D' for deletes. The new or affected id comes back in @p_ID_OUT, and on the
        // delete path the rows the procedure returns name the files that are then removed from the
        // document web service. The service proxy is only created on that delete path.
        wsDocumentos.WsControleDocumentos wsArquivo = null;

        // A delete starts from an empty table so rows from an earlier call are never reused.
        if (cTp == 'D')
            _Dt = new DataTable();

        decimal Retorno = 0;

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        // Segundo plano
        if (_SegPlano)
        {
            // Only background instances push their system code and user into the DAL; web
            // instances leave the DAL's own values in place.
            oDal.Codigo_Sistema = _CodSistema;
            oDal.Usuario = _Usuario;
        }

        DbCommand oCmd = oDal.Cria_Comando("GLBSP_ARQUIVO_DOCUMENTOS_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        // Fifteen parameters, bound by name by SqlClient, so their order in the array does not
        // matter. Both @p_USERNAME and @p_USUARIO carry _Usuario.
        DbParameter[] oParam = new DbParameter[15];
        oParam[0] = oDal.Cria_Parametro("@p_OPERACAO");
        oParam[1] = oDal.Cria_Parametro("@p_ID");
        oParam[2] = oDal.Cria_Parametro("@p_ID_CATALOGO");
        oParam[3] = oDal.Cria_Parametro("@p_NOMEARQ");
        oParam[4] = oDal.Cria_Parametro("@p_EXT");
        oParam[5] = oDal.Cria_Parametro("@p_SEQUENCIA");
        oParam[6] = oDal.Cria_Parametro("@p_USERNAME");
        oParam[7] = oDal.Cria_Parametro("@p_ID_OUT");
        oParam[8] = oDal.Cria_Parametro("@p_USUARIO");
        oParam[9] = oDal.Cria_Parametro("@p_EXCLUSAO_DEFINITIVA");
        oParam[10] = oDal.Cria_Parametro("@p_NOME_ORIGINAL");
        oParam[11] = oDal.Cria_Parametro("@p_BLOCO");
        oParam[12] = oDal.Cria_Parametro("@p_REGIMENTO");
        oParam[13] = oDal.Cria_Parametro("@p_ID_FILE_SL");
        oParam[14] = oDal.Cria_Parametro("@p_DOCUMENT_TYPE");

        oParam[0].Value = cTp;
        oParam[1].Value = id;
        oParam[2].Value = id_catalogo;
        oParam[3].Value = nome;
        oParam[4].Value = ext;
        oParam[5].Value = sequencia;
        oParam[6].Value = _Usuario;
        // @p_ID_OUT is output-only and typed decimal; its value is read after execution.
        oParam[7].Direction = ParameterDirection.Output;
        oParam[7].DbType = DbType.Decimal;
        oParam[8].Value = _Usuario;
        oParam[9].Value = excluir_definitivo;
        oParam[10].Value = nomeOriginal;
        oParam[11].Value = bloco;
        oParam[12].Value = regimento;
        oParam[13].Value = id_file_sl;
        oParam[14].Value = document_type;

        oCmd.Parameters.AddRange(oParam);

        try
        {   //Identificador para gerar log dos objSica incluídos;
            // Chooses the key used by the log: 1 when id is positive, otherwise 2 when id_catalogo
            // is positive, otherwise 0. For example id = 15 gives 1 and "id"; id = null with
            // id_catalogo = 7 gives 2 and "id_catalogo"; both null gives 0, which still logs on
            // "id_catalogo" and, for a delete, means nothing is executed.
            int iBuscaId = (id != null && id > 0) ? 1 : (id_catalogo != null && id_catalogo > 0) ? 2 : 0;
            string vBuscaId = String.Empty;
            if (iBuscaId == 1)
                vBuscaId = "id";
            else
                vBuscaId = "id_catalogo";

            //Log - Deleta, logo precisa acontecer antes da execução.
            if (!bloqueio_log)
            {
                // The log definition names table glbCatalogo_Docto and a where template built from
                // vBuscaId, such as "id = {0}", together with cTp and iBuscaId. With bloqueio_log
                // true, ParamLog is left unset and the DAL receives no log definition for this
                // call.
                oDal.ParamLog = new ParamLog[1] { new ParamLog("glbCatalogo_Docto", vBuscaId + " = {0}", "*", "Catálogo de Documentos - Arquivos", cTp, iBuscaId.ToString(), "7") };
            }

            if (cTp == 'D')
            {
                // A delete with neither a positive id nor a positive id_catalogo runs nothing and
                // returns 0.
                if (iBuscaId > 0)
                {
                    // The procedure runs first and its result rows drive the file deletions, so by
                    // the time a web-service error is raised the database call has already
                    // executed.
                    oDal.ExecuteQuery(ref oCmd, ref _Dt);
                    wsArquivo = new wsDocumentos.WsControleDocumentos()
                    {
                        Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
                        Url = Catalogo_Documentos_Param.UrlWebService_Doctos
                    };
                    string retorno = string.Empty;
                    string retorno_erro = string.Empty;

                    foreach (DataRow item in _Dt.Rows)
                    {
                        // Columns are read by position: the second is passed as the file name and
                        // the third, converted to decimal, as the catalog id, so the procedure's
                        // column order has to stay fixed. The licence's client identifier is used
                        // here, not IdentifCliente.
                        retorno = wsArquivo.ArquivoExcluir(item[1].ToString(), Convert.ToDecimal(item[2].ToString()), DadosLicenca.IdentifCliente);
                        // A failure does not stop the loop; every non-OK answer is collected, so
                        // all listed files are attempted. Two failures answering "A" and "B" end
                        // as one GoException with the message "A, B".
                        if (retorno != "OK")
                        {
                            if (retorno_erro == string.Empty)
                                retorno_erro = retorno;
                            else
                                retorno_erro = retorno_erro + ", " + retorno;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(retorno_erro))
                        throw new GoException(retorno_erro);
                }
            }
            else
            {
                oDal.ExecuteNonQuery(ref oCmd);
            }

            // Updates and deletes return whatever the procedure writes here, or 0 when it writes
            // nothing.
            if (!Convert.IsDBNull(oParam[7].Value))
                Retorno = Convert.ToDecimal(oParam[7].Value);

            // Replaced on every call that reaches this point, so IdLog always describes the last
            // executed operation.
            _IdLog = oDal.IdLog;

            return Retorno;
        }
        finally
        {
            oParam = null;
            oDal = null;
            oCmd = null;
        }
    }

    /// <summary>
    /// Insere documento do catalogo.
    /// </summary>
    /// <returns>retorna o id do documento cadastrado</returns>
    public decimal Inserir_Documento(decimal? id_catalogo, string nome, string ext, int? sequencia, string nomeOriginal = null, string bloco = null, string id_file_sl = null, string document_type = null)
    {
        // Creates only the database row; the file itself is uploaded by Inserir_Documento_Catalogo
        // or InserirPastaDigitalCatalogo, which use the returned id as the file name.
        return Operacao_Documento('I', null, id_catalogo, nome, ext, sequencia, false, false, nomeOriginal, bloco, id_file_sl, document_type);
    }

    /// <summary>
    /// Insere documento do catalogo.
    /// </summary>
    /// <returns>retorna o id do documento cadastrado</returns>
    public decimal Inserir_Documento(decimal? id_catalogo, string nome, string ext, int? sequencia, bool regimento, string nomeOriginal = null, string bloco = null, string id_file_sl = null, string document_type = null)
    {
        // Same as the overload above, with regimento forwarded to @p_REGIMENTO instead of false.
        return Operacao_Documento('I', null, id_catalogo, nome, ext, sequencia, false, false, regimento, nomeOriginal, bloco, id_file_sl, document_type);
    }

    /// <summary>
    /// Altera sequencia do documento do catalogo.
    /// </summary>
    public void Alterar_Documento(decimal id, int? sequencia)
    {
        // Each catch builds a new exception of the same family from the message alone, so callers
        // can still catch GoException and GoExceptionOperacional separately; anything else becomes
        // a plain Exception with the same text.
        try
        {
            // Name and extension go as empty strings, not null, so the procedure receives '' for
            // both.
            Operacao_Documento('U', id, null, "", "", sequencia, false, false);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Altera sequencia do documento do catalogo.
    /// </summary>
    public void Alterar_Documento(decimal id, int? sequencia, bool regimento)
    {
        try
        {
            // Like the two-argument overload, but regimento is forwarded instead of false.
            Operacao_Documento('U', id, null, "", "", sequencia, false, false, regimento);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Altera documento do catalogo.
    /// </summary>
    public void Alterar_Documento(decimal id, string nome_arquivo, int? sequencia)
    {
        try
        {
            // Sends the new file name with an empty extension.
            Operacao_Documento('U', id, null, nome_arquivo, "", sequencia, false, false);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Altera documento do catalogo.
    /// </summary>
    public void Alterar_Documento(decimal id, string nome_arquivo, string bloco, int? sequencia)
    {
        try
        {
            // The null in ninth position binds to the string nomeOriginal of the first
            // Operacao_Documento overload, because null cannot convert to the bool regimento of
            // the second; regimento is therefore false and bloco reaches @p_BLOCO.
            Operacao_Documento('U', id, null, nome_arquivo, "", sequencia, false, false, null, bloco);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Exclui definitivamente o arquivo fisico do documento do catalogo.
    /// </summary>
    public void Excluir_Documento_Definitivo(decimal? id, decimal id_catalogo)
    {
        try
        {
            // excluir_definitivo true is sent as @p_EXCLUSAO_DEFINITIVA; with id null the
            // operation and its log are keyed on id_catalogo instead of id.
            Operacao_Documento('D', id, id_catalogo, "", "", null, true, false);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Exclui documento do catalogo, deletando fisicamente o objeto do objSica.
    /// </summary>
    public void Excluir_Documento(decimal id, decimal id_catalogo)
    {
        try
        {
            Operacao_Documento('D', id, id_catalogo, "", "", null, false, false);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Exclui documento do catalogo, deletando fisicamente o objeto do objSica.
    /// </summary>
    public void Excluir_Documento(decimal id, decimal id_catalogo, bool bloqueio_log)
    {
        try
        {
            // bloqueio_log true leaves the DAL without a log definition for this delete.
            Operacao_Documento('D', id, id_catalogo, "", "", null, false, bloqueio_log);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Exclui documento do catalogo, deletando fisicamente o objeto do objSica.
    /// </summary>
    public void Excluir_Documento(decimal id_catalogo)
    {
        try
        {
            // No id, so the operation and its log are keyed on id_catalogo alone; the files
            // removed are whatever rows the procedure returns for that catalog.
            Operacao_Documento('D', null, id_catalogo, "", "", null, false, false);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Retorna lista de documento do catalogo.
    /// </summary>
    public DataSet ListarDocumentos_Fechamento(decimal? id, int cod_sistema)
    {
        // Returns the DataSet filled by GLBSP_DOCUMENTOS_FECHAMENTO_LISTA; the system code comes
        // from the argument, not from _CodSistema.
        DataSet oDs = new DataSet();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_DOCUMENTOS_FECHAMENTO_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[2];
        oParam[0] = oDal.Cria_Parametro("@p_ID");
        oParam[1] = oDal.Cria_Parametro("@p_SISTEMA");

        oParam[0].IsNullable = true;
        oParam[1].IsNullable = true;

        oParam[0].Value = id;
        oParam[1].Value = cod_sistema;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref oDs, "Tables");
            return oDs;
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Lista dos documentos do catalogo.
    /// </summary>
    public DataTable Obj_Listar(string Id_Catalogo, DataTable oDt)
    {
        // Returns the files of one catalog for the rows in oDt, taking them from the cache where
        // possible. oDt needs the columns id, identificacao_tipo_arq, sequencia and bloco, and
        // Id_Catalogo must parse as a decimal for the service call.
        wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos()
        {
            Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
            Url = Catalogo_Documentos_Param.UrlWebService_Doctos
        };


        // Without a cache a single service call returns everything and nothing is stored.
        if (_cache == null)
        {
            return wsArquivo.ArquivoParaBytePasta(Convert.ToDecimal(Id_Catalogo), oDt, DadosLicenca.IdentifCliente);
        }
        // When RecuperarPasta answers with a non-blank value, the whole list is fetched again from
        // the service and every file it returns is written to the cache, skipping the per-file
        // lookup below.
        if (!String.IsNullOrWhiteSpace(_cache.RecuperarPasta(Id_Catalogo)))
        {
            DataTable oDt2 = wsArquivo.ArquivoParaBytePasta(Convert.ToDecimal(Id_Catalogo), oDt, DadosLicenca.IdentifCliente);
            SalvarArquivosCache(oDt2);
            return oDt2;
        }

        // The columns here are named like those read from oDt and from the service rows in
        // SalvarArquivosCache, so the later Merge matches them by name.
        DataTable arquivos = new DataTable("Arquivos");
        arquivos.Columns.Add("id", typeof(string));
        arquivos.Columns.Add("id_catalogo", typeof(string));
        arquivos.Columns.Add("identificacao_tipo_arq", typeof(string));
        arquivos.Columns.Add("obj", typeof(byte[]));
        arquivos.Columns.Add("sequencia", typeof(string));
        arquivos.Columns.Add("bloco", typeof(string));

        // A separate list of the same rows, so cached rows can be removed from it while oDt.Rows
        // is being enumerated; removing from the table being enumerated would break the foreach.
        var listaRestante = oDt.AsEnumerable().ToList();
        foreach (DataRow registroArquivo in oDt.Rows)
        {
            string id = Convert.ToString(registroArquivo["id"]);
            string extensao = Convert.ToString(registroArquivo["identificacao_tipo_arq"]);
            string sequencia = Convert.ToString(registroArquivo["sequencia"]);
            string bloco = Convert.ToString(registroArquivo["bloco"]);
            // The cache key is catalog and document joined by Path.Combine; for example catalog
            // "120" and id "45" give "120\45" on Windows.
            byte[] bytes = _cache.RecuperarArquivo(Path.Combine(Id_Catalogo, id), extensao);
            if (bytes != null)
            {
                arquivos.Rows.Add(id, Id_Catalogo, extensao, bytes, sequencia, bloco);
                listaRestante.Remove(registroArquivo);
            }
        }
        // Only rows missing from the cache reach the service, in one call. With three rows of
        // which two are cached, arquivos gets two rows from the cache and the service is asked for
        // one; when all are cached the service is not called at all.
        if (listaRestante.Count != 0)
        {
            // CopyToDataTable keeps oDt's schema for the rows still missing; the copy is named
            // "Temp" before it is sent.
            DataTable resto = listaRestante.CopyToDataTable();
            resto.TableName = "Temp";
            resto = wsArquivo.ArquivoParaBytePasta(Convert.ToDecimal(Id_Catalogo), resto, DadosLicenca.IdentifCliente);
            SalvarArquivosCache(resto);
            arquivos.Merge(resto);
        }
        // Marks every row unchanged so callers see no pending additions in the returned table.
        arquivos.AcceptChanges();
        return arquivos;
    }

    /// <summary>
    /// Obter um documento do catalogo.
    /// </summary>
    public byte[] Obj_ListarID(string Id, string Id_Catalogo, string Extensao)
    {
        // Cache first; on a miss the file comes from the service and is cached when not null, so
        // the next request for the same id and extension is answered locally.
        wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos(){
            Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
            Url = Catalogo_Documentos_Param.UrlWebService_Doctos};
        
        byte[] retorno = null;
        if (_cache != null)
        {
            retorno = _cache.RecuperarArquivo(Path.Combine(Id_Catalogo, Id), Extensao);
            if (retorno != null)
            {
                return retorno;
            }
        }
        retorno = wsArquivo.ArquivoParaByteID(Id_Catalogo, Id, Extensao, DadosLicenca.IdentifCliente);
        if (_cache != null && retorno != null)
        {
            string cacheId = Path.Combine(Id_Catalogo, Id);
            _cache.SalvarArquivo(cacheId, retorno, Extensao);
        }
        return retorno;
    }

    /// <summary>
    /// Like Obj_ListarID, but a cache miss is filled by downloading the file in pieces through
    /// ArquivoParaByteIDParcial, asking for at most 104857600 bytes (100 MiB) per call.
    /// </summary>
    public byte[] Obj_ListarIDParcial(string Id, string Id_Catalogo, string Extensao)
    {
        byte[] retorno = null;
        if (_cache != null)
        {
            retorno = _cache.RecuperarArquivo(Path.Combine(Id_Catalogo, Id), Extensao);
            if (retorno != null)
            {
                return retorno;
            }
        }
        using (MemoryStream memStrm = new MemoryStream())
        {
            bool temMais = false;
            int offset = 0;
            wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos()
            {
                Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
                Url = Catalogo_Documentos_Param.UrlWebService_Doctos
            };
            do
            {
                // offset advances by the bytes actually returned, and the loop goes on while the
                // service sets temMais. For a 250 MiB file answered in full pieces the offsets are
                // 0, 104857600 and 209715200, and the last piece holds 52428800 bytes.
                retorno = wsArquivo.ArquivoParaByteIDParcial(Id_Catalogo, Id, Extensao, false, offset, 104857600, DadosLicenca.IdentifCliente, out temMais);
                memStrm.Write(retorno, 0, retorno.Length);
                offset += retorno.Length;
            } while (temMais);
            // The joined pieces are cached exactly like a single download.
            retorno = memStrm.ToArray();
        }
        if (_cache != null && retorno != null)
        {
            string cacheId = Path.Combine(Id_Catalogo, Id);
            _cache.SalvarArquivo(cacheId, retorno, Extensao);
        }
        return retorno;
    }

    /// <summary>
    /// With excluido true the deleted copy is returned straight from the service, neither reading
    /// nor writing the cache, so deleted and live versions of the same id never share a cache
    /// entry.
    /// </summary>
    public byte[] Obj_ListarID(string Id, string Id_Catalogo, string Extensao, bool excluido)
    {
        wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos()
        {
            Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
            Url = Catalogo_Documentos_Param.UrlWebService_Doctos
        };
        if (excluido == true)
            return wsArquivo.ArquivoParaByteID_Excluido(Id_Catalogo, Id, Extensao, DadosLicenca.IdentifCliente);

        byte[] retorno = null;
        if (_cache != null)
        {
            retorno = _cache.RecuperarArquivo(Path.Combine(Id_Catalogo, Id), Extensao);
            if (retorno != null)
            {
                return retorno;
            }
        }
        retorno = wsArquivo.ArquivoParaByteID(Id_Catalogo, Id, Extensao, DadosLicenca.IdentifCliente);
        if (_cache != null && retorno != null)
        {
            string cacheId = Path.Combine(Id_Catalogo, Id);
            _cache.SalvarArquivo(cacheId, retorno, Extensao);
        }
        return retorno;
    }

    /// <summary>
    /// Salva documento como arquivo em disco no objSica, e grava catalogo.
    /// </summary>
    public void Inserir_Documento_Catalogo(decimal id_catalogo, string NomeArquivo, byte[] documento, string Extensao, int Sequencia, decimal? id_docto = null, bool regravar = false, string nomeOriginal = null, string bloco = null, string id_file_sl = null, string document_type = null)
    {
        // Forwards with regimento false; all other arguments pass through unchanged.
        Inserir_Documento_Catalogo(id_catalogo,
            NomeArquivo,
            documento,
            Extensao,
            Sequencia,
            false,
            id_docto,
            regravar,
            nomeOriginal,
            bloco,
            id_file_sl,
            document_type);
    }

    /// <summary>
    /// Salva documento como arquivo em disco no objSica, e grava catalogo.
    /// </summary>
    public void Inserir_Documento_Catalogo(decimal id_catalogo,
        string NomeArquivo,
        byte[] documento,
        string Extensao,
        int Sequencia,
        bool regimento,
        decimal? id_docto = null,
        bool regravar = false,
        string nomeOriginal = null,
        string bloco = null,
        string id_file_sl = null,
        string document_type = null)
    {
        // Criando registro no banco de dados
        if (id_docto == null)
            id_docto = Inserir_Documento(id_catalogo, NomeArquivo, Extensao, Sequencia, regimento, nomeOriginal, bloco, id_file_sl, document_type);

        // Row first, file second: when id_docto is null a new row is created before this try, so a
        // failure there leaves nothing to undo. Any failure inside the try, whether a non-OK
        // upload, the date update or the cache write, deletes the document by id and catalog
        // through Excluir_Documento and rethrows the original exception. That cleanup also runs
        // when the caller supplied an existing id_docto.
        try
        {
            // Salvando o arquivo em disco no objSica
            wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos()
            {
                Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
                Url = Catalogo_Documentos_Param.UrlWebService_Doctos
            };

            String valor = Convert.ToString(id_docto);
            // The stored file name is the document id followed by Extensao as given, so id 812
            // with ".pdf" becomes "812.pdf". IdentifCliente, when set, replaces the licence's
            // client for this upload only.
            string retorno = wsArquivo.ArquivoParaDisco(documento, valor + Extensao, id_catalogo, false, String.IsNullOrWhiteSpace(IdentifCliente) ? DadosLicenca.IdentifCliente : IdentifCliente);

            if (retorno == "OK")
            {
                // The inclusion date is written only after the service confirms the upload.
                DefinirDataInclusao(id_docto.Value);

                if (_cache != null)
                {
                    string cacheId = Path.Combine(Convert.ToString(id_catalogo), valor);
                    // The cache gets the same bytes under the catalog and id key, so an immediate
                    // read does not go back to the service.
                    _cache.SalvarArquivo(cacheId, documento, Extensao);
                }
            }
            else
            {
                throw new GoException(retorno);
            }
        }
        catch
        {
            Excluir_Documento(id_docto.Value, id_catalogo);
            throw;
        }
    }


    /// <summary>
    /// Salva documento como arquivo em disco no objSica, e grava catalogo.
    /// </summary>
    /// <returns>retorna o id do documento cadastrado</returns>
    public decimal Inserir_Documento_Catalogo_Comprovante(decimal id_catalogo, string NomeArquivo, byte[] documento, string Extensao, int Sequencia, decimal? id_docto = null, bool regravar = false, string nomeOriginal = null, string bloco = null)
    {
        // Criando registro no banco de dados
        if (id_docto == null)
            id_docto = Inserir_Documento(id_catalogo, NomeArquivo, Extensao, Sequencia, nomeOriginal, bloco);

        // Same row-then-file sequence and cleanup as Inserir_Documento_Catalogo, but regimento,
        // id_file_sl and document_type are not passed, the upload always uses the licence's
        // client, and the document id is returned.
        try
        {
            // Salvando o arquivo em disco no objSica
            wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos()
            {
                Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
                Url = Catalogo_Documentos_Param.UrlWebService_Doctos
            };

            String valor = Convert.ToString(id_docto);
            string retorno = wsArquivo.ArquivoParaDisco(documento, valor + Extensao, id_catalogo, false, DadosLicenca.IdentifCliente);

            if (retorno == "OK")
            {
                DefinirDataInclusao(id_docto.Value);

                if (_cache != null)
                {
                    string cacheId = Path.Combine(Convert.ToString(id_catalogo), valor);
                    _cache.SalvarArquivo(cacheId, documento, Extensao);
                }
            }
            else
            {
                throw new GoException(retorno);
            }

            return id_docto ?? 0.0M;
        }
        catch
        {
            Excluir_Documento(id_docto.Value, id_catalogo);
            throw;
        }
    }

    /// <summary>
    /// Creates a row with sequence 0, then uploads the bytes in one call or, above 209715200 bytes
    /// (200 MiB), in pieces. The null in fifth position of the Inserir_Documento call binds to
    /// nomeOriginal of the first overload, so regimento is false.
    /// </summary>
    public void InserirPastaDigitalCatalogo(decimal idCatalogo, string nomeArquivo, string extensao, byte[] bytes, string bloco)
    {
        decimal idDocumento = Inserir_Documento(idCatalogo, nomeArquivo, extensao, 0, null, bloco);

        // As in Inserir_Documento_Catalogo, any failure after the row exists deletes it again
        // through Excluir_Documento and rethrows.
        try
        {
            var wsArquivo = new wsDocumentos.WsControleDocumentos()
            {
                Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (int)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
                Url = Catalogo_Documentos_Param.UrlWebService_Doctos
            };
            string nomeNovoArquivo = Convert.ToString(idDocumento) + extensao;
            string retorno = string.Empty;
            // A file of exactly 209715200 bytes still goes in one call; only larger ones are
            // split.
            if (bytes.Length > 209715200)
            {
                string sha256HashString = string.Empty;
                // The temporary name is a fresh GUID in "N" format (32 hex digits, no dashes) plus
                // the extension, so two uploads never write to the same temporary file.
                string arquivoTemporario = Guid.NewGuid().ToString("N") + extensao;
                using (HashAlgorithm sha256Hash = SHA256.Create())
                {
                    // The Base64 SHA-256 of the whole array is computed before the first piece is
                    // sent and handed to SalvarArquivoTemporario together with the temporary name.
                    sha256HashString = Convert.ToBase64String(sha256Hash.ComputeHash(bytes));
                }
                using (Stream bytesIn = new MemoryStream(bytes))
                {
                    // Pieces are 104857600 bytes (100 MiB), each written at the stream position it
                    // was read from. For 250 MiB the positions are 0, 104857600 and 209715200, and
                    // the last read returns 52428800 bytes, so the buffer is shrunk to that size
                    // before sending.
                    byte[] tempArray = new byte[104857600];
                    do
                    {
                        long pos = bytesIn.Position;
                        int readCount = bytesIn.Read(tempArray, 0, tempArray.Length);
                        if (readCount != tempArray.Length)
                        {
                            Array.Resize(ref tempArray, readCount);
                        }
                        retorno = wsArquivo.EscreverArquivoTemporario(arquivoTemporario, pos, tempArray, DadosLicenca.IdentifCliente);
                        // A non-OK answer stops the upload at that piece; the catch below then
                        // removes the row.
                        if (retorno != "OK")
                        {
                            throw new GoException(retorno);
                        }
                    } while (bytesIn.Position < bytesIn.Length);
                }
                // Turns the completed temporary file into the document file named id plus
                // extension in the catalog.
                retorno = wsArquivo.SalvarArquivoTemporario(arquivoTemporario, nomeNovoArquivo, idCatalogo, false, sha256HashString, DadosLicenca.IdentifCliente);
                if (retorno != "OK")
                {
                    throw new GoException(retorno);
                }
            }
            else
            {
                // Files up to 200 MiB go in a single call.
                retorno = wsArquivo.ArquivoParaDisco(bytes, nomeNovoArquivo, idCatalogo, false, DadosLicenca.IdentifCliente);
                if (retorno != "OK")
                {
                    throw new GoException(retorno);
                }
            }

            DefinirDataInclusao(idDocumento);

            if (_cache != null)
            {
                string cacheId = Path.Combine(Convert.ToString(idCatalogo), Convert.ToString(idDocumento));
                _cache.SalvarArquivo(cacheId, bytes, extensao);
            }
        }
        catch
        {
            Excluir_Documento(idDocumento, idCatalogo);
            throw;
        }
    }

    /// <summary>
    /// Sets data_inclusao to the database server's GETDATE() for one document row; the upload
    /// methods call it only after the service confirmed the file.
    /// </summary>
    private void DefinirDataInclusao(decimal idDocumento)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando($"UPDATE glbCatalogo_Docto SET data_inclusao = GETDATE() WHERE id = {idDocumento}");
        oCmd.CommandType = CommandType.Text;

        try
        {
            oDal.ExecuteNonQuery(ref oCmd);
        }
        finally
        {
            oDal = null;
            oCmd = null;
        }
    }

    /// <summary>
    /// Writes every row whose obj column holds a byte array into the cache; rows with DBNull or any
    /// other value are skipped. Callers invoke it only when _cache is not null.
    /// </summary>
    private void SalvarArquivosCache(DataTable tabelaArquivos)
    {
        foreach (DataRow registro in tabelaArquivos.Rows)
        {
            string idCatalogo = Convert.ToString(registro["id_catalogo"]);
            string id = Convert.ToString(registro["id"]);
            string extensao = Convert.ToString(registro["identificacao_tipo_arq"]);
            Object objetoBytes = registro["obj"];

            if (objetoBytes is byte[] bytes)
            {
                string cacheId = Path.Combine(idCatalogo, id);
                _cache.SalvarArquivo(cacheId, bytes, extensao);
            }
        }
    }

    /// <summary>
    /// Executa procedure de Documentos x Lancamento
    /// </summary>
    protected void Documentos_x_Lancamento(char cTp, decimal? lancamento, string ids_documentos, string origem, string nometela, int cod_sistema, int? codigo1, string codigo2, string codigo3, string lancamentoLog)
    {
        // Links ('I') or unlinks ('D') the documents in ids_documentos to a lancamento through
        // GLBSP_DOCUMENTOS_X_LANCAMENTOS, then writes a GoLOG entry. The log is written in
        // finally, so failures are recorded too, with retorno holding the error message; on
        // success retorno stays empty.
        StringBuilder logGravar = new StringBuilder(string.Empty);
        GoLOG oLog = null;
        string retorno = string.Empty;
        string psTit = string.Empty;

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = oDal.Cria_Comando("GLBSP_DOCUMENTOS_X_LANCAMENTOS");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[7];
        oParam[0] = oDal.Cria_Parametro("@p_TP");
        oParam[1] = oDal.Cria_Parametro("@p_LANCAMENTO");
        oParam[2] = oDal.Cria_Parametro("@p_DOCUMENTO");
        oParam[3] = oDal.Cria_Parametro("@p_TIPO");
        oParam[4] = oDal.Cria_Parametro("@p_COD_SISTEMA");
        oParam[5] = oDal.Cria_Parametro("@p_USERNAME");
        oParam[6] = oDal.Cria_Parametro("@p_USUARIO");

        oParam[0].Value = cTp;
        oParam[1].IsNullable = true;
        oParam[1].Value = lancamento;
        oParam[2].Value = ids_documentos;
        oParam[3].Value = origem;
        oParam[4].Value = cod_sistema;
        oParam[5].Value = _Usuario;
        oParam[6].Value = _Usuario;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            // The log text is built only after the procedure succeeds. On failure logGravar and
            // psTit stay empty, so the entry's title is just "Documentos x " plus nometela and its
            // body is blank.
            oDal.ExecuteNonQuery(ref oCmd);

            /*
                Log
            */
            if (cTp == 'I')
                psTit = " ( Vincular )";
            else
                psTit = " ( Desvincular )";

            // An empty lancamentoLog falls back to the lancamento number: lancamento 1500 with
            // lancamentoLog "" logs "Código: 1500". A null lancamentoLog is not equal to "" and
            // logs an empty code.
            logGravar.AppendFormat("<strong>Código</strong>: {0}", lancamentoLog == "" ? Convert.ToString(lancamento) : lancamentoLog); logGravar.Append("<br />");
            logGravar.AppendFormat("<strong>Id's documentos</strong>: {0}", ids_documentos); logGravar.Append("<br />");
            // The Origem line shows nometela, and only when origem differs from the empty string;
            // a null origem passes this test.
            if (origem != string.Empty)
            {
                logGravar.AppendFormat("<strong>Origem</strong>: {0}", nometela); logGravar.Append("<br />");
            }
        }
        catch (GoException ge)
        {
            retorno = ge.Message;
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            retorno = goge.Message;
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            retorno = e.Message;
            throw new Exception(e.Message);
        }

        finally
        {
            // Background instances write to the log database derived from their own connection
            // string; web instances use GoLOG's default.
            if (_SegPlano)
                oLog = new GoLOG(BaseUtility.Recupera_StringConexao_Log(_StringConexao));
            else
                oLog = new GoLOG();

            // Start and end times are both taken at log time, and codigo1, codigo2 and codigo3 are
            // each passed twice in the positions GoLOG.Gravar takes them.
            oLog.Gravar(_CodSistema, _Usuario, "Documentos x " + nometela + psTit, 'P', logGravar.ToString(), null, 0, codigo1, codigo1, codigo2, codigo2, codigo3, codigo3, DateTime.Now, DateTime.Now, retorno);

            oParam = null;
            oDal = null;
            oCmd = null;
        }
    }

    /// <summary>
    /// Vincula documento do catalogo ao lancamento
    /// </summary>
    public void Vincular_Documentos_Lancamento(decimal lancamento, string ids_documentos, string origem, string nometela, int cod_sistema)
    {
        try
        {
            // The log code is the lancamento number itself, and no extra codes are sent.
            Documentos_x_Lancamento('I', lancamento, ids_documentos, origem, nometela, cod_sistema, null, null, null, lancamento.ToString());
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Vincula documento do catalogo ao lancamento
    /// </summary>
    public void Vincular_Documentos_Lancamento(decimal lancamento, string ids_documentos, string origem, string nometela, int cod_sistema, int? codigo1, string codigo2, string codigo3)
    {
        try
        {
            Documentos_x_Lancamento('I', lancamento, ids_documentos, origem, nometela, cod_sistema, codigo1, codigo2, codigo3, lancamento.ToString());
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    public void Vincular_Documentos_Lancamento(decimal lancamento, string ids_documentos, string origem, string nometela, int cod_sistema, int? codigo1, string codigo2, string codigo3, string lancamentoLog)
    {
        try
        {
            // lancamentoLog lets the caller log a code other than the numeric lancamento.
            Documentos_x_Lancamento('I', lancamento, ids_documentos, origem, nometela, cod_sistema, codigo1, codigo2, codigo3, lancamentoLog);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Desvincula documento do catalogo ao lancamento
    /// </summary>
    public void Desvincular_Documentos_Lancamento(decimal lancamento, string ids_documentos, string origem, string nometela, int cod_sistema, int? codigo1, string codigo2, string codigo3, string lancamentoLog)
    {
        try
        {
            // 'D' unlinks, and the log title ends in " ( Desvincular )".
            Documentos_x_Lancamento('D', lancamento, ids_documentos, origem, nometela, cod_sistema, codigo1, codigo2, codigo3, lancamentoLog);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Desvincula documento do catalogo ao lancamento
    /// </summary>
    public void Desvincular_Documentos_Lancamento(decimal lancamento, string ids_documentos, string origem, string nometela, int cod_sistema, int? codigo1, string codigo2, string codigo3)
    {
        try
        {
            Documentos_x_Lancamento('D', lancamento, ids_documentos, origem, nometela, cod_sistema, codigo1, codigo2, codigo3, lancamento.ToString());
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Retorna lista de documentos relacionado ao documento
    /// </summary>
    public DataSet Retornar_Documentos_Lancto(decimal? lancamento, String tipo)
    {
        try
        {
            // This overload and the next two all end in the four-argument version: null
            // id_catalogo goes to the decimal? overload, which then adds pasta_digital false.
            return Retornar_Documentos_Lancto(lancamento, tipo, null);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Retorna lista de documentos relacionado ao documento
    /// </summary>
    public DataSet Retornar_Documentos_Lancto(decimal? lancamento, String tipo, bool pasta_digital)
    {
        try
        {
            return Retornar_Documentos_Lancto(lancamento, tipo, null, pasta_digital);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Retorna lista de documentos relacionado ao documento
    /// </summary>
    public DataSet Retornar_Documentos_Lancto(decimal? lancamento, String tipo, decimal? id_catalogo)
    {
        try
        {
            return Retornar_Documentos_Lancto(lancamento, tipo, id_catalogo, false);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Retorna lista de documentos relacionado ao documento
    /// </summary>
    public DataSet Retornar_Documentos_Lancto(decimal? lancamento, String tipo, decimal? id_catalogo, bool pasta_digital)
    {
        DataSet oDs = new DataSet();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // System 99 switches to the INTSP_ variant of the procedure; the system code is this
        // instance's _CodSistema, not BaseUtility's.
        DbCommand oCmd = oDal.Cria_Comando(_CodSistema == 99 ? "INTSP_RETORNA_DOCUMENTOS_LANCTOS" : "GLBSP_RETORNA_DOCUMENTOS_LANCTOS");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[5];
        oParam[0] = oDal.Cria_Parametro("@p_LANCAMENTO");
        oParam[1] = oDal.Cria_Parametro("@p_TIPO");
        oParam[2] = oDal.Cria_Parametro("@p_ID_CATALOGO");
        oParam[3] = oDal.Cria_Parametro("@p_SISTEMA");
        oParam[4] = oDal.Cria_Parametro("@p_PastaDigital");

        oParam[0].Value = lancamento;

        oParam[1].Value = tipo;
        oParam[2].Value = id_catalogo;
        oParam[3].Value = _CodSistema;
        oParam[4].Value = pasta_digital;

        oCmd.Parameters.AddRange(oParam);
        // No catch here, so DAL exceptions reach the caller unchanged.
        oDal.ExecuteQuery(ref oCmd, ref oDs, "ControleDocto");

        return oDs;
    }
    
    /// <summary>
    /// Retorna lista de documentos relacionado ao documento
    /// </summary>
    public DataSet Retornar_Documentos_Lancto_WS(decimal lancamento, String tipo)
    {
        DataSet oDs = new DataSet();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Uses the _WS procedure with only lancamento and tipo; no system code is sent.
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_RETORNA_DOCUMENTOS_LANCTOS_WS");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[2];
        oParam[0] = oDal.Cria_Parametro("@p_LANCAMENTO");
        oParam[1] = oDal.Cria_Parametro("@p_TIPO");

        oParam[0].Value = lancamento;
        oParam[1].Value = tipo;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref oDs, "ControleDocto");
            return oDs;
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Verifica se os documentos já foram vinculados
    /// </summary>
    public void Verifica_Vinculo_Docto(string documentos)
    {
        // The result table is discarded and nothing is returned, so the only outcome a caller sees
        // is an exception raised by GLBSP_VERIFICAR_VINCULO_DOCTO or by the DAL. The system code
        // comes from BaseUtility rather than _CodSistema.
        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_VERIFICAR_VINCULO_DOCTO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[2];
        oParam[0] = oDal.Cria_Parametro("@p_DOCUMENTOS");
        oParam[1] = oDal.Cria_Parametro("@p_SISTEMA");

        oParam[0].Value = documentos;
        oParam[1].Value = BaseUtility.GetCodigoSistema();

        oCmd.Parameters.AddRange(oParam);

        try { oDal.ExecuteQuery(ref oCmd, ref oDt); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }

        oDt = null;
    }

    /// <summary>
    /// Verifica se existe documento no catalogo
    /// </summary>
    public string Verifica_Tem_Documentos(string documentos)
    {
        // Returns the message the procedure writes to @p_MENSAGEM_ERRO, up to 500 characters, or
        // "" when it writes nothing, so an empty result means the procedure reported no message.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = oDal.Cria_Comando("GLBSP_VERIFICAR_CATALOGO_TEM_DOCUMENTOS");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prm = new DbParameter[2];
        prm[0] = oDal.Cria_Parametro("@p_DOCUMENTOS");
        prm[1] = oDal.Cria_Parametro("@p_MENSAGEM_ERRO");

        prm[0].Value = documentos;
        prm[1].Direction = ParameterDirection.Output;
        prm[1].DbType = DbType.String;
        prm[1].Size = 500;

        oCmd.Parameters.AddRange(prm);
        try
        {
            oDal.ExecuteNonQuery(ref oCmd);
            if (!Convert.IsDBNull(prm[1].Value))
            {
                return prm[1].Value.ToString();
            }
            else
            {
                return "";
            }
        }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oCmd = null;
            oDal = null;
        }
    }

    public void Verifica_IdsCatalogo(string ids)
    {
        // Spaces are removed before splitting on commas. Every piece must parse as a decimal,
        // otherwise GoExceptionOperacional with the invalid-ID message; an empty input or a
        // trailing comma yields an empty piece and fails this way.
        string[] idsCatalogo = ids.Replace(" ", "").Split(',');
        // Accepted pieces, joined by commas, against which each next piece is compared as text;
        // "12, 15,12" fails on the third piece with the duplicate message.
        string idVerificado = string.Empty;
        foreach (string idCatalogo in idsCatalogo)
        {
            decimal converterId;
            if (!decimal.TryParse(idCatalogo, out converterId))
            {
                throw new GoExceptionOperacional("O número do ID informado para vincular o documento é inválido.");
            }
            else if (idVerificado.Split(',').Contains(idCatalogo))
            {
                throw new GoExceptionOperacional("Os números dos IDs informados estão em duplicidade para vínculo dos documentos.");
            }
            if (string.IsNullOrWhiteSpace(idVerificado))
            {
                idVerificado = idCatalogo;
            }
            else
            {
                idVerificado = idVerificado + "," + idCatalogo;
            }
        }
    }

    /// <summary>
    /// Lista de Códigos e de Barras para geração de etiqueta
    /// </summary>
    public DataTable CodBarras_Lista(decimal? id_ini, decimal? id_fin, int? quantidade, bool semVincDocto, bool semVincLcto, int etiqueta, int? via, int? tipoArquivo)
    {
        // Every parameter accepts null; @p_Stimull is always sent as false, and the system code
        // comes from BaseUtility, not from _CodSistema.
        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_CATALOGO_DOCUMENTOS_COD_BARRAS_GERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[10];
        oParam[0] = oDal.Cria_Parametro("@p_ID_INI");
        oParam[1] = oDal.Cria_Parametro("@p_ID_FIN");
        oParam[2] = oDal.Cria_Parametro("@p_QUANTIDADE");
        oParam[3] = oDal.Cria_Parametro("@p_Stimull");
        oParam[4] = oDal.Cria_Parametro("@p_SEM_VINCULO_DOCTO");
        oParam[5] = oDal.Cria_Parametro("@p_SEM_VINCULO_LCTO");
        oParam[6] = oDal.Cria_Parametro("@p_SISTEMA");
        oParam[7] = oDal.Cria_Parametro("@p_ETIQUETA");
        oParam[8] = oDal.Cria_Parametro("@p_VIA");
        oParam[9] = oDal.Cria_Parametro("@p_TIPO_ARQ");

        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;

        oParam[0].Value = id_ini;
        oParam[1].Value = id_fin;
        oParam[2].Value = quantidade;
        oParam[3].Value = false;
        oParam[4].Value = semVincDocto;
        oParam[5].Value = semVincLcto;
        oParam[6].Value = BaseUtility.GetCodigoSistema();
        oParam[7].Value = etiqueta;
        oParam[8].Value = via;
        oParam[9].Value = tipoArquivo;

        oCmd.Parameters.AddRange(oParam);

        try { oDal.ExecuteQuery(ref oCmd, ref oDt); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }

        return oDt;
    }
    #endregion Variaveis e Construtores


    //--------------------------------------
    #region Catalogo_Documentos

    /// <summary>
    /// Lista dos catalogos cadastrados por tipo de arquivo.
    /// </summary>
    public DataSet ListarCatalogos_Documentos(decimal? id, int? tipo_arquivo, string titulo, string descricao, bool? sem_vinculo_lacto, decimal? lancamento, string tipo_lancto, string auxiliar, char filtro, int cod_sistema, bool? reg_sistema)
    {
        try
        {
            // The short form passes null for the nine extra filters, from vencimento to codigo4.
            return ListarCatalogos_Documentos(id, tipo_arquivo, titulo, descricao, sem_vinculo_lacto, lancamento, tipo_lancto, auxiliar, filtro, cod_sistema, reg_sistema, null, null, null, null, null, null, null, null, null);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Lista dos catalogos cadastrados por tipo de arquivo.
    /// </summary>
    public DataSet ListarCatalogos_Documentos(decimal? id, int? tipo_arquivo, string titulo, string descricao, bool? sem_vinculo_lacto, decimal? lancamento, string tipo_lancto, string auxiliar, char filtro, int cod_sistema, bool? reg_sistema, DateTime? vencimento, decimal? valor, char? tipoPagto, int? notaFiscal, string fornecedor, int? codigo1, int? codigo2, int? codigo3, string codigo4)
    {
        DataSet oDs = new DataSet();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd;
        // System 99 uses the INTSP_ procedure, chosen here from the cod_sistema argument rather
        // than from _CodSistema.
        if (cod_sistema == 99)
        {
            oCmd = oDal.Cria_Comando("INTSP_CATALOGO_DOCUMENTOS_LISTA");
        }
        else
        {
            oCmd = oDal.Cria_Comando("GLBSP_CATALOGO_DOCUMENTOS_LISTA");
        }
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[20];
        oParam[0] = oDal.Cria_Parametro("@p_ID");
        oParam[1] = oDal.Cria_Parametro("@p_TIPO_ARQUIVO");
        oParam[2] = oDal.Cria_Parametro("@p_TITULO");
        oParam[3] = oDal.Cria_Parametro("@p_DESCRICAO");
        oParam[4] = oDal.Cria_Parametro("@p_SEM_VINCULO_LCTO");
        oParam[5] = oDal.Cria_Parametro("@p_LANCAMENTO");
        oParam[6] = oDal.Cria_Parametro("@p_TIPO_LCTO");
        oParam[7] = oDal.Cria_Parametro("@p_AUXILIAR");
        oParam[8] = oDal.Cria_Parametro("@p_Filtro");
        oParam[9] = oDal.Cria_Parametro("@p_SISTEMA");
        oParam[10] = oDal.Cria_Parametro("@p_REG_SISTEMA");
        oParam[11] = oDal.Cria_Parametro("@p_VALOR");
        oParam[12] = oDal.Cria_Parametro("@p_TIPO_PAGTO");
        oParam[13] = oDal.Cria_Parametro("@p_VENCIMENTO");
        oParam[14] = oDal.Cria_Parametro("@p_FORNECEDOR");
        oParam[15] = oDal.Cria_Parametro("@p_NOTA_FISCAL");
        oParam[16] = oDal.Cria_Parametro("@p_CODIGO1");
        oParam[17] = oDal.Cria_Parametro("@p_CODIGO2");
        oParam[18] = oDal.Cria_Parametro("@p_CODIGO3");
        oParam[19] = oDal.Cria_Parametro("@p_CODIGO4");

        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;

        oParam[0].Value = id;
        oParam[1].Value = tipo_arquivo;

        // An empty title or description is never sent as ''; the parameter keeps the value
        // Cria_Parametro gave it. A null title or description is assigned as null.
        if (titulo != string.Empty)
            oParam[2].Value = titulo;

        if (descricao != string.Empty)
            oParam[3].Value = descricao;

        oParam[4].Value = sem_vinculo_lacto;
        oParam[5].Value = lancamento;
        oParam[6].Value = tipo_lancto;
        oParam[7].Value = auxiliar;
        oParam[8].Value = filtro;
        oParam[9].Value = cod_sistema;
        oParam[10].Value = reg_sistema;
        oParam[11].Value = valor;
        oParam[12].Value = tipoPagto;
        oParam[13].Value = vencimento;
        oParam[14].Value = fornecedor;
        oParam[15].Value = notaFiscal;
        oParam[16].Value = codigo1;
        oParam[17].Value = codigo2;
        oParam[18].Value = codigo3;
        oParam[19].Value = codigo4;

        oCmd.Parameters.AddRange(oParam);

        try { oDal.ExecuteQuery(ref oCmd, ref oDs, "Tables"); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }

        return oDs;
    }

    /// <summary>
    /// Verifica se esta sendo usado o visualizador por algum funçao no sistema
    /// </summary>
    public bool Catalogo_UsarVisualizador(string funcao, string id_lancto)
    {
        string sSql = string.Empty;

        // Finds the link between lancamento id_lancto and function funcao, restricted to file
        // types with no system or the current system; tem_docto is 1 when the catalog has a
        // data_vinculo_arq.
        sSql = "Select L.id_lcto, L.id_catalogo ,Case When (C.data_vinculo_arq is not null) Then 1 Else 0 End as tem_docto ";
        sSql += "From glbCatalogo_Lcto as L (nolock)";
        sSql += "Inner Join glbCatalogo as C (nolock) on C.id = L.id_catalogo ";
        sSql += "Inner Join glbTipoArquivo as t (nolock) on t.id = c.id_tipoarquivo ";
        sSql += "where L.id_lcto = @p_id_lancto and L.tipo_lcto = @p_funcao and ( t.sistema is null or t.sistema = " + BaseUtility.GetCodigoSistema().ToString() + " )";

        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando(sSql);

        DbParameter[] oParam = new DbParameter[2];
        oParam[0] = oDal.Cria_Parametro("@p_id_lancto", id_lancto);
        oParam[1] = oDal.Cria_Parametro("@p_funcao", funcao);

        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;

        oCmd.Parameters.AddRange(oParam);

        oCmd.CommandType = CommandType.Text;
        bool bRet = false;

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref oDt);

            // True only when exactly one link row exists and its catalog has a document date; no
            // row or several rows give false.
            if (oDt.Rows.Count == 1)
            {
                if (oDt.Rows[0]["tem_docto"].ToString() == "1")
                    bRet = true;
            }

            return bRet;
        }

        catch (GoException se)
        {
            throw new GoException(se.Message);
        }

        catch (GoExceptionOperacional soe)
        {
            throw new GoExceptionOperacional(soe.Message);
        }

        catch (Exception e)
        {
            throw new Exception(e.Message);
        }

        finally
        {
            oDt = null;
            oCmd = null;
            oDal = null;
        }
    }

    /// <summary>
    /// Retorna o Documento vinculado ao catálogo
    /// </summary>
    public DataTable ListaCatalogo_Documento_Vinculado(decimal id_catalogo, decimal id_docto, int cod_sistema)
    {
        // Returns the glbCatalogo_Docto row for document id_docto in catalog id_catalogo, and only
        // if that catalog belongs to cod_sistema; an empty table means no match.
        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("Select c.* From glbCatalogo_Docto as c Inner Join glbCatalogo as l on l.id  = c.id_catalogo Where l.sistema = " + cod_sistema.ToString() + " and c.id_catalogo = " + id_catalogo.ToString() + " and c.id = " + id_docto.ToString());
        oCmd.CommandType = CommandType.Text;

        try { oDal.ExecuteQuery(ref oCmd, ref oDt); return oDt; }
        catch (GoException se) { throw new GoException(se.Message); }
        catch (GoExceptionOperacional soe) { throw new GoExceptionOperacional(soe.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            // The return value was evaluated before finally runs, so clearing oDt here does not
            // change what the caller receives.
            oDt = null;
            oCmd = null;
            oDal = null;

        }
    }

    /// <summary>
    /// Atualiza, insere ou exclui um catalogo de documento
    /// </summary>
    protected decimal OperacaoCatalogo_Documentos(char cTp, decimal? id, int? tipo_arquivo, string titulo, string descricao, decimal? Lancamento, string Funcao, int? sequencia, string auxiliar, bool vinc_diver_lanctos, string origem, int? codigo1, string codigo2, string codigo3, bool? reg_sistema, string lancamentoLog)
    {
        // Sends one catalog operation to GLBSP_CATALOGO_DOCUMENTOS_OPERACAO and returns @p_ID_OUT,
        // or 0 when it is DBNull. For 'D' the procedure's rows go into _Dt and, when
        // @p_TEMDOCTO_OUT is positive, the catalog's whole folder is deleted from the document
        // service and its cache folder emptied. A non-blank origem also writes a GoLOG entry,
        // after success or failure.
        if (cTp == 'D')
            _Dt = new DataTable();

        decimal Retorno = 0;

        string retorno = string.Empty;
        string psTit = string.Empty;

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = oDal.Cria_Comando("GLBSP_CATALOGO_DOCUMENTOS_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;
        // CommandTimeout is in seconds, so one catalog operation may run for up to a minute.
        oCmd.CommandTimeout = 60;

        DbParameter[] oParam = new DbParameter[15];
        oParam[0] = oDal.Cria_Parametro("@p_OPERACAO");
        oParam[1] = oDal.Cria_Parametro("@p_ID");
        oParam[2] = oDal.Cria_Parametro("@p_TP_ARQUIVO");
        oParam[3] = oDal.Cria_Parametro("@p_TITULO");
        oParam[4] = oDal.Cria_Parametro("@p_DESCRICAO");
        oParam[5] = oDal.Cria_Parametro("@p_SISTEMA");
        oParam[6] = oDal.Cria_Parametro("@p_LANCAMENTO");
        oParam[7] = oDal.Cria_Parametro("@p_FUNCAO");
        oParam[8] = oDal.Cria_Parametro("@p_SEQUENCIA");
        oParam[9] = oDal.Cria_Parametro("@p_AUXILIAR");
        oParam[10] = oDal.Cria_Parametro("@p_ID_OUT");
        oParam[11] = oDal.Cria_Parametro("@p_USUARIO");
        oParam[12] = oDal.Cria_Parametro("@p_VINC_DIVER_LANCTOS");
        oParam[13] = oDal.Cria_Parametro("@p_REG_SISTEMA");
        oParam[14] = oDal.Cria_Parametro("@p_TEMDOCTO_OUT");

        oParam[0].Value = cTp;
        oParam[1].Value = id;
        // File type 0 is sent as null, the same as no type.
        oParam[2].Value = tipo_arquivo == 0 ? null : tipo_arquivo;
        oParam[3].Value = titulo;
        oParam[4].Value = descricao;
        oParam[5].Value = _CodSistema;
        oParam[6].Value = Lancamento;
        // Empty Funcao and auxiliar leave their parameters unassigned; null values are not empty
        // and are assigned as null.
        if (Funcao != string.Empty)
            oParam[7].Value = Funcao;
        oParam[8].Value = sequencia;
        if (auxiliar != string.Empty)
            oParam[9].Value = auxiliar;
        oParam[10].Direction = ParameterDirection.Output;
        oParam[10].DbType = DbType.Decimal;
        oParam[11].Value = _Usuario;
        oParam[12].Value = vinc_diver_lanctos;
        oParam[13].Value = reg_sistema;
        oParam[14].Direction = ParameterDirection.Output;
        oParam[14].DbType = DbType.Int32;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            if (cTp == 'D')
            {
                oDal.ExecuteQuery(ref oCmd, ref _Dt);
                int existeDocto = 0;

                // A DBNull flag counts as 0, so no folder is deleted.
                if (!Convert.IsDBNull(oParam[14].Value))
                    existeDocto = Convert.ToInt32(oParam[14].Value);

                if (existeDocto > 0)
                {
                    wsDocumentos.WsControleDocumentos wsCatalogo = new wsDocumentos.WsControleDocumentos()
                    {
                        Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
                        Url = Catalogo_Documentos_Param.UrlWebService_Doctos
                    };

                    // Deletes the whole folder of catalog id in one call; the cache folder is
                    // emptied only after the service answers OK, otherwise a GoException carries
                    // the service's answer.
                    string strret = wsCatalogo.ArquivoExcluirPasta(id.Value, DadosLicenca.IdentifCliente);

                    if (strret == "OK")
                    {
                        if (_cache != null)
                        {
                            string chave = Convert.ToString(id);
                            _cache.ExcluirConteudoPasta(chave, ControleCache.Funcionalidade.ControleDocumentos);
                        }
                    }
                    else
                    {
                        throw new GoException(strret);
                    }
                }
            }
            else
            {
                oDal.ExecuteNonQuery(ref oCmd);
            }

            if (!Convert.IsDBNull(oParam[10].Value))
                Retorno = Convert.ToDecimal(oParam[10].Value);

            return Retorno;
        }
        catch (Exception e)
        {
            // Keeps the message for the log written in finally; throw without an argument rethrows
            // the original exception with its stack.
            retorno = e.Message;
            throw;
        }
        finally
        {
            // Logging happens only for a non-blank origem and runs after success or failure alike.
            if (!string.IsNullOrWhiteSpace(origem))
            {
                GoLOG oLog = null;
                StringBuilder logGravar = null;

                try
                {
                    if (_SegPlano)
                        oLog = new GoLOG(BaseUtility.Recupera_StringConexao_Log(_StringConexao));
                    else
                        oLog = new GoLOG();

                    logGravar = new StringBuilder(string.Empty);

                    string idDocumentoLog = string.Empty;

                    // For functions "5" and "K" the log shows lancamentoLog, falling back to
                    // Lancamento when it is null. For example Funcao "K", Lancamento 300 and
                    // lancamentoLog "A-300" log "A-300", while Funcao "P" logs "300"; a null
                    // Lancamento prints as an empty string.
                    if (Funcao == "5" || Funcao == "K")
                        idDocumentoLog = lancamentoLog ?? Lancamento.ToString();
                    else
                        idDocumentoLog = Lancamento.ToString();

                    // Any cTp other than 'I' gets the ( Desvincular ) title.
                    if (cTp == 'I')
                        psTit = "( Vincular )";
                    else
                        psTit = "( Desvincular )";

                    logGravar.AppendFormat("<strong>Código</strong>: {0}", idDocumentoLog); logGravar.Append("<br />");
                    // The documents line shows Retorno, the output id, which is still 0 when the
                    // operation failed before it was read.
                    logGravar.AppendFormat("<strong>Id's documentos</strong>: {0}", Retorno); logGravar.Append("<br />");
                    logGravar.AppendFormat("<strong>Origem</strong>: {0}", origem); logGravar.Append("<br />");

                    oLog.Gravar(_CodSistema, _Usuario, "Documentos x " + origem + psTit, 'P', logGravar.ToString(), null, 0, codigo1, codigo1, codigo2, codigo2, codigo3, codigo3, DateTime.Now, DateTime.Now, retorno);
                }
                catch (GoException ge)
                {
                    throw new GoException(ge.Message);
                }
                catch (GoExceptionOperacional goge)
                {
                    throw new GoExceptionOperacional(goge.Message);
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message);
                }
                finally
                {
                    oLog = null;
                }
            }

            oParam = null;
            oDal = null;
            oCmd = null;
        }
    }

    #region UP és DEL de Catálogo

    /// <summary>
    /// Insere catalogo de documentos.
    /// </summary>
    public decimal InserirCatalogo_Documentos(int tipo_arquivo, string titulo, string descricao, int? sequencia, string auxiliar, bool vinc_diver_lanctos, bool reg_sistema)
    {
        try
        {
            // No lancamento, empty Funcao and null origem: the catalog is created without a link
            // and no log entry is written here.
            return OperacaoCatalogo_Documentos('I', null, tipo_arquivo, titulo, descricao, null, "", sequencia, auxiliar, vinc_diver_lanctos, null, null, null, null, reg_sistema, null);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Insere catalogo de documentos.
    /// </summary>
    public decimal InserirCatalogo_Documentos(decimal? id, int tipo_arquivo, string titulo, string descricao, decimal? Lancamento, string Funcao, int? sequencia, string auxiliar, bool vinc_diver_lanctos, string origem, int? codigo1, string codigo2, string codigo3, bool reg_sistema)
    {
        try
        {
            // lancamentoLog is null, so for functions "5" and "K" the log falls back to
            // Lancamento.
            return OperacaoCatalogo_Documentos('I', id, tipo_arquivo, titulo, descricao, Lancamento, Funcao, sequencia, auxiliar, vinc_diver_lanctos, origem, codigo1, codigo2, codigo3, reg_sistema, null);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Insere catalogo de documentos.
    /// </summary>
    public decimal InserirCatalogo_Documentos(decimal? id, int tipo_arquivo, string titulo, string descricao, decimal? Lancamento, string Funcao, int? sequencia, string auxiliar, bool vinc_diver_lanctos, string origem, int? codigo1, string codigo2, string codigo3, bool reg_sistema, string nro_lancamento)
    {
        try
        {
            return OperacaoCatalogo_Documentos('I', id, tipo_arquivo, titulo, descricao, Lancamento, Funcao, sequencia, auxiliar, vinc_diver_lanctos, origem, codigo1, codigo2, codigo3, reg_sistema, nro_lancamento);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Altera catalogo de documentos.
    /// </summary>
    public void AlterarCatalogo_Documentos(decimal id, int tipo_arquivo, string titulo, string descricao, int? sequencia, string auxiliar, bool vinc_diver_lanctos)
    {
        try
        {
            // reg_sistema and origem go as null, so the update writes no log entry.
            OperacaoCatalogo_Documentos('U', id, tipo_arquivo, titulo, descricao, null, "", sequencia, auxiliar, vinc_diver_lanctos, null, null, null, null, null, null);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Excluir catalogo de documentos. 
    /// </summary>
    public DataTable ExcluirCatalogo_Documentos(decimal id)
    {
        try
        {
            // Returns _Dt, the rows the delete procedure produced.
            OperacaoCatalogo_Documentos('D', id, null, "", "", null, "", null, "", false, null, null, null, null, null, null);
            return _Dt;
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    public decimal InserirAlterarCatalogo(int? idTipoArquivo, string titulo, string descricao, int codigoSistema, int? sequencia, int? auxiliar, bool vincDiverLanctos, bool registroSistema)
    {
        // Sends catalog data to GLBSP_CATALOGO_INSERIR_ALTERAR and returns its @p_IdCatalogo
        // output as a decimal. The procedure must set that output, since Convert.ToDecimal throws
        // on DBNull. A file type of 0 is sent as null.
        DALTelmerix.csDALTelmerix srv = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = srv.Cria_Comando("GLBSP_CATALOGO_INSERIR_ALTERAR");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[9];
        parametros[0] = srv.Cria_Parametro("@p_IdTipoArquivo");
        parametros[1] = srv.Cria_Parametro("@p_Titulo");
        parametros[2] = srv.Cria_Parametro("@p_Descricao");
        parametros[3] = srv.Cria_Parametro("@p_CodigoSistema");
        parametros[4] = srv.Cria_Parametro("@p_Sequencia");
        parametros[5] = srv.Cria_Parametro("@p_Auxiliar");
        parametros[6] = srv.Cria_Parametro("@p_VincDiverLanctos");
        parametros[7] = srv.Cria_Parametro("@p_RegistroSistema");
        parametros[8] = srv.Cria_Parametro("@p_IdCatalogo");

        parametros[0].IsNullable = true;
        parametros[1].IsNullable = true;
        parametros[2].IsNullable = true;
        parametros[4].IsNullable = true;
        parametros[5].IsNullable = true;

        parametros[0].Value = idTipoArquivo == 0 ? null : idTipoArquivo;
        parametros[1].Value = titulo;
        parametros[2].Value = descricao;
        parametros[3].Value = codigoSistema;
        parametros[4].Value = sequencia;
        parametros[5].Value = auxiliar;
        parametros[6].Value = vincDiverLanctos;
        parametros[7].Value = registroSistema;
        parametros[8].DbType = DbType.Int32;
        parametros[8].Direction = ParameterDirection.Output;

        cmd.Parameters.AddRange(parametros);

        try
        {
            srv.ExecuteNonQuery(ref cmd);
            return Convert.ToDecimal(parametros[8].Value);
        }
        finally
        {
            if (cmd != null)
            {
                // Only the command is disposed, and it is disposed even when execution throws.
                cmd.Dispose();
            }
        }
    }

    /// <summary>
    /// Obter um documento do catalogo.
    /// </summary>
    public byte[][] PdfParaImagem(byte[] objPDF)
    {
        try
        {
            // Size 1 renders at 96 dpi.
            return PdfParaImagem(objPDF, 1);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
    }

    public byte[][] PdfParaImagem(byte[] objPDF, int size)
    {
        try
        {
            // The rasterizer licence is loaded on every call, before rendering.
            FoxIt_Licenca.Carrega_Licenca();

            PdfRasterizer Renderizar = new PdfRasterizer(new InputPdf(objPDF));

            // size picks the resolution: 0 gives 72 dpi, 2 gives 150, 3 gives 300, 4 gives 600,
            // and 1 or any other value gives 96. Every case renders JPEG. Only GoException is
            // caught and rebuilt; other exceptions pass through unchanged.
            switch (size)
            {
                case 0:
                    return Renderizar.Draw(ImageFormat.Jpeg, ImageSize.Dpi72);
                case 2:
                    return Renderizar.Draw(ImageFormat.Jpeg, ImageSize.Dpi150);
                case 3:
                    return Renderizar.Draw(ImageFormat.Jpeg, ImageSize.Dpi300);
                case 4:
                    return Renderizar.Draw(ImageFormat.Jpeg, ImageSize.Dpi600);
                case 1:
                default:
                    return Renderizar.Draw(ImageFormat.Jpeg, ImageSize.Dpi96);
            }
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
    }

    /// <summary>
    /// Desvincula e exclui documentos caso não tenha vinculo.
    /// </summary>
    public void Desvincular_Excluir_Documentos(decimal id_lancto, string tipo_lancto, string titulo, int? codigo1, string codigo2, string codigo3)
    {
        try
        {
            // Uses BaseUtility's system code and the lancamento number as the log code.
            Desvincular_Excluir_Documentos(id_lancto, tipo_lancto, titulo, codigo1, codigo2, codigo3, BaseUtility.GetCodigoSistema(), id_lancto.ToString());
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Desvincula e exclui documentos caso não tenha vinculo.
    /// </summary>
    public void Desvincular_Excluir_Documentos(decimal id_lancto, string tipo_lancto, string titulo, int? codigo1, string codigo2, string codigo3, int cod_sistema)
    {
        try
        {
            Desvincular_Excluir_Documentos(id_lancto, tipo_lancto, titulo, codigo1, codigo2, codigo3, cod_sistema, id_lancto.ToString());
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Desvincula e exclui documentos caso não tenha vinculo.
    /// </summary>
    public void Desvincular_Excluir_Documentos(decimal id_lancto, string tipo_lancto, string titulo, int? codigo1, string codigo2, string codigo3, string id_lanctoLog)
    {
        try
        {
            Desvincular_Excluir_Documentos(id_lancto, tipo_lancto, titulo, codigo1, codigo2, codigo3, BaseUtility.GetCodigoSistema(), id_lanctoLog);
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
    }

    /// <summary>
    /// Desvincula e exclui documentos caso não tenha vinculo.
    /// </summary>
    public void Desvincular_Excluir_Documentos(decimal id_lancto, string tipo_lancto, string titulo, int? codigo1, string codigo2, string codigo3, int cod_sistema, string id_lanctoLog)
    {
        // Chooses how to find the links to remove. For system 99, or any tipo_lancto other than
        // "E" and "U", the given lancamento is processed directly. For "E" and "U" every linked
        // function returned by Lista_Funcoes_vinculadas is processed instead, each with its own
        // lancamento, type and codes.
        DataTable oDt = null;
        try
        {
            // Verifica se tem catalogo a ser desvinculado/excluido
            if (cod_sistema != 99)
            {
                //Se for entrada ou saida, fica mais rapido utilizar a procedure que traz os catalogos que estão vinculados ao lancto, ao inves de chamar a function para cada prefixo.
                if (tipo_lancto == "E" || tipo_lancto == "U")
                {
                    #region Variaveis
                    oDt = new DataTable();
                    int ilanctobx = 0;
                    int icondominio = 0;
                    string sCodigo1 = string.Empty;
                    string sCodigo2 = string.Empty;
                    string sTipoLcto = string.Empty;
                    string sTitulo = string.Empty;
                    #endregion

                    // codigo2 is parsed as the condominium number: blank gives 0, and a
                    // non-numeric value makes Convert.ToInt32 throw a FormatException.
                    int? condominio = new int?(!string.IsNullOrWhiteSpace(codigo2) ? Convert.ToInt32(codigo2) : 0);
                    oDt = Lista_Funcoes_vinculadas(cod_sistema, codigo1, condominio, tipo_lancto);
                    if (oDt.Rows.Count > 0)
                    {
                        foreach (DataRow oDr in oDt.Rows)
                        {
                            ilanctobx = Convert.ToInt32(oDr["lancto"].ToString());
                            // A blank empresa becomes 0.
                            icondominio = string.IsNullOrWhiteSpace(oDr["empresa"].ToString()) ? 0 : Convert.ToInt32(oDr["empresa"].ToString());
                            sCodigo1 = oDr["funcionario"].ToString();
                            sCodigo2 = oDr["pessoa"].ToString();
                            sTipoLcto = oDr["tipo"].ToString();
                            sTitulo = oDr["titulo"].ToString();

                            // Argument mapping: the row's empresa goes in as codigo1, funcionario
                            // as codigo2, pessoa as codigo3 and titulo as the function title,
                            // while titulo remains the main title. In this branch the caller's
                            // id_lancto reaches the log only through id_lanctoLog.
                            Desvincular_Excluir_Docs(ilanctobx, sTipoLcto, titulo, icondominio, sCodigo1, sCodigo2, sTitulo, cod_sistema, id_lanctoLog);
                        }
                    }
                }
                else
                {
                    Desvincular_Excluir_Docs(id_lancto, tipo_lancto, titulo, codigo1, codigo2, codigo3, titulo, cod_sistema, id_lanctoLog);
                }
            }
            else
            {
                Desvincular_Excluir_Docs(id_lancto, tipo_lancto, titulo, codigo1, codigo2, codigo3, titulo, cod_sistema, id_lanctoLog);
            }
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            oDt = null;
        }
    }

    /// <summary>
    /// Desvincula e exclui documentos caso não tenha vinculo.
    /// </summary>
    private void Desvincular_Excluir_Docs(decimal id_lancto, string tipo_lancto, string titulo_principal, int? codigo1, string codigo2, string codigo3, string titulo_funcao, int cod_sistema, string id_lanctoLog)
    {
        // For each catalog linked to this lancamento and type, unlinks it, and deletes the catalog
        // when the listing read before the unlink has exactly one row in its second table.
        DataSet oDs = null;
        DataTable oDt = null;

        try
        {
            oDs = new DataSet();
            oDt = new DataTable();

            int iCatalogo = 0;

            oDt = ListaCatalogos_Vinculados(cod_sistema, id_lancto, tipo_lancto);

            if (oDt.Rows.Count > 0)
            {

                foreach (DataRow oDrd in oDt.Rows)
                {
                    iCatalogo = Convert.ToInt32(oDrd["id_catalogo"].ToString());
                    // The catalog listing is read before the unlink so that the log written after
                    // deletion still has the catalog's data in Tables[0].
                    oDs = ListarCatalogos_Documentos(iCatalogo, null, "", "", null, null, null, "", 'C', cod_sistema, null);
                    // Only this catalog id is sent as ids_documentos, with tipo_lancto as origem
                    // and titulo_funcao as the screen name in the log.
                    Desvincular_Documentos_Lancamento(id_lancto, iCatalogo.ToString(), tipo_lancto, titulo_funcao, cod_sistema, codigo1, codigo2, codigo3, id_lanctoLog);

                    // Tables[1] reflects the state before the unlink; any count other than exactly
                    // one keeps the catalog.
                    if (oDs.Tables[1].Rows.Count == 1)
                    {
                        // ExcluirCatalogo_Documentos runs the 'D' operation, which may also delete
                        // the catalog's folder from the document service and empty its cache.
                        ExcluirCatalogo_Documentos(iCatalogo);
                        // The log uses the listing taken before the delete and the main title, not
                        // the function title.
                        Gravar_Log(DateTime.Now, oDs.Tables[0], codigo1, codigo2, codigo3, titulo_principal);
                    }
                }
            }
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            oDt = null;
            oDs = null;
        }
    }

    #endregion UP és DEL de Catálogo

    /// <summary>
    /// Grava Log na inserção e exclusão de catálogo de documentos
    /// </summary>
    protected void Gravar_Log(DateTime dtInicio, DataTable oDt, int? codigo1, string codigo2, string codigo3, string titulo)
    {
        // Builds the log text from the first row of oDt, which must have at least one row and
        // every column read below; fields are separated by line breaks rather than the "<br />"
        // used by the other logs.
        GoLOG oLog = null;
        StringBuilder logGravar = null;

        // System code from BaseUtility, even for background instances.
        int cod_sistema = BaseUtility.GetCodigoSistema();

        try
        {
            if (_SegPlano)
                oLog = new GoLOG(BaseUtility.Recupera_StringConexao_Log(_StringConexao));
            else
                oLog = new GoLOG();
            logGravar = new StringBuilder(string.Empty);

            logGravar.AppendFormat("<strong>Identificação</strong>: {0}", oDt.Rows[0]["id"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Tipo de arquivo</strong>: {0}", oDt.Rows[0]["tipoarquivo_descricao"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Título</strong>: {0}", oDt.Rows[0]["titulo"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Descrição</strong>: {0}", oDt.Rows[0]["descricao"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Sequência</strong>: {0}", oDt.Rows[0]["sequencia"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Informação adicional para pesquisa</strong>: {0}", oDt.Rows[0]["auxiliar"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Vincular o catálogo em diversas funções</strong>: {0}", Convert.ToBoolean(oDt.Rows[0]["vinc_diver_lanctos"]) ? "Sim" : "Não"); logGravar.AppendLine();
            // An empty date prints as blank; otherwise only day, month and year are kept, as
            // dd/MM/yyyy.
            logGravar.AppendFormat("<strong>Último vínculo com documento( Data )</strong>: {0}", !string.IsNullOrWhiteSpace(oDt.Rows[0]["data_vinculo_arq"].ToString()) ? Convert.ToDateTime(oDt.Rows[0]["data_vinculo_arq"]).ToString("dd/MM/yyyy") : ""); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Último vínculo com documento( Usuário )</strong>: {0}", oDt.Rows[0]["usuario_vinculo_arq"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Último vínculo com função do sistema( Data )</strong>: {0}", !string.IsNullOrWhiteSpace(oDt.Rows[0]["data_vinculo_lcto"].ToString()) ? Convert.ToDateTime(oDt.Rows[0]["data_vinculo_lcto"]).ToString("dd/MM/yyyy") : ""); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Último vínculo com função do sistema( Usuário )</strong>: {0}", oDt.Rows[0]["usuario_vinculo_lcto"]); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Função</strong>: {0}", titulo); logGravar.AppendLine();
            logGravar.AppendFormat("<strong>Sistema</strong>: {0}", cod_sistema); logGravar.AppendLine();
        }
        catch (GoException ge)
        {
            throw new GoException(ge.Message);
        }
        catch (GoExceptionOperacional goge)
        {
            throw new GoExceptionOperacional(goge.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {

            // The log is written in finally, so it is attempted even when building the text
            // failed. The user comes from the membership session, or from _Usuario when there is
            // no session user.
            oLog.Gravar(
                cod_sistema,
                Membership.GetUser()?.UserName ?? _Usuario,
                "Catálogo de Documentos",
                'D',
                logGravar.ToString(),
                null,
                0,
                codigo1,
                codigo1,
                codigo2,
                codigo2,
                codigo3,
                codigo3,
                dtInicio,
                DateTime.Now,
                "");

            oLog = null;
            logGravar = null;
            oDt = null;
        }
    }

    /// <summary>
    /// Lista Catalogos na qual a função e lacto estejam vinculados a Catalogo_Lcto
    /// </summary>
    protected DataTable ListaCatalogos_Vinculados(int cod_sistema, decimal id_lacto, string tipo_lacto)
    {
        // Returns every glbCatalogo_Lcto row linking lancamento id_lacto of type tipo_lacto to a
        // catalog of cod_sistema; Desvincular_Excluir_Docs reads id_catalogo from these rows.
        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("Select l.* From glbCatalogo as c Inner Join glbCatalogo_Lcto as l on l.id_catalogo = c.id Where c.sistema = @p_cod_sistema and l.tipo_lcto = @p_tipo_lacto and l.id_lcto =@p_id_lacto ");

        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParam = new DbParameter[3];
        // SqlClient binds text-command parameters by name, so their order in the array does not
        // need to match the SQL.
        oParam[0] = oDal.Cria_Parametro("@p_id_lacto", id_lacto);
        oParam[1] = oDal.Cria_Parametro("@p_tipo_lacto", tipo_lacto);
        oParam[2] = oDal.Cria_Parametro("@p_cod_sistema", cod_sistema);

        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;


        oCmd.Parameters.AddRange(oParam);
        try { oDal.ExecuteQuery(ref oCmd, ref oDt); return oDt; }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }

        finally
        {
            oDt = null;
            oCmd = null;
            oDal = null;
        }
    }

    /// <summary>
    /// Lista Catalogos na qual a função e lacto estejam vinculados a Catalogo_Lcto
    /// </summary>
    public DataTable Lista_Lcto_Catalogos_Vinculados(int cod_sistema, decimal id_catalogo, string tipo_lacto)
    {
        // Same join as ListaCatalogos_Vinculados, but selects by catalog, returning every link of
        // that catalog for the type.
        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("Select l.* From glbCatalogo as c Inner Join glbCatalogo_Lcto as l on l.id_catalogo = c.id Where c.sistema = @p_cod_sistema and l.tipo_lcto = @p_tipo_lacto and l.id_catalogo = @p_id_catalogo ");

        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParam = new DbParameter[3];
        oParam[0] = oDal.Cria_Parametro("@p_cod_sistema", cod_sistema);
        oParam[1] = oDal.Cria_Parametro("@p_id_catalogo", id_catalogo);
        oParam[2] = oDal.Cria_Parametro("@p_tipo_lacto", tipo_lacto);

        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;


        oCmd.Parameters.AddRange(oParam);
        try { oDal.ExecuteQuery(ref oCmd, ref oDt); return oDt; }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }

        finally
        {
            oDt = null;
            oCmd = null;
            oDal = null;
        }
    }

    /// <summary>
    /// Lista Funçoes no sistema
    /// </summary>
    protected DataTable Lista_Funcoes_vinculadas(int cod_sistema, int? codigo1, int? codigo2, string tipo)
    {
        // Returns the linked functions for a system, two codes and a type;
        // Desvincular_Excluir_Documentos reads the columns lancto, empresa, funcionario, pessoa,
        // tipo and titulo from it.
        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_TEM_CATALOGO_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[4];
        oParam[0] = oDal.Cria_Parametro("@p_Cod_Sistema");
        oParam[1] = oDal.Cria_Parametro("@p_Codigo1");
        oParam[2] = oDal.Cria_Parametro("@p_Codigo2");
        oParam[3] = oDal.Cria_Parametro("@p_Tipo");


        oParam[0].Value = cod_sistema;
        oParam[1].Value = codigo1;
        oParam[2].Value = codigo2;
        oParam[3].Value = tipo;


        oCmd.Parameters.AddRange(oParam);
        try { oDal.ExecuteQuery(ref oCmd, ref oDt); return oDt; }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }

        finally
        {
            oDt = null;
            oCmd = null;
            oDal = null;
        }
    }    

    /// <summary>
    /// Verifica se já existe documento no catalogo a ser vinculado
    /// </summary>
    public bool ArquivoExiste(string idCatalogo, string idArquivo, string extensao)
    {
        // Asks the service directly, never the cache, using the licence's client.
        wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos()
        {
            Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
            Url = Catalogo_Documentos_Param.UrlWebService_Doctos
        };

        return wsArquivo.ArquivoExiste(idCatalogo, idArquivo, extensao, DadosLicenca.IdentifCliente);
    }

    /// <summary>
    /// Verifica se a pasta existe
    /// </summary>
    public bool CatalogoExiste(string idCatalogo)
    {
        // Same direct service check, for the catalog's folder instead of one file.
        wsDocumentos.WsControleDocumentos wsArquivo = new wsDocumentos.WsControleDocumentos()
        {
            Timeout = Catalogo_Documentos_Param.Timeout == null ? -1 : (Int32)Catalogo_Documentos_Param.Timeout.Value.TotalMilliseconds,
            Url = Catalogo_Documentos_Param.UrlWebService_Doctos
        };

        return wsArquivo.CatalogoExiste(idCatalogo, DadosLicenca.IdentifCliente);
    }

    /// <summary>
    /// Verifica se o documento pode ser vinculado.
    /// </summary>
    public void Verifica_Duplicidade_Docto(string idCatalogo, int? condominio, string origem, int cod_sistema)
    {
        // As in Verifica_Vinculo_Docto, the table is discarded, so a disallowed link shows up only
        // as an exception from the procedure or the DAL.
        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("GLBSP_VERIFICA_DUPLICIDADE_DOCUMENTO");
        
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[4];
        oParam[0] = oDal.Cria_Parametro("@p_DOCUMENTO");
        oParam[1] = oDal.Cria_Parametro("@p_CONDOMINIO");
        oParam[2] = oDal.Cria_Parametro("@p_TIPO");
        oParam[3] = oDal.Cria_Parametro("@p_COD_SISTEMA");
                        
        oParam[0].Value = idCatalogo ;
        oParam[1].Value = condominio;
        oParam[2].Value = origem;
        oParam[3].Value = cod_sistema;

        oCmd.Parameters.AddRange(oParam);

        try { oDal.ExecuteQuery(ref oCmd, ref oDt); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }

        oDt = null;
    }

    /// <summary>
    /// Lista os tipos de arquivos
    /// </summary>
    public DataTable Lista_Tipo_Arquivo()
    {
        int ilActSist = 0;
        // Uses the instance's system code when it is non-zero, otherwise BaseUtility's.
        ilActSist = _CodSistema != 0 ? _CodSistema : BaseUtility.GetCodigoSistema();

        DataTable oDt = new DataTable();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("select id,descricao from glbTipoArquivo (NoLock) where sistema = " + ilActSist);
        oCmd.CommandType = CommandType.Text;

        try { oDal.ExecuteQuery(ref oCmd, ref oDt); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oDal = null;
            if (oDt != null)
                oDt.Dispose();
            if (oCmd != null)
                oCmd.Dispose();
        }

        return oDt;
    }

    /// <summary>
    /// Verifica se o catalogo existe
    /// </summary>
    public bool Catalogo_Existe(decimal id)
    {
        // Counts non-deleted catalogs (data_exclusao null) with this id in the system; only the
        // text "0" gives false, and any other result gives true.
        string iContador = string.Empty;
        int ilActSist = 0;
        ilActSist = _CodSistema != 0 ? _CodSistema : BaseUtility.GetCodigoSistema();

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando("Select count(1) as qt From glbCatalogo (NoLock) where data_exclusao is null and sistema = " + ilActSist + " and id = " + id);

        oCmd.CommandType = CommandType.Text;

        try { oDal.ExecuteQuery(ref oCmd, ref iContador); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oDal = null;
            if (oCmd != null)
                oCmd.Dispose();
        }

        if (iContador == "0")
        {
            return false;
        }

        return true;
    }

    public bool Catalogo_Tem_Documento(decimal id)
    {
        string iContador = string.Empty;

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Counts documents not marked excluido; "0" is the only result read as no document.
        DbCommand oCmd = oDal.Cria_Comando("select top 1 count(1) from glbCatalogo_Docto (NoLock) where excluido = 0 and id_catalogo = " + id);

        oCmd.CommandType = CommandType.Text;

        try { oDal.ExecuteQuery(ref oCmd, ref iContador); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oDal = null;
            if (oCmd != null)
                oCmd.Dispose();
        }

        if (iContador == "0")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Insere ou altera uma informação do catalogo
    /// </summary>
    public void Catalogo_Informacoes_Inserir(string codigo1, string codigo2, string codigo3)
    {
        // Upsert on the (id_catalogo, chave) pair: codigo1 is the catalog id, codigo2 the key and
        // codigo3 the value. A missing pair is inserted and an existing one gets its value
        // replaced, so repeating a call with the same pair updates instead of adding a row.
        string strSql = " if ((select count(1) from glbcatalogo_info where id_catalogo = @P_ID_CATALOGO and chave = @P_CHAVE) = 0)  Insert into glbcatalogo_info (id_catalogo,chave,valor) values (@P_ID_CATALOGO,@P_CHAVE,@P_VALOR)  else  update glbcatalogo_info set valor = @P_VALOR  where id_catalogo = @P_ID_CATALOGO and chave = @P_CHAVE  ";

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando(strSql);

        oCmd.CommandType = CommandType.Text;
        oCmd.CommandTimeout = 60;

        DbParameter[] oParam = new DbParameter[3];
        oParam[0] = oDal.Cria_Parametro("@P_ID_CATALOGO");
        oParam[1] = oDal.Cria_Parametro("@P_CHAVE");
        oParam[2] = oDal.Cria_Parametro("@P_VALOR");

        oParam[0].Value = codigo1;
        oParam[1].Value = codigo2;
        oParam[2].Value = codigo3;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            string retorno = string.Empty;
            // The scalar result is not read.
            oDal.ExecuteQuery(ref oCmd, ref retorno);
        }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oCmd = null;
            oDal = null;
        }
    }

    /// <summary>
    /// Exclui as informações do catalogo
    /// </summary>
    public void Catalogo_Informacoes_Excluir(decimal id_catalogo)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Removes every info row of the catalog.
        DbCommand oCmd = oDal.Cria_Comando("Delete glbcatalogo_info Where id_catalogo =" + id_catalogo.ToString());

        oCmd.CommandType = CommandType.Text;

        try { oDal.ExecuteNonQuery(ref oCmd); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oCmd = null;
            oDal = null;
        }
    }

    /// <summary>
    /// Insere Catalogo_Mapa
    /// </summary>
    public void Catalogo_Mapa()
    {
        string strSql = string.Empty;

        // Adds a map row for each EMPRESA_ORGAO value that has none yet, taking the largest credor
        // among its linked 'P' lancamentos. Months are compared as year*100 + month: if the
        // current month is month 3 of year Y, the first pass keeps vencimentos from Y*100+2 on.
        strSql = "insert into glbCatalogo_Mapa(cod_orgao, cod_fornecedor) ";
        strSql += " select i.valor as cod_orgao,max(c.credor) as credor ";
        strSql += " from glbcatalogo_info           as i (NoLock) ";
        strSql += " left  join glbcatalogo_mapa     as m (NoLock)on m.cod_orgao = i.valor ";
        strSql += " inner join glbCatalogo_Lcto as l (NoLock)on l.id_catalogo = i.id_catalogo and l.tipo_lcto = 'P' ";
        strSql += " inner join cndlanch as c (NoLock)on c.nrolancto = l.id_lcto ";
        strSql += " where i.chave = 'EMPRESA_ORGAO' ";
        strSql += "   and m.cod_orgao is null ";
        strSql += "   and(year(c.vencimento) * 100 + month(c.vencimento)) >= (year(dateadd(month, -1, getdate())) * 100 + month(dateadd(month, -1, getdate()))) ";
        strSql += " group by i.valor ";

        // The second pass widens the window to six months back, so month 3 of year Y gives
        // (Y-1)*100+9. It runs after the first in the same batch, so values inserted there already
        // have a map row and are skipped.
        strSql += " insert into glbCatalogo_Mapa(cod_orgao, cod_fornecedor) ";
        strSql += " select i.valor as cod_orgao,max(c.credor) as credor ";
        strSql += " from glbcatalogo_info           as i (NoLock) ";
        strSql += " left  join glbcatalogo_mapa     as m (NoLock)on m.cod_orgao = i.valor ";
        strSql += " inner join glbCatalogo_Lcto as l (NoLock)on l.id_catalogo = i.id_catalogo and l.tipo_lcto = 'P' ";
        strSql += " inner join cndlanch as c (NoLock)on c.nrolancto = l.id_lcto ";
        strSql += " where i.chave = 'EMPRESA_ORGAO' ";
        strSql += "   and m.cod_orgao is null ";
        strSql += "   and(year(c.vencimento) * 100 + month(c.vencimento)) >= (year(dateadd(month, -6, getdate())) * 100 + month(dateadd(month, -6, getdate()))) ";
        strSql += " group by i.valor ";

        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = oDal.Cria_Comando(strSql);

        oCmd.CommandType = CommandType.Text;
        oCmd.CommandTimeout = 60;


        try { oDal.ExecuteNonQuery(ref oCmd); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oDal = null;
            if (oCmd != null)
                oCmd.Dispose();
        }
    }

    /// <summary>
    /// Retorna Fornecedor_Mapa
    /// </summary>
    public string Fornecedor_Mapa(string cod_orgao)
    {
        string iContador = string.Empty;
        string strSql = string.Empty;

        strSql = "select cod_fornecedor from glbCatalogo_Mapa where cod_orgao = @p_cod_orgao ";

        DALTelmerix.csDALTelmerix oDal = null;
        // Without a connection string the DAL's default constructor supplies the connection. The
        // cod_fornecedor mapped to cod_orgao is returned as the text the DAL gives back.
        if (_StringConexao == string.Empty)
        {
            oDal = new DALTelmerix.csDALTelmerix();
        }
        else
        {
            oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        }
        DbCommand oCmd = oDal.Cria_Comando(strSql);
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParam = new DbParameter[1];

        oParam[0] = oDal.Cria_Parametro("@p_cod_orgao", cod_orgao.ToString());
        oParam[0].IsNullable = true;

        oCmd.Parameters.AddRange(oParam);

        try { oDal.ExecuteQuery(ref oCmd, ref iContador); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oDal = null;
            if (oCmd != null)
                oCmd.Dispose();
        }

        return iContador;
    }

    /// <summary>
    /// Verificar se Lançamento de Fatura
    /// </summary>
    public int PesquisaFaturaMensais(int? nrolancto)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Returns the fatura id for the lancamento; Convert.ToInt32 of a null string is 0, so a
        // null result reads as 0.
        DbCommand oCmd = oDal.Cria_Comando("Select isnull(id_fatura,0) From cndfaturasmensais where nrolcto_contas = " + nrolancto + "");

        oCmd.CommandType = CommandType.Text;

        try
        {
            string lancto = null;
            oDal.ExecuteQuery(ref oCmd, ref lancto);

            return Convert.ToInt32(lancto);
        }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    /// <summary>
    /// Pesquisa Lancamento de fatura de extrato a partir do id da fatura no catalogo
    /// </summary>
    public int PesquisaLancto(int? id_fatura)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Inverse of PesquisaFaturaMensais: the lancamento number for a fatura id, 0 when the
        // result is null.
        DbCommand oCmd = oDal.Cria_Comando("Select isnull(nrolcto_contas,0) From cndfaturasmensais where id_fatura = " + id_fatura + "");

        oCmd.CommandType = CommandType.Text;

        try
        {
            string lancto = null;
            oDal.ExecuteQuery(ref oCmd, ref lancto);

            return Convert.ToInt32(lancto);
        }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    /// <summary>
    /// Marca o catalogo como multiplas funçoes
    /// </summary>
    /// <param name="id_catalogo"></param>
    public void VincCatalogoDivLanctos(string id_catalogo)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // id_catalogo is a comma-separated list split by GLBSF_SPLIT, so one call flags several
        // catalogs; for example "10,11" sets vinc_diver_lanctos on both.
        DbCommand oCmd = oDal.Cria_Comando("Update glbCatalogo set vinc_diver_lanctos = 1 where id in ( select item from dbo.GLBSF_SPLIT (@p_id_catalogo, ','))");

        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParam = new DbParameter[1];
        oParam[0] = oDal.Cria_Parametro("@p_id_catalogo", id_catalogo);
        oParam[0].IsNullable = true;
        oCmd.Parameters.AddRange(oParam);

        try { oDal.ExecuteNonQuery(ref oCmd); }
        catch (GoException ge) { throw new GoException(ge.Message); }
        catch (GoExceptionOperacional goge) { throw new GoExceptionOperacional(goge.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally
        {
            oDal = null;
            oCmd = null;
        }
    }

    /// <summary>
    /// Lista os Catalogos e as faturas não vinculadas ao Dashboard
    /// </summary>
    public DataTable ListarCatalogoDashboard(bool dadosFicticios)
    {
        DataTable oDt = new DataTable();
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Rows come from GLB_DASHBOARD_CONTROLE_DOCTOS for BaseUtility's system, with
        // dadosFicticios passed through as a flag.
        DbCommand oCmd = oDal.Cria_Comando("GLB_DASHBOARD_CONTROLE_DOCTOS");
        oCmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] oParam = new DbParameter[2];
        oParam[0] = oDal.Cria_Parametro("@p_SISTEMA");
        oParam[1] = oDal.Cria_Parametro("@p_DADOSFICTICIOS");

        oParam[0].IsNullable = true;
        oParam[1].IsNullable = true;

        oParam[0].Value = BaseUtility.GetCodigoSistema();
        oParam[1].Value = dadosFicticios;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref oDt);
            return oDt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public bool PermiteAlterar(int numeroLancamento)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        // Answers 'False' when the expense's condominium has a data_saldo and the expense date is
        // on or before it, otherwise 'True'. For example a data_saldo on day 10 and an expense on
        // day 5 of the same month give false.
        DbCommand oCmd = oDal.Cria_Comando("Select Top 1 Case When ( c.data_saldo is not null and d.data <= c.data_saldo ) Then 'False' Else 'True' End From cndespes as d  (nolock) Inner Join cndcondo as c  (nolock) on c.codigo = d.condominio Where d.numero = " + numeroLancamento.ToString());

        oCmd.CommandType = CommandType.Text;

        try
        {
            string retorno = string.Empty;
            oDal.ExecuteQuery(ref oCmd, ref retorno);
            // No row yields an empty string, which is read as true.
            return string.IsNullOrEmpty(retorno) ? true : Convert.ToBoolean(retorno);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            oCmd = null;
            oDal = null;
        }
    }

    /// <summary>
    /// Retorna o nome da pasta que será catalogada
    /// </summary>
    public string RetornaNomePasta(string idCat)
    {
        // Builds the storage path of a catalog from its id, with '/' separators, or '\' in modes 2
        // and 4.
        string retorno = string.Empty;
        bool local = false;

        if (Catalogo_Documentos_Param.ModoArmazenamento == 2 || Catalogo_Documentos_Param.ModoArmazenamento == 4)
        {
            local = true;
        }

        // Pads to 14 digits and takes digits 1-8, 9-10 and 11 as numbers, which drops leading
        // zeros. For "123456" the padded "00000000123456" gives 0, 12 and 3, so the result is
        // "0/12/3/123456/", or "0\12\3\123456\" in modes 2 and 4.
        string Id = idCat.ToString().PadLeft(14, '0');

        string _id1 = (Convert.ToInt32(Id.Substring(0, 8))).ToString();
        string _id2 = (Convert.ToInt32(Id.Substring(8, 2))).ToString();
        string _id3 = (Convert.ToInt32(Id.Substring(10, 1))).ToString();

        retorno = (_id1 + "/" + _id2 + "/" + _id3 + "/" + idCat + "/").Trim();

        if (local)
        {
            retorno = retorno.Replace("/", "\\");
        }

        return retorno;
    }



    #endregion
}
