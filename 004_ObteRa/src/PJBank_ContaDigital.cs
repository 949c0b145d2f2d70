/*
 * Runs a batch routine that registers digital bank accounts with a remote service through
 * Contas_Digitais_PJBank and keeps the atbconta_pjbank tables in step with it.
 * Contas_Digitais_Envio loads pending accounts, documents and administrators into the shared
 * _oDsContasDig. It then creates the accounts, sends the documents and creates or removes
 * administrators, and each result is written back with a per-call DAL command.
 * ContaDigital_Consultar then re-reads the accounts, moves any plain credentials into encrypted
 * columns and stores the bank details of accounts that have none yet. Inner methods prefix
 * bracketed tags to exception messages, and the stage-level catches split these off with
 * ExtrairInfoExcecao and log them instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using GoPJBank;
using Newtonsoft.Json.Linq;
using SyvaVia;

public partial class PJBank_ContaDigital : IDisposable
{
    #region "Variaveis Privadas"

    /// <summary>
    /// Carries the service URL, auth password, environment flag and agency. Cria_Conta_Digital
    /// passes it by ref to Param_Agencia_PJBank when param_agencia_carregado is false.
    /// </summary>
    private PJ_Param _param;
    /// <summary>
    /// Null until Contas_Digitais_Pendentes fills it with the tables ContasDigitais, Documentos and
    /// Admins. Cria_Conta_Digital, Envio_Documentacao and the administrator methods index into it,
    /// so they depend on that method running first in the same pass.
    /// </summary>
    private DataSet _oDsContasDig;
    /// <summary>
    /// Each database call builds its own csDALTelmerix from this string with the
    /// System.Data.SqlClient provider, so no connection is held between calls.
    /// </summary>
    private string _stringConexao;
    private string _usuario;

    /// <summary>
    /// Only the four-argument constructor sets this. While it is null, every GravarLog call returns
    /// without writing anything.
    /// </summary>
    private SIGADMProcessos_SyvaVia.Log _log;

    /// <summary>
    /// ID do processo que esta sendo executado.
    /// </summary>
    private const int ID_PROCESSO = 1047;

    #endregion

    #region "Contrutores"

    /// <summary>
    /// Leaves every field null, so nothing is logged and _param and the connection string start
    /// empty.
    /// </summary>
    public PJBank_ContaDigital() {}

    /// <summary>
    /// Without a log object, all stage and error logging in this instance is silently skipped.
    /// </summary>
    public PJBank_ContaDigital(PJ_Param Param, string StringConexao, string usuario)
    {
        _param = Param;
        _stringConexao = StringConexao;
        _usuario = usuario;
    }

    /// <summary>
    /// This is the only constructor that enables logging, including the error details the
    /// stage-level catches record.
    /// </summary>
    public PJBank_ContaDigital(PJ_Param Param, string StringConexao, string usuario, SIGADMProcessos_SyvaVia.Log Log)
    {
        _param = Param;
        _stringConexao = StringConexao;
        _usuario = usuario;
        _log = Log;
    }

    #endregion

    #region "Métodos Auxiliares"

    /// <summary>
    /// Método auxiliar para simplificar a gravação de logs na classe PJBank_ContaDigital.
    /// </summary>
    /// <param name="descricao">A descrição do log a ser gravado (será prefixada com "[GerenciadorProcessos]").</param>
    private void GravarLog(string descricao)
    {
        try
        {
            // Delegates with an empty location, so the location column is stored empty.
            GravarLog(descricao, string.Empty);
        }
        catch (Exception ex)
        {
            throw new Exception("[PJBank_ContaDigital.GravarLog] " + ex.Message);
        }
    }

    /// <summary>
    /// Método auxiliar para simplificar a gravação de logs na classe PJBank_ContaDigital.
    /// </summary>
    /// <param name="descricao">A descrição do log a ser gravado (será prefixada com "[GerenciadorProcessos]").</param>
    /// <param name="local">Informação adicional sobre o contexto/local onde o log foi gerado (ex: stack trace).</param>
    private void GravarLog(string descricao, string local)
    {
        try
        {
            // Blank or whitespace-only descriptions are dropped, so an exception with an empty
            // message leaves no log entry.
            if (_log == null || string.IsNullOrWhiteSpace(descricao))
                return;

            var descricaoCompleta = "[GerenciadorProcessos] " + descricao;
            // The 6000-character limit includes the 23-character prefix. A 6000-character
            // description therefore keeps only its first 5977 characters.
            var descricaoTruncada = descricaoCompleta.Length > 6000 ? descricaoCompleta.Substring(0, 6000) : descricaoCompleta;
            // The location text, which often comes from ExtrairInfoExcecao's context chain, is cut
            // to 200 characters. A blank location becomes empty.
            var localTruncada = string.IsNullOrWhiteSpace(local) ? string.Empty : (local.Length > 200 ? local.Substring(0, 200) : local);

            _log.GravaLog(ID_PROCESSO, descricaoTruncada, localTruncada);
        }
        catch (Exception ex)
        {
            // A failure while logging escapes as a new exception, including from the catch blocks
            // that call GravarLog to report an earlier error.
            throw new Exception("[PJBank_ContaDigital.GravarLog] " + ex.Message);
        }
    }

    /// <summary>
    /// Extrai a mensagem de erro base e o contexto completo reconstruído da exceção.
    /// </summary>
    /// <param name="ex">Exceção original.</param>
    /// <param name="contexto">Contexto do método atual (ex: "[PJBank_ContaDigital.Processamento]").</param>
    /// <returns>Tupla com (mensagem de erro base, contexto completo).</returns>
    private (string mensagemBase, string contextoCompleto) ExtrairInfoExcecao(Exception ex, string contexto)
    {
        // Inner methods rethrow with tags such as "[Cria_Conta_Digital]" prepended, so a message
        // can reach the top as a chain of tags followed by the original text.
        string mensagemBase = ex.Message;
        string contextoCompleto = contexto;
        
        // Se a mensagem contém "]", significa que já foi modificada pelos catches internos
        if (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1)
        {
            int indiceUltimoColchete = ex.Message.LastIndexOf("]") + 1;
            mensagemBase = ex.Message.Substring(indiceUltimoColchete);
            // For example, with "[Envio_Documentacao][Grava_Documento]timeout" and context
            // "[PJBank_ContaDigital.Envio]", the base becomes "timeout" and the context becomes
            // "[PJBank_ContaDigital.Envio] [Envio_Documentacao][Grava_Documento]".
            contextoCompleto = contexto + " " + ex.Message.Substring(0, indiceUltimoColchete);
        }
        
        return (mensagemBase, contextoCompleto);
    }

    #endregion

    /// <summary>
    /// Executa o processamento da rotina de conta digital
    /// </summary>
    public void Processamento() {

        try {

            // Contas_Digitais_Envio and ContaDigital_Consultar catch and log their own exceptions,
            // so a failure in either still lets the later steps run.
            GravarLog("Início do processamento de Contas Digitais");

            // Runs before the status query so that accounts created in this pass already have
            // their encrypted credentials stored when ContaDigital_Consultar reads
            // atbconta_pjbank.
            Contas_Digitais_Envio();

            GravarLog("Início da consulta de status de contas digitais");
            ContaDigital_Consultar();

            GravarLog("Início da atualização de link de webhook");
            Atualiza_Link_Webhook();


            Contingencia_Extrato_Bancario();

            GravarLog("Término do processamento de Contas Digitais");

        }
        catch (Exception ex)
        {
            // Extrair info da exceção com detalhamento de contexto
            var (mensagemBase, contextoCompleto) = ExtrairInfoExcecao(ex, "[PJBank_ContaDigital.Processamento]");
            // The error is only logged, not rethrown, so the caller of Processamento never sees a
            // failure.
            GravarLog(mensagemBase, contextoCompleto);
        }
    }

    #region "Consulta de Conta Digital"

    /// <summary>
    /// Verifica as contas digitas enviadas e atualiza o banco de dados.
    /// </summary>
    public void ContaDigital_Consultar() {

        // Works in two passes over one snapshot of atbconta_pjbank. The first encrypts plain
        // credentials and the second queries accounts that still lack a bank code.
        Contas_Digitais_PJBank contaDigPJB = null;
        DataTable dsCtasDig = null;

        try {
                                                
            dsCtasDig = Contas_Digitais_Enviadas_Lista();

            if (dsCtasDig.Rows.Count == 0)
                return;

            // A single client instance serves every row queried in this call.
            contaDigPJB = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            // The isnull filter treats NULL and '' alike. Rows that still hold plain credentials
            // are encrypted first, and Grava_Credencial_Codificada also updates credencial_codif
            // in memory.
            foreach (DataRow oRowCtaDigital in dsCtasDig.Select("isnull(credencial,'') <> '' and isnull(credencial_codif,'') = ''"))
                Grava_Credencial_Codificada(oRowCtaDigital);

            // This Select runs after the first pass, so rows just encrypted already qualify. Once
            // a non-zero cod_banco is written, a row drops out of later runs.
            foreach (DataRow oRowCtaDigital in dsCtasDig.Select("isnull(credencial_codif,'') <> '' and isnull(cod_banco,0) = 0")) {

                // Only a true result writes anything. On false the row is left as it was and is
                // tried again on the next run.
                if (contaDigPJB.Consulta_ContaDigital(Decrypt(oRowCtaDigital["credencial_codif"].ToString()),
                                                    Decrypt(oRowCtaDigital["chave_codif"].ToString())))
                    Grava_ContaDigital_Status(int.Parse(oRowCtaDigital["id"].ToString()), contaDigPJB.contaDigitalDetalhes);
                
            }

        }
        catch (Exception ex)
        {
            // Extrair info da exceção com detalhamento de contexto
            var (mensagemBase, contextoCompleto) = ExtrairInfoExcecao(ex, "[PJBank_ContaDigital.ContaDigital_Consultar]");
            GravarLog(mensagemBase, contextoCompleto);
        }
        finally
        {
            // The table is disposed on every path, including the early return when it has no rows.
            contaDigPJB = null;
            if (dsCtasDig != null)
                dsCtasDig.Dispose();
        }
    }
    
    /// <summary>
    /// Seleciona na tabela de controle as contas digitais que foram enviadas, mas 
    /// não estão com o número da conta gravada.
    /// </summary>
    /// <returns>DataTable</returns>
    private DataTable Contas_Digitais_Enviadas_Lista()
    {
        // Reads every row of atbconta_pjbank with a nolock hint. The filtering described in the
        // summary is done by the caller's DataTable.Select calls.
        DataTable dt = new DataTable();
        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand cmd = csDal.Cria_Comando("Select id, credencial, chave, chave_webhook, credencial_codif, chave_codif, cod_banco From atbconta_pjbank (nolock)");
        cmd.CommandType = CommandType.Text;

        try
        {
            csDal.ExecuteQuery(ref cmd, ref dt);

            return dt;        
        }
        catch (GoException ex)
        {
            // Each catch rethrows the same exception kind with the method tag prepended, which
            // ExtrairInfoExcecao later splits off.
            throw new GoException("[Enviadas_Lista]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Enviadas_Lista]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Enviadas_Lista]" + ex.Message);
        }
        finally
        {
            cmd.Dispose();
            dt.Dispose();
        }

    }

    /// <summary>
    /// Chooses between two statements depending on whether the service returned a bank. Without
    /// one, only msg_ocorrencia changes and cod_banco stays 0, so the row is queried again on the
    /// next run.
    /// </summary>
    private void Grava_ContaDigital_Status(int id, PJ_ContasDigitais_Consulta oCta)
    {
        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbParameter[] parms = null;
        string SQL = string.Empty;

        // An empty or null banco picks the status-only update, which uses two parameters instead
        // of five.
        if (!string.IsNullOrEmpty(oCta.banco))
        {
            SQL = "Update atbconta_pjbank " +
                    "Set cod_banco = @p_banco, cod_agencia = @p_agencia, conta_corrente = @p_conta_corrente, msg_ocorrencia = @p_status " +
                    "Where id = @p_Id";
        }
        else
        {
            SQL = "Update atbconta_pjbank " +
                    "Set msg_ocorrencia = @p_status " +
                    "Where id = @p_Id";
        }

        DbCommand cmd = csDal.Cria_Comando(SQL);
        cmd.CommandType = CommandType.Text;

        if (!string.IsNullOrEmpty(oCta.banco))
        {
            parms = new DbParameter[5];
            parms[0] = csDal.Cria_Parametro("@p_Id");
            parms[1] = csDal.Cria_Parametro("@p_banco");
            parms[2] = csDal.Cria_Parametro("@p_agencia");
            parms[3] = csDal.Cria_Parametro("@p_conta_corrente");
            parms[4] = csDal.Cria_Parametro("@p_status");

            // The loop starts at 1, so every parameter except the id is marked nullable.
            for (int a = 1; a < parms.Length; a++)
                parms[a].IsNullable = true;

            parms[0].Value = id;
            parms[1].Value = oCta.banco;
            // Null agency, account or status values are stored as empty strings rather than NULL.
            parms[2].Value = oCta.agencia != null ? oCta.agencia : "";
            parms[3].Value = oCta.conta != null ? oCta.conta : "";
            parms[4].Value = oCta.status != null ? oCta.status : "";
        }
        else
        {
            parms = new DbParameter[2];
            parms[0] = csDal.Cria_Parametro("@p_Id");
            parms[1] = csDal.Cria_Parametro("@p_status");

            parms[0].Value = id;
            parms[1].Value = oCta.status != null ? oCta.status : "";
        }

        cmd.Parameters.AddRange(parms);

        try
        {
            csDal.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException("[Grava_ContaDigital_Status]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Grava_ContaDigital_Status]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Grava_ContaDigital_Status]" + ex.Message);
        }
        finally
        {
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Moves the plain credential, key and webhook key of one row into their encrypted columns and
    /// sets the plain columns to NULL in the same update.
    /// </summary>
    private void Grava_Credencial_Codificada(DataRow oRowCtaDigital)
    {
        try
        {
            DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

            string credencial_codif = Encrypt(oRowCtaDigital["credencial"].ToString());
            string chave_codif = Encrypt(oRowCtaDigital["chave"].ToString());
            // A blank webhook key is stored as an empty string instead of being passed to Encrypt.
            string chave_webhook_codif = !string.IsNullOrWhiteSpace(oRowCtaDigital["chave_webhook"].ToString()) ? Encrypt(oRowCtaDigital["chave_webhook"].ToString()) : "";

            DbCommand cmd = csDal.Cria_Comando("Update atbconta_pjbank Set credencial = null, " +
                                                                           "chave = null, " +
                                                                           "chave_webhook = null, " +
                                                                           "credencial_codif = @p_credencial_codif, " +
                                                                           "chave_codif = @p_chave_codif, " +
                                                                           "chave_webhook_codif = @p_chave_webhook_codif " +
                                                                           "Where id = @p_Id");
            cmd.CommandType = CommandType.Text;

            DbParameter[] parms = new DbParameter[4];
            parms[0] = csDal.Cria_Parametro("@p_Id");
            parms[1] = csDal.Cria_Parametro("@p_credencial_codif");
            parms[2] = csDal.Cria_Parametro("@p_chave_codif");
            parms[3] = csDal.Cria_Parametro("@p_chave_webhook_codif");

            for (int a = 0; a < parms.Length; a++)
                parms[a].IsNullable = true;
            
            // The id is bound as text taken from the row.
            parms[0].Value = oRowCtaDigital["id"].ToString();
            parms[1].Value = credencial_codif;
            parms[2].Value = chave_codif;
            parms[3].Value = chave_webhook_codif;

            cmd.Parameters.AddRange(parms);

            try
            {
                csDal.ExecuteNonQuery(ref cmd);

                // The in-memory row is updated only after the database write succeeds, which lets
                // the second pass of ContaDigital_Consultar use this row. AcceptChanges leaves the
                // row with no pending changes.
                oRowCtaDigital["credencial_codif"] = credencial_codif;
                oRowCtaDigital["chave_codif"] = chave_codif;
                oRowCtaDigital.AcceptChanges();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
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

    #endregion

    #region "Envio Conta Digital"
    /// <summary>
    /// The order matters. Contas_Digitais_Pendentes creates the DataSet, and Cria_Conta_Digital
    /// copies newly issued credentials into the Documentos and Admins rows that the two later steps
    /// send with.
    /// </summary>
    public void Contas_Digitais_Envio()
    {        
        try
        {
            GravarLog("Início da apuração de contas digitais pendentes");
            Contas_Digitais_Pendentes();

            GravarLog("Início da criação de contas digitais");
            Cria_Conta_Digital();
            
            GravarLog("Início do envio de documentações");
            Envio_Documentacao();
            
            GravarLog("Início do controle de administradores");
            Administradores();
            
        }
        catch (Exception ex)
        {
            // Extrair info da exceção com detalhamento de contexto
            var (mensagemBase, contextoCompleto) = ExtrairInfoExcecao(ex, "[PJBank_ContaDigital.Envio]");
            // Only logged, so Processamento goes on to the status query even when a step here
            // fails.
            GravarLog(mensagemBase, contextoCompleto);
        }
    }

    private void Cria_Conta_Digital()
    {        
        Contas_Digitais_PJBank contaDigPJB = null;
        GoPJBank.PJ_ContasDigitais novaContaDigital = null;

        try
        {
            // Throws if _oDsContasDig has not been filled by Contas_Digitais_Pendentes. The outer
            // catch then tags the error.
            if (_oDsContasDig.Tables["ContasDigitais"].Rows.Count == 0)
                return;

            contaDigPJB = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            // When the agency is not yet loaded, Param_Agencia_PJBank receives _param by ref
            // before agencia_pjbank is read in the loop below.
            if (!_param.param_agencia_carregado) {
                PJBank objPJBank = new PJBank(_stringConexao, _usuario);
                objPJBank.Param_Agencia_PJBank(ref _param);                
            }

            foreach (DataRow row in _oDsContasDig.Tables["ContasDigitais"].Rows)
            {
                string nome_empresa = "";
                string condo = "";

                novaContaDigital = new PJ_ContasDigitais();
                
                nome_empresa = BaseUtility.RetiraTodosCaracteresEspeciais(row["nome_empresa"].ToString());
                condo = BaseUtility.RetiraTodosCaracteresEspeciais(row["nome_condo"].ToString());

                // Convert.ToBoolean accepts only "True" or "False" text, ignoring case. Any other
                // text throws and stops the remaining rows. For example, condo "EdSol" and company
                // "AdmX" give "EdSol - AdmX", and an empty condo leaves just the company name.
                if (Convert.ToBoolean(row["administradora"].ToString()))
                    nome_empresa = (!string.IsNullOrEmpty(condo) ? condo + " - " : "") + nome_empresa;

                novaContaDigital.nome_empresa = nome_empresa;
                // The CNPJ and email are sent as stored. Every other address and phone field has
                // special characters removed first.
                novaContaDigital.cnpj = row["cnpj"].ToString();
                novaContaDigital.cep = BaseUtility.RetiraTodosCaracteresEspeciais(row["cep"].ToString());
                novaContaDigital.endereco = BaseUtility.RetiraTodosCaracteresEspeciais(row["endereco"].ToString());
                novaContaDigital.numero = BaseUtility.RetiraTodosCaracteresEspeciais(row["numero"].ToString());
                novaContaDigital.bairro = BaseUtility.RetiraTodosCaracteresEspeciais(row["bairro"].ToString());
                novaContaDigital.complemento = BaseUtility.RetiraTodosCaracteresEspeciais(row["complemento"].ToString());
                novaContaDigital.cidade = BaseUtility.RetiraTodosCaracteresEspeciais(row["cidade"].ToString());
                novaContaDigital.estado = BaseUtility.RetiraTodosCaracteresEspeciais(row["estado"].ToString());
                novaContaDigital.ddd = BaseUtility.RetiraTodosCaracteresEspeciais(row["ddd"].ToString());
                novaContaDigital.telefone = BaseUtility.RetiraTodosCaracteresEspeciais(row["telefone"].ToString());
                novaContaDigital.email = row["email"].ToString();
                novaContaDigital.agencia = _param.agencia_pjbank.ToString();
                
                // On success the returned credentials are saved and copied into this account's
                // document and admin rows. On failure only the service message and send date are
                // written.
                if (contaDigPJB.Cria_ContaDigital(novaContaDigital))
                {
                    Grava_ContaDigital(int.Parse(row["id"].ToString()), contaDigPJB.novaContaDigital);
                    Atualiza_Credencial(int.Parse(row["id"].ToString()), contaDigPJB.novaContaDigital);

                } else {
                    // data_envio is stamped on failure too, so the date alone does not mean the
                    // account was created.
                    Grava_ContaDigital(int.Parse(row["id"].ToString()), contaDigPJB.MsgOcorrencia);
                }
                    
                novaContaDigital = null;
            }            
            
        }
        catch (Exception ex)
        {
            // An exception in any row ends the loop, and rows not yet reached wait for the next
            // run.
            throw new Exception("[Cria_Conta_Digital]" + ex.Message);
        }
        finally
        {
            contaDigPJB = null;
            novaContaDigital = null;
        }
    }


    /// <summary>
    /// Role todos os resultados que precisam ser processados.
    /// </summary>
    private void Contas_Digitais_Pendentes()
    {
        // Replaces the DataSet on every call, so data from an earlier run is not reused.
        _oDsContasDig = new DataSet();

        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand cmd = csDal.Cria_Comando("GLBSP_PJBANK_CONTAS_DIGITAIS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        try
        {
            csDal.ExecuteQuery(ref cmd, ref _oDsContasDig, "PJBank");

            // Renaming by index expects the procedure to return at least three result sets in this
            // order. With fewer, the missing index throws.
            _oDsContasDig.Tables[0].TableName = "ContasDigitais";
            _oDsContasDig.Tables[1].TableName = "Documentos";
            _oDsContasDig.Tables[2].TableName = "Admins";            
            
        }
        catch
        {
            throw;
        }
        finally
        {
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Copies the newly issued credentials, encrypted, into the in-memory Documentos and Admins
    /// rows of one account. Envio_Documentacao and Criacao_Administradores can then use them in the
    /// same run without reloading. No database write happens here.
    /// </summary>
    private void Atualiza_Credencial(int id_cta_digital, PJ_ContasDigitais_Ret novaContaDigital)
    {
        try {

            // The filter is built by concatenating the integer id, for example "id_cta_digital =
            // 42".
            foreach (DataRow row in _oDsContasDig.Tables["Documentos"].Select("id_cta_digital = " + id_cta_digital.ToString()))
            {
                row["credencial_codif"] = Encrypt(novaContaDigital.credencial);
                row["chave_codif"] = Encrypt(novaContaDigital.chave);
            }

            foreach (DataRow row in _oDsContasDig.Tables["Admins"].Select("id_cta_digital = " + id_cta_digital.ToString())) {                
                row["credencial_codif"] = Encrypt(novaContaDigital.credencial);
                row["chave_codif"] = Encrypt(novaContaDigital.chave);
            }

            // AcceptChanges leaves these edited rows marked unchanged.
            _oDsContasDig.Tables["Documentos"].AcceptChanges();
            _oDsContasDig.Tables["Admins"].AcceptChanges();
            
        }
        catch (Exception ex)
        {
            throw new Exception("[Atualiza]" + ex.Message);
        }
    }
    
    /// <summary>
    /// Saves a successful creation: encrypted credential and key, encrypted webhook key or empty
    /// when blank, the current send date and the service message.
    /// </summary>
    private void Grava_ContaDigital(int id, PJ_ContasDigitais_Ret oCta)
    {
        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = csDal.Cria_Comando("Update atbconta_pjbank " +
                                        "Set credencial_codif = @p_credencial_codif, chave_codif = @p_chave_codif, chave_webhook_codif = @p_chave_webhook_codif, " +
                                        "data_envio = GetDate(), msg_ocorrencia = @p_msg_ocorrencia " +
                                        "Where id = @p_Id");
        cmd.CommandType = CommandType.Text;

        DbParameter[] parms = new DbParameter[5];
        parms[0] = csDal.Cria_Parametro("@p_Id");
        parms[1] = csDal.Cria_Parametro("@p_credencial_codif");
        parms[2] = csDal.Cria_Parametro("@p_chave_codif");
        parms[3] = csDal.Cria_Parametro("@p_chave_webhook_codif");
        parms[4] = csDal.Cria_Parametro("@p_msg_ocorrencia");

        for (int a = 1; a < parms.Length; a++)
            parms[a].IsNullable = true;

        parms[0].Value = id;
        parms[1].Value = Encrypt(oCta.credencial);
        parms[2].Value = Encrypt(oCta.chave);
        // A blank webhook key is stored as an empty string instead of being encrypted.
        parms[3].Value = !string.IsNullOrWhiteSpace(oCta.webhook_chave) ? Encrypt(oCta.webhook_chave) : "";
        parms[4].Value = oCta.msg != null ? oCta.msg : "";
        
        cmd.Parameters.AddRange(parms);

        try
        {
            csDal.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException("[Grava]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Grava]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Grava]" + ex.Message);
        }
        finally
        {
            cmd.Dispose();
        }
    }

    /// <summary>
    /// The failure counterpart of Grava_ContaDigital. It writes only the message and send date,
    /// leaving the credential columns untouched.
    /// </summary>
    private void Grava_ContaDigital(int id, string msg_ocorrencia)
    {
        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = csDal.Cria_Comando("Update atbconta_pjbank Set msg_ocorrencia = @p_Msg_Ocorrencia, data_envio = getdate() Where id = @p_Id");
        cmd.CommandType = CommandType.Text;

        DbParameter[] parms = new DbParameter[2];
        parms[0] = csDal.Cria_Parametro("@p_Id");
        parms[1] = csDal.Cria_Parametro("@p_Msg_Ocorrencia");

        for (int a = 1; a < parms.Length; a++)
            parms[a].IsNullable = true;

        parms[0].Value = id;
        parms[1].Value = msg_ocorrencia != null ? msg_ocorrencia : "";

        cmd.Parameters.AddRange(parms);

        try
        {
            csDal.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException("[Grava_Ocorrencia]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Grava_Ocorrencia]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Grava_Ocorrencia]" + ex.Message);
        }
        finally
        {
            cmd.Dispose();
        }
    }

    /// <summary>
    /// A document is sent only when it has content and its account has an encrypted credential,
    /// either loaded from the database or copied in by Atualiza_Credencial. Other rows are skipped
    /// without a write.
    /// </summary>
    private void Envio_Documentacao()
    {
        Contas_Digitais_PJBank contaDigPJB = null;
        PJ_ContasDigitais_Docs oDoc = null;

        try
        {
            if (_oDsContasDig.Tables["Documentos"].Rows.Count == 0)
                return;

            contaDigPJB = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            foreach (DataRow row in _oDsContasDig.Tables["Documentos"].Rows)
            {
                if (!Convert.IsDBNull(row["documento"]) && !string.IsNullOrWhiteSpace(row["credencial_codif"].ToString()))
                {
                    oDoc = new PJ_ContasDigitais_Docs();
                    oDoc.tipo = row["tipo_doc"].ToString();
                    oDoc.nome = row["nome_doc"].ToString();
                    // The cast requires the column to come back as a byte array.
                    oDoc.arquivo = (byte[])row["documento"];

                    oDoc.credencial = Decrypt(row["credencial_codif"].ToString());
                    oDoc.chave = Decrypt(row["chave_codif"].ToString());

                    // The outcome of the send reaches the database only through MsgOcorrencia,
                    // which is recorded whether or not the send worked.
                    contaDigPJB.Documentos_ContaDigital(oDoc);

                    Grava_Documento(int.Parse(row["id"].ToString()), contaDigPJB.MsgOcorrencia);


                    oDoc = null;
                }
            }
            
        }
        catch (Exception ex)
        {
            throw new Exception( "[Envio_Documentacao]" + ex.Message);
        }
        finally
        {
            contaDigPJB = null;
            oDoc = null;
        }
    }


    private void Grava_Documento(int id, string msg_ocorrencia)
    {
        // A null message becomes empty, which is why these parameters are not marked nullable.
        if (msg_ocorrencia == null)
            msg_ocorrencia = "";
        
        // Cut to 500 characters. A 620-character service message keeps its first 500.
        if (msg_ocorrencia.Length > 500)
            msg_ocorrencia = msg_ocorrencia.Substring(0, 500);

        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = csDal.Cria_Comando("Update atbconta_pjbank_doctos " +
                                        "Set data_envio = GetDate(), msg_ocorrencia = @p_Msg_Ocorrencia " +
                                        "Where id = @p_Id");
        cmd.CommandType = CommandType.Text;

        DbParameter[] parms = new DbParameter[2];
        parms[0] = csDal.Cria_Parametro("@p_Id");
        parms[1] = csDal.Cria_Parametro("@p_Msg_Ocorrencia");

        parms[0].Value = id;
        parms[1].Value = msg_ocorrencia;
        
        cmd.Parameters.AddRange(parms);

        try
        {
            csDal.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException("[Grava_Documento]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Grava_Documento]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Grava_Documento]" + ex.Message);
        }
        finally
        {
            cmd.Dispose();
        }

    }

    /// <summary>
    /// Runs creation, then deletion, then a status check. The status check reloads administrators
    /// from the database instead of using the DataSet.
    /// </summary>
    private void Administradores()
    {
        try
        {

            //Criacao de novos admins
            Criacao_Administradores();
            Exclusao_Administradores();
            Consulta_Status_Administradores();

        }
        catch (Exception ex)
        {
            throw new Exception("[Administradores]" + ex.Message);
        }
    }    
    
    private void Criacao_Administradores()
    {
        Contas_Digitais_PJBank contaDigPJB = null;
        PJ_ContasDigitais_Adm oAdm = null;

        try
        {
            // excluir = 0 marks administrators to add. Rows without an encrypted account
            // credential are skipped until the account has one.
            if (_oDsContasDig.Tables["Admins"].Select("excluir = 0").Length == 0)
                return;

            contaDigPJB = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
            
            foreach (DataRow row in _oDsContasDig.Tables["Admins"].Select("excluir = 0"))
            {
                if (!string.IsNullOrWhiteSpace(row["credencial_codif"].ToString()))
                {
                    oAdm = new PJ_ContasDigitais_Adm();
                    oAdm.email = row["email"].ToString();

                    bool blnCriado = contaDigPJB.Cria_Administrador(oAdm, Decrypt(row["credencial_codif"].ToString()), Decrypt(row["chave_codif"].ToString()));
                    // A successful creation stamps data_envio. A failure keeps the old date and
                    // records only the message.
                    Grava_Administrador('I', int.Parse(row["id"].ToString()), blnCriado, contaDigPJB.MsgOcorrencia);

                    oAdm = null;
                }
            }            
                        
        }
        catch (Exception ex)
        {
            throw new Exception( "[Criacao]" + ex.Message);
        }
        finally
        {
            contaDigPJB = null;
            oAdm = null;
        }
    }

    private void Exclusao_Administradores()
    {
        Contas_Digitais_PJBank contaDigPJB = null;

        try
        {
            // excluir = 1 marks a removal still to request and excluir = 2 marks a removal to
            // confirm. The client is created only if either kind is present.
            if (_oDsContasDig.Tables["Admins"].Select("excluir = 1 or excluir = 2").Length == 0)
                return;

            contaDigPJB = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            foreach (DataRow row in _oDsContasDig.Tables["Admins"].Select("excluir = 1"))
            {
                if (!string.IsNullOrWhiteSpace(row["credencial_codif"].ToString()))
                {
                    bool blnExcluido = contaDigPJB.Exclui_Administrador(row["email"].ToString(),
                                                                        Decrypt(row["credencial_codif"].ToString()), 
                                                                        Decrypt(row["chave_codif"].ToString()));

                    // The 'D' update resets excluir to 0 whatever the result, and stamps
                    // excluido_em only when the removal succeeded.
                    Grava_Administrador('D', int.Parse(row["id"].ToString()), blnExcluido, contaDigPJB.MsgOcorrencia);
                }
            }

            // These values come from the snapshot loaded by Contas_Digitais_Pendentes, so rows
            // reset to 0 above are unaffected.
            foreach (DataRow row in _oDsContasDig.Tables["Admins"].Select("excluir = 2"))
            {
                if (!string.IsNullOrWhiteSpace(row["credencial_codif"].ToString()))
                {
                    string statusExcl = contaDigPJB.Consulta_Status_Administrador(row["email"].ToString(),
                                                                        Decrypt(row["credencial_codif"].ToString()),
                                                                        Decrypt(row["chave_codif"].ToString()));
                    // An empty status is taken as the administrator no longer existing with the
                    // service, and the local row is deleted.
                    if (string.IsNullOrEmpty(statusExcl))
                        Exclui_Administrador(int.Parse(row["id"].ToString()));
                }
            }
            return;
        }
        catch (Exception ex)
        {
            throw new Exception("[Exclusao]" + ex.Message);
        }
        finally
        {
            contaDigPJB = null;
        }
    }

    private void Consulta_Status_Administradores()
    {
        Contas_Digitais_PJBank contaDigPJB = null;
        DataTable dtAdmin = null;

        try
        {
            // Reads fresh from the database, so administrators handled earlier in this pass are
            // checked again.
            dtAdmin = Lista_Administradores();

            if (dtAdmin.Rows.Count == 0)
                return;

            contaDigPJB = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            foreach (DataRow row in dtAdmin.Rows) {

                string statusAdm = contaDigPJB.Consulta_Status_Administrador(row["email"].ToString(), 
                                                                    Decrypt(row["credencial_codif"].ToString()),
                                                                    Decrypt(row["chave_codif"].ToString()));
                // Only a non-empty status is written, as the message of an 'I' update with false,
                // which leaves data_envio unchanged.
                if (!string.IsNullOrEmpty(statusAdm))
                    Grava_Administrador('I', int.Parse(row["id"].ToString()), false, statusAdm);
            }
        }
        catch (Exception ex)
        {
            throw new Exception("[Consulta]" + ex.Message);
        }
        finally
        {
            contaDigPJB = null;
            if (dtAdmin != null)
                dtAdmin.Dispose();
        }
    }

    private DataTable Lista_Administradores()
    {
        DataTable dt = new DataTable();
        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        // The inner join with the credential filter limits the result to administrators whose
        // account already has an encrypted credential.
        DbCommand cmd = csDal.Cria_Comando("Select adm.id, adm.email, cta.credencial_codif, cta.chave_codif " +
                                            "From atbconta_pjbank_admin as adm (nolock) " +
                                            "Inner Join atbconta_pjbank as cta (nolock) on cta.id = adm.id_cta_digital " +
                                            "Where isnull(cta.credencial_codif,'') <> ''");
        cmd.CommandType = CommandType.Text;

        try
        {
            csDal.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (Exception ex)
        {
            throw new Exception("[Lista]" + ex.Message);
        }
        finally
        {
            cmd.Dispose();
        }
    }

    /// <summary>
    /// 'I' updates the send date and message. Any other character runs the removal update, which
    /// resets excluir to 0 and sets excluido_em.
    /// </summary>
    private void Grava_Administrador(char operacao, int id, bool atualiza_data, string msg_ocorrencia)
    {
        string SQL = string.Empty;

        if (operacao == 'I')
            SQL = "Update atbconta_pjbank_admin " +
                    "Set data_envio = Case When ( isnull(@p_Atualiza_Data,0) = 1 ) Then getdate() Else data_envio End, " +
                    "msg_ocorrencia = @p_Msg_Ocorrencia " +
                    "Where id = @p_Id";
        else
            SQL = "Update atbconta_pjbank_admin " +
                    "Set excluir = 0, excluido_em = Case When ( isnull(@p_Atualiza_Data,0) = 1 ) Then getdate() Else excluido_em End, " +
                    "msg_ocorrencia = @p_Msg_Ocorrencia " +
                    "Where id = @p_Id";

        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = csDal.Cria_Comando(SQL);
        cmd.CommandType = CommandType.Text;

        DbParameter[] parms = new DbParameter[3];
        parms[0] = csDal.Cria_Parametro("@p_Id");
        parms[1] = csDal.Cria_Parametro("@p_Atualiza_Data");
        parms[2] = csDal.Cria_Parametro("@p_Msg_Ocorrencia");

        // Starts at 1, so the id parameter stays non-nullable.
        for (int a = 1; a < parms.Length; a++)
            parms[a].IsNullable = true;
        
        parms[0].Value = id;
        parms[1].Value = atualiza_data;
        parms[2].Value = msg_ocorrencia != null ? msg_ocorrencia : "";

        cmd.Parameters.AddRange(parms);

        try
        {
            csDal.ExecuteNonQuery(ref cmd);
        }
        catch (Exception ex)
        {
            throw new Exception("[Grava]" + ex.Message);
        }
        finally
        {
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Physically deletes the administrator row. Exclusao_Administradores calls it only after the
    /// status check returns empty.
    /// </summary>
    private void Exclui_Administrador(int id) {
        string SQL = string.Empty;

            SQL = "DELETE FROM atbconta_pjbank_admin " +
                    "Where id = @p_Id";

        DALTelmerix.csDALTelmerix csDal = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = csDal.Cria_Comando(SQL);
        cmd.CommandType = CommandType.Text;

        DbParameter[] parms = new DbParameter[1];
        parms[0] = csDal.Cria_Parametro("@p_Id");

        for (int a = 0; a < parms.Length; a++)
            parms[a].IsNullable = true;

        parms[0].Value = id;

        cmd.Parameters.AddRange(parms);

        try {
            csDal.ExecuteNonQuery(ref cmd);
        }
        catch (Exception ex) {
            throw new Exception("[Exclui]" + ex.Message);
        }
        finally {
            cmd.Dispose();
        }
    }
    #endregion

}
