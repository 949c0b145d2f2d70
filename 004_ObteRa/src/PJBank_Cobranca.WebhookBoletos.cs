/*
 * Handles one PJBank webhook JSON message for a single boleto. It parses the payload and checks
 * that its order number matches the expected boleto id. It then turns amounts, dates and
 * identifiers into typed nullable values and passes the message type back to the caller through
 * tipo_operacao. Only a "recebimento_boleto" message with a parseable payment date and paid amount
 * records a receipt with GravarRecebimento and then calls ProcessaBoletoReservaJaldatix. Every
 * other message is acknowledged without recording, and every outcome is returned as an XmlDocument
 * built by RetornaXML from a status code and a message.
 */
using System;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Web;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

public partial class PJBank_Cobranca : IDisposable
{

    /// <summary>
    /// Returns a status XML ("400" on id mismatch, "500" on a caught exception, otherwise "200").
    /// tipo_operacao is assigned only after the id check passes and the conversions before it
    /// succeed, so on a 400 the caller's value is left as it was.
    /// </summary>
    public XmlDocument Webhook_Boletos(string json,int id_boleto,ref string tipo_operacao)
    {
        // JObject.Parse throws on malformed JSON, and this runs outside the try block, so that
        // exception reaches the caller instead of becoming a 500 reply.
        dynamic 
        retorno = JObject.Parse(json);
        // Stays 0 when pedido_numero is absent or not an integer, so such a message matches only
        // when id_boleto is also 0.
        int id_request_interno = 0;
        //Se for um registro do boleto
        if (retorno.pedido_numero != null)
        {
            //converte 
            int numero;
            // For example "1234" gives 1234, while "12.5" fails and leaves id_request_interno at
            // 0.
            if (Int32.TryParse(retorno.pedido_numero.ToString(), out numero))
            {
                id_request_interno = numero;
            }
        }
        
        if (id_request_interno == id_boleto)
        {
            try
            {
                // Dates must match one of these exactly under the invariant culture: "04/21/2025"
                // parses, but "21/04/2025" fails (month 21) and leaves the target null.
                var formats = new[]
                {
                    "MM/dd/yyyy",          // "04/21/2025"
                    "MM/dd/yyyy HH:mm:ss"  // "09/24/2025 21:18:18"
                };

                decimal? valor_pago = null;
                if (retorno.valor_pago != null)
                {
                    decimal valor;
                    // Invariant culture treats '.' as the decimal point and ',' as a group
                    // separator, so "1,234.50" becomes 1234.50. An unparsable value leaves
                    // valor_pago null, which later blocks recording the receipt.
                    if (decimal.TryParse(retorno.valor_pago.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valor))
                    {
                        valor_pago = valor;
                    }
                }

                decimal? valor_liquido = null;
                if (retorno.valor_liquido != null)
                {
                    decimal valor;
                    if (decimal.TryParse(retorno.valor_liquido.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valor))
                    {
                        valor_liquido = valor;
                    }
                }

                decimal? tarifa = null;
                if (retorno.valor_tarifa != null)
                {
                    decimal valor;
                    if (decimal.TryParse(retorno.valor_tarifa.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valor))
                    {
                        tarifa = valor;
                    }
                }

                if (retorno.juros != null)
                {
                    decimal juros_valor;
                    decimal.TryParse(retorno.juros.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out juros_valor);
                }

                if (retorno.multa != null)
                {
                    decimal multa_valor;
                    decimal.TryParse(retorno.multa.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out multa_valor);
                }

                DateTime? dt_pagamento = null;
                if (retorno.data_pagamento != null)
                {
                    DateTime tmp_pagamento;
                    if (DateTime.TryParseExact(retorno.data_pagamento.ToString(), formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmp_pagamento))
                    {
                        dt_pagamento = tmp_pagamento;
                    }
                }

                DateTime? dt_credito = null;
                if (retorno.data_credito != null)
                {
                    DateTime tmp_dt;
                    // A data_credito that is present but unparsable leaves dt_credito null; only
                    // an absent field falls back to the payment date below.
                    if (DateTime.TryParseExact(retorno.data_credito.ToString(), formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmp_dt))
                    {
                        dt_credito = tmp_dt;
                    }
                }
                else
                {
                    dt_credito = dt_pagamento;
                }

                DateTime? dt_vencimento = null;
                if (retorno.data_vencimento != null)
                {
                    DateTime tmp_dt;
                    DateTime.TryParseExact(retorno.data_vencimento.ToString(), formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmp_dt);
                }

                int dias_atraso = 0;
                if(retorno.dias_atraso != null)
                {
                    int numero;
                    if (Int32.TryParse(retorno.dias_atraso.ToString(), out numero))
                    {
                        dias_atraso = numero;
                    }
                }

                // Starts as id_unico, is replaced by id_unico_original when the duplicate flag is
                // set, and stays 0 when neither parses.
                int duplicado = 0;
                if (retorno.id_unico != null)
                {
                    int numero;
                    if (Int32.TryParse(retorno.id_unico.ToString(), out numero))
                    {
                        duplicado = numero;
                    }
                }

                //Faz pelo id original do pagamento caso seja um registro duplicado
                var is_duplicado = false;
                // The flag must equal "1" for the message to be treated as a duplicate. If
                // id_unico_original is missing or not an integer, duplicado keeps the id_unico
                // value.
                if (retorno.duplicado != null && retorno.duplicado == "1")
                {
                    is_duplicado = true;
                    if (retorno.id_unico_original != null)
                    {
                        int numero;
                        if (Int32.TryParse(retorno.id_unico_original.ToString(), out numero))
                        {
                            duplicado = numero;
                        }
                    }
                }

                //Verifica primeiro se existe o campo
                int? nosso_numero = null;
                //Se existir
                if (retorno.nosso_numero != null)
                {
                    //Faz a conversao do valor
                    int nn;
                    if (Int32.TryParse(retorno.nosso_numero.ToString(), out nn))
                    {
                        //Joga o valor convertido.
                        nosso_numero = nn;
                    }
                }

                //Tipo de operação / tipo de mensagem recebida do PJBank
                tipo_operacao = retorno.tipo?.ToString() ?? "";
                

                //Identifica o banco que recebeu o pagamento
                string banco_numero = retorno.banco_numero?.ToString() ?? "";
                string banco_repasse = retorno.banco_repasse?.ToString() ?? "";
                string agencia_repasse = retorno.agencia_repasse?.ToString() ?? "";
                string conta_repasse = retorno.conta_repasse?.ToString() ?? "";

                //Identifica o token vinculado ao registro
                string token_facilitador = retorno.token_facilitador?.ToString() ?? "";
                string forma_liquidacao = retorno.forma_liquidacao?.ToString() ?? "";

                string credencial = retorno.credencial?.ToString() ?? "";

                //Chave pix gerada para realizar o registro no pjbank
                string chave = retorno.chave?.ToString() ?? "";

                //registro no sistema bancario caso o PJBAnk seja apenas um facilitador, nesse caso o valor fica na conta da empresa
                string registro_sistema_bancario = retorno.registro_sistema_bancario?.ToString() ?? "";

                //Faz o registro da movimentação no caso de ser um pagamento realizado
                if (tipo_operacao == "recebimento_boleto" && dt_pagamento != null && valor_pago != null)
                {
                    // The receipt is written first, so reservation processing runs only if
                    // GravarRecebimento returns without throwing. If ProcessaBoletoReservaJaldatix
                    // then throws, the receipt is already recorded and the reply is still a 500.
                    GravarRecebimento(duplicado, id_request_interno, dt_pagamento, dt_credito, valor_pago, valor_liquido, tarifa, is_duplicado, nosso_numero);
                    ProcessaBoletoReservaJaldatix(id_request_interno);
                    return RetornaXML("200", "Recebimento de boleto processado com sucesso!");
                }

                // Also reached for "recebimento_boleto" messages whose payment date or paid amount
                // failed to parse, so those get a 200 without any receipt being recorded.
                return RetornaXML("200", "Movimentação recebida com sucesso!");
            }

            catch (Exception ex)
            {
                // Any exception inside the try block becomes a "500" reply carrying the exception
                // message, including failures from the dynamic field access, GravarRecebimento or
                // ProcessaBoletoReservaJaldatix.
                return RetornaXML("500", ex.Message);
            }
        }
        else
        {
            return RetornaXML("400", "Id da cobrança inconsistente!");
        }
    }

}
