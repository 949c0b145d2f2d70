/*
 * Runs a batch of bank-collection work against the PJBank service and the local database.
 * Processamento either takes a quick path that only registers boletos and fetches QR codes, or
 * runs the full sequence of steps, logging the start of each through GravarLog. The methods share
 * instance state. _param holds agency parameters that are loaded on first need. Credenciais_Lista
 * fills _oDtCredenciais. PesquisarBoletosRegistrar fills _oDs with the Remessas, ContaCorrente and
 * Recibos tables, and BoletosRegistrar sets _oCta to the current account row before Credencial and
 * RegistrarBoletosRemessa read it. Inner helpers rethrow with a bracketed tag in front of the
 * message, and the step methods catch, split the tag off with ExtrairInfoExcecao and log instead
 * of propagating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using GoPJBank;
using Newtonsoft.Json;
using SIGADMProcessos_SyvaVia;
using System.Linq;
using SyvaVia;

    public partial class PJBank_Cobranca : IDisposable
    {
        DateTime _dataBaixa;
        /// <summary>
        /// Dataset with the Remessas, ContaCorrente and Recibos tables; it is disposed at the end
        /// of every BoletosRegistrar() run, so each run must rebuild it through
        /// PesquisarBoletosRegistrar.
        /// </summary>
        DataSet _oDs;
        DataTable _oDt;
        /// <summary>
        /// Active rows of credenciais_pjbank; each method that uses it calls Credenciais_Lista
        /// first, so it is reloaded rather than kept across steps.
        /// </summary>
        DataTable _oDtCredenciais;
        /// <summary>
        /// Current account row; Credencial, Cria_Credencial, Grava_Credencial and
        /// RegistrarBoletosRemessa all read it, so BoletosRegistrar must assign it before calling
        /// them.
        /// </summary>
        DataRow _oCta;
        string _usuario;
        /// <summary>
        /// Failure code and message from a failed credential creation, kept so BoletosRegistrar can
        /// record them on every affected receipt.
        /// </summary>
        int _cod_ocorrencia;
        string _msg_ocorrencia;
        PJ_Param _param;
        string _stringConexao;
        int _codigoLicenca;
        int _codigoCliente;
        bool _tem_inadimp_zero;
        bool _tem_conciliacao;
        /// <summary>
        /// Replaced by a new list at the start of each RegistrarBoletosRemessa call, so after a run
        /// it holds only the boletos of the last account processed.
        /// </summary>
        List<PJ_Boleto_Ret> _boletosRegistrados;
        Log _log;
        /// <summary>
        /// Process id sent with every entry written through _log.GravaLog.
        /// </summary>
        private const int ID_PROCESSO = 1047;
        /// <summary>
        /// Set only by the public BoletosRegistrar overload; a non-null value changes registration:
        /// failures are not recorded per receipt and the QR-code lookup retries 30 times instead of
        /// once.
        /// </summary>
        int? _ID_lista;
        /// <summary>
        /// Second-copy settings, stored by the public BoletosRegistrar overload before the shared
        /// registration path runs; they stay on the instance for later calls.
        /// </summary>
        DateTime? _Vencto_2_Via;
        bool _Multa_2_Via;
        DateTime? _Data_Desconto_2_Via;
        DateTime? _Data_Limite_Multas_2_Via;
        DateTime? _Data_Limite_2_Via;

        PJBank _PJBank;
        Utils _oUtil;
        string _boletoIZLinhaDigitavel;

        /// <summary>
        /// Reads the connection string from BaseUtility but leaves _param, _PJBank and _log unset,
        /// so the processing methods that dereference _param or _PJBank cannot run on an instance
        /// built this way.
        /// </summary>
        public PJBank_Cobranca(string usuario)
        {
            _stringConexao = BaseUtility.Retorna_StringConexao();
            _usuario = usuario;
        }

        /// <summary>
        /// Builds the service wrapper and checks the license during construction; _log stays null,
        /// so every GravarLog call on this instance returns without writing.
        /// </summary>
        public PJBank_Cobranca(PJ_Param Param, string StringConexao, string usuario, int codigo_licenca)
        {
            _param = Param;
            _stringConexao = StringConexao;
            _usuario = usuario;
            _codigoLicenca = codigo_licenca;

            _PJBank = new PJBank(StringConexao, usuario);

            VerificaLicenca();
        }

        /// <summary>
        /// Same as the previous constructor, but with a log, so GravarLog actually writes entries.
        /// </summary>
        public PJBank_Cobranca(PJ_Param Param, string StringConexao, string usuario, int codigo_licenca, Log Log)
        {
            _param = Param;
            _stringConexao = StringConexao;
            _usuario = usuario;
            _codigoLicenca = codigo_licenca;
            _log = Log;

            _PJBank = new PJBank(StringConexao, usuario);

            VerificaLicenca();
        }

        public List<PJ_Boleto_Ret> BoletosRegistrados
        {
            get { return _boletosRegistrados; }
        }

        /// <summary>
        /// Método genérico para gravar log do processamento de Cobranças PJBank
        /// </summary>
        /// <param name="descricao">Descrição do log (limitada a 6000 caracteres)</param>
        /// <remarks>
        /// Exemplos de uso:
        /// - GravarLog("Atualização de tarifa concluída com sucesso");
        /// - GravarLog("Erro ao atualizar credenciais para o condomínio " + nomeCondominio);
        /// </remarks>
        private void GravarLog(string descricao)
        {
            try
            {
                GravarLog(descricao, string.Empty);
            }
            catch (Exception ex)
            {
                throw new Exception("[PJBank_Cobranca.GravarLog] " + ex.Message);
            }
        }

        /// <summary>
        /// Método genérico para gravar log do processamento de Cobranças PJBank
        /// </summary>
        /// <param name="descricao">Descrição do log (limitada a 6000 caracteres)</param>
        /// <param name="local">Local onde o log foi gerado (limitada a 200 caracteres)</param>
        /// <remarks>
        /// Exemplos de uso:
        /// - GravarLog("Atualização de tarifa concluída com sucesso", "TarifaBancaria()");
        /// - GravarLog("Erro ao atualizar credenciais para o condomínio " + nomeCondominio, "Atualiza_Credenciais()");
        /// 
        /// O método automaticamente concatena o prefixo "[GerenciadorProcessos] " na descrição antes de gravar e se encarrega de truncar os valores longos.
        /// </remarks>
        private void GravarLog(string descricao, string local)
        {
            try
            {
                if (_log == null || string.IsNullOrWhiteSpace(descricao))
                    return;

                string descricaoComPrefixo = "[GerenciadorProcessos] " + descricao;
                string descricaoTruncada = descricaoComPrefixo.Length > 6000
                    ? descricaoComPrefixo.Substring(0, 6000)
                    : descricaoComPrefixo;

                // A blank location is stored as empty text; otherwise it is cut to 200 characters.
                string localTruncado = string.IsNullOrWhiteSpace(local)
                    ? string.Empty
                    : (local.Length > 200 ? local.Substring(0, 200) : local);

                _log.GravaLog(ID_PROCESSO, descricaoTruncada, localTruncado);
            }
            catch (Exception ex)
            {
                throw new Exception("[PJBank_Cobranca.GravarLog] " + ex.Message);
            }
        }

        /// <summary>
        /// Extrai informações da mensagem e descrição de uma exceção
        /// </summary>
        /// <param name="ex">Exceção a ser processada</param>
        /// <param name="contexto">Contexto padrão caso não seja possível extrair informações específicas</param>
        /// <returns>Tupla com (message, description)</returns>
        private (string message, string description) ExtrairInfoExcecao(Exception ex, string contexto)
        {
            string message = ex.Message;
            string description = contexto;

            if (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1)
            {
                int indicePosicao = ex.Message.LastIndexOf("]") + 1;
                message = ex.Message.Substring(indicePosicao);
                description = contexto + " " + ex.Message.Substring(0, indicePosicao);
            }

            return (message, description);
        }

        /// <summary>
        /// Processamento de Cobranças Bancárias
        /// </summary>
        public void Processamento(bool ProcessoRapido)
        {
            try
            {
                // The quick path skips credential, fee, cancellation and settlement work, and
                // writes no start-of-step log lines.
                if (ProcessoRapido)
                {
                    BoletosRegistrar();
                    Consulta_Links_QRCode(false);
                }
                else
                {
                    GravarLog("Início do processamento de Cobranças Bancárias");

                    GravarLog("Início da atualização de webhook de credenciais");
                    Atualiza_Webhook_Credenciais_PJ();

                    // Atualiza_Credenciais fills the encrypted credential columns before
                    // TarifaBancaria reloads the list and decrypts credencial_codif, so rows
                    // created with plain credentials can be queried in the same run.
                    GravarLog("Início da atualização de credenciais");
                    Atualiza_Credenciais();
                    GravarLog("Início do processamento de tarifa bancária");
                    TarifaBancaria();
                    GravarLog("Início do cancelamento de boletos");
                    BoletosCancelar();
                    GravarLog("Início do registro de boletos");
                    BoletosRegistrar();
                    GravarLog("Início da consulta de links QR Code");
                    Consulta_Links_QRCode(false);
                    GravarLog("Início da consulta de links detalhes");
                    Consulta_Links_Detalhes();
                    GravarLog("Início da consulta de boletos IZ detalhes");
                    Consulta_Boletos_IZ_Detalhes();
                    Contingencia_Boletos_Pagos();
                    GravarLog("Início do processamento da baixa de boletos");
                    Processa_Baixa_Boletos();
                    GravarLog("Término do processamento de Cobranças Bancárias");
                }
            }
            catch (Exception ex)
            {
                var (message, description) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.Processamento]");
                GravarLog(message, description);
            }
        }

        /// <summary>
        /// For each stored credential with a non-zero CNPJ, asks the service for its current fees
        /// and copies them into the database through AtualizaTarifa; nothing is done for the
        /// default agency.
        /// </summary>
        void TarifaBancaria()
        {
            Credenciais_PJBank oCredPJBank = null;
            bool pendencia;

            try
            {
                // Agency parameters are loaded once and then flagged as loaded on _param, which is
                // passed by ref.
                if (!_param.param_agencia_carregado)
                    _PJBank.Param_Agencia_PJBank(ref _param);

                if (_param.agencia_padrao)
                    return;

                Credenciais_Lista();

                oCredPJBank = new Credenciais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

                // Rows with a null or zero CNPJ are skipped.
                foreach (DataRow oCred in _oDtCredenciais.Select("isnull(cnpj_titular,0) <> 0"))
                {
                    pendencia = false;

                    // Up to five queries per credential: an exception moves on to the next
                    // attempt, a false result also retries, and a true result stops the loop.
                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            pendencia = oCredPJBank.Consulta_Credencial(Decrypt(oCred["credencial_codif"].ToString()), Decrypt(oCred["chave_codif"].ToString()));
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                        if (pendencia)
                            break;
                    }

                    // If all five attempts fail or return false, the credential is skipped without
                    // a log entry.
                    if (pendencia)
                    {
                        decimal tarifa = 0;
                        decimal tarifa_pix = 0;

                        // A null fee from the service is stored as 0.
                        if (oCredPJBank.credencialCons.tarifa != null)
                            tarifa = (decimal)oCredPJBank.credencialCons.tarifa;

                        if (oCredPJBank.credencialCons.tarifa_pix != null)
                            tarifa_pix = (decimal)oCredPJBank.credencialCons.tarifa_pix;

                        // A non-numeric or null id, codigo_titular or conta_bancaria makes Parse
                        // throw, which the outer catch logs, and that also stops the loop for the
                        // remaining credentials.
                        AtualizaTarifa(int.Parse(oCred["id"].ToString()),
                            int.Parse(oCred["codigo_titular"].ToString()),
                            decimal.Parse(oCred["cnpj_titular"].ToString()), 
                            int.Parse(oCred["conta_bancaria"].ToString()),
                            tarifa, tarifa_pix);
                    }
                }
            }
            catch (Exception ex)
            {
                var (message, description) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.TarifaBancaria]");
                GravarLog(message, description);
            }
            finally
            {
                oCredPJBank = null;
            }
        }

        /// <summary>
        /// Runs three updates in one batch. The first covers the condo with this titular code and
        /// account whose pjbank_resp_bancaria is 0. The second covers every condo on this account
        /// whose collection account has the titular CNPJ and the flag set to 1. The third stores
        /// both fees on the credential row. The condo rows only receive the boleto fee, not the pix
        /// fee.
        /// </summary>
        void AtualizaTarifa(int id, int codigo_titular, decimal cnpj_titular, int conta_bancaria, decimal tarifa, decimal tarifa_pix)
        {
            DALTelmerix.csDALTelmerix oDALTelmerix = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

            string cmm_sql_string = string.Empty;

            cmm_sql_string = "Update cndcondo " +
                             "Set tarifa_recbto_digital = @p_Tarifa " +
                             "Where codigo = @p_Codigo_Titular " +
                             "and isnull(cod_conta_cob,0) = @p_Conta_Bancaria " +
                             "and isnull(pjbank_resp_bancaria,0) = 0 " +

                             "Update cndcondo " +
                             "set tarifa_recbto_digital = @p_Tarifa " +
                             "From cndcondo as o Inner Join atbconta as c on c.codigo = o.cod_conta_cob " +
                             "Where isnull(c.nro_inscricao,0) = @p_Cnpj_Titular " +
                             "and isnull(cod_conta_cob,0) = @p_Conta_Bancaria" +
                             "   and isnull(o.pjbank_resp_bancaria,0) = 1 " +

                             "Update credenciais_pjbank " +
                             "Set tarifa = @p_Tarifa, tarifa_pix = @p_Tarifa_Pix " +
                             "Where id = @p_Id";

            DbCommand cmmd = oDALTelmerix.Cria_Comando(cmm_sql_string);
            cmmd.CommandType = CommandType.Text;
            DbParameter[] parms = new DbParameter[6];

            parms[0] = oDALTelmerix.Cria_Parametro("@p_Codigo_Titular");
            parms[1] = oDALTelmerix.Cria_Parametro("@p_Cnpj_Titular");
            parms[2] = oDALTelmerix.Cria_Parametro("@p_Conta_Bancaria");
            parms[3] = oDALTelmerix.Cria_Parametro("@p_Tarifa");
            parms[4] = oDALTelmerix.Cria_Parametro("@p_Tarifa_Pix");
            parms[5] = oDALTelmerix.Cria_Parametro("@p_Id");
            
            parms[0].Value = codigo_titular;
            parms[1].Value = cnpj_titular;
            parms[2].Value = conta_bancaria;
            parms[3].Value = tarifa;
            parms[4].Value = tarifa_pix;
            parms[5].Value = id;

            cmmd.Parameters.AddRange(parms);

            // Each catch rethrows with an "[Atualiza]" tag and keeps the exception type, so
            // callers can still tell GoException and GoExceptionOperacional apart.
            try
            {
                oDALTelmerix.ExecuteNonQuery(ref cmmd);
            }
            catch (GoException ex)
            {
                throw new GoException("[Atualiza]" + ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional("[Atualiza]" + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("[Atualiza]" + ex.Message);
            }
            finally
            {
                cmmd.Dispose();
            }
        }

        /// <summary>
        /// Returns true when the current account already has an encrypted credential; a blank or
        /// whitespace value triggers creation, and its result is returned.
        /// </summary>
        bool Credencial()
        {
            try
            {
                if ((string.IsNullOrWhiteSpace(_oCta["credencial_codif"].ToString())))
                {
                    if (!Cria_Credencial())
                        return false;
                }

                return true;
            }
            catch (GoException ex)
            {
                throw new GoException("[Credencial]" + ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional("[Credencial]" + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("[Credencial]" + ex.Message);
            }
        }

        /// <summary>
        /// Builds a credential request from _oCta and _param and submits it to the service. On
        /// success it saves the credential, writes the encrypted values into the in-memory rows and
        /// links waiting receipts to the new id. On failure it keeps the service's code and message
        /// for BoletosRegistrar.
        /// </summary>
        bool Cria_Credencial()
        {
            Credenciais_PJBank oCredPJBank = null;
            PJ_Credencial oCred = null;

            try
            {
                if (!_param.param_agencia_carregado)
                    _PJBank.Param_Agencia_PJBank(ref _param);

                oCredPJBank = new Credenciais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

                oCred = new PJ_Credencial();

                oCred.nome_empresa = TrataString(_oCta["empresa"].ToString().Trim());
                oCred.conta_repasse = TrataString(_oCta["conta_corrente"].ToString().Trim());
                oCred.agencia_repasse = TrataString(_oCta["cod_agencia"].ToString());
                // The bank code is left-padded to three digits, so "1" becomes "001".
                oCred.banco_repasse = TrataString(_oCta["banco"].ToString().Trim().PadLeft(3, '0'));
                oCred.tipo_conta_repasse = _oCta["tipo_conta"].ToString().Trim();
                oCred.cnpj = _oCta["inscricao"].ToString().Trim();
                oCred.ddd = TrataString(_param.ddd.Trim());
                oCred.telefone = TrataString(_param.telefone.Trim());
                oCred.email = _param.email.Trim();
                oCred.endereco = TrataString(_oCta["endereco"].ToString().Trim());
                oCred.bairro = TrataString(_oCta["bairro"].ToString().Trim());
                oCred.cidade = TrataString(_oCta["cidade"].ToString().Trim());
                oCred.estado = TrataString(_oCta["estado"].ToString().Trim());
                oCred.cep = _oCta["cep"].ToString().Trim();

                oCred.agencia = _param.agencia_pjbank;

                // Identifier is the license code left-padded to 6 digits, for example 42 becomes
                // "talnevan-000042".
                oCred.identificador = "talnevan-" + _codigoLicenca.ToString().PadLeft(6, '0');

                // When codigo_titular is 0, the credential gets no external id and no webhook;
                // Grava_Credencial then stores 0 in link_webhook.
                if (int.Parse(_oCta["codigo_titular"].ToString()) != 0)
                {
                    oCred.identificador_externo = _oCta["codigo_titular"].ToString();
                    // The webhook URL carries the license, the condo code and a token that
                    // Cryptography.GenerateToken derives from those two values.
                    oCred.webhook = _param.urlMiddleware + "/integracoes/iz?idLicense=" + _param.codigoLicencaCondo + "&idCondominio=" + _oCta["codigo_titular"].ToString() + "&token=" + Cryptography.GenerateToken(_param.codigoLicencaCondo, int.Parse(_oCta["codigo_titular"].ToString()));
                }

                // dados_repasse must hold text bool.Parse accepts; a DBNull converts to empty text
                // and makes it throw.
                if (bool.Parse(_oCta["dados_repasse"].ToString()))
                {
                    oCred.nome_recebedor = TrataString(_oCta["nome_repasse"].ToString().Trim());
                    oCred.cnpj_recebedor = _oCta["inscricao_repasse"].ToString().Trim();
                }

                // Fees are set only outside the default agency and without repasse data. The
                // account's own fee wins over _param.tarifa_pjbank, the decimal comma becomes a
                // point ("2,50" becomes "2.50"), and the boleto and pix fees get the same value.
                if (!_param.agencia_padrao && !(bool.Parse(_oCta["dados_repasse"].ToString())))
                {
                    if (!string.IsNullOrWhiteSpace(_oCta["tarifa_boleto"].ToString()))
                        oCred.valor_taxa_boleto = oCred.valor_taxa_pix = _oCta["tarifa_boleto"].ToString().Trim().Replace(",", ".");
                    else if (_param.tarifa_pjbank != null)
                        oCred.valor_taxa_boleto = oCred.valor_taxa_pix = _param.tarifa_pjbank.ToString().Trim().Replace(",", ".");
                }

                bool retorno = oCredPJBank.Cria_Credencial(oCred);

                if (retorno)
                {
                    int id_credencial = 0;

                    // Grava_Credencial inserts the row and returns the new identity, or 0 when
                    // none comes back, in which case id_credencial is left unchanged below.
                    id_credencial = Grava_Credencial(oCredPJBank.novaCredencial, JsonConvert.SerializeObject(oCred));

                    _oCta["credencial_codif"] = Encrypt(oCredPJBank.novaCredencial.credencial);
                    _oCta["chave_codif"] = Encrypt(oCredPJBank.novaCredencial.chave);

                    if (id_credencial != 0)
                        _oCta["id_credencial"] = id_credencial;

                    // AcceptChanges marks the edited row as unchanged, so these in-memory updates
                    // are not treated as pending changes to the dataset.
                    _oCta.AcceptChanges();

                    // Copies the new credential to every account row with the same system, CNPJ
                    // and bank account, so later iterations of BoletosRegistrar find it in
                    // Credencial and do not create a second one.
                    foreach (DataRow row in _oDs.Tables["ContaCorrente"].Select("sistema = " + _oCta["sistema"].ToString() + " and inscricao = " + _oCta["inscricao"].ToString()
                                                                                    + " and conta_bancaria = " + _oCta["conta_bancaria"].ToString()))
                    {
                        row["credencial_codif"] = Encrypt(oCredPJBank.novaCredencial.credencial);
                        row["chave_codif"] = Encrypt(oCredPJBank.novaCredencial.chave);

                        if (id_credencial != 0)
                            row["id_credencial"] = id_credencial;

                        row.AcceptChanges();
                    }

                    // Links receipts that have no credential yet, on the same system and account,
                    // when the condo matches or, on system 90, when the CNPJ matches. For system
                    // 90 the literal comparison "90 = 90" is true, so the CNPJ match applies.
                    // Without this step, RegistrarBoletosRemessa's filter on id_credencial would
                    // not select them.
                    foreach (DataRow row in _oDs.Tables["Recibos"].Select("id_credencial is null and  sistema = " + _oCta["sistema"].ToString() + " and conta_bancaria = " + _oCta["conta_bancaria"].ToString() + " and ((" + _oCta["sistema"].ToString() + " = 90 and inscricao = " + _oCta["inscricao"].ToString() + ") or (condominio = " + _oCta["codigo_titular"].ToString() + "))"))
                    {
                        if (id_credencial != 0)
                            row["id_credencial"] = id_credencial;

                        row.AcceptChanges();
                    }
                }
                else
                {
                    // Kept in fields because BoletosRegistrar writes them onto every receipt of
                    // the account.
                    _cod_ocorrencia = oCredPJBank.CodOcorrencia;
                    _msg_ocorrencia = oCredPJBank.MsgOcorrencia;
                }

                return retorno;
            }
            catch (GoException ex)
            {
                throw new GoException("[Cria]" + ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional("[Cria]" + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("[Cria]" + ex.Message);
            }
            finally
            {
                oCredPJBank = null;
                oCred = null;
            }
        }

        /// <summary>
        /// Inserts the credential with each secret encrypted and returns SCOPE_IDENTITY through an
        /// output parameter. link_webhook is computed in SQL as 1 exactly when codigo_titular is
        /// non-zero, which matches the webhook rule in Cria_Credencial.
        /// </summary>
        int Grava_Credencial(PJ_Credencial_Ret oCred, string arq_json)
        {
            DALTelmerix.csDALTelmerix oDALTelmerix = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

            string cmm_sql_string = string.Empty;

            cmm_sql_string = "Insert Into credenciais_pjbank (sistema, codigo_titular, conta_bancaria, conta_virtual, credencial_codif, chave_codif, chave_webhook_codif, agencia_padrao, arq_json, cnpj_titular, link_webhook) " +
                             "Values (@p_sistema, @p_codigo_titular, @p_conta_bancaria, @p_conta_virtual, @p_credencial_codif, @p_chave_codif, @p_chave_webhook_codif, @p_agencia_padrao, @p_arq_json, @p_cnpj_titular, Case When ( @p_codigo_titular <> 0 ) Then 1 Else 0 End ) " +
                             "Set @p_ID_Inserido = Scope_Identity()";

            DbCommand cmmd = oDALTelmerix.Cria_Comando(cmm_sql_string);
            cmmd.CommandType = CommandType.Text;
            DbParameter[] parms = new DbParameter[11];

            parms[0] = oDALTelmerix.Cria_Parametro("@p_sistema");
            parms[1] = oDALTelmerix.Cria_Parametro("@p_codigo_titular");
            parms[2] = oDALTelmerix.Cria_Parametro("@p_conta_bancaria");
            parms[3] = oDALTelmerix.Cria_Parametro("@p_credencial_codif");
            parms[4] = oDALTelmerix.Cria_Parametro("@p_chave_codif");
            parms[5] = oDALTelmerix.Cria_Parametro("@p_chave_webhook_codif");
            parms[6] = oDALTelmerix.Cria_Parametro("@p_conta_virtual");
            parms[7] = oDALTelmerix.Cria_Parametro("@p_agencia_padrao");
            parms[8] = oDALTelmerix.Cria_Parametro("@p_arq_json");

            //Output
            parms[9] = oDALTelmerix.Cria_Parametro("@p_ID_Inserido");
            parms[10] = oDALTelmerix.Cria_Parametro("@p_cnpj_titular");
            // The loop starts at 1, so only @p_sistema is left non-nullable.
            for (int i = 1; i < parms.Length; i++)
            {
                parms[i].IsNullable = true;
            }

            // These casts unbox directly, so they throw unless the columns hold int values.
            parms[0].Value = (int)_oCta["sistema"];
            parms[1].Value = (int)_oCta["codigo_titular"];
            parms[2].Value = (int)_oCta["conta_bancaria"];
            parms[3].Value = Encrypt(oCred.credencial);
            parms[4].Value = Encrypt(oCred.chave);
            parms[5].Value = Encrypt(oCred.chave_webhook);
            parms[6].Value = oCred.conta_virtual;
            parms[7].Value = _param.agencia_padrao;
            parms[8].Value = arq_json;

            parms[9].Direction = ParameterDirection.Output;
            parms[9].DbType = DbType.Int32;

            parms[10].Value = _oCta["inscricao"];
            
            cmmd.Parameters.AddRange(parms);

            try
            {
                oDALTelmerix.ExecuteNonQuery(ref cmmd);

                // A DBNull identity is returned as 0.
                return parms[9].Value != DBNull.Value ? int.Parse(parms[9].Value.ToString()) : 0;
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
                cmmd.Dispose();
            }
        }

        /// <summary>
        /// Loads active credentials (a null inativa counts as active) with NOLOCK reads. The tarifa
        /// column comes from the condo only when the credential has a titular code and the join
        /// matched on system 85; otherwise it is 0.
        /// </summary>
        void Credenciais_Lista()
        {
            DALTelmerix.csDALTelmerix oDALTelmerix = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

            string cmd_sql_string = "Select pj.*, Case When ( isnull(pj.codigo_titular, 0) <> 0 ) Then isnull(co.tarifa_recbto_digital,0) Else 0 End as tarifa " +
                                "From credenciais_pjbank as pj (nolock) " +
                                "     Left Join cndcondo as co (nolock) on pj.sistema = 85 and co.codigo = pj.codigo_titular " +
                                "Where isnull(pj.inativa,0) = 0 ";

            DbCommand cmmd = oDALTelmerix.Cria_Comando(cmd_sql_string);
            cmmd.CommandType = CommandType.Text;

            try
            {
                oDALTelmerix.ExecuteQuery(ref cmmd, ref _oDtCredenciais);
            }
            catch (GoException ex)
            {
                throw new GoException("[Credenciais_Lista]" + ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional("[Credenciais_Lista]" + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("[Credenciais_Lista]" + ex.Message);
            }
            finally
            {
                cmmd.Dispose();
            }
        }

        /// <summary>
        /// Finds stored credentials whose encrypted column is empty and fills credencial_codif,
        /// chave_codif and chave_webhook_codif by encrypting the plain credencial, chave and
        /// chave_webhook columns, one UPDATE per row.
        /// </summary>
        void Atualiza_Credenciais()
        {
            try
            {
                Credenciais_Lista();

                // Returns early when every row already has an encrypted credential.
                if (_oDtCredenciais.Select("isnull(credencial_codif,'') = ''").Length == 0)
                    return;

                foreach (DataRow oCred in _oDtCredenciais.Select("isnull(credencial_codif,'') = ''"))
                {
                    DALTelmerix.csDALTelmerix oDALTelmerix = new DALTelmerix.csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

                    string cmd_sql_string = "Update credenciais_pjbank " +
                                        "Set credencial_codif = @p_credencial_codif, chave_codif = @p_chave_codif, chave_webhook_codif = @p_chave_webhook_codif " +
                                        "Where id = @p_Id";

                    DbCommand cmmd = oDALTelmerix.Cria_Comando(cmd_sql_string);
                    cmmd.CommandType = CommandType.Text;
                    DbParameter[] parms = new DbParameter[4];

                    parms[0] = oDALTelmerix.Cria_Parametro("@p_Id");
                    parms[1] = oDALTelmerix.Cria_Parametro("@p_credencial_codif");
                    parms[2] = oDALTelmerix.Cria_Parametro("@p_chave_codif");
                    parms[3] = oDALTelmerix.Cria_Parametro("@p_chave_webhook_codif");

                    for (int i = 0; i < parms.Length; i++)
                    {
                        parms[i].IsNullable = true;
                    }

                    parms[0].Value = oCred["id"].ToString();
                    parms[1].Value = Encrypt(oCred["credencial"].ToString());
                    parms[2].Value = Encrypt(oCred["chave"].ToString());
                    parms[3].Value = Encrypt(oCred["chave_webhook"].ToString());

                    cmmd.Parameters.AddRange(parms);

                    try
                    {
                        oDALTelmerix.ExecuteNonQuery(ref cmmd);
                    }
                    catch (Exception ex)
                    {
                        // A failing row ends the loop; the outer catch logs it, rows already
                        // updated stay updated, and later rows wait for the next run.
                        throw new Exception(ex.Message);
                    }
                    finally
                    {
                        cmmd.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                var (message, description) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.Atualiza_Credenciais]");
                GravarLog(message, description);
            }
        }

        /// <summary>
        /// Stores the list-driven options on the instance, then runs the shared registration path.
        /// The values stay set for any later call on the same object.
        /// </summary>
        public void BoletosRegistrar(int? ID_lista, DateTime? Vencto_2_Via, bool Multa_2_Via, DateTime? Data_Desconto_2_Via, DateTime? Data_Limite_Multas_2_Via, DateTime? Data_Limite_2_Via)
        {
            try
            {
                _ID_lista = ID_lista;
                _Vencto_2_Via = Vencto_2_Via;
                _Multa_2_Via = Multa_2_Via;
                _Data_Desconto_2_Via = Data_Desconto_2_Via;
                _Data_Limite_Multas_2_Via = Data_Limite_Multas_2_Via;
                _Data_Limite_2_Via = Data_Limite_2_Via;

                BoletosRegistrar();
            }
            catch (GoException ex)
            {
                throw new GoException("[BoletosRegistrar]" + ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional("[BoletosRegistrar]" + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("[BoletosRegistrar]" + ex.Message);
            }
        }

        /// <summary>
        /// Loads the pending data, then for each remessa visits its account rows, makes each one
        /// current in _oCta, makes sure it has a credential and registers its receipts.
        /// </summary>
        void BoletosRegistrar()
        {
            try
            {
                PesquisarBoletosRegistrar();

                // With no account rows it returns at once, but the finally block still disposes
                // _oDs.
                if (_oDs.Tables["contaCorrente"].Rows.Count == 0)
                    return;

                foreach (DataRow rw_rem in _oDs.Tables["Remessas"].Rows)
                {
                    foreach (DataRow rw_cc in _oDs.Tables["ContaCorrente"].Select("idRemessa = " + rw_rem["idRemessa"].ToString()))
                    {
                        _oCta = rw_cc;

                        // If the credential cannot be obtained, every receipt of the remessa for
                        // this account gets the error recorded and the partner is told "uninvoiced". In the
                        // list-driven flow (non-zero id) this is skipped.
                        if (!Credencial())
                        {
                            // This path checks for a non-zero id, while RegistrarBoletosRemessa
                            // only checks for a non-null one.
                            if (_ID_lista != null && _ID_lista != 0)
                                continue;

                            int iRecibo = 0;
                            int idRemessa = 0;

                            foreach (DataRow rw_recib in _oDs.Tables["Recibos"].Select("idRemessa = " + rw_rem["idRemessa"].ToString()
                                                                                        + " and conta_bancaria = " + _oCta["conta_bancaria"].ToString()
                                                                                        + " and condominio = " + _oCta["codigo_titular"].ToString()))
                            {
                                iRecibo = System.Convert.ToInt32(rw_recib["recibo"]);
                                idRemessa = System.Convert.ToInt32(rw_recib["idRemessa"]);

                                // This GravarBoleto overload records the failure code and message
                                // against the receipt rather than a boleto.
                                GravarBoleto(iRecibo, idRemessa, _cod_ocorrencia, _msg_ocorrencia);

                                // The partner is notified only when the receipt carries a
                                // reservation id.
                                if (rw_recib["id_reserva_jaldatix"].ToString() != "")
                                    EnviaJaldatixErro(rw_recib["id_reserva_jaldatix"].ToString(), "uninvoiced", _msg_ocorrencia);
                            }

                            continue;
                        }

                        RegistrarBoletosRemessa();
                    }
                }
            }
            catch (Exception ex)
            {
                var (message, description) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.BoletosRegistrar]");
                GravarLog(message, description);
            }
            finally
            {
                _oDs.Dispose();
            }
        }

        /// <summary>
        /// For each receipt of the current account, remessa, credential and condo: builds the
        /// boleto, asks the service to generate it, looks up its QR code and records the result.
        /// Exempt receipts are cancelled right after registration. When generation fails, the error
        /// is recorded and the partner is told.
        /// </summary>
        void RegistrarBoletosRemessa()
        {
            Boletos_PJBank oBoletoPJBank = null;
            PJ_Boleto oBoleto = null;

            _boletosRegistrados = new List<PJ_Boleto_Ret>();

            string boleto_gerado_json = null;
            int iRecibo, idRemessa;
            bool retorno = false;
            bool protesto;
            decimal? tarifa = null;
            string id_reserva_jaldatix = null;


            foreach (DataRow rw_recib in _oDs.Tables["Recibos"].Select("idRemessa = " + _oCta["idRemessa"].ToString()
                                                                        + " and conta_bancaria = " + _oCta["conta_bancaria"].ToString()
                                                                        + " and id_credencial = " + _oCta["id_credencial"].ToString()
                                                                        + " and condominio = " + _oCta["codigo_titular"].ToString()))
            {
                // A new service wrapper is made for each receipt, so its CodOcorrencia and result
                // fields start over per receipt.
                oBoletoPJBank = new Boletos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
                oBoleto = new PJ_Boleto();

                boleto_gerado_json = null;
                retorno = false;

                // pedido_numero starts at 1 and the loop runs while it is below 5, so Gera_Boleto
                // is called at most four times: with 1, 2, 3 and 4.
                int pedido_numero = 1;
                iRecibo = System.Convert.ToInt32(rw_recib["recibo"]);
                idRemessa = System.Convert.ToInt32(rw_recib["idRemessa"]);
                protesto = (bool)rw_recib["protesto"];
                id_reserva_jaldatix = rw_recib["id_reserva_jaldatix"].ToString();

                // A DBNull account fee leaves tarifa null; because _oCta is the same for every
                // receipt in this call, the value is the same for all of them.
                if (!System.Convert.IsDBNull(_oCta["tarifa_boleto"]))
                    tarifa = System.Convert.ToDecimal(_oCta["tarifa_boleto"]);

                Dados_Boleto(rw_recib, ref oBoleto, _oCta);

                // Retries continue only while the occurrence code is 0 or 900; any other code
                // stops after the first failure.
                while (!retorno && pedido_numero < 5 &&
                    (oBoletoPJBank.CodOcorrencia == 0 || oBoletoPJBank.CodOcorrencia == 900))
                {
                    retorno = oBoletoPJBank.Gera_Boleto(oBoleto, Decrypt(_oCta["credencial_codif"].ToString()));
                    pedido_numero++;
                }

                if (retorno)
                {
                    boleto_gerado_json = JsonConvert.SerializeObject(oBoleto);

                    string status = string.Empty;
                    string txid = string.Empty;
                    string str_data_emissao = string.Empty;

                    decimal cnpj_banco = 18191228000171;
                    string cedente = "PJBank Pagamentos S.A.";
                    int banco_autenticacao = 0;

                    // Info_Banco fills status, txid and the emission date by ref, based on the
                    // bank number, carteira and protest flag.
                    Info_Banco(oBoletoPJBank.novoBoleto.banco_numero.Value, oBoletoPJBank.novoBoleto.carteira, protesto, ref status, ref txid, ref str_data_emissao);

                    // Alguns casos após a criação do boleto os campos de nosso número e o código de barras ainda são 'null' por conta de que o retorno de Consulta possui valor mas não pode gravar
                    // no banco em cima do retorno da Geração, por isso precisamos de uma segunda Consulta forçada, tentando estabiliar o retorno
                    int qtdTentativas = 0;
                    // The QR-code lookup is tried up to 30 times in the list-driven flow and once
                    // otherwise. It counts as found only with a non-blank qrcode, and errors are
                    // swallowed so the boleto is still recorded. The partner gets "invoiced" only
                    // when the QR code is found and the reservation id is neither empty nor "0".
                    while (qtdTentativas < (_ID_lista != null ? 30 : 1))
                    {
                        try
                        {
                            retorno = oBoletoPJBank.Consulta_Detalhes_Boleto((int)oBoletoPJBank.novoBoleto.id_unico, Decrypt(_oCta["credencial_codif"].ToString()), Decrypt(_oCta["chave_codif"].ToString()));
                            if (retorno && oBoletoPJBank.boletoDetalhes != null && !string.IsNullOrWhiteSpace(oBoletoPJBank.boletoDetalhes.qrcode))
                            {
                                oBoletoPJBank.novoBoleto.qrcode = oBoletoPJBank.boletoDetalhes.qrcode;

                                if (id_reserva_jaldatix != "" && id_reserva_jaldatix != "0")
                                    EnviaJaldatix(iRecibo, "invoiced", id_reserva_jaldatix);

                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // Segue a execução, mesmo que tenha uma falha durante a tentativa de necessidade não obrigatória de recuperar o qrCode
                        }

                        qtdTentativas++;
                    }

                    int id;
                    DateTime? vencimentoBoleto = null;

                    // Tenta parsear a data para criar o registro nas tabelas, a fins de auditoria, mesmo que ela fique nula
                    if (DateTime.TryParseExact(oBoleto.vencimento, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dtVencimento))
                        vencimentoBoleto = dtVencimento;

                    // A due date returned by the service takes precedence over the parsed one.
                    vencimentoBoleto = oBoletoPJBank.novoBoleto.vencimento != null ? (DateTime?)oBoletoPJBank.novoBoleto.vencimento : vencimentoBoleto;

                    // Records the generated boleto with all service fields, the request JSON and
                    // the credential id; the returned id links the send log below.
                    id = GravarBoleto(oBoletoPJBank.novoBoleto.id_unico, iRecibo, idRemessa, oBoletoPJBank.novoBoleto.nossonumero,
                        oBoletoPJBank.novoBoleto.banco_numero, status, oBoletoPJBank.novoBoleto.token_facilitador, oBoletoPJBank.novoBoleto.linkBoleto,
                        oBoletoPJBank.novoBoleto.linkGrupo, oBoletoPJBank.novoBoleto.linhaDigitavel, oBoletoPJBank.novoBoleto.pedido_numero,
                        oBoletoPJBank.novoBoleto.nossonumero_formatado, oBoletoPJBank.novoBoleto.conta_beneficiario, oBoletoPJBank.novoBoleto.agencia_beneficiario,
                        oBoletoPJBank.novoBoleto.cod_cedente, str_data_emissao, oBoletoPJBank.novoBoleto.carteira, oBoletoPJBank.novoBoleto.cod_empresa,
                        oBoletoPJBank.novoBoleto.codigo_de_barras, txid, cedente, cnpj_banco, banco_autenticacao, "", boleto_gerado_json, oBoletoPJBank.novoBoleto.qrcode, int.Parse(_oCta["id_credencial"].ToString()),tarifa, vencimentoBoleto);

                    _boletosRegistrados.Add(oBoletoPJBank.novoBoleto);

                    // Exempt receipts are cancelled right after registration, with the same limit
                    // of four attempts and the same occurrence-code rule as generation.
                    if (rw_recib["isento"].ToString() == "1")
                    {
                        pedido_numero = 1;
                        bool ret_cancelar = false;

                        while (!ret_cancelar && pedido_numero < 5 && (oBoletoPJBank.CodOcorrencia == 0 || oBoletoPJBank.CodOcorrencia == 900))
                        {
                            ret_cancelar = oBoletoPJBank.Cancela_Boleto(iRecibo, Decrypt(_oCta["credencial_codif"].ToString()), Decrypt(_oCta["chave_codif"].ToString()));
                            pedido_numero++;
                        }
                    }

                    // Logs the request JSON against the stored boleto id and the receipt.
                    GravarLogEnvio(id, iRecibo, 0, JsonConvert.SerializeObject(oBoleto));
                }
                else
                {
                    // In the list-driven flow, a failed generation is neither recorded nor
                    // reported to the partner.
                    if (_ID_lista != null)
                        continue;

                    GravarBoleto(iRecibo, idRemessa, oBoletoPJBank.CodOcorrencia, oBoletoPJBank.MsgOcorrencia);

                    // Unlike the credential-failure path in BoletosRegistrar, this call is made
                    // without first checking whether id_reserva_jaldatix is empty.
                    EnviaJaldatixErro(id_reserva_jaldatix, "uninvoiced", oBoletoPJBank.MsgOcorrencia);
                }

                oBoleto = null;
                oBoletoPJBank = null;
            }
        }
    }
