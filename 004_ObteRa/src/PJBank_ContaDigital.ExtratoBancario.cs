/*
 * Pulls account movements from the bank API for every registered digital account and yield
 * account, saves the digital-account balance, hands each accepted movement to
 * Processa_Webhook_Conta, and flags stored statement rows for the same dates that the API no
 * longer returns. Contingencia_Extrato_Bancario drives the run: it reads the account list from
 * Contas_Digitais_Extrato_Lista, queries a window ending today, then stores today as the last
 * query date so a second run on the same day returns early. Atualiza_Link_Webhook separately
 * registers a callback URL for each account whose link is not yet confirmed, and flags the account
 * once the API accepts it. All database work goes through csDALTelmerix commands with named
 * parameters on the connection string held by the class.
 */
using DALTelmerix;
using GoPJBank;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;

public partial class PJBank_ContaDigital : IDisposable
{
    #region [ metodos privados ]

    /// <summary>
    /// Any exception stops the run: it is logged, the remaining accounts are skipped and the last
    /// query date is not written, so the next call retries the whole window.
    /// </summary>
    private void Contingencia_Extrato_Bancario()
    {
        Contas_Digitais_PJBank param = null;
        DataTable tbClientes = null;

        try
        {
            //Obter a lista de credenciais
            tbClientes = Contas_Digitais_Extrato_Lista();
            // An empty account list returns before the API client is created or anything is
            // logged.
            if (tbClientes.Rows.Count == 0) { return; }

            //inicializa a classe se tiver algum cliente cadastrado
            param = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            // Today's date at midnight is both the end of the query window and the value compared
            // with the stored last query date, so a run already recorded for today returns here
            // without logging.
            DateTime _dt_ult = DateTime.Now.Date;
            if (_param.dt_ult_consulta_extrato.HasValue)
            {
                if (_param.dt_ult_consulta_extrato.Value == _dt_ult) { return; }
            }
            GravarLog("Início da contingência de extrato bancário");

            #region [ calcular data inicial ]
            //Consulta o extrato no máximo para 30 dias
            DateTime _data_inicial = (_param.dt_ult_consulta_extrato ?? _dt_ult).AddDays(-30);

            #endregion

            // The window starts 30 days before the last query date, or before today if none is
            // stored; a last query five days ago gives a window from 35 days ago to today, so runs
            // overlap and movements come back again. Credential and key are decrypted from each
            // row before the call, and a false return skips the account silently.
            foreach (var _customer in tbClientes.Rows.Cast<DataRow>())
            {
                //monta parametro
                if (param.Extrato_ContaDigital(Decrypt(_customer["credencial"].ToString()),
                                                Decrypt(_customer["chave"].ToString()),
                                                _data_inicial,
                                                _dt_ult) == true)
                {
                    if (param.MovimentacaoPeriodo != null)
                    {
                        // Only digital-account rows carry the flag set; yield rows come from the
                        // second half of the list query with the flag cast to 0, so their balance
                        // is never written.
                        if (Convert.ToBoolean(_customer["is_cta_digital"]))
                        {
                            decimal _saldo;
                            // An unparseable balance leaves the stored value unchanged instead of
                            // failing the run.
                            if (decimal.TryParse(param.MovimentacaoPeriodo.saldo, NumberStyles.Any, CultureInfo.InvariantCulture, out _saldo))
                            {
                                Grava_Saldo_CtaDigital(int.Parse(_customer["id_cta_digital"].ToString()), _saldo);
                            }
                        }

                        if (param.MovimentacaoPeriodo.extrato.Count() > 0)
                        {
                            // Collects, per payment date, the operation ids accepted in this pass;
                            // the stored rows for those same dates are later compared against it.
                            Dictionary<DateTime, HashSet<decimal>> _extrato_presente = new Dictionary<DateTime, HashSet<decimal>>();
                            //Percorre agora todas as mverimentações e faz o processamento
                            foreach (var mov in param.MovimentacaoPeriodo.extrato.OrderBy(p => p.data_pagamento))
                            {
                                // Each field starts at zero, null or empty so a value missing from
                                // the API still reaches Processa_Webhook_Conta with a defined
                                // value.
                                decimal _id = 0;
                                DateTime? _dt_pagto = null;
                                DateTime? _dt_liquid = null;
                                string _historico = string.Empty;
                                string _cod_consumidor = string.Empty;
                                string _tipo_trans = string.Empty;
                                decimal _origemEstorno = 0;
                                decimal? _cnpjFavorecido = null;
                                bool _tarifa = false;
                                bool _itemRepasse = false;
                                string _nomeFavorecido = string.Empty;
                                string _naturezaTrans = string.Empty;

                                // The type comparisons below are exact and case-sensitive:
                                // deposits must match "deposito" and reversals "ESTORNO".
                                if (!string.IsNullOrWhiteSpace(mov.tipo_transacao))
                                {
                                    _tipo_trans = mov.tipo_transacao;
                                }
                                else
                                    _tipo_trans = string.Empty;

                                //Se Conta Digital sempre adiciona os lançamentos, mesmo que seja tipo transação <> depósito. 
                                //Caso Rendimento adiciona somente deposito
                                if (Convert.ToBoolean(_customer["is_cta_digital"]) || _tipo_trans == "deposito")
                                {
                                    // Reaching here means a digital account, or a yield account
                                    // with a deposit; other yield movements are skipped entirely,
                                    // including from the exclusion check.
                                    if (!string.IsNullOrWhiteSpace(mov.id_operacao))
                                    {
                                        // A non-numeric id throws, which ends the whole run
                                        // through the outer catch.
                                        _id = decimal.Parse(mov.id_operacao);
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.data_pagamento))
                                    {
                                        //Formato MM/DD/YYYY ex: 06/19/2023
                                        _dt_pagto = new DateTime(int.Parse(mov.data_pagamento.Substring(6, 4)), int.Parse(mov.data_pagamento.Substring(0, 2)), int.Parse(mov.data_pagamento.Substring(3, 2)));
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.data_liquidacao))
                                    {
                                        // Same character positions as the payment date.
                                        _dt_liquid = new DateTime(int.Parse(mov.data_liquidacao.Substring(6, 4)), int.Parse(mov.data_liquidacao.Substring(0, 2)), int.Parse(mov.data_liquidacao.Substring(3, 2)));
                                    }

                                    decimal? _valor = null;
                                    if (!string.IsNullOrWhiteSpace(mov.valor))
                                    {
                                        // The value is parsed with the invariant culture, so
                                        // "12.50" is read as 12.5, as the balance above is.
                                        _valor = decimal.Parse(mov.valor, NumberStyles.Any, CultureInfo.InvariantCulture);
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.historico))
                                    {
                                        _historico = mov.historico;
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.codigo_consumidor))
                                    {
                                        _cod_consumidor = mov.codigo_consumidor;
                                    }

                                    // Only reversal rows read an origin id; every other movement
                                    // passes 0.
                                    if (_tipo_trans == "ESTORNO")
                                    {
                                        if (mov.origem_estorno != null)
                                        {
                                            if (!string.IsNullOrWhiteSpace(mov.origem_estorno.id_operacao))
                                            {
                                                _origemEstorno = decimal.Parse(mov.origem_estorno.id_operacao);
                                            }
                                        }
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.cnpj_favorecido))
                                    {
                                        // A value containing a slash or dash throws, and leading
                                        // zeros are lost once stored as a number.
                                        _cnpjFavorecido = decimal.Parse(mov.cnpj_favorecido);
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.nome_favorecido))
                                    {
                                        _nomeFavorecido = mov.nome_favorecido;
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.tarifa))
                                    {
                                        // Both flags are true only for the exact text "1"; any
                                        // other value, or a blank, leaves them false.
                                        _tarifa = mov.tarifa == "1";
                                    }

                                    if (!string.IsNullOrWhiteSpace(mov.item_repasse))
                                    {
                                        _itemRepasse = mov.item_repasse == "1";
                                    }
                                    if (!string.IsNullOrWhiteSpace(mov.natureza_transacao))
                                    {
                                        _naturezaTrans = mov.natureza_transacao;
                                    }

                                    // Movements with no id, no payment date, or the
                                    // payment-provision history (compared upper-cased) are neither
                                    // recorded in the set nor processed, so stored rows with those
                                    // ids on the same date can be flagged as excluded.
                                    if (_id != decimal.Zero && _dt_pagto.HasValue && _historico.ToUpper() != "PROVISÃO PARA PAGAMENTO")
                                    {
                                        // The time part is dropped so every movement of one day
                                        // shares a key.
                                        var _p_data = _dt_pagto.Value.Date;
                                        if (!_extrato_presente.TryGetValue(_p_data, out var _lista))
                                        {
                                            _lista = new HashSet<decimal>();
                                            _extrato_presente[_p_data] = _lista;
                                        }
                                        _lista.Add(_id);

                                        // The credential passed here is the column text as read,
                                        // not decrypted as in the API call.
                                        Processa_Webhook_Conta(int.Parse(_customer["id_cta_digital"].ToString()), _customer["credencial"].ToString(), _id, _origemEstorno, null, _tipo_trans, _valor, _dt_pagto, _dt_liquid, _historico, null, null, _tarifa, _itemRepasse, _cnpjFavorecido, _nomeFavorecido, _naturezaTrans, _cod_consumidor);
                                    }
                                }
                            }
                            //Valida se há registros que precisam ser excluídos. Somente na tabela cbextrat
                            if (_extrato_presente.Count > 0)
                            {
                                // Only dates with at least one accepted movement are checked; a
                                // date in the window with none keeps its stored rows as they are.
                                var conta_bancaria = Convert.ToInt32(_customer["conta_bancaria"]);
                                foreach (var d in _extrato_presente)
                                {
                                    Excluir_Extratos_Divergentes(conta_bancaria, d.Key, d.Value);
                                }
                            }
                        }

                    }
                }

            }

            ParamSistema _ps = new ParamSistema(this._stringConexao);
            // Written as dd/MM/yyyy, and reached only when every account finished without an
            // exception.
            _ps.GravaParametros("U", 0, "[PJB]PJBank_dt_ult_consulta_extrato", DateTime.Now.ToString("dd/MM/yyyy"), null, 50);
            GravarLog("Fim da contingência de extrato bancário");
        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown, so the caller sees a normal return.
            var _parametros = ExtrairInfoExcecao(ex, "[PJBank_ContaDigital.Contingencia_Extrato_Bancario]");
            string _metodo = _parametros.Item1;
            string _parametrosMetodo = _parametros.Item2;
            GravarLog(_metodo, _parametrosMetodo);
        }
        finally
        {
            param = null;
            if (tbClientes != null)
            {
                tbClientes.Dispose();
            }
        }
    }

    /// <summary>
    /// Writes the API-reported balance to the account row with this id; an unknown id updates
    /// nothing.
    /// </summary>
    private void Grava_Saldo_CtaDigital(int id_cta_digital, decimal saldo)
    {
        csDALTelmerix __DALTelmerix = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);

        DbCommand _comando = __DALTelmerix.Cria_Comando("Update atbconta_pjbank Set saldo = @p_Saldo Where id = @p_Id");
        _comando.CommandType = CommandType.Text;

        DbParameter[] _parametros = {__DALTelmerix.Cria_Parametro("@p_Id"),
                                     __DALTelmerix.Cria_Parametro("@p_Saldo")};
        //Deixa todos os parâmetros do comando como Null
        for (var i = 1; i < _parametros.Length; i++) { _parametros[i].IsNullable = true; }
        _parametros[0].Value = id_cta_digital;
        _parametros[1].Value = saldo;
        _comando.Parameters.AddRange(_parametros);

        try
        {
            __DALTelmerix.ExecuteNonQuery(ref _comando);
        }
        catch
        {
            throw;
        }
        finally
        {
            // The command is disposed whether or not the update throws.
            _comando.Dispose();
        }
    }

    // ★ Método para deletar registros conciliados divergentes do extrato do PJBank:
    private void Excluir_Extratos_Divergentes(int contaBancaria, DateTime data, HashSet<decimal> idsPresentes)
    {
        // A null set returns without touching the database.
        if (idsPresentes == null) return;
        csDALTelmerix DALTelmerix = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DataTable dt = new DataTable();
        // Dates are compared as dd/MM/yyyy text through SQL Server style 103, matching the
        // parameter built below, so rows match on calendar day whatever time they store.
        DbCommand comando = DALTelmerix.Cria_Comando("Select id_pjbank From cbextrat (nolock) Where conta_bancaria = @p_Conta and Convert(VarChar(10), data, 103) = @p_Data and id_pjbank is not null");
        comando.CommandType = CommandType.Text;
        DbParameter[] parametros = { DALTelmerix.Cria_Parametro("@p_Conta"), DALTelmerix.Cria_Parametro("@p_Data") };
        parametros[0].Value = contaBancaria;
        parametros[1].Value = data.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        comando.Parameters.AddRange(parametros);

        DALTelmerix.ExecuteQuery(ref comando, ref dt);

        if (dt.Rows.Count == 0) return;

        // Rows are flagged, not deleted, and only those not yet conciliated (dt_concilia null);
        // conciliated rows stay even when missing from the API.
        DbCommand upd = DALTelmerix.Cria_Comando("Update cbextrat Set excluido = 1 Where conta_bancaria = @p_Conta and id_pjbank = @p_Id and dt_concilia is null");
        upd.CommandType = CommandType.Text;
        DbParameter[] updParam = { DALTelmerix.Cria_Parametro("@p_Conta"), DALTelmerix.Cria_Parametro("@p_Id") };
        updParam[0].Value = contaBancaria;
        // A placeholder; the same command is reused with the id replaced for each missing row.
        updParam[1].Value = 0m;
        upd.Parameters.AddRange(updParam);

        foreach (DataRow row in dt.Rows)
        {
            if (row["id_pjbank"] == DBNull.Value) continue;
            decimal idExistente = Convert.ToDecimal(row["id_pjbank"]);
            // For a date whose stored ids are 10, 11 and 12 and whose API set holds 10 and 12,
            // only 11 is updated.
            if (!idsPresentes.Contains(idExistente))
            {
                updParam[1].Value = idExistente;
                DALTelmerix.ExecuteNonQuery(ref upd);
            }
        }
    }

    /// <summary>
    /// Returns both account kinds in one table: digital accounts with a credential and a bank
    /// account, then yield accounts with a bank account and no deletion date; the aliases give both
    /// halves the column names the extract loop reads, and is_cta_digital tells them apart.
    /// </summary>
    public DataTable Contas_Digitais_Extrato_Lista()
    {
        DataTable _dtContasDigitais = new DataTable();
        csDALTelmerix __DALTelmerix = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DbCommand _comando = __DALTelmerix.Cria_Comando("Select id as id_cta_digital, conta_bancaria, credencial_codif as credencial, chave_codif as chave, Cast(1 as bit) as is_cta_digital From atbconta_pjbank (nolock) where isnull(credencial_codif,'') <> '' and isnull(conta_bancaria,0) <> 0 Union All Select id_cta_digital, conta_bancaria, credencial, chave, Cast(0 as bit) as is_cta_digital From atbconta_pjbank_rendimento (nolock) where isnull(conta_bancaria,0) <> 0 and excluido_em is null");
        _comando.CommandType = CommandType.Text;

        try
        {
            __DALTelmerix.ExecuteQuery(ref _comando, ref _dtContasDigitais);
            return _dtContasDigitais;
        }
        catch (Exception erro)
        {
            // Only the message is kept, prefixed with "[Lista]".
            throw new Exception($"[Lista]{erro.Message}");
        }
        finally
        {
            _comando.Dispose();
            _dtContasDigitais.Dispose();
        }
    }

    /// <summary>
    /// Responsável por alterar o link do Webhook caso seja diferente do valor que está lá
    /// </summary>
    private void Atualiza_Link_Webhook()
    {
        Contas_Digitais_PJBank param = null;
        DataTable tbContas = null;

        try
        {
            //Obter a lista de credenciais
            tbContas = Consulta_Webhook_Pendente();
            if (tbContas.Rows.Count == 0) { return; }

            //Inicializa a classe se tiver algum cliente cadastrado
            param = new Contas_Digitais_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
            // The license is read once and its code reused in every link.
            Licenca _licenca = new Licenca(85, this._stringConexao);
            _licenca.LeLicenca();
            int _codlicenc = _licenca.CodigoLicenca;

            foreach (var linha in tbContas.Rows.Cast<DataRow>())
            {
                // The callback URL is the middleware base (empty when unset) followed by a fixed
                // path with the license code, the account id and a token generated from both.
                string _linkTelmerix = $"{((this._param.urlMiddleware != null) ? this._param.urlMiddleware.ToString() : "")}/integracoes/cd?idLicense={_codlicenc.ToString()}&idContaDigital={linha["id"].ToString()}&token={Cryptography.GenerateToken(_codlicenc, Convert.ToInt32(linha["id"]))}";
                // Stored credential and key are decrypted before the call; only a true return
                // flags the account.
                if (param.Atualiza_Webhook(_linkTelmerix, Decrypt(linha["credencial_codif"].ToString()), Decrypt(linha["chave_codif"].ToString())))
                {
                    // Flagged accounts drop out of Consulta_Webhook_Pendente, so only those whose
                    // update failed are tried again on the next call.
                    Grava_Atualiza_Link_Webhook(int.Parse(linha["id"].ToString()));
                }
            }
        }
        catch (Exception ex)
        {
            // The first exception ends the loop; accounts flagged before it stay flagged.
            var _parametros = ExtrairInfoExcecao(ex, "[PJBank_ContaDigital.Atualiza_Link_Webhook]");
            string _metodo = _parametros.Item1;
            string _parametrosMetodo = _parametros.Item2;
            GravarLog(_metodo, _parametrosMetodo);
        }
        finally
        {
            param = null;
            tbContas = null;
        }
    }

    private DataTable Consulta_Webhook_Pendente()
    {
        csDALTelmerix __DALTelmerix = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DataTable __tabela = new DataTable();
        // Pending means the account has a bank account and webhook_link_ok is null or 0.
        DbCommand __comando = __DALTelmerix.Cria_Comando("Select id, credencial_codif, chave_codif From Atbconta_Pjbank Where isnull(conta_bancaria,0) <> 0 and ISNULL(webhook_link_ok,0) = 0");
        __comando.CommandType = CommandType.Text;
        __DALTelmerix.ExecuteQuery(ref __comando, ref __tabela);
        return __tabela;
    }

    private void Grava_Atualiza_Link_Webhook(int id)
    {
        csDALTelmerix __DALTelmerix = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        string __strSql = String.Empty;

        __strSql = "Update atbconta_pjbank SET webhook_link_ok = 1 Where id = @p_id";

        DbCommand __comando = __DALTelmerix.Cria_Comando(__strSql);
        __comando.CommandType = CommandType.Text;
        DbParameter[] __parametros = { __DALTelmerix.Cria_Parametro("@p_id") };

        __parametros[0].Value = id;

        __comando.Parameters.AddRange(__parametros);

        __DALTelmerix.ExecuteNonQuery(ref __comando);
    }

    private string Encrypt(string texto)
    {
        return SolvaDex.CryptorEngine.Encrypt(texto, true);
    }

    /// <summary>
    /// Used on stored credentials and keys before every API call here; both wrappers forward to the
    /// same engine with the same flag.
    /// </summary>
    private string Decrypt(string texto)
    {
        return SolvaDex.CryptorEngine.Decrypt(texto, true);
    }

    #endregion
}
