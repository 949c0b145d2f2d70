/*
 * Builds fixed-width payment remittance text in the shared StringBuilder _Arquivo.
 * Montar_Arquivo_Pagto_Eletronico_240 creates a new _Arquivo and walks a five-table DataSet: file
 * headers, lot headers, each lot's transactions, lot trailers and the file trailer. It routes each
 * transaction row to a segment writer by its tipo_pagto_sigadm column and then by its segmento or
 * codigo_registro column. The header, trailer and segment writers each append their fields in
 * record order through Append_NumEsq and Append_TxtDir and end the record with AppendLine.
 * Tipo_pagto_E_H_I_J_K_M_O_1000 and Trailler_Arquivo_1000 write 1000-character lines into whatever
 * _Arquivo currently holds, so it must be set before they run.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using System.Text;
using System.Web;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Security.Authentication;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Writes one 1000-character line: a 66-character block opened by "1", then a 934-character
        /// block opened by "I", with no line break between them. Most fields are padded and then
        /// cut with Substring, so their width stays fixed. The one exception is nro_remessa at
        /// width 8, which is only padded, so a longer value would lengthen the line. Header-level
        /// values come from RowHeader and payment values from RowDetalhe.
        /// </summary>
        public void Tipo_pagto_E_H_I_J_K_M_O_1000(DataRow RowDetalhe, DataRow RowHeader, int sequencia, string nro_remessa)
        {
            try
            {
                string zeros = "";
                string data_pagamento = string.Empty;
                string data_vencimento = string.Empty;
                string cnpj_depositante = string.Empty;
                string numero_inscricao = string.Empty;
                string filial_cnpj = string.Empty;
                string controle_cnpj = string.Empty;
                string pagamento_autorizado = string.Empty;
                string digitavel = string.Empty;

                // Pads codigo_barras to 48 characters with leading zeros. A longer value is kept
                // whole, but only its first 48 positions are read next.
                digitavel = RowDetalhe["codigo_barras"].ToString().PadLeft(48, '0');
                // Keeps four 11-character runs and drops the character after each one (zero-based
                // positions 11, 23, 35 and 47), giving a 44-character value. For a 47-character
                // input, the single added leading zero shifts every kept run by one place.
                digitavel = digitavel.Substring(0, 11) + digitavel.Substring(12, 11) + digitavel.Substring(24, 11) + digitavel.Substring(36, 11);

                // Left-pads with spaces to eight characters, then puts characters 5–8 first, then
                // 3–4, then 1–2: ABCDEFGH becomes EFGHCDAB. A seven-character value gets a leading
                // space, and that space lands in the seventh character of the result. An empty
                // value becomes eight spaces.
                data_pagamento = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
                data_pagamento = data_pagamento.Substring(4, 4) + data_pagamento.Substring(2, 2) + data_pagamento.Substring(0, 2);

                // Applies the same reordering to vencto_lancto.
                data_vencimento = RowDetalhe["vencto_lancto"].ToString().PadLeft(8, ' ');
                data_vencimento = data_vencimento.Substring(4, 4) + data_vencimento.Substring(2, 2) + data_vencimento.Substring(0, 2);

                // Trimming and zero-padding to 15 keeps the fixed Substring offsets below inside
                // the string. A value longer than 15 is read only in its first 15 characters.
                numero_inscricao = RowHeader["numero_inscricao"].ToString().Trim().PadLeft(15, '0');

                // For tipo_inscricao "1", the nine-digit base comes from offsets 4–12 and
                // filial_cnpj stays empty, so it is later written as "0000". Any other type splits
                // the 15 characters into a 9-digit base, a 4-digit branch and a 2-digit control.
                // Example: an 11-digit number padded to 15 gains four leading zeros, so offsets
                // 4–12 hold its first nine digits and 13–14 its last two.
                if (RowHeader["tipo_inscricao"].ToString() == "1")
                {
                    cnpj_depositante = numero_inscricao.Substring(4, 9);
                    controle_cnpj = numero_inscricao.Substring(13, 2);
                }
                else
                {
                    cnpj_depositante = numero_inscricao.Substring(0, 9);
                    filial_cnpj = numero_inscricao.Substring(9, 4);
                    controle_cnpj = numero_inscricao.Substring(13, 2);
                }

                //Segmento 1
                _Arquivo.Append("1");
                // This first block is 1+8+9+4+2+5+8+3+26 = 66 characters wide. convenio and
                // nro_remessa are padded and then cut, so overlong input cannot widen it.
                _Arquivo.AppendFormat("{0}", RowHeader["convenio"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", cnpj_depositante.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", filial_cnpj.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", controle_cnpj.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(5, '0').Substring(0, 5));
                // The date comes from the local clock when the line is written, not from the rows,
                // so the same data written on another day differs here.
                _Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("yyyyMMdd"));
                _Arquivo.Append("006");
                _Arquivo.AppendFormat("{0}", zeros.PadLeft(26, '0'));
                //Segmento 2
                _Arquivo.Append("I");
                // Starts the 934-character second block: the 44-character code from above, the
                // reordered payment date, the amount, and the header account fields.
                _Arquivo.AppendFormat("{0}", digitavel);
                _Arquivo.AppendFormat("{0}", data_pagamento);
                // valor_pagto is written as its raw string, zero-padded to 15. Any separator
                // already in the value is kept, and a longer value is cut to its first 15
                // characters.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowHeader["agencia"].ToString().PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowHeader["cod_oper_pe"].ToString().PadLeft(4, '0').Substring(0, 4));
                // Pads conta_corrente to 12 and keeps offsets 5–11. Example: "123456789" becomes
                // "000123456789" and yields "3456789". For a value longer than 12, characters 5–11
                // of the original are used instead.
                _Arquivo.AppendFormat("{0}", RowHeader["conta_corrente"].ToString().PadLeft(12, '0').Substring(5, 7));
                _Arquivo.AppendFormat("{0}", RowHeader["dac_conta"].ToString().PadLeft(1, '0').Substring(0, 1));
                // A first character of "0" maps to "S", and that includes an empty value, which is
                // padded to "0". Every other first character maps to "N".
                pagamento_autorizado = RowDetalhe["pagto_autorizado"].ToString().PadLeft(1, '0').Substring(0, 1) == "0" ? "S" : "N";
                _Arquivo.AppendFormat("{0}", pagamento_autorizado);
                _Arquivo.Append("000");
                // zeros is empty, so each PadLeft or PadRight on it yields a run of exactly that
                // many zeros or spaces. These runs fill the unused fields of the block.
                _Arquivo.AppendFormat("{0}", zeros.PadRight(80, ' '));
                _Arquivo.AppendFormat("{0}", zeros.PadLeft(6, '0'));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(40, ' '));
                _Arquivo.AppendFormat("{0}", data_vencimento);
                _Arquivo.AppendFormat("{0}", zeros.PadLeft(79, '0'));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(87, ' '));
                _Arquivo.AppendFormat("{0}", zeros.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(116, ' '));
                _Arquivo.AppendFormat("{0}", zeros.PadLeft(15, '0'));
                // identificacao and seu_numero are zero-padded and cut, which fixes them at 20 and
                // 8 characters.
                _Arquivo.AppendFormat("{0}", RowDetalhe["identificacao"].ToString().PadLeft(20, '0').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", zeros.PadLeft(6, '0'));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", zeros.PadLeft(12, '0'));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(317, ' '));
                // No Substring follows here, unlike the width-5 use of nro_remessa, so only values
                // of up to eight characters keep this field at width 8.
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(27, ' '));
                // sequencia is the counter that closes the line; if it has seven or more digits,
                // only the first six are kept.
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that holds only the original message.
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes a 1000-character line opened by "9": the convenio and identity fields,
        /// nro_remessa, today's date, a six-digit counter, the summed payment total in 17 digits,
        /// 934 spaces, and the counter again. The widths are 1+8+9+4+2+5+8+6+17+934+6 = 1000. The
        /// identity number comes from RowHeaderLote, while convenio still comes from RowHeader.
        /// </summary>
        protected void Trailler_Arquivo_1000(DataRow[] oDtRegistros, DataRow RowHeader, DataRow RowHeaderLote, int sequencia, string nro_remessa)
        {
            try
            {
                string zeros = string.Empty;
                decimal valor_total_registro;
                valor_total_registro = 0;
                decimal valor_pagto_registro;
                valor_pagto_registro = 0;
                string valor_pagto = string.Empty;
                string cnpj_depositante = string.Empty;
                string numero_inscricao = string.Empty;
                string filial_cnpj = string.Empty;
                string controle_cnpj = string.Empty;

                // Uses the same 15-character split as Tipo_pagto_E_H_I_J_K_M_O_1000. Here
                // numero_inscricao holds the nine-digit base and cnpj_depositante holds the whole
                // padded value.
                cnpj_depositante = RowHeaderLote["numero_inscricao"].ToString().Trim().PadLeft(15, '0');

                if (RowHeaderLote["tipo_inscricao"].ToString() == "1")
                {
                    numero_inscricao = cnpj_depositante.Substring(4, 9);
                    controle_cnpj = cnpj_depositante.Substring(13, 2);
                }
                else
                {
                    numero_inscricao = cnpj_depositante.Substring(0, 9);
                    filial_cnpj = cnpj_depositante.Substring(9, 4);
                    controle_cnpj = cnpj_depositante.Substring(13, 2);
                }

                // Sums valor_pagto over every given row, reading each value as cents with no
                // separator. Empty values and values of one or two characters are skipped, so "99"
                // adds nothing to the total.
                foreach (DataRow RowRegistros in oDtRegistros)
                {
                    valor_pagto = RowRegistros["valor_pagto"].ToString().Trim();
                    if ((valor_pagto != ""))
                    {
                        //Solução para formatar corretamente o total do arquivo
                        if (valor_pagto.Length > 2)
                        {
                            // Inserts a comma before the last two digits, so "12345" becomes
                            // "123,45". Convert.ToDecimal parses with the current culture, so this
                            // reads as 123.45 only where that culture uses a comma as its decimal
                            // separator. Non-numeric text throws FormatException, which the
                            // generic catch rewraps.
                            valor_pagto_registro = Convert.ToDecimal(valor_pagto.Substring(0, valor_pagto.Length - 2) + "," + valor_pagto.Substring(valor_pagto.Length - 2, 2));
                            valor_total_registro += valor_pagto_registro;
                        }
                    }
                }

                //Segmento 9
                _Arquivo.Append("9");
                _Arquivo.AppendFormat("{0}", RowHeader["convenio"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", numero_inscricao.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", filial_cnpj.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", controle_cnpj.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("yyyyMMdd"));
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));
                // Turns the total back into cents by removing the comma. Under a comma culture,
                // 123.45 plus 10.00 gives 133.45, formatted "133,45" and written "13345",
                // zero-padded to 17. Every parsed value carries two decimal places, so the sum
                // does too. With no counted rows the total is 0 and the field is 17 zeros.
                _Arquivo.AppendFormat("{0}", valor_total_registro.ToString().Replace(",", "").PadLeft(17, '0'));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(934, ' '));
                // The same counter appears both before the total and at the very end of the line.
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));
                _Arquivo.AppendLine();
            }
            catch (GoException ex)
            {
                // GoException and GoExceptionOperacional are recreated with their own types, so
                // callers can still tell them apart; anything else becomes a plain Exception. Only
                // the message survives in each case.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Replaces _Arquivo with a new builder and fills it from oDs. Tables[0] holds file
        /// headers, Tables[1] lot headers, Tables[2] transactions, Tables[3] lot trailers and
        /// Tables[4] the file trailer. The return value is the field itself, so a later call
        /// assigns a new builder and leaves one returned earlier untouched.
        /// </summary>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico_240(DataSet oDs)
        {
            try
            {
                _Arquivo = new StringBuilder(string.Empty);
                // Every lot in Tables[1] is written under each row of Tables[0], and
                // Tables[4].Rows[0] closes each of them. Two file-header rows would therefore
                // repeat all lots and the same trailer.
                foreach (DataRow RowHeaderArquivo in oDs.Tables[0].Rows)
                {
                    Header_Arquivo_PE_240(RowHeaderArquivo);
                    foreach (DataRow RowHeaderLote in oDs.Tables[1].Rows)
                    {
                        // Each lot is written as its header, then its transactions selected by
                        // id_header_lote, then its trailer. The filter is built by string
                        // concatenation, so the id must render as a literal that DataTable.Select
                        // accepts. A lot with no matching transactions still gets a header and a
                        // trailer.
                        Header_Lote_PE_240(RowHeaderLote, oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"]?.ToString()));
                        // The same filter runs a second time here, so the header call and this
                        // loop see the same rows only while Tables[2] is unchanged between the two
                        // calls.
                        foreach (DataRow RowTransacao in oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"]?.ToString()))
                        {
                            //Tipo de pagamentos 5, 6 e 7 - Pagto de Títulos de Outros Bancos, TED e DOC
                            string tipo_pagto = RowTransacao["tipo_pagto_sigadm"].ToString();

                            // Types 5, 6 and 7 are routed by segmento: "A" and "B" go to the A and
                            // B writers. segmento "5" goes to Transacao_PE_240_SEG_5 for types 5
                            // and 6 only, so a type 7 row with segmento "5" writes nothing. Any
                            // other segmento is skipped.
                            if (tipo_pagto == "5" || tipo_pagto == "6" || tipo_pagto == "7")
                            {
                                if (RowTransacao["segmento"].ToString() == "A")
                                {
                                    Transacao_PE_240_Tipo_5_6_7_SEG_A(RowTransacao, RowHeaderLote);
                                }
                                else if (RowTransacao["segmento"].ToString() == "B")
                                {
                                    Transacao_PE_240_Tipo_5_6_7_SEG_B(RowTransacao);
                                }
                                else if (tipo_pagto != "7" && RowTransacao["segmento"].ToString() == "5")
                                {
                                    Transacao_PE_240_SEG_5(RowTransacao, tipo_pagto);
                                }
                            }
                            //Tipo de pagamento PIX
                            if (tipo_pagto == "P")
                            {
                                // The P test is a separate if, not part of the 5/6/7 chain, and
                                // the else-if branches below hang off it. A 5/6/7 row also passes
                                // through those tests but matches none of them, so it still yields
                                // exactly one record. P rows with a segmento other than "A" or "B"
                                // write nothing.
                                if (RowTransacao["segmento"].ToString() == "A")
                                {
                                    Transacao_PE_240_Tipo_P_SEG_A(RowTransacao, RowHeaderLote);
                                }
                                else if (RowTransacao["segmento"].ToString() == "B")
                                {
                                    Transacao_PE_240_Tipo_P_SEG_B(RowTransacao);
                                }
                            }

                            //Tipo de pagamentos 8 e Q - Pagto de Títulos de códigos de barra
                            else if (tipo_pagto == "8")
                            {
                                // For type 8, an empty codigo_registro selects the J record, "52"
                                // the J-52 record, and "0" with segmento "5" the SEG_5 writer. Any
                                // other combination writes nothing.
                                if (RowTransacao["codigo_registro"].ToString() == "")
                                {
                                    Tipo_pagto_8_Q_Segmento_J(RowTransacao);
                                }
                                else if (RowTransacao["codigo_registro"].ToString() == "52")
                                {
                                    Tipo_pagto_8_Q_Segmento_J_52(RowTransacao);
                                }
                                else if (RowTransacao["codigo_registro"].ToString() == "0" && RowTransacao["segmento"].ToString() == "5")
                                {
                                    Transacao_PE_240_SEG_5(RowTransacao, tipo_pagto);
                                }
                            }
                            else if (tipo_pagto == "Q")
                            {
                                // Type Q uses the same routing as type 8;
                                // Tipo_pagto_8_Q_Segmento_J_52 itself tells 8 and Q apart.
                                if (RowTransacao["codigo_registro"].ToString() == "")
                                {
                                    Tipo_pagto_8_Q_Segmento_J(RowTransacao);
                                }
                                else if (RowTransacao["codigo_registro"].ToString() == "52")
                                {
                                    Tipo_pagto_8_Q_Segmento_J_52(RowTransacao);
                                }
                                else if (RowTransacao["codigo_registro"].ToString() == "0" && RowTransacao["segmento"].ToString() == "5")
                                {
                                    Transacao_PE_240_SEG_5(RowTransacao, tipo_pagto);
                                }
                            }

                            //Tipo de pagamentos D e F - Concessionarias/Tributos com Código de Barras
                            else if (tipo_pagto == "D" || tipo_pagto == "F")
                            {
                                // For D and F, segmento "N" selects Transacao_PE_240_Tipo_D_F.
                                // Every other segmento value, including empty, goes to
                                // Transacao_PE_240_SEG_5.
                                if (RowTransacao["segmento"].ToString() == "N")
                                {
                                    Transacao_PE_240_Tipo_D_F(RowTransacao, tipo_pagto);
                                }
                                else
                                {
                                    Transacao_PE_240_SEG_5(RowTransacao, tipo_pagto);
                                }
                            }

                            //Tipo de pagamentos E,H,I,J,K,M e O - Concessionarias/Tributos com Código de Barras
                            else if (tipo_pagto == "E" || tipo_pagto == "H" || tipo_pagto == "I" || tipo_pagto == "J"
                                   || tipo_pagto == "K" || tipo_pagto == "M" || tipo_pagto == "O")
                            {
                                // E, H, I, J, K, M and O follow the same pattern with segmento
                                // "O". A type matched by none of these branches is skipped without
                                // error.
                                if (RowTransacao["segmento"].ToString() == "O")
                                {
                                    Transacao_PE_240_Tipo_E_H_I_J_K_M_O(RowTransacao);
                                }
                                else
                                {
                                    Transacao_PE_240_SEG_5(RowTransacao, tipo_pagto);
                                }
                            }
                        }
                        // Takes the first Tables[3] row for this lot. If no row matches, the [0]
                        // index throws; the exception is rewrapped below and aborts the whole
                        // file.
                        Trailler_Lote_PE_240(oDs.Tables[3].Select("id_header_lote = " + RowHeaderLote["id"]?.ToString())[0], RowHeaderLote);
                    }
                    // Tables[4] must have at least one row, and only its first row is used.
                    Trailer_Arquivo_PE_240(oDs.Tables[4].Rows[0]);
                }
                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the file header: fixed literals, the identity and account fields, cleaned company
        /// and bank names, the generation date and time, nro_remessa, the layout and density codes,
        /// and a three-character marker. The widths passed add up to 240.
        /// </summary>
        private void Header_Arquivo_PE_240(DataRow RowHeaderArquivo)
        {
            try
            {
                string nome_empresa = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_empresa"].ToString().Trim());
                string nome_banco = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_banco"].ToString().Trim());
                // A layout of "PIX" writes "PIX" in the three-character marker field. Any other
                // value, including empty, writes three spaces.
                string df_inscricao = RowHeaderArquivo["layout"].ToString() == "PIX" ? "PIX" : "   ";

                _Arquivo.Append("237"); //Código do banco
                Append_NumEsq("0", 4); //Circular 3.972/17: Subst. 5 Zeros por 4 Zeros no Lote service
                _Arquivo.Append("0"); //Tipo de registro
                Append_TxtDir(" ", 9); //Filler
                // The inscription type and number are written whole here, while the 1000-layout
                // writers split the number into base, branch and control parts.
                Append_NumEsq(RowHeaderArquivo["tipo_inscricao"].ToString(), 1);
                Append_NumEsq(RowHeaderArquivo["numero_inscricao"].ToString(), 14);
                Append_TxtDir(RowHeaderArquivo["convenio"].ToString(), 20);
                Append_NumEsq(RowHeaderArquivo["agencia"].ToString(), 6);
                // The account number and its check digit are joined before the call, so both share
                // one 13-character field.
                Append_NumEsq(RowHeaderArquivo["conta_corrente"].ToString() + RowHeaderArquivo["dac_conta"].ToString(), 13);
                _Arquivo.Append(" ");
                Append_TxtDir(nome_empresa, 30);
                Append_TxtDir(nome_banco, 30);
                //Circular 3.972/17: Replacement of 10 Blank spaces in Buffer 
                Append_TxtDir(" ", 10);
                _Arquivo.Append("1"); // Código do Buffer 
                // The date and time come from the row, whereas the 1000-layout writers stamp
                // DateTime.Now.
                Append_NumEsq(RowHeaderArquivo["data_geracao"].ToString(), 8); //Data
                Append_NumEsq(RowHeaderArquivo["hora_geracao"].ToString(), 6); //Hora
                Append_NumEsq(RowHeaderArquivo["nro_remessa"].ToString(), 6);
                Append_NumEsq(RowHeaderArquivo["layout_arquivo"].ToString(), 3);
                Append_NumEsq(RowHeaderArquivo["unidade_densidade"].ToString(), 5);
                //Circular 3.972/17: Camps DF Code + Person Type + Inscription Number + 50 Blank spaces now mean PIX settlement file. 
                Append_TxtDir(df_inscricao, 3); //DF code (fim circ.3.972/17)
                Append_TxtDir(" ", 17);
                Append_TxtDir(" ", 20);
                Append_TxtDir(" ", 29);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the file trailer, whose widths are 3+4+1+9+6+6+6+205 = 240. The record counts
        /// come as stored in RowTrilerArquivo and are not recounted from _Arquivo.
        /// </summary>
        private void Trailer_Arquivo_PE_240(DataRow RowTrilerArquivo)
        {
            try
            {
                _Arquivo.Append("237"); //Código do banco
                _Arquivo.Append("9999"); //Circular 3.972/17: Subst. 5 Noves por 4 Noves no Lote (fim circ.3.972/17)
                _Arquivo.Append("9");
                Append_TxtDir(" ", 9); //filler
                Append_NumEsq(RowTrilerArquivo["qtde_registros"].ToString(), 6);
                Append_NumEsq(RowTrilerArquivo["qtde_total_registros"].ToString(), 6);
                Append_NumEsq("0", 6);
                Append_TxtDir(" ", 205);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the lot header for one Tables[1] row. The passed widths add up to 240, and the
        /// final block is 18 characters in both branches.
        /// </summary>
        private void Header_Lote_PE_240(DataRow RowHeaderLote, DataRow[] TabelaLancamentos)
        {
            try
            {
                _Arquivo.Append("237");
                Append_NumEsq(RowHeaderLote["codigo_lote"].ToString(), 4);
                _Arquivo.Append("1");
                _Arquivo.Append("C");
                Append_NumEsq(RowHeaderLote["tipo_pagamento"].ToString(), 2);
                Append_NumEsq(RowHeaderLote["forma_pagamento"].ToString(), 2);
                Append_NumEsq(RowHeaderLote["layout_lote"].ToString(), 3);
                Append_TxtDir(" ", 1);

                Append_NumEsq(RowHeaderLote["tipo_inscricao"].ToString(), 1);
                Append_NumEsq(RowHeaderLote["numero_inscricao"].ToString(), 14);
                Append_TxtDir(RowHeaderLote["convenio"].ToString(), 20);

                Append_NumEsq(RowHeaderLote["agencia"].ToString(), 6);
                // As in the file header, the account and its check digit are joined into one
                // 13-character field.
                Append_NumEsq(RowHeaderLote["conta_corrente"].ToString() + RowHeaderLote["dac_conta"].ToString(), 13);
                Append_TxtDir(" ", 1);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["nome_empresa"].ToString()), 30);
                //Circular 3.972/17: Replaced 40 blank spaces for Payment Message
                Append_TxtDir(" ", 40);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["endereco_conta"].ToString()), 30);
                Append_NumEsq(Utility.SoNumeros(RowHeaderLote["nro_endereco_conta"].ToString(), 10), 5);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["complemento_conta"].ToString()), 15);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["cidade_conta"].ToString()), 20);
                Append_NumEsq(RowHeaderLote["cep_conta"].ToString(), 8);
                Append_TxtDir(RowHeaderLote["estado_conta"].ToString(), 2);

                // This is a substring test on the literal "30,31". Besides "30" and "31", it also
                // matches values such as "3", "0", "1" or an empty forma_pagamento. Matching
                // values get 18 spaces; the rest get "01" in two characters plus 16 spaces.
                if ("30,31".Contains(RowHeaderLote["forma_pagamento"].ToString()))
                {
                    Append_TxtDir(" ", 18);
                }
                else
                {
                    Append_NumEsq("01", 2);
                    Append_TxtDir(" ", 16);
                }
                
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the lot trailer, whose widths are 3+4+1+9+6+18+18+6+175 = 240. The record count
        /// and valor_total come as stored in RowTrailerLote rather than being summed here.
        /// </summary>
        private void Trailler_Lote_PE_240(DataRow RowTrailerLote, DataRow RowHeaderLote)
        {
            try
            {
                _Arquivo.Append("237");
                Append_NumEsq(RowTrailerLote["codigo_lote"].ToString(), 4);
                _Arquivo.Append("5"); //Registro do tipo Trailler de lote
                Append_TxtDir(" ", 9); //Filler
                Append_NumEsq(RowTrailerLote["qtde_registros"].ToString(), 6);
                Append_NumEsq(RowTrailerLote["valor_total"].ToString(), 18);
                Append_NumEsq("0", 18);
                //Circular 3.972/17: Replaced by 6 zeroes
                Append_NumEsq("0", 6);
                Append_TxtDir(" ", 175);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the segment A detail for types 5, 6 and 7, with widths adding up to 240. The
        /// lot's forma_pagamento decides the two-character cc_ppl field. The transaction's type and
        /// camara_compensacao decide whether finalidade is written or left empty.
        /// </summary>
        private void Transacao_PE_240_Tipo_5_6_7_SEG_A(DataRow RowTransacao, DataRow RowHeaderLote)
        {
            string cc_ppl = "";
            string finalidade = "";

            // Only forma_pagamento "41" or "43" fills cc_ppl: finalidade "01" gives "CC" and any
            // other finalidade gives "PP". This block runs before the try, so a failure here
            // reaches the caller unwrapped.
            if ((RowHeaderLote["forma_pagamento"].ToString() == "41") || (RowHeaderLote["forma_pagamento"].ToString() == "43"))
            {
                if (RowTransacao["finalidade"].ToString() == "01")
                {
                    cc_ppl = "CC";
                }
                else
                {
                    cc_ppl = "PP";
                } 
            }

            // Validation for TED with Bank Compensation Chamber 018
            // The finality field must be empty and cannot contain spaces
            if (RowTransacao["tipo_pagto_sigadm"].ToString() == "7" && RowTransacao["camara_compensacao"].ToString() == "018")
            {
                finalidade = "";
            }
            else
            {
                finalidade = RowTransacao["finalidade"].ToString();
            }

            try
            {
                _Arquivo.Append("237");
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("A");
                _Arquivo.Append("0");
                Append_NumEsq(RowTransacao["instrucao_movimento"].ToString(), 2);
                Append_NumEsq(RowTransacao["camara_compensacao"].ToString(), 3);
                Append_NumEsq(RowTransacao["banco_favorecido"].ToString(), 3);

                string agencia_favorecido = RowTransacao["agencia"].ToString();
                // Convert.ToBoolean throws on a DBNull or non-boolean value. When the flag is
                // true, the agency is zero-padded to six and cut to its first five characters.
                // Example: "12345" becomes "012345" and then "01234".
                if (Convert.ToBoolean(RowTransacao["agencia_com_digito"]))
                {
                    agencia_favorecido = agencia_favorecido.PadLeft(6, '0').Substring(0, 5);
                }
                Append_NumEsq(agencia_favorecido, 5);

                Append_TxtDir(" ", 1);
                Append_NumEsq(RowTransacao["conta"].ToString(), 12);
                Append_TxtDir(RowTransacao["digito_conta"].ToString(), 1);
                Append_TxtDir(" ", 1);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                Append_TxtDir(RowTransacao["moeda"].ToString(), 3);
                Append_NumEsq("0", 15);
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                Append_TxtDir(" ", 20);
                Append_NumEsq("0", 8);
                Append_NumEsq("0", 15);
                // Rows of type P get ident_transferencia right-padded with zeros and cut to
                // exactly 40 characters; every other type gets 40 spaces.
                if (RowTransacao["tipo_pagto_sigadm"].ToString() == "P")
                {
                    _Arquivo.AppendFormat("{0}", RowTransacao["ident_transferencia"].ToString().PadRight(40, '0').Substring(0, 40));
                } else
                {
                    Append_TxtDir(" ", 40);
                }
                Append_TxtDir(finalidade, 2);
                Append_TxtDir(RowTransacao["finalidade_ted"].ToString(), 5);
                // cc_ppl is always "", "CC" or "PP", so padding it right to two characters keeps
                // this field exactly two wide.
                _Arquivo.AppendFormat("{0}", cc_ppl.PadRight(2, ' ')); //TED
                Append_TxtDir(" ", 3);
                _Arquivo.Append("0");
                Append_TxtDir(" ", 10);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the type P segment A detail in the same 240-character shape as the 5/6/7 writer.
        /// The differences: camara_compensacao fills the three-character clearing field, a
        /// composite value fills the 40-character field, and finalidade is written as stored with
        /// no blanking rule.
        /// </summary>
        private void Transacao_PE_240_Tipo_P_SEG_A(DataRow RowTransacao, DataRow RowHeaderLote)
        {
            string cc_ppl = "";
            string banco_favorecido;
            string ispb;
            string ident_transferencia;

            if ((RowHeaderLote["forma_pagamento"].ToString() == "41") || (RowHeaderLote["forma_pagamento"].ToString() == "43"))
            {
                if (RowTransacao["finalidade"].ToString() == "01")
                {
                    cc_ppl = "CC";
                }
                else
                {
                    cc_ppl = "PP";
                }
            }

            // camara_compensacao is held in the local banco_favorecido and written in the clearing
            // field. The banco_favorecido column is still written separately right after it.
            banco_favorecido = RowTransacao["camara_compensacao"].ToString();
            ident_transferencia = RowTransacao["ident_transferencia"].ToString();

            // Joins nro_inscricao fixed at 14 characters, camara_compensacao fixed at 8, and
            // ident_transferencia as stored. For example, camara "9" contributes "00000009". The
            // first 22 characters are fixed, which leaves up to 18 for ident_transferencia within
            // the 40-character field.
            ispb = RowTransacao["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0,14) + banco_favorecido.PadLeft(8, '0').Substring(0,8) + ident_transferencia;
          
            try
            {
                _Arquivo.Append("237");
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("A");
                _Arquivo.Append("0");
                Append_NumEsq(RowTransacao["instrucao_movimento"].ToString(), 2);
                Append_NumEsq(banco_favorecido, 3);
                Append_NumEsq(RowTransacao["banco_favorecido"].ToString(), 3);

                string agencia_favorecido = RowTransacao["agencia"].ToString();
                if (Convert.ToBoolean(RowTransacao["agencia_com_digito"]))
                {
                    agencia_favorecido = agencia_favorecido.PadLeft(6, '0').Substring(0, 5);
                }
                Append_NumEsq(agencia_favorecido, 5);

                Append_TxtDir(" ", 1);
                Append_NumEsq(RowTransacao["conta"].ToString(), 12);
                Append_TxtDir(RowTransacao["digito_conta"].ToString(), 1);
                Append_TxtDir(" ", 1);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                Append_TxtDir(RowTransacao["moeda"].ToString(), 3);
                Append_NumEsq("0", 15);
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                Append_TxtDir(" ", 20);
                Append_NumEsq("0", 8);
                Append_NumEsq("0", 15);
                Append_TxtDir(ispb, 40);
                Append_TxtDir(RowTransacao["finalidade"].ToString(), 2);
                Append_TxtDir(RowTransacao["finalidade_ted"].ToString(), 5);
                _Arquivo.AppendFormat("{0}", cc_ppl.PadRight(2, ' ')); //TED
                Append_TxtDir(" ", 3);
                _Arquivo.Append("0");
                Append_TxtDir(" ", 10);

                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the segment B detail for types 5, 6 and 7: the favored party's identity and
        /// cleaned address, the payment date and value, then zero and blank filler. The widths add
        /// up to 240.
        /// </summary>
        private void Transacao_PE_240_Tipo_5_6_7_SEG_B(DataRow RowTransacao)
        {
            string endereco_completo = "";

            try
            {
                // Street type and street name are joined with one space before cleaning, so two
                // empty columns still produce a single space.
                endereco_completo = RowTransacao["lograd_fornecedor"].ToString() + " " + RowTransacao["endereco_fornecedor"].ToString();

                _Arquivo.Append("237");
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("B");
                Append_TxtDir(" ", 3);
                Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 1);
                Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(endereco_completo), 30);
                Append_NumEsq(Utility.SoNumeros(RowTransacao["nro_end_fornecedor"].ToString(), 10), 5);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["compl_end_fornecedor"].ToString()), 15);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["bairro_fornecedor"].ToString()), 15);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["cidade_fornecedor"].ToString()), 20);
                Append_NumEsq(RowTransacao["cep_fornecedor"].ToString(), 8);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["estado_fornecedor"].ToString()), 2);
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                Append_NumEsq("0", 15);
                Append_NumEsq("0", 15);
                Append_NumEsq("0", 15);
                Append_NumEsq("0", 15);
                Append_TxtDir(" ", 15);
                Append_NumEsq("0", 1);
                Append_NumEsq("0", 6);
                Append_NumEsq("0", 8);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the type P segment B detail, with widths adding up to 240. The address fields are
        /// passed empty, and the key type decides what fills the 99-character key field.
        /// </summary>
        private void Transacao_PE_240_Tipo_P_SEG_B(DataRow RowTransacao)
        {
            string chave_efetiva = "";
            // Padding makes "1" and "01" equal. "01" gets a leading "+" on chave_pix, "02" and
            // "04" use chave_pix as stored, and any other type, including "03", leaves
            // chave_efetiva empty.
            string tipo_chave = RowTransacao["tipo_chave_pix"].ToString().PadLeft(2, '0');

            if (tipo_chave == "01")
            {
                chave_efetiva = "+" + RowTransacao["chave_pix"].ToString(); // Adiciona + na chave efetiva
            }
            else if (tipo_chave == "02" || tipo_chave == "04")
            {
                chave_efetiva = RowTransacao["chave_pix"].ToString();
            }

            try
            {
                _Arquivo.Append("237");
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("B");
                // The unpadded tipo_chave_pix is passed here, not tipo_chave, so "1" and "01"
                // reach this field as different strings.
                Append_TxtDir(RowTransacao["tipo_chave_pix"].ToString(), 3);
                Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 1);
                Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                Append_TxtDir("", 30); //Sacado endereço
                Append_TxtDir("", 5);
                Append_TxtDir("", 15);
                Append_TxtDir("", 15);
                Append_TxtDir("", 20);
                Append_TxtDir("", 5);
                Append_TxtDir("", 3);
                Append_TxtDir("", 2);
                // Type "05" writes ident_transferencia in two characters plus 97 blanks. Every
                // other type writes chave_efetiva padded and cut to exactly 99 characters, so
                // types without a key get 99 spaces.
                if (tipo_chave == "05")
                {
                    Append_TxtDir(RowTransacao["ident_transferencia"].ToString(), 2);
                    Append_TxtDir("", 97);
                }
                else
                {
                    _Arquivo.AppendFormat("{0}", chave_efetiva.PadRight(99, ' ').Substring(0, 99));
                }
                Append_NumEsq("0", 6);
                Append_NumEsq("0", 8);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the segment J detail for types 8 and Q, with widths adding up to 240. It carries
        /// the barcode, the cleaned favored name and the due date. valor_pagto is written twice,
        /// once after the due date and once after the payment date, with zero fields in between.
        /// </summary>
        private void Tipo_pagto_8_Q_Segmento_J(DataRow RowTransacao)
        {
            try
            {
                _Arquivo.Append("237");
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("J");
                _Arquivo.Append("0");
                Append_NumEsq(RowTransacao["instrucao_movimento"].ToString(), 2);
                Append_TxtDir(RowTransacao["codigo_barras"].ToString(), 44);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                Append_NumEsq(RowTransacao["vencto_lancto"].ToString(), 8);
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                Append_NumEsq("0", 15);
                Append_NumEsq("0", 15);
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                Append_NumEsq("0", 15);
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                Append_TxtDir(" ", 20);
                // moeda has a two-character field here, where segment A gives it three.
                Append_TxtDir(RowTransacao["moeda"].ToString(), 2);
                Append_TxtDir(" ", 16);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the J-52 complement: the payer's identity and name, the beneficiary's identity
        /// and name, then a 109-character tail that depends on the type. The widths add up to
        /// 131+109 = 240.
        /// </summary>
        private void Tipo_pagto_8_Q_Segmento_J_52(DataRow RowTransacao)
        {
            try
            {
                string nome_beneficiario = string.Empty;
                string tipo_beneficiario = string.Empty;
                string insc_beneficiario = string.Empty;

                // For type 8, the info_beneficiario flag picks either the beneficiario columns or
                // the fornecedor columns. Every other type, such as Q, always uses the
                // beneficiario columns. Convert.ToBoolean throws on DBNull, and the catch rewraps
                // that.
                if (RowTransacao["tipo_pagto_sigadm"].ToString() == "8")
                {
                    // Se escolher o beneficiário, o mesmo será pago (CNPJ), caso contrário,
                    // inclui pega as informações do fornecedor para realizar o pagamento
                    if (Convert.ToBoolean(RowTransacao["info_beneficiario"]))
                    {
                        nome_beneficiario = RowTransacao["nome_beneficiario"].ToString();
                        tipo_beneficiario = RowTransacao["tipo_beneficiario"].ToString();
                        insc_beneficiario = RowTransacao["insc_beneficiario"].ToString();
                    }
                    else
                    {
                        nome_beneficiario = RowTransacao["nome_fornecedor"].ToString();
                        tipo_beneficiario = RowTransacao["tipo_fornecedor"].ToString();
                        insc_beneficiario = RowTransacao["inscricao_fornecedor"].ToString();
                    }
                } 
                else
                {
                    nome_beneficiario = RowTransacao["nome_beneficiario"].ToString();
                    tipo_beneficiario = RowTransacao["tipo_beneficiario"].ToString();
                    insc_beneficiario = RowTransacao["insc_beneficiario"].ToString();
                }
                

                _Arquivo.Append("237");
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("J");
                Append_TxtDir(" ", 1);
                Append_NumEsq("01", 2);
                // Montar reaches this method only when codigo_registro is "52", so that is the
                // value written here from that path.
                Append_NumEsq(RowTransacao["codigo_registro"].ToString(), 2);
                Append_NumEsq(RowTransacao["tipo_sacado"].ToString(), 1);
                Append_NumEsq(RowTransacao["inscricao_sacado"].ToString(), 15);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_sacado"].ToString()), 40);
                Append_NumEsq(tipo_beneficiario, 1);
                Append_NumEsq(insc_beneficiario, 15);
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(nome_beneficiario), 40);

                //Circular 3.972/17: Substituição Encapsulado Código do Tipo do Agente e bloco de 134 Brancos por Reservado Banco e
                //Bloco PIX para Caso de Pagamento PIX
                if (RowTransacao["tipo_pagto_sigadm"].ToString() == "8")
                {
                    // Type 8 fills the tail with 1+15 zero digits and 40+53 blanks. Other types
                    // write chave_pagamento_pix cut to 79 characters and identificacao_qrcode cut
                    // to 30. Both branches total 109 characters.
                    Append_NumEsq("0", 1);
                    Append_NumEsq("0", 15);
                    Append_TxtDir(" ", 40);
                    Append_TxtDir(" ", 53);
                } else
                {
                    _Arquivo.AppendFormat("{0}", RowTransacao["chave_pagamento_pix"].ToString().PadRight(79, ' ').Substring(0, 79));
                    _Arquivo.AppendFormat("{0}", RowTransacao["identificacao_qrcode"].ToString().PadRight(30, ' ').Substring(0, 30));
                }

                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }
    }
}
