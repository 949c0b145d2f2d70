/*
 * Builds a salary-credit remittance file as fixed-width text and reads fixed-width return and
 * bank-statement files back into DataSet tables. Montar_Arquivo_CredSalario walks four related
 * tables: company rows, lots matched by convenio, A details matched by lot, and B details matched
 * by A. It writes header, lot header, segment A/B, lot trailer and file trailer records into the
 * shared _Arquivo builder. LerArquivo_CredSalario parses a return file line by line. Values from
 * the last file header and lot header are carried in local variables and tag each segment A row,
 * and occurrence codes are turned into text through Retorna_Ocorrencias. ValidaArquivo_Conciliacao
 * checks the first lines of a statement and sets ErroValidacaoRetorno on failure.
 * LerArquivo_Conciliacao then picks the 200- or 240-column parser by the record length the caller
 * passes, and both parsers fill the same header and transacao table shapes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// Bank implementation of IBancos whose bank code is 275, although every record it generates
    /// starts with "356" and the 240-column statement reader rewrites 275 to 356.
    /// </summary>
    public class BancoReal:IBancos
    {
        /// <summary>
        /// Fixed by the constructor and exposed read-only through Nome_Banco.
        /// </summary>
        private string _Nome_Banco = string.Empty;
        /// <summary>
        /// Fixed at 275 by the constructor and exposed read-only through Codigo_Banco.
        /// </summary>
        private int _Codigo_Banco;
        private DateTime _Data_Arquivo;
        private DateTime _Data_Credito;
        private int _Tamanho_Linha;
        /// <summary>
        /// Message left by the last failed validation; a successful validation does not clear it,
        /// so read it only after a validation returned false.
        /// </summary>
        private string _ErroValidacaoRetorno = string.Empty;
        /// <summary>
        /// Filled only through the write-only odsBaixa property and handed back unchanged by
        /// LerRetornoCobranca(DataRow[]).
        /// </summary>
        private DataSet _odsBaixa;
        /// <summary>
        /// Output buffer of Montar_Arquivo_CredSalario, replaced at the start of each call; because
        /// it is an instance field, two overlapping calls on one instance would write into the same
        /// builder.
        /// </summary>
        private StringBuilder _Arquivo;
        private int _Tipo_Arquivo_Retorno;

        /// <summary>
        /// Construtor
        /// </summary>
        public BancoReal()
        {            
            // Codigo_Banco reports this value, while the generated salary-credit records carry
            // "356" as their bank field.
            _Codigo_Banco = 275;
            _Nome_Banco = "Banco Real";

        }

        public int Codigo_Banco
        {
            get
            {
               return _Codigo_Banco;
            }

        }

        public DateTime Data_Arquivo
        {
            get
            {
                return _Data_Arquivo;
            }
            set
            {
                _Data_Arquivo = value;
            }

        }

        public DateTime Data_Credito
        {
            get
            {
                return _Data_Credito;
            }
            set
            {
                _Data_Credito = value;
            }

        }

        public int Tamanho_Linha
        {
            get
            {
                return _Tamanho_Linha;
            }
            set
            {
                _Tamanho_Linha = value;
            }
        }
        public string Nome_Banco
        {
            get
            {
                return _Nome_Banco;
            }
        }
        /// <summary>
        /// Holds Portuguese text set by ValidaArquivo_Conciliacao or Valida_Arq_Retorno when they
        /// return false; it is empty until one of them fails.
        /// </summary>
        public string ErroValidacaoRetorno
        {
            get
            {
                return _ErroValidacaoRetorno;
            }
        }
        /// <summary>
        /// Set-only; the DataSet given here is what LerRetornoCobranca(DataRow[]) returns, so it
        /// must be assigned before that call or the result is null.
        /// </summary>
        public DataSet odsBaixa
        {
            set
            {
                _odsBaixa = value;
            }
        }
        public int Tipo_Arquivo_Retorno
        {
            get
            {
                return _Tipo_Arquivo_Retorno;
            }
            set
            {
                _Tipo_Arquivo_Retorno = value;
            }
        }

        public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
        {
            throw new NotImplementedException();
        } 
          
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
        {
            throw new NotImplementedException();
        }
        
        public DataTable LerArquivo(Stream Arquivo)
        {
           
            throw new NotImplementedException();
        }

        /// <summary>
        /// Expects oDs.Tables[0] with one row per file block and a nro_arquivo column in its first
        /// row, and Tables[1] to Tables[3] holding lots, A details and B details linked by the
        /// Select filters below. Each Tables[0] row produces one complete block from file header to
        /// file trailer, all appended to one builder and returned as a single Arquivos_Gerados. An
        /// empty Tables[0] fails at Rows[0] and surfaces as a plain Exception from the catch below.
        /// </summary>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            
            try
            {
                _Arquivo = new StringBuilder(string.Empty);

                // Running number that starts at the first row's nro_arquivo and grows by one per
                // record written except file trailers; it is printed in each file header and
                // returned with the result. Example: nro_arquivo 10, one lot with two A rows and
                // no B rows gives header 000010, then 11, 12, 13, 14, 15 after lot header, A, A
                // and lot trailer, and 15 is returned.
                int nSeqArquivo = Convert.ToInt32(oDs.Tables[0].Rows[0]["nro_arquivo"].ToString());
                // Counts the records of the current block except its trailer; the file trailer
                // prints it plus one and then resets it.
                int nSeqlinha = 0;
                
                // A second Tables[0] row starts a new block in the same text, and its header
                // prints the sequence number left over from the previous block, not nro_arquivo
                // again.
                foreach (DataRow dr in oDs.Tables[0].Rows)
                {
                    //HEADER ARQ
                    string cBranco = string.Empty;

                    //Valor Padrao                    
                    _Arquivo.AppendFormat("{0}", "356");
                    // Lot field "0000" and record type "0" at index 7 mark the file header;
                    // LerArquivo_CredSalario recognises the header by that "0" at index 7.
                    _Arquivo.AppendFormat("{0}", "0000");
                    _Arquivo.AppendFormat("{0}", "0");
                    _Arquivo.AppendFormat("{0}", (cBranco.PadRight(9, ' ')));
                    _Arquivo.AppendFormat("{0}", dr["tp_inscr"].ToString());
                    // Left-padded with zeros to 14 and cut from the left end, so "12345" becomes
                    // "00000000012345" and a longer value loses its trailing characters.
                    _Arquivo.AppendFormat("{0}", dr["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                    // Padded but not cut, so a convenio longer than 20 characters widens the
                    // record and shifts every later column; LerArquivo_CredSalario reads this
                    // field at index 32 for 20 characters.
                    _Arquivo.AppendFormat("{0}", dr["convenio"].ToString().Trim().PadRight(20, ' '));
                    // The Utility.SoNumeros result is zero-padded and cut to exactly 5, and the
                    // blank after it keeps the account at index 58 where the reader looks for it.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr["agencia_salario"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));
                    _Arquivo.AppendFormat("{0}", cBranco.PadRight(1, ' '));                              
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr["conta_salario"].ToString().Trim(), 13).PadLeft(13, '0').Substring(0, 13));
                    _Arquivo.AppendFormat("{0}", cBranco.PadRight(1, ' '));
                    // Substring(0, 30) runs after Utility.RetiraCaracteresEspeciais, so it throws
                    // ArgumentOutOfRangeException if the returned string is shorter than 30.
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", "BANCO REAL".PadRight(30,' '));
                    _Arquivo.AppendFormat("{0}", cBranco.PadRight(10, ' '));
                    _Arquivo.AppendFormat("{0}", "1");
                    // Generation date as ddMMyyyy at index 143, the position
                    // LerArquivo_CredSalario parses as the header date.
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(dr["data_geracao"]).ToString("ddMMyyyy"));
                    // Wall-clock time at generation, so two runs over the same data give different
                    // text.
                    _Arquivo.AppendFormat("{0}", DateTime.Now.ToString("HHmmss"));
                    // Zero-padded to six digits but not cut; a sequence above 999999 lengthens the
                    // line.
                    _Arquivo.AppendFormat("{0}",  Convert.ToString(nSeqArquivo).PadLeft(6,'0'));
                    _Arquivo.AppendFormat("{0}", "040");
                    _Arquivo.AppendFormat("{0}", "01600");
                    _Arquivo.AppendFormat("{0}", cBranco.PadRight(20, ' '));  
                    // Padded to 20 without a cut, like the convenio field.
                    _Arquivo.AppendFormat("{0}", dr["uso_empresa"].ToString().Trim().PadRight(20, ' '));
                    _Arquivo.AppendFormat("{0}", cBranco.PadRight(29, ' '));       
                    
                    // Each record ends with Environment.NewLine, which is the separator
                    // StreamReader.ReadLine splits on when such a file is read back.
                    _Arquivo.AppendLine();

                    //Contador de Lote
                    int nLote = 0;
                    // nLote, declared just above, restarts at zero for every block, numbers the
                    // lots of that block and ends as the lot count printed in the file trailer.
                    nSeqArquivo++;
                    nSeqlinha++;
                    // The filter wraps convenio in single quotes, so a convenio containing a quote
                    // makes Select throw; matching lots are written in the order Select returns
                    // them.
                    foreach (DataRow dr1 in oDs.Tables[1].Select("convenio = '" + dr["convenio"].ToString() + "'"))
                    {
                        // The first lot of a block is 1 and is printed as 0001 in the lot header,
                        // its details and its trailer.
                        nLote++;
                        // Sum of the A amounts of this lot, written in the lot trailer; it starts
                        // at zero for each lot, so an empty lot totals zero.
                        decimal nValorLote = 0;

                        //HEADER LOTE
                        _Arquivo.AppendFormat("{0}", "356");
                        // Lot number zero-padded to 4 but not cut here, unlike the detail records
                        // that cut it to 4.
                        _Arquivo.AppendFormat("{0}", Convert.ToString(nLote).PadLeft(4, '0'));
                        _Arquivo.AppendFormat("{0}", "1");
                        _Arquivo.AppendFormat("{0}", "C");
                        _Arquivo.AppendFormat("{0}", "30");
                        // Written as stored at index 11; LerArquivo_CredSalario reads two
                        // characters there and names 01, 02 and 03 as C/C, OP and DOC/TED.
                        _Arquivo.AppendFormat("{0}", dr1["tipo_pagto"].ToString());
                        _Arquivo.AppendFormat("{0}", "030");
                        _Arquivo.AppendFormat("{0}", " ");
                        _Arquivo.AppendFormat("{0}", dr1["tp_inscr"].ToString());                        
                        // Same CNPJ layout as the file header, starting at index 18 where the
                        // reader takes the employer number.
                        _Arquivo.AppendFormat("{0}", dr1["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                        _Arquivo.AppendFormat("{0}", dr1["convenio"].ToString().Trim().PadRight(20, ' '));                                                
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr1["agencia_salario"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));
                        _Arquivo.AppendFormat("{0}", " ");                        
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr1["conta_salario"].ToString().Trim(), 13).PadLeft(13, '0').Substring(0, 13));
                        _Arquivo.AppendFormat("{0}", " ");                        
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr1["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                        _Arquivo.AppendFormat("{0}", cBranco.PadRight(40, ' '));                        
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr1["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                        // The address number is right-padded with spaces here, whereas the B
                        // segment zero-pads it on the left.
                        _Arquivo.AppendFormat("{0}", dr1["numero_ender"].ToString().Trim().PadRight(5,' ').Substring(0, 5));
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr1["complemento"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr1["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));
                        // Postal code zero-padded on the left here, whereas the B segment pads it
                        // with spaces on the right.
                        _Arquivo.AppendFormat("{0}", dr1["cep"].ToString().Trim().PadLeft(8,'0').Substring(0,8));
                        _Arquivo.AppendFormat("{0}", dr1["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));                        
                        _Arquivo.AppendFormat("{0}", cBranco.PadRight(8, ' '));                        
                        _Arquivo.AppendFormat("{0}", cBranco.PadRight(10, ' '));                          
                        // Record width depends on every field above keeping its fixed length; the
                        // reader addresses columns by absolute index.
                        _Arquivo.AppendLine();

                        // Position of a record inside the lot, shared by A and B records: one A
                        // with two B rows gives A 00001, B 00002, B 00003, and the next A gets
                        // 00004.
                        int nLinha = 1;
                        nSeqArquivo++;
                        nSeqlinha++;
                        // Links details to the lot by convenio, company agency, company account
                        // and payment type, each compared as a quoted string.
                        foreach (DataRow dr2 in oDs.Tables[2].Select("convenio = '" + dr1["convenio"].ToString() + "' and agencia_emp = '" + dr1["agencia_salario"].ToString() + "' and conta_emp = '" + dr1["conta_salario"].ToString() + "' and tipo_pagto = '" + dr1["tipo_pagto"].ToString() + "'"))
                        {
                            //GERA DETALHES
                            _Arquivo.AppendFormat("{0}", "356");
                            // Lot number and record type "3" at index 7; the reader treats "3"
                            // with "A" at index 13 as a payment detail.
                            _Arquivo.AppendFormat("{0}", Convert.ToString(nLote).PadLeft(4, '0').Substring(0,4));
                            _Arquivo.AppendFormat("{0}", "3");
                            // Sequence inside the lot, zero-padded and cut to five digits.
                            _Arquivo.AppendFormat("{0}", Convert.ToString(nLinha).PadLeft(5, '0').Substring(0, 5));
                            _Arquivo.AppendFormat("{0}", "A");
                            _Arquivo.AppendFormat("{0}", "0");
                            _Arquivo.AppendFormat("{0}", "00");
                            _Arquivo.AppendFormat("{0}", "000");
                            // Destination bank, agency and account, each passed through
                            // Utility.SoNumeros and then forced to 3, 5 and 13 characters.
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr2["banco_destino"].ToString().Trim(), 3).PadLeft(3, '0').Substring(0, 3));   
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr2["agencia"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));   
                            _Arquivo.AppendFormat("{0}", " ");   
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr2["conta"].ToString().Trim(), 13).PadLeft(13, '0').Substring(0, 13));   
                            _Arquivo.AppendFormat("{0}", " ");   
                            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr2["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));   
                            // Company reference cut to 20, placing the credit date at index 93
                            // where the reader parses it.
                            _Arquivo.AppendFormat("{0}", dr2["uso_empresa"].ToString().Trim().PadRight(20, ' ').Substring(0, 20));
                            // Credit date as ddMMyyyy, parsed back by the reader as dd/MM/yyyy.
                            _Arquivo.AppendFormat("{0}", Convert.ToDateTime(dr2["data_credito"]).ToString("ddMMyyyy"));
                            _Arquivo.AppendFormat("{0}", "BRL");
                            _Arquivo.AppendFormat("{0}", "000000000000000");
                            // Amount with implied cents: the text of the stored value loses its
                            // commas and is zero-padded to 15, so 1234,50 becomes 000000000123450.
                            // This works only when the value renders with a comma and two
                            // decimals; the reader inserts a comma before the last two digits.
                            _Arquivo.AppendFormat("{0}", dr2["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15)); 
                            _Arquivo.AppendFormat("{0}", cBranco.PadLeft(20, ' '));
                            _Arquivo.AppendFormat("{0}", "0".PadLeft(8, '0'));
                            _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                            _Arquivo.AppendFormat("{0}", cBranco.PadLeft(40, ' '));

                            // Payment types 03 and 41 get the code 06 in this two-character field,
                            // and any other type leaves it blank.
                            if(dr2["tipo_pagto"].ToString().Trim() == "03" || dr2["tipo_pagto"].ToString().Trim() == "41")
                                _Arquivo.AppendFormat("{0}", "06");
                            else
                                _Arquivo.AppendFormat("{0}", cBranco.PadLeft(2, ' '));

                            _Arquivo.AppendFormat("{0}", cBranco.PadLeft(10, ' '));
                            _Arquivo.AppendFormat("{0}", "0");
                            _Arquivo.AppendFormat("{0}", cBranco.PadLeft(10, ' '));
                            _Arquivo.AppendLine();

                            // Converted from the same string with the current culture, so the lot
                            // total matches the amounts printed when that culture parses its own
                            // output.
                            nValorLote += Convert.ToDecimal(dr2["valor"].ToString());

                            // Advancing before the B loop gives the first B record the number
                            // right after its A.
                            nLinha ++;
                            nSeqArquivo++;
                            nSeqlinha++;

                            // Only convenio is quoted; the other five values are inserted bare
                            // into the filter, so each must form a valid literal for the Select
                            // expression, and an empty one makes it throw.
                            foreach (DataRow dr3 in oDs.Tables[3].Select("convenio = '" + dr2["convenio"].ToString() + "' and agencia_emp = " + dr2["agencia_emp"].ToString() + " and conta_emp = " + dr2["conta_emp"].ToString() +
                                                                          " and tipo_pagto = " + dr2["tipo_pagto"].ToString() + " and empresa = " + dr2["empresa"].ToString() + " and funcionario = " + dr2["funcionario"].ToString()))
                            {
                                //Detalhe2
                                _Arquivo.AppendFormat("{0}", "356");
                                // B records reuse the lot number and record type "3" but carry "B"
                                // at index 13, which the return reader skips.
                                _Arquivo.AppendFormat("{0}", Convert.ToString(nLote).PadLeft(4, '0').Substring(0, 4));
                                _Arquivo.AppendFormat("{0}", "3");
                                // Continues the numbering after the A record, one number per B
                                // row.
                                _Arquivo.AppendFormat("{0}", Convert.ToString(nLinha).PadLeft(5, '0').Substring(0, 5));
                                _Arquivo.AppendFormat("{0}", "B");
                                _Arquivo.AppendFormat("{0}", cBranco.PadLeft(3, ' '));
                                _Arquivo.AppendFormat("{0}", "1");
                                // Beneficiary CPF zero-padded on the left to 14 characters.
                                _Arquivo.AppendFormat("{0}", dr3["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr3["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                                // Address number zero-padded on the left here, unlike the lot
                                // header.
                                _Arquivo.AppendFormat("{0}", dr3["numero_ender"].ToString().Trim().PadLeft(5,'0').Substring(0,5));
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr3["compl_ender"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));                                
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr3["bairro"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(dr3["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));
                                // Postal code space-padded on the right here, unlike the lot
                                // header.
                                _Arquivo.AppendFormat("{0}", dr3["cep"].ToString().Trim().PadRight(8, ' ').Substring(0, 8));                                
                                _Arquivo.AppendFormat("{0}", dr3["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));
                                _Arquivo.AppendFormat("{0}", Convert.ToDateTime(dr3["data_credito"]).ToString("ddMMyyyy"));
                                // Same implied-cents encoding as the A amount; B amounts do not
                                // enter nValorLote.
                                _Arquivo.AppendFormat("{0}", dr3["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                // Right-aligned with leading spaces and cut to 15 characters, so
                                // the record keeps its width.
                                _Arquivo.AppendFormat("{0}", dr3["uso_empresa"].ToString().Trim().PadLeft(15,' ').Substring(0, 15));
                                _Arquivo.AppendFormat("{0}", "0");
                                _Arquivo.AppendFormat("{0}", cBranco.PadLeft(14, ' '));                                                              
                                _Arquivo.AppendLine();

                                // Each B record takes the next in-lot number and also counts
                                // toward the file totals.
                                nLinha++;
                                nSeqArquivo++;
                                nSeqlinha++;
                            }                            
                        }

                        //TRAILLER LOTE
                        _Arquivo.AppendFormat("{0}", "356");
                        // The lot trailer is written even when no detail matched the lot.
                        _Arquivo.AppendFormat("{0}", Convert.ToString(nLote).PadLeft(4, '0').Substring(0, 4));
                        _Arquivo.AppendFormat("{0}", "5");
                        _Arquivo.AppendFormat("{0}", cBranco.PadLeft(9, ' '));
                        // After the loop nLinha equals one more than the A and B records written,
                        // so adding one counts header, details and trailer. Example: one A and one
                        // B leave nLinha at 3 and print 000004; an empty lot prints 000002.
                        _Arquivo.AppendFormat("{0}", Convert.ToString(nLinha + 1).PadLeft(6, '0').Substring(0, 6));
                        // Lot total with commas stripped and zero-padded to 18, so a total of
                        // 1500,75 becomes 000000000000150075.
                        _Arquivo.AppendFormat("{0}", nValorLote.ToString().Replace(",", string.Empty).PadLeft(18, '0').Substring(0, 18));
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(18, '0'));
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(6, '0'));
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(165, ' '));
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(10, ' '));
                        _Arquivo.AppendLine();

                        // The lot trailer counts toward both the file sequence and the block's
                        // record count.
                        nSeqArquivo++;
                        nSeqlinha++;
                    }                     

                    //TRAILLER ARQ
                    _Arquivo.AppendFormat("{0}", "356");
                    // Lot "9999" and record type "9" mark the file trailer, which the return
                    // reader skips.
                    _Arquivo.AppendFormat("{0}", "9999");
                    _Arquivo.AppendFormat("{0}", "9");
                    _Arquivo.AppendFormat("{0}", cBranco.PadLeft(9, ' '));
                    // Number of lots written in this block, taken from nLote after the loop.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(nLote).PadLeft(6, '0').Substring(0,6));
                    // Counts every record of the block including this trailer. Example: header,
                    // one lot header, one A and one lot trailer leave nSeqlinha at 4 and print
                    // 000005.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(nSeqlinha + 1).PadLeft(6, '0').Substring(0, 6));
                    _Arquivo.AppendFormat("{0}", "000000");
                    _Arquivo.AppendFormat("{0}", cBranco.PadLeft(205, ' '));
                    _Arquivo.AppendLine();
                    // Only the per-block record count restarts; nSeqArquivo keeps running into the
                    // next block.
                    nSeqlinha = 0;
                }


                // One Arquivos_Gerados holds the whole text, with the final running sequence
                // number and an empty second argument.
                return new List<Arquivos_Gerados>()
                {
                    new Arquivos_Gerados(nSeqArquivo,"",_Arquivo.ToString())
                };

               
            }
            catch (System.Exception ex)
            {
                // Only the message survives the rethrow, so callers receive a plain Exception
                // without the original type or stack trace.
                throw new System.Exception(ex.Message);
            }

       }
        
        /// <summary>
        /// Reads lines of a return file in the layout written by Montar_Arquivo_CredSalario and
        /// returns tables header, header_lote, segmento and empresa at indexes 0 to 3. Lines are
        /// sorted by the character at index 7: "0" file header, "1" lot header, and "3" with "A" at
        /// index 13 for a payment; other records are ignored. Every line must have at least 8
        /// characters, and the finally block closes the reader, which also closes the caller's
        /// stream.
        /// </summary>
        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {            
            StreamReader oSR = null;
            DataSet oDs = null;
            
            try
            {
                //variaveis auxiliares
                string sHeader = string.Empty;
                // Character at index 142 of the last file header; Montar_Arquivo_CredSalario
                // writes "1" there, and a "1" makes segment rows skip occurrence decoding.
                string cTipoer = string.Empty;
                // Holds the company agency of the previous lot header, not a convenio, and fills
                // AGENCIA_EMPRE of later segment rows.
                string convenioAnt = string.Empty;
                string contaEmpAnt = string.Empty;
                string cTipoPagto = string.Empty;

                // Tables are created here but added to the DataSet only after the whole file
                // parses, so a failure midway returns nothing.
                oDs = new DataSet();

                //Montagem da tabela Header
                DataTable dtB = new DataTable();
                // One row per file header.
                dtB.TableName = "header";
                dtB.Columns.Add("CONVENIO");
                dtB.Columns.Add("AGENCIA");
                dtB.Columns.Add("CONTA");
                dtB.Columns.Add("NOME");
                // Typed as DateTime, so each header's date string must parse before the row can be
                // added.
                dtB.Columns.Add("DATA_GERACAO", Type.GetType("System.DateTime"));
                dtB.Columns.Add("REMESSA_RETORNO");
              
                //Montagem da tabela Header de lote
                DataTable dtC = new DataTable();
                dtC.TableName = "header_lote";
                dtC.Columns.Add("CONVENIO");
                dtC.Columns.Add("NOME");
                dtC.Columns.Add("CGC");
                dtC.Columns.Add("AGENCIA");
                dtC.Columns.Add("CONTA");

                //Montagem da tabela Segmentos
                DataTable dtD = new DataTable();
                dtD.TableName = "segmento";
                // One row per segment A, tagged with the convenio, company agency, company account
                // and payment label of the file and lot headers read before it.
                dtD.Columns.Add("CONVENIO");                
                dtD.Columns.Add("AGENCIA_EMPRE");
                dtD.Columns.Add("CONTA_EMPRE");
                dtD.Columns.Add("FORMA_PAGTO");
                dtD.Columns.Add("NOME");
                dtD.Columns.Add("AGENCIA");
                dtD.Columns.Add("CONTA");
                dtD.Columns.Add("DATA_PAGTO", Type.GetType("System.DateTime"));
                dtD.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                dtD.Columns.Add("EMPRESA");                
                dtD.Columns.Add("FUNC");                
                dtD.Columns.Add("OCORRENCIAS");

                //Montagem da tabela de empresa
                DataTable dtE = new DataTable();
                // One row per distinct company code seen in segment A records; only CODIGO is
                // filled and NOME stays null.
                dtE.TableName = "empresa";
                dtE.Columns.Add("CODIGO");
                dtE.Columns.Add("NOME");
                                
                //Instancia o Stream Reader
                oSR = new StreamReader(Arquivo);

                // A blank or short line, including a trailing empty line, throws at the
                // Substring(7, 1) test.
                while (!oSR.EndOfStream)    
                {
                    //Bufferiza registro a registro
                    string linha1 = oSR.ReadLine();

                    //Pega o arquivo de header e o popula
                    if (linha1.Substring(7, 1).Trim() == "0")
                    {
                        // Clearing the previous account makes the first lot header after every
                        // file header add a header_lote row.
                        contaEmpAnt = string.Empty;
                        // Column positions match the file header written by
                        // Montar_Arquivo_CredSalario: convenio at 32, agency at 52, account at 58
                        // and name at 72.
                        string convenio = linha1.Substring(32, 20).Trim();
                        string agencia = linha1.Substring(52, 6).Trim();
                        string conta = linha1.Substring(58, 13).Trim();
                        string nome = linha1.Substring(72, 30).Trim();
                        // The agency read spans six characters, taking in the separator blank,
                        // which Trim removes.
                        string data = linha1.Substring(143, 8).Trim();
                        // Stored as REMESSA_RETORNO and decides, for the rest of the file, whether
                        // occurrences are decoded.
                        cTipoer = linha1.Substring(142, 1).Trim();
                        // ddMMyyyy digits become dd/MM/yyyy and are parsed with the current
                        // culture, so this needs a culture that reads the day first.
                        DateTime dtData = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4));

                        // Row values are positional and follow the column order declared above.
                        dtB.Rows.Add(new object[] { convenio, agencia, conta, nome, dtData, cTipoer });
                        // Every following segment A row gets this convenio until the next file
                        // header.
                        sHeader = convenio;

                    }
                    //Pega o arquivo de header de lote e o popula
                    else if (linha1.Substring(7, 1).Trim() == "1")
                    {
                        // Lot header fields use the same positions as the file header, plus the
                        // employer number at 18 and the payment code at 11.
                        string convenio = linha1.Substring(32, 20).Trim();
                        string nome = linha1.Substring(72, 30).Trim();
                        string empregador = linha1.Substring(18, 14).Trim();
                        string agenciaEmp = linha1.Substring(52, 6).Trim();
                        string contaEmp = linha1.Substring(58, 13).Trim();
                        // Two characters at index 11, where the generator writes tipo_pagto.
                        string codPagto = linha1.Substring(11, 2).Trim();
                        // Codes other than 01, 02 and 03 leave cTipoPagto at the previous lot's
                        // label, or empty before the first.
                        if (codPagto == "01")
                            cTipoPagto = "C/C";
                        else if (codPagto == "02")
                            cTipoPagto = "OP";
                        else if (codPagto == "03")
                            cTipoPagto = "DOC/TED";

                        // A new header_lote row is added for the first lot after a file header,
                        // and later only when the agency or account differs from the previous lot;
                        // lots that differ only in payment type share one row.
                        if (contaEmpAnt == "")
                        {
                            dtC.Rows.Add(new object[] { convenio, nome, empregador, agenciaEmp, contaEmp });
                        }
                        else
                        {
                            //Quebra do convenio, agencia e conta empresa
                            if (convenioAnt != agenciaEmp || contaEmpAnt != contaEmp)
                                dtC.Rows.Add(new object[] { convenio, nome, empregador, agenciaEmp, contaEmp });
                                                       
                        }

                        // Both trackers end up equal to this lot's agency and account, the values
                        // the segment rows below copy.
                        if (convenioAnt != agenciaEmp)
                            convenioAnt = agenciaEmp;

                        // Kept non-empty after the first lot, so later lots go through the change
                        // test rather than being added unconditionally.
                        if (contaEmpAnt != contaEmp)
                            contaEmpAnt = contaEmp;
                    }
                    //Pega o arquivo de segmento e o popula
                    else if (linha1.Substring(7, 1).Trim() == "3" && linha1.Substring(13, 1).Trim() == "A")
                    {
                        //Valores iniciais das variaveis
                        string aux = string.Empty;

                        // Segment A positions match the generator: agency at 23, account at 29,
                        // name at 43, credit date at 93 and amount at 119.
                        string nome = linha1.Substring(43, 30).Trim();
                        string agencia = linha1.Substring(23, 6).Trim();
                        string conta = linha1.Substring(29, 13).Trim();                        
                        // Credit date parsed the same day-first way as the header date.
                        string data = linha1.Substring(93, 8).Trim();
                        DateTime dtData = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4));
                        // Fifteen digits with implied cents; a field that trims to fewer than two
                        // characters makes the Insert below throw.
                        string cValor = linha1.Substring(119, 15).Trim();
                        //Converte o string para decimal
                        cValor = cValor.Insert(cValor.Length - 2, ",");
                        decimal nValor = Convert.ToDecimal(cValor);
                        // Company code at 134 and employee code at 138; both fall in the area the
                        // generator fills with blanks, so remittance files produced here give
                        // empty values.
                        string sEmpresa = linha1.Substring(134, 4).Trim();
                        string sFunc = linha1.Substring(138, 6).Trim();

                        // Last ten columns of the record, holding two-character occurrence codes.
                        string ocorrencias = linha1.Substring(230, 10).Trim();

                        // Offset into the occurrence text, advanced two characters per code.
                        int i_Cont = 0;

                        // A file header with "1" at index 142 skips decoding, and those rows get
                        // an empty OCORRENCIAS.
                        if (cTipoer != "1")
                        {
                            //Tratamento da ocorrencias, entra somente se existir ocorrencias para a linha
                            if (ocorrencias.Length >= 2)
                            {
                                // Starts at a dummy non-terminator so the loop body runs at least
                                // once.
                                string codAux = "1";

                                //Entra enquanto for diferente do codigo padrão de encerramento                            
                                while (codAux != "@@" && codAux != "")
                                {
                                    // Loop ends at the end of the trimmed text or at the code
                                    // "@@"; an odd length leaves a single character, and
                                    // Substring(i_Cont, 2) then throws.
                                    codAux = string.Empty;
                                    //Validalção quando chega no final do texto de ocorrência, para que não gere a exceção por implementar uma linha fora do traçado do texto.
                                    if ((ocorrencias.Length - i_Cont) == 0)
                                        codAux = "@@";
                                    else
                                    {
                                        // Codes are read in pairs from the start: "AGAN" yields AG
                                        // and then AN.
                                        codAux = ocorrencias.Substring(i_Cont, 2);
                                        // The "@@" code is not described; it only stops the loop.
                                        if (codAux != "@@")
                                        {
                                            // The first pair is added without a separator and
                                            // later ones are joined with " ; ", so "AGAN" gives
                                            // the AG text, " ; ", then the AN text. An unknown
                                            // code adds an empty description.
                                            if (i_Cont == 0)
                                                aux += Retorna_Ocorrencias(codAux);
                                            else
                                                aux = aux + " ; " + Retorna_Ocorrencias(codAux);
                                        }

                                        // Moves to the next pair even after "@@", which ends the
                                        // loop at its next test.
                                        i_Cont = i_Cont + 2;
                                    }

                                }
                            }

                            // The row values are the file convenio, then the previous lot's agency
                            // and account and its payment label, then this line's fields, matching
                            // the segmento column order.
                            dtD.Rows.Add(new object[] { sHeader, convenioAnt, contaEmpAnt, cTipoPagto, nome, agencia, conta, dtData, nValor, sEmpresa, sFunc, aux });
                        }
                        else
                            dtD.Rows.Add(new object[] { sHeader, convenioAnt, contaEmpAnt, cTipoPagto, nome, agencia, conta, dtData, nValor, sEmpresa, sFunc, "" });

                        // Adds each company code once; the code is quoted into the filter, so one
                        // containing a quote would make Select throw.
                        if (dtE.Select("CODIGO = '" + sEmpresa + "'").Length == 0)
                        {
                            dtE.Rows.Add(new object[] { sEmpresa });
                        }

                    }
                }

                // Added order gives header, header_lote, segmento and empresa at indexes 0 to 3.
                oDs.Tables.Add(dtB);
                oDs.Tables.Add(dtC);
                oDs.Tables.Add(dtD);
                oDs.Tables.Add(dtE);
               
                return oDs;       
                       
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so parse errors from any line surface as a plain
                // Exception.
                throw new Exception(ex.Message);
            }
            finally
            {
                //Libera o StreamReader do arquivo
                oSR.Close();
                // Clearing the local after the return value was taken leaves the DataSet already
                // handed to the caller unchanged.
                oDs = null;
            }
                       
        }

        /// <summary>
        /// Maps a two-character occurrence code from a return line to its Portuguese description
        /// and returns an empty string for any code not listed, which the caller appends as an
        /// empty entry.
        /// </summary>
        private string Retorna_Ocorrencias(string sCod)
        {
            ///TRATAMENTO DA OCORRENCIA
            switch (sCod)
            {
                case "00":  return "Crédito ou Débito Efetivado \uDBC0\uDCC6 Este código indica que o pagamento foi confirmado";
                case "01":  return "Insuficiência de Fundos - Débito Não Efetuado";
                case "02":  return "Crédito ou Débito Cancelado pelo Pagador/Credor";
                case "03":  return "Débito Autorizado pela Agência - Efetuado";
                case "HA":  return "Lote Não Aceito";
                case "HB":  return "Inscrição da Empresa Inválida para o Contrato";
                case "HC":  return "Convênio com a Empresa Inexistente/Inválido para o Contrato";
                case "HD":  return "Agência/Conta Corrente da Empresa Inexistente/Inválido para o Contrato";
                case "HE":  return "Tipo de Serviço Inválido para o Contrato";
                case "HF":  return "Conta Corrente da Empresa com Saldo Insuficiente";
                case "HG":  return "Lote de Serviço Fora de Seqüência";
                case "HH":  return "Lote de Serviço Inválido";
                case "AA":  return "Controle Inválido";
                case "AB":  return "Tipo de Operação Inválido";
                case "AC":  return "Tipo de Serviço Inválido";
                case "AD":  return "Forma de Lançamento Inválida";
                case "AE":  return "Tipo/Número de Inscrição Inválido";
                case "AF":  return "Código de Convênio Inválido";
                case "AG":  return "Agência/Conta Corrente/DV Inválido";
                case "AH":  return "Nº Seqüencial do Registro no Lote Inválido";
                case "AI":  return "Código de Segmento de Detalhe Inválido";
                case "AJ":  return "Tipo de Movimento Inválido";
                case "AK":  return "Código da Câmara de Compensação do Banco Favorecido/Depositário Inválido";
                case "AL":  return "Código do Banco Favorecido ou Depositário Inválido";
                case "AM":  return "Agência Mantenedora da Conta Corrente do Favorecido Inválida";
                case "AN":  return "Conta Corrente/DV do Favorecido Inválido";
                case "AO":  return "Nome do Favorecido Não Informado";
                case "AP":  return "Data Lançamento Inválido";
                case "AQ":  return "Tipo/Quantidade da Moeda Inválido";
                case "AR":  return "Valor do Lançamento Inválido ou Valor Debitado Ultrapassa Limite Conveniado";
                case "AS":  return "Aviso ao Favorecido - Identificação Inválida";
                case "AT":  return "Tipo/Número de Inscrição do Favorecido/Contribuinte Inválido";
                case "AU":  return "Logradouro do Favorecido Não Informado";
                case "AV":  return "Nº do Local do Favorecido Não Informado";
                case "AW":  return "Cidade do Favorecido Não Informada";
                case "AX":  return "CEP/Complemento do Favorecido Inválido";
                case "AY":  return "Sigla do Estado do Favorecido Inválida";
                case "AZ":  return "Código/Nome do Banco Depositário Inválido";
                case "BA":  return "Código/Nome da Agência Depositária Não Informado";
                case "BB":  return "Seu Número Inválido ou Título já Existente";
                case "BC":  return "Nosso Número Inválido";
                case "BD":  return "Inclusão Efetuada com Sucesso";
                case "BE":  return "Alteração Efetuada com Sucesso";
                case "BF":  return "Exclusão Efetuada com Sucesso";
                case "BG":  return "Agência/Conta Impedida Legalmente";
                case "CA":  return "Código de Barras - Código do Banco Inválido";
                case "CB":  return "Código de Barras - Código da Moeda Inválido";
                case "CC":  return "Código de Barras - Dígito Verificador Geral Inválido";
                case "CD":  return "Código de Barras - Valor do Título Inválido";
                case "CE":  return "Código de Barras - Campo Livre Inválido";
                case "CF":  return "Valor do Documento Inválido";
                case "CG":  return "Valor do Abatimento Inválido";
                case "CH":  return "Valor do Desconto Inválido";
                case "CI":  return "Valor de Mora Inválido";
                case "CJ":  return "Valor da Multa Inválido";
                case "CK":  return "Valor do IR Inválido";
                case "CL":  return "Valor do ISS Inválido";
                case "CM":  return "Valor do IOF Inválido";
                case "CN":  return "Valor de Outras Deduções Inválido";
                case "CO":  return "Valor de Outros Acréscimos Inválido";
                case "CP":  return "Valor do INSS Inválido";
                case "IJ":  return "Competência / Período Referência / Período Apuração / Parcela inválida";
                case "IK":  return "Tributo não liquidável pelo Banco ou não conveniado";
                case "IL":  return "Código de Pagamento / Receita inválido";
                case "IS":  return "Concessionária não conveniada";
                case "IT":  return "Valor do Tributo inválido";
                case "IU":  return "Valor da Receita Bruta acumulada inválido";
                case "IV":  return "Número do documento origem / referência inválido";
                case "IW":  return "Código de Identificação do Contribuinte Inválida";
                case "IX":  return "Percentual Inválido";
                case "TA":  return "Lote Não Aceito - Totais do Lote com Diferença";
                case "YA":  return "Título Não Encontrado";
                case "YB":  return "Identificador Registro Opcional Inválido";
                case "YC":  return "Código Padrão Inválido";
                case "YD":  return "Código de Ocorrência Inválido";
                case "YE":  return "Complemento de Ocorrência Inválido";
                case "YF":  return "Alegação já Informada";
                case "ZA":  return "Agência / Conta do Favorecido Substituída";
                default:  return string.Empty;
            }

        }
                  
        /// <summary>
        /// Checks the first one or two lines to tell whether the stream is a statement file: 200
        /// columns need "04" at index 9 and "EXTRATO C/C" at index 11, and 240 columns need "0" at
        /// index 7 and "E" at index 8 of the next line. Any other first-line length fails.
        /// </summary>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            try
            {
                // Rewinding requires a seekable stream; a non-seekable one throws, and the
                // exception reaches the caller as a plain Exception.
                oArquivo.Position = 0;

                // The reader is not closed, so the stream stays open, but it has buffered ahead;
                // the position must be reset before the stream is handed to
                // LerArquivo_Conciliacao.
                StreamReader sr = new StreamReader(oArquivo);

                // An empty stream returns null here, and the Length check then throws instead of
                // returning false.
                string linha = sr.ReadLine();
                // Length comes from the first line only, so ReadLine must end it without trailing
                // characters for either layout to match.
                if (linha.Length == 200)
                {
                    // Both markers are compared after Trim, so padding spaces around them do not
                    // matter.
                    if (linha.Substring(9, 2).Trim() != "04" || linha.Substring(11, 15).Trim() != "EXTRATO C/C")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                }
                else if (linha.Length == 240)
                {
                    // The 240-column layout needs a file header, marked by "0" at index 7.
                    if (linha.Substring(7, 1).Trim() != "0")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }

                    linha = sr.ReadLine();
                    // The second line must carry "E" at index 8, the same marker
                    // LerArquivo_Conciliacao_240 demands of each type 1 record.
                    if (linha.Substring(8, 1).Trim() != "E")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                }
                else
                {
                    // Any first-line length other than 200 or 240 is rejected with the same
                    // message.
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                    return false;
                }

                // True only after every check of the chosen layout passed; ErroValidacaoRetorno
                // keeps whatever an earlier failure left.
                return true;
            }
            catch (Exception ex)
            {

                // Errors such as a null line come back as a plain Exception with the original
                // message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Chooses the parser by the record length the caller supplies rather than by reading the
        /// stream, so the value must match the file's real line length.
        /// </summary>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            try
            {
                // Both parsers return the same two table shapes, header and transacao.
                switch (Tam_Reg)
                {
                    case 200:
                        return LerArquivo_Conciliacao_200(Arquivo);
                    case 240:
                        return LerArquivo_Conciliacao_240(Arquivo);                    
                    // Unsupported lengths throw, and the catch below rewraps the message.
                    default:
                        throw new Exception("Layout não configurado");                        
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Reads a 200-column statement. The first line must be a valid header; after it, only
        /// lines starting with "1" become transactions, and the code at index 41 chooses opening
        /// balance (0), movement (1) or closing balance (2). Agency, account, record kind and file
        /// number come from the opening balance and repeat on the rows that follow it.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_200(Stream Arquivo)
        {
            //Arquivos layout de 200 para o extrato do banco Real
            StreamReader oSR = null;
            DataSet oDs = null;
            try
            {
                //variaveis auxiliares
                string linha = string.Empty;
                
                string sBanco = string.Empty;
                string sAgencia = string.Empty;
                string sContaCorrente = string.Empty;
                string sCategoria = string.Empty;
                string sCodigo = string.Empty;
                string sHistorico = string.Empty;
                string sTipoReg = string.Empty;
                string sNumArquivo = string.Empty;
                string sSinal = string.Empty;
                string sDoc = string.Empty;
                int nTamReg = 0;


                oDs = new DataSet();

                //Montagem da tabela Header
                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("BANCO");
                dtHeader.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("TAMANHO");

                //Montagem da tabela de transacao
                DataTable dtTrans = new DataTable();
                dtTrans.TableName = "transacao";
                dtTrans.Columns.Add("ID", Type.GetType("System.Int32"));
                dtTrans.Columns["ID"].AutoIncrement = true;
                dtTrans.Columns["ID"].AutoIncrementStep = 1;
                dtTrans.Columns["ID"].AutoIncrementSeed = 1;
                dtTrans.Columns.Add("BANCO");
                dtTrans.Columns.Add("AGENCIA");
                dtTrans.Columns.Add("DAC_AGENCIA");
                dtTrans.Columns.Add("CONTA_CORRENTE");
                dtTrans.Columns.Add("DAC_CONTA_CORRENTE");
                dtTrans.Columns.Add("NUMERO_ARQUIVO");
                dtTrans.Columns.Add("TIPO_REGISTRO");
                dtTrans.Columns.Add("DATA", Type.GetType("System.DateTime"));
                dtTrans.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                dtTrans.Columns.Add("SINAL");
                dtTrans.Columns.Add("CATEGORIA");
                dtTrans.Columns.Add("CODIGO");
                dtTrans.Columns.Add("HISTORICO");
                dtTrans.Columns.Add("DOCTO");
                dtTrans.Columns.Add("SEQ_REGISTRO");

                //Instancia o Stream Reader
                oSR = new StreamReader(Arquivo);

                //Captura dados do header segmento 0 do arquivo e valida.
                //=================================================================
                linha = oSR.ReadLine();

                // The header line must be exactly 200 characters or parsing stops with its length
                // in the message.
                if(linha.Length != 200)
                    throw new Exception("Tamanho do registro inválido (" + linha.Length.ToString() + ")");

                // Same markers ValidaArquivo_Conciliacao checks, repeated here because this method
                // can be called without it.
                if (linha.Substring(9, 2).Trim() != "04" || linha.Substring(11, 15).Trim() != "EXTRATO C/C")
                {
                    throw new Exception("O arquivo informado não é válido para conciliação bancária");
                    
                }

                //Pega o header do arquivo e atualiza as informações correspondentes sobre segmento, data e valor
                if (linha.Substring(0, 1).Trim() == "0")
                {
                    // Bank code at index 76, repeated in BANCO of every transaction row.
                    sBanco = linha.Substring(76, 3).Trim();                   
                    // Six digits ddMMyy; the century is forced to 20, so ddMMyy becomes dd/MM/20yy
                    // and is parsed day first with the current culture.
                    string data = linha.Substring(94, 6).Trim();
                    // Always 200 here because of the length check above.
                    nTamReg = linha.Length;

                    // Parsing depends on the current culture reading the day first.
                    DateTime dtData = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/20" + data.Substring(4, 2));

                    dtHeader.Rows.Add(new object[] { sBanco, dtData, nTamReg });
                }
              
                // Every line after the header must have at least one character, or the
                // Substring(0, 1) test throws.
                while (!oSR.EndOfStream)
                {
                    //Bufferiza registro a registro
                    linha = oSR.ReadLine();

                    //Pega o arquivo de segmento 1 e processa
                    if (linha.Substring(0, 1).Trim() == "1")
                    {
                        //Pega o tipo de arquivo que é solicitado
                        string sCodSeg = linha.Substring(41, 1).Trim();

                        //Inicial
                        if (sCodSeg == "0")
                        {
                            // The opening balance clears category, code and document so movement
                            // details from an earlier account do not leak in.
                            sCategoria = string.Empty;
                            sCodigo = string.Empty;
                            sDoc = string.Empty;
                            sHistorico = "SALDO INICIAL";
                            // These four values persist and are copied into each later row until
                            // the next opening balance.
                            sAgencia = linha.Substring(17, 4).Trim();
                            sContaCorrente = linha.Substring(21, 6).Trim();
                            sTipoReg = linha.Substring(27, 1).Trim();
                            // File number read at index 42, the same place a movement line keeps
                            // its category.
                            sNumArquivo = linha.Substring(42, 5).Trim();
                        }
                        //Movimento
                        else if (sCodSeg == "1")
                        {
                            // Category, code, document and description for a movement line;
                            // apostrophes in the description become spaces.
                            sCategoria = linha.Substring(42, 3).Trim();
                            sCodigo = linha.Substring(45, 4).Trim();
                            sDoc = linha.Substring(74, 6).Trim();
                            // Description taken from 25 characters at index 49, with quotes
                            // replaced before trimming.
                            sHistorico = linha.Substring(49, 25).Replace("'", " ").Trim();
                        }
                        //Final
                        else if (sCodSeg == "2")
                        {
                            // The closing balance clears the movement fields and uses a fixed
                            // description.
                            sCategoria = string.Empty;
                            sCodigo = string.Empty;
                            sDoc = string.Empty;
                            sHistorico = "SALDO FINAL";
                        }

                        // Date, amount, sign and sequence share positions across the three line
                        // kinds and are parsed for any line starting with "1".
                        string data = linha.Substring(80, 6).Trim();
                        // Fourteen digits with implied cents.
                        string valor = linha.Substring(90, 14).Trim();
                        // Sign character at index 104, stored unchanged in SINAL.
                        sSinal = linha.Substring(104, 1).Trim();                        
                        // Record sequence from the last six columns, kept as text in SEQ_REGISTRO.
                        string cSeq = linha.Substring(194, 6).Trim();

                        // Same ddMMyy-to-dd/MM/20yy conversion as the header date.
                        DateTime dtData = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/20" + data.Substring(4, 2));
                        // Dividing by 100 restores the cents: "00000000012345" becomes 123.45. A
                        // blank field fails Convert.ToDecimal.
                        Decimal nValor = (Convert.ToDecimal(valor)/100);
                                                

                        // Lines starting with "1" but carrying another code at index 41 are parsed
                        // yet add no row.
                        if (sCodSeg == "0" || sCodSeg == "1" || sCodSeg == "2")
                        {
                            // Values are positional: the empty string fills DAC_AGENCIA, sTipoReg
                            // goes to DAC_CONTA_CORRENTE, sNumArquivo to NUMERO_ARQUIVO and the
                            // segment code to TIPO_REGISTRO; the null lets the auto-increment ID
                            // number rows from 1.
                            dtTrans.Rows.Add(new object[] { null, sBanco, sAgencia, "", sContaCorrente, sTipoReg, sNumArquivo, sCodSeg, dtData, nValor, sSinal, sCategoria, sCodigo, sHistorico, sDoc, cSeq });
                        }
                    }
                }

                // Header table first and transactions second.
                oDs.Tables.Add(dtHeader);
                oDs.Tables.Add(dtTrans);

                return oDs;
            }
            catch (Exception ex)
            {
                // Any parse error is rethrown with its message only.
                throw new Exception(ex.Message);
            }
            finally
            {
                //Libera o StreamReader do arquivo
                if (oSR != null)
                {
                    oSR.Close();
                    oSR.Dispose();
                }
                if (oDs != null)
                    oDs.Dispose();
            }
        }

        /// <summary>
        /// Reads a 240-column statement. After the file header, records of type 1, 3 and 5 (opening
        /// balance, movement, closing balance) become transaction rows with TIPO_REGISTRO 0, 1 and
        /// 2 as in the 200-column layout. A closing balance can add up to three extra rows for
        /// blocked balances and credit limit.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_240(Stream Arquivo)
        {
            //Arquivos layout de 240 para o extrato do banco Real
            StreamReader oSR = null;
            DataSet oDs = null;
            try
            {
                //variaveis auxiliares
                string linha = string.Empty;

                string sBanco = string.Empty;
                string sDataArquivo = string.Empty;
                string sAgencia = string.Empty;
                string sContaCorrente = string.Empty;
                string sCategoria = string.Empty;
                string sCodigo = string.Empty;
                string sHistorico = string.Empty;
                string sTipoReg = string.Empty;
                string sSinal = string.Empty;
                string sDoc = string.Empty;
                string sTipo = string.Empty;
                string cSeq = string.Empty;
                int nTamReg = 0;
                int indice = 0;               

                oDs = new DataSet();

                //Montagem da tabela Header
                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("BANCO");
                dtHeader.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("TAMANHO");

                //Montagem da tabela de transacao
                DataTable dtTrans = new DataTable();
                dtTrans.TableName = "transacao";
                dtTrans.Columns.Add("ID", Type.GetType("System.Int32"));
                dtTrans.Columns["ID"].AutoIncrement = true;
                dtTrans.Columns["ID"].AutoIncrementStep = 1;
                dtTrans.Columns["ID"].AutoIncrementSeed = 1;
                dtTrans.Columns.Add("BANCO");
                dtTrans.Columns.Add("AGENCIA");
                dtTrans.Columns.Add("DAC_AGENCIA");
                dtTrans.Columns.Add("CONTA_CORRENTE");
                dtTrans.Columns.Add("DAC_CONTA_CORRENTE");
                dtTrans.Columns.Add("NUMERO_ARQUIVO");
                dtTrans.Columns.Add("TIPO_REGISTRO");
                dtTrans.Columns.Add("DATA", Type.GetType("System.DateTime"));
                dtTrans.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                dtTrans.Columns.Add("SINAL");
                dtTrans.Columns.Add("CATEGORIA");
                dtTrans.Columns.Add("CODIGO");
                dtTrans.Columns.Add("HISTORICO");
                dtTrans.Columns.Add("DOCTO");
                dtTrans.Columns.Add("SEQ_REGISTRO");

                //Instancia o Stream Reader
                oSR = new StreamReader(Arquivo);

                //Captura dados do header segmento 0 do arquivo e valida.
                //=================================================================
                linha = oSR.ReadLine();

                // The file header must be exactly 240 characters.
                if (linha.Length != 240)
                    throw new Exception("Tamanho do registro inválido (" + linha.Length.ToString() + ")");

                //Pega o header do arquivo e atualiza as informações correspondentes sobre segmento, data e valor
                if (linha.Substring(7, 1).Trim() == "0")
                {
                    // Bank code from the first three columns.
                    sBanco = linha.Substring(0, 3).Trim();
                    string data = linha.Substring(143, 8).Trim();
                    nTamReg = linha.Length;

                    // Code 275 is stored as 356, so a file with 275 is reported with the code the
                    // generator writes.
                    if(sBanco == "275")
                        sBanco = "356";

                    // ddMMyyyy at index 143, parsed day first with the current culture.
                    DateTime dtData = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4));

                    dtHeader.Rows.Add(new object[] { sBanco, dtData, nTamReg });
                }
                // A header without "0" at index 7 adds no header row, but the transaction lines
                // are still read.
                while (!oSR.EndOfStream)
                {
                    //Bufferiza registro a registro
                    linha = oSR.ReadLine();

                    // Every line must have at least 8 characters for this Substring.
                    string sCodSeg = linha.Substring(7, 1).Trim();

                    // Each type 1 record must carry "E" at index 8; otherwise the whole read
                    // stops.
                    if (sCodSeg == "1" && linha.Substring(8, 1).Trim() != "E")
                    {
                        throw new Exception("O arquivo informado não é válido para conciliação bancária");

                    }

                    //Pega o arquivo de segmento 1 e processa
                    if (sCodSeg == "1" || sCodSeg == "3" || sCodSeg == "5")
                    {
                        //Inicial
                        if (sCodSeg == "1")
                        {
                            // The opening balance clears the movement fields and sets the account
                            // values carried by the rows after it.
                            sCategoria = string.Empty;
                            sCodigo = string.Empty;
                            sDoc = string.Empty;
                            sHistorico = "SALDO INICIAL";
                            
                            // Agency at 52 for five characters and one character at 57; that
                            // character is kept in sDataArquivo and lands in the DAC_AGENCIA
                            // column.
                            sAgencia = linha.Substring(52, 5).Trim();
                            // Only a single character is read here.
                            sDataArquivo = linha.Substring(57, 1).Trim();
                            sContaCorrente = linha.Substring(58, 12).Trim();
                            sTipoReg = linha.Substring(70, 1).Trim();
                            // Five characters at index 173, later stored in NUMERO_ARQUIVO.
                            sTipo = linha.Substring(173, 5).Trim();
                            
                        }
                        //Movimento
                        else if (sCodSeg == "3")
                        {
                            // Movement category, code, description and document at the end of the
                            // record.
                            sCategoria = linha.Substring(169, 3).Trim();
                            sCodigo = linha.Substring(172, 4).Trim();
                            // Apostrophes in the description become spaces before trimming.
                            sHistorico = linha.Substring(176, 25).Replace("'", " ").Trim();
                            sDoc = linha.Substring(201, 20).Trim();
                        }
                        //Final
                        else if (sCodSeg == "5")
                        {
                            sCategoria = string.Empty;
                            sCodigo = string.Empty;
                            sDoc = string.Empty;
                            sHistorico = "SALDO FINAL";
                        }

                        // Date, amount and sign share positions across types 1, 3 and 5.
                        string data = linha.Substring(142, 8).Trim();
                        // Fourteen digits with implied cents.
                        string valor = linha.Substring(154, 14).Trim();                        
                        sSinal = linha.Substring(168, 1).Trim();                        
                        indice++;
                        // ddMMyyyy at index 142, parsed day first.
                        DateTime dtData = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4));
                        // "00000000012345" becomes 123.45; a blank field fails Convert.ToDecimal.
                        Decimal nValor = (Convert.ToDecimal(valor) / 100);

                        // Type 1 becomes 0, type 3 becomes 1 and type 5 becomes 2, so
                        // TIPO_REGISTRO codes match the 200-column reader.
                        if (sCodSeg == "1")
                            sCodSeg = "0";
                        else if (sCodSeg == "3")
                            sCodSeg = "1";
                        else
                            sCodSeg = "2";

                        if (sCodSeg == "0" || sCodSeg == "1" || sCodSeg == "2")
                        {
                            // Columns are positional, as in the 200-column reader; SEQ_REGISTRO
                            // receives cSeq, which keeps its initial empty value.
                            dtTrans.Rows.Add(new object[] { null, sBanco, sAgencia, sDataArquivo, sContaCorrente, sTipoReg, sTipo, sCodSeg, dtData, nValor, 
                                                            sSinal, sCategoria, sCodigo, sHistorico, sDoc, cSeq });
                        }

                        // A closing balance carries three more 14-digit amounts at 92, 110 and
                        // 128. Each nonzero amount adds its own row with TIPO_REGISTRO 5, 6 or 7,
                        // no date and sign "C".
                        if (sCodSeg == "2")
                        {
                            // Each of these fields must be numeric; blanks make Convert.ToDecimal
                            // throw even when the amount would be zero.
                            if (Convert.ToDecimal(linha.Substring(92, 14).Trim()) != 0)
                            {
                                sHistorico = ("SALDO BLOQUEADO ACIMA 24 HORAS");
                                // Same implied cents: "00000000050000" becomes 500.00.
                                nValor = Convert.ToDecimal(linha.Substring(92, 14).Trim()) / 100;
                                dtTrans.Rows.Add(new object[] { null, sBanco, sAgencia, sDataArquivo, sContaCorrente, sTipoReg, sTipo, "5", null, nValor, 
                                                         "C", string.Empty, string.Empty, sHistorico, string.Empty, cSeq });
                            }
                            // The account limit amount at index 110 becomes a type 6 row.
                            if (Convert.ToDecimal(linha.Substring(110, 14).Trim()) != 0)
                            {
                                sHistorico = ("LIMITE DA CONTA");
                                nValor = Convert.ToDecimal(linha.Substring(110, 14).Trim()) / 100;
                                dtTrans.Rows.Add(new object[] { null, sBanco, sAgencia, sDataArquivo, sContaCorrente, sTipoReg, sTipo, "6", null, nValor, 
                                                         "C", string.Empty, string.Empty, sHistorico, string.Empty, cSeq });
                            }

                            // The amount at index 128 becomes a type 7 row.
                            if (Convert.ToDecimal(linha.Substring(128, 14).Trim()) != 0)
                            {
                                sHistorico = ("SALDO BLOQUEADO ATÉ 24 HORAS");
                                nValor = Convert.ToDecimal(linha.Substring(128, 14).Trim()) / 100;
                                dtTrans.Rows.Add(new object[] { null, sBanco, sAgencia, sDataArquivo, sContaCorrente, sTipoReg, sTipo, "7", null, nValor, 
                                                         "C", string.Empty, string.Empty,sHistorico, string.Empty, cSeq });
                            }
                        }
                    }
                }

                oDs.Tables.Add(dtHeader);
                oDs.Tables.Add(dtTrans);

                return oDs;

               
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                //Libera o StreamReader do arquivo
                if (oSR != null)
                {
                    oSR.Close();
                    oSR.Dispose();
                }
                if (oDs != null)
                    oDs.Dispose();
            }
        }
        
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
        {
            throw new NotImplementedException();
        }

        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            throw new NotImplementedException();
        }       

        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Ignores its argument and returns the DataSet last set through odsBaixa, or null if none
        /// was set.
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            return _odsBaixa;

        }
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            throw new NotImplementedException();
        }

        public DateTime? Pega_Data_Arquivo(string linha)
        {
            throw new NotImplementedException();
        }
       
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            //Banco Real
            _ErroValidacaoRetorno = "Leitura e processamento não implementado para este tipo de arquivo";
            return false;
        }

        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            throw new NotImplementedException();
        }

        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            throw new NotImplementedException();
        }

        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            throw new NotImplementedException();
        }

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            throw new NotImplementedException();
        }

        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            throw new NotImplementedException();
        }

        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        public bool Valida_Arq_Retorno_PIX(Stream oArquivo)
        {
            throw new NotImplementedException();
        }

        public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
        {
            throw new NotImplementedException();
        }

        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo)
        {
            throw new NotImplementedException();
        }
    }
}
