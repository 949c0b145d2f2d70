/*
 * Builds the text of a fixed-width bank collection remittance for one header row of a DataSet. It
 * picks one of two record layouts and writes each record by appending fields with no separators.
 * The order is file header, batch header, then P, Q and R segment records for each non-exempt
 * receipt, optional S message records, then batch and file trailers. All methods share state
 * through instance fields: the DataSet, the chosen header row, the StringBuilder being filled and
 * a running sequence counter. The entry point must set those fields before any writer runs. The
 * trailers must come last because they turn the counter into record counts.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Web;
using System.IO;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;

namespace BancosTelmerix
{
    public partial class Santander : IBancos, IRemessaCobranca, ICobrancaOnline
    {

        #region Remessa Cobrança

        #region GERAÇÃO DOS ARQUIVOS
        /// <summary>
        /// Collection remittance (CNAB 240) of one header: codigo_layout "1" picks the 2009 layout,
        /// any other value the newer one, as Caixa does. The header row gets tam_linha 240.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                // These three fields, together with _drCobranca below, are the shared state that
                // every writer method reads. They must be set before the layout method runs. A
                // later call to this method overwrites them and starts a fresh StringBuilder.
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                _idRemessa = id_Remessa;
                // Select returns every header row whose id matches, and only the first is used. If
                // no row matches, indexing [0] throws, and the catch below rethrows that as a
                // plain Exception.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];

                // The comparison is on the string form, so a stored number 1 and a stored text "1"
                // both pick the 2009 writers. Anything else, including an empty or null value,
                // picks the other layout.
                if (_drCobranca["codigo_layout"].ToString() == "1")
                    Remessa_Cobranca_101_2009();
                else
                    Remessa_Cobranca_101();

                // This is set only after the writer methods return without throwing, so a header
                // whose generation failed keeps its previous tam_linha.
                _drCobranca["tam_linha"] = 240;
                // AcceptChanges commits every pending change in the Headers table, not only
                // tam_linha. Afterwards those rows no longer show as modified to anything that
                // later saves the DataSet by row state.
                _odsRemessaCobranca.Tables["Headers"].AcceptChanges();

                return _oRemessaCobranca;
            }
            catch (Exception ex)
            {
                // Rethrowing with only the message means callers see a plain Exception. The
                // original exception type, inner exception and stack trace are not kept. The same
                // pattern repeats in every method below.
                throw new Exception(ex.Message);
            }
        }

        private void Remessa_Cobranca_101_2009()
        {
            try
            {
                // The counter numbers the detail records inside the batch and is later reused for
                // the trailer counts, so it must start at zero for each file.
                _SequencialCobranca = 0;
                Header_Cobranca_101_2009();
                Lote_Cobranca_101_2009();

                // Receipts are linked to the header by id_Header. The order of the rows returned
                // by Select decides the order of records in the file.
                foreach (DataRow oRecs in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
                {
                    // Exempt receipts (isento not 0) produce no records at all and so add nothing
                    // to the counter.
                    if (Convert.ToInt32(oRecs["isento"]) == 0)
                    {
                        // Each of these three calls adds one to the counter, so every non-exempt
                        // receipt uses three sequence numbers before any messages.
                        DetalhesCobranca_101_2009_Segmento_P(oRecs);
                        DetalhesCobranca_101_2009_Segmento_Q(oRecs);
                        DetalhesCobranca_101_2009_Segmento_R(oRecs);
                        // Message records are written only when the bank prints the slip and the
                        // occurrence is "R". With occurrence "B", or when the client prints, no S
                        // records appear.
                        if (Convert.ToBoolean(_drCobranca["impr_banco"]) && _drCobranca["Ocorrencia_Remessa"].ToString() == "R")
                        {
                            Mensagens_Cobranca_101_2009(oRecs);
                        }
                    }
                }

                // Both trailers add to the counter and print it as a count, so they must run after
                // all detail records and in this order.
                Trailler_Lote_101_2009();
                Trailler_Remessa_101_2009();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Header_Cobranca_101_2009()
        {
            try
            {
                // This is the file header record. It uses batch "0000" and record type "0",
                // against "0001" and "1" in the batch header that follows.
                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0000");
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append(" ".PadRight(8, ' '));
                // The registration type is trimmed but not padded, so its width in the record is
                // whatever length the stored value has.
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(15, '0'));
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim());
                _oRemessaCobranca.Append(" ".PadRight(25, ' '));
                // Padding to 30 and then cutting at 30 forces exactly 30 characters. A
                // 42-character name loses its last 12, and a 10-character name gains 20 spaces.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).ToUpper().PadRight(30, ' ').Substring(0, 30));
                _oRemessaCobranca.Append("Banco Santander".PadRight(30, ' '));
                _oRemessaCobranca.Append(" ".PadRight(10, ' '));
                _oRemessaCobranca.Append("1");
                // Dates are written as day, month and four-digit year with no separators, 8 digits
                // in all.
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append(" ".PadRight(6, ' '));
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append("040");
                _oRemessaCobranca.AppendLine(" ".PadRight(74, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Lote_Cobranca_101_2009()
        {
            try
            {
                // This is the batch header, batch "0001" and record type "1". The detail and
                // trailer records also use batch "0001", so the file always holds a single batch.
                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append("R");
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.Append(" ".PadRight(2, ' '));
                _oRemessaCobranca.Append("030");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(15, '0'));
                _oRemessaCobranca.Append(" ".PadRight(20, ' '));
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim());
                _oRemessaCobranca.Append(" ".PadRight(5, ' '));
                // Unlike the file header, the company name here is not upper-cased, although it is
                // still forced to exactly 30 characters.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).PadRight(30, ' ').Substring(0, 30));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.AppendLine(" ".PadRight(41, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void DetalhesCobranca_101_2009_Segmento_P(DataRow oRecs)
        {
            try
            {
                string juros_mora_moeda,
                    juros_mora_data_vencimento,
                    juros_mora_valor_mes,
                    desconto_tipo,
                    tit_recusa,
                    instrucao_1,
                    protesto_ou_boleta
                        ;
                // Interest is chosen in priority order: a fixed amount (vr_juros) first, then a
                // monthly percentage, otherwise code "3" with zeroed date and value.
                if (Convert.ToDecimal(oRecs["vr_juros"]) != 0)
                {
                    juros_mora_moeda = "1";
                    juros_mora_data_vencimento = Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy");
                    // The decimal text has its commas removed and is then zero-padded to 15. Under
                    // a culture that uses a comma separator, 12,50 becomes 000000000001250.
                    juros_mora_valor_mes = oRecs["vr_juros"].ToString().Replace(",", "").PadLeft(15, '0');
                }
                else if (Convert.ToDecimal(oRecs["perc_juros_mensal"]) != 0)
                {
                    // The percentage is only sent when the payment limit falls more than one month
                    // after the due date. A limit five weeks after the due date gives code "2",
                    // dated one month after the due date, while a limit three weeks after falls
                    // back to code "3".
                    if (Convert.ToDateTime(oRecs["limite_pagto"]) > Convert.ToDateTime(oRecs["vencimento"]).AddMonths(1))
                    {
                        juros_mora_moeda = "2";
                        juros_mora_data_vencimento = Convert.ToDateTime(oRecs["vencimento"]).AddMonths(1).ToString("ddMMyyyy");
                        juros_mora_valor_mes = oRecs["perc_juros_mensal"].ToString().Replace(",", "").PadLeft(15, '0');
                    }
                    else
                    {
                        juros_mora_moeda = "3";
                        juros_mora_data_vencimento = "00000000";
                        juros_mora_valor_mes = "0".PadLeft(15, '0');
                    }
                }
                else
                {
                    juros_mora_moeda = "3";
                    juros_mora_data_vencimento = "00000000";
                    juros_mora_valor_mes = "0".PadLeft(15, '0');
                }

                // "1" when the bank prints the payment slip, "5" when the client prints it.
                protesto_ou_boleta = "";

                if (Convert.ToBoolean(_drCobranca["impr_banco"]))
                {
                    protesto_ou_boleta = "1"; // Banco Emite Bloqueto
                }
                else
                {
                    protesto_ou_boleta = "5"; //Cliente Emite Bloqueto
                }

                // A header occurrence of "B" switches this field from "01" to "02". Every other
                // occurrence value keeps "01".
                tit_recusa = "01";
                if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                {
                    tit_recusa = "02";
                }


                // With return code "2" the field written near the end of the record is "00".
                // Otherwise prazo_pagto is left-padded to two digits, so 5 becomes "05".
                if (oRecs["cod_devolucao"].ToString() == "2")
                {
                    desconto_tipo = "00";
                }
                else
                {
                    desconto_tipo = oRecs["prazo_pagto"].ToString().PadLeft(2, '0');
                }


                // "17" is the default, and "02" is used only when param_enviar_protesto is exactly
                // "1".
                instrucao_1 = "17";
                if (oRecs["param_enviar_protesto"].ToString() == "1")
                {
                    instrucao_1 = "02"; // protestar DIAS CORRIDOS
                }

                // The counter is incremented before it is written, so the first P record of the
                // file carries 00001.
                _SequencialCobranca++;
                _oRemessaCobranca.Append("033");//Codigo do BANCO
                _oRemessaCobranca.Append("0001");//Numero do Lote
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("P");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(tit_recusa);
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim());
                _oRemessaCobranca.Append("  ");
                _oRemessaCobranca.Append(oRecs["nro_Bancario"].ToString().Trim());
                _oRemessaCobranca.Append(protesto_ou_boleta);
                _oRemessaCobranca.Append("1"); //carteira
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(" "); // antigo bloqueto proposta
                // The receipt number is left-padded with zeros to 15 digits. A longer value is
                // written whole.
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(15, '0'));
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy"));
                // The value is formatted the same way as the interest amount above, so 150,00
                // becomes 000000000015000.
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(15, '0'));
                _oRemessaCobranca.Append("00000"); // agencia // na documentação informa que devem estar zerados caso seja cobrança com registro
                _oRemessaCobranca.Append(" "); // agencia
                _oRemessaCobranca.Append(instrucao_1);
                _oRemessaCobranca.Append("N");
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append(juros_mora_moeda);
                _oRemessaCobranca.Append(juros_mora_data_vencimento);
                _oRemessaCobranca.Append(juros_mora_valor_mes);

                //Desconto ------------------------------------------------------------------------------------
                if (Convert.ToDecimal(oRecs["vr_desconto"]) == 0)
                {
                    // The discount flag and date both follow from vr_desconto alone. A zero amount
                    // gives "0" and eight zeros, and data_desconto is read only when the amount is
                    // not zero.
                    _oRemessaCobranca.Append("0");

                }
                else
                {
                    _oRemessaCobranca.Append("1");
                }

                if (Convert.ToDecimal(oRecs["vr_desconto"]) == 0)
                {
                    _oRemessaCobranca.Append("00000000");
                }
                else
                {
                    _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyyyy"));
                }

                // The amount is re-read as decimal before formatting, so a zero amount is written
                // as 15 zeros.
                _oRemessaCobranca.Append(Convert.ToDecimal(oRecs["vr_desconto"]).ToString().Replace(",", "").PadLeft(15, '0'));

                _oRemessaCobranca.Append("000000000000000"); // IOF - Valor Declarado
                _oRemessaCobranca.Append("000000000000000"); // Abatimento

                // uso_empresa is written as stored, with no padding or cutting, so the stored
                // value must already have the expected width.
                _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString()); // Uso Empresa

                _oRemessaCobranca.Append(oRecs["param_enviar_protesto"].ToString());
                // Trim only strips whitespace, so the zeros added by PadLeft stay. A value of 3 is
                // written as "03".
                _oRemessaCobranca.Append(oRecs["param_dias_protesto"].ToString().PadLeft(2, '0').Trim());

                _oRemessaCobranca.Append(oRecs["cod_devolucao"].ToString()); //CODIGO DEVOLUÇÃO
                _oRemessaCobranca.Append("0");
                // This is the value chosen earlier from cod_devolucao and prazo_pagto.
                _oRemessaCobranca.Append(desconto_tipo);

                _oRemessaCobranca.Append("00");

                _oRemessaCobranca.AppendLine(" ".PadLeft(11, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        private void DetalhesCobranca_101_2009_Segmento_Q(DataRow oRecs)
        {
            try
            {
                // The Q record takes the next number straight after its P record.
                _SequencialCobranca++;
                //2º linha
                string inscricao_sacado;
                // The same "B" rule as tit_recusa in the P record gives "02" here, otherwise "01".
                inscricao_sacado = "01";
                if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                {
                    inscricao_sacado = "02";
                    // PAGADOR
                }

                _oRemessaCobranca.Append("033");//Codigo do BANCO
                _oRemessaCobranca.Append("0001");//Numero do Lote
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("Q");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(inscricao_sacado); // tipo inscrição Sacado
                // The payer registration type is written as stored, followed by the number
                // left-padded with zeros to 15 digits.
                _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString());
                _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(15, '0'));
                // Payer texts go through Utility.RetiraCaracteresEspeciais, are trimmed and
                // upper-cased, then padded. Only address and city are also cut, to 40 and 15.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString()).Trim().ToUpper().PadRight(40, ' '));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString()).Trim().ToUpper().PadRight(40, ' ').Substring(0, 40));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString()).Trim().ToUpper().PadRight(15, ' '));
                // The postal code is zero-padded to 8 characters, so a stored 1234567 becomes
                // 01234567.
                _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString()).Trim().ToUpper().PadRight(15, ' ').Substring(0, 15));
                _oRemessaCobranca.Append(oRecs["estado_sacado"].ToString().ToUpper());
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("0".PadRight(15, '0'));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.AppendLine(" ".PadLeft(19, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void DetalhesCobranca_101_2009_Segmento_R(DataRow oRecs)
        {
            try
            {
                // vr_multa is converted directly, and a DBNull there makes Convert.ToDecimal
                // throw, which is caught and rethrown.
                Decimal vrMultaTmp = Convert.ToDecimal(oRecs["vr_multa"]);
                Decimal vrGambiarra;
                // DBNull.ToString() is empty, so a null or empty multa_serv counts as 0 rather
                // than failing.
                if (!string.IsNullOrEmpty(oRecs["multa_serv"].ToString()))
                {
                    vrGambiarra = Convert.ToDecimal(oRecs["multa_serv"]);
                }
                else
                {
                    vrGambiarra = 0;
                }

                // The value written is the sum of both fields. For example, vr_multa 2,00 plus
                // multa_serv 1,50 gives 3,50, written as 000000000000350 under a comma culture.
                Decimal vrMulta = vrMultaTmp + vrGambiarra;


                string vrMultaData;
                // The fine date depends only on vr_multa. With vr_multa 0 and multa_serv 1,50, the
                // date is eight zeros while the value is 150.
                if (vrMultaTmp == decimal.Zero)
                {
                    vrMultaData = "00000000";
                }
                else
                {
                    vrMultaData = Convert.ToDateTime(oRecs["data_multa"]).ToString("ddMMyyyy");

                }

                Decimal oferta_seguro;

                oferta_seguro = 0;

                // A DBNull offer value keeps 0, which then selects flag "0" and a zeroed date
                // below.
                if (!System.Convert.IsDBNull(oRecs["vr_oferta_seguro"]))
                {
                    oferta_seguro = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
                }

                string oferta_seguro_moeda;
                string oferta_seguro_limite;

                // data_limite_oferta is read only when the offer value is not zero, so it may be
                // null otherwise.
                if (oferta_seguro == 0)
                {
                    oferta_seguro_moeda = "0";
                    oferta_seguro_limite = "00000000";
                }
                else
                {
                    oferta_seguro_moeda = "1";

                    oferta_seguro_limite = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
                }

                // The R record takes the third number for the receipt, after P and Q.
                _SequencialCobranca++;
                _oRemessaCobranca.Append("033");     // Codigo do BANCO
                _oRemessaCobranca.Append("0001");    // Numero do Lote
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("R");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append("01"); //DESCONTO 2 (obrigatório 01)
                _oRemessaCobranca.Append(oferta_seguro_moeda); // moeda desconto
                _oRemessaCobranca.Append(oferta_seguro_limite); // data de validade do segundo desconto
                _oRemessaCobranca.Append(oferta_seguro.ToString().Replace(",", "").PadLeft(15, '0')); // valor do desconto

                _oRemessaCobranca.Append(" ".PadRight(24, ' '));          // BRANCOS
                _oRemessaCobranca.Append("1");      // fixo "1"

                _oRemessaCobranca.Append(vrMultaData);
                // This uses the same comma-stripping and 15-digit padding as the other amounts.
                _oRemessaCobranca.Append(vrMulta.ToString().Replace(",", "").PadLeft(15, '0'));

                _oRemessaCobranca.Append(" ".PadLeft(10, ' '));        // informações ao sacado
                _oRemessaCobranca.Append(" ".PadLeft(40, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(40, ' '));
                _oRemessaCobranca.AppendLine(" ".PadLeft(61, ' '));
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        private void Mensagens_Cobranca_101_2009(DataRow oRecs)
        {
            // linha numbers the type "1" message records, starting at 1. linhas holds up to five
            // 40-character texts for the single type "2" record.
            int linha = 1;
            string[] linhas = new string[5];
            int I = 0;
            try
            {
                linha = Monta_Msg_Cobranca_101_2009(oRecs["dados_unidade"].ToString(), linha);
                linha = Monta_Msg_Cobranca_101_2009("", linha);
                // Each tipo 0 message becomes its own record with the next line number. Two such
                // messages after the fixed lines would be numbered 03 and 04.
                foreach (System.Data.DataRow oListMensg in _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + oRecs["recibo"].ToString() + " and tipo = 0 "))
                {
                    
                    linha = Monta_Msg_Cobranca_101_2009(oListMensg["msg"].ToString(), linha);
                }


                System.Data.DataRow[] oListMensgMes;
                
                // The tipo 1 messages are gathered into one combined record instead of one record
                // each.
                oListMensgMes = _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + oRecs["recibo"].ToString() + " and tipo = 1 ");

                if (oListMensgMes.Length > 0)
                {
                    I = 0;
                    for (int n = 0; n < oListMensgMes.Length; n++)
                    {
                        // Utility.TextoDivide is called with 40 and the trimmed result is read
                        // line by line. Only its first two lines are used for each message.
                        StringReader leitor = new StringReader(Utility.TextoDivide(oListMensgMes[n]["msg"].ToString(), 40).ToString().Trim());

                        // Each tipo 1 message takes one slot and possibly a second. After five
                        // slots the loop stops, so three messages of two lines each fill all five
                        // slots and the third message's second line is dropped.
                        linhas[I] = leitor.ReadLine();
                        I++;
                        if (I > 4)
                            break;

                        // The second line is taken only if the reader still has one. A short
                        // message uses just one slot.
                        var d = leitor.ReadLine();
                        if (d != null)
                        {
                            linhas[I] = d;
                            I++;
                        }

                        if (I > 4)
                            break;
                    }
                    // Unused slots become a single space so that ToUpper and PadRight below never
                    // see null.
                    for (int i = 0; i < 5; i++)
                    {
                        if (linhas[i] == null)
                        {
                            linhas[i] = " ";
                        }
                    }
                    // This combined record is written only when at least one tipo 1 message
                    // exists, and it adds just one to the counter.
                    _SequencialCobranca++;
                    _oRemessaCobranca.Append("033");  // Codigo do BANCO
                    _oRemessaCobranca.Append("0001");   // Numero do Lote
                    _oRemessaCobranca.Append("3");
                    _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                    _oRemessaCobranca.Append("S");
                    _oRemessaCobranca.Append(" ");
                    _oRemessaCobranca.Append("01");
                    // "2" marks the five-slot form, against "1" with a two-digit line number
                    // written by Monta_Msg_Cobranca_101_2009.
                    _oRemessaCobranca.Append("2");
                    _oRemessaCobranca.Append(linhas[0].ToUpper().PadRight(40, ' '));
                    _oRemessaCobranca.Append(linhas[1].ToUpper().PadRight(40, ' '));
                    _oRemessaCobranca.Append(linhas[2].ToUpper().PadRight(40, ' '));
                    _oRemessaCobranca.Append(linhas[3].ToUpper().PadRight(40, ' '));
                    _oRemessaCobranca.Append(linhas[4].ToUpper().PadRight(40, ' '));
                    _oRemessaCobranca.AppendLine(" ".PadRight(22, ' ')); // filler 
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        private int Monta_Msg_Cobranca_101_2009(string msg, int linha)
        {
            try
            {

                // Every call writes one record and consumes one sequence number, even for an empty
                // message.
                _SequencialCobranca++;
                _oRemessaCobranca.Append("033");  // Codigo do BANCO
                _oRemessaCobranca.Append("0001");   // Numero do Lote
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("S");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append(linha.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append("4");
                // The message is upper-cased and padded to 100. The result is then followed by 119
                // spaces of filler.
                _oRemessaCobranca.Append(msg.ToUpper().PadRight(100, ' '));
                _oRemessaCobranca.AppendLine(" ".PadRight(119, ' ')); // filler 
                // The next free line number is returned so that the caller keeps the numbering
                // going. A call with 3 returns 4.
                linha++;
                return linha;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        private void Trailler_Lote_101_2009()
        {
            try
            {
                // Adding 2 counts the batch header and this trailer on top of the detail records.
                // Three receipts without messages give 9 details, so this writes 000011.
                _SequencialCobranca += 2;
                _oRemessaCobranca.Append("033");     // Codigo do BANCO
                _oRemessaCobranca.Append("0001");    // Numero do Lote
                _oRemessaCobranca.Append("5");
                _oRemessaCobranca.Append(" ".PadLeft(9, ' '));
                // The batch trailer count is six digits, while the detail sequence numbers are
                // five.
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
                _oRemessaCobranca.AppendLine(" ".PadRight(217, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Trailler_Remessa_101_2009()
        {
            try
            {
                // Adding 2 again counts the file header and file trailer. The three-receipt
                // example writes 000013 as the total record count.
                _SequencialCobranca += 2;

                _oRemessaCobranca.Append("033");     // Codigo do BANCO
                _oRemessaCobranca.Append("9999");
                _oRemessaCobranca.Append("9");
                _oRemessaCobranca.Append(" ".PadRight(9, ' '));
                // "000001" is the number of batches, matching the single batch "0001" used
                // throughout.
                _oRemessaCobranca.Append("000001");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
                _oRemessaCobranca.AppendLine(" ".PadRight(211, ' '));

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Remessa_Cobranca_101()
        {
            try
            {
                // This layout shares the counter and the receipt loop with the 2009 variant but
                // uses its own writers.
                _SequencialCobranca = 0;
                Header_Cobranca_101();
                Lote_Cobranca_101();

                // This is the same receipt selection and exemption rule as in the 2009 layout.
                foreach (DataRow oRecs in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
                {
                    if (Convert.ToInt32(oRecs["isento"]) == 0)
                    {
                        DetalhesCobranca_101_Segmento_P(oRecs);
                        DetalhesCobranca_101_Segmento_Q(oRecs);
                        DetalhesCobranca_101_Segmento_R(oRecs);
                        // This is the same message rule as the 2009 layout: bank-printed slips
                        // with occurrence "R" only.
                        if (Convert.ToBoolean(_drCobranca["impr_banco"]) && _drCobranca["Ocorrencia_Remessa"].ToString() == "R")
                        {
                            Mensagens_Cobranca_101(oRecs);
                        }
                    }
                }

                Trailler_Lote_101();
                Trailler_Remessa_101();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Header_Cobranca_101()
        {
            try
            {
                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0000");
                _oRemessaCobranca.Append("0");
                // This header has 9 blanks here, against 8 in the 2009 header, and a 14-digit
                // registration number against 15.
                _oRemessaCobranca.Append(" ".PadRight(9, ' '));
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));
                // agencia_cedente is padded to 20 here and followed by cod_agencia and
                // conta_corrente, unlike the 2009 header.
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadRight(20, ' '));

                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim());

                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).ToUpper().PadRight(30, ' ').Substring(0, 30));
                _oRemessaCobranca.Append("Banco Santander".PadRight(30, ' '));
                _oRemessaCobranca.Append(" ".PadRight(10, ' '));
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                // Hour, minute and second come from the local clock when the file is built, not
                // from data_gravacao. Two runs of the same header therefore give different text
                // here.
                _oRemessaCobranca.Append(DateTime.Now.Hour.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append(DateTime.Now.Minute.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append(DateTime.Now.Second.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append("080");
                _oRemessaCobranca.Append("01600");
                _oRemessaCobranca.Append(" ".PadRight(20, ' '));
                _oRemessaCobranca.Append(" ".PadRight(20, ' '));
                _oRemessaCobranca.AppendLine(" ".PadRight(29, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Lote_Cobranca_101()
        {
            try
            {
                // This is the batch header for this layout. It uses the same fixed batch "0001" as
                // the detail records.
                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append("R");
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.Append(" ".PadRight(2, ' '));
                _oRemessaCobranca.Append("040");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(15, '0'));

                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadRight(20, ' '));
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim());
                _oRemessaCobranca.Append(" ");


                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).PadRight(30, ' ').Substring(0, 30));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                // After the recording date, eight zeros are written before the final filler.
                _oRemessaCobranca.Append("00000000");
                _oRemessaCobranca.AppendLine(" ".PadRight(33, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void DetalhesCobranca_101_Segmento_P(DataRow oRecs)
        {
            // The increment happens before the try block. If the record then fails, the exception
            // still leaves the counter already advanced.
            _SequencialCobranca++;
            try
            {
                string juros_mora_moeda,
                    juros_mora_data_vencimento,
                    juros_mora_valor_mes;

                if (Convert.ToDecimal(oRecs["vr_juros"]) != 0)
                {
                    juros_mora_moeda = "1";
                    juros_mora_data_vencimento = Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy");
                    juros_mora_valor_mes = oRecs["vr_juros"].ToString().Replace(",", "").PadLeft(15, '0');
                }
                else if (Convert.ToDecimal(oRecs["perc_juros_mensal"]) != 0)
                {
                    // Unlike the 2009 variant, limite_pagto is not checked here. Any nonzero
                    // monthly percentage gives code "2", dated one month after the due date.
                    juros_mora_moeda = "2";
                    juros_mora_data_vencimento = Convert.ToDateTime(oRecs["vencimento"]).AddMonths(1).ToString("ddMMyyyy");
                    juros_mora_valor_mes = oRecs["perc_juros_mensal"].ToString().Replace(",", "").PadLeft(15, '0');
                }
                else
                {
                    juros_mora_moeda = "3";
                    juros_mora_data_vencimento = "00000000";
                    juros_mora_valor_mes = "0".PadLeft(15, '0');
                }


                string tit_recusa;
                tit_recusa = "01";
                if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                {
                    tit_recusa = "02";
                }

                
                string protesto;
                // "17" is the default, and "02" is used only when param_enviar_protesto is exactly
                // "1", as in the 2009 P record.
                protesto = "17";
                if (oRecs["param_enviar_protesto"].ToString() == "1")
                {
                    protesto = "02"; // protestar DIAS CORRIDOS
                }

                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("P");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(tit_recusa);
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim());
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(oRecs["nro_Bancario"].ToString().Trim());
                _oRemessaCobranca.Append(" ".PadRight(7, ' '));
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append("1"); // COBRANÇA SIMPLES

                // PROVISÓRIO
                if (Convert.ToBoolean(_drCobranca["impr_banco"]))
                {
                    _oRemessaCobranca.Append("2");//Provisória por default
                }
                else
                {
                    _oRemessaCobranca.Append("1");//PARA EMISSÃO PELO CONSUMIDOR
                }
                

                // impr_banco drives two adjacent fields. Bank printing writes "2" then "1", and
                // client printing writes "1" then "2".
                if (Convert.ToBoolean(_drCobranca["impr_banco"]))
                {
                    _oRemessaCobranca.Append("1");//TIPO DE DOCUMENTO DE COBRANÇA 1)COBRANÇA PURA (CADA LINHA TIPO 1 REPRESENTA UM BOLETO) 2)COBRANÇA PURA EM CARNÊ 3)COBRANÇA COM RATEIO (CADA LINHA REPRESENTA UMA NOTA - SERÁ ARENCERRADA 1 VEZ NA EMISSÃO) 4)COBRANÇA COM RATEIO EM CARNÊ (TAMBÉM NESTE CASO CADA LINHA REPRESENTA UMA NOTA - SERÁ ARENCERRADA 1 VEZ EM CADA EMISSÃO)
                }
                else
                {
                    _oRemessaCobranca.Append("2");//TIPO DE DOCUMENTO DE COBRANÇA 1)COBRANÇA PURA (CADA LINHA TIPO 1 REPRESENTA UM BOLETO) 2)COBRANÇA PURA EM CARNÊ 3)COBRANÇA COM RATEIO (CADA LINHA REPRESENTA UMA NOTA - SERÁ ARENCERRADA 1 VEZ NA EMISSÃO) 4)COBRANÇA COM RATEIO EM CARNÊ (TAMBÉM NESTE CASO CADA LINHA REPRESENTA UMA NOTA - SERÁ ARENCERRADA 1 VEZ EM CADA EMISSÃO)
                }
                _oRemessaCobranca.Append(" "); // antigo bloqueto
                // The receipt number, due date and title value use the same formats as in the 2009
                // P record.
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(15, '0'));
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(15, '0'));
                _oRemessaCobranca.Append("00000");

                _oRemessaCobranca.Append(" ");

                _oRemessaCobranca.Append(protesto);
                _oRemessaCobranca.Append("N");
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append(juros_mora_moeda);
                _oRemessaCobranca.Append(juros_mora_data_vencimento);
                _oRemessaCobranca.Append(juros_mora_valor_mes);

                // desconto
                if (Convert.ToDecimal(oRecs["vr_desconto"]) == decimal.Zero)
                {
                    _oRemessaCobranca.Append("0");

                }
                else
                {
                    _oRemessaCobranca.Append("1");
                }

                if (Convert.ToDecimal(oRecs["vr_desconto"]) == decimal.Zero)
                {
                    _oRemessaCobranca.Append("00000000");
                }
                else
                {
                    _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyyyy"));
                }

                // The discount flag, date and amount follow the same zero rule as in the 2009 P
                // record.
                _oRemessaCobranca.Append(Convert.ToDecimal(oRecs["vr_desconto"]).ToString().Replace(",", "").PadLeft(15, '0'));
                _oRemessaCobranca.Append("000000000000000"); //IOF
                _oRemessaCobranca.Append("000000000000000"); //Preencher com zeros

                _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString()); // Uso Empresa

                // protesto
                _oRemessaCobranca.Append(oRecs["param_enviar_protesto"].ToString().Trim());
                // Trim keeps the padded zeros, so a value of 3 stays "03".
                _oRemessaCobranca.Append(oRecs["param_dias_protesto"].ToString().PadLeft(2, '0').Trim());
                _oRemessaCobranca.Append(oRecs["cod_devolucao"].ToString());//legal= '1'-Código '2'-Legal
                // prazo_Pagto is padded to three digits here, against two in the 2009 record, and
                // no cod_devolucao check is applied.
                _oRemessaCobranca.Append(oRecs["prazo_Pagto"].ToString().PadLeft(3, '0'));
                _oRemessaCobranca.Append("09");

                _oRemessaCobranca.Append("0".PadLeft(10, '0'));
                // AppendLine closes the P record with one trailing blank before the line break.
                _oRemessaCobranca.AppendLine(" "); // COMPLEMENTAR TRANSAÇÃO
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void DetalhesCobranca_101_Segmento_Q(DataRow oRecs)
        {
            try
            {
                // The Q record is numbered right after its P record, as in the 2009 layout.
                _SequencialCobranca++;
                //2º linha
                string inscricao_sacado;
                // A header occurrence of "B" gives "02", otherwise "01".
                inscricao_sacado = "01";
                if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                {
                    inscricao_sacado = "02"; // PAGADOR
                }

                _oRemessaCobranca.Append("033");        //Codigo do BANCO
                _oRemessaCobranca.Append("0001");       //Numero do Lote
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("Q");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(inscricao_sacado); // tipo inscrição Sacado
                _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString());
                _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(15, '0'));
                // Payer texts are cleaned and trimmed but not upper-cased in this layout. Only
                // address and city are cut, to 40 and 15.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString()).Trim().PadRight(40, ' '));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString()).Trim().PadRight(40, ' ').Substring(0, 40));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString()).Trim().PadRight(15, ' '));
                _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString()).Trim().PadRight(15, ' ').Substring(0, 15));
                // The state is written as stored, with no upper-casing or padding.
                _oRemessaCobranca.Append(oRecs["estado_sacado"].ToString());
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("0".PadRight(15, '0'));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.Append(" ".PadLeft(20, ' '));
                _oRemessaCobranca.AppendLine(" ".PadLeft(8, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        #endregion

        #endregion
    }
}
