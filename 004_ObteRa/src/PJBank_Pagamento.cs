/*
 * Runs one pass of an online payments batch. It sends pending payments and their attached
 * documents through the Pagamentos_PJBank client, cancels flagged payments, polls the status of
 * sent ones, triggers settlement in the database, and downloads receipts and debit documents into
 * either the document catalog or plain tables. Processamento is the entry point: it refreshes the
 * licence flag and then calls six steps in a fixed order, each reading its work list from SQL
 * Server through csDALTelmerix and writing results back per row. Each step catches and logs its
 * own exceptions, so a failing step does not stop the later ones. The public DataSet oDtPagamentos
 * is state shared between the send and cancel steps, and _temControleDoctos, taken from the
 * licence, decides where receipts are stored.
 */
using System;
using DALTelmerix;
using GoPJBank;
using Newtonsoft.Json;
using System.Data.Common;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SyvaVia;

/// <summary>
/// Holds one connection string, user and optional process log for a whole run; every database call
/// builds its own csDALTelmerix from that connection string.
/// </summary>
public class PJBank_Pagamento : IDisposable
{

    /// <summary>
    /// User passed to the cancellation procedure and to the document catalog used while sending;
    /// the receipt steps use the user of each row instead.
    /// </summary>
    private string _usuario;
    /// <summary>
    /// Service address, auth pass and production flag. Every step that builds its own client reads
    /// these, so they must be set before any step past the licence check runs.
    /// </summary>
    private PJ_Param _param;
    /// <summary>
    /// Client shared by the send step and its document uploads. Its RetPagamento, MsgOcorrencia and
    /// CodOcorrencia hold the result of the latest call, so they are read right after each call.
    /// </summary>
    private Pagamentos_PJBank _oPgtos;
    /// <summary>
    /// Result sets of the last list query. Pagamentos_Lista fills table 0 with pending payments and
    /// table 1 with their documents. Pagamentos_Cancelar_Lista overwrites the whole DataSet with
    /// its own table 0.
    /// </summary>
    public DataSet oDtPagamentos;
    private string _stringConexao;
    /// <summary>
    /// Chooses catalog versus plain tables for receipts and picks the query in
    /// VerificaDocumentoExiste; Verifica_Licenca overwrites any value given to a constructor.
    /// </summary>
    private bool _temControleDoctos;
    /// <summary>
    /// Process log; while it is null GravarLog writes nothing, so only the constructor that takes a
    /// Log produces log rows.
    /// </summary>
    SIGADMProcessos_SyvaVia.Log _log = null;
    /// <summary>
    /// Process id sent with every log row.
    /// </summary>
    private const int ID_PROCESSO = 1047;

    /// <summary>
    /// Builds the shared client but sets no process log, so all GravarLog calls stay silent.
    /// </summary>
    public PJBank_Pagamento(PJ_Param Param, string StringConexao, string usuario)
    {
        _param = Param;
        _stringConexao = StringConexao;
        _usuario = usuario;
        _oPgtos = new Pagamentos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
    }

    /// <summary>
    /// The only constructor that sets _log.
    /// </summary>
    public PJBank_Pagamento(PJ_Param Param, string StringConexao, string usuario, SIGADMProcessos_SyvaVia.Log Log)
    {
        _param = Param;
        _stringConexao = StringConexao;
        _usuario = usuario;
        _log = Log;
        _oPgtos = new Pagamentos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
    }

    /// <summary>
    /// The catalog flag given here only lasts until Processamento calls Verifica_Licenca.
    /// </summary>
    public PJBank_Pagamento(PJ_Param Param, string StringConexao, string usuario, bool temControleDoctos)
    {
        _param = Param;
        _stringConexao = StringConexao;
        _usuario = usuario;
        _temControleDoctos = temControleDoctos;
        _oPgtos = new Pagamentos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
    }

    /// <summary>
    /// Leaves _param and _oPgtos null. The service steps use them and need one of the other
    /// constructors; the database-only public methods work without them.
    /// </summary>
    public PJBank_Pagamento(bool temControleDoctos, string StringConexao, string usuario)
    {
        _stringConexao = StringConexao;
        _usuario = usuario;
        _temControleDoctos = temControleDoctos;
    }

    /// <summary>
    /// Logs without a location by passing an empty string to the two-argument overload.
    /// </summary>
    private void GravarLog(string descricao)
    {
        try
        {
            GravarLog(descricao, string.Empty);
        }
        catch (Exception ex)
        {
            throw new Exception("[PJBank_Pagamento.GravarLog] " + ex.Message);
        }
    }

    /// <summary>
    /// Writes one row to the process log. Exceptions from the log are rewrapped with this method's
    /// prefix and rethrown, so a failing log write reaches the caller, including from inside the
    /// steps' catch blocks.
    /// </summary>
    private void GravarLog(string descricao, string local)
    {
        try
        {
            // Não grava log se não tiver Log configurado ou descrição vazia
            if (_log == null || string.IsNullOrWhiteSpace(descricao))
                return;

            // No Gerenciador de Processos adiciona o prefixo, se não estiver sendo executado pelo Gerenciador fica como está
            string mensagem = "[GerenciadorProcessos] " + descricao;
            // The 23-character prefix counts toward the 6000-character cap: a 6000-character
            // description becomes 6023 characters and is cut back to its first 6000.
            string msgLog = (mensagem.Length > 6000) ? mensagem.Substring(0, 6000) : mensagem;
            // Blank locations become empty; longer ones keep their first 200 characters, so a
            // 250-character location loses its last 50.
            string localLog = string.IsNullOrWhiteSpace(local) ? string.Empty : (local.Length > 200) ? local.Substring(0, 200) : local;

            // Grava os logs na tabela de log do processo
            _log.GravaLog(ID_PROCESSO, msgLog, localLog);
        }
        catch (Exception ex)
        {
            throw new Exception("[PJBank_Pagamento.GravarLog] " + ex.Message);
        }
    }

    /// <summary>
    /// With ProcessoRapido true only the licence flag is refreshed and no step runs. Otherwise the
    /// order is fixed: cancellation comes after sending because Pagamentos_Cancelar_Lista replaces
    /// the oDtPagamentos that the send step works on.
    /// </summary>
    public void Processamento(bool ProcessoRapido)
    {
        try
        {
            // Runs before any step so the receipt steps use the flag of the current licence.
            Verifica_Licenca();

            if (!ProcessoRapido)
            {
                // 1. Enviar Pagamentos
                GravarLog("Início do segundo envio de pagamentos");
                Envia_Pagamentos();

                // 2. Cancelar Pagamentos
                GravarLog("Início do cancelamento de pagamentos");
                Cancela_Pagamentos();

                // 3. Consultar Status dos Pagamentos
                GravarLog("Início da segunda consulta de status dos pagamentos");
                Status_Pagamentos();

                // 4. Baixar Pagamentos Confirmados
                GravarLog("Início da baixa de pagamentos");
                Baixa_Pagamentos();

                // 5. Processar os Comprovantes
                GravarLog("Início do processamento de comprovantes");
                Processa_Comprovantes();

                // 6. Processar os Comprovantes e Documentos
                GravarLog("Início do processamento de comprovantes e documentos");
                Processa_Comprovantes_Documentos();

                GravarLog("Término do processamento de Pagamentos");
            }
        }
        catch (Exception ex)
        {
            // Only exceptions that escape the steps reach here, that is from Verifica_Licenca or
            // from GravarLog itself; they are logged and then rethrown to the caller.
            var extracao = ExtrairInfoExcecao(ex, "[PJBank_Pagamento.Processamento]");
            GravarLog(extracao.msg, extracao.local);
            throw;
        }
    }

    /// <summary>
    /// Reads feature "0003" of licence 50 into _temControleDoctos with a new licence object on each
    /// call. It is public, so a caller can refresh the flag without running the steps.
    /// </summary>
    public void Verifica_Licenca()
    {
        // Verifica Licença Credicard
        LicencaFuncionalidades Licenca_CDC = null;

        Licenca_CDC = new LicencaFuncionalidades(50, _stringConexao);
        _temControleDoctos = Licenca_CDC.Tem_Funcionalidade("0003");
    }

    /// <summary>
    /// Repeats fetch-and-send until the pending list comes back empty, which also picks up payments
    /// queued while the batch was running. The loop ends only when the list procedure stops
    /// returning the rows that Grava_Pagamento has recorded.
    /// </summary>
    private void Envia_Pagamentos()
    {
        try
        {
            // Busca lista de pagamentos
            Pagamentos_Lista();
            int totalInicial = 0;

            if (oDtPagamentos != null && oDtPagamentos.Tables.Count > 0 && oDtPagamentos.Tables[0].Rows.Count > 0)
            {
                // Only the first fetch is counted: with 5 rows at first and 2 more fetched later,
                // the closing log still reports 5.
                totalInicial = oDtPagamentos.Tables[0].Rows.Count;
                GravarLog($"Encontradas {totalInicial} remessa(s) pendente(s) de envio");
            }

            // Processar em loop até não ter mais pagamentos
            while (oDtPagamentos != null && oDtPagamentos.Tables.Count > 0 && oDtPagamentos.Tables[0].Rows.Count > 0)
            {
                int remessasRestantes = oDtPagamentos.Tables[0].Rows.Count;
                GravarLog($"Processando envio de {remessasRestantes} remessa(s) restante(s)");

                // Processa todos os pagamentos da lista atual
                Processa_Envio_Pagamentos();

                // Busca novamente para verificar se chegaram novos pagamentos
                Pagamentos_Lista();
            }

            if (totalInicial > 0)
                GravarLog($"Processamento de envio concluído. Total de remessas processadas: {totalInicial}");
        }
        catch (Exception ex)
        {
            // Any exception ends the whole send loop at that row. It is logged and not rethrown,
            // so Processamento goes on to cancellation.
            var extracao = ExtrairInfoExcecao(ex, "[PJBank_Pagamento.Envia_Pagamentos]");
            GravarLog(extracao.msg, extracao.local);
        }
    }

    /// <summary>
    /// Sends each row of table 0 as its own one-item lote, using the credentials decrypted from
    /// that row, then records the outcome and the JSON sent. The row's tipo_pagto picks which
    /// fields are filled. Every other field stays null and is left out of the stored JSON.
    /// </summary>
    private void Processa_Envio_Pagamentos()
    {
        PJ_Pagamentos oPJPagto;
        PJ_Pagamentos_Lote oLote;
        PJ_ContasDigitais_Docs oDoctoPJ = new PJ_ContasDigitais_Docs();
        Catalogo_Documentos Catalogo = new Catalogo_Documentos(_stringConexao, _usuario, 85);

        foreach (DataRow oRow in oDtPagamentos.Tables[0].Rows)
        {
            //Cria o objeto Pagamentos
            oPJPagto = new PJ_Pagamentos();

            int id = int.Parse(oRow["id"].ToString());
            int nrolancto = int.Parse(oRow["nrolancto"].ToString());
            oPJPagto.identificador = oRow["nrolancto"].ToString();
            // The amount goes out with a dot as separator, so a value that prints as 1234,56 is
            // sent as 1234.56.
            oPJPagto.valor = oRow["valor"].ToString().Replace(",", ".");
            // Both dates are sent month first.
            oPJPagto.data_pagamento = Convert.ToDateTime(oRow["data_pagamento"]).ToString("MM/dd/yyyy");
            oPJPagto.data_vencimento = Convert.ToDateTime(oRow["vencimento"]).ToString("MM/dd/yyyy");
            oPJPagto.nome_favorecido = oRow["favorecido"].ToString();
            oPJPagto.cnpj_favorecido = oRow["cnpj_favorecido"].ToString();
            oPJPagto.descricao = BaseUtility.RetiraTodosCaracteresEspeciais(oRow["historico"].ToString());
            // Matches the text of a true bit; DBNull or any other value gives false.
            oPJPagto.notificacao_imediata = oRow["notificacao_imediata"].ToString() == "True" ? true : false;


            if (oRow["tipo_pagto"].ToString() == "7") //TED
            {
                // The bank code is left-padded to three digits, so 1 becomes 001.
                oPJPagto.banco_favorecido = oRow["banco_favorecido"].ToString().PadLeft(3, '0');
                oPJPagto.agencia_favorecido = oRow["agencia_favorecido"].ToString();
                oPJPagto.conta_favorecido = oRow["conta_favorecido"].ToString();
                oPJPagto.tipo_conta_favorecido = oRow["tipo_conta_favorecido"].ToString();
            }
            else if (oRow["tipo_pagto"].ToString() == "P" && oRow["tipo_chave_pix"].ToString() == "05") //Mesma Titularidade
            {
                oPJPagto.banco_favorecido = oRow["banco_favorecido"].ToString().PadLeft(3, '0');
                oPJPagto.agencia_favorecido = oRow["agencia_favorecido"].ToString();
                oPJPagto.conta_favorecido = oRow["conta_favorecido"].ToString();
                oPJPagto.tipo_conta_favorecido = oRow["tipo_conta_favorecido"].ToString();
                oPJPagto.forma_pagamento = "12";
            }
            else if (oRow["tipo_pagto"].ToString() == "P") //PIX
            {
                oPJPagto.pix_chave = oRow["chave_pix"].ToString();
                oPJPagto.pix_tipo_chave = oRow["tipo_chave_pix"].ToString();
            }
            else if (oRow["tipo_pagto"].ToString() == "Q") //QRCode
            {
                oPJPagto.qrcode = oRow["link_qrcode"].ToString();
            }
            else if (oRow["tipo_pagto"].ToString() == "D") //DARF SIMPLES
            {
                // The tax amounts get the same comma-to-dot change as valor.
                oPJPagto.valor_original = oRow["vr_tributo"].ToString().Replace(",", ".");
                oPJPagto.tributo_multa = oRow["vr_outros"].ToString().Replace(",", ".");
                oPJPagto.tributo_encargos = oRow["vr_atual_monet"].ToString().Replace(",", ".");
                oPJPagto.tipo_tributo = "gps";
                oPJPagto.cod_receita = oRow["cod_pagto"].ToString();
                // Builds the last day of the given month: mes 4 gives day 1 of month 4, plus one
                // month, minus one day, which is day 30 of month 4.
                oPJPagto.tributo_periodo = new DateTime(Convert.ToInt32(oRow["ano"]), Convert.ToInt32(oRow["mes"]), 1).AddMonths(1).AddDays(-1).ToString("MM/dd/yyyy");
                oPJPagto.nome_contribuinte = oRow["contribuinte"].ToString();
                oPJPagto.tipo_contribuinte = oRow["tipo_inscricao"].ToString();
                oPJPagto.identificacao_contribuinte = oRow["inscricao"].ToString();
            }
            else if (oRow["tipo_pagto"].ToString() == "F") //DARF NORMAL
            {
                oPJPagto.valor_original = oRow["vr_tributo"].ToString().Replace(",", ".");
                oPJPagto.tributo_multa = oRow["vr_outros"].ToString().Replace(",", ".");
                oPJPagto.tributo_encargos = oRow["vr_atual_monet"].ToString().Replace(",", ".");
                oPJPagto.tipo_tributo = "darf";
                oPJPagto.cod_receita = oRow["cod_receita"].ToString();
                oPJPagto.tributo_periodo = Convert.ToDateTime(oRow["data_apuracao"]).ToString("MM/dd/yyyy");
                oPJPagto.nome_contribuinte = oRow["contribuinte"].ToString();
                oPJPagto.tipo_contribuinte = oRow["tipo_inscricao"].ToString();
                oPJPagto.identificacao_contribuinte = oRow["inscricao"].ToString();
            }
            else
            {
                // Any other tipo_pagto, including an empty one, is sent by bar code.
                oPJPagto.codigo_barras = oRow["codigo_barras"].ToString();
            }

            oLote = new PJ_Pagamentos_Lote();
            oLote.lote = new List<PJ_Pagamentos>() { oPJPagto };

            // Envia o pagamento
            if (_oPgtos.Envia_Pagamento(oLote, Decrypt(oRow["credencial_codif"].ToString()), Decrypt(oRow["chave_codif"].ToString())))
            {
                // On success the service's operation id is recorded and also written back into the
                // row, because Processa_Envio_Documentos returns early for rows whose id_operacao
                // is empty.
                Grava_Pagamento(id, _oPgtos.RetPagamento.id_operacao, null, _oPgtos.RetPagamento.msg, null, JsonConvert.SerializeObject(oLote, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                oRow["id_operacao"] = _oPgtos.RetPagamento.id_operacao;

                // Documents are sent only when table 1 has rows for this nrolancto; the integer is
                // joined straight into the filter text.
                if (oDtPagamentos.Tables[1].Select("nrolancto  = " + nrolancto).Count() > 0)
                    Processa_Envio_Documentos(nrolancto); //Envio de documento de Guia, Fatura, ...
            }
            else
                Grava_Pagamento(id, null, 99, _oPgtos.MsgOcorrencia, null, JsonConvert.SerializeObject(oLote, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));

            // Every row, sent or not, also gets a log record with flag 0 holding its JSON. This
            // JSON keeps null fields, since no serializer settings are passed.
            Gravar_Log_Envio_Pagamento(id, int.Parse(oRow["nrolancto"].ToString()), 0, JsonConvert.SerializeObject(oPJPagto));
        }
    }

    /// <summary>
    /// Uploads the documents listed in table 1 for one lancamento after the payment in table 0 has
    /// received its id_operacao. Each outcome, including an empty file, is written back through
    /// Grava_Documento.
    /// </summary>
    public void Processa_Envio_Documentos(int nro_lcto)
    {
        PJ_ContasDigitais_Docs oDoctoPJ = new PJ_ContasDigitais_Docs();
        Catalogo_Documentos Catalogo = new Catalogo_Documentos(_stringConexao, _usuario, 85);
        int id = 0;
        int nrolancto = 0;

        foreach (DataRow oRow in oDtPagamentos.Tables[1].Select("nrolancto  = " + nro_lcto))
        {
            // Rows without an encrypted credential are skipped and get no record.
            if (!string.IsNullOrWhiteSpace(oRow["credencial_codif"].ToString()))
            {
                // Finds the payment row in table 0 by comparing the text of nrolancto; that row's
                // id_operacao was set by the send step.
                var linhaLancamento = oDtPagamentos.Tables[0].AsEnumerable().FirstOrDefault(r => r["nrolancto"].ToString() == oRow["nrolancto"].ToString());

                if (linhaLancamento != null)
                {
                    // An empty id_operacao ends the whole method, so any later documents of this
                    // lancamento are left unsent too.
                    if (string.IsNullOrEmpty(linhaLancamento["id_operacao"].ToString()))
                        return;

                    var ArqEnv = Catalogo.Obj_ListarID(oRow["id"].ToString(), oRow["id_catalogo"].ToString(), oRow["identificacao_tipo_arq"].ToString());

                    // Validação: não pode estar vazio ou nulo
                    if (ArqEnv == null || ArqEnv.Length == 0)
                    {
                        // A missing or empty file is logged and marked as not sent, with its
                        // message, without calling the service.
                        id = Convert.ToInt32(oRow["id"]);
                        nrolancto = Convert.ToInt32(linhaLancamento["nrolancto"]);
                        string nomeArquivo = oRow["nome_arquivo"].ToString();
                        string msgErro = $"Arquivo não encontrado ou vazio: {nomeArquivo} (ID: {id})";

                        GravarLog(msgErro, "[PJBank_Pagamento.Processa_Envio_Documentos]");
                        // Convert.ToDecimal throws on a non-numeric id_operacao. The exception
                        // leaves through Processa_Envio_Pagamentos and ends the send loop in
                        // Envia_Pagamentos.
                        Grava_Documento(nrolancto, Convert.ToDecimal(linhaLancamento["id_operacao"].ToString()), msgErro, false, id);
                    }
                    else
                    {
                        //Cria o objeto documento                
                        oDoctoPJ.tipo = "outros";
                        // The same oDoctoPJ instance is refilled for each document, and every
                        // field it sends is overwritten here.
                        oDoctoPJ.nome = oRow["nome_arquivo"].ToString();
                        oDoctoPJ.arquivo = ArqEnv;
                        oDoctoPJ.credencial = Decrypt(oRow["credencial_codif"].ToString());
                        oDoctoPJ.chave = Decrypt(oRow["chave_codif"].ToString());
                        oDoctoPJ.idTransacao = linhaLancamento["id_operacao"].ToString();

                        //Envia o documento
                        id = Convert.ToInt32(oRow["id"]);
                        nrolancto = Convert.ToInt32(linhaLancamento["nrolancto"]);
                        bool sucesso = _oPgtos.Envia_Documentos(oDoctoPJ);
                        if (!sucesso)
                        {
                            var codigoOcorrencia = _oPgtos.CodOcorrencia;
                        }

                        // The service message is stored only on failure; a success writes null.
                        string msgOcorrencia = sucesso ? null : _oPgtos.MsgOcorrencia;
                        Grava_Documento(nrolancto, Convert.ToDecimal(oDoctoPJ.idTransacao), msgOcorrencia, sucesso, id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces oDtPagamentos with a new DataSet, so the previous fetch is dropped, including any
    /// id_operacao written back into its rows.
    /// </summary>
    public void Pagamentos_Lista()
    {
        oDtPagamentos = new DataSet();
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = DAL.Cria_Comando("GLBSP_PJBANK_PAGAMENTOS_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;
        DAL.ExecuteQuery(ref oCmd, ref oDtPagamentos, "pagamentos_lista");
    }


    private void Grava_Pagamento(int id, string id_operacao, int? cod_ocorrencia, string msg_ocorrencia, string detalhes, string json_envio)
    {
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = DAL.Cria_Comando("GLBSP_PJBANK_PAGAMENTOS_ENVIADOS");

        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParm = new DbParameter[6];
        oParm[0] = DAL.Cria_Parametro("@p_id_lcto");
        oParm[1] = DAL.Cria_Parametro("@p_ocorrencia");
        oParm[2] = DAL.Cria_Parametro("@p_msg_ocorrencia");
        oParm[3] = DAL.Cria_Parametro("@p_detalhes");
        oParm[4] = DAL.Cria_Parametro("@p_id_processo");
        oParm[5] = DAL.Cria_Parametro("@p_json_envio");

        // Starts at 1, which leaves only @p_id_lcto non-nullable.
        for (int i = 1; i < oParm.Length; i++)
            oParm[i].IsNullable = true;

        oParm[0].Value = id;
        oParm[1].Value = cod_ocorrencia;
        oParm[2].Value = msg_ocorrencia;
        oParm[3].Value = detalhes;
        oParm[4].Value = id_operacao;
        oParm[5].Value = json_envio;

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// Marks one document row, keyed by id_lcto_online and id_docto_cat, as sent or not, stamped
    /// with the local DateTime.Now. Callers pass nrolancto as the lancamento key.
    /// </summary>
    public void Grava_Documento(int nrolancto, decimal? idTransacao, string msg_ocorrencia, bool enviado, int id_docto_cat)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = DAL.Cria_Comando("Update  Sgpagamentos_Online_Lanctos_Doctos  set enviado=@p_enviado,data_envio = @p_Data_Envio , msg_ocorrencia = @p_Msg_Ocorrencia where id_lcto_online = @p_Id_Lcto and id_docto_cat = @p_id_docto_cat");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[5];

        oParm[0] = DAL.Cria_Parametro("@p_Id_Lcto", nrolancto);
        oParm[1] = DAL.Cria_Parametro("@p_Data_Envio", DateTime.Now);
        oParm[2] = DAL.Cria_Parametro("@p_Msg_Ocorrencia", msg_ocorrencia);
        oParm[3] = DAL.Cria_Parametro("@p_enviado", enviado);
        oParm[4] = DAL.Cria_Parametro("@p_id_docto_cat", id_docto_cat);

        oCmd.Parameters.AddRange(oParm);
        // Runs the update through ExecuteQuery; dt only receives any result set and is not read.
        DAL.ExecuteQuery(ref oCmd, ref dt);
    }

    // Grava Log JSON
    public void Gravar_Log_Envio_Pagamento(int id, int nrolancto, int flag, string arquivo)
    {
        // Writes to the database reached by the log connection string derived from _stringConexao,
        // not to the main one.
        csDALTelmerix DAL = new csDALTelmerix(BaseUtility.Recupera_StringConexao_Log(_stringConexao), "System.Data.SqlClient", false);

        DbCommand oCmd = DAL.Cria_Comando("Insert Into Sgpagamentos_Online_Log (id_acomp, nrolancto, data, flag, arquivo) Select @p_Id_Acomp, @p_NroLancto, GetDate(), @p_Flag, @p_Arquivo");

        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[4];
        oParm[0] = DAL.Cria_Parametro("@p_Id_Acomp");
        oParm[1] = DAL.Cria_Parametro("@p_NroLancto");
        oParm[2] = DAL.Cria_Parametro("@p_Flag");
        oParm[3] = DAL.Cria_Parametro("@p_Arquivo");

        for (int i = 1; i < oParm.Length; i++)
            oParm[i].IsNullable = true;

        oParm[0].Value = id;
        oParm[1].Value = nrolancto;
        oParm[2].Value = flag;
        // The JSON text is stored as bytes produced by BaseUtility.StringParaByteArray.
        oParm[3].Value = BaseUtility.StringParaByteArray(arquivo);
        oCmd.Parameters.AddRange(oParm);

        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// Polls the service for each sent, unsettled and uncancelled payment. A new message is stored
    /// only when it differs from the stored one, so unchanged statuses add no history rows. Error
    /// or rejected statuses go through Grava_Pagamento with code 99; all others update the message
    /// and add a history row.
    /// </summary>
    private void Status_Pagamentos()
    {
        Pagamentos_PJBank oPgtos = null;
        DataTable oDtPgtoAcomp = null;

        try
        {
            oDtPgtoAcomp = Pagamentos_Enviados_Lista();

            // An empty list returns before any client is built.
            if (oDtPgtoAcomp.Rows.Count == 0)
            {
                GravarLog("Nenhum pagamento pendente de consulta de status");
                return;
            }

            GravarLog($"Consultando status de {oDtPgtoAcomp.Rows.Count} pagamento(s)");
            // Uses its own client, so the send client's last result is left untouched.
            oPgtos = new Pagamentos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
            int count = 0;

            foreach (DataRow oRow in oDtPgtoAcomp.Rows)
            {
                oPgtos.Consulta_Status_Aprovacao(oRow["id_processo"].ToString(), Decrypt(oRow["credencial_codif"].ToString()), Decrypt(oRow["chave_codif"].ToString()));

                //Grava a msg
                if (oPgtos.StatusPagamentos != null)
                {
                    // The query turns a null msg_ocorrencia into an empty string, so the first
                    // non-empty message from the service always differs and is stored.
                    if (oPgtos.StatusPagamentos.msg != oRow["msg_ocorrencia"].ToString().Trim())
                    {
                        // The test ignores case: it matches COM_ERRO exactly, or any status
                        // containing REJEIT, such as REJEITADO.
                        if (oPgtos.StatusPagamentos.status_operacao.ToUpper() == "COM_ERRO" || oPgtos.StatusPagamentos.status_operacao.ToUpper().Contains("REJEIT"))
                        {
                            GravarLog($"Pagamento ID: {oRow["id"]} - Status: COM_ERRO/REJEITADO");
                            // The row keeps its id_processo and no new JSON is stored.
                            Grava_Pagamento(int.Parse(oRow["id"].ToString()), oRow["id_processo"].ToString(), 99, oPgtos.StatusPagamentos.msg, oPgtos.StatusPagamentos.detalhes, null);
                        }
                        else
                            Atualiza_Status_Pagamentos(int.Parse(oRow["id"].ToString()), oPgtos.StatusPagamentos.msg, oPgtos.StatusPagamentos.detalhes);

                        // Counts only changed messages, not every row queried.
                        count++;
                    }
                }
            }

            if (count > 0)
                GravarLog($"Status atualizado para {count} pagamento(s)");
        }
        catch (Exception ex)
        {
            var extracao = ExtrairInfoExcecao(ex, "[PJBank_Pagamento.Status_Pagamentos]");
            GravarLog(extracao.msg, extracao.local);
        }
    }

    /// <summary>
    /// Lists sent payments that have a process id, no occurrence code, are not settled or cancelled
    /// and have a status other than 2, together with the account's encrypted credentials joined
    /// through the payment header.
    /// </summary>
    private DataTable Pagamentos_Enviados_Lista()
    {
        DataTable dt = new DataTable();

        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        var vQuery = " Select l.id, l.id_processo, isnull(l.msg_ocorrencia,'') as msg_ocorrencia, pj.credencial_codif, pj.chave_codif";
        vQuery += " From Sgpagamentos_Online_Lancamentos as l (nolock)";
        vQuery += " Inner Join sgpagamentos_online as o (nolock) on o.id = l.idPagamentos_Online";
        vQuery += " Inner Join atbconta_pjbank as pj (nolock) on pj.conta_bancaria = o.conta_bancaria";
        vQuery += " Where isnull(l.id_processo, 0) <> 0 and isnull(l.ocorrencia, 0) = 0 and isnull(l.baixado, 0) = 0 and l.cancelado_em is null and isnull(l.status, 0) <> 2";

        DbCommand oCmd = DAL.Cria_Comando(vQuery);
        oCmd.CommandType = CommandType.Text;
        DAL.ExecuteQuery(ref oCmd, ref dt);

        return dt;
    }

    /// <summary>
    /// Both statements run in one command: first the update of the current message, then the insert
    /// into the occurrences history.
    /// </summary>
    private void Atualiza_Status_Pagamentos(int id, string msg, string detalhes)
    {
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = DAL.Cria_Comando(" Update Sgpagamentos_Online_Lancamentos Set msg_ocorrencia = @p_Msg Where id = @p_Id Insert Into sgpagamentos_online_ocorrencias (idLanctoOnline, data, msg_ocorrencia, detalhes) Values (@p_Id, GetDate(), @p_Msg, @p_Detalhes)");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[3];

        oParm[0] = DAL.Cria_Parametro("@p_Id");
        oParm[1] = DAL.Cria_Parametro("@p_Msg");
        oParm[2] = DAL.Cria_Parametro("@p_Detalhes");

        oParm[0].Value = id;
        oParm[1].Value = msg;
        oParm[2].Value = detalhes;

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// Asks the service to cancel each payment returned by the cancel-list procedure. A success
    /// runs the cancellation procedure for the remittance and lancamento. A failure clears the
    /// cancel flag and stores code 99 with the service message.
    /// </summary>
    private void Cancela_Pagamentos()
    {
        Pagamentos_PJBank oPgtos = null;

        try
        {
            // Busca lista de pagamentos para realizar o cancelamento
            Pagamentos_Cancelar_Lista();

            // oDtPagamentos has just been replaced, so it is never null here; only an empty table
            // 0 takes the else branch.
            if (oDtPagamentos.Tables.Count > 0 && oDtPagamentos.Tables[0].Rows.Count > 0)
            {
                int totalPendentes = oDtPagamentos.Tables[0].Rows.Count;
                GravarLog($"Encontrados {totalPendentes} pagamento(s) para cancelamento");
                // The client is built only when there is work.
                oPgtos = new Pagamentos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);
                int processados = 0;
                int erros = 0;

                foreach (DataRow oRow in oDtPagamentos.Tables[0].Rows)
                {
                    if (oPgtos.Cancela_Pagamento(oRow["id_processo"].ToString(), Decrypt(oRow["credencial_codif"].ToString()), Decrypt(oRow["chave_codif"].ToString())))
                    {
                        Grava_Pagamento_Cancelado(int.Parse(oRow["id_remessa"].ToString()), int.Parse(oRow["id_lcto"].ToString()));
                        processados++;
                    }
                    else
                    {
                        GravarLog($"Erro ao cancelar pagamento ID: {oRow["id_lcto"]} - {oPgtos.MsgOcorrencia}");
                        Grava_Ocorr_Cancelado(int.Parse(oRow["id_lcto"].ToString()), oPgtos.MsgOcorrencia);
                        erros++;
                    }
                }

                GravarLog($"Cancelamentos processados: {processados} sucesso(s), {erros} erro(s)");
            }
            else
                GravarLog("Nenhum pagamento pendente de cancelamento");
        }
        catch (Exception ex)
        {
            var extracao = ExtrairInfoExcecao(ex, "[PJBank_Pagamento.Cancela_Pagamentos]");
            GravarLog(extracao.msg, extracao.local);
        }
    }

    private void Pagamentos_Cancelar_Lista()
    {
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        oDtPagamentos = new DataSet();
        DbCommand oCmd = DAL.Cria_Comando("GLBSP_PJBANK_PAGAMENTOS_CANCELAR_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;
        // Allows 360 seconds for the list procedure.
        oCmd.CommandTimeout = 360;
        DAL.ExecuteQuery(ref oCmd, ref oDtPagamentos, "Pagamentos_Cancelar_Lista");
    }

    private void Grava_Pagamento_Cancelado(int id_remessa, int id_lcto)
    {
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        // Set DateFormat DMY applies to this batch before the procedure runs. All positional
        // arguments except the last three are fixed values; the last three bind the user, the
        // remittance and the lancamento.
        DbCommand oCmd = DAL.Cria_Comando("Set DateFormat DMY Exec CNDSP_CANCELAMENTO_REMESSA_PE null, null, 0, 'P', null, null, null, null, null, 1, null, @p_Usuario, @p_Id_Remessa, @p_Id_Lcto");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[3];

        oParm[0] = DAL.Cria_Parametro("@p_Usuario");
        oParm[1] = DAL.Cria_Parametro("@p_Id_Remessa");
        oParm[2] = DAL.Cria_Parametro("@p_Id_Lcto");

        oParm[0].Value = _usuario;
        oParm[1].Value = id_remessa;
        oParm[2].Value = id_lcto;

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    private void Grava_Ocorr_Cancelado(int id_lcto, string msg_ocorrencia)
    {
        //Vou manter a Query aqui pois alguns campia nao sao referentes ao cancelamento do pagamento
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        // Clears the cancel flag and records occurrence 99 with the service message on the
        // lancamento.
        DbCommand oCmd = DAL.Cria_Comando("Update Sgpagamentos_Online_Lancamentos Set cancelar = 0, ocorrencia = 99, msg_ocorrencia = @p_Msg_Ocorrencia Where id = @p_Id");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[2];

        oParm[0] = DAL.Cria_Parametro("@p_Id");
        oParm[1] = DAL.Cria_Parametro("@p_Msg_Ocorrencia");

        for (int i = 1; i < oParm.Length; i++)
            oParm[i].IsNullable = true;

        oParm[0].Value = id_lcto;
        // A null message is stored as an empty string.
        oParm[1].Value = (msg_ocorrencia != null) ? msg_ocorrencia : "";

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// Exceptions from the settlement procedure are logged and not rethrown.
    /// </summary>
    private void Baixa_Pagamentos()
    {
        try
        {
            Processamento_Baixa();
        }
        catch (Exception ex)
        {
            var extracao = ExtrairInfoExcecao(ex, "[PJBank_Pagamento.Baixa_Pagamentos]");
            GravarLog(extracao.msg, extracao.local);
        }
    }

    /// <summary>
    /// Settlement itself is done by one stored procedure; the licence checks for systems 94 and 88
    /// are passed in as its two flags.
    /// </summary>
    private void Processamento_Baixa()
    {
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = DAL.Cria_Comando("GLBSP_PJBANK_PAGAMENTOS_BAIXA");
        oCmd.CommandType = CommandType.StoredProcedure;
        DataTable oDt = new DataTable();

        LicencaFuncionalidades LicencaCDC = new LicencaFuncionalidades(50, _stringConexao);

        DbParameter[] oParm = new DbParameter[2];
        oParm[0] = DAL.Cria_Parametro("@p_Possui_Conciliacao");
        oParm[1] = DAL.Cria_Parametro("@p_Possui_Gerencial");
        oParm[0].Value = LicencaCDC.Tem_Sistema(94);
        oParm[1].Value = LicencaCDC.Tem_Sistema(88);

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// For each lancamento waiting for a receipt, lists its documents on the service, downloads
    /// each one and stores it in the catalog or in Sgpagamentos_Online_Comprovantes.
    /// Atualiza_Status_Catalogo runs once per listed item. With two items where the first succeeds
    /// and the second fails, the row ends as not catalogued, with tentativas_compr raised by 2.
    /// </summary>
    private void Processa_Comprovantes()
    {
        Pagamentos_PJBank oPgtos = null;
        DataTable oDtPgtoAcomp = null;
        Catalogo_Documentos Catalogo = null;

        try
        {
            // The procedure is told whether catalog control is on, as set by Verifica_Licenca.
            oDtPgtoAcomp = Comprovantes_Pendentes_Lista();

            if (oDtPgtoAcomp.Rows.Count == 0)
            {
                GravarLog("Nenhum comprovante pendente de processamento");
                return;
            }

            GravarLog($"Processando {oDtPgtoAcomp.Rows.Count} comprovante(s) pendente(s)");
            oPgtos = new Pagamentos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            foreach (DataRow oRow in oDtPgtoAcomp.Rows)
            {
                // A failed listing or a null list marks the lancamento as not catalogued with the
                // client message, and still counts an attempt.
                if (oPgtos.Consulta_Docs_Pagamento(oRow["id_processo"].ToString(), Decrypt(oRow["credencial_codif"].ToString()), Decrypt(oRow["chave_codif"].ToString())) && oPgtos.ComprovantePagamentos != null)
                {
                    foreach (PJ_Pagamentos_Comprovantes oComproLista in oPgtos.ComprovantePagamentos)
                    {
                        if (oPgtos.Download_Comprovante(oComproLista.imagem, oRow["chave_codif"].ToString()) && oPgtos.Documento != null)
                        {
                            var nomeArquivo = oComproLista.nome;
                            var extensao = System.IO.Path.GetExtension(nomeArquivo);

                            if (_temControleDoctos)
                            {
                                // The catalog is opened with the user of the row, not _usuario.
                                Catalogo = new Catalogo_Documentos(_stringConexao, oRow["usuario"].ToString(), 85);
                                if (oRow["comprovante_ficha"].ToString() == "1")//Gerar ficha de comprovante
                                {
                                    // The stored name switches to .pdf, so recibo.png becomes
                                    // recibo.pdf, because the generated ficha is stored in place
                                    // of the downloaded file.
                                    nomeArquivo = Path.ChangeExtension(nomeArquivo, ".pdf");      //Muda extensão do arquivo
                                    FichasPagamentos Ficha = new FichasPagamentos(Convert.ToInt32(oRow["nro_copia"]), oRow["usuario"].ToString(), oPgtos.Documento);
                                    FichasPagamentosProcess FichaProcess = new FichasPagamentosProcess(Ficha) { StringConexao = this._stringConexao };
                                    // Imprimir runs before Relatorio, which returns the generated
                                    // ficha bytes that are stored.
                                    FichaProcess.Imprimir();

                                    var retorno = FichaProcess.Relatorio(); //Gera ficha de comprovante com base no retorno do arquivo PJBank
                                    Catalogo.Inserir_Documento_Catalogo(Convert.ToDecimal(oRow["Id_Catalogo"]), nomeArquivo, retorno, ".pdf", 0, Convert.ToDecimal(oRow["Id_Docto"]), false);
                                }
                                else
                                {
                                    // Without a ficha, the downloaded bytes are stored with their
                                    // original extension.
                                    Catalogo.Inserir_Documento_Catalogo(Convert.ToDecimal(oRow["Id_Catalogo"]), nomeArquivo, oPgtos.Documento, extensao, 0, Convert.ToDecimal(oRow["Id_Docto"]), false);
                                }
                            }
                            else
                                Grava_Comprovante_Tabela(Convert.ToInt32(oRow["Id_Lcto"]), nomeArquivo, extensao, oPgtos.Documento);

                            // Counts a successful attempt and clears the catalog message.
                            Atualiza_Status_Catalogo(int.Parse(oRow["Id_Lcto"].ToString()), true, "");
                        }
                        else
                        {
                            Atualiza_Status_Catalogo(int.Parse(oRow["Id_Lcto"].ToString()), false, oPgtos.MsgOcorrencia);
                        }
                    }
                }
                else
                {
                    Atualiza_Status_Catalogo(int.Parse(oRow["Id_Lcto"].ToString()), false, oPgtos.MsgOcorrencia);
                }
            }
        }
        catch (Exception ex)
        {
            var extracao = ExtrairInfoExcecao(ex, "[PJBank_Pagamento.Processa_Comprovantes]");
            GravarLog(extracao.msg, extracao.local);
        }
    }

    /// <summary>
    /// Must return the columns Processa_Comprovantes reads: id_processo, the encrypted credentials,
    /// Id_Lcto, Id_Catalogo, Id_Docto, usuario, comprovante_ficha and nro_copia.
    /// </summary>
    private DataTable Comprovantes_Pendentes_Lista()
    {
        DataTable dt = new DataTable();

        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = DAL.Cria_Comando("GLBSP_PJBANK_VINCULA_COMPROVANTES");
        oCmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] oParm = new DbParameter[1];
        oParm[0] = DAL.Cria_Parametro("@p_Possui_Ctr_Doctos", _temControleDoctos);
        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteQuery(ref oCmd, ref dt);
        return dt;
    }

    private void Atualiza_Status_Catalogo(int id_lcto, bool catalogado, string msg_ocorrencia)
    {
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        // Every call adds one to tentativas_compr. The message is blanked when catalogado is 1 and
        // stored otherwise.
        DbCommand oCmd = DAL.Cria_Comando("Update sgPagamentos_Online_lancamentos Set catalogado = @p_Catalogado, tentativas_compr = isnull(tentativas_compr,0) + 1, msg_ocorr_catalogo = Case When ( @p_Catalogado = 1 ) Then '' Else @p_Msg_Ocorrencia End Where id = @p_IdLcto");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[3];

        oParm[0] = DAL.Cria_Parametro("@p_IdLcto");
        oParm[1] = DAL.Cria_Parametro("@p_Catalogado");
        oParm[2] = DAL.Cria_Parametro("@p_Msg_Ocorrencia");

        oParm[0].Value = id_lcto;
        oParm[1].Value = catalogado;
        oParm[2].Value = msg_ocorrencia;

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// Store used when catalog control is off: one row per receipt, holding its bytes.
    /// </summary>
    private void Grava_Comprovante_Tabela(int id_lcto, string nome_arquivo, string extensao, byte[] arquivo)
    {
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = DAL.Cria_Comando("Insert Into Sgpagamentos_Online_Comprovantes (idLanctoOnline, nome_arquivo, extensao, arquivo) Values (@p_idLanctoOnline, @p_nome_arquivo, @p_extensao, @p_arquivo)");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[4];

        oParm[0] = DAL.Cria_Parametro("@p_idLanctoOnline");
        oParm[1] = DAL.Cria_Parametro("@p_nome_arquivo");
        oParm[2] = DAL.Cria_Parametro("@p_extensao");
        oParm[3] = DAL.Cria_Parametro("@p_arquivo");

        oParm[0].Value = id_lcto;
        oParm[1].Value = nome_arquivo;
        oParm[2].Value = extensao;
        oParm[3].Value = arquivo;

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    // COMPROVANTE E DOCUMENTO NO MESMO MÉTODO
    private void Processa_Comprovantes_Documentos()
    {
        Pagamentos_PJBank oPgtos = null;
        DataTable oDtPgtoAcomp;

        try
        {
            oDtPgtoAcomp = Comprovantes_Documentos_Pendentes_Lista();

            if (oDtPgtoAcomp.Rows.Count == 0)
            {
                GravarLog("Nenhum comprovante/documento pendente de processamento");
                return;
            }

            GravarLog($"Processando {oDtPgtoAcomp.Rows.Count} comprovante(s)/documento(s) pendente(s)");
            oPgtos = new Pagamentos_PJBank(_param.urlServ, _param.authPass, _param.ambienteProducao);

            foreach (DataRow oRow in oDtPgtoAcomp.Rows)
            {
                // pagamentosPJBank retornar a listagem dos documentos COMPROVANTE e DOCUMENTO, fazendo a busca separada
                if (oPgtos.Consulta_Docs_DebitoPJ(oRow["id_processo"].ToString(), Decrypt(oRow["credencial_codif"].ToString()), Decrypt(oRow["chave_codif"].ToString())) && oPgtos.ComprovantePagamentos != null)
                {
                    // Each flag turns true when at least one downloaded item of that kind is seen,
                    // even if the item was already stored and so skipped.
                    bool catalog_Documentos = false;
                    bool catalog_Comprovantes = false;

                    foreach (PJ_Pagamentos_Comprovantes oComproLista in oPgtos.ComprovantePagamentos)
                    {
                        if (oPgtos.Download_Comprovante(oComproLista.imagem, oRow["chave_codif"].ToString()))
                        {
                            if (oPgtos.Documento != null)
                            {
                                var nomeArquivo = oComproLista.nome;
                                // Converted before either branch, so a non-numeric arquivo throws
                                // even with catalog control on. The outer catch then ends the loop
                                // for all remaining rows.
                                var arquivoKey = Convert.ToInt32(oComproLista.arquivo);
                                var extensao = System.IO.Path.GetExtension(nomeArquivo);

                                // Stays 0 unless a new catalog entry is made, so an already stored
                                // receipt is not marked again.
                                var idDocto = (decimal)0;
                                if (_temControleDoctos)
                                {
                                    // Catalog entries are deduplicated by comparing the item's
                                    // arquivo with nome_arquivo.
                                    if (!VerificaDocumentoExiste(Convert.ToDecimal(oRow["Id_Catalogo"]), null, oComproLista.arquivo))
                                    {
                                        Catalogo_Documentos Catalogo = new Catalogo_Documentos(_stringConexao, oRow["usuario"].ToString(), 85);
                                        // Inserted with the item's arquivo as its name, which is
                                        // the value the check above compares.
                                        idDocto = Catalogo.Inserir_Documento_Catalogo_Comprovante(Convert.ToDecimal(oRow["Id_Catalogo"]), oComproLista.arquivo, oPgtos.Documento, extensao, 0, null, false);
                                    }
                                }
                                else
                                    if (!VerificaDocumentoExiste(null, Convert.ToInt32(oRow["Id_Lcto"]), oComproLista.arquivo))
                                    Grava_Comprovante_Documento_Tabela(Convert.ToInt32(oRow["Id_Lcto"]), oComproLista.imagem, arquivoKey);

                                //acredito que existe outros tipo de documento tb.
                                if (oComproLista.tipo.ToUpper() == "COMPROVANTE")
                                {
                                    catalog_Comprovantes = true;

                                    // Only a receipt newly added to the catalog gets marked as
                                    // comprovante there.
                                    if (idDocto != 0)
                                        Atualiza_Comprovante_CatalogoDocumentoPJ(Convert.ToDecimal(oRow["Id_Catalogo"]), idDocto);
                                }
                                // Any type other than COMPROVANTE counts as a document.
                                if (oComproLista.tipo.ToUpper() != "COMPROVANTE")
                                    catalog_Documentos = true;
                            }
                        }
                    }
                    // One update per lancamento, made after all its items have been processed.
                    Atualiza_Status_Catalogo_DebitosPJ(int.Parse(oRow["Id_Lcto"].ToString()), catalog_Documentos, catalog_Comprovantes);
                }
                else
                {
                    Atualiza_Status_Catalogo_DebitosPJ(int.Parse(oRow["Id_Lcto"].ToString()), false, false);
                }
            }
        }
        catch (Exception ex)
        {
            var extracao = ExtrairInfoExcecao(ex, "[PJBank_Pagamento.Processa_Comprovantes_Documentos]");
            GravarLog(extracao.msg, extracao.local);
        }
    }

    private DataTable Comprovantes_Documentos_Pendentes_Lista()
    {
        DataTable dt = new DataTable();

        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand oCmd = DAL.Cria_Comando("GLBSP_PJBANK_VINCULA_COMPROVANTES_DOCUMENTOS");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParm = new DbParameter[1];
        oParm[0] = DAL.Cria_Parametro("@p_Possui_Ctr_Doctos");
        oParm[0].Value = _temControleDoctos;

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteQuery(ref oCmd, ref dt);
        return dt;
    }

    /// <summary>
    /// Sets comprovante = 1 on one catalog document row, matched by catalog and document id.
    /// </summary>
    public void Atualiza_Comprovante_CatalogoDocumentoPJ(decimal idCatalogo, decimal idDocumento)
    {
        var sqlComprovanteCatalogo = "Update glbCatalogo_Docto Set comprovante = 1 Where id_catalogo = @p_idCatalogo and id = @p_idDocumento";

        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = DAL.Cria_Comando(sqlComprovanteCatalogo);
        oCmd.CommandType = CommandType.Text;
        DbParameter[] oParm = new DbParameter[2];
        oParm[0] = DAL.Cria_Parametro("@p_idCatalogo");
        oParm[1] = DAL.Cria_Parametro("@p_idDocumento");
        oParm[0].Value = idCatalogo;
        oParm[1].Value = idDocumento;
        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// Raises both attempt counters on every call, but sets each ok flag only while it is still 0
    /// or null, so a true flag stays true through later false calls: comprovante_ok 1 followed by a
    /// call with false keeps 1.
    /// </summary>
    public void Atualiza_Status_Catalogo_DebitosPJ(int id_lcto, bool catalogadoDoc, bool catalodagaComp)
    {
        var vSql = @"Update debito_conta_pjbank 
                    Set   comprovante_ok = CASE WHEN ISNULL(comprovante_ok,0) = 0 THEN @p_CatalogadoComp ELSE comprovante_ok END
                        , documento_ok = CASE WHEN ISNULL(documento_ok,0) = 0 THEN @p_CatalogadoDoc ELSE documento_ok END
                        , tentativas_compr = isnull(tentativas_compr,0) + 1
                        , tentativas_doc = isnull(tentativas_doc,0) + 1
                    Where id = @p_IdLcto";

        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = DAL.Cria_Comando(vSql);
        oCmd.CommandType = CommandType.Text;
        DbParameter[] oParm = new DbParameter[3];
        oParm[0] = DAL.Cria_Parametro("@p_IdLcto");
        oParm[1] = DAL.Cria_Parametro("@p_CatalogadoDoc");
        oParm[2] = DAL.Cria_Parametro("@p_CatalogadoComp");
        oParm[0].Value = id_lcto;
        oParm[1].Value = catalogadoDoc;
        oParm[2].Value = catalodagaComp;
        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    /// <summary>
    /// Stores the item's imagem string and numeric id for a debit when catalog control is off.
    /// </summary>
    public void Grava_Comprovante_Documento_Tabela(int id_lcto, string url_arquivo, int id_aquivo)
    {
        //Registrar o ID do documento na tabela de debito_conta_pjbank_arquivos
        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand oCmd = DAL.Cria_Comando("Insert Into debito_conta_pjbank_arquivos (id_debito, arquivo, id_arquivo) Values (@p_idDebito, @p_arquivo, @p_idArquivo)");
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[3];
        oParm[0] = DAL.Cria_Parametro("@p_idDebito");
        oParm[1] = DAL.Cria_Parametro("@p_arquivo");
        oParm[2] = DAL.Cria_Parametro("@p_idArquivo");
        oParm[0].Value = id_lcto;
        oParm[1].Value = url_arquivo;
        oParm[2].Value = id_aquivo;
        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteNonQuery(ref oCmd);
    }

    public bool VerificaDocumentoExiste(decimal? id_catalogo, int? id_debito, string id_arquivo)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        var sql = "";
        if (_temControleDoctos)
        {
            sql = "Select id_catalogo From glbCatalogo_Docto Where id_catalogo = @p_ID and nome_arquivo = @p_NomeArquivo";
        }
        else
        {
            sql = "Select id_arquivo From debito_conta_pjbank_arquivos Where id_debito = @p_ID and id_arquivo = @p_NomeArquivo";
        }

        DbCommand oCmd = DAL.Cria_Comando(sql);
        oCmd.CommandType = CommandType.Text;

        DbParameter[] oParm = new DbParameter[2];
        oParm[0] = DAL.Cria_Parametro("@p_ID");
        oParm[0].Value = _temControleDoctos ? id_catalogo : (decimal?)id_debito;

        oParm[1] = DAL.Cria_Parametro("@p_NomeArquivo");
        oParm[1].Value = id_arquivo;

        oCmd.Parameters.AddRange(oParm);
        DAL.ExecuteQuery(ref oCmd, ref dt);
        return (dt.Rows.Count > 0);
    }

    private string Decrypt(string texto)
    {
        // Decrypts a stored credential with SolvaDex.CryptorEngine; the second argument is always
        // true here.
        return SolvaDex.CryptorEngine.Decrypt(texto, true);
    }

    /// <summary>
    /// Splits a message at its last ']' into the text after it and a location made of the context
    /// plus the bracketed prefix. For "[PJBank_Pagamento.GravarLog] erro" with context "[X]" this
    /// gives msg " erro" and local "[X] [PJBank_Pagamento.GravarLog]".
    /// </summary>
    private (string msg, string local) ExtrairInfoExcecao(Exception ex, string contexto)
    {
        string msgReal = ex.Message;
        string localReal = contexto;

        // A message without ']', or one ending in ']', is kept whole, with the context alone as
        // the location.
        if (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1)
        {
            int lastBracketIndex = ex.Message.LastIndexOf("]") + 1;
            msgReal = ex.Message.Substring(lastBracketIndex);
            localReal = contexto + ' ' + ex.Message.Substring(0, lastBracketIndex);
        }

        return (msgReal, localReal);
    }

    /// <summary>
    /// Only suppresses finalization; no resource is released.
    /// </summary>
    public void Dispose() { GC.SuppressFinalize(this); }
}
