/*
 * Turns one digital-account webhook JSON payload into recorded data and an XML reply. The payload
 * is parsed dynamically, and only a paid "transacao" is processed; anything else just gets the
 * "recebida" 200 reply. Fields are pulled out one by one, with any missing or unparseable value
 * left null, empty or false. The movement is then passed to Processa_Webhook_Conta, followed by
 * one Processa_Webhook_Documentos call for each attached document. Any exception raised after
 * parsing is logged through Grava_Error_Webhook and returned as a 500 XML reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SyvaVia;
using System.Data.OleDb;
using System.Net.Http;

using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using System.Globalization;
using System.Xml;
using System.Security.Cryptography;

    public partial class PJBank_ContaDigital : IDisposable
    {
  

        #region Webhook

        public System.Xml.XmlDocument Webhook_ContaDigital(string json, int id_conta_digital)
        {
            // Multiplier used further down to flip the sign of a negative amount when the source
            // and destination credentials match.
            int queSinal = -1;
            // Parsing happens outside the try block, so malformed JSON throws to the caller
            // instead of producing the 500 XML reply.
            dynamic objMovimento = Newtonsoft.Json.Linq.JObject.Parse(json);

            if ((string)objMovimento.tipo == "transacao")
            {
                // Only transactions with status "realizada" are stored; any other status falls
                // through to the generic 200 reply without touching data.
                if ((string)objMovimento.status_pagamento == "realizada")
                {

                    try
                    {
                        // Month-first formats, with or without a time. A day-first string whose
                        // day is above 12 fails to parse and leaves the date null.
                        string[] formatsData = new string[] { "MM/dd/yyyy", "MM/dd/yyyy HH:mm:ss" }; //formatos correspondentes à sua string

                        decimal? wValor_Transacao = null;
                        if (objMovimento["valor"] != null)
                        {
                            decimal intValue;
                            // The amount is read with the invariant culture, so "12.5" becomes
                            // 12.5 whatever the server's locale. NumberStyles.Any also accepts
                            // signs, thousands separators and currency symbols.
                            if (decimal.TryParse((objMovimento["valor"]).ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out intValue))
                            {
                                wValor_Transacao = intValue;
                            };
                        }

                        // A missing, unparseable or zero amount returns null rather than an XML
                        // reply, and nothing is recorded.
                        if (wValor_Transacao.GetValueOrDefault(0) == 0) return null; // Não carrega dados que tenha 0 valor

                        decimal? wValor_Transacao_origen = null;
                        if (objMovimento["id_operacao"] != null)
                        {
                            decimal intValue;
                            // This uses the current culture, unlike the amount above. The parsed
                            // id_operacao is also the key later passed for every document.
                            if (decimal.TryParse((objMovimento["id_operacao"]).ToString(), out intValue))
                            {
                                wValor_Transacao_origen = intValue;
                            };
                        }
                        decimal? wId_Transacao_origen = null;
                        // Only set for reversals, which carry the originating operation inside
                        // origem_estorno.id_operacao.
                        if (objMovimento["origem_estorno"] != null)
                        {
                            dynamic objOrigemEstorno = objMovimento["origem_estorno"];
                            if (objOrigemEstorno["id_operacao"] != null)
                            {
                                decimal intValue;
                                if (decimal.TryParse((objOrigemEstorno["id_operacao"]).ToString(), out intValue))
                                {
                                    wId_Transacao_origen = intValue;
                                };
                            }
                        }

                        DateTime? wData_disponivel = null;
                        if (objMovimento["data_pagamento"] != null)
                        {
                            DateTime dt;
                            if (DateTime.TryParseExact((objMovimento["data_pagamento"]).ToString(), formatsData, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                            {
                                wData_disponivel = dt;
                            };
                        }

                        DateTime? wData_liquidacao = null;
                        if (objMovimento["data_liquidacao"] != null)
                        {
                            DateTime dt;
                            if (DateTime.TryParseExact((objMovimento["data_liquidacao"]).ToString(), formatsData, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                            {
                                wData_liquidacao = dt;
                            };
                        }

                        // Only the exact text "1" counts as true, so "0", "true" or a missing key
                        // all give false.
                        Boolean wIsento_Tarifa = (objMovimento["tarifa"]?.ToString() == "1");
                        Boolean wRepasaItem = (objMovimento["item_repasse"]?.ToString() == "1");

                        decimal? wCnpjFavorecido = null;
                        if (objMovimento["cnpj_favorecido"] != null)
                        {
                            decimal intValue;
                            if (decimal.TryParse((objMovimento["cnpj_favorecido"]).ToString(), out intValue))
                            {
                                wCnpjFavorecido = intValue;
                            };
                        }

                        // A missing key on the dynamic JObject yields null, which becomes an empty
                        // string here.
                        String wDescricao = ((objMovimento.nome_favorecido ?? string.Empty).ToString());
                        String wTipo_Movimento = ((objMovimento.tipo_transacao ?? string.Empty).ToString());
                        String wCredencial = ((objMovimento.credencial ?? string.Empty).ToString());
                        String wTipo_Pagamento = ((objMovimento.forma_pagamento ?? string.Empty).ToString());
                        String wHistorico = ((objMovimento.historico ?? string.Empty).ToString());
                        String wDescricao_lancamento = ((objMovimento.descricao_item ?? string.Empty).ToString());
                        String wStatus_lancamento = ((objMovimento.status_pagamento ?? string.Empty).ToString());
                        // An explicit natureza_operacao wins. Without it, the sign picks the
                        // nature, so -50 gives "D" and 50 gives "C". This is decided before the
                        // sign flip below, so a flipped reversal keeps "D".
                        String wNatureza_Transacao = (objMovimento["natureza_operacao"]?.ToString() ?? ((wValor_Transacao < 0) ? "D" : "C"));

                        // If the amount is negative and credencial equals credencial_destino, the
                        // amount is multiplied by queSinal. For example, -50 becomes 50 while the
                        // nature worked out above stays unchanged.
                        string wCredencial_Destino = ((objMovimento.credencial_destino ?? string.Empty).ToString());
                        string wcodigo_consumidor = ((objMovimento.codigo_consumidor ?? string.Empty).ToString());

                        //Se for estorno de pagamento de CC
                        if ((wValor_Transacao < 0) && (wCredencial == wCredencial_Destino)) wValor_Transacao = wValor_Transacao * queSinal;


                        // The movement is recorded before its documents, and the credential is
                        // passed through Encrypt rather than as received. An exception here skips
                        // the documents and goes to the 500 path.
                        Processa_Webhook_Conta(id_conta_digital
                                        , Encrypt(wCredencial)
                                        , wValor_Transacao_origen
                                        , wId_Transacao_origen
                                        , wTipo_Pagamento
                                        , wTipo_Movimento
                                        , wValor_Transacao
                                        , wData_disponivel
                                        , wData_liquidacao
                                        , wHistorico
                                        , wDescricao_lancamento
                                        , wStatus_lancamento
                                        , wIsento_Tarifa
                                        , wRepasaItem
                                        , wCnpjFavorecido
                                        , wDescricao
                                        , wNatureza_Transacao
                                        , wcodigo_consumidor);

                        // Avalia Documentos PAGADO
                        if ((objMovimento["documento"] != null) && objMovimento["documento"].HasValues)
                        {
                            // Each element of the documento array is handled on its own, using the
                            // same id_operacao value as the movement.
                            foreach (var itemDoc in objMovimento["documento"])
                            {
                                // Missing document keys become empty strings, so a partial
                                // document entry is still forwarded.
                                String wlink = ((itemDoc["url"] ?? string.Empty).ToString());
                                String wtipo = ((itemDoc["tipo"] ?? string.Empty).ToString());
                                String wnome = ((itemDoc["nome"] ?? string.Empty).ToString());
                                String wformato = ((itemDoc["formato"] ?? string.Empty).ToString());
                                String wIdDocumento = ((itemDoc["id_documento"] ?? string.Empty).ToString());

                                Processa_Webhook_Documentos(id_conta_digital
                                                    , wValor_Transacao_origen
                                                    , wtipo
                                                    , wnome
                                                    , wlink
                                                    , wformato
                                                    , wIdDocumento);
                            }
                        }

                        // carrega e retorna XML de resposta
                        return RetornaXML("200", "Movimentação gerada com sucesso!");
                    }
                    catch (Exception ex)
                    {
                        // 500 Não foi possível
                        Grava_Error_Webhook(id_conta_digital);
                        // The error is logged for this account first, and the exception message
                        // becomes the text of the 500 reply.
                        return RetornaXML("500", ex.Message);
                    }
                }

            }

            // carrega e retorna XML de resposta
            return RetornaXML("200", "Movimentação recebida com sucesso!");

        }


        #endregion
    }
