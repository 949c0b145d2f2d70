/*
 * Builds the fixed-width detail and trailer lines of a bank collection remittance file (bank code
 * 341) and appends them to the shared builder _oRemessaCobranca. Every record method first raises
 * the shared counter _SequencialCobranca and ends its line with that value padded to six digits,
 * so the order of calls sets the numbering. A title gets a type-1 entry or write-off record, then
 * optional fine (2) and e-mail (5) records. It can also get flash records (7 and 8), built by
 * stamping fields into an in-memory grid of text lines at the positions the layout row _dtLayout
 * gives. A type-9 trailer closes the file.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;


namespace BancosTelmerix
{
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {
        #region Métodos auxiliares de Remessa das cobranças

        /// <summary>
        /// Appends one type-1 entry record (occurrence 01), with account fields from _LoteCobranca
        /// and title and payer fields from oRecs. The counter is raised before any text is written,
        /// so the closing number is this record's own. If a conversion throws midway, the counter
        /// stays raised and the text already appended stays in the builder.
        /// </summary>
        private void TransacaoCobranca(DataRow oRecs)
        {
            try
            {
                _SequencialCobranca++;

                // The amounts stay zero and the dates stay 000000 unless a column below supplies
                // them, and those zero forms are what the record carries when a feature is absent.
                decimal dcVrDesconto = 0;
                decimal dcVrOferta = 0;
                decimal dcVrJuros = 0;

                string sDataDesconto = "000000";
                string sDataOferta = "000000";
                string sDataMulta = "000000";

                string sCarteira = oRecs["carteira"].ToString();

                // A discount date also requires vr_desconto to hold a number, since it is
                // converted with no null check.
                if (!Convert.IsDBNull(oRecs["data_desconto"])) // havendo desconto
                {
                    sDataDesconto = Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyy");
                    dcVrDesconto = Convert.ToDecimal(oRecs["vr_desconto"]);
                }

                // An insurance offer is taken only for carteira 109. It uses the discount slot
                // when no discount was set, so a title with both keeps the discount there and
                // sends the offer in the separate offer slot.
                if (!Convert.IsDBNull(oRecs["data_limite_oferta"]) && sCarteira == "109") // havendo oferta de seguro senha Itaú
                {
                    // o campo de desconto será usado para enviar a oferta de seguro ATÉ o vencimento
                    if (dcVrDesconto == 0)
                    {
                        sDataDesconto = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyy");
                        dcVrDesconto = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
                    }
                    else // senão vai a oferta de seguro APÓS o vencimento (que consta no item 2.2.6.1.14 como exceção, porém é fácil implementar aqui)
                    {
                        sDataOferta = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyy");
                        dcVrOferta = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
                    }
                }

                // The offer fields are used only when the branch above set an offer value.
                // Otherwise sDataOferta stays 000000, so the record keeps unit data and the fine
                // date.
                if (dcVrOferta == 0)
                {
                    sDataOferta = "000000";
                }
                else
                {
                    // This branch is reached only when the offer branch above ran, so
                    // data_limite_oferta is known to be non-null and yields the same date again.
                    sDataOferta = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyy");
                }
                // DataRow lookup by name falls back to a case-insensitive match, so Vr_juros
                // resolves to vr_juros when no column has exactly that spelling.
                if (!Convert.IsDBNull(oRecs["vr_juros"]))
                {
                    dcVrJuros = Convert.ToDecimal(oRecs["Vr_juros"]);  // havendo juros
                }

                // vr_multadiaria is used only when vr_juros is null or zero, so a nonzero vr_juros
                // always takes precedence.
                if (dcVrJuros == 0 && !Convert.IsDBNull(oRecs["vr_multadiaria"]))
                {
                    dcVrJuros = Convert.ToDecimal(oRecs["vr_multadiaria"]);  //multa e juros do Condomínio...
                }

                // Whenever either interest source is nonzero, data_multa must hold a date, because
                // Convert.ToDateTime throws on DBNull. sDataMulta reaches the record only when no
                // insurance offer is sent.
                if (dcVrJuros != 0)
                {
                    sDataMulta = Convert.ToDateTime(oRecs["data_multa"]).ToString("ddMMyy");  // Se o juros tem valor maior que 0 taxa cobrada
                }

                // Widths are fixed. Padded values fill their slot, but values appended as they
                // stand (inscription type, carteira, species, instructions, payer inscription
                // type, state) must already be the width the layout expects, or every later field
                // shifts.
                _oRemessaCobranca.Append("1");                                                                          // 001 001	 9(001)	    Fixo 1
                _oRemessaCobranca.Append(_LoteCobranca["Tipo_Insc_cedente_Condo"].ToString());			                // 002 003	 9(002)	    Código de Inscrição Cedente 01-CPF 02-CGC
                _oRemessaCobranca.Append(_LoteCobranca["inscricao_cedente_condo"].ToString().PadLeft(14, '0'));			// 004 017	 9(014)	    Nr. Inscrição da Empresa
                _oRemessaCobranca.Append(_LoteCobranca["agencia_cedente_condo"].ToString().Trim().PadLeft(4, '0'));		// 018 021	 9(004)	    Agência
                _oRemessaCobranca.Append("00");																		    // 022 023	 9(002)	    Zeros
                _oRemessaCobranca.Append(_LoteCobranca["conta_corrente_condo"].ToString().Trim().PadLeft(6, '0'));		// 024 029	 9(006)	    Nr. conta corrente
                _oRemessaCobranca.Append("    ");																		// 030 033	 Brancos
                _oRemessaCobranca.Append("0000");																		// 034 037	 Brancos
                // uso_empresa is padded to 25 but not cut, so longer text lengthens the record.
                _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString().PadRight(25, ' '));								// 038 062   Uso Exclusivo da Empresa
                _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().PadLeft(8, '0'));						    	// 063 070	 Nosso Número
                _oRemessaCobranca.Append("0000000000000");															    // 071 083	 Zeros
                _oRemessaCobranca.Append(oRecs["carteira"].ToString().Trim());										    // 084 083	 Carteira
                _oRemessaCobranca.Append(" ".PadLeft(21, ' '));																        // 086 106	 Brancos
                _oRemessaCobranca.Append("I");																		    // 107 107	 Carteira
                _oRemessaCobranca.Append("01");                                                                         // 108 109   Código da ocorrência 01 - entrada, 02 - pedido de baixa
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(10, '0'));                                  // 110 119   Seu número
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyy"));                   // 120 125   Data de vencimento
                // Amounts are written with no separator: the decimal is printed in the current
                // culture and its commas are removed, so 150,00 becomes 15000 and then
                // 0000000015000. The value must therefore carry two decimals, and the culture must
                // print a comma as the decimal mark.
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));             // 126 138	 Valor do documento
                _oRemessaCobranca.Append("341");                                                                        // 139 141	Código do Banco
                _oRemessaCobranca.Append("00000");																		// 142 146	 Brancos
                _oRemessaCobranca.Append(oRecs["param_especie"].ToString());												    // 147 148	 DM
                _oRemessaCobranca.Append("N");																			// 149 149	 Aceite
                // The issue date is the run's _data_gravacao, which is the same for every record
                // of the file rather than a column of the title.
                _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));											// 150 155	 Data de Emissão
                // With param_enviar_protesto equal to 0, both instruction codes come from the row.
                // Any other value is written as the first instruction, followed by code 92. The
                // same test later picks the two-digit days field near the end of the line.
                if (oRecs["param_enviar_protesto"].ToString().Trim() == "0")
                {
                    _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["instrucao_1"].ToString()).ToUpper().Trim());					// 156 157	 Instrução I
                    _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["instrucao_2"].ToString()).ToUpper().Trim());					// 158 159	 Instrução II

                }
                else
                {
                    _oRemessaCobranca.Append(oRecs["param_enviar_protesto"].ToString().PadLeft(2, '0').Trim());                        // 156 157	 Instrução I //quantidade de dias para protestar
                    _oRemessaCobranca.Append("92");                                                                                    // 158 159	 Instrução II
                }


                // Daily interest uses the same comma stripping as the title value, so 0,50 becomes
                // 0000000000050.
                _oRemessaCobranca.Append(dcVrJuros.ToString().Replace(",", "").PadLeft(13, '0'));						                    // 160 172	 juros mora por dia
                _oRemessaCobranca.Append(sDataDesconto);                                                                                // 173 178	 data limite desconto/seguro
                _oRemessaCobranca.Append(dcVrDesconto.ToString().Replace(",", "").PadLeft(13, '0'));						    	// 179 191	 Valor de desconto/seguro
                _oRemessaCobranca.Append("0000000000000");																// 192 204	 Valor de I.O.F. em moeda corrente
                _oRemessaCobranca.Append("0000000000000");															    // 205 217	 Valor do abatimento em moeda corrente
                _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().Trim());									// 218 219	 2= CGC, 1= CPF
                _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(14, '0'));						// 220 233	 Nº de inscrição pagador
                // Name, address, district and city are cut to their field widths.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_sacado"].ToString()).ToUpper().PadRight(30, ' ').Substring(0, 30));				// 234 263	 Nome Pagador
                _oRemessaCobranca.Append(" ".PadLeft(10, ' '));																			// 264 273	 Brancos
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40));				// 274 313	 Endereço pagador
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_sacado"].ToString().Trim()).ToUpper().PadRight(12, ' ').Substring(0, 12));				// 314 325	 Bairro devedor
                _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));												// 326 333	 CEP
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_sacado"].ToString()).ToUpper().PadRight(15, ' ').Substring(0, 15));				// 334 348	 Cidade pagador
                // The state is written untrimmed and unpadded, so it must be exactly two
                // characters.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["estado_sacado"].ToString()).ToUpper());

                // Both branches append 40 characters: 2+6+13+6+13 in the offer branch and 30+4+6
                // in the other. The offer therefore replaces unit data and fine date without
                // changing the record length.
                if (sDataOferta != "000000") // Oferta de seguro
                {
                    _oRemessaCobranca.Append("  ");                                                        // 349 350	 Código de Emissão (obrigatório para 104)
                    _oRemessaCobranca.Append(sDataOferta);                                               // 351 356	 Data limite de seguro
                    _oRemessaCobranca.Append(dcVrOferta.ToString().Replace(",", "").PadLeft(13, '0'));   // 357 369	 Valor de Seguro

                    _oRemessaCobranca.Append("      ");                                                  // 370 375	 Brancos
                    _oRemessaCobranca.Append("             ");                                           // 376 388	
                }
                else
                {
                    // Unit data is sent only for carteira 112 with a blank codigo_layout, and it
                    // is cut to 30 characters. Any other case writes 30 blanks.
                    if (oRecs["carteira"].ToString().Trim() == "112" && oRecs["codigo_layout"].ToString().Trim() == "")
                    {
                        _oRemessaCobranca.Append(oRecs["dados_unidade"].ToString().Trim().PadRight(30, ' ').Substring(0, 30));	// 349 388	 Itaú Carteira 11200=dados unidade 11220=brancos
                    }
                    else
                    {
                        _oRemessaCobranca.Append(" ".PadLeft(30, ' '));															// 349 388	 Itaú Carteira 11200=dados unidade 11220=brancos
                    }

                    _oRemessaCobranca.Append("    ");																		// 389 392	 Brancos
                    _oRemessaCobranca.Append(sDataMulta);                                                                   // 393 398	 Data 2º desconto	
                }
                // This is the same protest test as above: either the payment deadline days or the
                // protest days fill this two-digit field.
                if (oRecs["param_enviar_protesto"].ToString().Trim() == "0")
                {
                    _oRemessaCobranca.Append(oRecs["prazo_pagto"].ToString().PadLeft(2, '0'));							// 399 400	 Nº dias prazo pagto
                }
                else
                {
                    _oRemessaCobranca.Append(oRecs["param_dias_protesto"].ToString().PadLeft(2, '0').Trim());		//399 400 Nº dias prazo pagto //dias para protestar
                }

                _oRemessaCobranca.Append(" ");																			// 401 401  Brancos
                // AppendLine ends the record with Environment.NewLine, so the line terminator
                // follows the platform that runs the export.
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));							// 402 407	 nro. seq.registro
            }
            catch (GoException exGo)
            {
                // Each catch throws a new exception of the same type built from the message alone.
                // Callers keep the type and text but not the original stack trace or inner
                // exception.
                throw new GoException(exGo.Message);
            }
            catch (GoExceptionOperacional exOoGo)
            {
                throw new GoExceptionOperacional(exOoGo.Message);
            }
            catch (Exception exGeral)
            {
                throw new Exception(exGeral.Message);
            }
        }

        /// <summary>
        /// Appends a type-1 record with occurrence 02, a write-off request. The title is identified
        /// only by account, company-use text, nosso número, carteira, recibo, due date and value.
        /// Every payer, discount, interest and instruction field is zeros or blanks.
        /// </summary>
        private void TransacaoPedidoBaixa(DataRow oRecs)
        {
            try
            {
                _SequencialCobranca++;

                _oRemessaCobranca.Append("1");	// 001 001	 9(001)	Fixo 1
                _oRemessaCobranca.Append(_LoteCobranca["Tipo_Insc_cedente_Condo"].ToString());	// 002 003	 9(002)	Código de Inscrição Cedente 01-CPF 02-CGC
                _oRemessaCobranca.Append(_LoteCobranca["inscricao_cedente_condo"].ToString().PadLeft(14, '0'));	// 004 017	 9(014)	Nr. Inscrição da Empresa
                _oRemessaCobranca.Append(_LoteCobranca["agencia_cedente_condo"].ToString().Trim().PadLeft(4, '0'));	// 018 021	 9(004)	Agência
                _oRemessaCobranca.Append("00");	// 022 023	 9(002)	Zeros
                _oRemessaCobranca.Append(_LoteCobranca["conta_corrente_condo"].ToString().Trim().PadLeft(6, '0'));	// 024 029	 9(006)	Nr. conta corrente
                _oRemessaCobranca.Append("    ");	// 030 033	 Brancos
                _oRemessaCobranca.Append("0000");	// 034 037	 Brancos
                _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString().PadRight(25, ' '));	// 038 062	 Uso Exclusivo da Empresa
                // Here nosso número is trimmed before padding, unlike in the entry record, so
                // surrounding spaces do not count toward its eight digits.
                _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadLeft(8, '0'));	//063 70     Nosso Número
                _oRemessaCobranca.Append("0000000000000");	// 071 083	 Zeros
                _oRemessaCobranca.Append(oRecs["carteira"].ToString().Trim());	// 084 083	 Carteira
                _oRemessaCobranca.Append(" ".PadLeft(21, ' '));	// 086 106	 Brancos
                _oRemessaCobranca.Append("I");
                _oRemessaCobranca.Append("02");                                                               // 108 109   Código da ocorrência 01 - entrada, 02 - pedido de baixa
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(10, '0'));	                    // 110 119   Seu numero
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyy"));       // 120 125   Data de vencimento
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));	// 126 138	 Valor do documento
                _oRemessaCobranca.Append("341");
                _oRemessaCobranca.Append("00000");	// 142 146	 Brancos
                _oRemessaCobranca.Append("  ");      // 147 148	 DM
                _oRemessaCobranca.Append(" ");	    // 149 149	 Aceite
                _oRemessaCobranca.Append("000000"); // 150 155	 Data de Emissão
                _oRemessaCobranca.Append("  ");      // 156 157
                _oRemessaCobranca.Append("  ");      // 158 159	 Instrução II

                _oRemessaCobranca.Append("0".PadLeft(13, '0'));          // 160 172 juros mora por dia							
                _oRemessaCobranca.Append("000000");                         // 173 178  data limite desconto/seguro
                _oRemessaCobranca.Append("0".PadLeft(13, '0'));           // 179 191	 Valor de desconto/seguro
                _oRemessaCobranca.Append("0".PadLeft(13, '0'));	            // 192 204	 Valor de I.O.F. em moeda corrente
                _oRemessaCobranca.Append("0".PadLeft(13, '0'));	            // 205 217	 Valor do abatimento em moeda corrente
                _oRemessaCobranca.Append("00");                                                              // 218 219	 2= CGC, 1= CPF
                _oRemessaCobranca.Append("0".PadLeft(14, '0'));             // 220 233	 Nº de inscrição pagador
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));                                              // 234 273	 Nome Pagador
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));                                              // 274 313	 Endereço pagador
                _oRemessaCobranca.Append(" ".PadRight(12, ' '));                                              // 314 325	 Bairro devedor
                _oRemessaCobranca.Append("0".PadLeft(8, '0'));                                               // 326 333	 CEP
                _oRemessaCobranca.Append(" ".PadRight(15, ' '));                                              // 334 348	 Cidade pagador
                _oRemessaCobranca.Append("  ");                                                               // 349 350 UF pagador
                _oRemessaCobranca.Append(" ".PadRight(30, ' '));                                              // 351 380 Observações/mensagem
                _oRemessaCobranca.Append("    ");                                                             // 381 384 Brancos
                _oRemessaCobranca.Append("000000");                                              // 385 390 Data inclusão débito
                _oRemessaCobranca.Append("00");                                                              // 391 392	 Nº dias prazo pagto
                _oRemessaCobranca.Append(" ");                                                                // 393 394	 Brancos
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));               // 395 400 nro. seq.registro
            }
            catch (GoException exGo)
            {
                throw new GoException(exGo.Message);
            }
            catch (GoExceptionOperacional exOoGo)
            {
                throw new GoExceptionOperacional(exOoGo.Message);
            }
            catch (Exception exGeral)
            {
                throw new Exception(exGeral.Message);
            }
        }

        /// <summary>
        /// Appends a type-2 fine record for the title. A null or zero vr_multa returns before the
        /// counter is raised, so a skipped fine leaves no gap in the sequence numbers.
        /// </summary>
        private void TransacaoCobranca_Multa(DataRow oRecs)
        {
            if (Convert.IsDBNull(oRecs["vr_multa"]))
            {
                return;
            }
            if (Convert.ToDecimal(oRecs["vr_multa"]) == 0)
            {
                return;
            }

            try
            {
                _SequencialCobranca++;

                _oRemessaCobranca.Append("2");                                                          // 001 001	9(001) Fixo 2
                _oRemessaCobranca.Append("1");                                                          // 002 002	9(001) Código do Desconto 2
                // The fine date has a four-digit year, unlike the six-character dates of the
                // type-1 record. data_multa must hold a date whenever vr_multa is nonzero.
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["data_multa"]).ToString("ddMMyyyy"));     // 003 010	9(008) data da multa
                // The fine follows the comma-stripping rule for amounts, so 25,00 becomes
                // 0000000002500.
                _oRemessaCobranca.Append(oRecs["vr_multa"].ToString().Replace(",", "").PadLeft(13, '0'));	// 011 023	9(011) valor da multa
                // The widths 1+1+8+13+371 plus the six-digit sequence make a 400-character line.
                _oRemessaCobranca.Append(" ".PadRight(371, ' '));                                       // 024 394  Brancos
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));           // 395 400	nro. seq.registro
            }
            catch (GoException exGo)
            {
                throw new GoException(exGo.Message);
            }
            catch (GoExceptionOperacional exOoGo)
            {
                throw new GoExceptionOperacional(exOoGo.Message);
            }
            catch (Exception exGeral)
            {
                throw new Exception(exGeral.Message);
            }
        }

        /// <summary>
        /// Appends a type-5 record with the unit's e-mail address. Only DBNull skips it, and it
        /// returns before the counter moves. An empty string still produces a record with a blank
        /// address.
        /// </summary>
        private void TransacaoCobranca_email(DataRow oRecs)
        {
            if (Convert.IsDBNull(oRecs["email_unidade"]))
            {
                return;
            }
            try
            {
                _SequencialCobranca++;

                _oRemessaCobranca.Append("5");	//001 001	 9(001)	Fixo 5	
                // The address is padded to 120 but not cut, so a longer address lengthens the line
                // and moves the sequence number right.
                _oRemessaCobranca.Append(oRecs["email_unidade"].ToString().PadRight(120, ' '));	//002 121   x(120) email do condomino
                _oRemessaCobranca.Append("00");	//122 123	 Brancos
                _oRemessaCobranca.Append("0".PadLeft(14, '0'));	//124 137	 Zeros
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));        //138 177  Brancos
                _oRemessaCobranca.Append(" ".PadRight(12, ' '));	//178 189   Brancos
                _oRemessaCobranca.Append("0".PadLeft(8, '0'));	//190 197   Zeros
                _oRemessaCobranca.Append(" ".PadRight(15, ' '));	//198 212   Brancos
                _oRemessaCobranca.Append(" ".PadRight(2, ' '));	//213 214   Brancos
                _oRemessaCobranca.Append(" ".PadRight(180, ' '));	//215 394 Brancos
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));	//395 400	 nro. seq.registro
            }
            catch (GoException exGo)
            {
                throw new GoException(exGo.Message);
            }
            catch (GoExceptionOperacional exOoGo)
            {
                throw new GoExceptionOperacional(exOoGo.Message);
            }
            catch (Exception exGeral)
            {
                throw new Exception(exGeral.Message);
            }
        }

        /// <summary>
        /// Appends the type-9 closing record: one digit, 393 blanks and the six-digit sequence, 400
        /// characters in all. Its number is one above the last record appended, so it has to be
        /// appended after every detail record.
        /// </summary>
        private void TraillerCobranca()
        {
            _SequencialCobranca++;
            _oRemessaCobranca.Append("9"); // 001 001	9(001)	Fixo 9
            _oRemessaCobranca.Append(" ".PadRight(100, ' '));
            _oRemessaCobranca.Append(" ".PadRight(100, ' '));
            _oRemessaCobranca.Append(" ".PadRight(100, ' '));
            _oRemessaCobranca.Append(" ".PadRight(93, ' '));
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0')); // 395 400	 nro. seq.registro
            _oRemessaCobranca.AppendLine();
        }

        /// <summary>
        /// Appends a type-7 record that holds three front lines behind the three-character
        /// _Codigo_Flash: 1+3+3×130+6 = 400. msgs needs at least three entries. Each message is
        /// padded to 130 but not cut, so longer text lengthens the line.
        /// </summary>
        private void TransacaoCobranca_FLash_Frente(string[] msgs)
        {
            _SequencialCobranca++;

            _oRemessaCobranca.Append("7");                                              // 001 001 9(001) FIXO 7
            _oRemessaCobranca.Append(_Codigo_Flash.Trim().PadRight(3, ' '));			// 002 004 x(003) Código Flash
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msgs[0]).PadRight(130, ' '));	// 005 134 x(130) Mensagem 01
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msgs[1]).PadRight(130, ' '));	// 135 264 x(130) Mensagem 02
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msgs[2]).PadRight(130, ' '));	// 265 394 x(130) Mensagem 03
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));	//395 400	 nro. seq.registro
        }

        /// <summary>
        /// Appends a type-8 back record: 1+142+50+142+59+6 = 400 characters. Only msgs[0] and
        /// msgs[1] are read, and each is padded but not cut.
        /// </summary>
        private void TransacaoCobranca_FLash_Verso(string[] msgs)
        {
            _SequencialCobranca++;
            _oRemessaCobranca.Append("8");	// 001 001 9(001) FIXO 8
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msgs[0]).PadRight(142, ' '));	// 002 143 x(142) Mensagem 01
            _oRemessaCobranca.Append(" ".PadRight(50, ' '));	// 144 193 Brancos
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msgs[1]).PadRight(142, ' '));	// 194 335 x(142) Mensagem 02
            _oRemessaCobranca.Append(" ".PadRight(59, ' '));	// 336 394 Brancos
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));	//395 400	 nro. seq.registro
        }

        /// <summary>
        /// Recibo de cobrança (boleto bancário via Flash) com 4 linhas na frente, 3 linhas no verso, demonstrativo de valores e observações na página
        /// 1 = Convencional físico
        /// 2 = Convencional em flash
        /// 
        /// para o Itaú essas observações normalmente ficam no registro 7, e a configuração através do registro 3
        /// </summary>
        private void TransacaoCobranca_Flash(DataRow oRecs)
        {
            // The front is a grid of strings that every EditaLinhaFrenteFlash call edits in place.
            // Nothing reaches the file until Escreve_Frente_Boleto turns the grid into type-7
            // records, so every field and message must be stamped before that call.
            int iLinhasBoleto = 0;
            int iColunasBoleto = 0;
            int iMsgFrenteInicio = 0;
            int iMsgFrenteTam = 0;
            int OrigemMsg = 0;
            string sMensagem;
            int i2 = 0;
            string sDados;
            // The grid is rebuilt for each title from qtde_linhas_frente and tam_linhas_frente, so
            // no text from the previous title carries over.
            iLinhasBoleto = Convert.ToInt32(_dtLayout["qtde_linhas_frente"]);
            iColunasBoleto = Convert.ToInt32(_dtLayout["tam_linhas_frente"]);
            _MsgFrenteBoleto = PreparaLinhas(iLinhasBoleto, iColunasBoleto);

            string linha_dados_sacado;
            OrigemMsg = Convert.ToInt32(oRecs["origem"]);

            #region Linhas do Boleto

            // sistema 85 prints one unit line (legend, block, unit). Any other system prints a
            // tenant line with an eight-digit tenant code and a property line with a six-digit
            // property code.
            if (Convert.ToInt32(oRecs["sistema"]) == 85)
            {
                linha_dados_sacado = oRecs["leg_unidade"].ToString().Trim() + " " +
                                     oRecs["bloco"].ToString().Trim() + " " +
                                     oRecs["unidade"].ToString().Trim();
                // A field whose line or column key is zero in the layout is skipped, so the layout
                // chooses which fields appear.
                EditaLinhaFrenteFlash("LINHA_DADOS_UNIDADE", "POSICAO_DADOS_UNIDADE", linha_dados_sacado);
            }
            else
            {
                linha_dados_sacado = oRecs["cod_locatario"].ToString().Trim().PadLeft(8, '0') + " " + oRecs["nome_locatario"].ToString().Trim();
                EditaLinhaFrenteFlash("LINHA_DADOS_LOCATARIO", "POSICAO_DADOS_LOCATARIO", linha_dados_sacado);

                linha_dados_sacado = "Imóvel:" + oRecs["cod_imovel"].ToString().Trim().PadLeft(6, '0') + " " + oRecs["endereco_imovel"].ToString().Trim();
                EditaLinhaFrenteFlash("LINHA_DADOS_IMOVEL", "POSICAO_DADOS_IMOVEL", linha_dados_sacado);
            }
            // A blank aos_cuidados writes an empty string, which leaves that spot of the grid
            // unchanged.
            EditaLinhaFrenteFlash("LINHA_AOS_CUIDADOS", "POSICAO_AOS_CUIDADOS", oRecs["aos_cuidados"].ToString().Trim() == "" ? "" : "A/C: " + oRecs["aos_cuidados"].ToString().Trim());

            EditaLinhaFrenteFlash("LINHA_ENDER_SACADO_2", "POSICAO_ENDER_SACADO_2", oRecs["endereco_sacado_2"].ToString().Trim());
            EditaLinhaFrenteFlash("LINHA_NOME_CONDOMINO", "POSICAO_NOME_CONDOMINO", oRecs["leg_condomino"].ToString().Trim() + " " + oRecs["nome_sacado"].ToString().Trim());
            EditaLinhaFrenteFlash("LINHA_RECIBO", "POSICAO_RECIBO", "RECIBO: " + oRecs["recibo"].ToString().PadLeft(8, '0'));
            EditaLinhaFrenteFlash("LINHA_VENCIMENTO", "POSICAO_VENCIMENTO", Convert.ToDateTime(oRecs["vencimento"]).ToString("dd/MM/yyyy"));
            EditaLinhaFrenteFlash("LINHA_DATA_EMISSAO", "POSICAO_DATA_EMISSAO", _data_gravacao.ToString("dd/MM/yyyy"));
            // Agency and account come from _LoteCobranca joined by a dot. On the payer line that
            // follows, the name is padded to 60, and tipo_inscricao_sacado 02 selects CNPJ
            // formatting while any other value selects CPF.
            EditaLinhaFrenteFlash("LINHA_AGENCIA_CONTA", "POSICAO_AGENCIA_CONTA", _LoteCobranca["cod_agencia_condo"].ToString().Trim() + "." + _LoteCobranca["cc_cad_condo"].ToString().Trim());
            //2<cnpj> 1<cpf> NOME - ENDERECO - CIDADE - ESTADO - CEP
            EditaLinhaFrenteFlash("LINHA_PAGADOR", "POSICAO_PAGADOR", oRecs["nome_sacado"].ToString().PadRight(60, ' ') + Utility.ConverteCnpjCpf(oRecs["inscricao_sacado"].ToString(), Convert.ToInt32(oRecs["tipo_inscricao_sacado"].ToString() == "02" ? (int)Utility.ConverteCnpjCpfOption.Cnpj : (int)Utility.ConverteCnpjCpfOption.Cpf)));
            // The value uses the current culture's grouping and decimal marks, so 1234.5 prints as
            // 1.234,50 under a comma-decimal culture. The # pattern drops a leading zero, so 0.5
            // prints as ,50.
            EditaLinhaFrenteFlash("LINHA_VALOR", "POSICAO_VALOR", Convert.ToDecimal(oRecs["Vr_titulo"]).ToString("###,###,###.00").PadLeft(14, ' '));
            EditaLinhaFrenteFlash("LINHA_BENEF", "POSICAO_BENEF", Utility.RetiraCaracteresEspeciais(oRecs["nome_benef"].ToString().ToUpper()).Trim());
            EditaLinhaFrenteFlash("LINHA_INSCR_BENEF", "POSICAO_INSCR_BENEF", Utility.ConverteCnpjCpf(_drCobranca["inscricao_cedente"].ToString(), _drCobranca["tipo_inscricao_Cedente"].ToString() == "02" ? (int)Utility.ConverteCnpjCpfOption.Cnpj : (int)Utility.ConverteCnpjCpfOption.Cpf));
            string s_endereco_benef = "";
            // The beneficiary address is padded and cut to exactly tam_ender_benef characters.
            s_endereco_benef = oRecs["endereco_benef"].ToString().PadRight(Convert.ToInt32(_dtLayout["tam_ender_benef"]), ' ').Substring(0, Convert.ToInt32(_dtLayout["tam_ender_benef"]));

            EditaLinhaFrenteFlash("LINHA_ENDER_BENEF", "POSICAO_ENDER_BENEF", s_endereco_benef);

            // Code KV6 adds composed lines. The CEP is padded to eight digits and split 5-3, so
            // 1310100 becomes 01310-100. City and state are added only when non-blank, and a
            // non-blank e-mail follows the text padded to 60.
            if (_Codigo_Flash == "KV6")
            {
                string next = string.Empty;
                next = "Cep: " + oRecs["cep_benef"].ToString().PadLeft(8, '0').Substring(0, 5) + "-" + oRecs["cep_benef"].ToString().PadLeft(8, '0').Substring(5, 3);
                linha_dados_sacado = oRecs["cidade_benef"].ToString().Trim();
                if (!string.IsNullOrEmpty(linha_dados_sacado))
                {
                    next += " - " + linha_dados_sacado;
                }
                linha_dados_sacado = oRecs["estado_benef"].ToString().Trim();
                if (!string.IsNullOrEmpty(linha_dados_sacado))
                {
                    next += " - " + linha_dados_sacado;
                }
                linha_dados_sacado = oRecs["email_unidade"].ToString().Trim();
                if (!string.IsNullOrEmpty(linha_dados_sacado))
                {
                    next = next.Trim().PadRight(60, ' ') + "E-mail: " + linha_dados_sacado;
                }
                EditaLinhaFrenteFlash("LINHA_CEP_BENEF", "POSICAO_CEP_BENEF", next);

                next = string.Empty;
                // Phone and fax parts are joined as they stand. A home page follows the phone and
                // fax text padded to 60.
                linha_dados_sacado = oRecs["telefone_benef"].ToString().Trim();
                if (!string.IsNullOrEmpty(linha_dados_sacado))
                {
                    next += "Fones: " + linha_dados_sacado;
                }
                linha_dados_sacado = oRecs["fax_benef"].ToString().Trim();
                if (!string.IsNullOrEmpty(linha_dados_sacado))
                {
                    next += "Fax: " + linha_dados_sacado;
                }
                linha_dados_sacado = oRecs["homepage_benef"].ToString().Trim();
                if (!string.IsNullOrEmpty(linha_dados_sacado))
                {
                    next = next.Trim().PadRight(60, ' ') + "Home-Page: " + linha_dados_sacado;
                }
                EditaLinhaFrenteFlash("LINHA_TEL_FAX_HOME_BENEF", "POSICAO_TEL_FAX_HOME_BENEF", next);

                // Address and district are cut to exactly 55 characters, so the eight-digit recibo
                // always starts at the same column of this line.
                next = oRecs["Endereco_Sacado"].ToString().Trim() + " - " + oRecs["Bairro_Sacado"].ToString().Trim();
                next = next.PadRight(55, ' ').Substring(0, 55) + " Recibo:" + oRecs["recibo"].ToString().PadLeft(8, '0');
                EditaLinhaFrenteFlash("LINHA_ENDER_SACADO", "POSICAO_ENDER_SACADO", next);
            }
            else
            {
                EditaLinhaFrenteFlash("LINHA_ENDER_SACADO", "POSICAO_ENDER_SACADO", oRecs["Endereco_Sacado"].ToString().Trim() + " " + oRecs["Bairro_Sacado"].ToString().Trim());
            }

            EditaLinhaFrenteFlash("LINHA_CARTEIRA", "POSICAO_CARTEIRA", oRecs["carteira"].ToString().Trim());
            EditaLinhaFrenteFlash("LINHA_ESPECIE", "POSICAO_ESPECIE", "R$");
            EditaLinhaFrenteFlash("LINHA_NRO_DOC", "POSICAO_NRO_DOC", oRecs["recibo"].ToString().PadLeft(8, '0'));
            EditaLinhaFrenteFlash("LINHA_ESPECIE_DOC", "POSICAO_ESPECIE_DOC", "RC");
            EditaLinhaFrenteFlash("LINHA_NOSSO_NUMERO", "POSICAO_NOSSO_NUMERO", oRecs["NRO_BANCARIO"].ToString().Trim());
            EditaLinhaFrenteFlash("LINHA_ACEITE", "POSICAO_ACEITE", "N");
            // Origin 1 or 5 prints itemised amounts, and any other origin prints the process
            // statement. Both read the Mensagens table of _odsRemessaCobranca.
            if (OrigemMsg == 1 || OrigemMsg == 5)
            {
                Flash_MontaVerbas(oRecs);
            }
            else
            {
                Flash_MontaDemProcesso(oRecs);
            }



            // Verifica se a configuração do layout está correta - linha de início, linhas, posição e tamanho
            if (Convert.ToInt32(_dtLayout["linha_inicial_mensagens"]) != 0 && _dtMensagens.Rows.Count != 0)
            {
                sMensagem = string.Empty;
                // Only the first message row of tipo F is used. No row, blank text, or a zero
                // among start line, column, width and line count skips the front messages.
                DataRow[] dra = _dtMensagens.Select("tipo = 'F'");
                sMensagem = dra.Length > 0 ? dra[0]["mensagem"].ToString() : string.Empty;

                iMsgFrenteInicio = Convert.ToInt32(_dtLayout["linha_inicial_mensagens"]);
                iColunasBoleto = Convert.ToInt32(_dtLayout["posicao_mensagens"]);
                iMsgFrenteTam = Convert.ToInt32(_dtLayout["tam_linha_mensagem"]);
                iLinhasBoleto = Convert.ToInt32(_dtLayout["linhas_mensagens"]);

                if (iMsgFrenteInicio != 0 && iColunasBoleto != 0 && iMsgFrenteTam != 0 && iLinhasBoleto != 0 && !string.IsNullOrWhiteSpace(sMensagem))
                {
                    Flash_Mensagens(iMsgFrenteInicio, iColunasBoleto, iMsgFrenteTam, iLinhasBoleto, sMensagem);
                }
            }

            // Escreve todas as linhas da frente do boleto
            Escreve_Frente_Boleto();

            // Verifica se a configuração do layout está correta - linhas, mensagens
            if (Convert.ToInt32(_dtLayout["linhas_msg_verso"]) != 0 && _dtMensagens.Rows.Count != 0)
            {
                sMensagem = string.Empty;

                // Recuperando informações
                DataRow[] dra = _dtMensagens.Select("tipo = 'V'");
                // The back message takes the first row of tipo V, and the same zero and blank
                // checks decide whether any back record is written.
                sMensagem = dra.Length > 0 ? dra[0]["mensagem"].ToString() : string.Empty;

                iLinhasBoleto = Convert.ToInt32(_dtLayout["linhas_msg_verso"]);
                iColunasBoleto = Convert.ToInt32(_dtLayout["tam_linha_msg_verso"]);
                iMsgFrenteInicio = Convert.ToInt32(_dtLayout["posicao_msg_verso"]);

                if (iLinhasBoleto != 0 && iColunasBoleto != 0 && iMsgFrenteInicio != 0 && !string.IsNullOrWhiteSpace(sMensagem))
                {
                    // A fresh back grid is made per title. Message lines are stored one per slot
                    // as read, not padded or cut, and unused slots keep their blanks.
                    _MsgVersoBoleto = PreparaLinhas(iLinhasBoleto, iColunasBoleto);

                    i2 = 0;
                    StringReader srMensagem = new StringReader(sMensagem);
                    while ((sDados = srMensagem.ReadLine()) != null)
                    {
                        _MsgVersoBoleto[i2] = sDados;
                        i2++;
                        // Stopping at iLinhasBoleto keeps the index inside _MsgVersoBoleto, and
                        // any further message lines are dropped.
                        if (i2 == iLinhasBoleto)
                        {
                            break;
                        }
                    }

                    Escreve_Verso_Boleto();
                }
            }
            #endregion
        }

        /// <summary>
        /// Reads the 1-based line and column for a field from its two layout keys. A zero in either
        /// means the field is absent, which also prevents a zero line from becoming index -1.
        /// </summary>
        private void EditaLinhaFrenteFlash(string chaveLinha, string chavePosicao, string conteudo)
        {
            int iLinha = Convert.ToInt32(_dtLayout[chaveLinha]);
            int iPosicao = Convert.ToInt32(_dtLayout[chavePosicao]);

            if (iLinha == 0 || iPosicao == 0)
            {
                return;
            }
            EditaLinhaFrenteFlash(iLinha, iPosicao, conteudo);
        }

        /// <summary>
        /// Overwrites part of a grid line: it keeps the text before the column, puts conteudo
        /// there, and keeps what follows the overwritten span, so the length does not change.
        /// Example: a 10-space line, column 3 and AB give posicao 2, a 2-character prefix, AB, then
        /// the 6 characters after index 4. Content past the line end makes Remove throw, and a line
        /// beyond the grid makes the index throw.
        /// </summary>
        private void EditaLinhaFrenteFlash(int linha, int posicao, string conteudo)
        {
            string sTmp;
            string sTmp2;
            int iTamLinhaFrente;

            iTamLinhaFrente = Convert.ToInt32(_dtLayout["tam_linhas_frente"]);
            linha--;
            posicao--;

            int iTam = conteudo.Length;

            // At the first column there is no prefix to keep, so the content simply replaces the
            // start of the line.
            if (posicao == 0)
            {
                sTmp2 = _MsgFrenteBoleto[linha].Remove(0, posicao + iTam);
                _MsgFrenteBoleto[linha] = conteudo + sTmp2;
                return;
            }

            sTmp = _MsgFrenteBoleto[linha].Substring(0, posicao);
            sTmp2 = _MsgFrenteBoleto[linha].Remove(0, posicao + iTam);

            _MsgFrenteBoleto[linha] = sTmp + conteudo + sTmp2;
        }

        private void Escreve_Frente_Boleto()
        {
            string[] msgs = { "", "", "" };

            int iLinhas = Convert.ToInt32(_dtLayout["qtde_linhas_frente"]);
            int iCont = -1;

            for (int i = 0; i < iLinhas; i++)
            {
                if (_MsgFrenteBoleto[i].Trim() != string.Empty)
                {
                    iCont++;
                    msgs[iCont] = (i + 1).ToString().PadLeft(2, '0') + _MsgFrenteBoleto[i];

                    if (iCont == 2)
                    {
                        TransacaoCobranca_FLash_Frente(msgs);

                        iCont = -1;
                        msgs[0] = msgs[1] = msgs[2] = "";
                    }
                }
            }
            // A partial last group is filled with single-space messages, which pad to blanks in
            // the type-7 record. An empty grid emits no record.
            if (iCont != -1)
            {
                if (iCont == 0)
                {
                    msgs[1] = " ";
                    msgs[2] = " ";
                }
                if (iCont == 1)
                {
                    msgs[2] = " ";
                }
                TransacaoCobranca_FLash_Frente(msgs);
            }
        }

        /// <summary>
        /// Writes the itemised amounts for this recibo into the front grid, starting at
        /// linha_inicial_verbas in column posicao_verbas, with each line fitted to
        /// tam_descr_verbas. A zero start line leaves the grid untouched.
        /// </summary>
        private void Flash_MontaVerbas(DataRow oRecs)
        {
            int iRecibo = Convert.ToInt32(oRecs["recibo"]);

            int iVerboFal = Convert.ToInt32(_dtLayout["linha_inicial_verbas"]);
            if (iVerboFal == 0)
                return; // se não configurado evita da demonstrativo de verba

            int iPosVerFal;
            int iTamVerFal;
            string stVerbas = "";

            decimal dclVrTot;
            decimal dcTot = 0;

            iPosVerFal = Convert.ToInt32(_dtLayout["posicao_verbas"]);
            iTamVerFal = Convert.ToInt32(_dtLayout["tam_descr_verbas"]);
            int iCol = Convert.ToInt32(_dtLayout["tam_linhas_frente"]);

            bool bTitulo = Convert.ToBoolean(_dtLayout["titulo_verbas"]);
            bool bTotaliza = Convert.ToBoolean(_dtLayout["totalizar_verbas"]);

            if (bTitulo)
            {
                if (Convert.ToInt32(oRecs["sistema"]) == 85)
                {
                    stVerbas = "DISCRIMINAÇÃO DAS VERBAS";
                    // Centering: with tam_descr_verbas 60, the 24-character title gets (60-24)/2 =
                    // 18 leading spaces and is then padded to 60. The title sits between two dash
                    // lines, so items start three lines lower.
                    stVerbas = (" ".PadLeft((iTamVerFal - stVerbas.Length) / 2, ' ') + stVerbas).PadRight(iTamVerFal, ' ');
                    EditaLinhaFrenteFlash(iVerboFal, iPosVerFal, "-".PadRight(iTamVerFal, '-')); //linha
                    EditaLinhaFrenteFlash(iVerboFal + 1, iPosVerFal, stVerbas);
                    EditaLinhaFrenteFlash(iVerboFal + 2, iPosVerFal, "-".PadRight(iTamVerFal, '-'));//linha
                    iVerboFal = iVerboFal + 3;
                }
                else
                {
                    if (_Codigo_Flash == "KV6")
                    {
                        stVerbas = "                       DESCRICAO DAS VERBAS ";
                        EditaLinhaFrenteFlash(iVerboFal, iPosVerFal, stVerbas);
                        iVerboFal = iVerboFal + 1;
                    }
                    else
                    {
                        stVerbas = "                Cobrança Mensal: ";
                        if (!Convert.IsDBNull(oRecs["mes_compet"]))
                            stVerbas += oRecs["mes_compet"].ToString().PadLeft(2, '0') + "/" + oRecs["ano_compet"].ToString().PadLeft(4, '0');
                        EditaLinhaFrenteFlash(iVerboFal, iPosVerFal, stVerbas);
                        // This title moves the start four lines down, which leaves three lines
                        // between it and the first item.
                        iVerboFal = iVerboFal + 4;
                    }
                }
            }
            // Items are Mensagens rows with this recibo and tipo 0, in nro_item order, one grid
            // line each. The line number grows per item with no check against the grid size.
            foreach (DataRow linha in _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + iRecibo.ToString() + "and tipo = 0 ", "nro_item"))
            {
                EditaLinhaFrenteFlash(iVerboFal, iPosVerFal, linha["Msg"].ToString().Trim().PadRight(iTamVerFal, ' ').Substring(0, iTamVerFal));
                iVerboFal++;

                if (bTotaliza)
                {
                    // A valor that does not parse in the current culture is left out of the total
                    // rather than stopping the export.
                    if (decimal.TryParse(linha["valor"].ToString(), out dclVrTot))
                        dcTot = dcTot + dclVrTot;
                }
            }
            // The total line needs tam_descr_verbas of at least 14, since PadRight throws on a
            // negative width. Width 40 gives TOTAL padded to 26, followed by the 14-wide amount. A
            // zero total prints no line.
            if (bTotaliza && dcTot != 0)
            {
                string s1 = "TOTAL";
                string s2 = dcTot.ToString("###,###,###.00").PadLeft(14, ' ');

                s1 = s1.PadRight(iTamVerFal - 14, ' ') + s2;

                EditaLinhaFrenteFlash(iVerboFal, iPosVerFal, "-".PadRight(iTamVerFal, '-'));
                EditaLinhaFrenteFlash(iVerboFal + 1, iPosVerFal, s1);
            }
        }

        /// <summary>
        /// Writes every message line for this recibo in nro_item order, with no tipo filter,
        /// starting at linha_inicial_dem_processo. The lines are padded and cut to
        /// tamanho_dem_processo.
        /// </summary>
        private void Flash_MontaDemProcesso(DataRow oRecs)
        {
            int iRecibo = Convert.ToInt32(oRecs["recibo"]);

            int iDemProc = Convert.ToInt32(_dtLayout["linha_inicial_dem_processo"]);
            // A zero start line means the layout has no process statement, so nothing is written.
            if (iDemProc == 0)
                return; // se não configurado evita da demonstrativo de verba

            int iPosDemProc;
            int iTamDemProc;

            iPosDemProc = Convert.ToInt32(_dtLayout["posicao_dem_processo"]);
            iTamDemProc = Convert.ToInt32(_dtLayout["tamanho_dem_processo"]);
            int iCol = Convert.ToInt32(_dtLayout["tam_linhas_frente"]);

            // The line index is not bounded, so more rows than grid lines below the start make
            // EditaLinhaFrenteFlash throw.
            foreach (DataRow linha in _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + iRecibo.ToString(), "nro_item"))
            {
                EditaLinhaFrenteFlash(iDemProc, iPosDemProc, linha["Msg"].ToString().Trim().PadRight(iTamDemProc, ' ').Substring(0, iTamDemProc));
                iDemProc++;
            }
        }

        /// <summary>
        /// Escreve as mensagem na Frente do Boleto na Geração de Flash File
        /// </summary>
        /// <param name="linha_inicial">Linha inicial para Exibição das Mensagens.</param>
        /// <param name="posicao">Posição da Mensagem na Linha Indicada.</param>
        /// <param name="tamanho">Tamanho da Linha que contém o Texto da Mensagem.</param>
        /// <param name="linhas">Quantidade total de linhas para exibição da mensagem.</param>
        /// <param name="mensagem">Textos de mensagens que serão exibidas nas linhas do boleto.</param>
        private void Flash_Mensagens(int linha_inicial, int posicao, int tamanho, int linhas, string mensagem)
        {
            // Splits the message on line breaks and writes each line, trimmed and fitted to
            // tamanho, on consecutive grid lines in the same column.
            StringReader srMensagem = new StringReader(mensagem);
            int iLinha = linha_inicial;
            int iContaLinhas = 0;
            string sDados;


            while ((sDados = srMensagem.ReadLine()) != null)
            {
                EditaLinhaFrenteFlash(iLinha, posicao, sDados.Trim().PadRight(tamanho, ' ').Substring(0, tamanho));

                // The count is checked before the line number moves, so at most linhas lines are
                // written. With linhas 3, a five-line message fills linha_inicial to
                // linha_inicial+2.
                iContaLinhas++;
                if (iContaLinhas == linhas)
                {
                    break;
                }
                iLinha++;
            }
        }

        /// <summary>
        /// Returns qtde lines of tamanho spaces. One string instance fills every slot, and edits
        /// replace array elements without altering that string.
        /// </summary>
        private string[] PreparaLinhas(int qtde, int tamanho)
        {
            List<string> lista = new List<string>();
            // A tamanho of 0 still gives one-space lines, since PadRight never shortens. A
            // negative tamanho throws.
            string linha = " ".PadRight(tamanho, ' ');
            for (int i = 0; i < qtde; i++)
            {
                lista.Add(linha);
            }
            return lista.ToArray();
        }

        #endregion Métodos auxiliares de Remessa das cobranças
    }
}
