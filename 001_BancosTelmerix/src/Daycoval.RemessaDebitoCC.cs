/*
 * Builds fixed-width bank remittance text from DataSets: debit files for bank code 707 in a
 * 150-column layout (A header, E details, Z trailer) or a 240-column layout (file header, batch
 * header, A-segment details, batch trailer, file trailer), plus an electronic-payment file.
 * Montar_Arquivo_DebitoCC picks the layout for each account row from layout_cnab and joins the
 * results. Every writer appends to the shared _Arquivo builder, which the build methods replace
 * with a new one. The 240-column writers share the counters _ContadorLotes, _ContadorLinhasLotes,
 * _ContadorDetalhesLotes, _TotalRegistros and _ValorDebito, and read details from _oDs, so the
 * header, detail and trailer call order decides the totals written.
 */
namespace BancosTelmerix
{
    using System;
    using System.Data;
    using System.Text;

    public partial class Daycoval : BancosTelmerix.IBancos
    {
        /// <summary>
        /// Matches account rows of Tables[0] whose cod_banco is 707 and whose conv_deb_aut equals
        /// convenio. A null convenio is matched as empty, and single quotes are doubled so the
        /// value stays inside the filter's string literal. Rows with layout_cnab "1" go to the
        /// 240-column builder and any other value goes to the 150-column one.
        /// </summary>
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
        {
            try
            {
                StringBuilder sbRemessa = new StringBuilder(String.Empty);

                foreach (DataRow Row in oDs.Tables[0].Select("cod_banco = 707  and conv_deb_aut = '" + (convenio ?? string.Empty).Replace("'", "''") + "'"))
                {
                    // Each matching row's file is appended in turn, so the text returned holds
                    // the files of all matching rows. With no match, it is empty.

                    if (Row["layout_cnab"].ToString() == "1")
                    {
                        // AppendFormat with {0} takes the returned builder's text, so this file's
                        // content is copied into sbRemessa before the next builder call replaces
                        // _Arquivo.
                        sbRemessa.AppendFormat("{0}", Montar_Arquivo_Debito_CC240(oDs, dataremessa, convenio, tipo_debito, Row));

                        continue;
                    }
                    
                    // Any layout_cnab text other than "1", including an empty or DBNull value,
                    // lands here.
                    sbRemessa.AppendFormat("{0}", Montar_Arquivo_DebitoCC150(oDs, dataremessa, convenio, tipo_debito, Row));
                }

                // Each builder left _Arquivo holding only its own file, so it is pointed at the
                // joined text, which is also the return value.
                _Arquivo = sbRemessa;
                return _Arquivo;
            }
            catch (Exception er)
            {
                // Only the message is kept, so callers get a plain Exception without the inner
                // exception or its stack trace.
                throw new Exception(er.Message);
            }
        }

        /// <summary>
        /// Writes one 150-column file for the account row conta: an A header from conta, one E line
        /// for each row of Tables[2] whose id equals conta["codigo"], and a Z trailer. Each field
        /// is padded and then cut with Substring, so short text is filled with spaces or zeros and
        /// long text loses its right end. The convenio parameter is not read.
        /// </summary>
        public StringBuilder Montar_Arquivo_DebitoCC150(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito, DataRow conta)
        {
            //Inicia o Arquivo
            _Arquivo = new StringBuilder(string.Empty);

            // Both feed the Z trailer: the number of E lines and the sum of their valor_recibo.
            long QtdRegistros = 0;
            decimal ValorTotal = 0;
            decimal ValorTotRecibo;

            // Empty on purpose: padding it gives runs of spaces or zeros of the needed width.
            var zeros = "";
            string Compromisso;
            string Conta;
            string BoletoItau;
            string AgenciaDebito;

            try
            {
                //Header de Arquivo
                _Arquivo.AppendFormat("{0}", "A");
                _Arquivo.AppendFormat("{0}", '1');
                // Pads to 14 and keeps the first 13, so the agreement is left-aligned in 13
                // columns, e.g. "12345" followed by eight spaces.
                _Arquivo.AppendFormat("{0}", conta["conv_deb_aut"].ToString().PadRight(14, ' ').Substring(0, 13));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(7, ' '));
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros_Letras(conta["nome_empresa"].ToString()).PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", "707");
                _Arquivo.AppendFormat("{0}", "BANCO ITAU".PadRight(10, ' '));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(10, ' '));
                _Arquivo.AppendFormat("{0}", dataremessa.ToString("yyyyMMdd").PadRight(8, ' '));
                // Example: remessa 42 gives "000042". A value longer than six digits keeps its
                // first six.
                _Arquivo.AppendFormat("{0}", conta["remessa"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", "04");
                _Arquivo.AppendFormat("{0}", "DEBITO AUTOMATICO");
                // The filler brings the header to 150 columns: 1+1+13+7+20+3+10+10+8+6+2+17 = 98,
                // plus 52.
                _Arquivo.AppendFormat("{0}", zeros.PadRight(52, ' '));
                _Arquivo.AppendLine();


                // With no matching detail rows the file has only the header and a trailer counting
                // 2 lines with a zero total.
                foreach (DataRow row in oDs.Tables[2].Select("id = " + conta["codigo"].ToString()))
                {
                    ValorTotRecibo = Convert.ToDecimal(row["valor_recibo"]);
                    // Example: condominio "12", bloco "A" and unidade "101" give "0012A   101   "
                    // (14 characters), which is later padded to 25.
                    Compromisso = row["condominio"].ToString().PadLeft(4, '0') + row["bloco"].ToString().PadRight(4, ' ') + row["unidade"].ToString().PadRight(6, ' ');

                    // Right-aligns recibo in 8 columns, e.g. "1234" becomes "    1234". Longer
                    // receipts keep their first 8 characters.
                    BoletoItau = row["recibo"].ToString().PadLeft(8, ' ').Substring(0, 8);
                    // Without a check digit, db_conta "1234" becomes "001234" and Substring(1,5)
                    // gives "01234". With one, db_conta "12345" and digit "6" give "00012345",
                    // then "12345" + "6" = "123456". Only the first character of a check digit is
                    // used.
                    Conta = row["db_dig_conta"].ToString() == "" ? row["db_conta"].ToString().PadLeft(6, '0').Substring(1, 5) : row["db_conta"].ToString().PadLeft(8, '0').Substring(3, 5) + row["db_dig_conta"].ToString().Substring(0, 1);
                    // Example: "123" becomes "000123", giving "0123". For agencies of up to six
                    // digits the last four are kept, so "12345" gives "2345".
                    AgenciaDebito = row["db_agencia"].ToString().PadLeft(6, '0').Substring(2, 4);
                    _Arquivo.AppendFormat("{0}", "E");
                    _Arquivo.AppendFormat("{0}", Compromisso.PadRight(25, ' ').Substring(0, 25));
                    _Arquivo.AppendFormat("{0}", AgenciaDebito);
                    _Arquivo.AppendFormat("{0}", zeros.PadRight(8, ' '));
                    // Widens the five-character form to 6, e.g. "01234" becomes "001234".
                    _Arquivo.AppendFormat("{0}", Conta.ToString().PadLeft(6, '0').Substring(0, 6));
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(row["vencto"]).ToString("yyyyMMdd").PadRight(8, ' '));
                    // Relies on Utility.SoNumeros returning at least 15 characters. A shorter
                    // result makes Substring throw, and the catch below rewraps the error.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ValorTotRecibo.ToString(), 15).Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", "03");
                    // The 8-character receipt sits at the left of a 21-column field, followed by
                    // 13 spaces.
                    _Arquivo.AppendFormat("{0}", BoletoItau.PadRight(21, ' ').Substring(0, 21));
                    _Arquivo.AppendFormat("{0}", row["conta_bancaria"].ToString().PadLeft(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", zeros.PadLeft(15, '0').Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", zeros.PadRight(16, ' ').Substring(0, 16));
                    _Arquivo.AppendFormat("{0}", zeros.PadRight(10, ' ').Substring(0, 10));
                    // The document number is zero-padded to 14 before Utility.SoNumeros and cut to
                    // 14 afterwards.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(row["cnpj_cpf"].ToString().PadLeft(14, '0'), 14).Substring(0, 14));
                    // tipo_debito is written unpadded. The columns before it total
                    // 1+25+4+8+6+8+15+2+21+4+15+16+10+14 = 149, so the line is 150 wide only when
                    // it has one digit.
                    _Arquivo.AppendFormat("{0}", tipo_debito);
                    _Arquivo.AppendLine();

                    QtdRegistros++;
                    ValorTotal += Convert.ToDecimal(row["valor_recibo"]);
                }


                //Trailer Do Arquivo - Segmento Z
                _Arquivo.AppendFormat("{0}", "Z");
                // The count includes the A header and the Z trailer, so 3 details give "000005".
                _Arquivo.AppendFormat("{0}", (QtdRegistros + 2).ToString().PadLeft(6, '0').Substring(0, 6));
                // The sum is written through Utility.SoNumeros with the same 17-character
                // requirement. The trailer is 1+6+17+126 = 150 columns.
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(ValorTotal.ToString(), 17).Substring(0, 17));
                _Arquivo.AppendFormat("{0}", zeros.PadRight(126, ' '));
                _Arquivo.AppendLine();

                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Builds the 240-column debit file. For the given account row, when it is a layout-1 row of
        /// Tables[0], it writes a file header, then a batch header, details and batch trailer for each layout-1 row of
        /// Tables[1], then a file trailer.
        /// </summary>
        public StringBuilder Montar_Arquivo_Debito_CC240(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito, DataRow conta)
        {
            try
            {
                // The builder is replaced, so text from an earlier build is not in the returned
                // file.
                _Arquivo = new StringBuilder(string.Empty);

                // _oDs has to be filled before Registro_Detalhe_CC_Seg_A runs, because it reads
                // details from _oDs.Tables[2] rather than from the oDs parameter.
                _oDs = new DataSet();
                _oDs.Merge(oDs);

                // The batch number restarts at 1 in each file. _TotalRegistros and
                // _ContadorLinhasLotes are also reset for each file.
                _ContadorLotes = 0;

                int layout = 1;

                
                foreach (DataRow Row in oDs.Tables[0].Select("layout_cnab = '" + layout + "'"))
                {
                    // Only the same DataRow object as conta passes. A row with equal values from
                    // another table or copy does not, and then the method returns an empty
                    // builder.
                    if (!ReferenceEquals(Row, conta))
                        continue;

                    _ContadorLotes = 0;
                    _TotalRegistros = 0;
                    // _ValorDebito is not zeroed here. It starts from whatever
                    // Trailer_Lote_Debito_CC last left, which is zero once a batch has been
                    // closed.
                    _ContadorLinhasLotes = 0;

                    Header_Arquivo_Debito_CC(Row);


                    // Each layout-1 row of Tables[1] opens a batch. The details depend on Row and
                    // not on RowLote, so each batch repeats the same detail lines for the account.
                    foreach (DataRow RowLote in oDs.Tables[1].Select("layout_cnab = '" + 1 + "'"))
                    {
                        Header_Lote_Debito_CC(RowLote);

                        // Header_Lote_Debito_CC has just incremented _ContadorLotes, so the
                        // details and the trailer carry the current batch number, e.g. 1 for the
                        // first batch.
                        Registro_Detalhe_CC_Seg_A(Row, _ContadorLotes);

                        Trailer_Lote_Debito_CC(_ContadorLotes);
                    }

                    // Runs after every batch because it writes the final _ContadorLotes and
                    // _TotalRegistros.
                    Trailer_Arquivo_Debito_CC();
                }

                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region DebitoCC
        /// <summary>
        /// Writes the 240-column file header from an account row. _TotalRegistros is counted before
        /// the layout check, so a row that is not layout 1 adds to the total without writing a
        /// line. The widths are 3+4+1+9+1+14+13+7+1+4+1+12+1+1+30+30+10+1+8+6+6+3+5+69 = 240.
        /// </summary>
        public void Header_Arquivo_Debito_CC(DataRow RowHeader)
        {
            try
            {
                _TotalRegistros += 1;

                if (Convert.ToInt32(RowHeader["layout_cnab"]) == 1)
                {
                    var zeros = "";
                    // PadRight fills on the right, so a code "7" would give "700".
                    _Arquivo.AppendFormat("{0}", RowHeader["cod_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", RowHeader["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(9, ' ').Substring(0, 9));
                    _Arquivo.AppendFormat("{0}", RowHeader["tipo_inscr_empr"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowHeader["nro_inscr_empr"].ToString().PadLeft(14, '0').Substring(0, 14));
                    // Unlike the 150-column header, the agreement is right-aligned here, e.g.
                    // "12345" gets eight leading spaces.
                    _Arquivo.AppendFormat("{0}", RowHeader["conv_deb_aut"].ToString().PadLeft(13, ' ').Substring(0, 13));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(7, ' ').Substring(0, 7));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowHeader["cod_agencia"].ToString().PadLeft(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowHeader["cc_cad"].ToString().PadLeft(12, '0').Substring(0, 12));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowHeader["dac_cc"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_banco"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(10, ' ').Substring(0, 10));
                    _Arquivo.AppendFormat("{0}", RowHeader["arquivo_codigo"].ToString().PadLeft(1, ' ').Substring(0, 1));
                    // The column's text is cut to its first 8 characters, so the dataset must
                    // supply the date already formatted.
                    _Arquivo.AppendFormat("{0}", RowHeader["data_geracao"].ToString().PadRight(8, ' ').Substring(0, 8));
                    _Arquivo.AppendFormat("{0}", RowHeader["hora_geracao"].ToString().PadRight(6, '0').Substring(0, 6));
                    _Arquivo.AppendFormat("{0}", RowHeader["remessa"].ToString().PadLeft(6, '0').Substring(0, 6));
                    _Arquivo.AppendFormat("{0}", "040");
                    _Arquivo.AppendFormat("{0}", RowHeader["unidade_densidade"].ToString().PadLeft(5, '0').Substring(0, 5));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(69, ' ').Substring(0, 69));
                    _Arquivo.AppendLine();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Opens a batch by incrementing the batch number, the batch line count and the file total,
        /// all before the layout check. The line count starts at 1 here because the previous
        /// trailer or the 240 builder zeroed it. The widths are
        /// 3+4+1+1+2+2+3+1+1+14+13+7+1+4+1+12+1+1+30+40+30+5+15+20+8+2+8+10 = 240.
        /// </summary>
        public void Header_Lote_Debito_CC(DataRow RowLote)
        {
            try
            {
                _ContadorLotes++;
                _ContadorLinhasLotes++;
                _TotalRegistros += 1;

                if (Convert.ToInt32(RowLote["layout_cnab"]) == 1)
                {
                    // Street type and name are joined with a space and cut to 30 columns when
                    // written below.
                    string EnderecoEmpresa = RowLote["logradouro_empresa"].ToString() + " " + RowLote["endereco_empresa"].ToString();

                    var zeros = "";

                    _Arquivo.AppendFormat("{0}", RowLote["cod_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                    // This field is not cut, so a batch number above 9999 would widen the line
                    // past 240.
                    _Arquivo.AppendFormat("{0}", _ContadorLotes.ToString().PadLeft(4, '0'));
                    _Arquivo.AppendFormat("{0}", RowLote["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", "D");
                    _Arquivo.AppendFormat("{0}", "05");
                    _Arquivo.AppendFormat("{0}", "50");
                    _Arquivo.AppendFormat("{0}", "030");
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["tipo_inscr_empr"].ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["nro_inscr_empr"].ToString().PadLeft(14, '0').Substring(0, 14));
                    _Arquivo.AppendFormat("{0}", RowLote["conv_deb_aut"].ToString().PadLeft(13, ' ').Substring(0, 13));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(7, ' ').Substring(0, 7));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["cod_agencia"].ToString().PadLeft(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["conta_corrente"].ToString().PadLeft(12, '0').Substring(0, 12));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", RowLote["dac_cc"].ToString().PadRight(1, '0').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowLote["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(40, ' '));
                    _Arquivo.AppendFormat("{0}", EnderecoEmpresa.ToString().PadRight(30, ' ').Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", RowLote["numero_empresa"].ToString().PadLeft(5, '0').Substring(0, 5));
                    _Arquivo.AppendFormat("{0}", RowLote["complemento_empresa"].ToString().PadRight(15, ' ').Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", RowLote["cidade_empresa"].ToString().PadRight(20, ' ').Substring(0, 20));
                    _Arquivo.AppendFormat("{0}", RowLote["cep_empresa"].ToString().PadLeft(8, '0').Substring(0, 8));
                    _Arquivo.AppendFormat("{0}", RowLote["estado_empresa"].ToString().PadRight(2, ' ').Substring(0, 2));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(8, ' '));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(10, ' '));
                    _Arquivo.AppendLine();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Writes an A-segment line for each row of _oDs.Tables[2] whose id equals
        /// RowHeader["codigo"] and whose layout_cnab is 1, under batch number NroLote. Each line
        /// adds to the batch line count, the file total and _ValorDebito, which
        /// Trailer_Lote_Debito_CC writes and then zeroes. The widths add up to 240.
        /// </summary>
        public void Registro_Detalhe_CC_Seg_A(DataRow RowHeader, int NroLote)
        {
            try
            {
                // The sequence restarts for each call, so the first detail of every batch is
                // "00001".
                _ContadorDetalhesLotes = 0;

                foreach (DataRow row in _oDs.Tables[2].Rows)
                {
                    // Convert.ToInt32 throws on a DBNull or non-numeric id or codigo, and the
                    // catch rewraps the error.
                    if (Convert.ToInt32(row["id"]) != Convert.ToInt32(RowHeader["codigo"]))
                        continue;

                    if (Convert.ToInt32(row["layout_cnab"]) != 1)
                        continue;

                    _ContadorLinhasLotes++;
                    _ContadorDetalhesLotes++;
                    _TotalRegistros += 1;

                    // Adds the same 15-character value this line writes, read back as a decimal,
                    // so the batch total uses the units of the detail fields.
                    _ValorDebito += Convert.ToDecimal(Utility.SoNumeros(row["valor_recibo"].ToString(), 15).Substring(0, 15));

                    var zeros = "";

                    _Arquivo.AppendFormat("{0}", "707");
                    _Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4, '0'));
                    _Arquivo.AppendFormat("{0}", "3");
                    _Arquivo.AppendFormat("{0}", _ContadorDetalhesLotes.ToString().PadLeft(5, '0'));
                    _Arquivo.AppendFormat("{0}", "A");
                    _Arquivo.AppendFormat("{0}", "000");
                    _Arquivo.AppendFormat("{0}", "000");
                    _Arquivo.AppendFormat("{0}", "707");
                    _Arquivo.AppendFormat("{0}", "0");
                    _Arquivo.AppendFormat("{0}", row["db_agencia"].ToString().PadLeft(4, '0').Substring(0, 4));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", row["db_conta"].ToString().PadLeft(12, '0').Substring(0, 12));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                    _Arquivo.AppendFormat("{0}", row["db_dig_conta"].ToString().PadRight(1, '0').Substring(0, 1));

                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(row["nome"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", row["recibo"].ToString().PadRight(15, ' ').Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(5, ' ').Substring(0, 5));
                    // The due date goes through Utility.SoNumeros here, while the 150-column
                    // layout formats it as yyyyMMdd from a DateTime.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(row["vencto"].ToString(), 8).Substring(0, 8));
                    _Arquivo.AppendFormat("{0}", row["moeda"].ToString().PadRight(3, ' ').Substring(0, 3));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(15, '0'));
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(row["valor_recibo"].ToString(), 15).Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(20, ' ').Substring(0, 20));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(8, ' ').Substring(0, 8));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(15, ' ').Substring(0, 15));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(2, '0').Substring(0, 2));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(17, '0').Substring(0, 17));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(16, ' ').Substring(0, 16));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(4, ' ').Substring(0, 4));
                    // The document number is only zero-padded here and does not pass through
                    // Utility.SoNumeros.
                    _Arquivo.AppendFormat("{0}", row["cnpj_cpf"].ToString().PadLeft(14, '0').Substring(0, 14));
                    _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(10, ' ').Substring(0, 10));
                    _Arquivo.AppendLine();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Closes batch NroLote. The line count includes this trailer, so a header, 2 details and
        /// the trailer give "000004". The line count and _ValorDebito are then zeroed for the next
        /// batch, while _TotalRegistros carries on. The widths are 3+4+1+9+6+18+18+181 = 240.
        /// </summary>
        public void Trailer_Lote_Debito_CC(int NroLote)
        {
            try
            {
                _TotalRegistros += 1;
                _ContadorLinhasLotes++;

                var zeros = "";

                _Arquivo.AppendFormat("{0}", "707");
                _Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", "5");
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", _ContadorLinhasLotes.ToString().PadLeft(6, '0'));
                // Dots and commas are removed from the decimal's text, so 12345 gives
                // "000000000000012345". The field is not cut, so text longer than 18 widens the
                // line.
                _Arquivo.AppendFormat("{0}", _ValorDebito.ToString().Replace(".", "").Replace(",", "").PadLeft(18, '0'));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(18, '0').Substring(0, 18));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(181, ' ').Substring(0, 181));
                _Arquivo.AppendLine();

                _ContadorLinhasLotes = 0;
                _ValorDebito = 0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Counts itself before writing, so the total covers every line. One batch with 2 details
        /// gives a file header, a batch header, 2 details, a batch trailer and this line: "000006".
        /// The widths are 3+4+1+9+6+6+211 = 240.
        /// </summary>
        public void Trailer_Arquivo_Debito_CC()
        {
            try
            {
                _TotalRegistros += 1;

                var zeros = "";

                _Arquivo.AppendFormat("{0}", "707");
                _Arquivo.AppendFormat("{0}", "9999");
                _Arquivo.AppendFormat("{0}", "9");
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", _ContadorLotes.ToString().PadLeft(6, '0'));
                _Arquivo.AppendFormat("{0}", _TotalRegistros.ToString().PadLeft(6, '0'));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(211, ' ').Substring(0, 211));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Pagto Eletronico
        /// <summary>
        /// For each header row of Tables[0], writes a file header, every batch row of Tables[1]
        /// through Registro_Lote, and a file trailer. The trailer is always built from the first
        /// row of Tables[4], so every file in one call gets the same counts, and an empty Tables[4]
        /// throws.
        /// </summary>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            try
            {
                _Arquivo = new StringBuilder(string.Empty);

                // Filled before Registro_Lote, which reads its details from _oDs.Tables[2] and its
                // trailers from _oDs.Tables[3].
                _oDs = new DataSet();
                _oDs.Merge(oDs);

                foreach (DataRow RowHeader in oDs.Tables[0].Rows)
                {
                    //1 - Header de Arquivo
                    Header_Arquivo(RowHeader);


                    // Batch rows are not filtered by header row, so each header gets every batch.
                    foreach (DataRow Row in oDs.Tables[1].Rows)
                    {
                        //2 - Header e Trailler de Lote
                        Registro_Lote(Row);
                    }


                    //5 - Trailler de Arquivo
                    Trailer_Arquivo(oDs.Tables[4].Rows[0]);
                }

                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Writes the payment file trailer entirely from a dataset row. Its counts come from the
        /// data, not from the counters used by the debit file. The widths are 3+4+1+9+6+6+211 =
        /// 240.
        /// </summary>
        public void Trailer_Arquivo(DataRow RowTriler_Arquivo)
        {
            try
            {
                var zeros = "";
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                // PadRight fills on the right, so a batch field "9" would give "9000".
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(9, ' ').Substring(0, 9));
                // The record counts are zero-padded on the left.
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["qtde_total_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(211, ' ').Substring(0, 211));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Writes the payment file header in the same 240-column frame as the debit file header,
        /// with different padding. Agency zeros go on the right, e.g. "123" gives "12300", and the
        /// account is left-aligned with spaces. Nine zeros stand where the debit header has remessa
        /// and "040".
        /// </summary>
        public void Header_Arquivo(DataRow RowHeader)
        {
            try
            {
                var zeros = "";
                _Arquivo.AppendFormat("{0}", RowHeader["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowHeader["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowHeader["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(6, ' ').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowHeader["layout_arquivo"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowHeader["tipo_inscricao"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowHeader["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", RowHeader["agencia"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowHeader["conta_corrente"].ToString().PadRight(12, ' ').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowHeader["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_banco"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendFormat("{0}", RowHeader["arquivo_codigo"].ToString().PadLeft(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", RowHeader["data_geracao"].ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowHeader["hora_geracao"].ToString().PadRight(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(9, '0').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", RowHeader["unidade_densidade"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", zeros.ToString().PadRight(69, ' ').Substring(0, 69));
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Writes one batch: Header_Lote, then each detail row of _oDs.Tables[2] whose
        /// id_header_lote equals RowLote["id"], sent to a writer by tipo_pagto_sigadm, then the
        /// matching trailer rows of _oDs.Tables[3]. Rows that belong to other batches are skipped
        /// in this pass.
        /// </summary>
        public void Registro_Lote(DataRow RowLote)
        {
            try
            {
                Header_Lote(RowLote);

                foreach (DataRow row in _oDs.Tables[2].Rows)
                {
                    if (Convert.ToInt32(row["id_header_lote"]) != Convert.ToInt32(RowLote["id"])) continue;

                    //SEGMENTO J , INFORMAÇÕES COMPLEMENTARES 52
                    if (row["tipo_pagto_sigadm"].ToString() == "8")
                    {
                        // Type 8 uses the J_52 writer only when both supplier inscription and
                        // supplier type are non-empty, and the plain J writer otherwise. None of
                        // the branches below match "8", so type 8 gets no other detail line.
                        if (row["inscricao_fornecedor"].ToString() != "" && row["tipo_fornecedor"].ToString() != "")
                        {
                            Tipo_pagto_8_Segmento_J_52(row);
                        }
                        else
                        {
                            Tipo_pagto_8_Segmento_J(row);
                        }
                    }

                    //SEGMENTO A
                    if ("5,6,7".Contains(row["tipo_pagto_sigadm"].ToString()) && row["segmento"].ToString() == "A")
                    {
                        // The type test is a substring check on "5,6,7", so a value such as "5,6"
                        // or an empty type also passes; the segment must also be "A". A type 5, 6
                        // or 7 row with another segment matches none of the branches below and
                        // writes nothing.
                        Tipo_pagto_5_6_7_Seg_A(row);
                    }
                    else if ("E,H,J,K,M,O".Contains(row["tipo_pagto_sigadm"].ToString()))
                    {
                        // Uses the same substring test, so an empty type that missed the branch
                        // above lands here.
                        Tipo_pagto_E_H_J_K_M_O(row);
                    }
                    else if (row["tipo_pagto_sigadm"].ToString() == "F")
                    {
                        Tipo_pagto_F(row);
                    }
                    else if (row["tipo_pagto_sigadm"].ToString() == "D")
                    {
                        Tipo_pagto_D(row);
                    }
                }


                //Trailer Lote
                foreach (DataRow row in _oDs.Tables[3].Rows)
                {
                    if (Convert.ToInt32(row["id_header_lote"]) != Convert.ToInt32(RowLote["id"])) continue;

                    if ("5,6,7,8".Contains(row["tipo_pagto_sigadm"].ToString()))
                    {
                        // The trailer lists differ from the detail lists: type 8 batches share
                        // this trailer writer with types 5, 6 and 7, and each matching trailer row
                        // writes its own line.
                        Trailer_Lote_Pagto_5_6_7_8(row);
                    }
                    else if ("D,F".Contains(row["tipo_pagto_sigadm"].ToString()))
                    {
                        Trailer_Lote_Pagto_D_F(row);
                    }
                    else if ("E,H,J,K,M,N,O".Contains(row["tipo_pagto_sigadm"].ToString()))
                    {
                        Trailer_Lote_Pagto_E_H_J_K_M_N_O(row);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
