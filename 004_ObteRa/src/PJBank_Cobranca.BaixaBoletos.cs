/*
 * Checks PJBank for paid and cancellable bank slips, writes the results to SQL Server through
 * stored procedures and inline SQL, and sends payment and cancellation events to Jaldatix
 * reservations. For paid slips, Contingencia_Boletos_Pagos loads credentials and open receipts
 * with Recibos_Aberto_Lista and queries PJBank once per credential. Each result list goes to
 * ProcessaBoletoPago, which records receipts through GravarRecebimento, and to
 * ProcessaBoletoPagoJaldatix; Processa_Baixa_Boletos later turns recorded receipts into write-off
 * batches through GerarLotes. For cancellations, PesquisarBoletosCancelar fills the shared _oDt
 * table that BoletosCancelar then walks. VerificaLicenca sets _tem_conciliacao and _codigoCliente,
 * which the write-off and the Jaldatix requests read, and ProcessaBoletoPago may set the shared
 * _dataBaixa.
 */
using DALTelmerix;
using ObteRa.JALDATIX_MODEL;
using SolvaDex;
using GoPJBank;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using SyvaVia;

public partial class PJBank_Cobranca : IDisposable
{
    /// <summary>
    /// Stores the typeable line for the slip row with this id and adds one to its detail-attempt
    /// counter; isnull turns a never-counted NULL into 1 on the first call. Each data-access method
    /// here builds its own csDALTelmerix from _stringConexao with the SqlClient provider. The catch
    /// blocks here and in the sibling methods rethrow a new exception of the caught type that
    /// carries only the message, so callers see the same type but not the inner stack trace.
    /// </summary>
    private void Consulta_Boletos_IZ_Detalhes_Operacao(int id, string linha_digitavel)
    {
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DbCommand dBCommand = DALGOSOFT.Cria_Comando("Update sgboletos_pjbank Set linhadigitavel = @linha_digitavel, tentativas_detalhes_info = isnull(tentativas_detalhes_info,0) + 1 Where id = @p_id");
        dBCommand.CommandType = CommandType.Text;
        DbParameter[] dbPamrameter = new DbParameter[2];
        dbPamrameter[0] = DALGOSOFT.Cria_Parametro("@p_id");
        dbPamrameter[1] = DALGOSOFT.Cria_Parametro("@linha_digitavel");
        // The loop starts at 1, so only @linha_digitavel is marked nullable; @p_id always receives
        // the int id.
        for (int i = 1; i < dbPamrameter.Length; i++)
            dbPamrameter[i].IsNullable = true;
        dbPamrameter[0].Value = id;
        dbPamrameter[1].Value = linha_digitavel;
        dBCommand.Parameters.AddRange(dbPamrameter);
        try
        {
            DALGOSOFT.ExecuteNonQuery(ref dBCommand);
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
            dBCommand.Dispose();
        }
    }

    /// <summary>
    /// Contingência em que varre a base e consulta as credenciais não locadas para verificar se algum boleto
    /// foi pago
    /// </summary>
    private void Contingencia_Boletos_Pagos()
    {
        // Runs at most once per calendar day. It reads the last run date from _param, scans a date
        // window for each stored credential, feeds every non-empty result to both
        // ProcessaBoletoPago and ProcessaBoletoPagoJaldatix, and only then saves today's date. Any
        // exception is caught by the outer catch and logged, so a caller never sees a failure from
        // this method.
        Boletos_PJBank oBoleto_PJBank = null;
        bool sucesso = false;
        DataSet dsRecibosCredenciais = null;
        try
        {
            DateTime dataInicio;
            DateTime dataFim;

            // dt_ult_consulta is nullable, and null means no run has been recorded yet, so the
            // scan goes ahead. The equality with DateTime.Now.Date holds only when the stored
            // value has no time part; the end of this method saves the date as day-only text.
            if (this._param.dt_ult_consulta != null && DateTime.Now.Date == this._param.dt_ult_consulta)
                return;

            GravarLog("Início da contingência de boletos pagos");

            //Pega a lista com as credenciais não locadas e os recibos em aberto
            dsRecibosCredenciais = Recibos_Aberto_Lista();
            // With no open receipts the method returns before saving the run date, so the next
            // call scans again instead of being skipped for the rest of the day.
            if (dsRecibosCredenciais.Tables["Recibos"].Rows.Count == 0)
                return;

            //Faz a contingência dos últimos 15 dias se nunca houve consulta
            //senão começa 5 dias antes da última consulta
            dataInicio = ((this._param.dt_ult_consulta == null) ? DateTime.Now.Date.AddDays(-15) : this._param.dt_ult_consulta.Value.AddDays(-5));
            // Example: with a last run on the 10th, the window runs from the 5th through today.
            // With no recorded run and today the 20th, it runs from the 5th through the 20th. Each
            // new window overlaps the previous one by five days.
            dataFim = DateTime.Now.Date;

            // One PJBank client serves every credential. Its boletosPagos list is read right after
            // each Consulta_BoletosPagos call, before the next credential is queried.
            oBoleto_PJBank = new Boletos_PJBank(this._param.urlServ, this._param.authPass, this._param.ambienteProducao);

            foreach (DataRow dr in dsRecibosCredenciais.Tables["Credenciais"].Rows)
            {
                sucesso = false;
                // Credentials are stored encrypted per row and decrypted just before use.
                string credencial = Decrypt(dr["credencial_codif"].ToString());
                string chaveAcesso = Decrypt(dr["chave_codif"].ToString());

                // If the query for a credential throws, that credential is skipped without
                // logging, so one failing account does not stop the others. A false return also
                // leads to no processing.
                try
                {
                    sucesso = oBoleto_PJBank.Consulta_BoletosPagos(dataInicio, dataFim, credencial, chaveAcesso);
                }
                catch
                {
                    continue;
                }

                if (sucesso && oBoleto_PJBank.boletosPagos != null && oBoleto_PJBank.boletosPagos.Count > 0)
                {
                     // The open-receipt table is passed so that ProcessaBoletoPago records only
                     // slips matching an open receipt, or duplicates. The Jaldatix step gets the
                     // same list with no such filter. An exception from either call leaves the
                     // loop and the method through the outer catch, so the run date is not saved
                     // and the whole window is scanned again on the next call.
                     ProcessaBoletoPago(oBoleto_PJBank.boletosPagos, dsRecibosCredenciais.Tables["Recibos"]);
                    ProcessaBoletoPagoJaldatix(oBoleto_PJBank.boletosPagos);
                }
            }

            ParamSistema oParamSistema = new ParamSistema(this._stringConexao);
            // Saving the date as dd/MM/yyyy text under this parameter key is what makes the daily
            // check at the top skip later calls on the same day.
            oParamSistema.GravaParametros("U", 0, "[PJB]PJBank_dt_ult_consulta", DateTime.Now.ToString("dd/MM/yyyy"), null, 50);

            GravarLog("Fim da contingência de boletos pagos");
        }
        catch (Exception ex)
        {
            (string mensagem, string stackTrace) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.Contingencia_Boletos_Pagos]");

            GravarLog(mensagem, stackTrace);
        }
        finally
        {
            oBoleto_PJBank = null;
        }
    }

    /// <summary>
    /// Filters a PJBank result list and writes each accepted paid slip with GravarRecebimento. A
    /// slip is accepted when it has a payment date and an id_unico, and in addition either no
    /// open-receipt table was given, it is flagged as a duplicate, or its nosso_numero is in the
    /// open-receipt set. Errors are rethrown with a [ProcBoletoPago] prefix, so a failure on one
    /// slip stops the rest of the list.
    /// </summary>
    private void ProcessaBoletoPago(List<PJ_Boleto_Pago> listBoletos, DataTable boletosAberto)
    {

        try
        {
            HashSet<int> hsNroRecibosAberto = null;

            // A null or empty table leaves the set null, which turns the open-receipt filter off.
            // BoletosPagosJaldatix relies on this by passing null.
            if (boletosAberto != null && boletosAberto.Rows.Count > 0)
            {
                hsNroRecibosAberto = new HashSet<int>();
                foreach (DataRow row in boletosAberto.Rows)
                {
                    // Rows with a null nossonumero are left out of the set rather than stored as
                    // 0.
                    if (row["nossonumero"] != DBNull.Value)
                    {
                        int nossoNumero = Convert.ToInt32(row["nossonumero"]);
                        hsNroRecibosAberto.Add(nossoNumero);
                    }
                }
            }

            foreach (PJ_Boleto_Pago boleto in listBoletos)
            {
                // Slips without a payment date are skipped.
                if (!string.IsNullOrWhiteSpace(boleto.data_pagamento?.ToString()))
                {
                    int idUnico;
                    int idUnicoReal;
                    bool duplicado = false;
                    int nossoNumero;
                    DateTime dataPagamento;
                    DateTime dataCredito;
                    decimal valorPago;
                    decimal valorTarifa = 0;
                    decimal valorLiquido;

                    if (boleto.id_unico != null)
                    {
                        idUnicoReal = boleto.id_unico.Value;
                        // idUnico carries the bank's nosso_numero, or 0 when the bank sent none.
                        // It is both the key checked against the open-receipt set and the value
                        // passed as @p_nosso_numero.
                        idUnico = 0;
                        if (boleto.nosso_numero != null)
                            idUnico = boleto.nosso_numero.Value;

                        duplicado = false;
                        // For a slip PJBank marks as duplicate (duplicado == 1), the receipt is
                        // written against id_unico_original when that is present, and the
                        // open-receipt filter below is bypassed.
                        if (boleto.duplicado != null && boleto.duplicado == 1)
                        {
                            if (boleto.id_unico_original != null)
                                idUnicoReal = boleto.id_unico_original.Value;
                            duplicado = true;
                        }

                        if (hsNroRecibosAberto == null || duplicado == true || hsNroRecibosAberto.Contains(idUnico))
                        {
                            // pedido_numero is parsed into the value passed as @p_recibo. Text
                            // that is not an integer leaves it 0 without raising an error.
                            int.TryParse(boleto.pedido_numero, out nossoNumero);

                            dataPagamento = boleto.data_pagamento.Value;
                            // The credit date is used, with its time stripped, only when it is
                            // later than DATA_MINIMA_CREDITO; otherwise the payment date is used.
                            dataCredito = (boleto.data_credito != null && boleto.data_credito > DATA_MINIMA_CREDITO ? boleto.data_credito.Value.Date : dataPagamento);
                            // When valor_pago is null, the face value is used instead. If valor is
                            // also null, .Value throws and the outer catch rethrows the error.
                            valorPago = (boleto.valor_pago != null ? boleto.valor_pago.Value : boleto.valor.Value);
                            if (boleto.valor_tarifa != null)
                                valorTarifa = boleto.valor_tarifa.Value;
                            // A liquid value of 0 counts as missing. Example: valor_pago 100.00
                            // with valor_tarifa 2.50 and no valor_liquido gives 97.50. Without a
                            // fee, the tariff stays 0 and the liquid value equals the amount paid.
                            if (boleto.valor_liquido != null && boleto.valor_liquido != 0)
                                valorLiquido = boleto.valor_liquido.Value;
                            else
                                valorLiquido = valorPago - valorTarifa;

                            // _dataBaixa is filled from the first accepted slip while it is still
                            // below DATA_MINIMA_CREDITO. Once it holds a date at or after that
                            // minimum, later slips leave it unchanged.
                            if (_dataBaixa < DATA_MINIMA_CREDITO)
                                _dataBaixa = dataCredito;

                            // idUnicoReal goes to @p_id_Unico, the parsed pedido_numero goes to
                            // @p_recibo, and idUnico goes to @p_nosso_numero.
                            GravarRecebimento(idUnicoReal, nossoNumero,
                                              dataPagamento, dataCredito,
                                              valorPago, valorLiquido, valorTarifa,
                                              duplicado, idUnico);
                        }
                    }
                }
            }
        }
        catch (GoException ex)
        {
            throw new GoException("[ProcBoletoPago]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[ProcBoletoPago]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[ProcBoletoPago]" + ex.Message);
        }
    }

    /// <summary>
    /// Faz a baixa dos boletos que foram obtidos na consulta do banco
    /// </summary>
    private void Processa_Baixa_Boletos()
    {
        // Asks GerarLotes for the batches to write off and passes them as one comma-separated list
        // to BaixaRecibos.ProcessarBaixa, together with the _tem_conciliacao flag read as set by
        // VerificaLicenca. It then records a return-file entry that describes the batch range.
        // Errors are logged, not thrown, so callers such as BoletosPagosJaldatix carry on without
        // seeing them.
        try
        {
            StringBuilder strRecibos = new StringBuilder();
            DataTable dt = GerarLotes();
            string periodoAbono = string.Empty;

            if (dt.Rows.Count == 0)
                return;

            if (dt.Columns.Count != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    strRecibos.Append("," + dr["Lote"].ToString());
                }
                // Each batch is prefixed with a comma, and the first comma is removed here.
                // Example: batches 12 and 13 build ",12,13", which becomes "12,13".
                strRecibos.Remove(0, 1);
                DateTime? data_credito = null;

                BaixaRecibos oBanco = new BaixaRecibos(this._stringConexao, this._usuario);
                oBanco.ProcessarBaixa(strRecibos.ToString(), _tem_conciliacao, true);

                //Prepara os dados para gerar na tabela de arquivo retorno
                periodoAbono = dt.Rows[0]["Lote"].ToString();
                // Only a single batch supplies a credit date for the return-file entry; with
                // several batches, data_credito stays null.
                if (dt.Rows.Count > 1)
                    periodoAbono = periodoAbono + " a " + dt.Rows[dt.Rows.Count - 1]["Lote"].ToString();
                else if (dt.Rows[0]["data_credito"].ToString() != null)
                    data_credito = Convert.ToDateTime(dt.Rows[0]["data_credito"].ToString());

                ArquivosRetornoBancos oRetorno = new ArquivosRetornoBancos(this._stringConexao);
                // Both the creation time and the processing time are set to now; the file name and
                // the numeric argument are fixed values.
                oRetorno.Acomp_Arq_Retorno_Inclusao(0, "Superlogica.json", 481, DateTime.Now, DateTime.Now, data_credito, 0, this._usuario, null, null, periodoAbono);
            }
        }
        catch (Exception ex)
        {
            (string mensagem, string stackTrace) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.Processa_Baixa_Boletos]");

            GravarLog(mensagem, stackTrace);
        }
    }

    /// <summary>
    /// Gera os lotes de baixa a partir da tabela de boletos
    /// </summary>
    private DataTable GerarLotes()
    {
        // Runs GLBSP_PJBANK_GERA_LOTES_BAIXA and returns its result set under the name "lotes".
        // Processa_Baixa_Boletos reads the Lote and data_credito columns of that set.
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DataTable dt = new DataTable();

        DbCommand dBCommand = default(DbCommand);

        dBCommand = DALGOSOFT.Cria_Comando("GLBSP_PJBANK_GERA_LOTES_BAIXA");
        dBCommand.CommandType = CommandType.StoredProcedure;


        try
        {
            DALGOSOFT.ExecuteQuery(ref dBCommand, ref dt);
            dt.TableName = "lotes";
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException("[GerarLotes]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[GerarLotes]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[GerarLotes]" + ex.Message);
        }
        finally
        {
            dt.Dispose();
            dBCommand.Dispose();
        }

    }


    /// <summary>
    /// Gravar o resultado da consulta no banco de dados
    /// </summary>
    private void GravarRecebimento(int id_Unico, int? recibo, DateTime? data_pagto, DateTime? data_credito,
                                   decimal? valor_pago, decimal? valor_liquido, decimal? valor_tarifa, bool duplicado, int? nosso_numero
                                   )
    {
        // Sends one paid slip to GLBSP_PJBANK_BOLETOS_RECEBIMENTO. Every parameter is marked
        // nullable and receives the argument at the same index, so the order of the nine
        // Cria_Parametro calls must match the value assignments. Errors surface to
        // ProcessaBoletoPago with a [GravarRecebimento] prefix.
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DbCommand dBCommand = default(DbCommand);

        dBCommand = DALGOSOFT.Cria_Comando("GLBSP_PJBANK_BOLETOS_RECEBIMENTO");
        dBCommand.CommandType = CommandType.StoredProcedure;

        DbParameter[] dtbPamrameter = new DbParameter[9];
        dtbPamrameter[0] = DALGOSOFT.Cria_Parametro("@p_id_Unico");
        dtbPamrameter[1] = DALGOSOFT.Cria_Parametro("@p_recibo");
        dtbPamrameter[2] = DALGOSOFT.Cria_Parametro("@p_data_pagto");
        dtbPamrameter[3] = DALGOSOFT.Cria_Parametro("@p_data_credito");
        dtbPamrameter[4] = DALGOSOFT.Cria_Parametro("@p_valor_pago");
        dtbPamrameter[5] = DALGOSOFT.Cria_Parametro("@p_valor_liquido");
        dtbPamrameter[6] = DALGOSOFT.Cria_Parametro("@p_valor_tarifa");
        dtbPamrameter[7] = DALGOSOFT.Cria_Parametro("@p_duplicado");
        dtbPamrameter[8] = DALGOSOFT.Cria_Parametro("@p_nosso_numero");
        for (int i = 0; i < dtbPamrameter.Length; i++)
            dtbPamrameter[i].IsNullable = true;
        dtbPamrameter[0].Value = id_Unico;
        dtbPamrameter[1].Value = recibo;
        dtbPamrameter[2].Value = data_pagto;
        dtbPamrameter[3].Value = data_credito;
        dtbPamrameter[4].Value = valor_pago;
        dtbPamrameter[5].Value = valor_liquido;
        dtbPamrameter[6].Value = valor_tarifa;
        dtbPamrameter[7].Value = duplicado;
        dtbPamrameter[8].Value = nosso_numero;
        dBCommand.Parameters.AddRange(dtbPamrameter);

        try
        {
            DALGOSOFT.ExecuteNonQuery(ref dBCommand);
        }
        catch (GoException ex)
        {
            throw new GoException("[GravarRecebimento]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[GravarRecebimento]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[GravarRecebimento]" + ex.Message);
        }
        finally
        {
            dBCommand.Dispose();
        }
    }

    /// <summary>
    /// Runs GLBSP_PJBANK_RECIBOS_ABERTO_LISTA, which must return two result sets. The first is
    /// renamed Credenciais and the second Recibos, and Contingencia_Boletos_Pagos looks both up by
    /// those names. With fewer than two sets, Tables[1] throws and the error is rethrown with a
    /// [Recibos_Aberto_Lista] prefix.
    /// </summary>
    private DataSet Recibos_Aberto_Lista()
    {
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DataSet dsRecibos = new DataSet();
        DbCommand dBCommand = default(DbCommand);
        dBCommand = DALGOSOFT.Cria_Comando("GLBSP_PJBANK_RECIBOS_ABERTO_LISTA");
        dBCommand.CommandType = CommandType.StoredProcedure;

        try
        {
            DALGOSOFT.ExecuteQuery(ref dBCommand, ref dsRecibos, "Table");
            dsRecibos.Tables[0].TableName = "Credenciais";
            dsRecibos.Tables[1].TableName = "Recibos";
            return dsRecibos;
        }
        catch (GoException ex)
        {
            throw new GoException("[Recibos_Aberto_Lista]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Recibos_Aberto_Lista]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Recibos_Aberto_Lista]" + ex.Message);
        }
        finally
        {
            dBCommand.Dispose();
        }
    }

    /// <summary>
    /// Faz a solicitação de cancelamento dos boletos que não estão locados
    /// </summary>
    private void BoletosCancelar()
    {
        // Cancels at PJBank each slip listed by PesquisarBoletosCancelar. A successful
        // cancellation is recorded through GravaBoletoCancelado, and when the row has a Jaldatix
        // reservation, that reservation is deleted too. A refusal stores the client's
        // CodOcorrencia and MsgOcorrencia on the row through OcorrenciaCancelado. An exception on
        // any row ends the loop and is logged rather than rethrown.
        Boletos_PJBank oBoleto_PJBank = new Boletos_PJBank(this._param.urlServ, this._param.authPass, this._param.ambienteProducao);
        try
        {
            // This call replaces the shared _oDt that the loop below reads, so it must come before
            // the loop.
            PesquisarBoletosCancelar();
            if (_oDt.Rows.Count != 0)
            {
                int recibo;
                int id;
                string credencial;
                string chavePj;

                foreach (DataRow dr in _oDt.Rows)
                {
                    // recibo is the number PJBank cancels, while id identifies the local row that
                    // both recording methods update.
                    recibo = Convert.ToInt32(dr["recibo"]);
                    id = Convert.ToInt32(dr["id"]);
                    credencial = Decrypt(dr["credencial_codif"].ToString());
                    chavePj = Decrypt(dr["chave_codif"].ToString());

                    if (oBoleto_PJBank.Cancela_Boleto(recibo, credencial, chavePj))
                    {
                        GravaBoletoCancelado(id);
                        // An empty id_reserva_jaldatix means the slip is not tied to a booking.
                        if (dr["id_reserva_jaldatix"].ToString() != "")
                            ExcluiReservaJaldatix(dr["id_reserva_jaldatix"].ToString());
                    }
                    else
                    {
                        OcorrenciaCancelado(id, oBoleto_PJBank.CodOcorrencia, oBoleto_PJBank.MsgOcorrencia);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            (string mensagem, string stackTrace) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.BoletosCancelar]");

            GravarLog(mensagem, stackTrace);
        }
    }

    /// <summary>
    /// Pesquisa a lista de boletos a cancelar
    /// </summary>
    private void PesquisarBoletosCancelar()
    {
        // Fills _oDt with a fresh table from GLBSP_PJBANK_BOLETOS_CANCELAR_LISTA. BoletosCancelar
        // reads the recibo, id, credencial_codif, chave_codif and id_reserva_jaldatix columns from
        // it. The 360-second timeout applies to this procedure only.
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        _oDt = new DataTable();

        DbCommand dBCommand = DALGOSOFT.Cria_Comando("GLBSP_PJBANK_BOLETOS_CANCELAR_LISTA");
        dBCommand.CommandType = CommandType.StoredProcedure;
        dBCommand.CommandTimeout = 360;

        try
        {
            DALGOSOFT.ExecuteQuery(ref dBCommand, ref this._oDt);
        }
        catch (GoException ex)
        {
            throw new GoException("[Pesquisar]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Pesquisar]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Pesquisar]" + ex.Message);
        }
        finally
        {
            dBCommand.Dispose();
        }
    }

    /// <summary>
    /// Gravar o cancelamento do boleto no recibo
    /// </summary>
    private void GravaBoletoCancelado(int id)
    {
        // Calls GSG_ACOMP_COBRANCA_BANCARIA_ONLINE_CANCELAMENTO_PROC for the row id, with
        // @p_Confirm_Banco set to true. Both BoletosCancelar and CancelarBoletosJaldatix call it
        // after PJBank has accepted the cancellation.
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DbCommand dBCommand = default(DbCommand);

        dBCommand = DALGOSOFT.Cria_Comando("GSG_ACOMP_COBRANCA_BANCARIA_ONLINE_CANCELAMENTO_PROC");
        dBCommand.CommandType = CommandType.StoredProcedure;

        DbParameter[] dtbPamrameter = new DbParameter[4];
        dtbPamrameter[0] = DALGOSOFT.Cria_Parametro("@p_Usuario");
        dtbPamrameter[1] = DALGOSOFT.Cria_Parametro("@p_Chave");
        dtbPamrameter[2] = DALGOSOFT.Cria_Parametro("@p_Id_Recibo");
        dtbPamrameter[3] = DALGOSOFT.Cria_Parametro("@p_Confirm_Banco");
        // Only @p_Usuario and @p_Chave are marked nullable, and neither receives a value here.
        for (int i = 0; i < 2; i++)
            dtbPamrameter[i].IsNullable = true;
        dtbPamrameter[2].Value = id;
        dtbPamrameter[3].Value = true;
        dBCommand.Parameters.AddRange(dtbPamrameter);

        try
        {
            DALGOSOFT.ExecuteNonQuery(ref dBCommand);
        }
        catch (GoException ex)
        {
            throw new GoException("[GravaCancelado]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[GravaCancelado]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[GravaCancelado]" + ex.Message);
        }
        finally
        {
            dBCommand.Dispose();
        }
    }

    /// <summary>
    /// Atualiza as informações de erro do cancelamento dos boletos
    /// </summary>
    private void OcorrenciaCancelado(int idRecibo, int cod_ocorrencia, string msg_ocorrencia)
    {
        // Writes PJBank's refusal code and message onto the Sgcobranca_Bancaria_Online_Recibos
        // row, so the reason for a failed cancellation is kept with the row. The code is passed as
        // text through the value-taking Cria_Parametro overload.
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DbCommand dBCommand = default(DbCommand);

        dBCommand = DALGOSOFT.Cria_Comando("Update Sgcobranca_Bancaria_Online_Recibos Set ocorrencia = @p_cod_ocorrencia, msg_ocorrencia = @p_msg_ocorrencia Where id = @p_idRecibo");
        dBCommand.CommandType = CommandType.Text;

        DbParameter[] dtbPamrameter = new DbParameter[3];
        dtbPamrameter[0] = DALGOSOFT.Cria_Parametro("@p_cod_ocorrencia", cod_ocorrencia.ToString());
        dtbPamrameter[1] = DALGOSOFT.Cria_Parametro("@p_msg_ocorrencia", msg_ocorrencia);
        dtbPamrameter[2] = DALGOSOFT.Cria_Parametro("@p_idRecibo", idRecibo);
        for (int i = 0; i < dtbPamrameter.Length; i++)
            dtbPamrameter[i].IsNullable = true;
        dBCommand.Parameters.AddRange(dtbPamrameter);
        dBCommand.CommandTimeout = 360;
        try
        {
            DALGOSOFT.ExecuteNonQuery(ref dBCommand);
        }
        catch (GoException ex)
        {
            throw new GoException("[OcorrCancelado]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[OcorrCancelado]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[OcorrCancelado]" + ex.Message);
        }
        finally
        {
            dBCommand.Dispose();
        }
    }

    /// <summary>
    /// Atualiza o endereço do webhook que recebe as notificações de baixa e de cancelamento de boleto
    /// </summary>
    private void Atualiza_Webhook_Credenciais_PJ()
    {
        // Registers a webhook URL for every credential returned by Consulta_Webhook_PJ. Each one
        // that PJBank accepts is marked so it is not sent again. Rows that throw or are refused
        // stay unmarked and come back on the next call; errors outside the loop are logged, not
        // thrown.
        Credenciais_PJBank oCredenciais_PJBank = null;
        PJ_Credencial_Webhook oPJ_Credencial = null;
        Licenca oLicenca = null;
        DataTable dt = null;
        try
        {
            dt = this.Consulta_Webhook_PJ();
            if (dt.Rows.Count == 0)
                return;

            // Agency parameters are loaded through _PJBank only when they are not already loaded,
            // because the URL, password, email and middleware address below all come from _param.
            if (!_param.param_agencia_carregado)
                this._PJBank.Param_Agencia_PJBank(ref _param);

            oLicenca = new Licenca(85, this._stringConexao);
            oLicenca.LeLicenca();
            oCredenciais_PJBank = new Credenciais_PJBank(this._param.urlServ, this._param.authPass, this._param.ambienteProducao);
            // One request object is reused for every row; both of its fields are reassigned on
            // each pass, so no value carries over from the previous row.
            oPJ_Credencial = new PJ_Credencial_Webhook();

            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    oPJ_Credencial.email = this._param.email.Trim();
                    // The URL joins the middleware address, the license code, the titular code and
                    // a token built from those two codes. Example: license 7 and titular 12 give
                    // .../integracoes/iz?idLicense=7&idCondominio=12&token=... A null
                    // urlMiddleware adds nothing, so the URL then starts at /integracoes.
                    // int.Parse throws on a non-numeric codigo_titular, and the catch for the row
                    // absorbs that error.
                    oPJ_Credencial.webhook = this._param.urlMiddleware?.ToString() + "/integracoes/iz?idLicense=" + oLicenca.CodigoLicenca.ToString() + "&idCondominio=" + dr["codigo_titular"].ToString() + "&token=" + Cryptography.GenerateToken(oLicenca.CodigoLicenca, int.Parse(dr["codigo_titular"].ToString()));
                    // Null fields are left out of the JSON body.
                    string json = JsonConvert.SerializeObject(oPJ_Credencial, Formatting.Indented,
                                                                        new JsonSerializerSettings
                                                                        {
                                                                             NullValueHandling = NullValueHandling.Ignore
                                                                        });

                    // Only a true result marks the row, and that mark is what keeps
                    // Consulta_Webhook_PJ from returning it again.
                    if (oCredenciais_PJBank.Atualiza_Webhook(json, Decrypt(dr["credencial_codif"].ToString()), Decrypt(dr["chave_codif"].ToString())))
                        this.Atualiza_Webhook_PJ(int.Parse(dr["id"].ToString()));

                }
                catch (Exception)
                {
                }
            }
        }
        catch (Exception ex)
        {
            (string mensagem, string stackTrace) = ExtrairInfoExcecao(ex, "[PJBank_Cobranca.Atualiza_Webhook_Credenciais_PJ]");

            GravarLog(mensagem, stackTrace);
        }
        finally
        {
            if (dt != null)
                dt.Dispose();
        }
        return;
    }

    /// <summary>
    /// Lists credentials still waiting for a webhook, that is, with link_webhook null or 0. The
    /// inner query keeps only the lowest id for each codigo_titular and conta_bancaria pair with a
    /// non-zero titular, so one request is made per titular and account. The join on cndcondo keeps
    /// only titulars that exist in that table.
    /// </summary>
    private DataTable Consulta_Webhook_PJ()
    {
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);
        DataTable dt = new DataTable();

        DbCommand dBCommand = default(DbCommand);

        dBCommand = DALGOSOFT.Cria_Comando(@" Select pj.id, credencial_codif,chave_codif, codigo_titular  From credenciais_pjbank as pj
                                              Inner Join cndcondo (nolock) as c
                                              on  c.codigo = pj.codigo_titular
                                              Inner Join (Select Min(id) as id From credenciais_pjbank (nolock) Where ISNULL(codigo_titular,0) <> 0 
                                                          Group By codigo_titular, conta_bancaria) as p	on p.id = pj.id
                                              Where ISNULL(pj.link_webhook,0) = 0");
        dBCommand.CommandType = CommandType.Text;

        try
        {
            DALGOSOFT.ExecuteQuery(ref dBCommand, ref dt);

            return dt;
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
            dBCommand.Dispose();

            if (dt != null)
                dt.Dispose();
        }

    }

    /// <summary>
    /// Mudar o flag para indicar que este registro já foi enviado para o banco
    /// </summary>
    private void Atualiza_Webhook_PJ(int id)
    {
        // Sets link_webhook to 1 for the credential row, which removes it from the results of
        // Consulta_Webhook_PJ.
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);

        String strSQL = string.Empty;
        strSQL = "UPDATE credenciais_pjbank SET link_webhook = 1 Where id = @p_id";

        DbCommand dBCommand = DALGOSOFT.Cria_Comando(strSQL);
        dBCommand.CommandType = CommandType.Text;

        DbParameter[] dtbParameters = new DbParameter[1];
        dtbParameters[0] = DALGOSOFT.Cria_Parametro("@p_id");
        dtbParameters[0].Value = id;
        dBCommand.Parameters.AddRange(dtbParameters);

        try
        {
            DALGOSOFT.ExecuteNonQuery(ref dBCommand);
        }
        catch (GoException ex)
        {
            throw new GoException("[Atualiza_Webhook_PJ]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[Atualiza_Webhook_PJ]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[Atualiza_Webhook_PJ]" + ex.Message);
        }
        finally
        {
            dBCommand.Dispose();
        }
    }

    /// <summary>
    /// Counterpart of Decrypt, passing the same true flag to CryptorEngine.
    /// </summary>
    private string Encrypt(string texto)
    {
        return CryptorEngine.Encrypt(texto, true);
    }

    /// <summary>
    /// Turns the stored credencial_codif and chave_codif column values into the plain credentials
    /// passed to the PJBank calls.
    /// </summary>
    private string Decrypt(string texto)
    {
        return CryptorEngine.Decrypt(texto, true);
    }

    /// <summary>
    /// Consulta os boletos da Jaldatix
    /// </summary>
    public bool BoletosPagosJaldatix(int nroBancario, string credencial, string chave, string baseAddres, string authPass, bool ambienteProducao)
    {
        // Public entry that looks up one slip by its bank number with the given credentials. When
        // exactly one slip comes back with a payment date, it records the slip and runs the
        // write-off at once. It returns false, writing nothing, for a failed query, no result,
        // more than one result or an unpaid slip. A true result only means both steps were called,
        // because Processa_Baixa_Boletos logs its own errors instead of throwing them.
        Boletos_PJBank oBoleto_PJBank = null;
        try
        {
            oBoleto_PJBank = new Boletos_PJBank(baseAddres, authPass, ambienteProducao);
            if (oBoleto_PJBank.Consulta_Boletos_Jaldatix(nroBancario, credencial, chave))
            {
                if (oBoleto_PJBank.boletosPagos == null || oBoleto_PJBank.boletosPagos.Count == 0)
                    return false;

                if (oBoleto_PJBank.boletosPagos.Count == 1)
                {
                    if (oBoleto_PJBank.boletosPagos[0].data_pagamento != null)
                    {
                        // Passing null turns the open-receipt filter off, so the slip is recorded
                        // whether or not it appears as an open receipt.
                        this.ProcessaBoletoPago(oBoleto_PJBank.boletosPagos, null);
                        this.Processa_Baixa_Boletos();

                        return true;
                    }
                }
            }
            return false;
        }
        catch (GoException ex)
        {
            throw new GoException("[BoletosPagosJaldatix]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[BoletosPagosJaldatix]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[BoletosPagosJaldatix]" + ex.Message);
        }
        finally
        {
            oBoleto_PJBank = null;
        }
    }

    /// <summary>
    /// Public entry that cancels one slip at PJBank with the supplied connection settings. On
    /// success it records the cancellation with GravaBoletoCancelado and returns true with an empty
    /// msg_ocorrencia. On refusal it returns false with the client's MsgOcorrencia and stores no
    /// occurrence row. Errors from the client or from the recording step are not caught here.
    /// </summary>
    public bool CancelarBoletosJaldatix(int recibo, int id, string credencial, string chavePJ, string usuario, string baseAddres, string authPass, bool ambienteProducao, out string msg_ocorrencia)
    {
        string strConexao = BaseUtility.Retorna_StringConexao();
        msg_ocorrencia = string.Empty;
        Boletos_PJBank oBoleto_PJBank = new Boletos_PJBank(baseAddres, authPass, ambienteProducao);
        bool retorno = oBoleto_PJBank.Cancela_Boleto(recibo, credencial, chavePJ);
        if (retorno)
        {
            this.GravaBoletoCancelado(id);
            return retorno;
        }

        msg_ocorrencia = oBoleto_PJBank.MsgOcorrencia;
        return retorno;
    }

    /// <summary>
    /// Releases nothing; it only calls GC.SuppressFinalize.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Reads license 50 and copies its codes and two feature checks into instance fields:
    /// _tem_inadimp_zero, _tem_conciliacao (read by Processa_Baixa_Boletos), _codigoLicenca and
    /// _codigoCliente (sent with every Jaldatix request). Those fields reflect the license only
    /// after this method has run.
    /// </summary>
    private void VerificaLicenca()
    {
        try
        {
            Licenca oLicenca = new Licenca(50, this._stringConexao);
            oLicenca.LeLicenca();
            LicencaFuncionalidades oLicencaFuncionalidades = new LicencaFuncionalidades(50, this._stringConexao);
            this._tem_inadimp_zero = oLicencaFuncionalidades.Tem_Funcionalidade("0057");
            this._tem_conciliacao = oLicencaFuncionalidades.Tem_Sistema(94);
            this._codigoLicenca = oLicenca.CodigoLicenca;
            this._codigoCliente = oLicenca.CodigoCliente;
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
    /// Posts a body of the form billingId = recibo as text to the Jaldatix reservation idReserva,
    /// using the given method. Example: recibo 345 with "paid" sends billingId "345". The client
    /// code set by VerificaLicenca goes with the request.
    /// </summary>
    private void EnviaJaldatix(int recibo, string metodo, string idReserva)
    {
        JaldatixCondo JaldatixCondo = new JaldatixCondo();

        string json = JsonConvert.SerializeObject(new BoletoInfo { billingId = recibo.ToString() }, Formatting.Indented,
                                                                       new JsonSerializerSettings
                                                                       {
                                                                           NullValueHandling = NullValueHandling.Ignore
                                                                       });

        JaldatixCondo.Requisicao_ReservaJaldatixPost(json, idReserva, metodo, this._codigoCliente);
    }

    /// <summary>
    /// Uses the same request shape as EnviaJaldatix, but the body carries only the failure reason.
    /// </summary>
    private void EnviaJaldatixErro(string idReserva, string metodo, string motivoErro)
    {
        JaldatixCondo JaldatixCondo = new JaldatixCondo();

        string json = JsonConvert.SerializeObject(new BoletoErro { reason = motivoErro }, Formatting.Indented,
                                                                       new JsonSerializerSettings
                                                                       {
                                                                           NullValueHandling = NullValueHandling.Ignore
                                                                       });

        JaldatixCondo.Requisicao_ReservaJaldatixPost(json, idReserva, metodo, this._codigoCliente);
    }

    /// <summary>
    /// Asks Jaldatix to delete the reservation with a fixed cancellation reason. BoletosCancelar
    /// calls it after a successful PJBank cancellation.
    /// </summary>
    private void ExcluiReservaJaldatix(string idReserva)
    {
        string MotivoCancelamento = "Cancelamento pelo ERP";
        JaldatixCondo JaldatixCondo = new JaldatixCondo();

        JaldatixCondo.Requisicao_ReservaJaldatixDelete(MotivoCancelamento, idReserva, this._codigoCliente);
    }

    /// <summary>
    /// Tells Jaldatix which reservations were paid. It collects every paid slip with an id_unico
    /// whose pedido_numero parses to a positive integer, and looks up all their reservations in one
    /// VerificaBoletoReservas call. It then sends "paid" for each receipt whose reservation id is
    /// neither empty nor "0". Unlike ProcessaBoletoPago, it applies no open-receipt or duplicate
    /// rule, and a receipt listed twice is sent twice.
    /// </summary>
    private void ProcessaBoletoPagoJaldatix(List<PJ_Boleto_Pago> listBoletos)
    {
        try
        {
            List<int> listRecibos = new List<int>();

            foreach (PJ_Boleto_Pago boleto in listBoletos)
            {
                if (!string.IsNullOrWhiteSpace(boleto.data_pagamento?.ToString()))
                {
                    if (boleto.id_unico != null)
                    {
                        int nossoNumero = 0;
                        if (boleto.pedido_numero != null)
                            if (int.TryParse(boleto.pedido_numero, out nossoNumero))
                                if (nossoNumero > 0)
                                    listRecibos.Add(nossoNumero);
                    }
                }
            }

            // With no receipt numbers, the reservation lookup is skipped entirely.
            if (listRecibos.Count == 0)
                return;

            Dictionary<int, string> listBoletoReservas = this.VerificaBoletoReservas(listRecibos);
            foreach (int recibo in listRecibos)
            {
                // A receipt missing from the returned dictionary has no reservation and is
                // skipped.
                if (listBoletoReservas.TryGetValue(recibo, out string idReserva))
                    if (!(string.IsNullOrEmpty(idReserva) || idReserva == "0"))
                        EnviaJaldatix(recibo, "paid", idReserva);
            }
        }
        catch (GoException ex)
        {
            throw new GoException("[ProcBoletoPagoJaldatix]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[ProcBoletoPagoJaldatix]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[ProcBoletoPagoJaldatix]" + ex.Message);
        }
    }

    /// <summary>
    /// Single-receipt version of the Jaldatix paid notice, using VerificaBoletoReserva; an empty or
    /// "0" reservation id means there is no booking to notify.
    /// </summary>
    private void ProcessaBoletoReservaJaldatix(int recibo)
    {
        try
        {
            string idReserva = this.VerificaBoletoReserva(recibo);
            if (!(idReserva == "" || idReserva == "0"))
                EnviaJaldatix(recibo, "paid", idReserva);
        }
        catch (GoException ex)
        {
            throw new GoException("[ProcessaBoletoReservaJaldatix]" + ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional("[ProcessaBoletoReservaJaldatix]" + ex.Message);
        }
        catch (Exception ex)
        {
            throw new Exception("[ProcessaBoletoReservaJaldatix]" + ex.Message);
        }
    }

    /// <summary>
    /// Reads id_reserva_jaldatix for one receipt through an output parameter assigned in the
    /// SELECT. ISNULL turns a null column into an empty string, which ProcessaBoletoReservaJaldatix
    /// treats as no reservation. The output is a string of up to 200 characters.
    /// </summary>
    private string VerificaBoletoReserva(int recibo)
    {
        csDALTelmerix DALGOSOFT = new csDALTelmerix(this._stringConexao, "System.Data.SqlClient", false);

        string strQuery = "Select @p_Reserva = ISNULL(id_reserva_jaldatix,'') From cndrecib (nolock) Where recibo = @p_Recibo";

        DbCommand dBCommand = DALGOSOFT.Cria_Comando(strQuery);
        dBCommand.CommandType = CommandType.Text;

        DbParameter[] dtbPamrameter = new DbParameter[2];
        dtbPamrameter[0] = DALGOSOFT.Cria_Parametro("@p_Recibo");
        dtbPamrameter[1] = DALGOSOFT.Cria_Parametro("@p_Reserva");

        // Starting the loop at 1 marks only the output parameter as nullable.
        for (int i = 1; i < dtbPamrameter.Length; i++)
            dtbPamrameter[i].IsNullable = true;

        dtbPamrameter[0].Value = recibo;
        dtbPamrameter[1].Direction = ParameterDirection.Output;
        dtbPamrameter[1].DbType = DbType.String;
        dtbPamrameter[1].Size = 200;
        dBCommand.Parameters.AddRange(dtbPamrameter);

        try
        {
            DALGOSOFT.ExecuteNonQuery(ref dBCommand);
            return dtbPamrameter[1].Value.ToString();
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
            dBCommand.Dispose();
        }
    }
}
