/*
 * Builds fixed-width 750-position lines for a Pix QR code charge remittance, lists the charges
 * back out of such a remittance, and reads the bank's return file into the shared _odsBaixa
 * DataSet. Detalhe_PIX_QRCode appends one detail line per charge and keeps a running count and
 * total in _SequencialCobranca and _ValorTotaisLote. Trailler_PIX_QRCode then writes those
 * counters into the closing line, so it must run after the last detail. On the return side,
 * Valida_Arq_Retorno_PIX and Pega_Data_ArqRetorno_PIX both depend on _Tamanho_Linha being set
 * beforehand. LeituraRetorno_PIX_QRCode sorts each record into the liquidation, emission,
 * rejection and cancellation tables, then adds one summary row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BancosTelmerix
{
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {
        /// <summary>
        /// Appends one 750-character detail line to _oRemessaCobranca, taking account data from
        /// _drCobranca and charge data from oRecs. The widths add up to 750 only when every value
        /// fits its field, because PadLeft and PadRight add characters but never cut them, so a
        /// longer value shifts every later field. vr_juros, vr_multa, vr_desconto, Vr_titulo,
        /// vencimento and prazo_pagto are converted without a DBNull check and must not be null.
        /// </summary>
        private void Detalhe_PIX_QRCode(DataRow oRecs)
        {
            // Holds the payment term in seconds, and stays 0 when prazo_pagto is zero or negative.
            decimal Prazo_Expiracao = 0;
            try
            {
                // The counter is shared with the trailer, so after n details it stands at its
                // starting value plus n, and it becomes this line's sequence number.
                _SequencialCobranca += 1;
                // The batch total is kept as a decimal here and is formatted only once, in the
                // trailer.
                _ValorTotaisLote += Convert.ToDecimal(oRecs["Vr_titulo"]);

                string dt_jur, jur;
                // Interest gets a date only when it has a value, and that date is the due date. A
                // zero value writes eight zeros for the date and seventeen zeros for the amount.
                if (Convert.ToDecimal(oRecs["vr_juros"]) != 0)
                {
                    dt_jur = Convert.ToDateTime(oRecs["vencimento"]).ToString("yyyyMMdd");
                    // Removing the comma turns a value printed as 12,50 into 1250, which is then
                    // padded to 00000000000001250. This gives a cents amount only when the value
                    // prints with a comma and two decimals.
                    jur = oRecs["vr_juros"].ToString().Replace(",", "").PadLeft(17, '0');
                }
                else
                {
                    dt_jur = "00000000";
                    jur = "0".PadLeft(17, '0');
                }

                string dt_mult, mult;
                // The fine follows the same rule as interest: the due date and the amount when it
                // is non-zero, otherwise zero fields.
                if (Convert.ToDecimal(oRecs["vr_multa"]) != 0)
                {
                    dt_mult = Convert.ToDateTime(oRecs["vencimento"]).ToString("yyyyMMdd");
                    mult = oRecs["vr_multa"].ToString().Replace(",", "").PadLeft(17, '0');
                }
                else
                {
                    dt_mult = "00000000";
                    mult = "0".PadLeft(17, '0');
                }

                string dt_desc, desc;
                // The discount field holds one of three things: the charge's own discount with its
                // discount date; if that is zero, an insurance offer value dated by its offer
                // deadline, used only when both the offer value and the deadline are present;
                // otherwise zeros.
                decimal Vr_desconto = Convert.ToDecimal(oRecs["vr_desconto"]);
                if (Vr_desconto != 0)
                {
                    dt_desc = Convert.ToDateTime(oRecs["data_desconto"]).ToString("yyyyMMdd");
                    desc = oRecs["vr_desconto"].ToString().Replace(",", "").PadLeft(17, '0');
                }
                else if (!Convert.IsDBNull(oRecs["vr_oferta_seguro"]) && Convert.ToDecimal(oRecs["vr_oferta_seguro"]) != 0 && !Convert.IsDBNull(oRecs["data_limite_oferta"]))
                {
                    dt_desc = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("yyyyMMdd");
                    // Vr_desconto is overwritten here, so the insurance offer value is the one
                    // written to the discount field.
                    Vr_desconto = !Convert.IsDBNull(oRecs["vr_oferta_seguro"]) ? Convert.ToDecimal(oRecs["vr_oferta_seguro"]) : Convert.ToDecimal(0);
                    desc = Vr_desconto.ToString().Replace(",", "").PadLeft(17, '0');
                }
                else
                {
                    dt_desc = "00000000";
                    desc = "0".PadLeft(17, '0');
                }

                if (Convert.ToInt32(oRecs["prazo_pagto"]) > 0)
                {
                    // Turns days into seconds at 86400 per day, so a term of 3 days gives 259200.
                    Prazo_Expiracao = 86400 * Convert.ToInt32(oRecs["prazo_pagto"]);
                }

                // The key is read from the account row, so every charge in the batch uses the same
                // receiving key.
                string chave_pix = _drCobranca["chave_pix"].ToString();
                // A key type that pads to "01" gets a leading "+". For example, type 1 pads to
                // "01" and is prefixed, while type 2 pads to "02" and is left as it is.
                if (_drCobranca["tipo_chave_pix"].ToString().PadLeft(2, '0') == "01")
                {
                    chave_pix = "+" + chave_pix;
                }

                // Positions from zero: record type 0, inscription type 1-2, inscription 3-16,
                // branch 17-20, account 21-40, account type 41-44 and the key 45-121.
                // Recibos_PIX_QRCode reads the key back at offset 45.
                _oRemessaCobranca.Append("1");                                                          //1 Identificativo do Registro Detalhe
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim().PadLeft(2, '0'));   // Tipo de Inscrição
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));        // Inscrição               
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(4, '0'));         // Número da Agência
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(20, '0'));         // Número da Conta Corrente
                _oRemessaCobranca.Append(_drCobranca["tipo_conta"].ToString().Trim().PadRight(4, ' '));             // Tipo de Conta
                // Trim runs before padding, so the "+" added above stays the first character of
                // the 77-position field.
                _oRemessaCobranca.Append(chave_pix.Trim().PadRight(77, ' '));                           // Chave PIX

                _oRemessaCobranca.Append("2");                                                          //2 Código do Segmento
                _oRemessaCobranca.Append(_drCobranca["cod_ocorrencia"].ToString().PadLeft(2, '0'));                // Identificação da Ocorrência
                // The identifier is zero-padded to 26 and then space-padded to 35, filling offsets
                // 125-159. For example, "12345" becomes 21 zeros, then 12345, then 9 spaces.
                // Recibos_PIX_QRCode later reads offsets 143-150, which are the last eight
                // characters of the 26-wide part.
                _oRemessaCobranca.Append(oRecs["identificador"].ToString().PadLeft(26, '0').PadRight(35, ' '));    //TXID
                // Fifteen zeros fill offsets 160-174, so the due date lands at 175-182, where
                // Recibos_PIX_QRCode reads it back as year, month and day.
                _oRemessaCobranca.Append("".PadLeft(15, '0'));                                          //ID BAC -> validações                
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("yyyyMMdd"));// Data de Vencimento do Título
                _oRemessaCobranca.Append("N");                                                          //Aceite após o vencimento -> preencher em caso de data de vencimento
                // The charge amount is written at offset 184 for 17 positions, using the same
                // comma removal as interest, and Recibos_PIX_QRCode reads it back from there.
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(17, '0'));          // Valor do Título                
                _oRemessaCobranca.Append(jur);                                                          // Valor Juros
                _oRemessaCobranca.Append(mult);                                                         // Valor Multa
                _oRemessaCobranca.Append(desc);                                                         // Valor Desconto                
                _oRemessaCobranca.Append("N");        //Permitir Multiplos Pagamentos.

                _oRemessaCobranca.Append(oRecs["tipo_inscricao_pagador"].ToString().PadLeft(2, '0'));           // Identificação do Tipo de Inscrição do Pagador
                _oRemessaCobranca.Append(oRecs["Inscricao_pagador"].ToString().PadLeft(14, '0'));               // Número de Inscrição do Pagador CNPJ ou CPF
                // The payer name fills offsets 269-408, the range Recibos_PIX_QRCode cleans and
                // trims to get the payer.
                _oRemessaCobranca.Append(oRecs["nome_pagador"].ToString().PadRight(140, ' '));                  // Nome do Pagador
                _oRemessaCobranca.Append("".PadRight(140, ' '));                                                // Endereço do Pagador - opcional
                _oRemessaCobranca.Append(" ");                                                                  //Tipo de Solicitação para o Pagador -> SPACE -> Opcional
                _oRemessaCobranca.Append("".PadRight(20, ' '));                                                 // Filler -> Opcional
                _oRemessaCobranca.Append("".PadRight(150, ' '));                                                // Informações adicionais - nome/conteúdo -> Opcional                
                _oRemessaCobranca.Append(dt_jur);                                                        // Data Juros 
                _oRemessaCobranca.Append(dt_mult);                                                       // Data Multa 
                _oRemessaCobranca.Append(dt_desc);                                                       // Data Desconto -> DATA LIMITE
                // The dates at offsets 720-743 and the 6-digit sequence at 744-749 close the line
                // at exactly 750 characters. AppendLine ends the line, so Recibos_PIX_QRCode can
                // read each record as a separate line.
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));                   // Nr. Sequencial Lote
            }
            catch (Exception e)
            {
                // Any failure, such as a null or unparsable column, is thrown again as a plain
                // Exception that keeps only the message.
                throw new Exception(e.Message);
            }



        }

        /// <summary>
        /// Writes the closing line, so it must follow the last detail, because it reads the counter
        /// and total those calls built up.
        /// </summary>
        private void Trailler_PIX_QRCode()
        {
            try
            {
                // The counter is advanced first, so the trailer's own sequence number and the
                // record count it reports include the trailer. For example, a counter at 4 after
                // the details writes 5 in both places.
                _SequencialCobranca += 1;
                _oRemessaCobranca.Append("9");
                // One type character plus 711 spaces takes the line to offset 712, so the total,
                // the 15-digit count and the 6-digit sequence end exactly at 750.
                _oRemessaCobranca.Append("".PadRight(711, ' '));
                // The batch total goes through the same comma removal as each detail's amount. For
                // example, details of 10,00 and 5,50 give 15,50, which is written as 1550 padded
                // to 17.
                _oRemessaCobranca.Append(_ValorTotaisLote.ToString().Replace(",", "").PadLeft(17, '0'));
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(15, '0'));
                // The same counter value is written twice: once in 15 digits as the record count
                // and once in 6 digits as the line sequence.
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Lists one string array per detail line of a remittance text. It skips the first line,
        /// and it returns an empty list when the text is empty or has only that one line.
        /// </summary>
        public object Recibos_PIX_QRCode(string arq_remessa)
        {
            List<string[]> lista = new List<string[]>();
            string Linha = null;
            StringReader oread = new StringReader(arq_remessa);
            // The first line is read and discarded as the header. The null check keeps an empty
            // text from entering the loop.
            Linha = oread.ReadLine();
            if (Linha != null)
            {
                while ((Linha = oread.ReadLine()) != null)
                {
                    // Only lines that start with "1" are read, so the trailer, which starts with
                    // "9", is ignored. The offsets match the ones Detalhe_PIX_QRCode writes: the
                    // last eight characters of the padded identifier, the amount, the payer name,
                    // the due date rebuilt as dd/MM/yyyy, and the 77-position key field.
                    if (Linha.Substring(0, 1) == "1")
                    {
                        /*Dados do Segmento 1*/
                        lista.Add(new string[] {
                            Linha.Substring(143,8),                                               // [0] = Nosso Numero
                            Linha.Substring(184,17),                                              // [1] = Valor Título
                            Utility.RetiraTodosCaracteresEspeciais(Linha.Substring(269,140)).Trim(),             // [2] = Sacado
                            Linha.Substring(181,2) + "/" + Linha.Substring(179,2) + "/" + Linha.Substring(175,4) ,   // [3] = Data Vencimento
                            Linha.Substring(45,77)                                                //[4] Pix Copia E Cola
                        });
                    }
                }
            }
            // The list is returned typed as object, so callers have to cast it back to
            // List<string[]> to use it.
            return lista;
        }

        /// <summary>
        /// Returns false and sets _ErroValidacaoRetorno when the file does not match.
        /// _Tamanho_Linha must already hold the line length of this file, because the method does
        /// not measure it.
        /// </summary>
        public bool Valida_Arq_Retorno_PIX(System.IO.Stream oArquivo)
        {
            try
            {
                // Rewinds the stream so the check always reads the first line, even if the stream
                // was read before.
                oArquivo.Position = 0;
                // The reader is left open and wraps the caller's stream, so reading the data later
                // depends on resetting Position again.
                string Linha = new System.IO.StreamReader(oArquivo).ReadLine();

                // With the 750 layout, the header must have "RETORNO" at offsets 2-8 and "02" at
                // 9-10. A missing first line makes Substring throw, and the catch below throws it
                // again.
                if (_Tamanho_Linha == 750)
                {
                    if (Linha.Substring(2, 7) != "RETORNO" || Linha.Substring(9, 2) != "02")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança PIX";
                        return false;
                    }
                }

                // Any other line length is turned down with its own message. The header text is
                // not checked in that case.
                if (_Tamanho_Linha != 750)
                {
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 750 posições implementado";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns null unless _Tamanho_Linha is 750. Otherwise it reads the eight digits at
        /// offsets 155-162 as year, month and day, and rebuilds them as dd/MM/yyyy.
        /// </summary>
        public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
        {
            DateTime? Data_arquivo = null;
            if (_Tamanho_Linha == 750)
            {
                // Convert.ToDateTime parses with the current culture, so the dd/MM/yyyy order is
                // read correctly only under a culture that puts the day first.
                Data_arquivo = Convert.ToDateTime(linha.Substring(161, 2) + "/" + linha.Substring(159, 2) + "/" + linha.Substring(155, 4));
            }

            return Data_arquivo;
        }



        /// <summary>
        /// Reads a return file one line at a time into the Liquidacoes, Emissoes_Confirmadas,
        /// Emissoes_Rejeitadas and Emissoes_Canceladas tables of _odsBaixa, then adds one Resumo
        /// row with the counts and values. It returns that same DataSet rather than a new one.
        /// </summary>
        public DataSet LeituraRetorno_PIX_QRCode(System.Text.StringBuilder oArquivo)
        {
            string Linha = string.Empty;
            string SegTit = string.Empty;
            int Sequencia = 0;
            int SequencialArq = 0;
            string stTxId = string.Empty;
            string stPixId = string.Empty;
            string stNossoNumero = string.Empty;
            string stDadosHeader = string.Empty;
            string stMotivo_rejeicao = string.Empty;
            string stOcorrencias = string.Empty;
            string stOco = string.Empty;
            string stOcorrencia = string.Empty;
            string stCanceladoMotivo = string.Empty;
            DateTime? DataPagto;
            decimal Vr_tarifa = 0;
            decimal Vr_Titulo = 0;
            decimal Vr_PagtoCompensado = 0;
            decimal Vr_desconto = 0;
            decimal Vr_desemb = 0;
            int Qtd_Emitido = 0;
            int Qtd_Liquidado = 0;
            int Qtd_Cancelado = 0;
            int Qtd_Rejeitado = 0;
            int Qtd_Outros = 0;
            decimal Vr_Tarifas = 0;
            decimal Vr_Emitido = 0;
            decimal Vr_Cancelado = 0;
            decimal Vr_Rejeitado = 0;
            decimal Vr_Outros = 0;

            // A table name missing from _odsBaixa gives null here, and the first row added to that
            // table then fails inside the try below.
            DataTable oDtLiquidacoes = _odsBaixa.Tables["Liquidacoes"];
            DataTable oDtPixEmitidos = _odsBaixa.Tables["Emissoes_Confirmadas"];
            DataTable oDtPixRejeitados = _odsBaixa.Tables["Emissoes_Rejeitadas"];
            DataTable oDtPixCancelados = _odsBaixa.Tables["Emissoes_Canceladas"];
            DataTable dtResumo = _odsBaixa.Tables["Resumo"];

            try
            {
                // The whole StringBuilder is copied into a string once and then read line by line.
                StringReader sread = new StringReader(oArquivo.ToString());
                // Fetched once before the loop, so every rejection line uses the same cached code
                // table.
                Dictionary<string, string> oAuxCodCorr = oCorrencias_PIX_QRCode();

                // The line counter counts every line read, including the one that fails, so the
                // error message tells how far reading got.
                while ((Linha = sread.ReadLine()) != null)
                {
                    SequencialArq++; // Nr. Sequencial do registro no arquivo

                    // The first line shorter than 750 ends reading completely, and later lines are
                    // not looked at. A trailing blank line therefore ends the loop cleanly.
                    if (Linha.Length < 750) break;

                    if (Linha.Substring(0, 1) == "0")                                                      // TIPO DE REGISTRO = 0 - HEADER DE ARQUIVO
                    {
                        // The header text is kept and copied into every liquidation row that comes
                        // after it, so a header has to come before the details to be recorded.
                        stDadosHeader = Linha.Substring(163, 20).Trim();
                    }
                    else if (Linha.Substring(0, 1) == "1")                                                // TIPO DE REGISTRO = 1  DETALHE -> PIX RECONFIRMADOS - RECEBIMENTO - REJEITADOS
                    {
                        // The two-character movement code at offset 131 decides which table a
                        // type-1 line goes to.
                        SegTit = Linha.Substring(131, 2);                                                     // CÓDIGO DE MOVIMENTO - 
                        // This count goes up for every type-1 line, whatever its code, so it can
                        // be larger than the sum of the per-code counts.
                        Qtd_Liquidado++;                                                                      // Qtd Pix liqudados no arquivo  

                        Sequencia = 0;
                        // A blank field gives 0 instead of a parse error. The same
                        // blank-means-zero rule is used for every numeric field below.
                        if (!string.IsNullOrWhiteSpace(Linha.Substring(159, 8).Trim())) Sequencia = Convert.ToInt32(Linha.Substring(159, 8));        // Pega Nr. Sequencial Registro                                                           

                        Vr_Titulo = 0;
                        // Amounts have two implied decimals, so 00000000000015000 is read as 15000
                        // and divided by 100 to give 150.00.
                        if (!string.IsNullOrWhiteSpace(Linha.Substring(199, 17).Trim())) Vr_Titulo = Convert.ToDecimal(Linha.Substring(199, 17)) / 100;              // Pegar Valor do Título.

                        Vr_PagtoCompensado = 0;
                        if (!string.IsNullOrWhiteSpace(Linha.Substring(301, 17).Trim())) Vr_PagtoCompensado = Convert.ToDecimal(Linha.Substring(301, 17)) / 100;    // Valor Pagto compensado

                        switch (SegTit)                                                                       // CÓDIGO DE MOVIMENTO                                               
                        {
                            // Codes not listed in this switch add no row and change only the total
                            // count.
                            case "02":                                                                              // Pix Emitido Confirmado

                                Qtd_Emitido++;
                                Vr_Emitido += Vr_Titulo;
                                break;

                            case "03":                                                                              // Pix Rejeitado

                                Qtd_Rejeitado++;
                                Vr_Rejeitado += Vr_Titulo;
                                stOcorrencias = string.Empty;
                                stMotivo_rejeicao = string.Empty;
                                stOco = string.Empty;
                                stOcorrencia = string.Empty;



                                // The field is trimmed, so a code list with trailing spaces still
                                // ends the loop.
                                stOcorrencias = Linha.Substring(667, 30).Trim();                                              // Pega códigos de ocorrencia de envio - se houver
                                // Reason codes come as consecutive 3-character groups in a
                                // 30-position field, so up to ten codes. Each pass removes three
                                // characters; the PadRight on the next line keeps a short last
                                // group from failing Substring, and the PadRight before Remove(0, 3)
                                // lets a remainder shorter than three end the loop.
                                for (; stOcorrencias != ""; stOcorrencias = stOcorrencias.PadRight(3, ' ').Remove(0, 3))
                                {
                                    // Takes the next three characters as one code. For example,
                                    // "001002" gives "001" on the first pass and "002" on the
                                    // second, and then the loop stops.
                                    stOco = stOcorrencias.PadRight(3, ' ').Substring(0, 3);
                                    stOcorrencia = string.Empty;
                                    // A code that is not in the table still shows up, with a
                                    // generic text, so no code from the bank is lost.
                                    if (oAuxCodCorr.TryGetValue(stOco, out stOcorrencia))                                       // Busca no dicionário o código da ocorrência de rejeição
                                    {
                                        stOcorrencia = stOco + " - " + stOcorrencia;                                            // Se encontrar, pega a síntese do código e descrição
                                    }
                                    else
                                    {
                                        stOcorrencia = stOco + " - " + "Ocorrência não identificada para este código - Verifique junto ao banco ";
                                    }
                                    stMotivo_rejeicao = stMotivo_rejeicao + " | " + stOcorrencia;                               // Concatena em stMotivo de Rejeição.
                                }

                                // The loop used up the working copy, so the raw codes are read
                                // again to be stored next to the built description.
                                stOcorrencias = Linha.Substring(667, 30).Trim();

                                // Each code was added as " | " plus text, so the first three
                                // characters are a leading separator. Example: codes "001002" give
                                // " | 001 - ... | 002 - ...", which becomes "001 - ... | 002 -
                                // ...". When the field is blank the loop never runs, the string is
                                // empty, and it is kept empty.
                                if (stMotivo_rejeicao.Length >= 3) stMotivo_rejeicao = stMotivo_rejeicao.Remove(0, 3);          // Remove os caracteres adicionados através da concatenação.

                                /* Adiciona dados gerais da transação */
                                oDtPixRejeitados.Rows.Add(new object[] {
                                    null,
                                    Sequencia,
                                    stOcorrencias,
                                    stMotivo_rejeicao
                                });
                                break;

                            // Paid charges are counted as "Outros" in the summary, and their fees
                            // go into its Tarifa.
                            case "06":                                                                   // PACOTE DE PIX RECEBIMENTOS LIQUIDADOS                               

                                // A paid charge adds its face value to Vr_Outros, not the
                                // compensated amount read above.
                                Qtd_Outros++;
                                Vr_Outros += Vr_Titulo;

                                DataPagto = null;
                                // The payment date is stored as yyyyMMdd at offsets 133-140 and
                                // rebuilt as dd/MM/yyyy, so it depends on the culture in the same
                                // way as the file date. A blank field leaves the date null in both
                                // date columns.
                                if (!string.IsNullOrWhiteSpace(Linha.Substring(133, 8).Trim()))
                                {
                                    DataPagto = Convert.ToDateTime(Linha.Substring(139, 2) + "/" +        // Pega data de pagamento do pix
                                        Linha.Substring(137, 2) + "/" +
                                        Linha.Substring(133, 4));
                                }

                                Vr_desconto = 0;
                                if (!string.IsNullOrWhiteSpace(Linha.Substring(216, 17).Trim()))          // Pega Valor_Desconto
                                    Vr_desconto = Convert.ToDecimal(Linha.Substring(216, 17)) / 100;

                                Vr_desemb = 0;
                                if (!string.IsNullOrWhiteSpace(Linha.Substring(233, 17).Trim()))          // Pega Valor desembolso
                                    Vr_desemb = Convert.ToDecimal(Linha.Substring(233, 17)) / 100;

                                Vr_tarifa = 0;
                                if (!string.IsNullOrWhiteSpace(Linha.Substring(250, 17).Trim()))          // Pega Valor Tarifa
                                    Vr_tarifa = Convert.ToDecimal(Linha.Substring(250, 17)) / 100;
                                Vr_Tarifas += Vr_tarifa;

                                // The identifier and the number come from short fixed slices, ten
                                // characters and four characters, and are stored trimmed.
                                stTxId = Linha.Substring(39, 10).Trim();                                  // Pega Txid do QRCODE PIX pago.  
                                stNossoNumero = Linha.Substring(25, 4).Trim();                            // Pega Nosso Numero para identificar o título de origem.                

                                // Rows.Add with an object array fills columns by position, so the
                                // order here has to match the column order of Liquidacoes. The
                                // nulls leave the abatement, fine and interest columns empty.
                                oDtLiquidacoes.Rows.Add(new object[] {
                                    null,
                                    null,
                                    0,
                                    null,
                                    Sequencia,                                // Seq. Registro na linha
                                    Vr_Titulo,                                // Valor do Título
                                    Vr_desconto,                              // Valor Desconto
                                    null,                                     // Abatimento
                                    null,                                     // Multa
                                    null,                                     // Juros
                                    Vr_tarifa,                                // Valor Tarifa
                                    DataPagto,
                                    DataPagto,
                                    stTxId,
                                    stDadosHeader,
                                    stNossoNumero,
                                    "06",                                     // CÓDIGO DE MOVIMENTO.
                                    "RECEBIMENTO"
                                });
                                break;

                            case "07":                                                                   // PIX Cancelado Confirmado
                            case "08":                                                                   // PIX Cancelado Automático
                            case "09":                                                                   // PIX Cancelado por Outros Motivos

                                // All three cancellation codes share one count and one total. The
                                // inner switch only chooses the reason text stored with each row.
                                Qtd_Cancelado++;
                                Vr_Cancelado += Vr_Titulo;

                                switch (SegTit)
                                {
                                    case "07": stCanceladoMotivo = "CANCELAMENTO CONFIRMADO"; break;
                                    case "08": stCanceladoMotivo = "CANCELAMENTO AUTOMATICO"; break;
                                    case "09": stCanceladoMotivo = "CANCELAMENTO POR PORTABILIDADE OU REIVINDICAÇÃO"; break;
                                    default: stCanceladoMotivo = string.Empty; break;
                                }

                                // The stored code is the raw movement code, so the rows still show
                                // which of the three cancellation kinds happened.
                                oDtPixCancelados.Rows.Add(new object[] {
                                    null,
                                    Sequencia,
                                    SegTit,
                                    stCanceladoMotivo
                                });

                                break;
                        }
                    }
                    else if (Linha.Substring(0, 1) == "4")                                             // Registro de Dados do PIX.                                                    
                    {
                        // Type-4 lines give their own sequence at offset 106, which is a different
                        // offset from detail lines, and they add an emission row without changing
                        // any summary count.
                        Sequencia = 0;
                        if (!string.IsNullOrWhiteSpace(Linha.Substring(106, 8).Trim()))                 // Retorna SequencialRegistro
                            Sequencia = Convert.ToInt32(Linha.Substring(106, 8));

                        // The 500-position field at offset 123 is trimmed before it is stored as
                        // the emitted QR code's identifier.
                        stPixId = Linha.Substring(123, 500).Trim();                                     // Retorna Txid do PIX QRCode Gerado                        
                        // Every type-4 line is recorded with the fixed code "02", whatever type-1
                        // code came with it.
                        oDtPixEmitidos.Rows.Add(new object[] {
                            null,
                            Sequencia,                                                                  // Retorna Nr. Sequencial do arquivo                         
                            stPixId,                                                                    // Retorna Código Unico PIX txid  
                            "02",
                            "EMISSÃO CONFIRMADA"
                        });
                    }
                }

                // Exactly one summary row is added per call, after the loop, so a file with no
                // detail lines still gets a row with zero counts.
                dtResumo.Rows.Add(new object[] {
                    null,                                                                               // Id                                                                                            
                    _Codigo_Banco.ToString() + " - " + _Nome_Banco,                                     // Nome do Banco
                    _Data_Arquivo,                                                                      // Data do Arquivo
                    Qtd_Liquidado,                                                                      // Qtd registros liquidados                                   
                    Qtd_Emitido,
                    Vr_Emitido,
                    Qtd_Outros,                              // Outros / Qtd Recebimento
                    Vr_Outros,                              // Outros / Vr Recebimento
                    Qtd_Rejeitado,                                  // Qtd registros rejeitados
                    Vr_Rejeitado,                                   // Valor registros rejeitados
                    Qtd_Cancelado,                                                                      // Qtd registros cancelados
                    Vr_Cancelado,                                                                       // Valor registros cancelados  
                    Vr_Tarifas                                                                          // Tarifa
                });

                // AcceptChanges marks every added row as Unchanged, so RowState can no longer tell
                // which rows came from this file.
                _odsBaixa.AcceptChanges();
                return _odsBaixa;
            }
            catch (Exception e)
            {
                // The message names how many lines were read, counting the failing one, to help
                // find the bad record.
                throw new Exception(e.Message + " Linhas Processadas : " + SequencialArq.ToString());
            }
        }

        /// <summary>
        /// Returns the reason-code table used to decode rejection codes, keyed by three-character
        /// strings from "001" to "055".
        /// </summary>
        private Dictionary<string, string> oCorrencias_PIX_QRCode()
        {
            // The table is filled only while the field is null. After that the same dictionary is
            // returned on every call, whatever code filled the field.
            if (_oCorr_Cobranca == null)
            {

                // Dictionary.Add throws on a repeated key, so each new code has to use a key that
                // is not already in the table.
                _oCorr_Cobranca = new Dictionary<string, string>();
                _oCorr_Cobranca.Add("001", "DATA VENCIMENTO PRAZO DA OPERAÇÃO MAIOR QUE MINIMO OU O MÁXIMO");
                _oCorr_Cobranca.Add("002", "DATA DE VENCIMENTO INVÁLIDA");
                _oCorr_Cobranca.Add("003", "VALOR ORIGINAL VALOR MAIOR QUE QUE O MÁXIMO PERMITIDO");
                _oCorr_Cobranca.Add("004", "VALOR ORIGINAL INVÁLIDO");
                _oCorr_Cobranca.Add("005", "NOME DO DEVEDOR NOME DO DEVEDOR INVÁLIDO");
                _oCorr_Cobranca.Add("006", "AGENCIA/CONTA AGÊNCIA ENCERRADA OU BLOQUEADA");
                _oCorr_Cobranca.Add("007", "AGENCIA/CONTA PRODUTO NÃO HABILITADO");
                _oCorr_Cobranca.Add("008", "AGENCIA/CONTA INVÁLIDA");
                _oCorr_Cobranca.Add("009", "AGENCIA/CONTA MIGRADA");
                _oCorr_Cobranca.Add("010", "CNPJ/CPF DO RECEBEDOR INVÁLIDO");
                _oCorr_Cobranca.Add("011", "CNPJ/CPF DO RECEBEDOR NÃO É COMPATÍVEL COM A AG/CONTA INFORMADA");
                _oCorr_Cobranca.Add("012", "CHAVE PIX CHAVE INVÁLIDA");
                _oCorr_Cobranca.Add("013", "CHAVE PIX SEM CADASTRO NA DICT");
                _oCorr_Cobranca.Add("014", "CHAVE PIX NÃO É COMPATÍVEL COM O CNPJ OU A AG/CONTA INFORMADA");
                _oCorr_Cobranca.Add("015", "DOCUMENTO INVÁLIDO OU NÃO ENCONTRADO");
                _oCorr_Cobranca.Add("016", "IDENTIFICADOR (TXID) EM DUPLICIDADE NO MESMO MOVIMENTO");
                _oCorr_Cobranca.Add("017", "IDENTIFICADOR (TXID) INVÁLIDO OU NÃO ENCONTRADO");
                _oCorr_Cobranca.Add("018", "IDENTIFICADOR (TXID) NÃO CORRESPONDE AO DOCUMENTO ENVIADO");
                _oCorr_Cobranca.Add("019", "OCORRÊNCIA OCORRÊNCIA INVÁLIDA");
                _oCorr_Cobranca.Add("020", "CNPJ/CPF DO PAGADOR INVÁLIDO");
                _oCorr_Cobranca.Add("021", "NOME DO DEVEDOR QUANDO CPF/CNPJ ESTIVER É OBRIGATÓRIO O PREENCHIMENTO DO NOME DO PAGADOR");
                _oCorr_Cobranca.Add("022", "ACEITE APÓS O VENCIMENTO ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("023", "ACEITE APÓS O VENCIMENTO INVÁLIDO");
                _oCorr_Cobranca.Add("024", "JUROS ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("025", "MULTA ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("026", "DESCONTO ESSE CAMPO SÓ PODE SER PREENCHIDO QUANDO O QR CODE POSSUIR DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("027", "JUROS JUROS MAIOR QUE O VALOR DO QR CODE");
                _oCorr_Cobranca.Add("028", "MULTA JUROS MAIOR QUE O VALOR DO QR CODE");
                _oCorr_Cobranca.Add("029", "DESCONTO VALOR DO DESCONTO MAIOR QUE O VALOR DO QR CODE");
                _oCorr_Cobranca.Add("030", "JUROS INVÁLIDO");
                _oCorr_Cobranca.Add("031", "MULTA INVÁLIDA");
                _oCorr_Cobranca.Add("032", "DESCONTO INVÁLIDA");
                _oCorr_Cobranca.Add("033", "CAMPO ALTERADO MESMO CONTEÚDO 13 Corporativo | Interno");
                _oCorr_Cobranca.Add("034", "CAMPO ALTERADO ALTERAÇÃO NÃO PERMITIDA – QR CODE PAGO OU CANCELADO");
                _oCorr_Cobranca.Add("035", "CANCELAMENTO NÃO PERMITIDO – QR CODE PAGO OU JÁ CANCELADO");

                _oCorr_Cobranca.Add("036", "TIPO DE CONTA TIPO DE CONTA INVÁLIDA");
                _oCorr_Cobranca.Add("037", "DATA DE GERAÇÃO DO ARQUIVO INVÁLIDA");
                _oCorr_Cobranca.Add("038", "TIPO DE COBRANÇA INVÁLIDO");
                _oCorr_Cobranca.Add("039", "DATA DE EXPIRAÇÃO INVÁLIDA");
                _oCorr_Cobranca.Add("040", "PERMITE ALTERAÇÃO INVÁLIDO");
                _oCorr_Cobranca.Add("041", "CÓDIGO DE INSCRIÇÃO INVÁLIDO");
                _oCorr_Cobranca.Add("042", "SOLICITAÇÃO AO PAGADOR INVÁLIDA");
                _oCorr_Cobranca.Add("043", "MULTIPLOS PAGAMENTOS INVÁLIDO");
                _oCorr_Cobranca.Add("044", "TIPO DE REGISTRO INVÁLIDO");
                _oCorr_Cobranca.Add("045", "INFO ADICIONAIS - NOME INVÁLIDO");
                _oCorr_Cobranca.Add("046", "INFO ADICIONAIS - CONTEÚDO INVÁLIDO");
                _oCorr_Cobranca.Add("047", "EMISSÃO REJEITADA EMISSÃO DE QR CODE NÃO PERMITIDA");
                _oCorr_Cobranca.Add("048", "ALTERAÇÃO REJEITADA ALTERAÇÃO DE QR CODE NÃO PERMITIDA");
                _oCorr_Cobranca.Add("049", "CANCELAMENTO REJEITADO CANCELAMENTO DE QR CODE NÃO PERMITIDO");
                _oCorr_Cobranca.Add("050", "DATA DE JUROS INVÁLIDA");
                _oCorr_Cobranca.Add("051", "DATA DE MULTA INVÁLIDA");
                _oCorr_Cobranca.Add("052", "DATA DE DESCONTO INVÁLIDA");
                _oCorr_Cobranca.Add("053", "DATA DE JUROS DATA DE JUROS MENOR QUE A DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("054", "DATA DE MULTA DATA DE MULTA MENOR QUE A DATA DE VENCIMENTO");
                _oCorr_Cobranca.Add("055", "DATA DE DESCONTO DATA DE DESCONTO MAIOR QUE A DATA DE VENCIMENTO");
            }
            // Callers share this dictionary rather than getting a copy, so any change made to it
            // is seen by later lookups.
            return _oCorr_Cobranca;
        }
    }
}
