/*
 * Runs one pass of PJBank yield-account jobs in a fixed order: create pending accounts, send
 * deposits and withdrawals, catalogue their receipts, close accounts marked for closing and
 * refresh balances. Each job reads its pending rows from SQL Server, calls a PJBank wrapper once
 * per row, and writes the outcome back to the same row, which changes whether that row is selected
 * again next pass. Credentials are kept encrypted in the tables and decrypted only for each call.
 * Helpers tag exception messages with bracketed prefixes, and ExtrairInfoExcecao splits them back
 * out before GravarLog writes them, which it does only when a Log was supplied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using DALTelmerix;
using SolvaDex;
using GoPJBank;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SIGADMProcessos_SyvaVia;
using SyvaVia;

public class PJBank_ContaRendimento
{
    /// <summary>
    /// Endpoint and authentication settings handed to every PJBank wrapper; Cria_Conta_Rend also
    /// reads urlMiddleware from it to build the callback URL.
    /// </summary>
    private GoPJBank.PJ_Param _param;
    /// <summary>
    /// Filled by Pendentes_Criacao and read by Cria_Conta right after it, so that call order is
    /// required; each call replaces it with a new DataSet.
    /// </summary>
    private DataSet _oDsContasDig;
    private string _stringConexao;
    private string _usuario;
    /// <summary>
    /// Stored by the constructors, but Cria_Conta_Rend builds its identifier from the code read
    /// through Licenca, not from this field.
    /// </summary>
    private int _codigoLicenca;
    /// <summary>
    /// Optional; when it is null GravarLog returns without writing, so of these constructors only
    /// the five-argument one produces an instance that logs.
    /// </summary>
    private Log _log;
    
    /// <summary>
    /// Process number sent with every log entry written by GravarLog.
    /// </summary>
    private const int ID_PROCESSO = 1047;

    public PJBank_ContaRendimento(GoPJBank.PJ_Param Param, string StringConexao, string usuario, int codigoLicenca)
    {
        _param = Param;
        _stringConexao = StringConexao;
        _usuario = usuario;
        _codigoLicenca = codigoLicenca;
    }

    public PJBank_ContaRendimento(GoPJBank.PJ_Param Param, string StringConexao, string usuario, int codigoLicenca, Log Log)
    {
        _param = Param;
        _stringConexao = StringConexao;
        _usuario = usuario;
        _codigoLicenca = codigoLicenca;
        _log = Log;
    }

    /// <summary>
    /// Takes the API settings from a PJBank object and the connection string from BaseUtility, and
    /// relies on Membership.GetUser() returning the signed-in user for _usuario; _log stays null
    /// here, so nothing is logged.
    /// </summary>
    public PJBank_ContaRendimento()
    {
        PJBank _Param = new PJBank();

        _param = new PJ_Param();
        _param.urlServ = _Param.baseAddres;
        _param.authPass = _Param.authPass;
        _param.urlMiddleware = _Param.baseAddresMiddleware;
        _param.ambienteProducao = _Param.ambienteProducao;
        _codigoLicenca = _Param.codigoLicenca;
        _stringConexao = BaseUtility.Retorna_StringConexao();

        _usuario = System.Web.Security.Membership.GetUser().UserName;
    }

    /// <summary>
    /// Sets only the connection string; every other field keeps its default value.
    /// </summary>
    public PJBank_ContaRendimento(string StringConexao)
    {
        _stringConexao = StringConexao;
    } 

    /// <summary>
    /// Overload for entries with no location; passes an empty string, which the two-argument
    /// version stores as an empty location.
    /// </summary>
    private void GravarLog(string descricao)
    {
        try
        {
            GravarLog(descricao, string.Empty);
        }
        catch (Exception e)
        {
            throw new Exception("[PJBank_ContaRendimento.GravarLog] " + e.Message);
        }
    }

    private void GravarLog(string descricao, string local)
    {
        try
        {
            // No log object or a blank description means nothing is written and no exception is
            // raised.
            if (_log == null || string.IsNullOrWhiteSpace(descricao))
            {
                return;
            }

            string texto = "[GerenciadorProcessos] " + descricao;
            // Both parts are cut to fixed sizes before writing: a 6500-character text keeps its
            // first 6000 characters, prefix included, and a location over 200 characters keeps its
            // first 200.
            string textoLimitado = texto.Length > 6000 ? texto.Substring(0, 6000) : texto;
            string localLimitado = string.IsNullOrWhiteSpace(local) ? string.Empty : (local.Length > 200 ? local.Substring(0, 200) : local);

            _log.GravaLog(ID_PROCESSO, textoLimitado, localLimitado);
        }
        catch (Exception e)
        {
            throw new Exception("[PJBank_ContaRendimento.GravarLog] " + e.Message);
        }
    }

    /// <summary>
    /// Splits a tagged message at its last ']'. Example: message "[Grava]Timeout" with contexto
    /// "[X]" gives descricao "Timeout" and local "[X] [Grava]". A message with no ']' or ending in
    /// ']' is kept whole as descricao and local is just contexto.
    /// </summary>
    private (string descricao, string local) ExtrairInfoExcecao(Exception ex, string contexto)
    {
        string descricao = ex.Message;
        string local = contexto;
        
        if (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1)
        {
            int indice = ex.Message.LastIndexOf("]") + 1;
            descricao = ex.Message.Substring(indice);
            local = contexto + " " + ex.Message.Substring(0, indice);
        }
        
        return (descricao, local);
    }

    #region Processamento

    /// <summary>
    /// Each of the five steps catches and logs its own exceptions, so a failure in one step still
    /// lets the later steps run; this outer catch only receives what escapes those handlers, such
    /// as a failing log write.
    /// </summary>
    public void Processamento()
    {
        try
        {
            GravarLog("Início do processamento de Contas de Rendimento");

            GravarLog("Início da criação de contas de recebimento");
            Cria_Conta(); //Cria a conta de rendimento no PJBank

            GravarLog("Início do envio de aportes/resgates");
            Aportes_Conta_Rend(); //Transfere um Aporte ou Resgate da conta digital para a conta de rendimento 

            GravarLog("Início do processamento de comprovantes");
            Comprovantes_Conta_Rend(); //Faz o download dos comprovantes de todas as movimentações da conta de Rendimento

            GravarLog("Início do encerramento de contas de rendimento");
            Encerramento_Conta_Rend(); //Faz a o encerramento da conta de rendimento

            GravarLog("Início da consulta de saldo");
            Consulta_Saldo(); // Consulta o saldo da conta e faz a atualização no sistema
            
            GravarLog("Término do processamento de Contas de Rendimento");
        }
        catch (Exception e)
        {
            var (descricao, local) = ExtrairInfoExcecao(e, "[PJBank_ContaRendimento.Processamento]");
            GravarLog(descricao, local);
        }
    }

    #endregion

    #region Criar Conta

    private void Cria_Conta()
    {
        try
        {
            // Must run first: it reloads _oDsContasDig, which the row check and loop below read.
            Pendentes_Criacao();

            if (_oDsContasDig.Tables[0].Rows.Count == 0) return;

            // Rows run inside one try, so an exception from any row ends the loop and the
            // remaining rows wait for the next pass.
            foreach (DataRow row in _oDsContasDig.Tables[0].Rows)
            {
                Cria_Conta_Rend(int.Parse(row["id"].ToString()), int.Parse(row["id_cta_digital"].ToString()), row["cnpj"].ToString(), row["nome"].ToString(), row["credencial_codif"].ToString());
            }
        }
        catch (Exception e)
        {
            var (descricao, local) = ExtrairInfoExcecao(e, "[PJBank_Cobranca.Cria_Conta]");
            GravarLog(descricao, local);
        }
    }

    private void Pendentes_Criacao()
    {
        _oDsContasDig = new DataSet();
        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        // Pending means the yield account has no credential yet and no recorded error message; a
        // row with either one is no longer picked up.
        string sql = "Select r.id, r.id_cta_digital, r.nome, pj.cnpj, pj.credencial_codif From Atbconta_Pjbank_Rendimento as r (nolock) " +
                     "Inner Join atbconta_pjbank as pj (nolock) on pj.id = r.id_cta_digital " +
                     "Where isnull(r.credencial,'') = '' and isnull(r.msg_ocorrencia,'') = ''";

        DbCommand dbCmd = objDAL.Cria_Comando(sql);
        dbCmd.CommandType = CommandType.Text;

        try
        {
            objDAL.ExecuteQuery(ref dbCmd, ref _oDsContasDig, "PJBank");
            return;
        }
        catch (GoException gone)
        {
            // The "[Pendentes]" tag is what ExtrairInfoExcecao later moves from the description
            // into the logged location.
            throw new GoException("[Pendentes]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Pendentes]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Pendentes]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
        }
    }

    /// <summary>
    /// Returns true on success; on failure it records the provider message on the row and then
    /// throws, so it never returns false to its caller.
    /// </summary>
    public bool Cria_Conta_Rend(int id, int id_cta_digital, string cnpj, string nome, string credencial_cta_digital)
    {
        Conta_Rendimento_PJBank obj = null;
        object oFornecedor;

        bool res = false; 

        try
        {
            obj = new Conta_Rendimento_PJBank(_param);

            // The license code is read fresh through LeLicenca before the identifier and callback
            // URL are built.
            Licenca oLicenca = new Licenca(85, _stringConexao);

            oLicenca.LeLicenca();

            int codigoLicenca = oLicenca.CodigoLicenca;

            oFornecedor = new JObject
            {
                ["documento"] = cnpj,
                ["nome"] = nome,
                ["identificador"] = codigoLicenca.ToString().PadLeft(4, '0') + id_cta_digital.ToString().PadLeft(6, '0') + id.ToString().PadLeft(6, '0'),
                ["url_callback"] = _param.urlMiddleware?.ToString() + "/integracoes/cd?idLicense=" + codigoLicenca.ToString() + "&idContaDigital=" + id_cta_digital.ToString() + "&token=" + Cryptography.GenerateToken(codigoLicenca, id_cta_digital)
            };

            // The digital account credential is decrypted only for this call.
            res = obj.CriarContaRendimento(Decrypt(credencial_cta_digital), oFornecedor);

            if (res)
            {
                // The new credential and key are encrypted before saving, and the non-empty
                // credential takes the row out of the Pendentes_Criacao result.
                Grava_ContaRend(id, Encrypt(obj.novaContaRend.credencial), Encrypt(obj.novaContaRend.chave), string.Empty);
            }
            else
            {
                // Recording the message removes the row from the pending query, so it is not
                // retried automatically; the throw then stops Cria_Conta's loop.
                Grava_ContaRend(id, null, null, obj.MsgOcorrencia);
                throw new GoExceptionOperacional(obj.MsgOcorrencia);
            }

            oFornecedor = null;
        }
        catch (GoException gone)
        {
            throw new GoException(gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional(gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception(ne.Message);
        }
        finally
        {
            obj = null;
            oFornecedor = null;
        }

        return res;
    }

    /// <summary>
    /// The branch depends on whether credencial is non-empty: a credential writes credential, key
    /// and an empty message; null or empty writes only the message, with null becoming "".
    /// </summary>
    private void Grava_ContaRend(int id, string credencial, string chave, string msg_ocorrencia)
    {
        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbParameter[] dbParams;

        string proc = string.Empty;
        if (!string.IsNullOrEmpty(credencial))
        {
            proc = "Update Atbconta_Pjbank_Rendimento Set credencial = @p_Credencial, chave = @p_Chave, msg_ocorrencia = '', data_envio = getdate() Where id = @p_Id";

            dbParams = new DbParameter[3];
            dbParams[0] = objDAL.Cria_Parametro("@p_Id");
            dbParams[1] = objDAL.Cria_Parametro("@p_Credencial");
            dbParams[2] = objDAL.Cria_Parametro("@p_Chave");
            dbParams[0].Value = id;
            dbParams[1].Value = credencial;
            dbParams[2].Value = chave;
        }
        else
        {
            proc = "Update Atbconta_Pjbank_Rendimento Set msg_ocorrencia = @p_Msg_Ocorrencia, data_envio = getdate() Where id = @p_Id";

            dbParams = new DbParameter[2];
            dbParams[0] = objDAL.Cria_Parametro("@p_Id");
            dbParams[1] = objDAL.Cria_Parametro("@p_Msg_Ocorrencia");
            dbParams[0].Value = id;
            dbParams[1].Value = msg_ocorrencia ?? "";
        }

        DbCommand dbCmd = objDAL.Cria_Comando(proc);
        dbCmd.CommandType = CommandType.Text;
        dbCmd.Parameters.AddRange(dbParams);

        try
        {
            objDAL.ExecuteNonQuery(ref dbCmd);
            return;
        }
        catch (GoException gone)
        {
            throw new GoException("[Grava_ContaRend]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Grava_ContaRend]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Grava_ContaRend]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
        }
    }
    #endregion

    #region Aporte/Resgate

    /// <summary>
    /// One wrapper instance serves every row. Operacao "A" calls Aportar and any other value calls
    /// Resgatar.
    /// </summary>
    private void Aportes_Conta_Rend()
    {
        Conta_Rendimento_PJBank obj = null;
        object oValores;
        bool blnSucc = false;
        DataTable dtDAL = null;

        try
        {
            dtDAL = Pendentes_Aporte();
            if (dtDAL.Rows.Count == 0) return;

            obj = new Conta_Rendimento_PJBank(_param);

            foreach (DataRow row in dtDAL.Rows)
            {
                oValores = new JObject
                {
                    ["valor"] = row["valor"].ToString().Replace(",", "."),
                    ["email_solicitante"] = row["email_solicitante"].ToString(),
                };

                if (row["operacao"].ToString() == "A")
                {
                    blnSucc = obj.Aportar(Decrypt(row["credencial_cta_digital"].ToString()), Decrypt(row["credencial_cta_rend"].ToString()), oValores);
                }
                else
                {
                    blnSucc = obj.Resgatar(Decrypt(row["credencial_cta_digital"].ToString()), Decrypt(row["credencial_cta_rend"].ToString()), oValores);
                }

                // On success the returned operation id is saved; otherwise the provider message is
                // saved. Either non-empty value removes the row from Pendentes_Aporte. If
                // IdOperacao comes back empty, the message branch writes an empty message and the
                // row stays pending.
                if (blnSucc)
                {
                    Grava_Aportes_Conta_Rend(int.Parse(row["id"].ToString()), obj.retAporteResgate.IdOperacao, string.Empty);
                }
                else
                {
                    Grava_Aportes_Conta_Rend(int.Parse(row["id"].ToString()), null, obj.MsgOcorrencia);
                }

                oValores = null;
            }

            return;
        }
        catch (Exception ne)
        {
            var (descricao, local) = ExtrairInfoExcecao(ne, "[ContaRendimento.Aportes_Conta_Rend]");
            GravarLog(descricao, local);
            return;
        }
        finally
        {
            obj = null;
        }
    }

    private DataTable Pendentes_Aporte()
    {
        DataTable dtDAL = new DataTable();

        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        // Pending entries have no operation id and no message; the joins supply the encrypted
        // credentials of both the digital account and the yield account.
        string sql = "Select l.id, l.valor, l.operacao, l.email_solicitante, c.credencial_codif as credencial_cta_digital, r.credencial as credencial_cta_rend " +
                     "From Atbconta_Pjbank_Rend_Lctos as l " +
                     "Inner Join Atbconta_Pjbank_Rendimento as r on r.id = l.id_cta_rend " +
                     "Inner Join Atbconta_Pjbank as c on c.id = l.id_cta_digital " +
                     "Where l.id_operacao is null and isnull(l.msg_ocorrencia, '') = ''";

        DbCommand dbCmd = objDAL.Cria_Comando(sql);
        dbCmd.CommandType = CommandType.Text;

        try
        {
            objDAL.ExecuteQuery(ref dbCmd, ref dtDAL);

            return dtDAL;
        }
        catch (GoException gone)
        {
            throw new GoException("[Pendentes]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Pendentes]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Pendentes]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
        }
    }

    /// <summary>
    /// Same two-branch update as Grava_ContaRend: a non-empty id_operacao stores it and clears the
    /// message; otherwise only the message is stored, with null becoming "".
    /// </summary>
    private void Grava_Aportes_Conta_Rend(int id, string id_operacao, string msg_ocorrencia)
    {
        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbParameter[] dbParams;

        string proc = string.Empty;
        if (!string.IsNullOrEmpty(id_operacao))
        {
            proc = "Update Atbconta_Pjbank_Rend_Lctos Set id_operacao = @p_Id_Operacao, msg_ocorrencia = '', data_envio = getdate() Where id = @p_Id";

            dbParams = new DbParameter[2];
            dbParams[0] = objDAL.Cria_Parametro("@p_Id");
            dbParams[1] = objDAL.Cria_Parametro("@p_Id_Operacao");
            dbParams[0].Value = id;
            dbParams[1].Value = id_operacao;
        }
        else
        {
            proc = "Update Atbconta_Pjbank_Rend_Lctos Set msg_ocorrencia = @p_Msg_Ocorrencia, data_envio = getdate() Where id = @p_Id";

            dbParams = new DbParameter[2];
            dbParams[0] = objDAL.Cria_Parametro("@p_Id");
            dbParams[1] = objDAL.Cria_Parametro("@p_Msg_Ocorrencia");
            dbParams[0].Value = id;
            dbParams[1].Value = msg_ocorrencia ?? "";
        }

        DbCommand dbCmd = objDAL.Cria_Comando(proc);
        dbCmd.CommandType = CommandType.Text;
        dbCmd.Parameters.AddRange(dbParams);

        try
        {
            objDAL.ExecuteNonQuery(ref dbCmd);

            return;
        }
        catch (GoException gone)
        {
            throw new GoException("[Grava]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Grava]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Grava]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
        }
    }

    #endregion

    #region Comprovantes

    /// <summary>
    /// Pendentes_Documento returns two result sets: table 0 lists the receipts to download (id,
    /// url, nome_arquivo) and table 1 lists catalogue ids. Each downloaded receipt is inserted into
    /// every catalogue in table 1.
    /// </summary>
    private void Comprovantes_Conta_Rend()
    {
        Contas_Digitais_PJBank obj = null;
        DataSet dsComprovantes = null;
        Catalogo_Documentos oCatalogo = null;

        try
        {
            dsComprovantes = Pendentes_Documento();
            if (dsComprovantes.Tables.Count == 0 || dsComprovantes.Tables[0].Rows.Count == 0) return;

            obj = new Contas_Digitais_PJBank(_param);
            oCatalogo = new Catalogo_Documentos(_stringConexao, _usuario, 85);

            foreach (DataRow row in dsComprovantes.Tables[0].Rows)
            {
                // A failed download skips the row without marking it, so it is not marked as
                // catalogued.
                if (obj.Download_Documentos(row["url"].ToString()))
                {
                    // Normalises the extension to upper case with one leading dot: "recibo.pdf"
                    // gives ".PDF", and a name with no extension gives ".".
                    string strExtensao = "." + System.IO.Path.GetExtension(row["nome_arquivo"].ToString()).TrimStart('.').ToUpperInvariant();

                    foreach (DataRow rowCatalogo in dsComprovantes.Tables[1].Rows)
                    {
                        // Uses obj.Documento after a successful Download_Documentos call on the
                        // same wrapper.
                        oCatalogo.Inserir_Documento_Catalogo(Convert.ToDecimal(rowCatalogo["id_catalogo"]), row["nome_arquivo"].ToString(), obj.Documento, strExtensao, 1, null, false, null, null, null, null);
                    }
                    // The mark is written only after every catalogue insert for this receipt has
                    // run; an exception before it leaves the row unmarked and ends the loop.
                    Grava_Documento_Ok(int.Parse(row["id"].ToString()));
                }
            }
            return;
        }
        catch (Exception ne)
        {
            var (descricao, local) = ExtrairInfoExcecao(ne, "[ContaRendimento.Comprovantes_Conta_Rend]");
            GravarLog(descricao, local);
            return;
        }
        finally
        {
            obj = null;
            if (dsComprovantes != null) dsComprovantes.Dispose();
        }
    }

    /// <summary>
    /// Calls a stored procedure and returns every result set it produces; Comprovantes_Conta_Rend
    /// reads the first two.
    /// </summary>
    private DataSet Pendentes_Documento()
    {
        DataSet dsDAL = new DataSet();

        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand dbCmd = objDAL.Cria_Comando("GLBSP_PJBANK_CONTA_RENDIMENTO_VINCULA_DOCUMENTOS");
        dbCmd.CommandType = CommandType.StoredProcedure;

        try
        {

            objDAL.ExecuteQuery(ref dbCmd, ref dsDAL, "Table");

            return dsDAL;
        }
        catch (GoException gone)
        {
            throw new GoException("[Pendentes]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Pendentes]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Pendentes]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
            // Clearing the local does not affect the caller, because the return value was already
            // taken from it.
            dsDAL = null;
        }
    }

    private void Grava_Documento_Ok(int id)
    {
        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbParameter[] dbParams = new DbParameter[1];
        dbParams[0] = objDAL.Cria_Parametro("@p_Id");
        dbParams[0].Value = id;

        string proc = "Update Atbconta_Pjbank_Rend_Lctos_Doctos Set catalogado = 1 Where id = @p_Id";

        DbCommand dbCmd = objDAL.Cria_Comando(proc);
        dbCmd.CommandType = CommandType.Text;
        dbCmd.Parameters.AddRange(dbParams);

        try
        {
            objDAL.ExecuteNonQuery(ref dbCmd);

            return;
        }
        catch (GoException gone)
        {
            throw new GoException("[Grava]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Grava]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Grava]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
        }
    }

    #endregion

    #region Encerrar Conta

    /// <summary>
    /// The result of every row is written, whether it succeeded or failed. Success sets excluido so
    /// the row leaves the pending query. Failure stores the message with excluido false, and since
    /// that query does not filter on the message, the row is tried again on the next pass.
    /// </summary>
    private void Encerramento_Conta_Rend()
    {
        Conta_Rendimento_PJBank obj = null;
        bool break_successful = false;
        DataTable dtDAL = null;

        try
        {
            dtDAL = Pendentes_Encerramento();

            if (dtDAL.Rows.Count == 0) return;

            obj = new Conta_Rendimento_PJBank(_param);

            foreach (DataRow row in dtDAL.Rows)
            {
                break_successful = obj.EncerrarContaRendimento(Decrypt(row["credencial_cta_digital"].ToString()), Decrypt(row["credencial_cta_rend"].ToString()));
                // MsgOcorrencia is passed on every call, but Grava_Encerramento_Conta_Rend uses it
                // only when the closing failed.
                Grava_Encerramento_Conta_Rend(int.Parse(row["id"].ToString()), break_successful, obj.MsgOcorrencia);
            }

            return;
        }
        catch (Exception ne)
        {
            var (descricao, local) = ExtrairInfoExcecao(ne, "[ContaRendimento.Encerramento]");
            GravarLog(descricao, local);
            return;
        }
        finally
        {
            obj = null;
        }
    }

    private DataTable Pendentes_Encerramento()
    {
        DataTable dtDAL = new DataTable();

        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        // Only accounts marked for removal, not yet removed and holding a credential are selected,
        // so accounts that were never created are not closed.
        string sql = "Select r.id, r.credencial as credencial_cta_rend, c.credencial_codif as credencial_cta_digital From atbconta_pjbank_rendimento as r Inner Join atbconta_pjbank as c on c.id = r.id_cta_digital " +
                     "where ISNULL(r.solicitar_exclusao, 0) = 1 and ISNULL(r.excluido, 0) = 0 and ISNULL(r.credencial, '') <> ''";

        DbCommand dbCmd = objDAL.Cria_Comando(sql);
        dbCmd.CommandType = CommandType.Text;

        try
        {
            objDAL.ExecuteQuery(ref dbCmd, ref dtDAL);

            return dtDAL;
        }
        catch (GoException gone)
        {
            throw new GoException("[Pendentes]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Pendentes]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Pendentes]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
        }
    }

    private void Grava_Encerramento_Conta_Rend(int id, bool success, string msg_ocorrencia)
    {
        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbParameter[] dbParams = new DbParameter[3];
        dbParams[0] = objDAL.Cria_Parametro("@p_Id");
        dbParams[1] = objDAL.Cria_Parametro("@p_Excluido");
        dbParams[2] = objDAL.Cria_Parametro("@p_Msg_Ocorrencia");
        dbParams[0].Value = id;
        dbParams[1].Value = success;
        // Success stores a fixed confirmation text in msg_ocorrencia instead of the provider
        // message.
        dbParams[2].Value = success ? "Conta encerrada com sucesso" : msg_ocorrencia;

        string proc = "Update atbconta_pjbank_rendimento Set excluido = @p_Excluido, msg_ocorrencia = @p_Msg_Ocorrencia, data_envio = getdate() Where id = @p_Id";

        DbCommand dbCmd = objDAL.Cria_Comando(proc);
        dbCmd.CommandType = CommandType.Text;
        dbCmd.Parameters.AddRange(dbParams);

        try
        {
            objDAL.ExecuteNonQuery(ref dbCmd);

            return;
        }
        catch (GoException gone)
        {
            throw new GoException("[Grava]" + gone.Message);
        }
        catch (GoExceptionOperacional gOne)
        {
            throw new GoExceptionOperacional("[Grava]" + gOne.Message);
        }
        catch (Exception ne)
        {
            throw new Exception("[Grava]" + ne.Message);
        }
        finally
        {
            dbCmd.Dispose();
        }
    }

    /// <summary>
    /// Selects accounts flagged atualizar_saldo. A successful query stores the balance and period
    /// yield and clears the flag. A failed query writes nothing, so the flag stays set and the
    /// account is queried again next pass.
    /// </summary>
    private void Consulta_Saldo()
    {
        try
        {
            DataTable dt = Pendentes_Saldo();
            if (dt.Rows.Count == 0) return;

            Conta_Rendimento_PJBank objCta = new Conta_Rendimento_PJBank(_param);

            foreach (DataRow row in dt.Rows)
            {
                // Saldo and RendimentoNoPeriodo are read from dadosContaRendDetal on the same
                // wrapper only after ConsultarContaRendimento returns true.
                if (objCta.ConsultarContaRendimento(Decrypt(row["credencial_cta_digital"].ToString()), Decrypt(row["credencial_cta_rend"].ToString())))
                {
                    Grava_Saldo(int.Parse(row["id"].ToString()), objCta.dadosContaRendDetal.Saldo, objCta.dadosContaRendDetal.RendimentoNoPeriodo);
                }
            }
        }
        catch (Exception ne)
        {
            var (descricao, local) = ExtrairInfoExcecao(ne, "[ContaRendimento.Consulta_Saldo]");
            GravarLog(descricao, local);
        }
    }

    private void Grava_Saldo(int id_cta_rend, double saldo, double rendimentoNoPeriodo)
    {
        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        // Clearing atualizar_saldo in the same update as the figures is what removes the account
        // from Pendentes_Saldo.
        DbCommand dbCmd = objDAL.Cria_Comando("Update atbconta_pjbank_rendimento Set saldo = @p_Saldo, rend_periodo = @p_Rend_Periodo, atualizar_saldo = 0 Where id = @p_Id_Cta_Rend");

        DbParameter[] dbParams = new DbParameter[3];
        dbParams[0] = objDAL.Cria_Parametro("@p_Id_Cta_Rend");
        dbParams[1] = objDAL.Cria_Parametro("@p_Saldo");
        dbParams[2] = objDAL.Cria_Parametro("@p_Rend_Periodo");
        dbParams[0].Value = id_cta_rend;
        dbParams[1].Value = saldo;
        dbParams[2].Value = rendimentoNoPeriodo;

        dbCmd.CommandType = CommandType.Text;
        dbCmd.Parameters.AddRange(dbParams);

        try
        {
            objDAL.ExecuteNonQuery(ref dbCmd);
        }
        catch
        {
            // Rethrows with the original exception, so a failed write ends Consulta_Saldo's loop
            // and is logged without a bracketed tag.
            throw;
        }
        finally
        {
            dbCmd.Dispose();
        }
    }

    /// <summary>
    /// Has no try/catch, so a query error reaches Consulta_Saldo with its original message and no
    /// "[Pendentes]" tag.
    /// </summary>
    private DataTable Pendentes_Saldo()
    {
        DataTable dt = new DataTable();

        csDALTelmerix objDAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand dbCmd = objDAL.Cria_Comando("Select r.id, pj.credencial_codif as credencial_cta_digital,  r.credencial as credencial_cta_rend " +
                                              "From Atbconta_Pjbank_Rendimento as r (nolock) " +
                                              "Inner Join atbconta_pjbank as pj (nolock) on pj.id = r.id_cta_digital " +
                                              "Where isnull(r.atualizar_saldo,0) = 1");
        dbCmd.CommandType = CommandType.Text;

        objDAL.ExecuteQuery(ref dbCmd, ref dt);

        return dt;
    }

    #endregion

    #region Criptografia

    /// <summary>
    /// Values saved with Encrypt are read back with Decrypt using the same flag, so the two calls
    /// must stay paired for stored credentials to round-trip.
    /// </summary>
    private string Encrypt(string texto) => CryptorEngine.Encrypt(texto, true);

    private string Decrypt(string texto) => CryptorEngine.Decrypt(texto, true);

    #endregion
}
