/*
 * Runs PJBank.Processamento, AgenciaPropria and the paid-receipts report end to end inside a
 * PJBankAmbiente. Each test queues canned result tables on amb.Banco, keyed by procedure or table
 * name. It runs the code once or more, then checks two records: the HTTP requests and accounts
 * kept by amb.Servidor, and the database commands amb.Banco logs as "EXEC NAME | @p_x=v" lines.
 * The static column arrays and helpers build those tables, and each row's field order must match
 * its column list. Multi-pass tests swap responses between runs, so each pass sees only its own
 * work and reads ids or encrypted credentials captured from earlier commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SIGADMProcessos_SyvaVia;
using Xunit;

namespace ObteRa.Tests
{
    // Integração PJBank (jobs do PJBank.Processamento) contra o stand-in (stubs/servers PJBankServer).
    public class PJBankTests
    {
        /// <summary>
        /// Account columns for the boleto registration list, as alternating name and type entries,
        /// 22 columns in all; every row given for this table must supply one value per column in
        /// this exact order.
        /// </summary>
        private static readonly object[] ColunasConta =
        {
            "idRemessa", typeof(int), "sistema", typeof(int), "codigo_titular", typeof(int), "conta_bancaria", typeof(int), "inscricao", typeof(decimal),
            "credencial_codif", typeof(string), "chave_codif", typeof(string), "id_credencial", typeof(int), "tarifa_boleto", typeof(decimal),
            "empresa", typeof(string), "conta_corrente", typeof(string), "cod_agencia", typeof(string), "banco", typeof(string), "tipo_conta", typeof(string),
            "endereco", typeof(string), "bairro", typeof(string), "cidade", typeof(string), "estado", typeof(string), "cep", typeof(string),
            "dados_repasse", typeof(string), "nome_repasse", typeof(string), "inscricao_repasse", typeof(string)
        };

        /// <summary>
        /// Receipt columns in the same name/type form, 33 in all; Recibo builds its rows in this
        /// exact order, so adding a column here means adding its value at the same position there.
        /// </summary>
        private static readonly object[] ColunasRecibo =
        {
            "idRemessa", typeof(int), "recibo", typeof(int), "conta_bancaria", typeof(int), "id_credencial", typeof(int), "condominio", typeof(int),
            "sistema", typeof(int), "inscricao", typeof(decimal), "protesto", typeof(bool), "id_reserva_jaldatix", typeof(string), "isento", typeof(string),
            "vencimento", typeof(DateTime), "valor_titulo", typeof(decimal), "vr_juros", typeof(decimal), "dias_multa", typeof(int), "vr_multa", typeof(decimal),
            "vr_desconto", typeof(decimal), "dias_desconto", typeof(int), "vr_desconto2", typeof(decimal), "dias_desconto2", typeof(int),
            "nome_pagador", typeof(string), "email_pagador", typeof(string), "telefone_pagador", typeof(string), "celular_pagador", typeof(string),
            "cnpjcpf_pagador", typeof(string), "endereco_pagador", typeof(string), "complemento_pagador", typeof(string), "numero_pagador", typeof(string),
            "bairro_pagador", typeof(string), "cidade_pagador", typeof(string), "estado_pagador", typeof(string), "cep_pagador", typeof(string),
            "data_limite_pjbank", typeof(bool), "dias_limite", typeof(string)
        };

        /// <summary>
        /// Builds one receipt row for remessa 40 and account 3, the same ids the account row in
        /// BoletosARegistrar uses, with holder 12 and system 88, a due date ten days from today and
        /// a null id_credencial; only the receipt number and face value vary.
        /// </summary>
        private static object[] Recibo(int recibo, decimal valor)
        {
            return new object[]
            {
                40, recibo, 3, DBNull.Value, 12, 88, 12345678000199m, false, "", "0",
                DateTime.Today.AddDays(10), valor, 0.5m, 1, 2m, 0m, 0, 0m, 0,
                "Maria da Silva", "maria@exemplo.com.br", "1133334444", "11999998888", "12345678909", "Rua das Flores", "ap 12", "100",
                "Centro", "Sao Paulo", "SP", "01001-000", false, ""
            };
        }

        /// <summary>
        /// Document and admin tables of the digital-account list; the tests pass them with no rows,
        /// so only the account row carries data.
        /// </summary>
        private static readonly object[] ColunasDocs = { "id", typeof(int), "documento", typeof(byte[]), "credencial_codif", typeof(string), "chave_codif", typeof(string), "tipo_doc", typeof(string), "nome_doc", typeof(string) };
        private static readonly object[] ColunasAdms = { "id", typeof(int), "excluir", typeof(int), "email", typeof(string), "credencial_codif", typeof(string), "chave_codif", typeof(string) };
        /// <summary>
        /// Digital-account columns, 17 in all; ContaDigitalAAbrir fills every one and leaves both
        /// encrypted credential columns blank.
        /// </summary>
        private static readonly object[] ColunasContaDigital =
        {
            "id", typeof(int), "nome_empresa", typeof(string), "nome_condo", typeof(string), "administradora", typeof(string), "cnpj", typeof(string),
            "cep", typeof(string), "endereco", typeof(string), "numero", typeof(string), "bairro", typeof(string), "complemento", typeof(string),
            "cidade", typeof(string), "estado", typeof(string), "ddd", typeof(string), "telefone", typeof(string), "email", typeof(string),
            "credencial_codif", typeof(string), "chave_codif", typeof(string)
        };

        /// <summary>Conta digital 5 pedida no sistema e ainda não aberta no banco.</summary>
        private static void ContaDigitalAAbrir(PJBankAmbiente amb)
        {
            // The list procedure answers with three tables in this order: accounts, documents,
            // admins; the one account row is id 5.
            amb.Banco.Resposta("GLBSP_PJBANK_CONTAS_DIGITAIS_LISTA",
                PJBankAmbiente.Tabela("ContasDigitais", ColunasContaDigital, new object[]
                {
                    5, "Condominio Jardim", "", "False", "12345678000199", "01001-000", "Rua A", "10", "Centro", "", "Sao Paulo", "SP", "11", "30303030",
                    "sindico@exemplo.com.br", "", ""
                }),
                PJBankAmbiente.Tabela("Documentos", ColunasDocs), PJBankAmbiente.Tabela("Admins", ColunasAdms));
        }

        /// <summary>Remessa 40 da conta 3 (sem credencial ainda) com os recibos dados.</summary>
        private static void BoletosARegistrar(PJBankAmbiente amb, params object[][] recibos)
        {
            // The list answer is three tables: the remessa ids, the account row (remessa 40,
            // system 88, holder 12, account 3, empty encrypted credentials, null id_credencial and
            // tarifa_boleto) and the receipt rows passed in.
            amb.Banco.Resposta("GLBSP_PJBANK_BOLETOS_REGISTRAR_LISTA",
                PJBankAmbiente.Tabela("Remessas", new object[] { "idRemessa", typeof(int) }, new object[] { 40 }),
                PJBankAmbiente.Tabela("ContaCorrente", ColunasConta, new object[]
                {
                    40, 88, 12, 3, 12345678000199m, "", "", DBNull.Value, DBNull.Value, "Condominio Jardim", "12345-6", "0001", "341", "corrente",
                    "Rua A 10", "Centro", "Sao Paulo", "SP", "01001000", "False", "", ""
                }),
                PJBankAmbiente.Tabela("Recibos", ColunasRecibo, recibos));
            // Canned insert results in the p_ID_Inserido column: the credential insert returns id
            // 7 and each sent-boleto record returns id 90.
            amb.Banco.Resposta("credenciais_pjbank", PJBankAmbiente.Tabela("t", new object[] { "p_ID_Inserido", typeof(int) }, new object[] { 7 }));
            amb.Banco.Resposta("GLBSP_PJBANK_BOLETOS_ENVIADOS", PJBankAmbiente.Tabela("t", new object[] { "p_ID_Inserido", typeof(int) }, new object[] { 90 }));
        }

        /// <summary>Pagamento Pix 7 (lançamento 3301) da conta digital dada, que deixa a lista quando é enviado.</summary>
        private static void PagamentoAEnviar(PJBankAmbiente amb, string credencialCodif, string chaveCodif)
        {
            // Path of the file under amb.Banco.Pasta that the payment-list procedure is read from.
            string lista = System.IO.Path.Combine(amb.Banco.Pasta, "GLBSP_PJBANK_PAGAMENTOS_LISTA.xml");
            // One Pix payment row: id 7, launch 3301, 250.75, due and paid today, with the
            // caller's encrypted credentials and a blank id_operacao; the documents table has no
            // rows.
            amb.Banco.Resposta("GLBSP_PJBANK_PAGAMENTOS_LISTA",
                PJBankAmbiente.Tabela("Pagamentos", new object[]
                {
                    "id", typeof(int), "nrolancto", typeof(int), "valor", typeof(decimal), "data_pagamento", typeof(DateTime), "vencimento", typeof(DateTime),
                    "favorecido", typeof(string), "cnpj_favorecido", typeof(string), "historico", typeof(string), "notificacao_imediata", typeof(string),
                    "tipo_pagto", typeof(string), "tipo_chave_pix", typeof(string), "chave_pix", typeof(string), "credencial_codif", typeof(string),
                    "chave_codif", typeof(string), "id_operacao", typeof(string)
                }, new object[] { 7, 3301, 250.75m, DateTime.Today, DateTime.Today, "Limpeza Ltda", "98765432000110", "Servico de limpeza - dezembro", "True",
                                  "P", "03", "limpeza@exemplo.com.br", credencialCodif, chaveCodif, "" }),
                PJBankAmbiente.Tabela("Documentos", new object[] { "nrolancto", typeof(int) }));
            // When the server handles a POST to a digital account's /transacoes, which is the
            // payment send, the list file is deleted, so later passes in the same test no longer
            // see this payment and do not send it again.
            amb.Servidor.AoAtender = r => { if (r.StartsWith("POST") && r.EndsWith("/transacoes") && r.Contains("/contadigital/")) System.IO.File.Delete(lista); };
        }

        /// <summary>
        /// Each call builds a fresh Log on the test database for process 1047, so every PJBank
        /// instance gets its own log object.
        /// </summary>
        private static Log LogProcesso(PJBankAmbiente amb)
        {
            return new Log(amb.Banco.StringConexao, "glbSigadmProcesso", 1047);
        }

        /// <summary>Valor do parâmetro gravado no comando (commands.log) que contém o texto dado.</summary>
        private static string Parametro(IEnumerable<string> comandos, string contem, string parametro)
        {
            // Takes the last matching command, so a procedure run once per pass yields its most
            // recent call; throws if none match.
            string linha = comandos.Last(c => c.Contains(contem));
            // Logged commands are fields joined by " | "; matching on name plus "=" keeps "@p_id"
            // from hitting "@p_id_unico=…". Example: "EXEC X | @p_recibo=501 | @p_id_unico=1002"
            // with "@p_recibo" gives "501"; a missing field throws.
            string campo = linha.Split(new[] { " | " }, StringSplitOptions.None).First(p => p.StartsWith(parametro + "="));
            // Drops the name and the "=", leaving the rest of the field as the value.
            return campo.Substring(parametro.Length + 1);
        }

        [Fact]
        public void Boleto_registrado_consultado_pago_e_cancelado()
        {
            using (var amb = new PJBankAmbiente())
            {
                // Conta sem credencial ainda: o processamento cria a credencial no banco e registra os dois recibos da remessa
                BoletosARegistrar(amb, Recibo(501, 150m), Recibo(502, 80m));

                // First pass, called with true: expected to create one credential for CNPJ
                // 12345678000199, register receipts 501 and 502 in that order and query each back.
                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(true);

                // Single fails unless exactly one credential was created; its Key is the plain
                // credential and its Value holds the posted data and boletos.
                var credencial = amb.Servidor.Credenciais.Single();
                Assert.Equal("12345678000199", credencial.Value.Dados["cnpj"]);
                List<Dictionary<string, object>> boletos = credencial.Value.Boletos;
                Assert.Equal(new[] { "501", "502" }, boletos.Select(b => (string)b["pedido_numero"]));
                // Value is sent as text with no trailing zeros, so 150m becomes "150".
                Assert.Equal("150", boletos[0]["valor"]);
                // Due date is sent month first with a four-digit year, ten days ahead as Recibo
                // sets it.
                Assert.Equal(DateTime.Today.AddDays(10).ToString("MM/dd/yyyy"), boletos[0]["vencimento"]);
                // Consultado depois do registro (QR Code) e gravado com o id único do banco
                string id501 = (string)boletos[0]["id_unico"];
                Assert.Contains(amb.Servidor.Requisicoes, r => r == "GET /api/v1/recebimentos/" + credencial.Key + "/transacoes/" + id501);
                string[] comandos = amb.Banco.Comandos();
                // Filtering on @p_recibo=501 first picks that receipt's sent-boleto record rather
                // than 502's; its stored id and QR code link must equal what the server returned.
                Assert.Equal(id501, Parametro(comandos.Where(c => c.Contains("@p_recibo=501")), "GLBSP_PJBANK_BOLETOS_ENVIADOS", "@p_id_unico"));
                Assert.Equal((string)boletos[0]["qrcode"], Parametro(comandos.Where(c => c.Contains("@p_recibo=501")), "GLBSP_PJBANK_BOLETOS_ENVIADOS", "@p_link_qr_code"));

                // O pagador paga o 501 no banco; o 502 é pedido para cancelar
                string credencialCodif = Parametro(comandos, "Insert Into credenciais_pjbank", "@p_credencial_codif");
                // Both encrypted values come from the credential insert logged by the first pass
                // and are reused as input rows for the second pass.
                string chaveCodif = Parametro(comandos, "Insert Into credenciais_pjbank", "@p_chave_codif");
                // Decrypting with the same flag, true, must give back the server's credential, so
                // the program stores it encrypted with CryptorEngine.
                Assert.Equal(credencial.Key, SolvaDex.CryptorEngine.Decrypt(credencialCodif, true));
                // Marks 501 paid for 150 today on the server before the second pass runs.
                amb.Servidor.MarcarPago(credencial.Key, 501, 150m, DateTime.Today);
                // Empty tables with the same layouts, so the second pass has nothing left to
                // register.
                amb.Banco.Resposta("GLBSP_PJBANK_BOLETOS_REGISTRAR_LISTA",
                    PJBankAmbiente.Tabela("Remessas", new object[] { "idRemessa", typeof(int) }),
                    PJBankAmbiente.Tabela("ContaCorrente", ColunasConta), PJBankAmbiente.Tabela("Recibos", ColunasRecibo));
                // Cancel list with one row: record id 91 for receipt 502, using the credentials
                // captured above.
                amb.Banco.Resposta("GLBSP_PJBANK_BOLETOS_CANCELAR_LISTA", PJBankAmbiente.Tabela("t",
                    new object[] { "id", typeof(int), "recibo", typeof(int), "credencial_codif", typeof(string), "chave_codif", typeof(string), "id_reserva_jaldatix", typeof(string) },
                    new object[] { 91, 502, credencialCodif, chaveCodif, "" }));
                // Open receipts for the credential, keyed by both boletos' nosso_numero parsed to
                // int; both are listed, but only 501 is paid.
                amb.Banco.Resposta("GLBSP_PJBANK_RECIBOS_ABERTO_LISTA",
                    PJBankAmbiente.Tabela("Credenciais", new object[] { "credencial_codif", typeof(string), "chave_codif", typeof(string) }, new object[] { credencialCodif, chaveCodif }),
                    PJBankAmbiente.Tabela("Recibos", new object[] { "nossonumero", typeof(int) }, new object[] { int.Parse((string)boletos[0]["nosso_numero"]) }, new object[] { int.Parse((string)boletos[1]["nosso_numero"]) }));

                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(false);

                // The server marks a canceled boleto with a cancelado key, and only 502 may carry
                // it.
                Assert.True(boletos[1].ContainsKey("cancelado"));
                Assert.False(boletos[0].ContainsKey("cancelado"));
                comandos = amb.Banco.Comandos();
                // Single: exactly one receipt write across both passes, the payment of 501 with
                // its id_unico and value 150.
                string recebimento = comandos.Single(c => c.Contains("GLBSP_PJBANK_BOLETOS_RECEBIMENTO"));
                Assert.Contains("@p_id_Unico=" + id501, recebimento);
                Assert.Contains("@p_recibo=501", recebimento);
                Assert.Contains("@p_valor_pago=150", recebimento);
                // Cancellation is confirmed to the tracking procedure for record 91 with the bank
                // confirmation flag True.
                Assert.Contains(comandos, c => c.StartsWith("EXEC GSG_ACOMP_COBRANCA_BANCARIA_ONLINE_CANCELAMENTO_PROC") && c.Contains("@p_Id_Recibo=91") && c.Contains("@p_Confirm_Banco=True"));
            }
        }

        [Fact]
        public void Boleto_recusado_pelo_banco_grava_o_erro_sem_repetir_o_pedido()
        {
            using (var amb = new PJBankAmbiente())
            {
                // Face value 0 is the case the server refuses, answering code 400 with "Valor
                // inválido".
                BoletosARegistrar(amb, Recibo(503, 0m));

                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(true);

                // Só os códigos 0 e 900 repetem o pedido; a recusa (400) fica gravada no recibo
                Assert.Single(amb.Servidor.Requisicoes.Where(r => r.StartsWith("POST") && r.EndsWith("/transacoes")));
                // The refused boleto is not kept on the credential, although the credential itself
                // was created.
                Assert.Empty(amb.Servidor.Credenciais.Single().Value.Boletos);
                // Exactly one sent-boleto record, holding the error code and its description in
                // adjacent fields.
                string erro = amb.Banco.Comandos().Single(c => c.StartsWith("EXEC GLBSP_PJBANK_BOLETOS_ENVIADOS"));
                Assert.Contains("@p_recibo=503", erro);
                Assert.Contains("@p_cod_erro=400 | @p_descr_erro=Valor inválido", erro);
            }
        }

        [Fact]
        public void Pagamento_enviado_aprovado_e_comprovante_baixado()
        {
            using (var amb = new PJBankAmbiente())
            {
                // Creates a digital account on the server with balance 1000; the array holds the
                // credential, then the key, and both are encrypted here as the database would keep
                // them.
                string[] conta = amb.Servidor.NovaContaDigital("12345678000199", 1000m);
                string credencialCodif = SolvaDex.CryptorEngine.Encrypt(conta[0], true), chaveCodif = SolvaDex.CryptorEngine.Encrypt(conta[1], true);
                PagamentoAEnviar(amb, credencialCodif, chaveCodif);

                // Single pass: the payment is posted to the account's /transacoes, and the hook
                // then removes it from the list.
                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(false);

                var pagamento = amb.Servidor.Pagamentos.Single();
                Assert.Equal(conta[0], pagamento.Value.Credencial);
                // Amount goes out with a dot as decimal separator, and launch number 3301 as the
                // identifier.
                Assert.Equal("250.75", pagamento.Value.Dados["valor"]);
                Assert.Equal("limpeza@exemplo.com.br", pagamento.Value.Dados["pix_chave"]);
                Assert.Equal("3301", pagamento.Value.Dados["identificador"]);
                // The server's payment key is stored as @p_id_processo in the sent-payment record.
                Assert.Equal(pagamento.Key, Parametro(amb.Banco.Comandos(), "GLBSP_PJBANK_PAGAMENTOS_ENVIADOS", "@p_id_processo"));

                // Aprovado no banco: a consulta grava a nova situação e o comprovante é baixado para a tabela do lançamento
                amb.Servidor.AprovarPagamento(pagamento.Key);
                // Situation row for payment 7 still shows the waiting message; the next pass must
                // replace it with the server's new status.
                amb.Banco.Resposta("Sgpagamentos_Online_Lancamentos", PJBankAmbiente.Tabela("t", new object[]
                    { "id", typeof(int), "id_processo", typeof(string), "msg_ocorrencia", typeof(string), "credencial_codif", typeof(string), "chave_codif", typeof(string) },
                    new object[] { 7, pagamento.Key, "Pagamento aguardando aprovação", credencialCodif, chaveCodif }));
                // Receipt link row for the same process id and launch 3301, with the other fields
                // passed as given.
                amb.Banco.Resposta("GLBSP_PJBANK_VINCULA_COMPROVANTES", PJBankAmbiente.Tabela("t", new object[]
                    {
                        "id_processo", typeof(string), "credencial_codif", typeof(string), "chave_codif", typeof(string), "comprovante_ficha", typeof(string),
                        "Id_Lcto", typeof(int), "usuario", typeof(string), "nro_copia", typeof(int), "Id_Catalogo", typeof(int), "Id_Docto", typeof(int)
                    }, new object[] { pagamento.Key, credencialCodif, chaveCodif, "0", 3301, "teste", 1, 0, 0 }));

                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(false);

                string[] comandos = amb.Banco.Comandos();
                // After approval, the situation update carries the text "Pagamento efetivado".
                Assert.Contains(comandos, c => c.Contains("Update Sgpagamentos_Online_Lancamentos Set msg_ocorrencia") && c.Contains("@p_Msg=Pagamento efetivado"));
                // Exactly one receipt insert, named comprovante_<process id>.pdf and linked to
                // launch 3301.
                string comprovante = comandos.Single(c => c.Contains("Insert Into Sgpagamentos_Online_Comprovantes"));
                Assert.Contains("@p_idLanctoOnline=3301", comprovante);
                Assert.Contains("@p_nome_arquivo=comprovante_" + pagamento.Key + ".pdf", comprovante);
                // @p_arquivo holds the PDF as hex text; Hex turns it into bytes, and code page
                // 28591 maps each byte to one character, so the header and the payee name can be
                // matched as text.
                string pdf = System.Text.Encoding.GetEncoding(28591).GetString(Hex(Parametro(new[] { comprovante }, "Insert", "@p_arquivo")));
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("Limpeza Ltda", pdf);
            }
        }

        [Fact]
        public void Conta_digital_e_conta_rendimento_criadas_e_consultadas()
        {
            using (var amb = new PJBankAmbiente())
            {
                ContaDigitalAAbrir(amb);

                // 1ª passada: a conta digital é aberta no banco e a credencial gravada (cifrada) na conta 5
                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(false);

                // One account opened, with the name from the row; the server gives it agency 1311.
                var digital = amb.Servidor.ContasDigitais.Single();
                Assert.Equal("Condominio Jardim", digital.Value.Dados["nome_empresa"]);
                Assert.Equal("1311", digital.Value.Dados["agencia"]);
                string[] comandos = amb.Banco.Comandos();
                // Credential and key both come from the one update that sets credencial_codif, and
                // each must decrypt to the server's credential and key.
                string credencialCodif = Parametro(comandos, "Set credencial_codif = @p_credencial_codif", "@p_credencial_codif");
                string chaveCodif = Parametro(comandos, "Set credencial_codif = @p_credencial_codif", "@p_chave_codif");
                Assert.Equal(digital.Key, SolvaDex.CryptorEngine.Decrypt(credencialCodif, true));
                Assert.Equal(digital.Value.Chave, SolvaDex.CryptorEngine.Decrypt(chaveCodif, true));

                // 2ª passada: a conta digital é consultada; a conta rendimento pedida para ela é aberta
                amb.Banco.Resposta("GLBSP_PJBANK_CONTAS_DIGITAIS_LISTA", PJBankAmbiente.Tabela("ContasDigitais", ColunasContaDigital),
                    PJBankAmbiente.Tabela("Documentos", ColunasDocs), PJBankAmbiente.Tabela("Admins", ColunasAdms));
                // The account list above is emptied so account 5 is not opened again; the account
                // is now offered for query with its stored encrypted credentials and cod_banco 0.
                amb.Banco.Resposta("atbconta_pjbank", PJBankAmbiente.Tabela("t", new object[]
                    {
                        "id", typeof(int), "credencial", typeof(string), "chave", typeof(string), "chave_webhook", typeof(string), "credencial_codif", typeof(string),
                        "chave_codif", typeof(string), "cod_banco", typeof(int)
                    }, new object[] { 5, "", "", "", credencialCodif, chaveCodif, 0 }));
                // Rendimento request id 8 for digital account 5, with the same encrypted
                // credential; the second pass opens it on the server.
                amb.Banco.Resposta("Atbconta_Pjbank_Rendimento", PJBankAmbiente.Tabela("t", new object[]
                    { "id", typeof(int), "id_cta_digital", typeof(int), "nome", typeof(string), "cnpj", typeof(string), "credencial_codif", typeof(string) },
                    new object[] { 8, 5, "Reserva de obras", "12345678000199", credencialCodif }));

                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(false);

                comandos = amb.Banco.Comandos();
                // Last status update for account 5: bank 301 and the account number the server
                // assigned.
                string status = comandos.Last(c => c.Contains("Set cod_banco = @p_banco"));
                Assert.Contains("@p_Id=5", status);
                Assert.Contains("@p_banco=301", status);
                Assert.Contains("@p_conta_corrente=" + digital.Value.Dados["conta"], status);
                // Exactly one rendimento account, linked to the digital account's credential.
                var rendimento = amb.Servidor.ContasRendimento.Single();
                Assert.Equal(digital.Key, rendimento.Value.ContaDigital);
                Assert.Equal("Reserva de obras", rendimento.Value.Dados["nome"]);
                // The rendimento credential is written encrypted, and decrypting it gives the
                // server's key for the new account.
                string credRendCodif = Parametro(comandos, "Update Atbconta_Pjbank_Rendimento Set credencial = @p_Credencial", "@p_Credencial");
                Assert.Equal(rendimento.Key, SolvaDex.CryptorEngine.Decrypt(credRendCodif, true));

                // 3ª passada: a conta digital recebe 1.000,00; um aporte de 100,00 é enviado e o saldo da conta rendimento é consultado
                amb.Servidor.Depositar(digital.Key, 1000m);
                // After a deposit of 1000, launch 1 moves 100 (operation A) from the digital
                // account to rendimento account 8, so the balances end at 100 and 1000 - 100 =
                // 900.
                amb.Banco.Resposta("Atbconta_Pjbank_Rend_Lctos", PJBankAmbiente.Tabela("t", new object[]
                    {
                        "id", typeof(int), "valor", typeof(decimal), "operacao", typeof(string), "email_solicitante", typeof(string),
                        "credencial_cta_digital", typeof(string), "credencial_cta_rend", typeof(string)
                    }, new object[] { 1, 100m, "A", "sindico@exemplo.com.br", credencialCodif, credRendCodif }));
                // Rendimento account 8 is now listed for a balance query; this replaces the
                // earlier response, which had a different layout.
                amb.Banco.Resposta("Atbconta_Pjbank_Rendimento", PJBankAmbiente.Tabela("t", new object[]
                    { "id", typeof(int), "credencial_cta_digital", typeof(string), "credencial_cta_rend", typeof(string) },
                    new object[] { 8, credencialCodif, credRendCodif }));

                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(false);

                Assert.Equal(100m, rendimento.Value.Saldo);
                Assert.Equal(900m, digital.Value.Saldo);
                comandos = amb.Banco.Comandos();
                // Launch 1 gets the operation id the server returned.
                Assert.Contains(comandos, c => c.Contains("Update Atbconta_Pjbank_Rend_Lctos Set id_operacao") && c.Contains("@p_Id=1"));
                // Latest balance write for account 8 records 100.
                string saldo = comandos.Last(c => c.Contains("Update atbconta_pjbank_rendimento Set saldo"));
                Assert.Contains("@p_Saldo=100", saldo);
                Assert.Contains("@p_Id_Cta_Rend=8", saldo);
            }
        }

        [Fact]
        public void Relatorio_de_recibos_pagos_traz_o_arquivo_do_banco()
        {
            using (var amb = new PJBankAmbiente())
            {
                // Boletos registrados na credencial (direto no stand-in) e um deles pago
                string[] cred = amb.Servidor.NovaCredencial("12345678000199");
                // NovaCredencial returned the credential, then the key; boletos 501 and 502 are
                // registered through the client library directly, so PJBank.Processamento has no
                // part in this test.
                var sdk = new GoPJBank.Boletos_PJBank(amb.Servidor.Url, "senha", false);
                foreach (int pedido in new[] { 501, 502 })
                    Assert.True(sdk.Gera_Boleto(new GoPJBank.PJ_Boleto { pedido_numero = pedido.ToString(), valor = "150.00", vencimento = DateTime.Today.ToString("MM/dd/yyyy") }, cred[0]));
                // 501 is paid yesterday, which falls inside the five-day window given to the
                // report.
                amb.Servidor.MarcarPago(cred[0], 501, 150m, DateTime.Today.AddDays(-1));
                // Report parameter row: the date window, the encrypted credential pair, account 3
                // and the holder CNPJ.
                amb.Banco.Resposta("CNDSP_RELACAO_RECIBOS_PAGOS_PJBANK", PJBankAmbiente.Tabela("t", new object[]
                    {
                        "data_inicial", typeof(DateTime), "data_final", typeof(DateTime), "credencial_codif", typeof(string), "chave_codif", typeof(string),
                        "conta_bancaria", typeof(int), "cnpj_titular", typeof(string)
                    }, new object[] { DateTime.Today.AddDays(-5), DateTime.Today, SolvaDex.CryptorEngine.Encrypt(cred[0], true), SolvaDex.CryptorEngine.Encrypt(cred[1], true), 3, "12345678000199" }));

                PapeisTeste.Ativar();
                var rel = new LiqCnd.RelRecibosPagosPJBank(12, 12, DateTime.Today.AddDays(-5), DateTime.Today, null, "teste", 85, null, null, 'N');
                var processo = new LiqCnd.RelRecibosPagosPJBankProcess(rel) { StringConexao = amb.Banco.StringConexao };
                System.Collections.ArrayList arquivos = processo.Imprimir();

                // Exactly one file; its name joins the account number padded to four digits (3
                // becomes 0003) and the CNPJ.
                var arquivo = (SyvaVia.TipoArquivo)arquivos.Cast<object>().Single();
                Assert.Equal("RelRecibosPagosPJBank_CTA0003_CNPJ12345678000199.pdf", arquivo.Nome);
                Assert.Equal(arquivo.Nome, processo.NomeArqSaida());
                // Relatorio returns bytes, and decoding them one byte per character allows text
                // checks: paid 501 appears as "501;" and unpaid 502 does not.
                string pdf = System.Text.Encoding.GetEncoding(28591).GetString((byte[])processo.Relatorio());
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("501;", pdf);
                Assert.DoesNotContain("502;", pdf);
                // Usuário sem papel de administrador: a lista de credenciais é a da sua carteira
                Assert.Contains(amb.Banco.Comandos(), c => c.StartsWith("EXEC CNDSP_RELACAO_RECIBOS_PAGOS_PJBANK") && c.Contains("@p_Codigo_Inicial=12") && c.EndsWith("@p_UserName=teste"));
            }
        }

        [Fact]
        public void Processamento_roda_as_quatro_etapas_em_ordem()
        {
            using (var amb = new PJBankAmbiente())
            {
                // Uma pendência em cada etapa: conta rendimento, conta digital, pagamento e boleto
                string[] digital = amb.Servidor.NovaContaDigital("11222333000181", 500m);
                string credencialCodif = SolvaDex.CryptorEngine.Encrypt(digital[0], true), chaveCodif = SolvaDex.CryptorEngine.Encrypt(digital[1], true);
                amb.Banco.Resposta("Atbconta_Pjbank_Rendimento", PJBankAmbiente.Tabela("t", new object[]
                    { "id", typeof(int), "id_cta_digital", typeof(int), "nome", typeof(string), "cnpj", typeof(string), "credencial_codif", typeof(string) },
                    new object[] { 8, 4, "Reserva", "11222333000181", credencialCodif }));
                ContaDigitalAAbrir(amb);
                PagamentoAEnviar(amb, credencialCodif, chaveCodif);
                BoletosARegistrar(amb, Recibo(501, 150m));

                // One pass, called with false, must handle every stage.
                new PJBank(amb.Banco.StringConexao, "teste", LogProcesso(amb)).Processamento(false);

                // The POST order shows the stage order: rendimento account, digital account
                // opening, payment, then credential creation and boleto registration.
                string[] envios = amb.Servidor.Requisicoes.Where(r => r.StartsWith("POST")).ToArray();
                Assert.Equal(new[]
                {
                    "POST /api/v1/contadigital/" + digital[0] + "/contarendimento",
                    "POST /api/v1/contadigital",
                    "POST /api/v1/contadigital/" + digital[0] + "/transacoes",
                    "POST /api/v1/recebimentos",
                    "POST /api/v1/recebimentos/" + amb.Servidor.Credenciais.Single().Key + "/transacoes"
                }, envios);
                // Log lines are filtered out of the command record; the first must be the start
                // message and the last the end message.
                string[] log = amb.Banco.Comandos().Where(c => c.Contains("glbSigadmProcessoLog")).ToArray();
                Assert.Contains("Início do processamento do PJBank", log.First());
                Assert.Contains("Término do processamento do PJBank", log.Last());
            }
        }

        [Fact]
        public void Agencia_da_licenca_consultada_no_middleware()
        {
            using (var amb = new PJBankAmbiente())
            {
                // Cliente sem agência gravada: a agência vem da consulta pela licença (código 0 na licença vazia)
                amb.Banco.Parametros("GLB");
                // Agency 2202 with tariff 1.9 is the server's answer for license code 0.
                amb.Servidor.Agencias["0"] = new PJBankServer.Agencia { Numero = "2202", Tarifa = 1.9m };

                // For an agency other than 1311, AgenciaPropria queries the middleware endpoint
                // and writes the agency, encrypted, under [PJB]PJBank_agencia_cliente.
                Assert.True(new PJBank(amb.Banco.StringConexao, "teste").AgenciaPropria());
                Assert.Contains("GET /Producao/PJBank/ConsultaAgencia", amb.Servidor.Requisicoes);
                string gravado = amb.Banco.Comandos().Single(c => c.StartsWith("EXEC GLBSP_PARAMSISTEMA_OPERACAO"));
                Assert.Contains("@p_CHAVE=[PJB]PJBank_agencia_cliente | @p_VALOR=" + SolvaDex.CryptorEngine.Encrypt("2202", true), gravado);

                // A agência padrão da produção (1311) não é própria e não se grava
                amb.Servidor.Agencias["0"].Numero = "1311";
                Assert.False(new PJBank(amb.Banco.StringConexao, "teste").AgenciaPropria());
                // The command record is cumulative, so a count of one means no second write was
                // made for 1311.
                Assert.Single(amb.Banco.Comandos().Where(c => c.StartsWith("EXEC GLBSP_PARAMSISTEMA_OPERACAO")));
            }
        }

        /// <summary>
        /// Converts the hex text after a two-character prefix into bytes, two digits per byte:
        /// "0x41FF" gives 65 and 255. An odd digit count drops the last digit, and a string shorter
        /// than two characters throws.
        /// </summary>
        private static byte[] Hex(string valor)
        {
            string h = valor.Substring(2);
            return Enumerable.Range(0, h.Length / 2).Select(i => Convert.ToByte(h.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
