/*
 * Part of the Bradesco class, this code reads a fixed-width payroll statement file into a
 * seven-table DataSet and writes a fixed-width collection remittance file into a StringBuilder, in
 * either a 400-column or a 240-column layout. Reading uses the class fields _Ds and
 * _ContadorLinha. Each line is routed by its first character to one Recebe_* helper, together with
 * the company and employee context taken from the latest header lines. Remittance generation goes
 * through Gerar_Remessa_Cobranca, which must run first. It sets _odsRemessaCobranca, _drCobranca,
 * _idRemessa, _data_gravacao and _SequencialCobranca, which the public
 * Header/Transacao/Mensagens/Trailler methods then read and update as they append lines.
 */
using System;
using System.Text;
using System.Data;
using System.IO;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Writes a 250-character type "9" line: the record type, the line count padded to 5
        /// digits, 239 spaces, then the count again. The counter goes up before it is written, so
        /// the total includes this trailer; after 42 lines the trailer carries "00043" twice.
        /// </summary>
        private void Montar_Trailler_Empresa()
        {
            string vpsWork = string.Empty;

            try
            {
                _ContadorLinha++;

                _Arquivo.AppendFormat("{0}", ("9"));
                _Arquivo.AppendFormat("{0}", (_ContadorLinha.ToString().PadLeft(5, '0')));
                // vpsWork is empty, so PadLeft yields exactly 230 spaces; the next line adds 9
                // more.
                _Arquivo.AppendFormat("{0}", (vpsWork.PadLeft(230, ' ')));
                _Arquivo.AppendFormat("{0}", (vpsWork.PadLeft(9, ' ')));
                _Arquivo.AppendFormat("{0}", (_ContadorLinha.ToString().PadLeft(5, '0')));
                _Arquivo.AppendLine();

            }
            catch (Exception ex)
            {
                // Only the message goes into the new Exception, so callers that catch a specific
                // exception type see a plain Exception here.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Resets the parsing state, creates the result tables, then reads the stream line by line
        /// and dispatches on each line's first character. Any exception inside the try, including
        /// the first-line check and parse errors raised in the helpers, leaves as the same
        /// GoExceptionOperacional message. On success the filled _Ds is returned.
        /// </summary>
        public DataSet Ler_Arquivo_Comprovante_Salarial(Stream Arquivo)
        {
            // These fields are shared with the Recebe_* helpers, so they are reset to make each
            // call start with empty tables and a line count of zero.
            _ContadorLinha = 0;
            _ContadorDetalhes = 0;
            _Arquivo = new StringBuilder();
            _Ds = new DataSet();
            // Running context: dEmpresaBanco comes from the latest type "0" line, and
            // stTipoServico/stCodFunc from the latest type "1" line. They are stamped on every
            // child record (types 2 to 5) until the next header of that level replaces them.
            decimal dEmpresaBanco = 0;
            string stTipoServico = string.Empty;
            string stCodFunc = string.Empty;

            try
            {
                #region MONTA TABELAS DE RETORNO

                // The order of these Add calls fixes the indexes 0 to 6 that the helpers use
                // through Tables[n]; reordering them would send rows to the wrong table.
                _Ds.Tables.Add("Empresas");
                _Ds.Tables.Add("Comprovantes");
                _Ds.Tables.Add("Pagamentos");
                _Ds.Tables.Add("Mensagens");
                _Ds.Tables.Add("Bases");
                _Ds.Tables.Add("Trailler_Comprovante");
                _Ds.Tables.Add("Trailler");


                // Rows are added with positional values, so the column order of each table must
                // match the argument order of the Rows.Add call in its helper.
                _Ds.Tables[0].Columns.Add("EMPRESA", typeof(decimal));
                _Ds.Tables[0].Columns.Add("EMPRESA_NO_BANCO", typeof(decimal));
                _Ds.Tables[0].Columns.Add("NOME_EMPRESA", typeof(string));
                _Ds.Tables[0].Columns.Add("NUM_LOTE", typeof(decimal));
                _Ds.Tables[0].Columns.Add("CNPJ_EMPRESA", typeof(string));
                _Ds.Tables[0].Columns.Add("DATA_MOVTO", typeof(DateTime));
                _Ds.Tables[0].Columns.Add("LINHA", typeof(int));

                // Recebe_Header_Comprovante fills these 16 columns by position, not by name, so
                // the value that lands in each column is the one at the same position in its
                // argument list.
                _Ds.Tables[1].Columns.Add("TIPO", typeof(string));
                _Ds.Tables[1].Columns.Add("EMPRESA_NO_BANCO", typeof(decimal));
                _Ds.Tables[1].Columns.Add("MES_ANO", typeof(int));
                _Ds.Tables[1].Columns.Add("DATA_LIBERACAO", typeof(DateTime));
                _Ds.Tables[1].Columns.Add("BANCO_FUNC", typeof(int));
                _Ds.Tables[1].Columns.Add("AG_FUNC", typeof(string));
                _Ds.Tables[1].Columns.Add("CC_FUNC", typeof(string));
                _Ds.Tables[1].Columns.Add("CPF", typeof(decimal));
                _Ds.Tables[1].Columns.Add("PIS", typeof(string));
                _Ds.Tables[1].Columns.Add("RG", typeof(string));
                _Ds.Tables[1].Columns.Add("CTPS", typeof(string));
                _Ds.Tables[1].Columns.Add("NOME_FUNC", typeof(string));
                _Ds.Tables[1].Columns.Add("COD_FUNC", typeof(string));
                _Ds.Tables[1].Columns.Add("FUNCAO", typeof(string));
                _Ds.Tables[1].Columns.Add("DATA_ADMISSAO", typeof(DateTime));
                _Ds.Tables[1].Columns.Add("LINHA", typeof(int));

                _Ds.Tables[2].Columns.Add("TIPO_PAGTO", typeof(string));
                _Ds.Tables[2].Columns.Add("EMPRESA_NO_BANCO", typeof(decimal));
                _Ds.Tables[2].Columns.Add("COD_FUNC", typeof(string));
                _Ds.Tables[2].Columns.Add("CODIGO_MOVTO", typeof(int));
                _Ds.Tables[2].Columns.Add("DESCR_COD_MOVTO", typeof(string));
                _Ds.Tables[2].Columns.Add("VALOR", typeof(decimal));
                _Ds.Tables[2].Columns.Add("NATUREZA", typeof(string));
                _Ds.Tables[2].Columns.Add("LINHA", typeof(int));

                _Ds.Tables[3].Columns.Add("TIPO_PAGTO", typeof(string));
                _Ds.Tables[3].Columns.Add("EMPRESA_NO_BANCO", typeof(decimal));
                _Ds.Tables[3].Columns.Add("COD_FUNC", typeof(string));
                _Ds.Tables[3].Columns.Add("MSG", typeof(string));
                _Ds.Tables[3].Columns.Add("LINHA", typeof(int));

                // The 21 columns here line up one to one with the 21 values that
                // Recebe_Base_Comprovante passes.
                _Ds.Tables[4].Columns.Add("TIPO_PAGTO", typeof(string));
                _Ds.Tables[4].Columns.Add("EMPRESA_NO_BANCO", typeof(decimal));
                _Ds.Tables[4].Columns.Add("COD_FUNC", typeof(string));
                _Ds.Tables[4].Columns.Add("DATA_LIBERACAO ", typeof(DateTime));
                _Ds.Tables[4].Columns.Add("QTDE_DEP_IR", typeof(int));
                _Ds.Tables[4].Columns.Add("QTDE_DEP_SALFAM", typeof(int));
                _Ds.Tables[4].Columns.Add("HORAS_SEMANAL", typeof(int));
                _Ds.Tables[4].Columns.Add("SALARIO_BASE", typeof(decimal));
                _Ds.Tables[4].Columns.Add("FALTAS_FERIAS", typeof(int));
                _Ds.Tables[4].Columns.Add("DT_INI_AQUIS", typeof(DateTime));
                _Ds.Tables[4].Columns.Add("DT_FIN_AQUIS", typeof(DateTime));
                _Ds.Tables[4].Columns.Add("DT_INI_GOZO", typeof(DateTime));
                _Ds.Tables[4].Columns.Add("DT_FIN_GOZO", typeof(DateTime));
                _Ds.Tables[4].Columns.Add("BASE_INSS", typeof(decimal));
                _Ds.Tables[4].Columns.Add("BASE_INSS_13", typeof(decimal));
                _Ds.Tables[4].Columns.Add("BASE_IR", typeof(decimal));
                _Ds.Tables[4].Columns.Add("BASE_IR_13", typeof(decimal));
                _Ds.Tables[4].Columns.Add("BASE_IR_FERIAS", typeof(decimal));
                _Ds.Tables[4].Columns.Add("BASE_FGTS", typeof(decimal));
                _Ds.Tables[4].Columns.Add("VALOR_FGTS", typeof(decimal));
                _Ds.Tables[4].Columns.Add("LINHA", typeof(int));

                // Unlike the other detail tables, the comprovante trailer keeps no LINHA column,
                // and Recebe_Trailler_Comprovante passes four values.
                _Ds.Tables[5].Columns.Add("TIPO_PAGTO", typeof(string));
                _Ds.Tables[5].Columns.Add("EMPRESA_NO_BANCO", typeof(decimal));
                _Ds.Tables[5].Columns.Add("COD_FUNC", typeof(string));
                _Ds.Tables[5].Columns.Add("TOT_LANCAMENTOS", typeof(int));

                _Ds.Tables[6].Columns.Add("EMPRESA_NO_BANCO", typeof(decimal));
                _Ds.Tables[6].Columns.Add("TOT_REG_LOTE", typeof(int));

                #endregion

                // StreamReader(Stream) decodes as UTF-8 unless a byte order mark says otherwise;
                // every Substring offset below counts characters of the decoded line.
                StreamReader read = new StreamReader(Arquivo);

                #region READ ARQUIVO
                while (!read.EndOfStream)
                {
                    // Incremented before the read, so it holds the 1-based number of the current
                    // line, which the helpers store in LINHA.
                    _ContadorLinha++;

                    string vpsLinha = read.ReadLine();

                    // The single & does not short-circuit, so Substring runs on every line. An
                    // empty line throws ArgumentOutOfRangeException, which the outer catch turns
                    // into the "invalid file" message. The first line must be a type "0" record.
                    if (_ContadorLinha == 1 & vpsLinha.Substring(0, 1) != "0") 
                    {
                        throw new GoExceptionOperacional("Arquivo informado é inválido.");
                    }

                    // Record types other than 0 to 5 and 9 match no branch and are skipped without
                    // error.
                    if (vpsLinha.Substring(0, 1) == "0")
                    {
                        // Company code from 0-based positions 21 to 29; non-numeric text throws.
                        // It is kept for every following record until the next type "0" line.
                        dEmpresaBanco = Convert.ToDecimal(vpsLinha.Substring(21, 9));
                        Recebe_Header_Empresa(vpsLinha, dEmpresaBanco);
                    }
                    else if (vpsLinha.Substring(0, 1) == "1")
                    {
                        // Service type (positions 2 to 4) and employee code (120 to 131) are
                        // captured before the header is stored, so records 2 to 5 that follow
                        // inherit them.
                        stTipoServico = vpsLinha.Substring(2, 3);
                        stCodFunc = vpsLinha.Substring(120, 12);
                        Recebe_Header_Comprovante(vpsLinha, dEmpresaBanco, stCodFunc, stTipoServico);

                    }
                    else if (vpsLinha.Substring(0, 1) == "2")
                    {
                        Recebe_Detalhes_Comprovante(vpsLinha, dEmpresaBanco, stCodFunc, stTipoServico);
                    }
                    else if (vpsLinha.Substring(0, 1) == "3")
                    {
                        Recebe_Mensagem_Comprovante(vpsLinha, dEmpresaBanco, stCodFunc, stTipoServico);
                    }
                    else if (vpsLinha.Substring(0, 1) == "4")
                    {
                        Recebe_Base_Comprovante(vpsLinha, dEmpresaBanco, stCodFunc, stTipoServico);
                    }
                    else if (vpsLinha.Substring(0, 1) == "5")
                    {
                        Recebe_Trailler_Comprovante(vpsLinha, dEmpresaBanco, stCodFunc, stTipoServico);
                    }
                    else if (vpsLinha.Substring(0, 1) == "9")
                    {
                        Recebe_Trailler_Empresa(vpsLinha, dEmpresaBanco);
                    }
                }

                return _Ds;

                #endregion
            }
            catch
            {
                // The bare catch replaces every failure with the same operational message,
                // whatever its cause.
                throw new GoExceptionOperacional("Arquivo informado é inválido.");
            }
        }

        /// <summary>
        /// Parses the company header fields at fixed 0-based positions. Only the company code, lot
        /// number, document, movement date and line number reach the Empresas row; EMPRESA and
        /// NOME_EMPRESA are stored as null.
        /// </summary>
        private void Recebe_Header_Empresa(string Linha, decimal dEmpresaBanco)
        {
            try
            {
                string vpsNomEmp = Linha.Substring(1, 20);
                decimal vpnNumLote = Convert.ToDecimal(Linha.Substring(30, 9));
                string vpsDocEmp = Linha.Substring(40, 14);
                // The 8-digit ddMMyyyy text gets a slash inserted at index 2, then at index 5 of
                // the already lengthened string, giving dd/MM/yyyy. Convert.ToDateTime parses it
                // with the current culture, so the day/month order depends on that culture.
                DateTime vpdDtaMov = Convert.ToDateTime(Linha.Substring(54, 8).Insert(2,"/").Insert(5, "/"));
                string vpsDensid = Linha.Substring(62, 1);
                string vpsUnidCont = Linha.Substring(63, 5);

                _Ds.Tables[0].Rows.Add(null, dEmpresaBanco, null, vpnNumLote, vpsDocEmp, vpdDtaMov, _ContadorLinha);
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional err)
            {
                throw new GoExceptionOperacional(err.Message);
            }
            catch (Exception ERR)
            {
                throw new Exception (ERR.Message);
            }
        }

        /// <summary>
        /// Parses a type "1" statement header and checks that it belongs to bank 237. It then adds
        /// one Comprovantes row whose first value is the service type and whose thirteenth is the
        /// employee code captured by the caller.
        /// </summary>
        private void Recebe_Header_Comprovante(string Linha, decimal Empresa, string Funcionario, string Tipo)
        {
            try
            {
                int vpnNumRemessa = Convert.ToInt32(Linha.Substring(5, 6));
                // Same ddMMyyyy to dd/MM/yyyy conversion as the company header, taken from
                // positions 11 to 18.
                DateTime vpdDtaGeracao = Convert.ToDateTime(Linha.Substring(11, 8).Insert(2, "/").Insert(5, "/"));
                int vpnNumConve = Convert.ToInt32(Linha.Substring(19, 4));
                // The 4-character bank field is parsed as a number, so "0237" passes. Any other
                // value throws, and the reader reports that only as the generic invalid-file
                // message.
                if (vpnNumConve != 237)
                {
                    throw new Exception("Arquivo informado não pertence ao Bradesco.");
                }
                string vpsCodEmpLayout = Linha.Substring(23, 5);
                string vpsCodEvento = Linha.Substring(28, 15);
                decimal vpnCodEmpCf = Convert.ToDecimal(Linha.Substring(43, 11));
                string vpsNomCliente = Linha.Substring(54, 14);
                string vpsNumConta = Linha.Substring(68, 13);
                string vpsMesAno = Linha.Substring(81, 9);
                // Only the name field is trimmed; the other text fields keep their padding.
                string vpsFunc = Linha.Substring(90, 30).Trim();
                string vpsUnidOrg = Linha.Substring(132, 40);
                DateTime vpdDtaLiberacao = Convert.ToDateTime(Linha.Substring(172, 8).Insert(2, "/").Insert(5, "/"));

                _Ds.Tables[1].Rows.Add(Tipo, Empresa, vpnNumRemessa, vpdDtaGeracao, vpnNumConve, vpsCodEmpLayout, 
                vpsCodEvento, vpnCodEmpCf, vpsNomCliente, vpsNumConta, vpsMesAno, vpsFunc, Funcionario, vpsUnidOrg, 
                vpdDtaLiberacao, _ContadorLinha);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Recebe_Detalhes_Comprovante(string Linha, decimal Empresa, string Funcionario, string Tipo)
        {
            try
            {
                // A blank 4-character bank field becomes 9999 instead of failing Convert.ToInt32.
                int vpnBancoCliente = Linha.Substring(1, 4).Trim() != string.Empty ? Convert.ToInt32(Linha.Substring(1, 4)) : 9999;
                string vpsDescrAgenciaCf = Linha.Substring(5, 20);
                decimal vpnVlrMovimento = 0;
                // A minus sign anywhere in the 12-character amount is replaced with '0' and the
                // result is negated: "-00000012345" becomes "000000012345", then 12345, then
                // -12345. No implied decimal point is applied, so the value is stored as the
                // digits read.
                if (Linha.Substring(25, 12).Contains("-"))
                {
                    vpnVlrMovimento = Convert.ToDecimal(Linha.Substring(25, 12).Replace('-','0')) * -1;
                }
                else
                {
                    vpnVlrMovimento = Convert.ToDecimal(Linha.Substring(25, 12));
                }
                string vpsNatureza = Linha.Substring(37, 1);

                _Ds.Tables[2].Rows.Add(Tipo, Empresa, Funcionario, vpnBancoCliente, vpsDescrAgenciaCf, vpnVlrMovimento, 
                vpsNatureza, _ContadorLinha);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Recebe_Mensagem_Comprovante(string Linha, decimal Empresa, string Funcionario, string Tipo)
        {
            try
            {
                // Message text is 40 characters from position 1, trimmed on both sides.
                string vpsMsg = Linha.Substring(1, 40).Trim();

                _Ds.Tables[3].Rows.Add(Tipo, Empresa, Funcionario, vpsMsg, _ContadorLinha);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Recebe_Trailler_Comprovante(string Linha, decimal Empresa, string Funcionario, string Tipo)
        {
            try
            {
                // Five-digit entry total from positions 1 to 5; Convert.ToInt32 accepts the
                // leading zeros.
                int vpnTotLanc = Convert.ToInt32(Linha.Substring(1, 5));
                _Ds.Tables[5].Rows.Add(Tipo, Empresa, Funcionario, vpnTotLanc);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Recebe_Trailler_Empresa(string Linha, decimal Empresa)
        {
            try
            {
                // The company trailer holds a five-digit line total, stored without comparing it
                // to _ContadorLinha.
                int vpnTotLinhas = Convert.ToInt32(Linha.Substring(1, 5));
                _Ds.Tables[6].Rows.Add (Empresa, vpnTotLinhas);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Parses the type "4" base record of fixed-width numbers and dates into one Bases row.
        /// Positions 29 and 122 to 133 are not read.
        /// </summary>
        private void Recebe_Base_Comprovante(string Linha, decimal Empresa, string Funcionario, string Tipo)
        {
            try
            {
                // This date is not nullable: "00000000" becomes "00/00/0000" and
                // Convert.ToDateTime throws.
                DateTime vpsMesAno = Convert.ToDateTime(formata_data(Linha.Substring(1, 8)));
                int vpnQtdeDepIr = Convert.ToInt32(Linha.Substring(9, 2));
                int vpnQtdeDepSal = Convert.ToInt32(Linha.Substring(11, 2));
                int vpnHoraMensal = Convert.ToInt32(Linha.Substring(13, 2));
                decimal vpnSalarioBase = Convert.ToDecimal(Linha.Substring(15, 12));
                int vpnDiasFalta = Convert.ToInt32(Linha.Substring(27, 2));
                // An all-zero vacation date means absent and is stored as null; any other text
                // goes through formata_data and must parse as a date.
                DateTime? vpnAquisIn = Linha.Substring(30, 8) != "00000000" ? Convert.ToDateTime(formata_data(Linha.Substring(30, 8))) : (DateTime?)null;
                DateTime? vpnAquisFn = Linha.Substring(38, 8) != "00000000" ? Convert.ToDateTime(formata_data(Linha.Substring(38, 8))) : (DateTime?)null;
                DateTime? vpnGozoIn = Linha.Substring(46, 8) != "00000000" ? Convert.ToDateTime(formata_data(Linha.Substring(46, 8))) : (DateTime?)null;
                DateTime? vpnGozoFn = Linha.Substring(54, 8) != "00000000" ? Convert.ToDateTime(formata_data(Linha.Substring(54, 8))) : (DateTime?)null;
                // Amounts are parsed as plain integers of 12 digits, with no decimal scaling and
                // no sign handling like the detail record's.
                decimal vpnBaseIns = Convert.ToDecimal(Linha.Substring(62, 12));
                decimal vpnBaseIns13 = Convert.ToDecimal(Linha.Substring(74, 12));
                decimal vpnBaseIR = Convert.ToDecimal(Linha.Substring(86, 12));
                decimal vpnBaseIR13 = Convert.ToDecimal(Linha.Substring(98, 12));
                decimal vpnBaseIRFerias = Convert.ToDecimal(Linha.Substring(110, 12));
                decimal vpnBaseFGTS = Convert.ToDecimal(Linha.Substring(134, 12));
                decimal vpnValorFGTS = Convert.ToDecimal(Linha.Substring(146, 12));

                _Ds.Tables[4].Rows.Add(Tipo, Empresa, Funcionario, vpsMesAno, vpnQtdeDepIr, vpnQtdeDepSal, vpnHoraMensal, 
                vpnSalarioBase, vpnDiasFalta, vpnAquisIn, vpnAquisFn, vpnGozoIn, vpnGozoFn, vpnBaseIns, 
                vpnBaseIns13, vpnBaseIR, vpnBaseIR13, vpnBaseIRFerias, vpnBaseFGTS, vpnValorFGTS, 
                _ContadorLinha);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Turns ddMMyyyy into dd/MM/yyyy by slicing, for example "ddMMyyyy" becomes "dd/MM/yyyy".
        /// The input needs at least 8 characters or Substring throws.
        /// </summary>
        private string formata_data(string data)
        {
            return data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4);
        }

        /// <summary>
        /// Entry point of remittance generation. It stores the DataSet and resets the output and
        /// the sequence, finds the header row for id_Remessa, then writes header, body and trailer
        /// in the layout named by tam_linha. The header row is updated in place, which the caller
        /// sees through the ref DataSet.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                _SequencialCobranca = 0;

                _idRemessa = id_Remessa;
                // The first header row whose id matches is used; with no match, indexing [0]
                // throws IndexOutOfRangeException, which leaves as a plain Exception.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa)[0];
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);

                // Only the exact text "240" picks the 240 layout; any other value, including
                // empty, falls to the 400 layout.
                _LayoutRemessa = _drCobranca["tam_linha"].ToString();
                if (_LayoutRemessa == "240")
                {
                    HeaderCobranca240();
                    LoteCobranca240();
                    TraillerCobranca240();
                    // tam_linha is written back as the number of the layout actually produced.
                    _drCobranca["tam_linha"] = 240;
                }
                else
                {
                    HeaderCobranca400();
                    TransacaoCobranca400();
                    TraillerCobranca400();
                    _drCobranca["tam_linha"] = 400;
                }

                // Table lookup by name ignores case when only one table matches, so "headers"
                // finds "Headers". AcceptChanges marks the tam_linha change as unchanged, so later
                // change tracking will not see it as modified.
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();

                return _oRemessaCobranca;
            }
            catch (GoException err)
            {
                throw new GoException(err.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the 400-column header; the trailing comments give 0-based start and length, and
        /// the widths add up to 400. Only the company name is cut to its width. Every other field
        /// is only padded, so its value must already fit or the positions after it shift.
        /// </summary>
        public void HeaderCobranca400()
        {
            // Gerar_Remessa_Cobranca reset the sequence to 0, so the header always carries 000001.
            _SequencialCobranca = (_SequencialCobranca + 1);

            _oRemessaCobranca.Append("0"); //0-1
            _oRemessaCobranca.Append("1"); //1-1
            _oRemessaCobranca.Append("REMESSA"); //2 - 7
            _oRemessaCobranca.Append("01"); //9 - 2
            _oRemessaCobranca.Append("COBRANCA".PadRight(15, ' ')); //11 - 15

            string vpsAgencia = _drCobranca["agencia_cedente"].ToString().Trim();

            _oRemessaCobranca.Append(vpsAgencia.PadLeft(20, '0')); // 26 - 20

            // The name is padded and cut to 30, so the line keeps its 400 positions.
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).Trim().ToUpper().PadRight(30, ' ').Substring(0, 30)); //46 - 30
            _oRemessaCobranca.Append("237"); //76 - 3
            _oRemessaCobranca.Append("BRADESCO".PadRight(15, ' ')); //79 - 15
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy")); //94 - 6
            // PadRight pads the one-space string to a total width, so this yields 8 spaces; the
            // filler lines below work the same way.
            _oRemessaCobranca.Append(" ".PadRight(8, ' ')); //100 - 8
            _oRemessaCobranca.Append("MX"); //108 - 2
            _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(7, '0')); //110 - 7
            _oRemessaCobranca.Append(" ".PadRight(100, ' ')); //117 - 100
            _oRemessaCobranca.Append(" ".PadRight(100, ' ')); //217 - 100
            _oRemessaCobranca.Append(" ".PadRight(77, ' ')); //317 - 77
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0')); //394 - 6
        }

        /// <summary>
        /// Loops over the receipts that belong to the current header and skips those whose isento
        /// is not 0. For each one it writes a type "1" line, then possibly a type "2" message line
        /// right after it, so each message follows its own detail line in sequence.
        /// </summary>
        public void TransacaoCobranca400()
        {
            try
            {
                foreach (DataRow oRecs in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa))
                {
                    if (Convert.ToInt32(oRecs["isento"]) == 0)
                    {
                        string vpsModalidade = oRecs["carteira"].ToString();
                        bool vplEmitirBanco = Convert.ToBoolean(oRecs["impr_banco"]);

                        decimal dSeguro = 0;
                        // DBNull amounts count as zero in the condition at the message call.
                        if (Convert.IsDBNull(oRecs["vr_oferta_seguro"]) == false)
                        {
                            dSeguro = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
                        }

                        decimal dDesc = 0;
                        if (Convert.IsDBNull(oRecs["Vr_desconto"]) == false)
                        {
                            dDesc = Convert.ToDecimal(oRecs["vr_desconto"]);
                        }

                        TransacaoCobrancaDetalhe400(oRecs);

                        // A message is attempted for bank-printed receipts, or for carteira "09"
                        // with both an insurance offer and a discount. MensagensCobranca400 also
                        // returns early for any carteira other than "09" or "19".
                        if ((vpsModalidade == "09" && dSeguro != 0 && dDesc != 0) || vplEmitirBanco)
                        {
                            MensagensCobranca400(oRecs);
                        }
                    }
                }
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
        }

        /// <summary>
        /// Builds one type "1" detail line from a receipt row, with 1-based positions in the
        /// trailing comments. Shared _drCobranca supplies the protest choice and _data_gravacao the
        /// recording date.
        /// </summary>
        private void TransacaoCobrancaDetalhe400(DataRow oRecs)
        {
            string vpsTipoImpressao;
            decimal dSeguro = 0;

            string vpsModalidade = oRecs["carteira"].ToString();

            // Bank printing gives print type "1", otherwise "2", written at position 93.
            if (Convert.ToBoolean(oRecs["impr_banco"]))
            {
                vpsTipoImpressao = "1";
            }
            else
            {
                vpsTipoImpressao = "2";
            }

            if (!Convert.IsDBNull(oRecs["vr_oferta_seguro"]))
            {
                dSeguro = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
            }

            int vpnRecibo = Convert.ToInt32(oRecs["Recibo"]);
            string vpsQualDebito = string.Empty;
            // With a debit bank other than "0", the 19-character field is agency, the literal
            // "07050" and account, so agency and account together must be 14 characters. Otherwise
            // the field is 19 zeros.
            if (oRecs["banco_debito"].ToString().Trim() != "0")
            {
                vpsQualDebito = oRecs["agencia_debito"].ToString().Trim() + "07050" + oRecs["conta_corrente_Debito"].ToString().Trim();
            }
            else
            {
                vpsQualDebito = "0".PadRight(19, '0');
            }
            string oCodInstru = "01";
            
            string sProtesto = _drCobranca["Ocorrencia_Remessa"].ToString();
            // An Ocorrencia_Remessa of "B" on the header row changes the instruction code from
            // "01" to "02".
            if (sProtesto == "B")
            {
                oCodInstru = "02";
            }

            // Each detail line takes the next sequence number: the first receipt after the header
            // gets 000002.
            _SequencialCobranca = (_SequencialCobranca + 1);
            _oRemessaCobranca.Append("1"); //1 - 1
            _oRemessaCobranca.Append(vpsQualDebito); //2 - 19
            _oRemessaCobranca.Append("00"); //21- 2
            _oRemessaCobranca.Append(oRecs["carteira"].ToString().Trim()); //23 - 3
            _oRemessaCobranca.Append(oRecs["cod_agencia"].ToString().Trim()); //26 - 5
            _oRemessaCobranca.Append(oRecs["conta_corrente"].ToString().Trim()); //31 - 7
            _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString().Trim()); //38 - 25
            _oRemessaCobranca.Append(oRecs["Banco_Debito"].ToString().PadLeft(3, '0')); //63 - 3
            // PadLeft(1) only fills an empty value, so an empty cad_Multa becomes "0".
            _oRemessaCobranca.Append(oRecs["cad_Multa"].ToString().Trim().PadLeft(1, '0')); //66 - 1
            // Only commas are removed from the text, so a percentage of "2,00" becomes "0200".
            _oRemessaCobranca.Append(oRecs["perc_multa"].ToString().Replace(",", "").PadLeft(4, '0')); //67 - 4
            _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadLeft(12,'0')); //71 - 12
            _oRemessaCobranca.Append("0000000000"); //83 - 10
            _oRemessaCobranca.Append(vpsTipoImpressao); //93 - 1
            _oRemessaCobranca.Append("N"); //94 - 1
            _oRemessaCobranca.Append(" ".PadRight(10, ' ')); // 95 - 10
            _oRemessaCobranca.Append(" "); // 105 - 1
            _oRemessaCobranca.Append(oRecs["avisoDebito"].ToString()); //106 - 1
            _oRemessaCobranca.Append("  "); //107 - 2
            _oRemessaCobranca.Append(oCodInstru); // 109 - 2
            // The bank number is padded to 12 and its last 10 characters are kept: "123" becomes
            // "000000000123", then "0000000123".
            _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadLeft(12, '0').Substring(2,10)); //111 - 10
            _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyy")); //121 - 6
            // The value's text loses its commas and is left-padded to 13, so it must already carry
            // its two decimal digits: "150,00" becomes "0000000015000".
            _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0')); //127 - 13
            _oRemessaCobranca.Append("000"); //140 - 3
            _oRemessaCobranca.Append("00000"); //143 - 5
            _oRemessaCobranca.Append("05"); //148 - 2
            _oRemessaCobranca.Append("N"); //150 - 1
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy")); //151 - 6
            _oRemessaCobranca.Append(oRecs["instrucao_1"].ToString()); //157 - 2
            _oRemessaCobranca.Append(oRecs["instrucao_2"].ToString()); //159 - 2
            _oRemessaCobranca.Append(oRecs["Vr_juros"].ToString().Replace(",", "").PadLeft(13, '0')); //161 - 13
            // Discount date present: discount date and value. Otherwise, carteira "09" with
            // insurance: offer limit date and insurance value, which requires data_limite_oferta
            // to be non-null. Otherwise, zeros. Every branch fills 6 + 13 positions.
            if (Convert.IsDBNull(oRecs["data_desconto"]) == false)
            {
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyy")); //174 - 6
                _oRemessaCobranca.Append(oRecs["Vr_desconto"].ToString().Replace(",", "").PadLeft(13, '0')); //180 - 13
            }
            else if (vpsModalidade == "09" && dSeguro != 0)
            {
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyy")); //174 - 6
                _oRemessaCobranca.Append(dSeguro.ToString().Replace(",", "").PadLeft(13, '0')); //180 - 13
            }
            else
            {
                _oRemessaCobranca.Append("000000"); //174 - 6
                _oRemessaCobranca.Append("0000000000000"); //180 - 13
            }
            _oRemessaCobranca.Append("0000000000000"); //193 - 13
            _oRemessaCobranca.Append("0000000000000"); //206 - 13
            _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().Trim().PadLeft(2, '0')); //219 - 2
            _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().PadLeft(14, '0')); //221 - 14
            // The payer name is padded to 40 but not cut, unlike the address on the next line, so
            // it must fit in 40 characters.
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_sacado"].ToString()).ToUpper().PadRight(40, ' ')); //235 - 40
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40)); //275 - 40
            _oRemessaCobranca.Append(" ".PadLeft(12,' ')); //315 - 12
            _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0')); //327 - 8
            _oRemessaCobranca.Append(" ".PadLeft(30, ' ')); //335 - 30
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["dados_unidade"].ToString()).ToUpper().PadRight(30, ' ')); //365 - 30
            //Numero Sequencial de Registro    395-400
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }

        /// <summary>
        /// Writes an optional type "2" line for carteira "09" or "19". It holds up to four messages
        /// of 80 characters, an insurance offer block or blanks, and the receipt's carteira,
        /// agency, account and bank number. It shares _SequencialCobranca with the detail lines.
        /// </summary>
        public void MensagensCobranca400(DataRow oRecs)
        {
            string vpsModal = oRecs["carteira"].ToString();

            if (vpsModal != "09" && vpsModal != "19")
                return;

            int vpnRecibo = Convert.ToInt32(oRecs["Recibo"]);
            // Messages are matched on the receipt number and sorted by nro_item, which fixes which
            // four are written.
            DataRow[] oMsgs = _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + vpnRecibo, "nro_item");

            decimal dSeguro = 0;
            if (Convert.IsDBNull(oRecs["vr_oferta_seguro"]) == false)
            {
                dSeguro = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
            }

            decimal dDesc = 0;
            if (Convert.IsDBNull(oRecs["Vr_desconto"]) == false)
            {
                dDesc = Convert.ToDecimal(oRecs["vr_desconto"]);
            }

            // With no insurance, no discount and no messages, no line is written and no sequence
            // number is used.
            if (dSeguro == 0 && dDesc == 0 && oMsgs.Length == 0)
            {
                return;
            }

            string[] sMsgs = { "", "", "", "" };
            int j = 0;
            // At most four messages are kept, and extras are ignored. Unused slots stay empty and
            // become 80 spaces below.
            foreach (DataRow sMsg in oMsgs)
            {
                sMsgs[j] = sMsg["msg"].ToString();
                j++;
                if (j >= 4)
                {
                    break;
                }
            }

            string sDtaLimOferta = string.Empty;

            // Only whether this string is empty is tested below. It marks that a discount date
            // exists; the formatted text itself is never written.
            if (Convert.IsDBNull(oRecs["data_desconto"]) == false)
            {
                sDtaLimOferta = Convert.ToDateTime(oRecs["data_desconto"]).ToString("dd/MM/yyyy");
            }

            _SequencialCobranca = (_SequencialCobranca + 1);
            _oRemessaCobranca.Append("2");
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(sMsgs[0].ToUpper()).PadRight(80, ' ').Substring(0, 80));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(sMsgs[1].ToUpper()).PadRight(80, ' ').Substring(0, 80));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(sMsgs[2].ToUpper()).PadRight(80, ' ').Substring(0, 80));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(sMsgs[3].ToUpper()).PadRight(80, ' ').Substring(0, 80));
            // The offer block is written only when all four conditions hold. Both branches fill
            // 6+13+6+13+7 = 45 positions, so the fields after them stay aligned.
            if (vpsModal == "09" && dSeguro != 0 && dDesc != 0 && sDtaLimOferta != string.Empty)
            {
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyy")); //322 - 6
                _oRemessaCobranca.Append(dSeguro.ToString().Replace(",", "").PadLeft(13, '0')); //328 - 13
                _oRemessaCobranca.Append(" ".PadLeft(6, ' ')); //341 - 6
                _oRemessaCobranca.Append(" ".PadLeft(13, ' ')); //347 - 13
                _oRemessaCobranca.Append(" ".PadLeft(7, ' ')); //360 - 7
            }
            else
            {
                _oRemessaCobranca.Append(" ".PadLeft(45, ' '));
            }
            _oRemessaCobranca.Append(vpsModal.PadLeft(3, '0'));
            _oRemessaCobranca.Append(oRecs["cod_agencia"].ToString().Trim());
            _oRemessaCobranca.Append(oRecs["conta_corrente"].ToString().Trim());
            _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadLeft(12, '0'));
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }

        /// <summary>
        /// Closes the 400 layout; its widths add up to 400. Its sequence number equals the total
        /// number of lines written, header included.
        /// </summary>
        public void TraillerCobranca400()
        {
            _SequencialCobranca = (_SequencialCobranca + 1);
            _oRemessaCobranca.Append("9"); //1 - 1
            _oRemessaCobranca.Append(" ".PadRight(100, ' ')); //2 - 100
            _oRemessaCobranca.Append(" ".PadRight(100, ' ')); //102 - 100
            _oRemessaCobranca.Append(" ".PadRight(100, ' ')); //202 - 100
            _oRemessaCobranca.Append(" ".PadRight(93, ' ')); //302 - 93
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0')); //395 - 6
        }

        /// <summary>
        /// Writes the 240-column file header. Its field widths add up to 240 when
        /// tipo_inscricao_cedente is one character.
        /// </summary>
        private void HeaderCobranca240()
        {
            try
            {
                // The sequence is set to 0 and the header does not increment it, unlike the 400
                // layout, where the header takes number 1.
                _SequencialCobranca = 0;
                // Current local time as HHmmss with zero padding: 9:05:07 becomes "090507".
                string vpsHoraDet = (DateTime.Now.Hour.ToString()).PadLeft(2, '0') + (DateTime.Now.Minute.ToString()).PadLeft(2, '0') + (DateTime.Now.Second.ToString()).PadLeft(2, '0');

                //Código Banco
                _oRemessaCobranca.Append("237");
                //Lote Serv
                _oRemessaCobranca.Append("0000");
                //Serviço
                _oRemessaCobranca.Append("0");
                //Brancos
                _oRemessaCobranca.Append(" ".PadRight(9, ' '));
                //Tipo Insc Empre
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                //Num Insc Empre
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));
                //Cod Transmissor
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(20,'0'));
                //Cod Agenc
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(6,'0'));
                //Num cc
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(13,'0'));
                //Digito Verificador (DV) - vazio
                _oRemessaCobranca.Append(" ");

                //Nome Empre
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).ToUpper().PadRight(30, ' ').Substring(0, 30));
                //Nome Banco
                _oRemessaCobranca.Append("BRADESCO".PadRight(30, ' '));

                //Brancos
                _oRemessaCobranca.Append(" ".PadRight(10, ' '));
                //Cod Remessa/Retorno
                _oRemessaCobranca.Append("1");
                //Data Geração
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                //Hora Geração
                _oRemessaCobranca.Append(vpsHoraDet);
                //No seq da remessa
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(6,'0'));
                //versão layout arquivo
                _oRemessaCobranca.Append("084");
                //Unidade de Densidade
                _oRemessaCobranca.Append("01600");
                //Reservado - vazio
                _oRemessaCobranca.AppendLine(" ".PadRight(69, ' '));
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so callers receive a plain Exception.
                throw new Exception(ex.Message);
            }
        }
    }
}
