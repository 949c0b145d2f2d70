/*
 * Builds a fixed-width direct-debit remittance for one account in a StringBuilder.
 * Montar_Arquivo_Debito_CC240 writes one file header. For each layout-1 row of the second table it
 * writes a batch header, the matching detail lines and a batch trailer. It closes with a file
 * trailer. The writers share class fields: _Arquivo receives every line, _ContadorLotes numbers
 * the batches, _ContadorLinhasLotes and _ValorDebito accumulate within a batch until its trailer
 * writes and clears them, and _TotalRegistros counts lines for the file trailer. The counts on the
 * trailer lines are correct only when the writers run in this order.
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
        /// Returns the builder held in _Arquivo. A later call replaces the field with a new builder
        /// but leaves a builder already returned as it is. If conta is not among the filtered rows
        /// of the first table, the result holds no lines.
        /// </summary>
        public StringBuilder Montar_Arquivo_Debito_CC240(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito, DataRow conta)
        {
            try
            {
                // The file, the working copy of the tables, the batch counter and _TotalRegistros
                // are reset here. _ContadorLinhasLotes is not, but each batch trailer clears it.
                _Arquivo = new StringBuilder(String.Empty);
                // _oDs is a merged copy that the detail writer reads. The loops below read the
                // caller's oDs directly.
                _oDs = new DataSet();
                _oDs.Merge(oDs);

                _ContadorLotes = 0;
                _TotalRegistros = 0;

                // The filter compares layout_cnab as text with the string '1'. Only the given
                // account row is written, so each account gets its own file.
                foreach (DataRow rowHeaderArquivo in oDs.Tables[0].Select("layout_cnab = '" + 1.ToString() + "'"))
                {
                    // ReferenceEquals compares object identity. conta must be the very DataRow
                    // taken from oDs.Tables[0], not a copy or the row of _oDs with the same
                    // values, or nothing is written.
                    if (!ReferenceEquals(rowHeaderArquivo, conta))
                        continue;

                    // The file header must come first, since it starts the _TotalRegistros count
                    // that the file trailer prints.
                    Header_Arquivo_Debito_CC(rowHeaderArquivo);

                    foreach (DataRow rowHeaderLote in oDs.Tables[1].Select("layout_cnab = '" + 1.ToString() + "'"))
                    {
                        Header_Lote_Debito_CC(rowHeaderLote);

                        // Header_Lote_Debito_CC has just incremented _ContadorLotes, so the detail
                        // lines and the trailer carry the number of the batch header written just
                        // before them. For example, the second batch writes "0002".
                        Registro_Detalhe_CC_Seg_A(rowHeaderArquivo, _ContadorLotes);
                        Trailer_Lote_Debito_CC(_ContadorLotes);
                    }
                    Trailer_Arquivo_Debito_CC();
                }

                return _Arquivo;

            }
            catch (Exception erro)
            {
                // Callers receive a plain Exception holding only the original message, so they
                // cannot catch by the original exception type.
                throw new Exception(erro.Message);
            }
        }

        public void Header_Arquivo_Debito_CC(DataRow RowHeader)
        {
            try
            {
                _TotalRegistros = _TotalRegistros + 1;
                string brancos;

                // Convert.ToInt32 throws on a DBNull or non-numeric layout_cnab, and the catch
                // below rethrows that as a plain Exception.
                if (Convert.ToInt32(RowHeader["layout_cnab"]) == 1)
                {
                    brancos = "";
                    // Each field is fitted to its width. PadRight or PadLeft fills a short value,
                    // and Substring(0, n) keeps the leftmost n characters of a long one. A DBNull
                    // field turns into an empty string and so becomes all fill. Example: cod_banco
                    // "34" gives "340".
                    _Arquivo.AppendFormat("{0}", RowHeader["cod_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", RowHeader["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                    _Arquivo.AppendFormat("{0}", RowHeader["tipo_inscr_empr"].ToString().PadRight(1, '0').Substring(0, 1));
                    // Zero-filling on the left right-aligns the number: "123" becomes
                    // "00000000000123", and a 15-digit value keeps only its first 14 digits.
                    _Arquivo.AppendFormat("{0}", RowHeader["nro_inscr_empr"].ToString().PadLeft(14, '0').Substring(0, 14));
                    // Right-aligned with spaces rather than zeros, so a short value keeps leading
                    // blanks.
                    _Arquivo.AppendFormat("{0}", RowHeader["conv_deb_aut"].ToString().PadLeft(13, ' ').Substring(0, 13));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(7, ' ').Substring(0, 7));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowHeader["cod_agencia"].ToString().PadLeft(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowHeader["cc_cad"].ToString().PadLeft(12, '0').Substring(0, 12));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowHeader["dac_cc"].ToString().PadRight(1, '0').Substring(0, 1));
                    // The trimmed name has special characters removed by the utility. It is then
                    // space-filled on the right or cut to 30 characters.
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));

                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_banco"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' ').Substring(0, 10));
                    // An empty value becomes a single space.
                    _Arquivo.AppendFormat("{0}", RowHeader["arquivo_codigo"].ToString().PadLeft(1, ' ').Substring(0, 1)); 
                    // The date is copied as text, so the row must already hold it as eight
                    // characters. The time is zero-filled on the right: "0930" gives "093000".
                    _Arquivo.AppendFormat("{0}", RowHeader["data_geracao"].ToString().PadRight(8, ' ').Substring(0, 8));
                    _Arquivo.AppendFormat("{0}", RowHeader["hora_geracao"].ToString().PadRight(6, '0').Substring(0, 6));
                    _Arquivo.AppendFormat("{0}", RowHeader["remessa"].ToString().PadLeft(6, '0').Substring(0, 6));

                    // A fixed literal, not read from the row.
                    _Arquivo.AppendFormat("{0}", "040");
                    _Arquivo.AppendFormat("{0}", RowHeader["unidade_densidade"].ToString().PadLeft(5, '0').Substring(0, 5));

                    // Trailing blanks complete the line after the last data field.
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(69, ' ').Substring(0, 69));
                    _Arquivo.AppendLine();
                }

            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        public void Header_Lote_Debito_CC(DataRow RowLote)
        {
            try
            {
                // The batch counter is incremented before it is written, so the first batch header
                // carries "0001".
                _ContadorLotes++;
                _ContadorLinhasLotes = _ContadorLinhasLotes + 1;
                _TotalRegistros = _TotalRegistros + 1;

                if (Convert.ToInt32(RowLote["layout_cnab"]) == 1)
                {

                    // Type and street are joined by one space and later cut to 30 characters. If
                    // both are empty, the value is a single space that then gets padded.
                    string logradouro = RowLote["logradouro_empresa"].ToString() + " " + RowLote["endereco_empresa"].ToString();
                    string brancos = "";

                    _Arquivo.AppendFormat("{0}", RowLote["cod_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                    // There is no Substring here, so the four-character width holds only while the
                    // count stays at or below 9999.
                    _Arquivo.AppendFormat("{0}", _ContadorLotes.ToString().PadLeft(4, '0'));
                    _Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", "D");
                    _Arquivo.AppendFormat("{0}", "05");
                    _Arquivo.AppendFormat("{0}", "50");
                    _Arquivo.AppendFormat("{0}", "030");
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["tipo_inscr_empr"].ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["nro_inscr_empr"].ToString().PadLeft(14, '0').Substring(0, 14));
                    _Arquivo.AppendFormat("{0}", RowLote["conv_deb_aut"].ToString().PadLeft(13, ' ').Substring(0, 13));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(7, ' ').Substring(0, 7));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["cod_agencia"].ToString().PadLeft(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadLeft(12, '0').Substring(0, 12));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["dac_cc"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowLote["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                    // brancos is empty, so PadRight alone yields exactly 40 spaces.
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(40, ' '));
                    _Arquivo.AppendFormat("{0}", logradouro.ToString().PadRight(30, ' ').Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", RowLote["numero_empresa"].ToString().PadLeft(5, '0').Substring(0, 5));
                    _Arquivo.AppendFormat("{0}", RowLote["complemento_empresa"].ToString().PadRight(15, ' ').Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", RowLote["cidade_empresa"].ToString().PadRight(20, ' ').Substring(0, 20));
                    _Arquivo.AppendFormat("{0}", RowLote["cep_empresa"].ToString().PadLeft(8, '0').Substring(0, 8));
                    _Arquivo.AppendFormat("{0}", RowLote["estado_empresa"].ToString().PadRight(2, ' ').Substring(0, 2));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(8, ' '));
                    _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' '));
                    _Arquivo.AppendLine();
                }

            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        public void Registro_Detalhe_CC_Seg_A(DataRow RowHeader, int NroLote)
        {
            try
            {
                // Cleared for each batch, so the detail sequence of every batch starts again at
                // 00001.
                _ContadorDetalhesLotes = 0;
                // Reads the merged copy. A row is taken when its id equals the codigo of the
                // file-level row passed in and its layout_cnab is 1. The batch row plays no part
                // in the match, so every batch written under the same file row receives the same
                // detail lines.
                foreach (DataRow RowDetalheCC in _oDs.Tables[2].Rows)
                {
                    if (Convert.ToInt32(RowDetalheCC["id"]) == Convert.ToInt32(RowHeader["codigo"]) &&
                        Convert.ToInt32(RowDetalheCC["layout_cnab"]) == 1)
                    {
                        _ContadorLinhasLotes = _ContadorLinhasLotes + 1;
                        _ContadorDetalhesLotes++;
                        _TotalRegistros = _TotalRegistros + 1;
                        // The same 15-character amount text written to the line below is parsed
                        // and summed. The batch total is therefore built from exactly the digits
                        // that appear in the detail lines. Non-numeric text makes
                        // Convert.ToDecimal throw.
                        _ValorDebito = _ValorDebito + Convert.ToDecimal(Utility.SoNumeros((RowDetalheCC["valor_recibo"].ToString()), 15).Substring(0, 15));

                        string brancos = "";

                        // The bank code here is the literal 341, not cod_banco from a row.
                        _Arquivo.AppendFormat("{0}", "341");
                        _Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4, '0'));
                        _Arquivo.AppendFormat("{0}", "3");
                        // The sequence within the batch, e.g. the third matching detail writes
                        // "00003".
                        _Arquivo.AppendFormat("{0}", _ContadorDetalhesLotes.ToString().PadLeft(5, '0'));
                        _Arquivo.AppendFormat("{0}", "A");
                        _Arquivo.AppendFormat("{0}", "000");
                        _Arquivo.AppendFormat("{0}", "000");
                        _Arquivo.AppendFormat("{0}", "341");
                        _Arquivo.AppendFormat("{0}", "0");
                        _Arquivo.AppendFormat("{0}", RowDetalheCC["db_agencia"].ToString().PadLeft(4, '0').Substring(0, 4));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                        _Arquivo.AppendFormat("{0}", RowDetalheCC["db_conta"].ToString().PadLeft(12, '0').Substring(0, 12));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                        _Arquivo.AppendFormat("{0}", RowDetalheCC["db_dig_conta"].ToString().PadRight(1, '0').Substring(0, 1));
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalheCC["nome"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                        _Arquivo.AppendFormat("{0}", RowDetalheCC["recibo"].ToString().PadRight(15, ' ').Substring(0, 15));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(5, ' ').Substring(0, 5));
                        // The due date goes through the same digit filter as the amount and is cut
                        // to eight characters.
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros((RowDetalheCC["vencto"].ToString()), 8).Substring(0, 8));
                        _Arquivo.AppendFormat("{0}", RowDetalheCC["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(15, '0'));
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros((RowDetalheCC["valor_recibo"].ToString()), 15).Substring(0, 15));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(20, ' ').Substring(0, 20));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(8, ' ').Substring(0, 8));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(15, ' ').Substring(0, 15));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(2, '0').Substring(0, 2));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(17, '0').Substring(0, 17));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(16, ' ').Substring(0, 16));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(4, ' ').Substring(0, 4));
                        _Arquivo.AppendFormat("{0}", RowDetalheCC["cnpj_cpf"].ToString().PadLeft(14, '0').Substring(0, 14));
                        _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' ').Substring(0, 10));

                        _Arquivo.AppendLine();

                    }
                }

            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        public void Trailer_Lote_Debito_CC(int NroLote)
        {
            try
            {
                // The trailer counts itself in both counters before writing. A batch with a
                // header, three details and this trailer therefore prints "000005", provided the
                // line counter was zero when the header started.
                _TotalRegistros = _TotalRegistros + 1;
                _ContadorLinhasLotes = _ContadorLinhasLotes + 1;
                string brancos = "";
                _Arquivo.AppendFormat("{0}", "341");
                _Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", "5");
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", _ContadorLinhasLotes.ToString().PadLeft(6, '0'));
                // Separators are stripped from the decimal text before padding. Details of
                // 000000000012345 and 000000000000100 sum to 12445, written as
                // "000000000000012445".
                _Arquivo.AppendFormat("{0}", _ValorDebito.ToString().Replace(".", "").Replace(",", "").PadLeft(18, '0'));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(18, '0').Substring(0, 18));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(181, ' ').Substring(0, 181));

                _Arquivo.AppendLine();

                // Clearing both fields here gives the next batch a fresh line count and amount
                // total.
                _ContadorLinhasLotes = 0;
                _ValorDebito = 0;

            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        public void Trailer_Arquivo_Debito_CC()
        {
            try
            {
                // Counts the file trailer itself. One batch with three details totals 1 file
                // header + 1 batch header + 3 details + 1 batch trailer + 1 file trailer = 7,
                // written as "000007".
                _TotalRegistros = _TotalRegistros + 1;
                string brancos = "";
                _Arquivo.AppendFormat("{0}", "341");
                _Arquivo.AppendFormat("{0}", "9999");
                _Arquivo.AppendFormat("{0}", "9");
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                // The number of batch headers written in this file.
                _Arquivo.AppendFormat("{0}", _ContadorLotes.ToString().PadLeft(6, '0'));
                _Arquivo.AppendFormat("{0}", _TotalRegistros.ToString().PadLeft(6, '0'));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(211, ' ').Substring(0, 211));
                _Arquivo.AppendLine();

            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }
    }
}
