/*
 * Reads queued requests from the database through stored procedures and runs each one as a report,
 * process or file-generation job. Solicitacao wraps the stored procedures that list, write and
 * delete requests and their items, and each call builds its own csDALTelmerix command.
 * SolicitacaoProcess is built on top of it: LeSolicitacoes must run first to load the pending list
 * and its counts, then ProcessaLista deserializes each row into a Processo, creates the named
 * class by reflection, dispatches on its ProcessoTipo and deletes the request afterwards. Whether
 * output stays in memory (ReportCR, ArquivoTxtGerado) or is written to a per-run temp directory
 * and zipped depends on the request count and the Zipar flag, which are fields shared by every
 * Executa method.
 */
using DALTelmerix;
using GoStorage;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;

/// <summary>
/// Classe que trabalha com as solicitações gravadas no Banco.
/// </summary>
public class Solicitacao
{
    #region Procedimentos

    /// <summary>
    /// Connection string handed to every csDALTelmerix created by this class; it is set once by a
    /// constructor and never changed afterwards.
    /// </summary>
    private string _StringConexao = string.Empty;

    public Solicitacao()
    {
        // Without an explicit connection string, the one returned by BaseUtility is used for all
        // later calls.
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }

    public Solicitacao(string StringConexao)
    {
        _StringConexao = StringConexao;
    }

    public void DeletarItem(int Id)
    {
        // Deletes by request Id alone: user and class are sent as empty strings, no object is sent
        // and the processed flag is false.
        Solicitacao_Operacao("D", Id, "", "", null, false, "");
    }

    public void DeletarItem_ClassUsr(string Usuario, string Classe)
    {
        // Deletes by user and class instead of by Id, so the Id parameter is sent as null.
        Solicitacao_Operacao("D", null, Usuario, Classe, null, false, "");
    }

    #endregion

    #region Funções

    #region Solicitacao_Lista

    /// <summary>
    /// Lista solicitações.
    /// </summary>
    /// <param name="Usuario">Login do usuário logado.</param>
    /// <param name="Classe">ClasseProcess Namespace + Nome da Classe</param>
    /// <param name="DtIni">Parâmetros de data de envio do processo.</param>
    /// <param name="Processado">Situação da solicitação: False = pendente.</param>
    /// <returns> Datatable </returns>
    public DataTable Solicitacao_Lista(string Usuario, string Classe, DateTime? DtIni, DateTime? DtFin, bool? Processado)
    {
        try
        {
            // Forwards with Gominio null. Solicitacao_Lista_Obj's short overload defaults that
            // flag to true instead.
            return Solicitacao_Lista(Usuario, Classe, DtIni, DtFin, Processado, null);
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
    /// Runs FOLSP_Solicitacao_Lista with seven nullable filters. Unlike Solicitacao_Lista_Obj, it
    /// also sends the system code taken from BaseUtility.
    /// </summary>
    public DataTable Solicitacao_Lista(string Usuario, string Classe, DateTime? DtIni, DateTime? DtFin, bool? Processado, bool? Gominio)
    {
        DataTable Lista = new DataTable();

        csDALTelmerix _cDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = _cDALTelmerix.Cria_Comando("FOLSP_Solicitacao_Lista");
        cm.CommandType = CommandType.StoredProcedure;

        DbParameter[] _Parametros = 
        { 
            _cDALTelmerix.Cria_Parametro("@p_USUARIO")
            , _cDALTelmerix.Cria_Parametro("@p_CLASSE")  
            , _cDALTelmerix.Cria_Parametro("@p_DATAINI")  
            , _cDALTelmerix.Cria_Parametro("@p_DATAFIN")  
            , _cDALTelmerix.Cria_Parametro("@p_Gominio")  
            , _cDALTelmerix.Cria_Parametro("@p_PROCESSADO")  
            , _cDALTelmerix.Cria_Parametro("@p_SISTEMA")  
        };

        // The loop bound of 7 must match the size of the parameter array above; adding a parameter
        // without raising it leaves that parameter non-nullable.
        for (int i = 0; i < 7; i++)
        {
            _Parametros[i].IsNullable = true;
        }

        // An empty user or class string is sent as null rather than as an empty filter value. A
        // null string passes through unchanged.
        _Parametros[0].Value = Usuario == "" ? null : Usuario;
        _Parametros[1].Value = Classe == "" ? null : Classe;
        _Parametros[2].Value = DtIni;
        _Parametros[3].Value = DtFin;
        _Parametros[4].Value = Gominio; 
        _Parametros[5].Value = Processado;
        _Parametros[6].Value = BaseUtility.GetCodigoSistema();

        cm.Parameters.AddRange(_Parametros);

        try
        {
            _cDALTelmerix.ExecuteQuery(ref cm, ref Lista);
            return Lista;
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
            // Clearing the local variable in finally does not affect the caller: the table
            // reference was already evaluated for the return.
            Lista = null;
        }
    }

    /// <summary>
    /// Defaults the Gominio filter to true. LeSolicitacoes does not use this overload; it passes
    /// false explicitly.
    /// </summary>
    public DataTable Solicitacao_Lista_Obj(string Usuario, string Classe, DateTime? DtIni, DateTime? DtFin, bool? Processado)
    {
        return Solicitacao_Lista_Obj(Usuario, Classe, DtIni, DtFin, Processado, true);
    }


    /// <summary>
    /// Runs FOLSP_SolicitacaoObj_lista. ProcessaLista reads each returned row by position: column 0
    /// must hold the serialized request bytes and column 1 the request Id.
    /// </summary>
    public DataTable Solicitacao_Lista_Obj(string Usuario, string Classe, DateTime? DtIni, DateTime? DtFin,
    bool? Processado,  bool? bGominio)
    {
        DataTable Lista = new DataTable();

        csDALTelmerix _cDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = _cDALTelmerix.Cria_Comando("FOLSP_SolicitacaoObj_lista");
        cm.CommandType = CommandType.StoredProcedure;

        DbParameter[] _Parametros = 
        { 
            _cDALTelmerix.Cria_Parametro("@p_USUARIO")
            , _cDALTelmerix.Cria_Parametro("@p_CLASSE")  
            , _cDALTelmerix.Cria_Parametro("@p_DATAINI")  
            , _cDALTelmerix.Cria_Parametro("@p_DATAFIN")  
            , _cDALTelmerix.Cria_Parametro("@p_PROCESSADO") 
            , _cDALTelmerix.Cria_Parametro("@p_GOMINIO")  
        };

        // The loop bound of 6 covers every parameter in this array.
        for (int i = 0; i < 6; i++)
        {
            _Parametros[i].IsNullable = true;
        }

        _Parametros[0].Value = Usuario == "" ? null : Usuario;
        _Parametros[1].Value = Classe == "" ? null : Classe;
        _Parametros[2].Value = DtIni;
        _Parametros[3].Value = DtFin;
        _Parametros[4].Value = Processado;
        _Parametros[5].Value = bGominio;

        cm.Parameters.AddRange(_Parametros);

        try
        {
            _cDALTelmerix.ExecuteQuery(ref cm, ref Lista);
            return Lista;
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
            Lista = null;
        }
    }

    #endregion

    /// <summary>
    /// The overload chain fills the defaults: bGominio false and then ObjetoString empty, so the
    /// shorter forms never write a log entry.
    /// </summary>
    public int Solicitacao_Operacao(string Tipo, int? Id, string Usuario, string Classe, object Objeto, bool Processado, string ArqGerado)
    {
        return Solicitacao_Operacao(Tipo, Id, Usuario, Classe, Objeto, Processado, ArqGerado, false);
    }

    public int Solicitacao_Operacao(string Tipo, int? Id, string Usuario, string Classe, object Objeto, bool Processado, string ArqGerado, bool bGominio)
    {
        return Solicitacao_Operacao(Tipo, Id, Usuario, Classe, Objeto, Processado, ArqGerado, bGominio, "");
    }

    /// <summary>
    /// Sends Tipo, the request fields and the caller's host to FOLSP_solicitacao_Operacao, and
    /// returns the Id the procedure writes to its output parameter. In this document Tipo is always
    /// "D".
    /// </summary>
    public int Solicitacao_Operacao(string Tipo, int? Id, string Usuario, string Classe, object Objeto, bool Processado, string ArqGerado, bool bGominio, string ObjetoString)
    {
        int gid = 0;

        csDALTelmerix _cDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = _cDALTelmerix.Cria_Comando("FOLSP_solicitacao_Operacao");
        cm.CommandType = CommandType.StoredProcedure;


        DbParameter[] _Parametros = 
        { 
            _cDALTelmerix.Cria_Parametro("@p_Tp")
            , _cDALTelmerix.Cria_Parametro("@p_ID")  
            , _cDALTelmerix.Cria_Parametro("@p_USUARIO")  
            , _cDALTelmerix.Cria_Parametro("@p_CLASSE")  
            , _cDALTelmerix.Cria_Parametro("@p_OBJETO") 
            , _cDALTelmerix.Cria_Parametro("@p_PROCESSADO") 
            , _cDALTelmerix.Cria_Parametro("@p_ARQUIVO_GERADO") 
            , _cDALTelmerix.Cria_Parametro("@p_GOMINIO")
            , _cDALTelmerix.Cria_Parametro("@p_HOST")
            , _cDALTelmerix.Cria_Parametro("@p_ID_GERADO")
        };

        // Only the first four parameters (Tp, ID, USUARIO, CLASSE) are marked nullable here; the
        // output parameter gets its own settings below.
        for (int i = 0; i < 4; i++)
        {
            _Parametros[i].IsNullable = true;
        }

        _Parametros[0].Value = Tipo;
        _Parametros[1].Value = Id;
        _Parametros[2].Value = Usuario;
        _Parametros[3].Value = Classe;
        // Objeto is passed as is. ProcessaLista passes the raw serialized byte array read from the
        // list.
        _Parametros[4].Value = Objeto;
        _Parametros[5].Value = Processado;
        _Parametros[6].Value = ArqGerado;
        _Parametros[7].Value = bGominio;

        string host = string.Empty;

        try
        {
            // Outside a web request HttpContext.Current is null, so this line throws and the catch
            // leaves host empty. In a web request the value looks like "name|address".
            host = System.Web.HttpContext.Current.Request.UserHostName + "|" + System.Web.HttpContext.Current.Request.UserHostAddress;
        }
        catch
        {
            host = string.Empty;
        }

        _Parametros[8].Value = host;

        // Output Int32 parameter that carries back the Id the procedure generated. It is read only
        // after ExecuteNonQuery returns.
        _Parametros[9].Direction = ParameterDirection.Output;
        _Parametros[9].DbType = DbType.Int32;
        _Parametros[9].Size = 10;
        _Parametros[9].IsNullable = true;

        cm.Parameters.AddRange(_Parametros);

        try
        {
            _cDALTelmerix.ExecuteNonQuery(ref cm);

            // If the procedure leaves the output as DBNull, gid stays 0. Callers therefore cannot
            // tell 0 apart from no Id.
            if (!Convert.IsDBNull(_Parametros[9].Value))
            {
                gid = Convert.ToInt32(_Parametros[9].Value);
            }

            // A log entry is written only after the command succeeds. A null ObjetoString is not
            // equal to string.Empty, so it also reaches GeraLog.
            if (ObjetoString != string.Empty)
            {
                GeraLog(Classe, ObjetoString);
            }

            return gid;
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
        }
    }

    /// <summary>
    /// Writes one entry through LOG.Gravar with the type code 'P', using the class name as the
    /// function and the given text as the current value.
    /// </summary>
    public void GeraLog(string Funcao, string Valor_atual)
    {
        try
        {
            LOG CLOG = new LOG();
            CLOG.Gravar(Funcao, 'P', Valor_atual, null);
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
        }
    }


    #region Solicitações - Itens

    /// <summary>
    /// Lists request items through FOLSP_SOLICITACAOITENS_LISTA. Either Id may be null, so the
    /// search can be by item, by parent request or by neither.
    /// </summary>
    public DataTable SolicitacaoItens_Lista(int? Id, int? Id_Operacao)
    {
        DataTable Lista = new DataTable();

        csDALTelmerix _cDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = _cDALTelmerix.Cria_Comando("FOLSP_SOLICITACAOITENS_LISTA");
        cm.CommandType = CommandType.StoredProcedure;

        DbParameter[] _Parametros = 
        { 
            _cDALTelmerix.Cria_Parametro("@p_ID"),
            _cDALTelmerix.Cria_Parametro("@p_ID_SOLICITACAO")
        };

        for (int i = 0; i < 2; i++)
        {
            _Parametros[i].IsNullable = true;
        }

        _Parametros[0].Value = Id;
        _Parametros[1].Value = Id_Operacao;

        cm.Parameters.AddRange(_Parametros);

        try
        {
            _cDALTelmerix.ExecuteQuery(ref cm, ref Lista);
            return Lista;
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
            Lista = null;
        }
    }

    /// <summary>
    /// Sends one item operation to FOLSP_SOLICITACAOITENS_OPERACAO. ProcessaLista calls it with
    /// "D", a null item Id, the request Id and zeros for every range.
    /// </summary>
    public void SolicitacaoItens_Operacao(string Tipo, int? Id, int Id_Solicitacao, int Empr_Ini, int Empr_Fin, int Cod_Ini, int Cod_Fin, string Vinculo)
    {
        csDALTelmerix _cDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cm = _cDALTelmerix.Cria_Comando("FOLSP_SOLICITACAOITENS_OPERACAO");
        cm.CommandType = CommandType.StoredProcedure;


        DbParameter[] _Parametros = 
        { 
            _cDALTelmerix.Cria_Parametro("@p_Tp") 
            , _cDALTelmerix.Cria_Parametro("@p_ID")  
            , _cDALTelmerix.Cria_Parametro("@p_ID_SOLICITACAO")  
            , _cDALTelmerix.Cria_Parametro("@p_EMPR_INI")  
            , _cDALTelmerix.Cria_Parametro("@p_EMPR_FIN")  
            , _cDALTelmerix.Cria_Parametro("@p_COD_INI")  
            , _cDALTelmerix.Cria_Parametro("@p_COD_FIN")  
            , _cDALTelmerix.Cria_Parametro("@p_VINCULO")  
        };

        // Only Tp, ID, ID_SOLICITACAO and EMPR_INI are marked nullable. The other parameters get
        // non-nullable int or string values from the signature.
        for (int i = 0; i < 4; i++)
        {
            _Parametros[i].IsNullable = true;
        }

        _Parametros[0].Value = Tipo;
        _Parametros[1].Value = Id;
        _Parametros[2].Value = Id_Solicitacao;
        _Parametros[3].Value = Empr_Ini;
        _Parametros[4].Value = Empr_Fin;
        _Parametros[5].Value = Cod_Ini;
        _Parametros[6].Value = Cod_Fin;
        _Parametros[7].Value = Vinculo;
 
        cm.Parameters.AddRange(_Parametros);

        try
        {
            _cDALTelmerix.ExecuteNonQuery(ref cm);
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
        }
    }

    #endregion

    #endregion
 
}

/// <summary>
/// Classe que instância e manipula os processos oriundos do parâmetro.
/// </summary>
public class SolicitacaoProcess
{
    #region Procedimentos

    /// <summary>
    /// Used both as a list filter and as the prefix of the work-directory and zip-file names.
    /// </summary>
    private string _Usuario = string.Empty;
    /// <summary>
    /// Class filter sent to the list procedure and also the function name written to each GoLOG
    /// entry.
    /// </summary>
    private string _NomeProcesso = string.Empty;
    /// <summary>
    /// Name of the last file written to disk by a request. It is sent back in the delete call and
    /// exposed as NomeArquivoGerado.
    /// </summary>
    private string _ArquivoGerado = string.Empty;
    /// <summary>
    /// Subdirectory of _PathTemp, set only once per instance. While it is empty, ConfiguraDiretorio
    /// may still create it.
    /// </summary>
    private string _DiretorioGerado = string.Empty;
    private string _ArquivoZipGerado = string.Empty;
    private string _ArquivoPdfGerado = string.Empty;


    /// <summary>
    /// PathAplicacao must end with a path separator because "temp\" is appended directly. For
    /// example, "C:\app\" becomes "C:\app\temp\".
    /// </summary>
    public SolicitacaoProcess(string Usuario, string NomeProcesso, string PathAplicacao)
    {
        _Usuario = Usuario;
        _NomeProcesso = NomeProcesso;

        _PathFisico = PathAplicacao;

        _PathTemp = _PathFisico + @"temp\";

        // The "Url" app setting must exist. Calling ToString on a missing key's null value throws
        // during construction.
        _UrlAplicacao = System.Configuration.ConfigurationManager.AppSettings["Url"].ToString();
    }

    /// <summary>
    /// Must run before ProcessaLista, because it sets oSolicitacao and Lista, which ProcessaLista
    /// uses and then clears. Only unprocessed rows with Gominio false are requested.
    /// </summary>
    public void LeSolicitacoes()
    {
        oSolicitacao = new Solicitacao();

        Lista = oSolicitacao.Solicitacao_Lista_Obj(_Usuario, _NomeProcesso, null, null, false, false);

        // Pega todos registros com Gominio diferente de true
        _TotalSolicitacao = (Lista.Select("GOMINIO <> 1").Length);

        // Pega todos registros com Gominio igual a true
        _TotalSolicitacao_ProcessoEnvio = (Lista.Select("GOMINIO = 1").Length);
    }

    /// <summary>
    /// Deletes the request whose Id ProcessaLista last set in _SolicitacaoID, using a new
    /// Solicitacao because the shared one may already be cleared.
    /// </summary>
    public void Excluir_Solicitacao()
    {
        Solicitacao oSolicitacao = new Solicitacao();

        oSolicitacao.DeletarItem(_SolicitacaoID);
    }

    /// <summary>
    /// For each row, sets _SolicitacaoID before processing so that the log, the item delete and the
    /// error cleanup all refer to the current request. Each request is deleted only after it
    /// completes.
    /// </summary>
    public void ProcessaLista()
    {
        int linhasAfetadas = 0;
        bool bErro = false;
        byte[] objProc = null;

        try
        {
            foreach (DataRow dr in Lista.Rows)
            {
                // Column 0 holds the serialized Processo; column 1 holds its request Id.
                objProc = (byte[])dr[0];

                _SolicitacaoID = Convert.ToInt32(dr[1]);

                //processa
                ProcessaSolicitacao(Serializa.DeserializaObjeto(objProc));

                //Deleta registros Solicitação - Itens após o processamento.
                oSolicitacao.SolicitacaoItens_Operacao("D", null, _SolicitacaoID, 0, 0, 0, 0, "");

                //Deleta registros Solicitação após o processamento.
                oSolicitacao.Solicitacao_Operacao("D", _SolicitacaoID, _Usuario, _NomeProcesso, objProc, true, _ArquivoGerado);

                // Counts completed requests so that the error path knows whether there is partial
                // output worth zipping.
                linhasAfetadas++;
            }

            // _Zipar comes from the last request processed. _TotalSolicitacao may have been raised
            // to 2 by ExecutaMultiplosRelatorios, which forces zipping here.
            if (TotalSolicitacao > 1 || _Zipar)
                CompactaArquivos();
        }
        catch (Exception)
        {
            // Rethrows the original exception. The finally block first deletes the failed request
            // and its items, then zips whatever earlier requests produced.
            bErro = true;
            throw;
        }
        finally
        {
            // On error, _SolicitacaoID and objProc still refer to the request that failed, so only
            // that request is removed here. Requests processed earlier were already removed inside
            // the loop.
            if (bErro)
            {
                //Deleta registros em caso de Erro.
                oSolicitacao.SolicitacaoItens_Operacao("D", null, _SolicitacaoID, 0, 0, 0, 0, "");

                //Deleta registros em caso de Erro.
                oSolicitacao.Solicitacao_Operacao("D", _SolicitacaoID, _Usuario, _NomeProcesso, objProc, true, _ArquivoGerado);

                // Compacta o que foi processado com sucesso, mesmo que outras solicitações tenham dado erro.
                if (TotalSolicitacao > 1 || _Zipar)
                {
                    //Se houve processamento, mesmo com erro cria o arquivo compactado.
                    if (linhasAfetadas > 0)
                        CompactaArquivos();
                }
                
            }

            //Deleta registros em caso de Erro.
            if (_DeletarSolicitacaoComErro && bErro)
                Excluir_Solicitacao();

            // Clearing these fields means another ProcessaLista needs a fresh LeSolicitacoes.
            // Result fields such as _ReportCr and _ArquivoGerado keep their values for the caller.
            oSolicitacao = null;
            Lista = null;
            objProc = null;
        }
    }


    /// <summary>
    /// _Zipar must be read before ConfiguraDiretorio, because that method decides whether to create
    /// the work directory based on it.
    /// </summary>
    private void ProcessaSolicitacao(object obj)
    {
        _Zipar = (obj as Processo).Zipar;

        ConfiguraDiretorio(obj);

        DefineTipoProcess(obj);
    }

    /// <summary>
    /// Creates at most one work directory per instance, and only when several requests exist or
    /// zipping is requested. It always hands the resulting path to the Processo.
    /// </summary>
    private void ConfiguraDiretorio(object obj)
    {
        if (_DiretorioGerado == string.Empty)
        {
            // With one request and no zipping, no directory is created. ConfiguraPath then
            // receives _PathTemp alone, because _DiretorioGerado is empty.
            if ((_TotalSolicitacao > 1 || _Zipar) )
            {
                string identifCliente = string.Empty;

                if (BaseUtility.AplicacaoNuvem())
                {
                    //---------------------------------------------------------
                    if (string.IsNullOrEmpty(DadosLicenca.IdentifCliente))
                        throw new ArgumentException("Argumento inválido", "IdentifCliente");
                    //---------------------------------------------------------

                    //Define Diretório conforme cliente caso Aplicação em Nuvem
                    identifCliente = DadosLicenca.IdentifCliente + "/";
                }

                //Define Diretório para uma possivel compactação.
                _DiretorioGerado = (identifCliente) + (_Usuario) + (System.DateTime.Now.ToString("ddMMyyHHmmss")) + (System.DateTime.Now.Millisecond.ToString("00#"));

                //Cria Diretório para uma possivel compactação.
                BaseUtility.CriaDiretorio(_PathTemp + _DiretorioGerado);
            }
        }

        (obj as Processo).ConfiguraPath(_UrlAplicacao, _PathFisico, _PathTemp + _DiretorioGerado);
    }

    #region Processos

    /// <summary>
    /// Dispatches on ProcessoTipo. Any other type falls back to checking which interface the named
    /// class implements. A class that matches none of those interfaces runs nothing and raises no
    /// error.
    /// </summary>
    private void DefineTipoProcess(object obj)
    {
        DateTime dt_ini = DateTime.Now;
        string ocorrencia = string.Empty;

        try
        {
            if ((obj as Processo).ProcessoTipo == ProcessoTipo.Relatorio)
                ExecutaRelatorio(obj);
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.Processo)
                ExecutaProcesso(obj);
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.ProcessoRelatorio)
                ExecutaProcessoRelatorio(obj);
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.ProcessoRel_Ocorrencia) //Ocorrências
                ExecutaProcessoRelatorio_Ocorrencias(obj);
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.GeracaoArquivo)
                ExecutaProcessoGeracaoArquivo(obj);
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.ProcessoEnvio)
                ExecutaProcessoEnvio(obj);
            //Geração de arquivos com ocorrências
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.GeracaoArquivo_RelOcorrencia)
                ExecutaProcessoGeracaoArquivo_RelOcorrencia(obj);
            //Múltiplos relatórios
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.MultiplosRelatorios)
                ExecutaMultiplosRelatorios(obj);
            //Relatórios baseados em objetos
            else if ((obj as Processo).ProcessoTipo == ProcessoTipo.RelatorioObj)
                ExecutaRelatorio(obj);
            //Demais tipos (classificações dos processos do ObteRa): conforme a interface da classe do processo
            else
            {
                // If the plain name does not resolve, Verifica_Classe either returns a name that
                // resolves or throws GoException, so oTipo is not null below.
                Type oTipo = Type.GetType((obj as Processo).NomeClasse) ?? Type.GetType(Verifica_Classe((obj as Processo).NomeClasse));
                if (typeof(IMultiplosRelatoriosProcess).IsAssignableFrom(oTipo))
                    ExecutaMultiplosRelatorios(obj);
                else if (typeof(IRelatorioObjProcess).IsAssignableFrom(oTipo) || typeof(IRelatorioProcess).IsAssignableFrom(oTipo))
                    ExecutaRelatorio(obj);
                else if (typeof(IProcessoProcess).IsAssignableFrom(oTipo))
                    ExecutaProcesso(obj);
            }

            // Type, Ocorrencias and Ds are copied only after a successful run. On an exception
            // they keep the previous request's values.
            this._TipoProcesso = (obj as Processo).ProcessoTipo;

            this._ocorrencias = (obj as Processo).Ocorrencias;

            this._Ds = (obj as Processo).Ds;
        }
        catch (Exception ex)
        {
            // The exception message becomes the log's occurrence text; on success it stays empty.
            // The exception itself is rethrown after logging.
            ocorrencia = ex.Message;

            throw;
        }
        finally
        {

            // Logging is in finally, so both successful and failed runs are logged unless
            // NaoGerarLOG was set.
            if(!_NaoGerarLog)
                GeraLog(obj, dt_ini, ocorrencia);
        }
    }

    /// <summary>
    /// Writes a GoLOG entry spanning dt_ini to now and keeps the returned Id in _IdLog. The six
    /// Processo codes are sent only when the Processo is Mapeado; otherwise they are sent as nulls.
    /// </summary>
    private void GeraLog(object obj, DateTime dt_ini, string ocorrencia)
    {
        GoLOG oLog = new GoLOG();

        if ((obj as Processo).Mapeado)
        {
            _IdLog = oLog.Gravar(_NomeProcesso, 'P', obj.ToString(), null,
                                                0,
                                                (obj as Processo).Codigo1,
                                                (obj as Processo).Codigo2,
                                                (obj as Processo).Codigo3,
                                                (obj as Processo).Codigo4,
                                                (obj as Processo).Codigo5,
                                                (obj as Processo).Codigo6,
                                                dt_ini, DateTime.Now, ocorrencia, (obj as Processo).IdLog);
        }
        else
        {
            _IdLog = oLog.Gravar(_NomeProcesso, 'P', obj.ToString(), null,
                                             0,
                                             null,
                                             null,
                                             null,
                                             null,
                                             null,
                                             null,
                                             dt_ini, DateTime.Now, ocorrencia, (obj as Processo).IdLog);
        }
    }

    //Múltiplos relatórios

    private void ExecutaMultiplosRelatorios(object obj)
    {
        // Builds the report class, sets the request Id and calls Imprimir, which returns a list
        // whose entries are read as TipoArquivo objects. The branches below decide between keeping
        // one result in memory and writing all results to disk.
        object oObjRelatorio = Cria_Instancia(obj);

        (oObjRelatorio as IMultiplosRelatoriosProcess).IdSolicitacao = this._SolicitacaoID;

        //Deve Ser Imprimir pois, Implementa a interface IProcessoMultiRelReport/Base
        _oArrayRels = (oObjRelatorio as IMultiplosRelatoriosProcess).Imprimir();

        _TipoArquivo = (oObjRelatorio as IMultiplosRelatoriosProcess).TipoArquivo;

        //Verifica se foi gerado resultado
        if (_oArrayRels != null && _oArrayRels.Count > 0)
        {
            //Validação para evitar substituir Pdf sozinho na varável ProcessoTipo
            if (_TotalSolicitacao == 1 && _oArrayRels.Count == 1)
            {
                //Verifica se é para gerar em formato de arquivo .TXT
                if (_TipoArquivo != 3 && _TipoArquivo != 4 && _TipoArquivo != 5)
                {
                    // Stores the in-memory report for the caller through ReportCR. Nothing is
                    // written to disk on this path.
                    _ReportCr = (_oArrayRels[0] as TipoArquivo).Arquivo;
                }
                else
                {
                    // For text types, the Arquivo content is converted to a string and exposed as
                    // ArquivoTxtGerado.
                    _ArquivoTxt = (((_oArrayRels[0] as TipoArquivo).Arquivo).ToString());
                }

                _ArquivoGerado = (oObjRelatorio as IMultiplosRelatoriosProcess).ArquivoGerado;

                return;
            }

            // Raising the count to 2 forces ProcessaLista to zip the files written by GerarPdf,
            // even though only one request exists, so their work directory is created first.
            if (_TotalSolicitacao == 1)
            {
                // This raised count stays in effect for the rest of the run. Later rows therefore
                // take their on-disk branches, and ProcessaLista zips the output.
                _TotalSolicitacao = 2;
                ConfiguraDiretorio(obj);
            }

            //Gera Múltiplos Relatórios
            (oObjRelatorio as IMultiplosRelatoriosProcess).GerarPdf();

            // If Imprimir returned null or an empty list, neither branch runs and _ArquivoGerado
            // keeps its previous value.
            _ArquivoGerado = (oObjRelatorio as IMultiplosRelatoriosProcess).ArquivoGerado;
        }
    }


    /// <summary>
    /// IRelatorioProcess is checked first. With one request the report object is kept in memory;
    /// otherwise GerarPdf writes to disk and only the file name is kept. A class that implements
    /// neither interface produces nothing.
    /// </summary>
    private void ExecutaRelatorio(object obj)
    {
        object oObjRelatorio = Cria_Instancia(obj);

        //Relatórios baseados em objetos
        if (oObjRelatorio is IRelatorioProcess)
        {
            (oObjRelatorio as IRelatorioProcess).IdSolicitacao = this._SolicitacaoID;

            // The in-memory choice depends only on the request count; Zipar is not checked here,
            // unlike in the file-generation methods.
            if (_TotalSolicitacao == 1)
            {
                _ReportCr = (oObjRelatorio as IRelatorioProcess).Imprimir();
            }
            else
            {
                (oObjRelatorio as IRelatorioProcess).GerarPdf();

                _ArquivoGerado = (oObjRelatorio as IRelatorioProcess).ArquivoGerado;
            }
        }
        else if (oObjRelatorio is IRelatorioObjProcess)
        {
            (oObjRelatorio as IRelatorioObjProcess).IdSolicitacao = this._SolicitacaoID;

            if (_TotalSolicitacao == 1)
            {
                _ReportCr = (oObjRelatorio as IRelatorioObjProcess).Imprimir();
            }
            else
            {
                (oObjRelatorio as IRelatorioObjProcess).GerarPdf();

                _ArquivoGerado = (oObjRelatorio as IRelatorioObjProcess).ArquivoGerado;
            }
        }
    }

    /// <summary>
    /// Runs the process, which produces no file or report. Affected rows are added up across every
    /// request in the run.
    /// </summary>
    private void ExecutaProcesso(object obj)
    {
        object oObjProcesso = Cria_Instancia(obj);

        (oObjProcesso as IProcessoProcess).Processar();

        _LinhasAfetadas += (oObjProcesso as IProcessoProcess).LinhasAfetadas;
    }

    /// <summary>
    /// With one request the report is kept in memory; otherwise the process writes its output to
    /// disk. The else branch expects the instance to implement IProcessoRelatorioObjProcess.
    /// </summary>
    private void ExecutaProcessoRelatorio(object obj)
    {
        object oObjProcesso = Cria_Instancia(obj);

        //Relatórios baseados em objetos
        if (oObjProcesso is IProcessoRelatorioProcess)
        {

            if (_TotalSolicitacao == 1)
            {
                _ReportCr = (oObjProcesso as IProcessoRelatorioProcess).ProcessarImprimir();
            }
            else
            {
                (oObjProcesso as IProcessoRelatorioProcess).ProcessarGerarEmDisco();

                _ArquivoGerado = (oObjProcesso as IProcessoRelatorioProcess).ArquivoGerado;
            }
        }
        else
        {
            if (_TotalSolicitacao == 1)
            {
                _ReportCr = (oObjProcesso as IProcessoRelatorioObjProcess).ProcessarImprimir();
            }
            else
            {
                (oObjProcesso as IProcessoRelatorioObjProcess).ProcessarGerarEmDisco();

                _ArquivoGerado = (oObjProcesso as IProcessoRelatorioObjProcess).ArquivoGerado;
            }
 
        }

        

    }

    #region Ocorrencias
    /// <summary>
    /// Follows the same in-memory or on-disk split as ExecutaProcessoRelatorio, using the
    /// occurrence interfaces. The else branch expects IProcessoRel_OcorrenciaObjProcess.
    /// </summary>
    private void ExecutaProcessoRelatorio_Ocorrencias(object obj)
    {
        object oObjProcesso = Cria_Instancia(obj);

        //Relatórios baseados em objetos
        if (oObjProcesso is IProcessoRel_OcorrenciaProcess)
        {

            if (_TotalSolicitacao == 1)
            {
                _ReportCr = (oObjProcesso as IProcessoRel_OcorrenciaProcess).ProcessarImprimir();
            }
            else
            {
                (oObjProcesso as IProcessoRel_OcorrenciaProcess).ProcessarGerarEmDisco();

                _ArquivoGerado = (oObjProcesso as IProcessoRel_OcorrenciaProcess).ArquivoGerado;
            }
        }
        else
        {
            if (_TotalSolicitacao == 1)
            {
                _ReportCr = (oObjProcesso as IProcessoRel_OcorrenciaObjProcess).ProcessarImprimir();
            }
            else
            {
                (oObjProcesso as IProcessoRel_OcorrenciaObjProcess).ProcessarGerarEmDisco();

                _ArquivoGerado = (oObjProcesso as IProcessoRel_OcorrenciaObjProcess).ArquivoGerado;
            }

        }
    }
    #endregion


    /// <summary>
    /// Text is kept in memory only for one request that does not ask to be zipped; otherwise the
    /// file is written to disk. For example, one request with Zipar true goes to disk.
    /// </summary>
    private void ExecutaProcessoGeracaoArquivo(object obj)
    {
        object oObjProcesso = Cria_Instancia(obj);

        // The request Id is set on both branches before the generation call.
        if (_TotalSolicitacao == 1 && !(obj as Processo).Zipar)
        {
            (oObjProcesso as IGeracaoArquivoProcess).IdSolicitacao = this._SolicitacaoID;

            _ArquivoTxt = (oObjProcesso as IGeracaoArquivoProcess).GeraArquivo();
        }
        else
        {
            (oObjProcesso as IGeracaoArquivoProcess).IdSolicitacao = this._SolicitacaoID;

            (oObjProcesso as IGeracaoArquivoProcess).GeraArquivoEmDisco();

            _ArquivoGerado = (oObjProcesso as IGeracaoArquivoProcess).ArquivoGerado;
        }
    }

    //Geração de arquivos com ocorrências
    private void ExecutaProcessoGeracaoArquivo_RelOcorrencia(object obj)
    {
        // Uses the same single-request test as ExecutaProcessoGeracaoArquivo. GeraArquivo may
        // return a Stimulsoft report or a value whose text is used.
        object oObjProcesso = Cria_Instancia(obj);

        if (_TotalSolicitacao == 1 && !(obj as Processo).Zipar)
        {
            (oObjProcesso as IGeracaoArquivo_RelOcorrenciaProcess).IdSolicitacao = this._SolicitacaoID;

            object oRetorno = new object();

            oRetorno = (oObjProcesso as IGeracaoArquivo_RelOcorrenciaProcess).GeraArquivo();

            // A Stimulsoft StiReport goes to _ReportCr, and the text is set to empty so callers do
            // not pick up text left from an earlier request.
            if (oRetorno is Stimulsoft.Report.StiReport)
            {
                _ReportCr = (Stimulsoft.Report.StiReport)(oRetorno);
                _ArquivoTxt = "";
            }
            else
            {
                // Any other return value is stored as its ToString text.
                _ArquivoTxt = oRetorno.ToString();
            }

        }
        else
        {
            (oObjProcesso as IGeracaoArquivo_RelOcorrenciaProcess).IdSolicitacao = this._SolicitacaoID;

            (oObjProcesso as IGeracaoArquivo_RelOcorrenciaProcess).GeraArquivoEmDisco();

            _ArquivoGerado = (oObjProcesso as IGeracaoArquivo_RelOcorrenciaProcess).ArquivoGerado;
        }
    }

    /// <summary>
    /// Runs Imprimir only for its side effects and discards the result. The sentinel
    /// "PROCESSOENVIO" returned in ArquivoGerado sets ProcessoEnvioProgramado. The final branch
    /// expects IMultiplosRelatoriosProcess.
    /// </summary>
    private void ExecutaProcessoEnvio(object obj)
    {
        object oObjProcesso = Cria_Instancia(obj);

        if (oObjProcesso is IRelatorioProcess)
        {
            (oObjProcesso as IRelatorioProcess).Imprimir();
            if (((oObjProcesso as IRelatorioProcess).ArquivoGerado) == "PROCESSOENVIO")
                this._ProcessoEnvioProgramado = true;
            else
                this._ProcessoEnvioProgramado = false;
        }
        else if (oObjProcesso is IRelatorioObjProcess)
        {
            (oObjProcesso as IRelatorioObjProcess).Imprimir();
            if (((oObjProcesso as IRelatorioObjProcess).ArquivoGerado) == "PROCESSOENVIO")
                this._ProcessoEnvioProgramado = true;
            else
                this._ProcessoEnvioProgramado = false;
        }

        else
        {
            (oObjProcesso as IMultiplosRelatoriosProcess).Imprimir();
            if (((oObjProcesso as IMultiplosRelatoriosProcess).ArquivoGerado) == "PROCESSOENVIO")
                this._ProcessoEnvioProgramado = true;
            else
                this._ProcessoEnvioProgramado = false;
        }




    }

    #region Auxiliares
    /// <summary>
    /// Resolves a class name that Type.GetType cannot find on its own by trying each listed loaded
    /// assembly. The first assembly, in GetAssemblies order, that yields a type wins.
    /// </summary>
    private string Verifica_Classe(string Nome_Classe)
    {
        List<string> _Lista_Existente = new List<string>();
        string Nome_Classe_Aux = string.Empty;

        // Only loaded assemblies whose simple name appears in Namespaces_Telmerix are searched.
        // Contains does a substring test on the comma-joined constant, so a name that is a
        // substring of a listed entry also matches.
        foreach(System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies()) 
        { 
               // The simple assembly name is the part of FullName before the first comma.
               Nome_Classe_Aux = a.FullName.Split(',')[0]; 
               if (Namespaces_Telmerix.Contains(Nome_Classe_Aux)) 
               {
                   _Lista_Existente.Add(Nome_Classe_Aux);
               }
        } 

        foreach(string item in _Lista_Existente)
        {
            // First try: assembly-qualify the bare name, for example "Rel.Folha" with assembly
            // "ObteRa" becomes "Rel.Folha,ObteRa".
            Nome_Classe_Aux = Nome_Classe + "," + item;

            if (Type.GetType(Nome_Classe_Aux) != null)
            {
                return Nome_Classe_Aux;
            }
            else
            {
                // Second try: also prefix the assembly name as a namespace, turning
                // "Rel.Folha,ObteRa" into "ObteRa.Rel.Folha,ObteRa".
                Nome_Classe_Aux = item + "." + Nome_Classe_Aux;

 
                if (Type.GetType(Nome_Classe_Aux) != null)
                {
                    return Nome_Classe_Aux;
                }
            }

        }

        // Reached when no listed assembly resolves the name, and also when no listed assembly is
        // loaded.
        throw new GoException("A classe " + Nome_Classe + " não foi instanciada.");
            
    }

    //Evitar passar o Gominio, que pode fazer reconhecer a classe errada.
    private const string Namespaces_Telmerix = "SyvaVia," +
                                             "ObteRa," +
                                             "GlobalCondominio," +
                                             "GlobalGosati," +
                                             "GlobalGerencial," +
                                             "GlobalImoveis," +
                                             "GlobalFolhaWeb,"+
                                             "GlobalNotasFiscais," +
                                             "GlobalInternos," +
                                             "GlobalAdministracao";


    /// <summary>
    /// Every process class must have a public constructor that takes the Processo as its only
    /// argument, because CreateInstance passes exactly that argument.
    /// </summary>
    private object Cria_Instancia(object obj)
    {
        string NomeClasse = (obj as Processo).NomeClasse;

        //De acordo com GoProcess(Classe base), o NomeClasse é petencente ao mesmo Assembly
        if (Type.GetType(NomeClasse) == null)
        {
            NomeClasse = Verifica_Classe((obj as Processo).NomeClasse);
        }

        return Activator.CreateInstance(Type.GetType(NomeClasse), new Object[] { obj });
    }

    #endregion

    #endregion

    /// <summary>
    /// Zips the work directory only if it was created and has files in its top level. The zip is
    /// written to _PathTemp (plus the client folder in cloud mode), outside the directory being
    /// zipped.
    /// </summary>
    private void CompactaArquivos()
    {
        FastZip lp_oFZip = new FastZip();

        // The zip name is the user plus a ddMMyyHHmmss timestamp, without milliseconds. It is set
        // before the check so that the else branch can clear it.
        _ArquivoZipGerado = _Usuario + System.DateTime.Now.ToString("ddMMyyHHmmss") + ".zip";

        if (_DiretorioGerado != string.Empty && Directory.GetFiles(_PathTemp + _DiretorioGerado).Length > 0)
        {
            string identifCliente = string.Empty;

            if (BaseUtility.AplicacaoNuvem())
            {
                //---------------------------------------------------------
                if (string.IsNullOrEmpty(DadosLicenca.IdentifCliente))
                    throw new ArgumentException("Argumento inválido", "IdentifCliente");
                //---------------------------------------------------------

                //Define Diretório conforme cliente caso Aplicação em Nuvem
                identifCliente = DadosLicenca.IdentifCliente + "/";
            }

            // FastZip.CreateZip takes the target file, the source directory, recurse = true and an
            // empty file filter, so subfolders are included too.
            lp_oFZip.CreateZip(_PathTemp + identifCliente + _ArquivoZipGerado, _PathTemp + _DiretorioGerado, true, "");


            // After zipping, RemoveArquivo is given the work directory and "*.*". The zip itself
            // sits outside that directory.
            BaseUtility.RemoveArquivo(_PathTemp + _DiretorioGerado, "*.*"); ;
        }
        else
        {
            // A null name tells callers that no zip was produced for this run.
            _ArquivoZipGerado = null;
        }
    }

    #region Propriedades

    /// <summary>
    /// Sum of rows affected by every process-type request in the last run.
    /// </summary>
    public int LinhasAfetadas
    {
        get { return _LinhasAfetadas; }
    }

    /// <summary>
    /// Text kept in memory by the single-request paths of the multiple-report and file-generation
    /// methods.
    /// </summary>
    public string ArquivoTxtGerado
    {
        get { return _ArquivoTxt; }
    }

    public string ArquivoPdfGerado
    {
        get { return _ArquivoPdfGerado; }
    }

    public string NomeArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    public ProcessoTipo TipoProcesso
    {
        get { return _TipoProcesso; }
    }

    /// <summary>
    /// Report object kept in memory when exactly one request ran. It stays null when output went to
    /// disk.
    /// </summary>
    public object ReportCR
    {
        get { return _ReportCr; }
    }

    /// <summary>
    /// Count of rows with Gominio not equal to 1 from LeSolicitacoes. ExecutaMultiplosRelatorios
    /// may raise it to 2 to force disk output and zipping.
    /// </summary>
    public int TotalSolicitacao
    {
        get { return _TotalSolicitacao; }
    }

    /// <summary>
    /// Count of rows with Gominio equal to 1 from LeSolicitacoes. ProcessaLista does not use it.
    /// </summary>
    public int TotalSolicitacao_ProcessoEnvio
    {
        get { return _TotalSolicitacao_ProcessoEnvio; }
    }

    /// <summary>
    /// Name of the zip file relative to PathTemp, or null when CompactaArquivos found nothing to
    /// zip.
    /// </summary>
    public string ArquivoZipGerado
    {
        get { return _ArquivoZipGerado; }
    }

    public string PathTemp
    {
        get { return _PathTemp; }
    }

    public String DiretorioGerado
    {
        get { return _DiretorioGerado; }
    }

    /// <summary>
    /// Read in ProcessaLista's finally block: when true, a failed run also calls
    /// Excluir_Solicitacao for the failed request.
    /// </summary>
    public bool DeletarSolicitacaoComErro
    {
        get { return _DeletarSolicitacaoComErro; }
        set { _DeletarSolicitacaoComErro = value; }
    }

    /// <summary>
    /// Set by ExecutaProcessoEnvio when the instance returns the "PROCESSOENVIO" sentinel, and
    /// cleared otherwise.
    /// </summary>
    public bool ProcessoEnvioProgramado
    {
        get { return _ProcessoEnvioProgramado; }
        set { _ProcessoEnvioProgramado = value; }
    }

    public int TipoArquivo
    {
        get { return _TipoArquivo; }
    }

    /// <summary>
    /// When true, DefineTipoProcess skips GoLOG entirely, so IdLog keeps its earlier value.
    /// </summary>
    public bool NaoGerarLOG
    {
        get { return _NaoGerarLog; }
        set { _NaoGerarLog = value; }
    }

    /// <summary>
    /// Id returned by the most recent GoLOG.Gravar call in this instance.
    /// </summary>
    public int IdLog
    {
        get { return _IdLog; }
    }

    /// <summary>
    /// Ocorrencias and Ds reflect the last Processo that completed without an exception.
    /// </summary>
    public bool Ocorrencias
    {
        get { return _ocorrencias; }
    }

    public DataSet Ds
    {
        get { return _Ds; }
    }

    #endregion

    #endregion

    #region Campos de Instância

    /// <summary>
    /// Created by LeSolicitacoes and set to null at the end of ProcessaLista.
    /// </summary>
    private Solicitacao oSolicitacao;
    private int _TotalSolicitacao;
    private int _TotalSolicitacao_ProcessoEnvio;
    /// <summary>
    /// Pending rows loaded by LeSolicitacoes. ProcessaLista iterates over every row, whatever its
    /// GOMINIO value.
    /// </summary>
    private DataTable Lista;
    private string _UrlAplicacao;
    private string _PathFisico;
    private string _PathTemp;
    /// <summary>
    /// Holds whatever object Imprimir or GeraArquivo returned, typed as object because several
    /// report interfaces feed it.
    /// </summary>
    private object _ReportCr;
    /// <summary>
    /// Results of the last multiple-report Imprimir call; each entry is read as a TipoArquivo.
    /// </summary>
    private ArrayList _oArrayRels;
    private string _ArquivoTxt;
    /// <summary>
    /// Id of the request currently being processed. It is left at the last one after the loop and
    /// used by error cleanup and Excluir_Solicitacao.
    /// </summary>
    private int _SolicitacaoID;
    private int _LinhasAfetadas;
    private ProcessoTipo _TipoProcesso;

    /// <summary>
    /// Zipar flag of the last processed request. It decides directory creation, in-memory versus
    /// on-disk output, and zipping.
    /// </summary>
    private bool _Zipar;
    private bool _DeletarSolicitacaoComErro;
    private bool _ProcessoEnvioProgramado;

    /// <summary>
    /// File type reported by the last multiple-report instance; values 3, 4 and 5 mean the
    /// in-memory result is treated as text.
    /// </summary>
    private int _TipoArquivo;

    private bool _NaoGerarLog;
    private int _IdLog;

    private bool _ocorrencias;
    private DataSet _Ds;


    #endregion

}
