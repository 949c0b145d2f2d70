/*
 * Builds a fixed-width electronic payment remittance in a StringBuilder from a five-table DataSet.
 * For each row of the first table it writes a file header, then each batch via Registro_Lote, then
 * a file trailer. Registro_Lote writes the batch header, chooses a detail writer for each linked
 * row of the third table by its payment-type code, and writes the matching trailer rows of the
 * fourth table. Unlike the debit builder, this path keeps no counters or sums: batch numbers,
 * record counts and totals are copied from the input rows, so the caller must supply them
 * consistent with the lines written.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace BancosTelmerix
{
    public partial class Itau : IBancos
    {
        /// <summary>
        /// Resets _Arquivo and the merged copy _oDs that Registro_Lote reads. The other shared
        /// fields are neither reset nor used on this path.
        /// </summary>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            try
            {
                _Arquivo = new StringBuilder(String.Empty);
                _oDs = new DataSet();
                _oDs.Merge(oDs);

                // The file trailer always reads the first row of Tables[4]. An empty fifth table
                // throws, and the catch rethrows that as a plain Exception.
                foreach (DataRow rowHeaderArquivo in oDs.Tables[0].Rows)
                {
                    Header_Arquivo(rowHeaderArquivo);

                    // Batches are not filtered by file row, so every row of Tables[1] is written
                    // under each file header row.
                    foreach (DataRow rowHeaderLote in oDs.Tables[1].Rows)
                    {
                        Registro_Lote(rowHeaderLote);
                    }

                    //escreve os trailers dos arquivos.
                    Trailer_Arquivo(oDs.Tables[4].Rows[0]);
                }

                return _Arquivo;
            }
            catch (Exception erro)
            {
                // Callers receive only a plain Exception with the original message, not the
                // original exception type.
                throw new Exception(erro.Message);
            }
        }

        public void Trailer_Arquivo(DataRow RowTriler_Arquivo)
        {
            try
            {
                string brancos;

                brancos = "";
                // Each field is fitted to its width. Padding fills short values, and Substring
                // keeps the leftmost characters of long ones. A DBNull field becomes an empty
                // string.
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                // The batch number uses PadRight with '0', so the input must already hold it at
                // full width with leading zeros. The counts are zero-padded on the left.
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                // The record counts are copied from the row, not counted from the lines written.
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["qtde_total_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                // Trailing blanks complete the line.
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(211, ' ').Substring(0, 211));
                _Arquivo.AppendLine();

            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }

        }

        public void Header_Arquivo(DataRow RowHeader)
        {
            try
            {
                string brancos;

                brancos = "";
                _Arquivo.AppendFormat("{0}", RowHeader["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowHeader["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowHeader["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(6, ' ').Substring(0, 6));
                // layout_arquivo is filled with trailing zeros, so the row must already hold all
                // three characters.
                _Arquivo.AppendFormat("{0}", RowHeader["layout_arquivo"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowHeader["tipo_inscricao"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowHeader["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(20, ' ').Substring(0, 20));
                // Trailing zeros are added, so "123" would become "12300". The caller must supply
                // the agency at full width.
                _Arquivo.AppendFormat("{0}", RowHeader["agencia"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                // The account number is left-aligned with spaces in this header.
                _Arquivo.AppendFormat("{0}", RowHeader["conta_corrente"].ToString().PadRight(12, ' ').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowHeader["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_banco"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));



                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' ').Substring(0, 10));
                // An empty value becomes a single space.
                _Arquivo.AppendFormat("{0}", RowHeader["arquivo_codigo"].ToString().PadLeft(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowHeader["data_geracao"].ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowHeader["hora_geracao"].ToString().PadRight(6, '0').Substring(0, 6));
                // Nine zeros are written regardless of the row.
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, '0').Substring(0, 9));
                // Zero-filled on the right here, whereas the debit file header fills this field on
                // the left.
                _Arquivo.AppendFormat("{0}", RowHeader["unidade_densidade"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(69, ' ').Substring(0, 69));

                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        public void Registro_Lote(DataRow RowLote)
        {
            try
            {
                // The batch header comes first, then the detail lines in Tables[2] row order, then
                // the trailers. Rows link to the batch through id_header_lote against the batch
                // id, and a DBNull in either one makes Convert.ToInt32 throw.
                Header_Lote(RowLote);

                foreach (DataRow rowDetalheLote in _oDs.Tables[2].Rows)
                {
                    if (Convert.ToInt32(rowDetalheLote["id_header_lote"]) == Convert.ToInt32(RowLote["id"]))
                    {
                        // Types 8 and Q are handled by separate ifs outside the chain below.
                        // Neither code appears in any list below, so each detail row reaches at
                        // most one writer. For type 8, segment J-52 is used only when both
                        // supplier fields are non-empty.
                        if (rowDetalheLote["tipo_pagto_sigadm"].ToString() == "8")
                        {
                            if (rowDetalheLote["inscricao_fornecedor"].ToString() != "" && rowDetalheLote["tipo_fornecedor"].ToString() != "")
                            {
                                Tipo_pagto_8_Q_Segmento_J_52(rowDetalheLote);
                            }
                            else
                            {
                                Tipo_pagto_8_Q_Segmento_J(rowDetalheLote);
                            }
                        }
                        // For type Q, segment J-52 is chosen only when codigo_registro is exactly
                        // "52".
                        if (rowDetalheLote["tipo_pagto_sigadm"].ToString() == "Q")
                        {
                            if (rowDetalheLote["codigo_registro"].ToString() != "52")
                            {
                                Tipo_pagto_8_Q_Segmento_J(rowDetalheLote);
                            }
                            else
                            {
                                Tipo_pagto_8_Q_Segmento_J_52(rowDetalheLote);
                            }
                        }

                        // string.Contains tests for a substring of the list text. An empty code, a
                        // comma or a piece such as "5,6" therefore also matches. Types 5, 6 and P
                        // with segments other than A (or B for P) write no detail line, and
                        // neither do codes outside every branch.
                        if ("5,6,P".Contains(rowDetalheLote["tipo_pagto_sigadm"].ToString()) && rowDetalheLote["segmento"].ToString() == "A")
                        {
                            Tipo_pagto_5_6_P_Seg_A(rowDetalheLote);
                        }

                        else if (rowDetalheLote["tipo_pagto_sigadm"].ToString() == "P" && rowDetalheLote["segmento"].ToString() == "B")
                        {
                            Tipo_pagto_PIX_Seg_B(rowDetalheLote);
                        }

                        else if (rowDetalheLote["tipo_pagto_sigadm"].ToString() == "7")
                        {
                            Tipo_pagto_7(rowDetalheLote);
                        }

                        else if ("E,H,J,K,M,N,O".Contains(rowDetalheLote["tipo_pagto_sigadm"].ToString()))
                        {
                            Tipo_pagto_E_H_J_K_M_N_O(rowDetalheLote);
                        }

                        else if (rowDetalheLote["tipo_pagto_sigadm"].ToString() == "F")
                        {
                            Tipo_pagto_F(rowDetalheLote);
                        }

                        else if (rowDetalheLote["tipo_pagto_sigadm"].ToString() == "I")
                        {
                            Tipo_pagto_I(rowDetalheLote);
                        }

                        else if (rowDetalheLote["tipo_pagto_sigadm"].ToString() == "D")
                        {
                            Tipo_pagto_D(rowDetalheLote);
                        }
                    }
                }

                // Every trailer row linked to this batch writes its own line. Codes outside the
                // three lists write nothing.
                foreach (DataRow rowTrailer_Lote in _oDs.Tables[3].Rows)
                {
                    if (Convert.ToInt32(rowTrailer_Lote["id_header_lote"]) == Convert.ToInt32(RowLote["id"]))
                    {
                        // The same substring test applies here, so an empty code selects this
                        // trailer.
                        if ("5,6,7,8,P,Q".Contains(rowTrailer_Lote["tipo_pagto_sigadm"].ToString()))
                        {
                            Trailer_Lote_Pagto_5_6_7_8_P_Q(rowTrailer_Lote);
                        }

                        else if ("D,F,I".Contains(rowTrailer_Lote["tipo_pagto_sigadm"].ToString()))
                        {
                            Trailer_Lote_Pagto_D_F_I(rowTrailer_Lote);
                        }

                        else if ("E,H,J,K,M,N,O".Contains(rowTrailer_Lote["tipo_pagto_sigadm"].ToString()))
                        {
                            Trailer_Lote_Pagto_E_H_J_K_M_N_O(rowTrailer_Lote);
                        }
                    }
                }


            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }


        public void Header_Lote(DataRow RowLote)
        {
            try
            {
                string brancos;

                brancos = "";
                _Arquivo.AppendFormat("{0}", RowLote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                // As in the file trailer, the batch number is zero-filled on the right.
                _Arquivo.AppendFormat("{0}", RowLote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowLote["tipo_operacao"].ToString().PadRight(1, '0').Substring(0, 1));
                // The payment type and method are space-filled to two characters.
                _Arquivo.AppendFormat("{0}", RowLote["tipo_pagamento"].ToString().PadRight(2, ' ').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowLote["forma_pagamento"].ToString().PadRight(2, ' ').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowLote["layout_lote"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowLote["tipo_inscricao"].ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowLote["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(4, ' ').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(16, ' ').Substring(0, 16));
                _Arquivo.AppendFormat("{0}", RowLote["agencia"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                // Here the account number is zero-filled on the right, while Header_Arquivo fills
                // it with spaces.
                _Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadRight(12, '0').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowLote["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowLote["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));

                // From here to the end of the line, every field is fixed blanks or zeros. None is
                // read from the row.
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(30, ' '));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' '));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(30, ' '));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(5, '0'));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(15, ' '));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(20, ' '));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(8, '0'));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(8, ' '));

                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' '));
                _Arquivo.AppendLine();

            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }
        public void Trailer_Lote_Pagto_D_F_I(DataRow RowTrailer_Lote)
        {
            try
            {
                string brancos;

                brancos = "";

                string tmp_valor_outros = string.Empty;
                string tmp_valor_atm = string.Empty;

                // soma starts at zero. A non-empty valor_outros replaces it, and a non-empty
                // valor_atm is added to it.
                decimal? soma = default(decimal);                

                tmp_valor_outros = RowTrailer_Lote["valor_outros"].ToString();
                tmp_valor_atm = RowTrailer_Lote["valor_atm"].ToString();

                // The empty check keeps Convert.ToDecimal away from "", which would throw a
                // FormatException.
                if (tmp_valor_outros != "")
                {
                    soma = Convert.ToDecimal(tmp_valor_outros);
                }

                if (tmp_valor_atm != "")
                {
                    soma = soma + Convert.ToDecimal(tmp_valor_atm);
                }

                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_principal"].ToString().PadLeft(14, '0').Substring(0, 14));

                // For type F, the first amount field is all zeros and the second holds soma.
                // Example: valor_outros "150" and valor_atm "25" give 175, written as
                // "00000000000175". When both are empty, the field is fourteen zeros.
                if (RowTrailer_Lote["tipo_pagto_sigadm"].ToString() == "F")
                {
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(14, '0').Substring(0, 14));
                    _Arquivo.AppendFormat("{0}", soma.ToString().PadLeft(14, '0').Substring(0, 14));
                }
                else
                {
                    _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_outros"].ToString().PadLeft(14, '0').Substring(0, 14));
                    _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_atm"].ToString().PadLeft(14, '0').Substring(0, 14));
                }

                // The total comes from the row and is not recomputed from soma or the other
                // amounts.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_total"].ToString().PadLeft(14, '0').Substring(0, 14));

                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(161, ' ').Substring(0, 161));

                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        public void Trailer_Lote_Pagto_5_6_7_8_P_Q(DataRow RowTrailer_Lote)
        {
            try
            {
                string brancos;
                brancos = "";

                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                // There is no Substring here, so the 18-character width holds only while the value
                // fits in 18 characters.
                _Arquivo.AppendFormat("{0}", RowTrailer_Lote["valor_total"].ToString().PadLeft(18, '0'));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(18, '0').Substring(0, 18));
                // Eighteen zeros followed by 181 spaces complete the line.
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(181, ' ').Substring(0, 181));
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        #region Membros não suportados
        // Layouts this bank has no implementation of here: every such member of the interface
        // throws NotSupportedException (the library's convention, see Somapay).
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();
        #endregion
    }
}
