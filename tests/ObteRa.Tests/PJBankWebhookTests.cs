/*
 * Calls the webhook handlers for boleto payments, digital-account movements and the
 * InadimplenciaZero guarantor directly with JSON text, inside an Ambiente that records database
 * commands and answers queries with canned tables. Each test checks the XML status the handler
 * returns and the exact procedure parameters it logged. Those parameters show how JSON text, dates
 * and numbers are converted before saving.
 */
using System.Linq;
using System.Xml;
using Xunit;

namespace ObteRa.Tests
{
    // Avisos (webhooks) do PJBank gravados no banco de dados.
    public class PJBankWebhookTests
    {
        [Fact]
        public void Webhook_Boletos_grava_o_recebimento_do_boleto()
        {
            using (var amb = new Ambiente())
            {
                // Recibo sem reserva no portal
                amb.Resposta("cndrecib", Ambiente.Tabela("t", new[] { "p_Reserva" }, new object[] { "" }));
                // tipo is passed by ref, and the handler sets it to the JSON tipo.
                string tipo = null;
                // Dates arrive as month/day/year text, and the logged parameters show them parsed
                // month first; amounts are strings and are stored unchanged, with their two
                // decimals.
                string json = "{\"tipo\":\"recebimento_boleto\",\"pedido_numero\":\"501\",\"id_unico\":\"1002\",\"nosso_numero\":\"1002\"," +
                              "\"valor_pago\":\"150.00\",\"valor_liquido\":\"147.50\",\"valor_tarifa\":\"2.50\"," +
                              "\"data_pagamento\":\"12/10/2026\",\"data_credito\":\"12/11/2026 08:30:00\",\"credencial\":\"abc\"}";

                // The receipt number passed in must match pedido_numero in the JSON.
                XmlDocument ret = new PJBank_Cobranca("teste").Webhook_Boletos(json, 501, ref tipo);

                Assert.Equal("200", ret.SelectSingleNode("/CD/status").InnerText);
                Assert.Equal("recebimento_boleto", tipo);
                string gravado = amb.Comandos().Single(c => c.StartsWith("EXEC GLBSP_PJBANK_BOLETOS_RECEBIMENTO"));
                // The whole command is compared, so parameter order, duplicado False and
                // nosso_numero are all fixed.
                Assert.Equal("EXEC GLBSP_PJBANK_BOLETOS_RECEBIMENTO | @p_id_Unico=1002 | @p_recibo=501 | @p_data_pagto=2026-12-10 00:00:00 | " +
                             "@p_data_credito=2026-12-11 08:30:00 | @p_valor_pago=150.00 | @p_valor_liquido=147.50 | @p_valor_tarifa=2.50 | " +
                             "@p_duplicado=False | @p_nosso_numero=1002", gravado);

                // Aviso de outro boleto: recusado sem gravar nada
                ret = new PJBank_Cobranca("teste").Webhook_Boletos(json, 502, ref tipo);
                // Receipt 502 does not match pedido_numero 501: the status is 400 and the
                // recebimento count stays at one.
                Assert.Equal("400", ret.SelectSingleNode("/CD/status").InnerText);
                Assert.Single(amb.Comandos().Where(c => c.StartsWith("EXEC GLBSP_PJBANK_BOLETOS_RECEBIMENTO")));
            }
        }

        [Fact]
        public void Webhook_ContaDigital_grava_a_movimentacao_e_seus_documentos()
        {
            using (var amb = new Ambiente())
            {
                // A negative value and a tarifa of "1" are expected to map to debit nature D and
                // Tarifa True.
                string json = "{\"tipo\":\"transacao\",\"status_pagamento\":\"realizada\",\"valor\":\"-250.75\",\"id_operacao\":\"3301\"," +
                              "\"data_pagamento\":\"12/10/2026\",\"data_liquidacao\":\"12/10/2026\",\"tarifa\":\"1\",\"cnpj_favorecido\":\"98765432000110\"," +
                              "\"nome_favorecido\":\"Limpeza Ltda\",\"tipo_transacao\":\"pix\",\"credencial\":\"cred-1\",\"historico\":\"Pix enviado\"," +
                              "\"documento\":[{\"url\":\"https://arquivos.exemplo/1.pdf\",\"tipo\":\"comprovante\",\"nome\":\"1.pdf\",\"formato\":\"pdf\",\"id_documento\":\"77\"}]}";

                // Digital account id 5 is passed in rather than read from the JSON.
                XmlDocument ret = new PJBank_ContaDigital().Webhook_ContaDigital(json, 5);

                Assert.Equal("200", ret.SelectSingleNode("/CD/status").InnerText);
                string[] comandos = amb.Comandos();
                string mov = comandos.Single(c => c.StartsWith("EXEC GLBSP_CONTAS_DIGITAIS_WEBHOOK_OPERACAO"));
                Assert.Contains("@p_Id_Cta_Digital=5", mov);
                Assert.Contains("@p_Id_Operacao=3301", mov);
                Assert.Contains("@p_Valor=-250.75", mov);
                Assert.Contains("@p_Data_Pagamento=2026-12-10 00:00:00", mov);
                Assert.Contains("@p_Tarifa=True", mov);
                Assert.Contains("@p_Natureza_Operacao=D", mov);
                Assert.Contains("@p_Nome_Favorecido=Limpeza Ltda", mov);
                // The credential is saved encrypted, and decrypting the logged value must give
                // back the plain JSON credential.
                string credencial = mov.Split(new[] { " | " }, System.StringSplitOptions.None).First(p => p.StartsWith("@p_Credencial=")).Substring("@p_Credencial=".Length);
                Assert.Equal("cred-1", SolvaDex.CryptorEngine.Decrypt(credencial, true));
                // The documento array entry gives one documents command holding its URL and its id
                // 77.
                string doc = comandos.Single(c => c.StartsWith("EXEC GLBSP_CONTAS_DIGITAIS_WEBHOOK_DOCUMENTOS_OPERACAO"));
                Assert.Contains("https://arquivos.exemplo/1.pdf", doc);
                Assert.Contains("=77", doc);
            }
        }

        // Valor como número JSON, num servidor em pt-BR: o texto do número não pode virar "250,75".
        [Fact]
        public void Webhook_ContaDigital_grava_o_valor_numerico_sem_mudar_a_escala()
        {
            // Culture is set on the current thread before the handler runs, so any
            // culture-sensitive number formatting would produce a comma.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            using (var amb = new Ambiente())
            {
                // Here valor is a JSON number, not a string.
                string json = "{\"tipo\":\"transacao\",\"status_pagamento\":\"realizada\",\"valor\":250.75,\"id_operacao\":\"3302\"," +
                              "\"data_pagamento\":\"12/10/2026\",\"tipo_transacao\":\"deposito\",\"credencial\":\"cred-1\",\"historico\":\"Deposito\"}";

                XmlDocument ret = new PJBank_ContaDigital().Webhook_ContaDigital(json, 5);

                Assert.Equal("200", ret.SelectSingleNode("/CD/status").InnerText);
                string mov = amb.Comandos().Single(c => c.StartsWith("EXEC GLBSP_CONTAS_DIGITAIS_WEBHOOK_OPERACAO"));
                // The appended space makes the match end at the value, so "250.75" followed by
                // more digits fails.
                Assert.Contains("@p_Valor=250.75 ", mov + " ");
            }
        }

        [Fact]
        public void WS_InadimpenciaZero_ativa_e_desativa_a_garantidora()
        {
            using (var amb = new Ambiente())
            {
                string metodo = null;
                // Insolvent units carry stray spaces, and the logged list shows them trimmed.
                string ativacao = "{\"tipo\":\"ativacao_garantidora\",\"credencial\":\"cred-iz\",\"tarifa_garantidora\":1.5,\"data_ativacao\":\"12/01/2026\"," +
                                  "\"data_vencimento_primeira_operacao\":\"01/10/2027\",\"insolventes\":[{\"bloco\":\"A \",\"unidade\":\" 101\"},{\"bloco\":\"B\",\"unidade\":\"202\"}]}";

                // Condominium 12 is passed in and becomes both @p_Condominio and the list numero.
                XmlDocument ret = new PJBank_InadimplenciaZero().WS_InadimpenciaZero(ativacao, 12, ref metodo);

                Assert.Equal("200", ret.SelectSingleNode("/IZ/status").InnerText);
                // Activation reports tipo_operacao 1; deactivation reports 2.
                Assert.Equal("1", ret.SelectSingleNode("/IZ/tipo_operacao").InnerText);
                string[] comandos = amb.Comandos();
                string ativa = comandos.Single(c => c.StartsWith("EXEC CNDSP_INADIMPLENCIAZERO_GARANTIDORA_WS"));
                Assert.Contains("@p_Condominio=12", ativa);
                Assert.Contains("@p_Operacao=ativacao_garantidora", ativa);
                Assert.Contains("@p_Credencial=cred-iz", ativa);
                Assert.Contains("@p_TarifaGarantidora=1.5", ativa);
                Assert.Contains("@p_DataAtivacao=2026-12-01 00:00:00", ativa);
                // Dates are read month first, as in the boleto webhook; tarifa_garantidora 1.5 is
                // logged as 1.5.
                Assert.Contains("@p_DataVencimentoPrimeiraOP=2027-01-10 00:00:00", ativa);
                // As unidades insolventes vão para a lista de seleção da chave passada ao procedimento
                string chave = ativa.Split(new[] { " | " }, System.StringSplitOptions.None).First(p => p.StartsWith("@p_Chave=")).Substring("@p_Chave=".Length);
                string lista = comandos.Single(c => c.Contains("Insert Into sgLista"));
                // List rows are indexed _i_0, _i_1 in array order, each with the key, condominium
                // 12, the block in aux_1 and the unit in aux_2.
                Assert.Contains("@p_chave_i_0=" + chave + " | @p_numero_i_0=12 | @p_aux_1_i_0=A | @p_aux_2_i_0=101", lista);
                Assert.Contains("@p_aux_1_i_1=B | @p_aux_2_i_1=202", lista);

                string desativacao = "{\"tipo\":\"desativacao_garantidora\",\"credencial\":\"cred-iz\"}";
                // The deactivation JSON has only tipo and credencial; metodo is set by ref to a
                // readable operation name.
                ret = new PJBank_InadimplenciaZero().WS_InadimpenciaZero(desativacao, 12, ref metodo);

                Assert.Equal("2", ret.SelectSingleNode("/IZ/tipo_operacao").InnerText);
                Assert.Equal("Desativação Inadimplencia Zero", metodo);
                // Last picks the deactivation call, because the activation logged one earlier.
                string desativa = amb.Comandos().Last(c => c.StartsWith("EXEC CNDSP_INADIMPLENCIAZERO_GARANTIDORA_WS"));
                Assert.Contains("@p_Operacao=desativacao_garantidora", desativa);
                Assert.Contains("@p_Credencial=cred-iz", desativa);
            }
        }
    }
}
