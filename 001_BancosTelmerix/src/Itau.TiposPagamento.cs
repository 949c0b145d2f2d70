/*
 * Turns payment rows into fixed-width text lines of a bank remittance file, with one method per
 * record layout: a batch trailer, transfer details (a segment-A style line and a PIX segment B),
 * barcode payments (segment J and its J-52 complement) and tax payments. Each method reads columns
 * from one DataRow, appends its fields in order to the shared _Arquivo buffer and ends the line
 * with AppendLine. Nothing is returned, so the caller picks the writer for each row and fixes the
 * order of the lines. Every field is padded and cut to its width, and the widths in each method
 * add up to 240 characters. Errors inside a try are rethrown as a plain Exception that keeps only
 * the message.
 */
using System;
using System.Data;
using Util = BancosTelmerix.Utility;

namespace BancosTelmerix
{
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {        
        /// <summary>
        /// Closes a batch with a record count and a total that the caller has already put in the
        /// row; nothing here counts the lines written so far. The widths add up to 240:
        /// 3+4+1+9+6+18+15+174+10.
        /// </summary>
        public void Trailer_Lote_Pagto_E_H_J_K_M_N_O(DataRow RowTrailer_Lote)
        {
            try
            {
                // fill stays empty, so every filler field below is just blanks or zeros padded to
                // its width.
                string fill = "";

                // Numeric fields are padded on the right with '0' and then cut. A short value gets
                // trailing zeros: codigo_lote "12" becomes "1200", and "12345" becomes "1234". The
                // record count is zero-padded on the left.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(9, ' ').Substring(0, 9));
                // The cut keeps the leftmost characters, so a count over six digits loses its last
                // digit: 1234567 is written as 123456.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                // valor_total is zero-padded on the left to 18 but not cut, so "250000" becomes
                // twelve zeros followed by 250000, while a text longer than 18 characters pushes
                // the line past 240.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_total"].ToString().PadLeft(18, '0'));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(174, ' ').Substring(0, 174));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Writes a segment-A style transfer detail line of 240 characters. Only tipo_pagto_sigadm
        /// and tipo_favorecido change the output, by choosing the movement and purpose codes below;
        /// every other field is copied from the row.
        /// </summary>
        public void Tipo_pagto_5_6_P_Seg_A(DataRow RowDetalhe)
        {
            try
            {
                string fill = "";
                string tipo_movimento = "";
                // The purpose code defaults to "000", and only tipo_pagto_sigadm "P" switches it
                // to "009". The comparison is exact and untrimmed, so " P" keeps "000".
                string codigo_finalidade_doc = "000";
                if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "P") 
                {
                    codigo_finalidade_doc = "009";
                }            
           
                // For type "5" the trimmed payee kind picks the movement code: "J" gives "002" and
                // "F" gives "001". Every other case falls through to the row's own tipo_movimento,
                // blank-padded to 3. This includes type 5 with an empty or unknown kind, so "5"
                // becomes "5  ".
                if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "5" && RowDetalhe["tipo_favorecido"].ToString().Trim()== "J")
                {
                    tipo_movimento = "002";
                }
                else if (RowDetalhe["tipo_pagto_sigadm"].ToString() == "5" && RowDetalhe["tipo_favorecido"].ToString().Trim() == "F")
                {
                    tipo_movimento = "001";
                }
                else
                {
                    tipo_movimento = RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3);
                }
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                // numero_registro is padded on the right like the other numeric fields, so record
                // 7 is written as "70000".
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", tipo_movimento);
                _Arquivo.AppendFormat("{0}", codigo_finalidade_doc);
                _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(1, ' ').Substring(0, 1));
                // The 12-character account sits between a blank after the agency and a blank
                // before the one-character check digit. Account text longer than 12 loses its
                // rightmost characters.
                _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadRight(12, '0').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(1, '0').Substring(0, 1));
                // The payee name is trimmed, passed through Util.RetiraCaracteresEspeciais and
                // then fitted to 30 blank-padded characters, so a 35-character result loses its
                // last 5.
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));
                // Eight zeros, the two-character ident_transferencia and five zeros fill the 15
                // positions that Tipo_pagto_7 writes as zeros only.
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowDetalhe["ident_transferencia"].ToString().PadRight(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(15, ' ').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(5, ' ').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(18, ' ').Substring(0, 18));
                // These two fills are not cut, but an empty string padded to n always has exactly
                // n characters, so the width holds.
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(6, '0'));
                // The inscription is zero-padded on the left, like the file and batch headers.
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade"].ToString().PadRight(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade_ted"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(5, ' ').Substring(0, 5));
                // An empty aviso is written as "0" because of the right zero pad.
                _Arquivo.AppendFormat("{0}", RowDetalhe["aviso"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Writes the PIX segment B line. It holds a two-character key type, the payee kind and
        /// inscription, and the key itself in 100 characters. The widths add up to 240:
        /// 3+4+1+5+1+2+1+1+14+30+65+100+3+10.
        /// </summary>
        public void Tipo_pagto_PIX_Seg_B(DataRow RowDetalhe)
        {
            // Para chave PIX do tipo telefone é considerado o DDI, prefixado com +.
            string chave_pix = RowDetalhe["chave_pix"].ToString();
            // The key type is zero-padded before the test, so "1" and "01" both add the "+"
            // prefix. The prefix counts toward the 100-character field, so a 100-character key
            // loses its last character. This step runs before the try, so a missing column here
            // surfaces with its own exception type rather than rewrapped.
            if (RowDetalhe["tipo_chave_pix"].ToString().PadLeft(2, '0') == "01")
            {
                chave_pix = "+" + RowDetalhe["chave_pix"].ToString();
            }
            try
            {
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                // Unlike the other detail writers, the lot and the record number are zero-padded
                // on the left here: record 7 becomes "00007", where Tipo_pagto_7 writes "70000".
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadLeft(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadLeft(5, '0').Substring(0, 5));
                // The segment letter is fixed to "B" and is not read from the row.
                _Arquivo.AppendFormat("{0}", "B");
                // This field is not cut, so a type code longer than 2 characters widens the line.
                // A one-digit code gets a leading zero.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_chave_pix"].ToString().PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", "".PadRight(1, ' '));
                // tipo_favorecido is padded on the left with '1' and not cut, so an empty value
                // becomes "1", while a two-character value widens the line.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadLeft(1, '1'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                // Ninety-five blank positions (30 and 65) separate the inscription from the key.
                _Arquivo.AppendFormat("{0}", "".PadRight(30, ' '));
                _Arquivo.AppendFormat("{0}", "".PadRight(65, ' '));
                _Arquivo.AppendFormat("{0}", chave_pix.PadRight(100, ' ').Substring(0, 100));
                _Arquivo.AppendFormat("{0}", "".PadRight(3, ' '));
                _Arquivo.AppendFormat("{0}", "".PadRight(10, ' '));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                // The new Exception carries no inner exception, so only the message passes on,
                // without the original type or stack trace.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Writes a segment-A style detail with the same 240-character widths as
        /// Tipo_pagto_5_6_P_Seg_A, with four differences. The movement code always comes from the
        /// row. The purpose code is always "000". The 15 positions holding ident_transferencia
        /// there are all zeros here. The aviso position is always "0".
        /// </summary>
        public void Tipo_pagto_7(DataRow RowDetalhe)
        {

            try
            {
                string fill = "";

                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["banco_favorecido"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["agencia"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["conta"].ToString().PadRight(12, '0').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["digito_conta"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0').Substring(0, 15));
                // This amount is padded on the left with zeros, as in the other
                // amounts. "1500" becomes eleven zeros followed by 1500.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(15, ' ').Substring(0, 15));
                // These fills are not cut, but padding an empty string yields exactly the stated
                // width.
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(5, ' '));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(8, '0'));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0'));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(18, ' ').Substring(0, 18));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(6, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade"].ToString().PadRight(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowDetalhe["finalidade_ted"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(5, ' ').Substring(0, 5));
                // The aviso position is a fixed "0" here rather than read from the row.
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Writes a segment-J barcode payment line: a 44-character barcode, the payee name, the due
        /// date, amounts, the payment date and references. The widths add up to 240:
        /// 3+4+1+5+1+3+44+30+8+15+15+15+8+15+15+20+13+15+10.
        /// </summary>
        public void Tipo_pagto_8_Q_Segmento_J(DataRow RowDetalhe)
        {
            try
            {
                string fill = "";

                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(44, ' ').Substring(0, 44));
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(RowDetalhe["nome_favorecido"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                // Dates here are padded on the right with '0', so an empty vencto_lancto becomes
                // "00000000" rather than the eight blanks written by Tipo_pagto_E_H_J_K_M_N_O.
                _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, '0').Substring(0, 8));
                // valor_pagto is written twice, here and again after the payment date. Both copies
                // are zero-padded on the left to 15, and the three 15-digit slots around them are
                // zeros only.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0').Substring(0, 15)); 
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(13, ' ').Substring(0, 13));
                // Only here is nosso_numero trimmed before padding, so leading blanks in the
                // column do not shift the field.
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().Trim().PadRight(15, ' ').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }

        }
        /// <summary>
        /// Writes the J-52 complement line. It holds the sacado columns, a beneficiary block, and
        /// then a 109-character tail chosen by tipo_pagto_sigadm. The fixed part is 131 characters
        /// (3+4+1+5+1+3+2+1+15+40+1+15+40), and either tail brings the line to 240.
        /// </summary>
        public void Tipo_pagto_8_Q_Segmento_J_52(DataRow RowDetalhe)
        {
            try
            {
                string fill = "";
                string nome_beneficiario = string.Empty; ;
                string tipo_beneficiario = string.Empty;
                string insc_beneficiario = string.Empty;                
                
                // info_beneficiario picks the source of the beneficiary block. True reads the
                // *_beneficiario columns, and false reads nome_fornecedor, tipo_fornecedor and
                // inscricao_fornecedor. Convert.ToBoolean accepts a bool or text such as "True",
                // but a DBNull value throws, and the catch rewraps that.
                if (Convert.ToBoolean(RowDetalhe["info_beneficiario"]))
                {
                    nome_beneficiario = RowDetalhe["nome_beneficiario"].ToString();
                    tipo_beneficiario = RowDetalhe["tipo_beneficiario"].ToString();
                    insc_beneficiario = RowDetalhe["insc_beneficiario"].ToString();
                }
                else
                {
                    nome_beneficiario = RowDetalhe["nome_fornecedor"].ToString();
                    tipo_beneficiario = RowDetalhe["tipo_fornecedor"].ToString();
                    insc_beneficiario = RowDetalhe["inscricao_fornecedor"].ToString();
                }

                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadRight(2, '0').Substring(0, 2));
                // tipo_sacado goes through Convert.ToInt32 first, so the decimal 2.0 and the text
                // "2" both become "2". A value of 10 or more is cut to its first digit.
                _Arquivo.AppendFormat("{0}", Convert.ToInt32(RowDetalhe["tipo_sacado"]).ToString().PadRight(1, '0').Substring(0, 1));
                // Both inscriptions in this line are padded on the right with '0', unlike
                // nro_inscricao in the other writers: "12345678901" becomes "123456789010000".
                _Arquivo.AppendFormat("{0}", RowDetalhe["inscricao_sacado"].ToString().PadRight(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(RowDetalhe["nome_sacado"].ToString().Trim()).PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("{0}", tipo_beneficiario.PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", insc_beneficiario.PadRight(15, '0').Substring(0, 15));
                // Unlike nome_sacado above, nome_beneficiario is not trimmed before it is cleaned
                // and fitted to 40 characters.
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(nome_beneficiario).PadRight(40, ' ').Substring(0, 40));

                // An exact "8" gets a filler tail of 1+15+40+53 = 109 characters. Any other type
                // writes chave_pagamento_pix in 77 characters and identificacao_qrcode in 32, also
                // 109, so the line length is the same either way.
                if(RowDetalhe["tipo_pagto_sigadm"].ToString() == "8") 
                {
                    _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", fill.PadRight(15, '0').Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", fill.PadRight(40, ' ').Substring(0, 40));                    
                    _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(53, ' ').Substring(0, 53));
                }
                else
                {
                    _Arquivo.AppendFormat("{0}", RowDetalhe["chave_pagamento_pix"].ToString().PadRight(77, ' ').Substring(0, 77));
                    _Arquivo.AppendFormat("{0}", RowDetalhe["identificacao_qrcode"].ToString().PadRight(32, ' ').Substring(0, 32));

                }

                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }

        }
        /// <summary>
        /// Writes a tax payment detail with a month and year reference, the inscription, four
        /// 14-digit amounts, the payment date, the contribuinte name and seu_numero. The widths add
        /// up to 240: 3+4+1+5+1+3+2+4+2+4+14+14+14+14+14+8+8+50+30+20+15+10.
        /// </summary>
        public void Tipo_pagto_D(DataRow RowDetalhe)
        {
            try
            {
                string fill = "";

                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadRight(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadRight(4, '0').Substring(0, 4));
                // The month is zero-padded on the left, so "3" becomes "03". The year is padded on
                // the right with '0'.
                _Arquivo.AppendFormat("{0}", RowDetalhe["mes"].ToString().PadLeft(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowDetalhe["ano"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                // Each amount is zero-padded on the left to 14 and cut from the right, so "1500"
                // becomes ten zeros followed by 1500, and a 15-digit text loses its last digit.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(50, ' ').Substring(0, 50));
                // The contribuinte name is trimmed and cleaned before it is fitted to 30
                // blank-padded characters.
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, ' ').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Writes a barcode payment detail whose barcode field is 48 characters wide, four more
        /// than in Tipo_pagto_8_Q_Segmento_J. Dates here are blank-padded, so an empty date is
        /// eight spaces. The widths add up to 240.
        /// </summary>
        public void Tipo_pagto_E_H_J_K_M_N_O(DataRow RowDetalhe)
        {
            try
            {
                string fill = "";

                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_barras"].ToString().PadRight(48, ' ').Substring(0, 48));
                // No Trim is applied to nome_fornecedor before cleaning, unlike the name fields of
                // the other writers.
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(RowDetalhe["nome_fornecedor"].ToString()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowDetalhe["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(15, '0').Substring(0, 15));
                // The payment amount is the only value in this line; the 15-digit slots on either
                // side of it are zeros only.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", fill.PadRight(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(9, ' ').Substring(0, 9));    
                _Arquivo.AppendFormat("{0}", fill.PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(21, ' ').Substring(0, 21));
                _Arquivo.AppendFormat("{0}", fill.PadRight(15, ' ').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Writes a tax payment detail that carries data_apuracao instead of a month and year.
        /// After the payee kind and inscription come 17 zeros, four 14-digit amounts, the due and
        /// payment dates, the contribuinte name, seu_numero and nosso_numero. The widths add up to
        /// 240: 3+4+1+5+1+3+2+4+1+14+8+17+14+14+14+14+8+8+30+30+20+15+10.
        /// </summary>
        public void Tipo_pagto_F(DataRow RowDetalhe)
        {
            try
            {
                string fill = "";

                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["numero_registro"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowDetalhe["segmento"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_movimento"].ToString().PadRight(3, ' ').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadRight(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadRight(4, '0').Substring(0, 4));
                // tipo_favorecido is padded on the right with '0' and cut to one character here,
                // so an empty value becomes "0", whereas Tipo_pagto_PIX_Seg_B writes "1" for the
                // same empty column.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                // Dates in this line are padded on the right with '0' and cut to 8, so an empty
                // data_apuracao becomes "00000000".
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_apuracao"].ToString().PadRight(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(17, '0').Substring(0, 17));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowDetalhe["vencto_lancto"].ToString().PadRight(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowDetalhe["data_pagto"].ToString().PadRight(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", Util.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadRight(20, ' ').Substring(0, 20));
                // nosso_numero is blank-padded without Trim, so leading blanks in the column stay
                // in the 15-character field.
                _Arquivo.AppendFormat("{0}", RowDetalhe["nosso_numero"].ToString().PadRight(15, ' ').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", fill.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }      
    }
}
