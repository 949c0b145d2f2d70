/*
 * Builds a bank payment remittance as fixed-width text in the shared StringBuilder _Arquivo.
 * Montar_Arquivo_Pagto_Eletronico_1000 creates that builder, and every other method here only
 * appends to it, so they must run after it. The builder groups header rows by payer inscription.
 * For each group it writes one 1000-character type-0 line and one detail line per payment row,
 * then passes the group's payments to Trailler_Arquivo_1000. Registro_Detalhe_1000 picks the
 * detail layout from a payment type code, and each layout splits CPF or CNPJ numbers into base,
 * branch and check-digit fields and reorders day-first dates to year first.
 */
using System;
using System.Data;
using System.Text;


namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        //########################################################### REMESSA: PAGAMENTO ELETRONICO ################################################################ //

        #region Pagamento_Eletronico_1000

        private void Transacao_PE_500_Tipo_Q(DataRow RowDetalhe, DataRow RowHeader, int sequencia)
        {
            // Writes one line starting with "2" whose field widths add to 500 characters. This
            // holds as long as chave_pagamento_pix fits in 80 characters, because that field is
            // padded but not cut. Payee data come from either the beneficiary or the supplier
            // columns, the second party from the sacado columns, and the closing sequence number
            // from the caller's sequencia.
            string nro_docto = "";
            string agencia_dv = string.Empty;
            string cidade_favorecido = string.Empty;
            string estado_favorecido = string.Empty;
            string cep_favorecido = string.Empty;
            string agencia_fav_dv = string.Empty;
            string banco_fav_dv = string.Empty;
            string conta_fav_dv = string.Empty;
            string digito_conta_fav = string.Empty;
            string nome_favorecido = string.Empty;
            string cod_finalidade = string.Empty;
            string tipo_conta_fav = string.Empty;
            string tipo_tratamento_saida = string.Empty;
            string valor_pagamento = string.Empty;
            string data_lancamento = string.Empty;
            string data_pagto = string.Empty;
            string vencto_lancamento = string.Empty;
            string nro_inscricao = string.Empty;
            string nro_inscricao_cart = string.Empty;
            string cpf_favorecido = string.Empty;
            string cnpj_favorecido = string.Empty;
            string cpf_cnpj_favorecido = string.Empty;
            string cpf_sacado = string.Empty;
            string cnpj_sacado = string.Empty;
            string cpf_cnpj_sacado = string.Empty;
            string nome_sacado = string.Empty;
            string tipo_sacado = string.Empty;
            string tipo_inscricao_fav = RowDetalhe["tipo_favorecido"].ToString();
            string str_cnpj_fav = RowDetalhe["nro_inscricao"].ToString();
            nome_favorecido = RowDetalhe["nome_favorecido"].ToString();
            tipo_sacado = RowDetalhe["tipo_sacado"].ToString();
            string sacado_insc = RowDetalhe["inscricao_sacado"].ToString();
            nome_sacado = RowDetalhe["nome_sacado"].ToString();

            // Dates are read as day, month and year in 8 characters: positions 4-7, 2-3 and 0-1
            // are joined, so "ddMMyyyy" becomes "yyyyMMdd". Shorter values are left-padded with
            // spaces first, so a 7-character value keeps a space inside the day part, and anything
            // past 8 characters is ignored.
            data_pagto = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
            data_pagto = data_pagto.Substring(4, 4) + data_pagto.Substring(2, 2) + data_pagto.Substring(0, 2);
            vencto_lancamento = RowDetalhe["vencto_lancto"].ToString().PadLeft(8, ' ');
            vencto_lancamento = vencto_lancamento.Substring(4, 4) + vencto_lancamento.Substring(2, 2) + vencto_lancamento.Substring(0, 2);
            // Keeps the rightmost 15 characters, while the valor_pagto field written in the middle
            // of the line keeps the leftmost 15. Both agree whenever the value has 15 characters
            // or fewer.
            valor_pagamento = RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0');
            valor_pagamento = valor_pagamento.Substring(valor_pagamento.Length - 15, 15);
            // The account is zero-padded to 12 and only its last 7 characters are kept, so
            // "123456789" becomes "000123456789" and then "3456789".
            nro_inscricao_cart = RowHeader["conta_corrente"].ToString().PadLeft(12, '0');
            nro_inscricao_cart = nro_inscricao_cart.Substring(nro_inscricao_cart.Length - 7, 7);

            // Convert.ToBoolean runs before the try block, so a DBNull or non-boolean value throws
            // straight to the caller without being rewrapped. The flag decides whether payee
            // identity comes from the beneficiary or the supplier columns.
            if (Convert.ToBoolean(RowDetalhe["info_beneficiario"]) == true)
            {
                nro_inscricao = RowDetalhe["insc_beneficiario"].ToString();
                tipo_inscricao_fav = RowDetalhe["tipo_beneficiario"].ToString();
                nome_favorecido = Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_beneficiario"].ToString().Trim());
            }
            else
            {
                nro_inscricao = RowDetalhe["inscricao_fornecedor"].ToString();
                tipo_inscricao_fav = RowDetalhe["tipo_fornecedor"].ToString();
                nome_favorecido = Utility.RetiraCaracteresEspeciais(RowDetalhe["nome_fornecedor"].ToString().Trim());

            }

            // Type 1 is handled as CPF: zero-padded to 11, first 9 digits as base and last 2 as
            // check digits, with the 4-digit branch left empty. Any other type is handled as CNPJ
            // padded to 14 and cut 8/4/2, so "11222333444455" gives "11222333", "4444" and "55",
            // later written as "011222333" because the base field is 9 wide. A non-numeric type
            // makes Convert.ToInt16 throw.
            if (Convert.ToInt16(tipo_inscricao_fav) == 1)
            {
                cpf_favorecido = nro_inscricao.PadLeft(11, '0').Substring(0, 9);
                cpf_cnpj_favorecido = nro_inscricao.PadLeft(11, '0').Substring(9, 2);

            }
            else
            {
                cpf_favorecido = nro_inscricao.PadLeft(14, '0').Substring(0, 8);
                cnpj_favorecido = nro_inscricao.PadLeft(14, '0').Substring(8, 4);
                cpf_cnpj_favorecido = nro_inscricao.PadLeft(14, '0').Substring(12, 2);

            }

            // The sacado inscription is split with the same CPF/CNPJ rule, driven by tipo_sacado.
            if (Convert.ToInt16(tipo_sacado) == 1)
            {
                cpf_sacado = sacado_insc.PadLeft(11, '0').Substring(0, 9);
                cpf_cnpj_sacado = sacado_insc.PadLeft(11, '0').Substring(9, 2);

            }
            else
            {
                cpf_sacado = sacado_insc.PadLeft(14, '0').Substring(0, 8);
                cnpj_sacado = sacado_insc.PadLeft(14, '0').Substring(8, 4);
                cpf_cnpj_sacado = sacado_insc.PadLeft(14, '0').Substring(12, 2);

            }


            banco_fav_dv = RowDetalhe["banco_favorecido"].ToString();
            conta_fav_dv = RowDetalhe["conta"].ToString();
            digito_conta_fav = RowDetalhe["digito_conta"].ToString();
            agencia_fav_dv = RowDetalhe["agencia"].ToString();
            // Only "N" gives account type "01"; any other value, including empty, gives "03".
            tipo_conta_fav = RowDetalhe["poupanca"].ToString() == "N" ? "01" : "03";

            // Computes a modulus-11 check digit for the branch. Weights start at 2 on the
            // rightmost digit and rise by one per digit to the left without wrapping. For "1234":
            // 4×2 + 3×3 + 2×4 + 1×5 = 30, 30 % 11 = 8, digit 11 - 8 = 3. Remainders 0 and 1 give
            // "0". An empty or "000000" branch skips this, and its empty digit is later written as
            // "0". A non-digit character throws from Convert.ToInt16.
            if (agencia_fav_dv != "" && agencia_fav_dv != "000000")
            {
                int soma_dv = 0;
                int peso_dv = 2;
                int vl_aux = 0;

                for (int i = agencia_fav_dv.Length - 1; i >= 0; i--)
                {
                    vl_aux = Convert.ToInt16(agencia_fav_dv.Substring(i, 1));
                    soma_dv = soma_dv + vl_aux * peso_dv;
                    ++peso_dv;
                }

                soma_dv = soma_dv % 11;
                if (soma_dv > 1)
                {
                    agencia_dv = (11 - soma_dv).ToString();
                }
                else
                {
                    agencia_dv = "0";
                }
            }


            try
            {

                // Each call appends one fixed-width field. PadLeft and PadRight never shorten a
                // value, so a Substring follows wherever the input may exceed its field; fields
                // without one depend on their inputs already fitting.
                _Arquivo.Append("2");
                _Arquivo.AppendFormat("{0}", tipo_inscricao_fav.PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", cpf_favorecido.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cnpj_favorecido.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_favorecido.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nome_favorecido.PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", banco_fav_dv.PadLeft(3, '0').Substring(0, 3));
                // The branch is padded to 6 and characters 1-5 are kept, so "1234" becomes
                // "001234" and then "01234"; a 6-character branch loses its first character.
                _Arquivo.AppendFormat("{0}", agencia_fav_dv.PadLeft(6, '0').Substring(1, 5));
                _Arquivo.AppendFormat("{0}", agencia_dv.PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", conta_fav_dv.PadLeft(20, '0').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", digito_conta_fav.PadRight(2, ' ').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", tipo_conta_fav.PadRight(2, '0').Substring(0, 2));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(16, '0').Substring(0, 16));
                // If valor_pagto is longer than 15 characters, the leftmost 15 are written here.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", "47");
                _Arquivo.AppendFormat("{0}", "".PadLeft(2, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", data_pagto.PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", "0".PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", "".PadLeft(32, ' '));
                _Arquivo.AppendFormat("{0}", "".PadLeft(35, ' '));
                _Arquivo.AppendFormat("{0}", "".PadLeft(30, ' '));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["identificacao"].ToString().Trim()).PadRight(35, ' ').Substring(0, 35));
                _Arquivo.AppendFormat("{0}", RowDetalhe["chave_pagamento_pix"].ToString().PadRight(80, ' '));
                _Arquivo.AppendFormat("{0}", vencto_lancamento.PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", valor_pagamento.ToString().PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", tipo_sacado.PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", cpf_sacado.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cnpj_sacado.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_sacado.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nome_sacado.PadRight(30, ' ').Substring(0, 30));
                // With no placeholder in the format string, AppendFormat writes "01" literally and
                // ignores the this argument. The same pattern writes the other literal constants
                // in this file.
                _Arquivo.AppendFormat("01", this);
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(2, ' '));
                _Arquivo.AppendFormat("{0}", "0");
                _Arquivo.AppendFormat("{0}", "00");
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(20, ' '));
                _Arquivo.AppendFormat("{0}", nro_inscricao_cart.PadRight(7, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(8, ' '));
                // The sequence is cut to its first 6 characters after zero-padding, so values
                // above 999999 would not keep their low digits.
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendLine();

            }
            catch (System.Exception ex)
            {
                // Rethrows as a plain Exception carrying only the message; the original exception
                // type and stack trace are not passed on.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Montar o arquivo para envio ao banco
        /// </summary>
        /// <returns></returns>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico_1000(System.Data.DataSet oDs)
        {
            // RowHeader holds the sorted header rows of the current inscription group. lotes
            // becomes their ids joined by ", " for the trailer's filter.
            DataRow[] RowHeader = null;
            string lotes = string.Empty;
            try
            {
                // A new builder is assigned on every call, so each call starts an empty
                // remittance. A builder returned by an earlier call is no longer appended to.
                _Arquivo = new StringBuilder(string.Empty);
                int seq = 1;
                // The remittance number comes from the first row of table 0; an empty table 0
                // throws, and the catch below rewraps it.
                string nro_remessa = oDs.Tables[0].Rows[0]["nro_remessa"].ToString();

                //monta o header de lote e detalhe
                foreach (DataRow row in oDs.Tables[1].DefaultView.ToTable("DistinctTable", true, "numero_inscricao").Rows)
                {
                    // Selects every table 1 row sharing this group's numero_inscricao, ordered by
                    // agencia, conta_corrente and dac_conta. The order decides which row heads the
                    // group and the order in which detail lines are written.
                    RowHeader = null;
                    RowHeader = oDs.Tables[1].Select("numero_inscricao = " + row["numero_inscricao"].ToString(), "agencia, conta_corrente, dac_conta");
                    lotes = string.Empty;
                    // For ids 3 and 7 this yields "3, 7", which the trailer call places inside an
                    // IN (...) filter on table 2.
                    foreach (System.Data.DataRow r in RowHeader)
                        lotes = lotes + (lotes == "" ? r["id"].ToString() : ", " + r["id"].ToString());

                    // The first sorted header row supplies both header arguments, and the header
                    // line always takes sequence 1 of its group.
                    Header_Lote_1000(RowHeader[0], RowHeader[0], seq, nro_remessa);
                    seq = seq + 1;

                    // Detail lines follow header row by header row in sort order, each taking the
                    // next sequence number. The counter advances even when Registro_Detalhe_1000
                    // appends nothing for an unrecognised type code.
                    foreach (System.Data.DataRow h in RowHeader)
                    {
                        foreach (System.Data.DataRow d in oDs.Tables[2].Select("id_header_lote = " + h["id"].ToString()))
                        {
                            Registro_Detalhe_1000(d, h, seq, nro_remessa);
                            seq = seq + 1;
                        }
                    }
                    //monta o trailler de lote
                    Trailler_Arquivo_1000(oDs.Tables[2].Select("id_header_lote in (" + lotes + ")")
                        , oDs.Tables[0].Rows[0], RowHeader[0], seq, nro_remessa);

                    // Numbering restarts for the next group. Within each group the header is 1,
                    // the details follow it, and the trailer gets the number after the last
                    // detail, for example 4 when there are two details.
                    seq = 1;
                }
                return _Arquivo;
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception with only the message,
                // including GoException raised by the header method.
                throw new Exception(ex.Message);
            }
        }

        protected void Header_Lote_1000(DataRow RowHeader, DataRow RowHeaderLote, int sequencia, string nro_remessa)
        {
            // Writes the 1000-character type-0 line, whose widths are
            // 1+8+9+4+2+5+8+1+40+1+6+2+907+6. RowHeader supplies convenio and the company name;
            // RowHeaderLote supplies the inscription and its type. The builder passes the same row
            // for both.
            try
            {
                string nro_docto = "";
                string nro_inscricao = string.Empty;
                string cpf = string.Empty;
                string cnpj = string.Empty;
                string cpf_cnpj = string.Empty;

                // The inscription is zero-padded to 15. For type "1", characters 4-12 and 13-14
                // are taken, so "12345678901" gives "000012345678901", then "123456789" and "01",
                // and the 4-digit field stays zeros. Other types split 9/4/2, so "11222333444455"
                // gives "011222333", "4444" and "55". Values over 15 characters are not cut, which
                // shifts these positions.
                nro_inscricao = RowHeaderLote["numero_inscricao"].ToString().Trim().PadLeft(15, '0');

                if (RowHeaderLote["tipo_inscricao"].ToString() == "1")
                {
                    cpf = nro_inscricao.Substring(4, 9);
                    cpf_cnpj = nro_inscricao.Substring(13, 2);
                }
                else
                {
                    cpf = nro_inscricao.Substring(0, 9);
                    cnpj = nro_inscricao.Substring(9, 4);
                    cpf_cnpj = nro_inscricao.Substring(13, 2);
                }


                _Arquivo.AppendFormat("0", this);
                _Arquivo.AppendFormat("{0}", RowHeader["convenio"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", cpf.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cnpj.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(5, '0').Substring(0, 5));
                // Date and time come from the clock at the moment this line is written; each
                // detail line reads DateTime.Now again for its own date.
                _Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("yyyyMMdd"));
                _Arquivo.AppendFormat("{0}", RowHeaderLote["tipo_inscricao"].ToString().PadLeft(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("1", this);
                _Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("HHmmss"));
                _Arquivo.AppendFormat("00", this);
                // 907 blanks bring the line to 994 characters before the 6-digit sequence.
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(907, ' '));
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0'));
                _Arquivo.AppendLine();
            }
            catch (System.Exception ex)
            {
                // Any failure here, including a Substring error, is rethrown as GoException with
                // only the message.
                throw new GoException(ex.Message);
            }
        }

        protected void Registro_Detalhe_1000(DataRow RowDetalhe, DataRow RowHeader, int sequencia, string nro_remessa)
        {
            // Dispatches on the trimmed tipo_pagto_sigadm code. "D" and "F" have their own
            // layouts; "E", "H", "I", "J", "K", "M" and "O" share one. Any other code appends no
            // line. Codes are compared case-sensitively.
            try
            {
                string tipo_pagto = string.Empty;

                tipo_pagto = RowDetalhe["tipo_pagto_sigadm"].ToString().Trim();

                if (tipo_pagto == "D")
                    Tipo_pagto_D_1000(RowDetalhe, RowHeader, sequencia, nro_remessa);
                else if (tipo_pagto == "F")
                    Tipo_pagto_F_1000(RowDetalhe, RowHeader, sequencia, nro_remessa);
                else if (tipo_pagto == "E" || tipo_pagto == "H" || tipo_pagto == "I" || tipo_pagto == "J" || tipo_pagto == "K"
                    || tipo_pagto == "M" || tipo_pagto == "O")
                    Tipo_pagto_E_H_I_J_K_M_O_1000(RowDetalhe, RowHeader, sequencia, nro_remessa);

            }
            catch (GoException be)
            {
                // GoException and GoExceptionOperacional are rebuilt as the same type carrying
                // only the message; anything else becomes a plain Exception.
                throw new GoException(be.Message);
            }
            catch (GoExceptionOperacional be)
            {
                throw new GoExceptionOperacional(be.Message);
            }
            catch (System.Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// dados gerais para convenio - tributos federais
        /// </summary>
        /// <param name="RowDetalhe"></param>
        /// <param name="RowHeader"></param>
        /// <param name="sequencia"></param>
        /// <param name="nro_remessa"></param>
        public void Tipo_pagto_D_1000(DataRow RowDetalhe, DataRow RowHeader, int sequencia, string nro_remessa)
        {
            // Writes a 1000-character line starting with "1" and the constant "005". The payer
            // inscription, branch, operation code and account come from the header row; dates,
            // amounts and taxpayer data come from the detail row. The widths add to 1000 only
            // while nro_remessa has at most 8 characters, since its second copy is padded but not
            // cut.
            try
            {

                string nro_docto = "";
                string agencia_fav = string.Empty;
                string conta_fav = string.Empty;
                string nro_inscricao_pagadora = string.Empty;
                string cpf_pagador = string.Empty;
                string cnpj_pagador = string.Empty;
                string cpf_cnpj_pagador = string.Empty;
                string data_pagto = string.Empty;
                string vencto_lancto = string.Empty;

                // Same 15-digit CPF/CNPJ split as the lot header: type "1" takes characters 4-12
                // and 13-14, others take 0-8, 9-12 and 13-14.
                nro_inscricao_pagadora = RowHeader["numero_inscricao"].ToString().Trim().PadLeft(15, '0');
                if (RowHeader["tipo_inscricao"].ToString() == "1")
                {
                    cpf_pagador = nro_inscricao_pagadora.Substring(4, 9);
                    cpf_cnpj_pagador = nro_inscricao_pagadora.Substring(13, 2);
                }
                else
                {
                    cpf_pagador = nro_inscricao_pagadora.Substring(0, 9);
                    cnpj_pagador = nro_inscricao_pagadora.Substring(9, 4);
                    cpf_cnpj_pagador = nro_inscricao_pagadora.Substring(13, 2);
                }

                // The branch is zero-padded to 5 and later cut to its first 5 characters. The
                // account is padded to 12 and reduced to its last 7, as in the other layouts.
                agencia_fav = RowHeader["agencia"].ToString().Trim().PadLeft(5, '0');
                conta_fav = RowHeader["conta_corrente"].ToString().Trim().PadLeft(12, '0');
                if (conta_fav != "")
                {
                    conta_fav = conta_fav.Substring(conta_fav.Length - 7, 7);
                }
                // Both dates are reordered from day-first to year-first and occupy 8 characters
                // each.
                data_pagto = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
                data_pagto = data_pagto.Substring(4, 4) + data_pagto.Substring(2, 2) + data_pagto.Substring(0, 2);
                vencto_lancto = RowDetalhe["vencto_lancto"].ToString().PadLeft(8, ' ');
                vencto_lancto = vencto_lancto.Substring(4, 4) + vencto_lancto.Substring(2, 2) + vencto_lancto.Substring(0, 2);

                _Arquivo.AppendFormat("1", this);
                _Arquivo.AppendFormat("{0}", RowHeader["convenio"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", cpf_pagador.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cnpj_pagador.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_pagador.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("yyyyMMdd"));
                _Arquivo.AppendFormat("005", this);
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(26, '0'));
                _Arquivo.AppendFormat("I", this);
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(40, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(15, ' '));
                _Arquivo.AppendFormat("{0}", agencia_fav.PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowHeader["cod_oper_pe"].ToString().PadLeft(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", conta_fav.PadLeft(7, '0').Substring(0, 7));
                _Arquivo.AppendFormat("{0}", RowHeader["dac_conta"].ToString().PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", data_pagto);
                // Uses the flag's first character after padding, so "0" or an empty value writes
                // "S" and anything else writes "N".
                _Arquivo.AppendFormat("{0}", RowDetalhe["pagto_autorizado"].ToString().PadLeft(1, '0').Substring(0, 1) == "0" ? "S" : "N");
                // Each amount is zero-padded to 15, and the leftmost 15 characters are kept if the
                // value is longer.
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadLeft(4, '0').Substring(0, 4));
                // Only "J" writes "CGC"; any other value, including "1" or empty, writes "CPF".
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().Trim() == "J" ? "CGC" : "CPF");
                _Arquivo.AppendFormat("{0}", RowDetalhe["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(58, ' '));
                _Arquivo.AppendFormat("{0}", vencto_lancto);
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(3, ' '));
                // The month is zero-padded to 2 and appended to the year, for example "2024" + "5"
                // gives "202405", then padded and cut to 6.
                _Arquivo.AppendFormat("{0}", (RowDetalhe["ano"].ToString() + RowDetalhe["mes"].ToString().Trim().PadLeft(2, '0')).PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(42, ' '));
                _Arquivo.AppendFormat("0", this);
                // Runs of blanks or zeros built from the empty nro_docto hold the later fields at
                // their fixed positions.
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(496, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(10, ' '));
                _Arquivo.AppendFormat("0", this);
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(41, ' '));
                // The remittance number appears twice on this line: cut to 5 near the start and
                // padded to 8 here without cutting.
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(27, ' '));
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendLine();
            }
            catch (System.Exception ex)
            {
                // Rethrown as a plain Exception with only the message, which Registro_Detalhe_1000
                // rewraps once more.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// padrão convenio - fgts
        /// </summary>
        /// <param name="RowDetalhe"></param>
        /// <param name="RowHeader"></param>
        /// <param name="sequencia"></param>
        /// <param name="nro_remessa"></param>
        public void Tipo_pagto_F_1000(DataRow RowDetalhe, DataRow RowHeader, int sequencia, string nro_remessa)
        {
            // Writes a 1000-character line starting with "1" and the constant "001", following the
            // same width rules as the "D" layout. Unlike that layout, it also writes the payee's
            // split inscription, a one-character registro code and the apuracao date.
            try
            {

                string nro_docto = "";
                string nro_docto2 = string.Empty;
                string conta_fav = string.Empty;
                string dta_apuração = string.Empty;
                string data_pagto = string.Empty;
                string vencto_lancto = string.Empty;
                string nro_inscricao_pagadora = string.Empty;
                string cpf_pagador = string.Empty;
                string cnpj_pagador = string.Empty;
                string cpf_cnpj_pagador = string.Empty;
                string nro_inscricao_favorecido = string.Empty;
                string cpf_favorecido = string.Empty;
                string cnpj_favorecido = string.Empty;
                string cpf_cnpj_favorecido = string.Empty;

                // Zero-padded to 12 and reduced to the last 7 characters, so "98765" becomes
                // "000000098765" and then "0098765".
                conta_fav = RowHeader["conta_corrente"].ToString().Trim().PadLeft(12, '0');
                conta_fav = conta_fav.Substring(conta_fav.Length - 7, 7);
                // The apuracao date is trimmed, padded with spaces to 8 and reordered from
                // day-first to year-first, like the payment and due dates below.
                dta_apuração = RowDetalhe["data_apuracao"].ToString().Trim().PadLeft(8, ' ');
                dta_apuração = dta_apuração.Substring(4, 4) + dta_apuração.Substring(2, 2) + dta_apuração.Substring(0, 2);
                data_pagto = RowDetalhe["data_pagto"].ToString().PadLeft(8, ' ');
                data_pagto = data_pagto.Substring(4, 4) + data_pagto.Substring(2, 2) + data_pagto.Substring(0, 2);
                vencto_lancto = RowDetalhe["vencto_lancto"].ToString().PadLeft(8, ' ');
                vencto_lancto = vencto_lancto.Substring(4, 4) + vencto_lancto.Substring(2, 2) + vencto_lancto.Substring(0, 2);
                nro_inscricao_pagadora = RowHeader["numero_inscricao"].ToString().Trim().PadLeft(15, '0');
                if (RowHeader["tipo_inscricao"].ToString() == "1")
                {
                    cpf_pagador = nro_inscricao_pagadora.Substring(4, 9);
                    cpf_cnpj_pagador = nro_inscricao_pagadora.Substring(13, 2);
                }
                else
                {
                    cpf_pagador = nro_inscricao_pagadora.Substring(0, 9);
                    cnpj_pagador = nro_inscricao_pagadora.Substring(9, 4);
                    cpf_cnpj_pagador = nro_inscricao_pagadora.Substring(13, 2);
                }
                // The payee is split with the same 15-digit rule. Here tipo_favorecido is compared
                // with the string "1", while the "D" layout tests the same column for "J".
                nro_inscricao_favorecido = RowDetalhe["nro_inscricao"].ToString().Trim().PadLeft(15, '0');
                if (RowDetalhe["tipo_favorecido"].ToString() == "1")
                {
                    cpf_favorecido = nro_inscricao_favorecido.Substring(4, 9);
                    cpf_cnpj_favorecido = nro_inscricao_favorecido.Substring(13, 2);
                }
                else
                {
                    cpf_favorecido = nro_inscricao_favorecido.Substring(0, 9);
                    cnpj_favorecido = nro_inscricao_favorecido.Substring(9, 4);
                    cpf_cnpj_favorecido = nro_inscricao_favorecido.Substring(13, 2);
                }
                _Arquivo.AppendFormat("1", this);
                _Arquivo.AppendFormat("{0}", RowHeader["convenio"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", cpf_pagador.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cnpj_pagador.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_pagador.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("yyyyMMdd"));
                _Arquivo.AppendFormat("001", this);
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(26, '0'));
                _Arquivo.AppendFormat("I", this);
                // Writes the type's first character, or a space when it is empty.
                _Arquivo.AppendFormat("{0}", RowDetalhe["tipo_favorecido"].ToString().PadRight(1, ' ').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", cpf_favorecido.PadLeft(9, '0'));
                _Arquivo.AppendFormat("{0}", cnpj_favorecido.PadLeft(4, '0'));
                _Arquivo.AppendFormat("{0}", cpf_cnpj_favorecido.PadLeft(2, '0'));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowDetalhe["contribuinte"].ToString().Trim()).PadRight(40, ' ').Substring(0, 40));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(40, ' '));
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", RowHeader["agencia"].ToString().PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", RowHeader["cod_oper_pe"].ToString().PadLeft(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", conta_fav.PadLeft(7, '0').Substring(0, 7));
                _Arquivo.AppendFormat("{0}", RowHeader["dac_conta"].ToString().PadLeft(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", data_pagto);
                _Arquivo.AppendFormat("{0}", RowDetalhe["pagto_autorizado"].ToString().PadLeft(1, '0').Substring(0, 1) == "0" ? "S" : "N");
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_tributo"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_atm"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_outros"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", RowDetalhe["valor_pagto"].ToString().PadLeft(15, '0').Substring(0, 15));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(78, ' '));
                _Arquivo.AppendFormat("{0}", vencto_lancto);
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_pagto"].ToString().PadLeft(4, '0').Substring(0, 4));
                // Keeps the second character of the code after padding to 2: "7" gives "07" and
                // then "7", "12" gives "2", and "123" also gives "2".
                _Arquivo.AppendFormat("{0}", RowDetalhe["codigo_registro"].ToString().PadLeft(2, '0').Substring(1, 1));
                // The reordered date already has 8 characters, so this padding leaves it
                // unchanged.
                _Arquivo.AppendFormat("{0}", dta_apuração.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(17, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadLeft(15, '0'));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(2, ' '));
                _Arquivo.AppendFormat("0", this);
                // Filler spaces sized so the remaining fields end exactly at character 1000.
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(514, ' '));
                _Arquivo.AppendFormat("0", this);
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(41, ' '));
                _Arquivo.AppendFormat("{0}", nro_remessa.PadLeft(8, '0'));
                _Arquivo.AppendFormat("{0}", RowDetalhe["seu_numero"].ToString().PadLeft(8, '0').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", nro_docto.PadRight(27, ' '));
                // The sequence number closes the line, zero-padded to 6.
                _Arquivo.AppendFormat("{0}", sequencia.ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendLine();
            }
            catch (System.Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message; Registro_Detalhe_1000
                // passes it on the same way.
                throw new Exception(ex.Message);
            }

        }

        #endregion
    }
}
