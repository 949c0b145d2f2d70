/*
 * Builds and reads fixed-width Santander files for collection slips and automatic debit. The
 * writers for R and S segments and for the lot and file trailers append to the shared
 * _oRemessaCobranca builder and advance the shared _SequencialCobranca counter, so the order of
 * their calls is the order of the records. Recibos_Remetidos parses a processed remittance back
 * into one array per slip. LerDebitoAutomatico reads a 150-column debit return into _odsBaixa,
 * totals each occurrence code in _ResProc, and then writes summary, rejection and per-code rows.
 * Online registration stores an error code and text for later reading, and the unsupported
 * interface members throw NotSupportedException.
 */
using CobrancaOnline.Santander;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace BancosTelmerix
{

    public partial class Santander : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        #region Cobrança

        /// <summary>
        /// Appends one R segment for a slip: the insurance offer value and its deadline, no
        /// interest, and a fine given as a value. Fine and insurance values come from oRecs, but
        /// the occurrence comes from the _drCobranca field, so that field must hold the same slip
        /// when this runs.
        /// </summary>
        private void DetalhesCobranca_101_Segmento_R(DataRow oRecs)
        {
            try
            {
                decimal vr_multa, vr_servico_multa, vr_seguro;
                string cod_multa_multa;
                DateTime data_multa;

                // Convert.ToDecimal throws on DBNull, so Vr_multa must hold a number. multa_serv
                // is read through ToString, which turns DBNull into an empty string and so into
                // zero.
                vr_multa = Convert.ToDecimal(oRecs["Vr_multa"]);
                if (oRecs["multa_serv"].ToString() == string.Empty)
                    vr_servico_multa = 0;
                else
                    vr_servico_multa = Convert.ToDecimal(oRecs["multa_serv"]);
                string cod_mora_multa;
                // The fine value written is the slip fine plus the service fine, e.g. 10,00 and
                // 2,50 give 12,50.
                decimal vr_mora = vr_multa + vr_servico_multa;

                // Only vr_multa decides the date. With a zero slip fine the date field is all
                // zeros, even when a service fine still adds to the value.
                if (vr_multa == 0)
                    cod_mora_multa = "00000000";
                else
                {
                    data_multa = Convert.ToDateTime(oRecs["data_multa"]);
                    // The fine starts the day after data_multa, so a data_multa on the 10th is
                    // written as the 11th, in DDMMYYYY form.
                    data_multa = data_multa.AddDays(1);
                    cod_mora_multa = data_multa.ToString("ddMMyyyy");
                }

                if (Convert.IsDBNull(oRecs["vr_oferta_seguro"]))
                    vr_seguro = 0;
                else
                    vr_seguro = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
                string cod_sing;
                string cod_desc; ;

                // A zero or missing insurance offer writes code 0 with a zero date. Otherwise the
                // code is 1 and the date comes from data_limite_oferta, which must then be filled.
                if (vr_seguro == 0)
                {
                    cod_sing = "0";
                    cod_desc = "00000000";
                }
                else
                {
                    cod_sing = "1";
                    data_multa = Convert.ToDateTime(oRecs["data_limite_oferta"]);
                    cod_desc = data_multa.ToString("ddMMyyyy");
                }

                // The counter is raised before writing, so this record takes the number after the
                // previous writer's record.
                _SequencialCobranca += 1;

                string cod_ocorr = "01"; // registro

                // Occurrence B in the current _drCobranca row turns the record into code 02
                // instead of 01.
                if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                    cod_ocorr = "02"; //exclui

                // Every detail record starts the same way: bank 033, lot 0001, record type 3, a
                // five-digit sequence, the segment letter, one blank and the occurrence code.
                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("R");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(cod_ocorr);
                _oRemessaCobranca.Append(cod_sing);
                _oRemessaCobranca.Append(cod_desc); // DDMMAAAA
                // Strips the comma from the current culture's decimal text and pads to 15 digits,
                // so 12,50 becomes 000000000001250. The field reads as cents when the value
                // carries two decimals under a comma culture.
                _oRemessaCobranca.Append(vr_seguro.ToString().Replace(",", "").PadLeft(15, '0'));
                _oRemessaCobranca.Append("0"); //Tipo juros // Nao cobra!
                _oRemessaCobranca.Append("00000000"); // Data de Juros de Mora
                _oRemessaCobranca.Append("000000000000000"); //Juros mora
                _oRemessaCobranca.Append("1"); //Tipo Multa 1-valor 2-percentual
                _oRemessaCobranca.Append(cod_mora_multa);
                _oRemessaCobranca.Append(vr_mora.ToString().Replace(",", "").PadLeft(15, '0'));
                // Blank filler up to the fixed record width. Changing any of these widths shifts
                // every later column.
                _oRemessaCobranca.Append(" ".PadLeft(10, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(40, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(40, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(20, ' '));
                _oRemessaCobranca.Append("00000000");
                _oRemessaCobranca.Append(" ".PadLeft(29, ' '));
                _oRemessaCobranca.AppendLine(" ".PadLeft(4, ' '));
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception carrying the same message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the S segments of one slip. First comes a type-1 line with dados_unidade, then an
        /// empty type-1 line, then one type-1 line per tipo 0 message. When tipo 1 messages exist,
        /// a single type-2 line follows, holding up to five 40-column lines.
        /// </summary>
        private void Mensagens_Cobranca_101(DataRow oRecs)
        {
            // Type-1 lines are numbered from 1 in the order written. Monta_Msg_Cobranca_101
            // returns the next number to use.
            int iLinha = 1; // incremental
            string[] msg;

            msg = new string[5] { " ", " ", " ", " ", " " };
            int iReg = 0;

            try
            {
                iLinha = Monta_Msg_Cobranca_101(oRecs["dados_unidade"].ToString(), iLinha);
                iLinha = Monta_Msg_Cobranca_101("", iLinha); // nao tem 2 msg na unidade!

                DataRow[] dRow;

                // Both Select calls put the recibo value into the filter text unquoted.
                dRow = _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + oRecs["recibo"].ToString() + " and tipo = 0 ");

                for (int iMsg = 0; iMsg < dRow.Length; iMsg++)
                {
                    iLinha = Monta_Msg_Cobranca_101(dRow[iMsg]["msg"].ToString(), (iLinha));
                }

                dRow = _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + oRecs["recibo"].ToString() + " and tipo = 1 ");
                if (dRow.Length > 0)
                {

                    // Instruções no corpo do Recibo
                    {
                        for (int iMsg = 0; iMsg < dRow.Length; iMsg++)
                        {
                            // Each tipo 1 message is split by Utility.TextoDivide at 40 and read
                            // line by line. Only its first two lines are kept, and filling stops
                            // once five slots are used. For example, three two-line messages fill
                            // slots 0 to 4, and the third message's second line is dropped.
                            StringReader strMsg = new StringReader(Utility.TextoDivide(dRow[iMsg]["msg"].ToString(), 40).ToString().Trim());
                            msg[iReg] = strMsg.ReadLine(); iReg++;
                            if (iReg > 4) break;
                            string strAux = strMsg.ReadLine();
                            if (strAux != null) { msg[iReg] = strAux; iReg++; }
                            if (iReg > 4) break;
                        }

                        // ReadLine returns null for an empty message, so any null slot is reset to
                        // a blank before ToUpper is called on it.
                        for (int iMsg = 0; iMsg < 5; iMsg++)
                        {
                            if (msg[iMsg] == null)
                            {
                                msg[iMsg] = " ";
                            }
                        }
                        // The type-2 line takes the next number from the shared counter and is
                        // written once per slip, after all of that slip's type-1 lines.
                        _SequencialCobranca += 1;
                        _oRemessaCobranca.Append("033");
                        _oRemessaCobranca.Append("0001");
                        _oRemessaCobranca.Append("3");
                        _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                        _oRemessaCobranca.Append("S");
                        _oRemessaCobranca.Append(" ");
                        _oRemessaCobranca.Append("01");
                        _oRemessaCobranca.Append("2");
                        _oRemessaCobranca.Append(msg[0].ToUpper().PadRight(40, ' '));
                        _oRemessaCobranca.Append(msg[1].ToUpper().PadRight(40, ' '));
                        _oRemessaCobranca.Append(msg[2].ToUpper().PadRight(40, ' '));
                        _oRemessaCobranca.Append(msg[3].ToUpper().PadRight(40, ' '));
                        _oRemessaCobranca.Append(msg[4].ToUpper().PadRight(40, ' '));
                        _oRemessaCobranca.AppendLine(" ".PadRight(22, ' '));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Appends one type-1 S segment: the line number as two digits, the text upper-cased and
        /// padded to 100 columns, then fixed filler. It returns linha + 1 so callers can chain the
        /// numbering.
        /// </summary>
        private int Monta_Msg_Cobranca_101(string msg, int linha)
        {

            try
            {
                _SequencialCobranca += 1;
                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("S");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append(linha.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append(msg.ToUpper().PadRight(100, ' '));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.AppendLine(" ".PadRight(78, ' '));
                linha += 1;
                return linha;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Appends the lot trailer. The record count written is the shared counter after adding
        /// two, so a counter of 10 is written as 000012. The quantity and total cover every Recibos
        /// row whose id_Header equals _idRemessa.
        /// </summary>
        private void Trailler_Lote_101()
        {
            try
            {
                _SequencialCobranca += 2;

                decimal Valor_total;
                Valor_total = 0;
                int Qde_Titulos_Remetidos;
                Qde_Titulos_Remetidos = 0;

                foreach (DataRow dRow in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString() + ""))
                {
                    Qde_Titulos_Remetidos += 1;
                    // Convert.ToDecimal throws on DBNull, so every selected row needs a vr_titulo.
                    Valor_total += Convert.ToDecimal(dRow["vr_titulo"]);
                }
                _oRemessaCobranca.Append("033");
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("5");
                _oRemessaCobranca.Append(" ".PadLeft(9, ' '));
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append(Qde_Titulos_Remetidos.ToString().PadLeft(6, '0'));
                // Uses the same comma stripping as the R segment, padded to 17 digits; 1234,56
                // becomes 00000000000123456.
                _oRemessaCobranca.Append(Valor_total.ToString().Replace(",", "").PadLeft(17, '0'));
                // The remaining count and value pairs are written as zeros.
                _oRemessaCobranca.Append("0".PadLeft(6, '0'));
                _oRemessaCobranca.Append("0".PadLeft(17, '0'));
                _oRemessaCobranca.Append("0".PadLeft(6, '0'));
                _oRemessaCobranca.Append("0".PadLeft(17, '0'));
                _oRemessaCobranca.Append("0".PadLeft(6, '0'));
                _oRemessaCobranca.Append("0".PadLeft(17, '0'));
                _oRemessaCobranca.Append(" ".PadLeft(8, '0'));
                _oRemessaCobranca.AppendLine(" ".PadLeft(117, ' '));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Appends the file trailer with lot 9999, a fixed lot count of one, and the shared counter
        /// plus two as the record count. It must follow Trailler_Lote_101, so a counter of 12 after
        /// that trailer is written here as 000014.
        /// </summary>
        private void Trailler_Remessa_101()
        {
            _SequencialCobranca += 2;
            _oRemessaCobranca.Append("033");
            _oRemessaCobranca.Append("9999");
            _oRemessaCobranca.Append("9");
            _oRemessaCobranca.Append(" ".PadLeft(9, ' '));
            _oRemessaCobranca.Append("000001");
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
            _oRemessaCobranca.Append("000000");
            _oRemessaCobranca.AppendLine(" ".PadLeft(205, ' '));
        }

        /// <summary>
        /// Parses a processed remittance passed in as text. The first line is the header and only
        /// supplies the inscription type. After that, each P segment sets the current slip's fields
        /// and the next Q segment adds the name and stores one nine-item array, so P and Q segments
        /// must alternate. A line too short for the positions read makes Substring throw.
        /// </summary>
        public object Recibos_Remetidos(string arq_remessa)
        {
            List<string[]> Recibos_Remetidos;
            Recibos_Remetidos = new List<string[]>();
            List<string> Recibo_Rejeitado;
            Recibo_Rejeitado = new List<string>();


            string strLinha;
            // 3Q
            string Nosso_Numero = string.Empty;
            string Carteira = string.Empty;
            // Written as "31" in slot five of every stored array.
            int Tipo_Identificacao = 31;
            string Tipo_inscricao = string.Empty;
            string Num_inscricao = string.Empty;
            string Nome = string.Empty;
            string Seu_Numero = string.Empty;
            string Cod_Rej = string.Empty;
            string Data_Venc = string.Empty;
            string Cod_Ocorr = string.Empty;
            bool bRejeicao = true;


            StringReader sr_Remessa = new StringReader(arq_remessa);
            strLinha = sr_Remessa.ReadLine();
            if (strLinha != null)
                Tipo_inscricao = strLinha.Substring(163, 3);

            while ((strLinha = sr_Remessa.ReadLine()) != null)
            {
                // Index 7 holds the record type and index 13 the segment letter. All other lines
                // are skipped.
                if (strLinha.Substring(7, 1) == "3" && strLinha.Substring(13, 1) == "P")
                {
                    // Code "0000" at column 208 sends the slip number to Recibo_Rejeitado and
                    // clears bRejeicao. The next P segment with another code sets the flag back.
                    if (strLinha.Substring(208, 4) == "0000")
                    {
                        Recibo_Rejeitado.Add(strLinha.Substring(212, 8));
                        bRejeicao = false;
                    }
                    else
                    {
                        if (Tipo_inscricao == "040")
                            Num_inscricao = strLinha.Substring(44, 13);
                        else
                            Num_inscricao = strLinha.Substring(37, 13);

                        bRejeicao = true;
                        Cod_Rej = strLinha.Substring(208, 4);
                        Seu_Numero = strLinha.Substring(212, 8);
                        Nosso_Numero = strLinha.Substring(85, 15);
                        Cod_Ocorr = strLinha.Substring(202, 2);
                        // The due date is copied from columns 77 to 84 as two, two and four
                        // characters joined with slashes. It is kept as text and not parsed.
                        Data_Venc = strLinha.Substring(77, 2) + "/" + strLinha.Substring(79, 2) + "/" + strLinha.Substring(81, 4);
                        Carteira = strLinha.Substring(195, 6);
                    }
                }
                else if (strLinha.Substring(7, 1) == "3" && strLinha.Substring(13, 1) == "Q")
                {
                    // bRejeicao starts true, so a Q segment before any P segment stores an array
                    // with empty fields.
                    if (bRejeicao == true)
                    {
                        Nome = strLinha.Substring(33, 40);
                        // Array order is: code, Seu_Numero, inscription, Nosso_Numero,
                        // identification type, name, occurrence, due date, Carteira.
                        Recibos_Remetidos.Add(new string[] { Cod_Rej, Seu_Numero, Num_inscricao, Nosso_Numero, Tipo_Identificacao.ToString(), Nome, Cod_Ocorr, Data_Venc, Carteira });
                    }
                    else
                    {
                        Recibo_Rejeitado.Add(Seu_Numero);
                    }
                }
            }

            // The return type varies. It is a List<string[]> when any array was stored and a
            // List<string> of slip numbers otherwise, so the caller must test which one it got.
            // Recibo_Rejeitado is dropped whenever an array exists.
            if (Recibos_Remetidos.Count > 0)
                return Recibos_Remetidos;
            else
                return Recibo_Rejeitado;
        }


        #endregion

        #region Débito Automático

        /// <summary>
        /// Fills _odsBaixa from a debit return only when _Tamanho_Linha is 150. For any other width
        /// the data set is returned as it was. Each caught exception is rethrown as a new
        /// GoException, GoExceptionOperacional or Exception carrying the same message.
        /// </summary>
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            try
            {
                if (this._Tamanho_Linha == 150)
                {
                    LeituraDebitoAutomatico150(oArquivo, ref _odsBaixa);
                }
                return _odsBaixa;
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
                _odsBaixa?.Dispose();
            }
        }

        /// <summary>
        /// Reads the 150-column debit return line by line into the Recibos, Titulos and Resumo
        /// tables of oDs, then writes the per-code totals. Only lines starting with F are detail
        /// records. A recibo and code pair seen before is skipped, so a repeated line counts once.
        /// </summary>
        private void LeituraDebitoAutomatico150(StringBuilder oArquivo, ref DataSet oDs)
        {
            string strLinha = string.Empty;
            string sOcoId = string.Empty;
            string sNumDocto = string.Empty;

            decimal dValorTit, dValorMora, dValorTotal = 0;DateTime dMoraData;
            decimal dValorAgendado = 0;


            int iLinha = 0;
            int iRecibos = 0;
            string sRecibos_chave = string.Empty;
            int iRegUnicos = 0;
            int iRegRejeitados = 0;
            string sRejeicao = string.Empty;
            string sRecibos_rejeitados = string.Empty;
            string sRecibos_Unicos = string.Empty;
            int iRecibos_Unicos = 0, iRejeitados = 0, iRecibosRejeitados = 0;
            int iChaves = 0, iUnicos = 0;

            // Tabelas do dataset de retorno

            DataTable dtRecibos = oDs.Tables["Recibos"];
            DataTable dtResumo = oDs.Tables["Resumo"];
            DataTable dtTitulos = oDs.Tables["Titulos"];

            // _ResProc is replaced on every read so that totals from an earlier file do not carry
            // over.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            try
            {
                StringReader srRetorno = new StringReader(oArquivo.ToString());
                while ((strLinha = srRetorno.ReadLine()) != null)
                {
                    iLinha += 1;
                    // The first line shorter than 150 characters ends the read. Nothing after it
                    // is processed, but the summary is still written.
                    if (strLinha.Length < 150)
                        break;

                    if (strLinha.Substring(0, 1) == "F")
                    {
                        iRecibos = 0;
                        dValorTit = 0;
                        dValorMora = 0;
                        sNumDocto = string.Empty;

                        // Convert.ToInt32 throws on non-numeric text in columns 69 to 76, which
                        // ends the read through the catch below.
                        iRecibos = Convert.ToInt32(strLinha.Substring(69, 8));
                        // Amounts are in cents, and a field that fails to parse becomes zero
                        // through TryParse. For example, 000000012345 is 12345 and counts as
                        // 123,45 after the division by 100.
                        decimal.TryParse(strLinha.Substring(55, 12), out dValorTit);
                        decimal.TryParse(strLinha.Substring(95, 12), out dValorMora);
                        // The date is built as day/month/year from columns 50, 48 and 44.
                        // Convert.ToDateTime reads it with the current culture, which must take
                        // the day first.
                        dMoraData = Convert.ToDateTime(strLinha.Substring(50, 2) + "/" + strLinha.Substring(48, 2) + "/" + strLinha.Substring(44, 4));
                        sOcoId = strLinha.Substring(67, 2);
                        // The key is the recibo padded to eight digits, a hyphen and the code; "
                        // 001234" with code 00 gives 00001234-00. Every key is eleven characters
                        // with no comma, so Contains on the joined list only matches a whole key.
                        sNumDocto = strLinha.Substring(69, 8).Trim().PadLeft(8, '0').Substring(0, 8) + "-" + strLinha.Substring(67, 2);

                        if (!sRecibos_chave.Contains(sNumDocto.ToString()))
                        {
                            // Wrapping in commas makes the check match whole numbers: with list
                            // 12,345 and recibo 34, ",12,345," does not contain ",34,". A new
                            // number raises the running count used as the row sequence below.
                            if (!("," + sRecibos_Unicos + ",").Contains("," + iRecibos.ToString() + ","))
                                iRecibos_Unicos += 1;

                            // Code 00 adds title plus mora to dValorTotal and adds a Recibos row
                            // with the title value divided by 100 and the date.
                            if (sOcoId == "00")
                            {
                                iRegUnicos += 1;
                                dValorTotal += (dValorTit + dValorMora) / 100;
                                dtRecibos.Rows.Add(new object[]
                                        {
                                            null, iRecibos_Unicos, iRecibos,
                                            dValorTit / 100, dMoraData, string.Empty
                                        });
                            }
                            else if (sOcoId == "BD" || sOcoId == "AT")
                            {
                                // BD and AT add to iRegRejeitados, add their title value alone to
                                // dValorAgendado, and add a Titulos row. They are not written as
                                // rejections.
                                iRegRejeitados += 1;
                                dValorAgendado += (dValorTit) / 100;
                                dtTitulos.Rows.Add(new object[] { null, iRecibos, string.Empty });
                            }
                            else
                            {
                                // Every other code is a rejection. iRecibosRejeitados counts
                                // distinct recibo numbers with the same comma check, and each pair
                                // is written to Registros_Rejeitados.
                                if (!("," + sRecibos_rejeitados + ",").Contains("," + iRecibos.ToString() + ","))
                                    iRecibosRejeitados += 1;

                                sRejeicao = sOcoId;
                                Grava_Rejeicao_Debito_Automatico(iRecibos, sRejeicao);
                                if (iRejeitados != 0)
                                    sRecibos_rejeitados = sRecibos_rejeitados + ",";
                                sRecibos_rejeitados = sRecibos_rejeitados + iRecibos.ToString();
                                iRejeitados += 1;
                            }

                            // dValorMora is reused as the amount totaled for the code: title plus
                            // mora for 00, title alone for every other code.
                            if (sOcoId == "00")
                                dValorMora = (dValorTit + dValorMora) / 100;
                            else
                                dValorMora = (dValorTit) / 100;

                            Totaliza_Transacoes_Debito_Automatico(sOcoId, dValorMora);


                            // The key is recorded only after all counting, so the check at the top
                            // sees it from the next line on.
                            if (iChaves != 0)
                                sRecibos_chave = sRecibos_chave + ",";
                            sRecibos_chave = sRecibos_chave + sNumDocto;
                            iChaves += 1;

                            if (iUnicos != 0)
                                sRecibos_Unicos = sRecibos_Unicos + ",";
                            sRecibos_Unicos = sRecibos_Unicos + iRecibos.ToString();
                            iUnicos += 1;
                        }
                    }
                }
                // One summary row is written per file, after the loop, so it holds the final
                // counts. The column order must match the Resumo table's schema.
                dtResumo.Rows.Add(new object[] {null, null, _Data_Arquivo, _Data_Credito,
                        iRecibos_Unicos,iRegRejeitados,dValorAgendado,
                        iRegUnicos,dValorTotal
                        ,iRecibosRejeitados,null,_Codigo_Banco.ToString() + " - " + Nome_Banco
                        ,null,null,null });

                // The per-code rows are written last, from the _ResProc totals built by this read.
                Gravar_Totais_Transacao_Debito_Automatico(ref oDs);

            }
            catch (Exception ex)
            {
                // The message gains the number of lines read, including the line that failed.
                throw new Exception(ex.Message + " Linhas Processadas : " + iLinha.ToString());
            }

        }

        /// <summary>
        /// Gives the full description of each debit return code, building a new dictionary on every
        /// call. It is used to label rejection rows.
        /// </summary>
        private Dictionary<string, string> oDescricao_Ocorrencias_Debito_Automatico()
        {
            Dictionary<string, string> dOcoDescricao = new Dictionary<string, string>
                {
                    { "00", "Débito efetuado" },
                    { "01", "Insuficiência de fundos" },
                    { "02", "Conta corrente não cadastrada" },
                    { "04", "Outras restrições" },
                    { "10", "Agência em regime de encerramento" },
                    { "12", "Valor inválido" },
                    { "13", "Data de lançamento inválida" },
                    { "14", "Agência inválida" },
                    { "15", "DAC da conta corrente inválido" },
                    { "18", "Data do débito anterior … do processamento" },
                    { "30", "Sem contrato de débito automático" },
                    { "31", "Débito efetuado em data diferente da data informada-feriado na praça de débito" },
                    { "47", "Valor do débito acima do limite" },
                    { "48", "Limite diário de débitos ultrapassado" },
                    { "49", "CPF/CNPJ do debitado inválido" },
                    { "50", "CPF/CNPJ do debitado não pertence a conta corrente indicada" },
                    { "96", "Manutenção do cadastro" },
                    { "97", "Cancelamento-não encontrado" },
                    { "98", "Cancelamento-não efetuado, fora de tempo hábil" },
                    { "99", "Cancelamento-cancelado conforme solicitação" },
                    { "AQ", "Tipo/Quantidade de moeda inválida" },
                    { "AT", "Débito autorizado" },
                    { "ID", "Valor da mora inválido/Identificação do cliente não localizada" },
                    { "BD", "Confirmação de agendamento" },
                    { "IR", "Restrição de cadastramento pela empresa" },
                    { "IC", "Cliente cadastrado em outro banco com data posterior" },
                    { "IN", "Cliente não cadastrado" },
                    { "IA", "Exclusão solicitada por interesse do cliente" },
                    { "IE", "Exclusão por alteração cadastral do cliente" },
                    { "IF", "Exclusão por ter sido transferido para outro banco" },
                    { "IG", "Exclusão por insuficiência de fundos" },
                    { "NA", "Débito não autorizado" },
                    { "PE", "Débito pendente de autorização" },
                    { "RC", "Débito recusado" }
                };
            return dOcoDescricao;
        }

        /// <summary>
        /// Gives the summary label of each code for the totals table. 00, BD and AT have their own
        /// labels, and every other listed code maps to ENTRADA REJEITADA.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento_Debito_Automatico()
        {
            Dictionary<string, string> dOcoDescricao = new Dictionary<string, string>
                {
                    { "00", "DÉBITO EFETIVADO" },
                    { "BD", "CONFIRMAÇÃO DE AGENDAMENTO" },
                    { "01", "ENTRADA REJEITADA" },
                    { "02", "ENTRADA REJEITADA" },
                    { "04", "ENTRADA REJEITADA" },
                    { "10", "ENTRADA REJEITADA" },
                    { "12", "ENTRADA REJEITADA" },
                    { "13", "ENTRADA REJEITADA" },
                    { "14", "ENTRADA REJEITADA" },
                    { "15", "ENTRADA REJEITADA" },
                    { "18", "ENTRADA REJEITADA" },
                    { "30", "ENTRADA REJEITADA" },
                    { "31", "ENTRADA REJEITADA" },
                    { "47", "ENTRADA REJEITADA" },
                    { "48", "ENTRADA REJEITADA" },
                    { "49", "ENTRADA REJEITADA" },
                    { "50", "ENTRADA REJEITADA" },
                    { "96", "ENTRADA REJEITADA" },
                    { "97", "ENTRADA REJEITADA" },
                    { "98", "ENTRADA REJEITADA" },
                    { "99", "ENTRADA REJEITADA" },
                    { "AQ", "ENTRADA REJEITADA" },
                    { "AT", "DÉBITO AUTORIZADO" },
                    { "ID", "ENTRADA REJEITADA" },
                    { "IR", "ENTRADA REJEITADA" },
                    { "IC", "ENTRADA REJEITADA" },
                    { "IN", "ENTRADA REJEITADA" },
                    { "IA", "ENTRADA REJEITADA" },
                    { "IE", "ENTRADA REJEITADA" },
                    { "IF", "ENTRADA REJEITADA" },
                    { "IG", "ENTRADA REJEITADA" },
                    { "NA", "ENTRADA REJEITADA" },
                    { "PE", "ENTRADA REJEITADA" },
                    { "RC", "ENTRADA REJEITADA" }
                };

            return dOcoDescricao;
        }

        /// <summary>
        /// For a code already in _ResProc, raises Qtde by one and adds vr to Valor on the stored
        /// entry. Otherwise it adds a new entry with count 1 and the value.
        /// </summary>
        private void Totaliza_Transacoes_Debito_Automatico(string Ocorrencia, decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca Trans = _ResProc["" + Ocorrencia + ""];
                Trans.Qtde += 1;
                Trans.Valor += vr;
            }
            else
            {
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
            }
        }

        /// <summary>
        /// Writes one row for each of 00, BD, AT and 31. All other codes are added up into a
        /// single row with code 03, their count and their value.
        /// </summary>
        private void Gravar_Totais_Transacao_Debito_Automatico(ref DataSet oDs)
        {
            Dictionary<string, string> dOcoDescricao;
            dOcoDescricao = OcorrenciasProcessamento_Debito_Automatico();

            string itemArq = string.Empty;
            string itemDescr = string.Empty;
            int itemQtde = 0;
            decimal itemvalor = 0;
            int iCont = 0;
            decimal dValorRejeitados = 0;

            // _ResProc is a SortedList, so rows come out in key order, and the combined 03 row is
            // added after them. Code 31 gets its own row even though its label here is ENTRADA
            // REJEITADA.
            foreach (KeyValuePair<string, TransacoesRetornoCobranca> dSL in _ResProc)
            {
                itemArq = dSL.Key;
                // A code missing from the map gets an empty description.
                if (dOcoDescricao.TryGetValue(itemArq, out itemDescr))
                {
                    itemDescr = dOcoDescricao[itemArq];
                }
                else
                {
                    itemDescr = string.Empty;
                }

                itemQtde = dSL.Value.Qtde;
                itemvalor = dSL.Value.Valor;

                if (itemArq == "00" || itemArq == "BD" || itemArq == "AT" || itemArq == "31")
                {
                    oDs.Tables["OcorrenciasDebAutomatico"].Rows.Add(new object[] { itemArq, itemDescr, itemQtde, itemvalor });
                }
                else
                {
                    iCont += itemQtde;
                    dValorRejeitados += itemvalor;
                }

            }

            if (iCont > 0)
            {
                oDs.Tables["OcorrenciasDebAutomatico"].Rows.Add(new object[] { "03", "ENTRADA REJEITADA", iCont, dValorRejeitados });
            }

        }

        /// <summary>
        /// Adds one Registros_Rejeitados row for a recibo with its code and description, so 01
        /// becomes "01 - Insuficiência de fundos". A blank code or 00 writes nothing. The row goes
        /// to _odsBaixa, which is the reader's data set only because LerDebitoAutomatico passes
        /// _odsBaixa.
        /// </summary>
        private void Grava_Rejeicao_Debito_Automatico(int Recibo, string Cod_Rejeicao)
        {


            if (string.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00")
                return;

            Dictionary<string, string> dOcoDescricao;
            dOcoDescricao = oDescricao_Ocorrencias_Debito_Automatico();
            string itemDescr = string.Empty;
            if (dOcoDescricao.TryGetValue(Cod_Rejeicao, out itemDescr))
            {
                itemDescr = Cod_Rejeicao + " - " + itemDescr;
            }
            else
            {
                // An unknown code still gets a row, with a fallback text after the code.
                itemDescr = Cod_Rejeicao + " - Ocorrência não identificada para este código - Verifique junto ao banco ";
            }
            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new object[]{ null,
                                    Recibo,"Rejeições",
                                    itemDescr});

        }

        #endregion

        #region Criar Ficheiros de Título

        /// <summary>
        /// Registers one slip online through a RegistroTitulosSantander built from the account row.
        /// It then stores that object's error code and text for CO_Cod_Erro and CO_Descr_Erro. If
        /// Registra_Boleto throws, the stored values remain those of the previous call.
        /// </summary>
        public void CobrancaOnline(DataRow conta, DataRow boleto)
        {
            RegistroTitulosSantander registro = new RegistroTitulosSantander(conta);


            try
            {
                registro.Registra_Boleto(boleto);
                _co_cod_erro = registro.Cod_Erro;
                _cod_descr_erro = registro.Desc_Erro;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }


        }


        /// <summary>
        /// Returns the code stored by the last CobrancaOnline call, so it is only meaningful after
        /// that call.
        /// </summary>
        public String CO_Cod_Erro()
        {
            return this._co_cod_erro;
        }

        public String CO_Descr_Erro()
        {
            return this._cod_descr_erro;
        }

        #endregion

        /// <summary>
        /// Descriptions of a return's occurrence codes, two characters each, joined with " ; " as
        /// the payroll return reader joins them.
        /// </summary>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            string descricao = string.Empty;
            string codigos = ocorrencias.Trim();
            // Reads two characters at a time. "0203" gives the description of 02, then " ; ", then
            // the description of 03, and an odd trailing character is ignored. Empty or blank
            // input returns an empty string, and null input throws at Trim.
            for (int i = 0; i + 2 <= codigos.Length; i += 2)
            {
                descricao += (i == 0 ? string.Empty : " ; ") + Retorna_Ocorrencias(codigos.Substring(i, 2));
            }
            return descricao;
        }

        #region Membros não suportados
        // Layouts this bank has no implementation of here: every such member of the interface
        // throws NotSupportedException (the library's convention, see Somapay).
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) => throw new NotSupportedException();

        public bool Valida_Arq_Retorno_PIX(Stream oArquivo) => throw new NotSupportedException();

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) => throw new NotSupportedException();

        public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();

        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo) => throw new NotSupportedException();

        public DataTable LerArquivo(Stream Arquivo) => throw new NotSupportedException();

        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) => throw new NotSupportedException();
        #endregion
    }
}
