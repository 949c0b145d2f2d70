using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BancosTelmerix
{
    public partial class Daycoval : IBancos
    {
        #region [VARIÁVEIS E PROPRIEDADES]
        private int _ContadorLotes;
        private int _ContadorDetalhesLotes;
        private int _ContadorLinhasLotes;
        private int _TotalRegistros;

        public int Codigo_Banco => _Codigo_Banco;
        private string _Nome_Banco = string.Empty;
        private int _Codigo_Banco, _Tamanho_Linha, _Tipo_Arquivo_Retorno;
        private DateTime _Data_Arquivo;
        public DateTime Data_Arquivo
        {
            get => _Data_Arquivo;
            set => _Data_Arquivo = value;
        }
        private DateTime _Data_Credito;
        public DateTime Data_Credito
        {
            get => _Data_Credito;
            set => _Data_Credito = value;
        }

        public int Tamanho_Linha
        {
            get => _Tamanho_Linha;
            set => _Tamanho_Linha = value;
        }

        public string Nome_Banco => _Nome_Banco;

        private string _ErroValidacaoRetorno = string.Empty;
        public string ErroValidacaoRetorno => _ErroValidacaoRetorno;

        private DataSet _oDs, _odsBaixa;

        public DataSet odsBaixa
        {
            set => _odsBaixa = value;
        }

        public int Tipo_Arquivo_Retorno
        {
            get => _Tipo_Arquivo_Retorno;
            set => _Tipo_Arquivo_Retorno = value;
        }
        #endregion

        #region [VARIÁVEIS DA COBRANÇA]
        DataSet _odsRemessaCobranca;

        StringBuilder _oRemessaCobranca;

        int _SequencialCobranca, _idRemessa;

        DateTime _data_gravacao;

        Dictionary<string, string> _oCorr_Cobranca;

        DataRow _drCobranca, _dtLayout, _LoteCobranca;

        DataTable _dtMensagens;

        string[] _MsgFrenteBoleto;

        string[] _MsgVersoBoleto;

        SortedList<string, TransacoesRetornoCobranca> _ResProc;
        string _co_cod_erro, _cod_descr_erro, _Codigo_Flash = string.Empty;
        decimal _ValorInssLote, _ValorOutrasEntidLote, _ValorJuros, _ValorTotaisLote, _ValorDebito;
        #endregion

        public Daycoval()
        {
            _Codigo_Banco = 707;
            _Nome_Banco = "Banco Daycoval S.A.";
        }

        #region [MÉTODOS DA FOLHA DE PAGAMENTO]
        StringBuilder _Arquivo;

        /// <summary>
        /// Builds the contribution payment file: one file header from the first row of table 0, one
        /// batch per row of table 1, and one file trailer. Table 2 holds the detail rows that each
        /// batch picks out by its debit account. The counters and batch totals are instance fields,
        /// so the order of calls below matters.
        /// </summary>
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
        {
            try
            {
                _Arquivo = new StringBuilder("");
                // With no row in table 0 the result is an empty builder, with no header and no
                // trailer.
                if (oDs.Tables[0].Rows.Count == 0)
                {
                    return _Arquivo;
                }

                _Arquivo = Monta_Header(_Arquivo, oDs.Tables[0]);

                // Each row of table 1 becomes a full batch (header, details, trailer), so the
                // batch number in each record is the running value of _ContadorLotes.
                for (int i = 0; i < oDs.Tables[1].Rows.Count; i++)
                {
                    _Arquivo = Monta_Header_Lote(_Arquivo, oDs.Tables[1].Rows[i], oDs.Tables[2]);
                }
                // Must run after every batch, because it writes _ContadorLotes and _TotalRegistros
                // as they stand at this point.
                _Arquivo = Monta_Trailer(_Arquivo);
                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the file header from the first row of the given table only. Every value is padded
        /// to a fixed width so that later fields keep their column positions.
        /// </summary>
        private StringBuilder Monta_Header(StringBuilder Arquivo, DataTable oDt)
        {
            try
            {
                // Counts this header line in the file total that Monta_Trailer writes.
                _TotalRegistros++;
                Arquivo.AppendFormat("{0}", Codigo_Banco);                          //POSIÇÃO 1 - 3 - CÓDIGO DO BANCO
                Arquivo.AppendFormat("{0}", "0000");                                //POSIÇÃO 4 - 7 - LOTE DE SERVIÇO
                Arquivo.AppendFormat("{0}", "0");                                   //POSIÇÃO 8 - 8 - TIPO DE REGISTRO: 0 = HEADER ARQUIVO
                Arquivo.AppendFormat("{0}", "".PadRight(6, ' '));                   //POSIÇÃO 9 - 14 - COMPLEMENTO DO REGISTRO
                Arquivo.AppendFormat("{0}", "080");                                 //POSIÇÃO 15 - 17 - LAYOUT DO ARQUIVO

                Arquivo.AppendFormat("{0}", oDt.Rows[0]["tipo_pessoa"].ToString());
                // PadLeft only fills short values. A document number longer than 14 digits is
                // written whole and moves every later column.
                Arquivo.AppendFormat("{0}", oDt.Rows[0]["cgc"].ToString().PadLeft(14, '0'));
                Arquivo.AppendFormat("{0}", "".PadRight(20, ' '));
                Arquivo.AppendFormat("{0}", oDt.Rows[0]["cod_agencia_adm"].ToString().PadLeft(5, '0'));
                Arquivo.AppendFormat("{0}", " ");                                   //POSIÇÃO 41 - 41 - BRANCO
                Arquivo.AppendFormat("{0}", oDt.Rows[0]["conta_adm"].ToString().PadLeft(12, '0'));
                Arquivo.AppendFormat("{0}", " ");                                   //POSIÇÃO 54 - 54 - BRANCO
                Arquivo.AppendFormat("{0}", oDt.Rows[0]["dac_conta_adm"].ToString().PadLeft(1, '0'));
                // PadRight followed by Substring gives exactly 30 characters. A longer name is
                // cut, and a shorter one is filled with spaces.
                Arquivo.AppendFormat("{0}", oDt.Rows[0]["nome_empre"].ToString().PadRight(30, ' ').Substring(0,30));
                Arquivo.AppendFormat("{0}", "Banco Itau S/A".PadRight(30, ' '));
                Arquivo.AppendFormat("{0}", " ".PadRight(10, ' '));                 //POSIÇÃO 95 - 104 - USO FUTURO
                Arquivo.AppendFormat("{0}", "1");                                   //POSIÇÃO 105 - 105 - NR SEQUENCIAL ARQUIVO ANTIGO
                Arquivo.AppendFormat("{0}", DateTime.Now.ToString("ddMMyyyy"));     //POSIÇÃO 106 - 113 - DATA E HORA DE GERAÇÃO DO ARQUIVO
                Arquivo.AppendFormat("{0}", DateTime.Now.ToString("HHmmss"));       //POSIÇÃO 114 - 119 - DATA E HORA DE GERAÇÃO DO ARQUIVO
                Arquivo.AppendFormat("{0}", "0".PadRight(9, '0'));                  //POSIÇÃO 120 - 128 - DENSIDADE DE GRAVAÇÃO DO ARQUIVO
                Arquivo.AppendFormat("{0}", "0".PadRight(5, '0'));                  //POSIÇÃO 129 - 133 - PARA USO RESERVADO DO BANCO
                Arquivo.AppendFormat("{0}", " ".PadRight(69, ' '));                 //POSIÇÃO 134 - 191 - USO FUTURO
                Arquivo.AppendLine();

                return Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes one batch header, then that batch's details and trailer. The details are the rows
        /// of Detalhes whose agency, agency DAC, account and account DAC match this row.
        /// </summary>
        private StringBuilder Monta_Header_Lote(StringBuilder Arquivo, DataRow linha, DataTable Detalhes)
        {
            try
            {
                // The batch number increases before it is written, so the first batch is 0001.
                _ContadorLotes++;
                // Starts the per-batch line count at 1 for this header. Details and the trailer
                // add to it, and Monta_Trailer_Lote resets it.
                _ContadorLinhasLotes++;
                _TotalRegistros++;
                // Converting to int here makes a non-numeric agency, account or account DAC fail
                // before any line of the batch is written.
                int Agencia = Convert.ToInt32(linha["GPS_COD_AGENCIA"]);
                string DacAgencia = linha["GPS_DAC_AGENCIA"].ToString();
                int Conta = Convert.ToInt32(linha["GPS_CONTA"]);
                int DacConta = Convert.ToInt32(linha["GPS_DAC_CONTA"]);
                Arquivo.AppendFormat("{0}", Codigo_Banco);                          //POSIÇÃO 1 - 3 - CÓDIGO DO BANCO
                Arquivo.AppendFormat("{0}", _ContadorLotes.ToString().PadLeft(4,'0'));  //POSIÇÃO 4 - 7 - LOTE DE SERVIÇO
                Arquivo.AppendFormat("{0}", "1");                                   //POSIÇÃO 8 - 8 - TIPO DE REGISTRO: 1 = HEADER DO LOTE
                Arquivo.AppendFormat("{0}", "C");                                   //POSIÇÃO 9 - 9 - TIPO DA OPERAÇÃO: C | E
                Arquivo.AppendFormat("{0}", "22");                                  //POSIÇÃO 10 - 11 - TIPO PAGAMENTO: TRIBUTOS (GPS) 
                Arquivo.AppendFormat("{0}", "17");                                  //POSIÇÃO 12 - 13 - FINALIDADE DO TIPO DE PAGAMENTO
                Arquivo.AppendFormat("{0}", "030");                                 //POSIÇÃO 14 - 16 - LAYOUT DO ARQUIVO
                Arquivo.AppendFormat("{0}", " ");                                   //POSIÇÃO 17 - 17 - BRANCO
                Arquivo.AppendFormat("{0}", linha["TIPO_PESSOA"].ToString());   //POSIÇÃO 18 - 18 - TIPO DE INSCRIÇÃO DA EMPRESA 1=CPF, 2=CNPJ
                Arquivo.AppendFormat("{0}", linha["CGC"].ToString().PadLeft(14, '0')); //POSIÇÃO 19 - 32 - CPF/CNPJ DA EMPRESA
                Arquivo.AppendFormat("{0}", "".PadRight(20, ' '));                  //POSIÇÃO 33 - 52 - BRANCOS
                Arquivo.AppendFormat("{0}", linha["GPS_COD_AGENCIA"].ToString().PadLeft(5,'0'));//POSIÇÃO 53 - 57 - AGÊNCIA DA CONTA DE DÉBITO
                Arquivo.AppendFormat("{0}", " ");                                   //POSIÇÃO 58 - 58 - BRANCO
                Arquivo.AppendFormat("{0}", linha["GPS_CONTA"].ToString().PadLeft(12, '0'));//POSIÇÃO 59 - 70 - NÚMERO DA CONTA
                Arquivo.AppendFormat("{0}", " ");                                   //POSIÇÃO 71 - 71 - BRANCO
                Arquivo.AppendFormat("{0}", linha["GPS_DAC_CONTA"].ToString().PadLeft(1, '0'));//POSIÇÃO 72 - 72 - DAC DA CONTA
                Arquivo.AppendFormat("{0}", linha["NOME"].ToString().PadRight(30, ' ').Substring(0,30));       //POSIÇÃO 73 - 102 - NOME DO ÓRGÃO OU EMPRESA (SE GPS, DEIXAR BRANCO)
                Arquivo.AppendFormat("{0}", "".PadRight(40, ' '));                  //POSIÇÃO 103 - 142 - MENSAGEM 1 A SER IMPRESSA NO AVISO DE LANÇAMENTO
                Arquivo.AppendFormat("{0}", linha["ENDERECO"].ToString().PadRight(30, ' ').Substring(0,30));  //POSIÇÃO 143 - 172 - ENDEREÇO A SER UTILIZADO NA ENTREGA DO CRÉDITO
                Arquivo.AppendFormat("{0}", linha["NUMERO_ENDER"].ToString().PadLeft(5, '0').Substring(0, 5));  //POSIÇÃO 173 - 177 - NÚMERO DO LOCAL, ESCRITÓRIO A SER UTILIZADO NA ENTREGA DO CRÉDITO
                Arquivo.AppendFormat("{0}", linha["COMPLEMENTO"].ToString().PadRight(15, ' ').Substring(0, 15));//POSIÇÃO 178 - 192 - CASA, APARTAMENTO, ANDAR A SER UTILIZADO NA ENTREGA DO CRÉDITO
                Arquivo.AppendFormat("{0}", linha["CIDADE"].ToString().PadRight(20, ' ').Substring(0, 20));    //POSIÇÃO 193 - 212 - CIDADE A SER UTILIZADO NA ENTREGA DO CRÉDITO
                Arquivo.AppendFormat("{0}", linha["CEP"].ToString().PadLeft(8, '0').Substring(0, 8));          //POSIÇÃO 213 - 220 - CEP A SER UTILIZADO NA ENTREGA DO CRÉDITO
                Arquivo.AppendFormat("{0}", linha["ESTADO"].ToString().PadRight(2, ' ').Substring(0,2));       //POSIÇÃO 221 - 222 - ESTADO A SER UTILIZADO NA ENTREGA DO CRÉDITO
                Arquivo.AppendFormat("{0}", "".PadRight(18, ' '));                  //POSIÇÃO 223 - 240 - BRANCOS
                Arquivo.AppendLine();

                // The agency DAC is quoted in the filter because it is a string column. A single
                // space is matched as the literal ' ', since a blank DAC is stored that way.
                if (DacAgencia != " ")
                {
                    // The filter is built from text, so a quote inside DacAgencia would change the
                    // expression that DataTable.Select parses.
                    Arquivo = Monta_Detalhe_Lote(Arquivo, Detalhes.Select(" GPS_COD_AGENCIA = " + Agencia.ToString() + " AND GPS_DAC_AGENCIA = '" + DacAgencia + "' AND GPS_CONTA = " + Conta.ToString() + " AND GPS_DAC_CONTA = " + DacConta.ToString()), _ContadorLotes);
                }
                else
                {
                    Arquivo = Monta_Detalhe_Lote(Arquivo, Detalhes.Select(" GPS_COD_AGENCIA = " + Agencia.ToString() + " AND GPS_DAC_AGENCIA = ' ' AND GPS_CONTA = " + Conta.ToString() + " AND GPS_DAC_CONTA = " + DacConta.ToString() + ""), _ContadorLotes);
                }
                
                // The trailer is written after the details, so the totals it prints are the sums
                // those details have just added.
                Arquivo = Monta_Trailer_Lote(Arquivo, _ContadorLotes);
                return Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Appends one type-3 record per matching row and adds each row's amounts to the batch
        /// totals. An empty array writes no details, and the trailer then shows zero totals.
        /// </summary>
        private StringBuilder Monta_Detalhe_Lote(StringBuilder Arquivo, DataRow[] oDr, int NroLote)
        {
            try
            {
                // Detail numbering restarts at 00001 in every batch.
                _ContadorDetalhesLotes = 0;
                for (int x = 0; x < oDr.Length; x++)
                {
                    _ContadorLinhasLotes++;
                    _ContadorDetalhesLotes++;
                    _TotalRegistros++;
                    // The totals are parsed from the text of the column, so the parse depends on
                    // the current culture's decimal separator.
                    _ValorInssLote += Convert.ToDecimal(oDr[x]["INSS"].ToString());
                    _ValorOutrasEntidLote += Convert.ToDecimal(oDr[x]["OUTRAS_ENTID"].ToString());
                    _ValorJuros += Convert.ToDecimal(oDr[x]["JUROS"].ToString());
                    _ValorTotaisLote += Convert.ToDecimal(oDr[x]["TOTAL"].ToString());
               
                    Arquivo.AppendFormat("{0}", Codigo_Banco);                                                  //POSIÇÃO 01 - 03 - CÓDIGO DO BANCO
                    Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4,'0'));                             //POSIÇÃO 04 - 07 - LOTE DE SERVIÇO
                    Arquivo.AppendFormat("{0}", "3");                                                           //POSIÇÃO 08 - 08 - TIPO DE REGISTRO: 3 = DETALHE DO LOTE
                    Arquivo.AppendFormat("{0}", _ContadorDetalhesLotes.ToString().PadLeft(5,'0'));              //POSIÇÃO 09 - 13 - NÚMERO SEQUENCIAL DO DETALHE
                    Arquivo.AppendFormat("{0}", "N");                                                           //POSIÇÃO 14 - 14 - NATUREZA DO LANÇAMENTO: N=NORMAL
                    Arquivo.AppendFormat("{0}", "000");                                                         //POSIÇÃO 15 - 17 - COMPLEMENTO DO TIPO DE SERVIÇO
                    Arquivo.AppendFormat("{0}", "01");                                                          //POSIÇÃO 18 - 19 - TIPO STN: 01 PARA DOAÇÕES VOLUNTÁRIAS
                    Arquivo.AppendFormat("{0}", oDr[x]["COD_PAGTO"].ToString().PadLeft(4,'0'));                     //POSIÇÃO 20 - 23 - CÓDIGO DA RECEITA
                    Arquivo.AppendFormat("{0}", oDr[x]["MES_COMP"].ToString().PadLeft(2,'0'));                  //POSIÇÃO 24 - 25 - MÊS DE COMPETÊNCIA
                    Arquivo.AppendFormat("{0}", oDr[x]["ANO_COMP"].ToString().PadLeft(4,'0'));                  //POSIÇÃO 26 - 29 - ANO DE COMPETÊNCIA
                    Arquivo.AppendFormat("{0}", oDr[x]["CNPJ_CEI"].ToString().PadLeft(14,'0'));                  //POSIÇÃO 30 - 43 - CNPJ/CEI
                    // The amount is written without separators. For example, 1234.56 becomes
                    // "123456" and then "00000000123456". This assumes the value always carries
                    // two decimal places. A value of 1234.5 would become "12345" and be read back
                    // as 123.45.
                    Arquivo.AppendFormat("{0}", oDr[x]["INSS"].ToString().Replace(".", "").Replace(",", "").PadLeft(14,'0'));                   //POSIÇÃO 44 - 57 - VALOR INSS
                    Arquivo.AppendFormat("{0}", oDr[x]["OUTRAS_ENTID"].ToString().Replace(".", "").Replace(",", "").PadLeft(14,'0'));            //POSIÇÃO 58 - 71 - VALOR OUTRAS ENTIDADES
                    Arquivo.AppendFormat("{0}", oDr[x]["JUROS"].ToString().Replace(".", "").Replace(",", "").PadLeft(14,'0'));                  //POSIÇÃO 72 - 85 - VALOR JUROS/MULTA
                    Arquivo.AppendFormat("{0}", oDr[x]["TOTAL"].ToString().Replace(".", "").Replace(",", "").PadLeft(14,'0'));                   //POSIÇÃO 86 - 99 - VALOR TOTAL
                    // VENCTO is converted through its string form, so its text has to parse as a
                    // date in the current culture.
                    Arquivo.AppendFormat("{0}", Convert.ToDateTime(oDr[x]["VENCTO"].ToString()).ToString("ddMMyyyy"));      //POSIÇÃO 100 - 107 - DATA DE VENCIMENTO
                    Arquivo.AppendFormat("{0}", "".PadRight(58, ' '));                                              //POSIÇÃO 108 - 165 - BRANCOS
                    Arquivo.AppendFormat("{0}", oDr[x]["NOME"].ToString().PadRight(30, ' ').Substring(0,30));                   //POSIÇÃO 166 - 195 - NOME DA CONTA
                    Arquivo.AppendFormat("{0}", oDr[x]["EMPRESA"].ToString().PadRight(20, ' ').Substring(0,20));//POSIÇÃO 196 - 215 - ID DO LANÇAMENTO (CÓDIGO DA CONVENIADA)
                    Arquivo.AppendFormat("{0}", "".PadRight(25, ' '));                                              //POSIÇÃO 216 - 240 - BRANCOS
                    Arquivo.AppendLine();
                }
                return Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the batch trailer with the batch line count and the four sums, then clears them
        /// for the next batch.
        /// </summary>
        private StringBuilder Monta_Trailer_Lote(StringBuilder Arquivo, int NroLote)
        {
            // These increments come before the line is written, so the count printed below
            // includes the trailer itself. For example, a header, 2 details and the trailer give
            // 000004.
            _ContadorLinhasLotes++;
            _TotalRegistros++;
            try
            {
                Arquivo.AppendFormat("{0}", Codigo_Banco);                                  //POSIÇÃO 01 - 03 - CÓDIGO DO BANCO
                Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4, '0'));                           //POSIÇÃO 04 - 07 - LOTE DE SERVIÇO
                Arquivo.AppendFormat("{0}", "5");                                           //POSIÇÃO 08 - 08 - TIPO DE REGISTRO: 5 = TRAILLER DO LOTE
                Arquivo.AppendFormat("{0}", "".PadRight(9, ' '));                           //POSIÇÃO 09 - 17 - BRANCOS
                Arquivo.AppendFormat("{0}", _ContadorLinhasLotes.ToString().PadLeft(6, '0'));//POSIÇÃO 18 - 23 - QUANTIDADE DE LINHAS DO LOTE (HEADER, DETAIL E TRAILER) DO LOTE
                // Same separator-stripping as the detail amounts. The sums for all the batch's
                // details are written with 14 digits.
                Arquivo.AppendFormat("{0}", _ValorInssLote.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));               //POSIÇÃO 24 - 37 - SOMATÓRIA DOS VALORES DO INSS
                Arquivo.AppendFormat("{0}", _ValorOutrasEntidLote.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));        //POSIÇÃO 38 - 51 - SOMATÓRIA DOS VALORES DAS OUTRAS ENTIDADES
                Arquivo.AppendFormat("{0}", _ValorJuros.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));                   //POSIÇÃO 52 - 65 - SOMATÓRIA DOS VALORES DE JUROS/MULTA
                Arquivo.AppendFormat("{0}", _ValorTotaisLote.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));         //POSIÇÃO 66 - 79 - SOMATÓRIA DOS VALORES TOTAIS
                Arquivo.AppendFormat("{0}", "".PadRight(161, ' '));                         //POSIÇÃO 80 - 240 - BRANCOS
                Arquivo.AppendLine();
                // Resetting here is what keeps one batch's counts and sums out of the next batch.
                // Any change to the order of these calls has to keep this reset after the trailer.
                _ContadorLinhasLotes = 0;
                _ValorInssLote = 0;
                _ValorOutrasEntidLote = 0;
                _ValorTotaisLote = 0;
                _ValorJuros = 0;
                return Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The file trailer uses batch number 9999 and reports the number of batches and the number
        /// of lines counted by every Monta_ method, including this one.
        /// </summary>
        private StringBuilder Monta_Trailer(StringBuilder Arquivo)
        {
            try
            {
                // Incremented before writing, so the total includes this trailer line.
                _TotalRegistros++;
                Arquivo.AppendFormat("{0}", Codigo_Banco);                              //POSIÇÃO 01 - 03 - CÓDIGO DO BANCO
                Arquivo.AppendFormat("{0}", "9999");                                    //POSIÇÃO 04 - 07 - LOTE DE SERVIÇO
                Arquivo.AppendFormat("{0}", "9");                                       //POSIÇÃO 08 - 08 - TIPO DE REGISTRO: 9 = TRAILLER DO ARQUIVO
                Arquivo.AppendFormat("{0}", "".PadRight(9, ' '));                       //POSIÇÃO 09 - 17 - BRANCOS
                Arquivo.AppendFormat("{0}", _ContadorLotes.ToString().PadLeft(6, '0'));//POSIÇÃO 18 - 23 - QUANTIDADE DE LOTES DO ARQUIVO
                Arquivo.AppendFormat("{0}", _TotalRegistros.ToString().PadLeft(6, '0'));// POSIÇÃO 24 - 29 - QUANTIDADE DE LINHAS NO ARQUIVO
                Arquivo.AppendFormat("{0}", "".PadRight(211, ' '));                     //POSIÇÃO 30 - 240 - BRANCOS
                Arquivo.AppendLine();
                return Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region [VALIDAR RETORNO FOLHA DE PAGAMENTO]

        /// <summary>
        /// Reads a returned contribution file into a table named "Dados", keeping only type-3
        /// detail records. Amounts are turned into decimals with two implied decimal places.
        /// </summary>
        public DataTable LerArquivo(Stream Arquivo)
        {
            StreamReader oSR = null;
            DataTable oDt;

            try
            {
                oDt = new DataTable();
                oDt.TableName = "Dados";
                oDt.Columns.Add("EMPRESA");
                oDt.Columns.Add("NOME");
                oDt.Columns.Add("INSS", Type.GetType("System.Decimal"));
                oDt.Columns.Add("MULTA", Type.GetType("System.Decimal"));
                oDt.Columns.Add("OUTRAS_ENTID", Type.GetType("System.Decimal"));
                oDt.Columns.Add("TOTAL", Type.GetType("System.Decimal"));
                oDt.Columns.Add("ANO");
                oDt.Columns.Add("MES");
                oDt.Columns.Add("PAGTO");

                oSR = new StreamReader(Arquivo);
                int contador = 0;

                while (!oSR.EndOfStream)
                {
                    string line = oSR.ReadLine();
                    // Only the first line is checked for the bank code. Later lines are not
                    // checked.
                    if (contador == 0)
                    {
                        // A first line shorter than 3 characters throws from Substring and
                        // surfaces as a plain Exception, not as the operational one.
                        if (line.Substring(0, 3).Trim() != "707")
                        {
                            throw new GoExceptionOperacional("Arquivo informado é inválido.");
                        }
                    }
                    // Position 8 (index 7) holds the record type. Headers and trailers are
                    // skipped, and every record except the first is read at fixed offsets only.
                    if (line.Substring(7, 1).Trim() == "3")
                    {
                        // These offsets match the columns that Monta_Detalhe_Lote writes, taken
                        // zero-based. For example, the name at columns 166-195 is Substring(165,
                        // 30).
                        string EMPRESA = line.Substring(195, 20).Trim();
                        string NOME = line.Substring(165, 30).Trim();
                        string INSS = line.Substring(43, 14).Trim();
                        string OUTROS_ENTID = line.Substring(57, 14).Trim(); ;
                        string MULTA = line.Substring(71, 14).Trim(); ;
                        string TOTAL = line.Substring(85, 14).Trim(); ;
                        // The year is taken from columns 26-29 and the month from 24-25, the same
                        // order the generator writes them in.
                        string ANO = line.Substring(25, 4).Trim();
                        string MES = line.Substring(23, 2).Trim();
                        string PAGTO = line.Substring(19, 4).Trim();

                        // Adds the two implied decimals back. For example, "00000000123456"
                        // becomes "000000001234,56", which reads as 1234.56 only where the culture
                        // uses a comma as the decimal separator. A field shorter than 2 characters
                        // makes Insert throw.
                        INSS = INSS.Insert(INSS.Length - 2, ",");
                        OUTROS_ENTID = OUTROS_ENTID.Insert(OUTROS_ENTID.Length - 2, ",");
                        MULTA = MULTA.Insert(MULTA.Length - 2, ",");
                        string TOTALDEC = TOTAL.Insert(TOTAL.Length - 2, ",");

                        decimal dINSS = Convert.ToDecimal(INSS);
                        decimal dOUTROS_ENTID = Convert.ToDecimal(OUTROS_ENTID);
                        decimal dMULTA = Convert.ToDecimal(MULTA);
                        decimal dTOTAL = Convert.ToDecimal(TOTALDEC);

                        // The values must follow the order of the columns added above. TOTAL is
                        // parsed from TOTALDEC and not from the raw TOTAL.
                        oDt.Rows.Add(new Object[] { EMPRESA, NOME, dINSS, dMULTA, dOUTROS_ENTID, dTOTAL, ANO, MES, PAGTO });
                    }
                    contador++;
                }

                return oDt;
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
                oSR.Close();
                oDt = null;
            }
        }
        #endregion

        #region [MÉTODO DE CRÉDITO EM CONTA SALÁRIO]
        /// <summary>
        /// Builds one salary credit text holding a complete file (header, batches, trailer) for
        /// each row of table 0, all joined into one string. Batches come from the table 1 rows led
        /// by that row's account, and details come from the table 2 rows with the batch's agency,
        /// account and payment type.
        /// </summary>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            try
            {
                List<Arquivos_Gerados> oListArq = new List<Arquivos_Gerados>();
                _Arquivo = new StringBuilder(string.Empty);

                string sComplemento = string.Empty, sConta = string.Empty;
                int TotalRegistrosDetalhe, lin;

                #region MONTAR HEADER DO ARQUIVO
                DataRow[] aDrHeader = oDs.Tables[0].Rows.Cast<DataRow>().ToArray<DataRow>();
                for (int x = 0; x < aDrHeader.Length; x++)
                {
                    sComplemento = string.Empty;
                    // This counts the lines of the current file header block. It restarts for each
                    // row of table 0, as does the batch number on the next line.
                    TotalRegistrosDetalhe = 0;
                    sConta = aDrHeader[x]["conta_salario"].ToString().Trim();
                    // Resetting this here numbers batches from 0001 again inside each file header
                    // block.
                    _ContadorLotes = 0;

                    _Arquivo.AppendFormat("{0}", "707");                                                 //POSIÇÃO 001 - 003 - CÓDIGO DO BANCO
                    _Arquivo.AppendFormat("{0}", "0000");                                                //POSIÇÃO 004 - 007 - LOTE DE SERVIÇO
                    _Arquivo.AppendFormat("{0}", "0");                                                   //POSIÇÃO 008 - 008 - TIPO DE REGISTRO: 0 = HEADER ARQUIVO
                    _Arquivo.AppendFormat("{0}", sComplemento.PadRight(6, ' '));                         //POSIÇÃO 009 - 014 - COMPLEMENTO DO REGISTRO
                    _Arquivo.AppendFormat("{0}", "080");                                                 //POSIÇÃO 015 - 017 - LAYOUT DO ARQUIVO
                    _Arquivo.AppendFormat("{0}", aDrHeader[x]["tp_inscr"].ToString());                   //POSIÇÃO 018 - 018 - TIPO DE INSCRIÇÃO DA EMPRESA 1=CPF, 2=CNPJ
                    _Arquivo.AppendFormat("{0}", aDrHeader[x]["cgc"].ToString().Trim().PadLeft(14,
                        '0').Substring(0, 14));                                                          //POSIÇÃO 019 - 032 - INSCRIÇÃO DA EMPRESA (CPF, CGC)
                    _Arquivo.AppendFormat("{0}", sComplemento.PadRight(20, ' '));                        //POSIÇÃO 033 - 052 - COMPLEMENTO DO REGISTRO
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(aDrHeader[x]["agencia_salario"].
                        ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));                          //POSIÇÃO 053 - 057 - AGÊNCIA DA CONTA DE DÉBITO DO SALÁRIO
                    _Arquivo.AppendFormat("{0}", sComplemento.PadRight(1, ' '));                         //POSIÇÃO 058 - 058 - BRANCO
                    // The last character of the account is treated as its DAC. Everything before
                    // it goes to the number field, and an empty account makes Substring(0, -1)
                    // throw.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(sConta.Substring(0, sConta.Length - 1), 12)
                        .PadLeft(12, '0').Substring(0, 12));                                             //POSIÇÃO 059 - 070 - NÚMERO DA CONTA
                    _Arquivo.AppendFormat("{0}", sComplemento.PadRight(1, ' '));                         //POSIÇÃO 071 - 071 - BRANCO
                    // Removing the hyphen and left-padding to 13 characters puts the last
                    // character at index 12, so this writes that character as the DAC. For
                    // example, "1234-5" becomes "00000000012345", and the character written is
                    // "5".
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(sConta.Replace("-", string.Empty).Trim().PadLeft(13, '0'), 13)
                        .Substring(12, 1));                                                              //POSIÇÃO 072 - 072 - DAC DA CONTA
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(aDrHeader[x]["nome"].
                        ToString().Trim().PadRight(30, ' ')).Substring(0, 30));                         //POSIÇÃO 073 - 102 - NOME DA EMPRESA / ÓRGÃO
                    _Arquivo.AppendFormat("{0}", "BANCO ITAU S/A".PadRight(30, ' '));                    //POSIÇÃO 103 - 132 - NOME DO BANCO
                    _Arquivo.AppendFormat("{0}", sComplemento.PadRight(10, ' '));                        //POSIÇÃO 133 - 142 - COMPLEMENTO DO REGISTRO
                    // The file header sets position 143 to "1" for remittance.
                    _Arquivo.AppendFormat("{0}", "1");                                                   //POSIÇÃO 143 - 143 - CÓDIGO REMESSA/RETORNO   1-REMESSA, 1-RETORNO
                    // The date comes from the row, while the time on the next line is always taken
                    // from the clock when the file is built.
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(aDrHeader[x]["data_geracao"]).ToString("ddMMyyyy"));                          //POSIÇÃO 144 - 151 - DATA DE GERAÇÃO DO ARQUIVO
                    _Arquivo.AppendFormat("{0}", DateTime.Now.ToString("HHmmss"));                       //POSIÇÃO 152 - 157 - HORA DE GERAÇÃO DO ARQUIVO
                    _Arquivo.AppendFormat("{0}", "000000000");                                           //POSIÇÃO 158 - 166 - DENSIDADE DA GRAVAÇÃO DO ARQUIVO
                    _Arquivo.AppendFormat("{0}", "00000");                                               //POSIÇÃO 167 - 171 - RESERVADO DO BANCO
                    _Arquivo.AppendFormat("{0}", sComplemento.PadRight(69, ' '));                        //POSIÇÃO 172 - 240 - COMPLEMENTO DO REGISTRO
                    _Arquivo.AppendLine();
                    TotalRegistrosDetalhe++;
                    #endregion

                    #region MONTAR HEADER DO LOTE
                    // Selects the batches whose leader agency and account equal this header's
                    // salary account. The values are quoted as text, so they must match the stored
                    // strings exactly, including any spaces.
                    DataRow[] aDrHeaderLote = oDs.Tables[1].Select("agencia_lider = '" + aDrHeader[x]["agencia_salario"].ToString() + "' " +
                        "and cc_lider = '" + aDrHeader[x]["conta_salario"].ToString() + "'");

                    for (int y = 0; y < aDrHeaderLote.Length; y++)
                    {
                        _ContadorLotes++;
                        sComplemento = string.Empty;
                        sConta = aDrHeaderLote[y]["conta_salario"].ToString().Trim();

                        _Arquivo.AppendFormat("{0}", "707");                                             //POSIÇÃO 001 - 003 - CÓDIGO DO BANCO
                        _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(4, '0'));   //POSIÇÃO 004 - 007 - LOTE DE SERVIÇO
                        _Arquivo.AppendFormat("{0}", "1");                                                //POSIÇÃO 008 - 008 - TIPO DE REGISTRO: 1 = HEADER DO LOTE
                        _Arquivo.AppendFormat("{0}", "C");                                                //POSIÇÃO 009 - 009 - TIPO DA OPERAÇÃO: C = CRÉDITO
                        _Arquivo.AppendFormat("{0}", "30");                                               //POSIÇÃO 010 - 011 - TIPO PAGAMENTO: CRÉDITO EM CONTA
                        _Arquivo.AppendFormat("{0}", aDrHeaderLote[y]["tipo_pagto"].ToString());          //POSIÇÃO 012 - 013 - FINALIDADE DO TIPO DE PAGAMENTO
                        _Arquivo.AppendFormat("{0}", "040");                                              //POSIÇÃO 014 - 016 - LAYOUT DO ARQUIVO
                        _Arquivo.AppendFormat("{0}", " ");                                                //POSIÇÃO 017 - 017 - BRANCO
                        _Arquivo.AppendFormat("{0}", aDrHeaderLote[y]["tp_inscr"].ToString());            //POSIÇÃO 018 - 018 - TIPO DE INSCRIÇÃO DA EMPRESA (CPF, CGC)
                        _Arquivo.AppendFormat("{0}", aDrHeaderLote[y]["cgc"].ToString().Trim().PadLeft(14,
                            '0').Substring(0, 14));                                                       //POSIÇÃO 019 - 032 - NÚMERO DE INSCRIÇÃO DA EMPRESA (CPF, CGC)
                        _Arquivo.AppendFormat("{0}", sComplemento.PadRight(20, ' '));                     //POSIÇÃO 033 - 052 - BRANCOS
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(aDrHeaderLote[y]["agencia_salario"]
                            .ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));                      //POSIÇÃO 053 - 057 - AGÊNCIA DA CONTA DE DÉBITO DO SALÁRIO
                        _Arquivo.AppendFormat("{0}", sComplemento.PadRight(1, ' '));                      //POSIÇÃO 058 - 058 - BRANCOS
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(sConta.Substring(0, sConta.Length - 1), 12)
                            .PadLeft(12, '0').Substring(0, 12));                                          //POSIÇÃO 059 - 070 - NÚMERO DA CONTA
                        _Arquivo.AppendFormat("{0}", sComplemento.PadRight(1, ' '));                      //POSIÇÃO 071 - 071 - BRANCOS
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(sConta.Replace("-", string.Empty).Trim().PadLeft(13, '0'), 13)
                            .Substring(12, 1));                                                           //POSIÇÃO 072 - 072 - DAC DA CONTA
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(aDrHeaderLote[y]["nome"].ToString().Trim()
                            .PadRight(30, ' ')).Substring(0, 30));                                        //POSIÇÃO 073 - 102 - NOME DA EMPRESA/ÓRGÃO
                        _Arquivo.AppendFormat("{0}", sComplemento.PadRight(30, ' '));                     //POSIÇÃO 103 - 132 - MENSAGEM 1 A SER IMPRESSA NO AVISO DE LANÇAMENTO
                        _Arquivo.AppendFormat("{0}", sComplemento.PadRight(10, ' '));                     //POSIÇÃO 133 - 142 - BRANCOS
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(aDrHeaderLote[y]["endereco"].ToString().Trim()
                            .PadRight(30, ' ')).Substring(0, 30));                                        //POSIÇÃO 143 - 172 - ENDEREÇO
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(aDrHeaderLote[y]["numero_ender"].ToString().Trim(), 5)
                            .PadLeft(5, '0').Substring(0, 5));                                            //POSIÇÃO 173 - 177 - NÚMERO DO LOCAL
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(aDrHeaderLote[y]["complemento"].ToString().Trim()
                            .PadRight(15, ' ')).Substring(0, 15));                                        //POSIÇÃO 178 - 192 - COMPLEMENTO
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(aDrHeaderLote[y]["cidade"].ToString().Trim()
                            .PadRight(20, ' ')).Substring(0, 20));                                        //POSIÇÃO 193 - 212 - CIDADE
                        _Arquivo.AppendFormat("{0}", aDrHeaderLote[y]["cep"].ToString().Trim().PadLeft(8, '0')
                            .Substring(0, 8));                                                            //POSIÇÃO 213 - 220 - CEP
                        _Arquivo.AppendFormat("{0}", aDrHeaderLote[y]["estado"].ToString().Trim().PadRight(2, ' ')
                            .Substring(0, 2));                                                            //POSIÇÃO 221 - 222 - ESTADO
                        _Arquivo.AppendFormat("{0}", sComplemento.PadRight(8, ' '));                      //POSIÇÃO 223 - 230 - BRANCOS
                        _Arquivo.AppendFormat("{0}", sComplemento.PadRight(10, ' '));                     //POSIÇÃO 231 - 240 - BRANCOS
                        _Arquivo.AppendLine();
                        TotalRegistrosDetalhe++;
                        #endregion

                        #region MONTAR DETALHE DO LOTE
                        // Details match on the batch's agency, account and payment type. Two
                        // batches for the same account with different types therefore get separate
                        // detail sets.
                        DataRow[] aDrDetalheLote = oDs.Tables[2].Select("agencia_emp = '" + aDrHeaderLote[y]["agencia_salario"].ToString() + "' " +
                            "and conta_emp = '" + aDrHeaderLote[y]["conta_salario"].ToString() + "' and tipo_pagto = '" + aDrHeaderLote[y]["tipo_pagto"].ToString() + "'");

                        // Detail numbering and the credit total restart for every batch.
                        _ContadorDetalhesLotes = 0;
                        decimal _ValorCredResumo = 0;

                        for (lin = 0; lin < aDrDetalheLote.Length; lin++)
                        {
                            _ContadorDetalhesLotes++;
                            sComplemento = string.Empty;
                            sConta = aDrDetalheLote[lin]["conta"].ToString().Trim();

                            _Arquivo.AppendFormat("{0}", "707");                                          //POSIÇÃO 001 - 003 - CÓDIGO DO BANCO
                            _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4));//POSIÇÃO 004 - 007 - LOTE DE SERVIÇO
                            _Arquivo.AppendFormat("{0}", "3");                                            //POSIÇÃO 008 - 008 - TIPO DE REGISTRO: 3 = DETALHE DO LOTE
                            _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorDetalhesLotes).PadLeft(5, '0').Substring(0, 5));//POSIÇÃO 009 - 013 - NÚMERO SEQUENCIAL DO DETALHE
                            _Arquivo.AppendFormat("{0}", "A");                                            //POSIÇÃO 014 - 014 - NATUREZA DO LANÇAMENTO: A=CRÉDITO
                            _Arquivo.AppendFormat("{0}", "000");                                          //POSIÇÃO 015 - 017 - COMPLEMENTO DO TIPO DO SERVIÇO
                            _Arquivo.AppendFormat("{0}", "000");                                //POSIÇÃO 024 - 027 - CÓDIGO STN
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(aDrDetalheLote[lin]["banco_destino"].ToString()
                                .Trim(), 3).PadLeft(3, '0').Substring(0, 3));                             //POSIÇÃO 018 - 020 - CÓDIGO DO BANCO
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(aDrDetalheLote[lin]["agencia"].ToString().Trim(), 5).PadLeft(5, '0').Substring(0, 5));//POSIÇÃO 021 - 025 - CODIGO DA AGENCIA MANTIDA NO BANCO CENTRAL COMPENSADORA     
                            _Arquivo.AppendFormat("{0}", sComplemento.PadRight(1, ' '));                  //POSIÇÃO 026 - 026 - BRANCOS
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(sConta.Substring(0, sConta.Length - 1), 12)
                                .PadLeft(12, '0').Substring(0, 12));                                      //POSIÇÃO 027 - 038 - NÚMERO DA CONTA
                            _Arquivo.AppendFormat("{0}", sComplemento.PadRight(1, ' '));                  //POSIÇÃO 039 - 039 - BRANCO
                            _Arquivo.AppendFormat("{0}", Utility.SoNumeros(sConta.Replace("-", string.Empty).Trim().PadLeft(13, '0'), 13)
                                .Substring(12, 1));                                                       //POSIÇÃO 040 - 040 - DAC DA CONTA    
                            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(aDrDetalheLote[lin]["nome"].ToString().Trim()
                                .PadRight(30, ' ')).Substring(0, 30));                                    //POSIÇÃO 041 - 070 - NOME DA CONTA 
                            _Arquivo.AppendFormat("{0}", aDrDetalheLote[lin]["uso_empresa"].ToString().Trim()
                                .PadRight(20, ' ').Substring(0, 20));                                     //POSIÇÃO 071 - 090 - ID DO LANÇAMENTO
                            // Writes the credit date as ddMMyyyy, from the row's data_credito.
                            _Arquivo.AppendFormat("{0}", Convert.ToDateTime(aDrDetalheLote[lin]["data_credito"]).ToString("ddMMyyyy"));
                            _Arquivo.AppendFormat("{0}", "REA");                                          //POSIÇÃO 095 - 097 - TIPO DE MOEDA
                            _Arquivo.AppendFormat("{0}", "000000000000000");                              //POSIÇÃO 098 - 112 - BRANCOS
                            // Only commas are removed. For example, "1500,00" becomes "150000" and
                            // then "000000000150000". A value written with a period keeps the
                            // period and takes one of the 15 positions.
                            _Arquivo.AppendFormat("{0}", aDrDetalheLote[lin]["valor"].ToString().Replace(",", string.Empty)
                                .PadLeft(15, '0').Substring(0, 15));                                      //POSIÇÃO 113 - 127 - VALOR DO CRÉDITO
                            _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(15, ' '));                  //POSIÇÃO 128 - 142 - BRANCOS
                            _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(5, ' '));                   //POSIÇÃO 143 - 147 - BRANCOS
                            _Arquivo.AppendFormat("{0}", "0".PadLeft(8, '0'));                            //POSIÇÃO 148 - 155 - BRANCOS
                            _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));                           //POSIÇÃO 156 - 170 - BRANCOS
                            _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(18, ' '));                  //POSIÇÃO 171 - 188 - BRANCOS
                            _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(2, ' '));                   //POSIÇÃO 189 - 190 - BRANCOS
                            _Arquivo.AppendFormat("{0}", "0".PadLeft(6, '0'));                            //POSIÇÃO 191 - 196 - BRANCOS
                            _Arquivo.AppendFormat("{0}", aDrDetalheLote[lin]["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));//POSIÇÃO 197 - 210 - CPF
                            _Arquivo.AppendFormat("{0}", aDrDetalheLote[lin]["finalidade_doc"].ToString().Trim().PadLeft(2, ' '));//POSIÇÃO 211 - 212 - FINALIDADE DOC
                            _Arquivo.AppendFormat("{0}", aDrDetalheLote[lin]["finalidade_ted"].ToString().Trim().PadLeft(5, ' '));//POSIÇÃO 213 - 217 - FINALIDADE TED
                            _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(5, ' '));                   //POSIÇÃO 218 - 222 - BRANCOS
                            _Arquivo.AppendFormat("{0}", "0");                                            //POSIÇÃO 223 - 223 - AVISO AO RECEBEDOR
                            _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(10, ' '));                  //POSIÇÃO 224 - 240 - BRANCOS
                            _Arquivo.AppendLine();
                            // The batch total is parsed from the same text that was written, so it
                            // follows the current culture.
                            _ValorCredResumo += Convert.ToDecimal(aDrDetalheLote[lin]["valor"].ToString());
                            TotalRegistrosDetalhe++;
                        }
                        #endregion

                        #region TRAILLER DO LOTE
                        _Arquivo.AppendFormat("{0}", "707");                                             //POSIÇÃO 001 - 003 - CÓDIGO DO BANCO
                        _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(4, '0').Substring(0, 4));//POSIÇÃO 004 - 007 - LOTE DE SERVIÇO
                        _Arquivo.AppendFormat("{0}", "5");                                               //POSIÇÃO 008 - 008 - TIPO DE REGISTRO: 5 = TRAILLER DO LOTE
                        _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(9, ' '));                      //POSIÇÃO 009 - 017 - BRANCOS
                        // Details plus 2 counts the batch header and this trailer. For example, 3
                        // credits give 000005.
                        _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorDetalhesLotes + 2).PadLeft(6, '0').Substring(0, 6));//POSIÇÃO 018 - 023 - QUANTIDADE DE REGISTROS
                        // The total is formatted the same way as each credit, with the comma
                        // removed and 18 digits.
                        _Arquivo.AppendFormat("{0}", _ValorCredResumo.ToString().Replace(",", string.Empty).PadLeft(18, '0').Substring(0, 18));//POSIÇÃO 024 - 041 - VALOR TOTAL CRÉDITO MENOS O DÉBITO (DE ACORDO COM A NATUREZA)
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(18, '0'));                              //POSIÇÃO 042 - 059 - NÃO UTILIZADO
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(171, ' '));                             //POSIÇÃO 060 - 230 - BRANCOS
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(10, ' '));                              //POSIÇÃO 231 - 240 - BRANCOS
                        _Arquivo.AppendLine();
                        // Adds the batch trailer to the file line count. Header, batch header,
                        // details and batch trailer are all counted here.
                        TotalRegistrosDetalhe++;
                        #endregion
                    }

                    #region TRAILLER DO ARQUIVO
                    _Arquivo.AppendFormat("{0}", "707");                                                 //POSIÇÃO 001 - 003 - CÓDIGO DO BANCO
                    _Arquivo.AppendFormat("{0}", "9999");                                                //POSIÇÃO 004 - 007 - LOTE DE SERVIÇO
                    _Arquivo.AppendFormat("{0}", "9");                                                   //POSIÇÃO 008 - 008 - TIPO DE REGISTRO: 9 = TRAILLER DO ARQUIVO
                    _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(9, ' '));                          //POSIÇÃO 009 - 017 - BRANCOS
                    _Arquivo.AppendFormat("{0}", Convert.ToString(_ContadorLotes).PadLeft(6, '0').Substring(0, 6));//POSIÇÃO 018 - 023 - QUANTIDADE DE LOTES DO ARQUIVO
                    // Adding 1 counts this trailer line. For example, one batch with 3 credits
                    // gives 1 + 1 + 3 + 1 = 6 lines, and 000007 is written.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(TotalRegistrosDetalhe + 1).PadLeft(6, '0').Substring(0, 6));//POSIÇÃO 024 - 029 - QUANTIDADE DE REGISTROS ARQUIVO
                    _Arquivo.AppendFormat("{0}", sComplemento.PadLeft(211, ' '));                        //POSIÇÃO 030 - 240 - BRANCOS
                    _Arquivo.AppendLine();
                    #endregion
                }

                // All the header blocks go out as one entry. The name is "F", the bank code and a
                // random number padded to 4 digits, such as "F7070042.txt".
                oListArq.Add(new Arquivos_Gerados(1, "F" + Codigo_Banco + Utility.NumeroRandom(4).ToString().PadLeft(4, '0') + ".txt", _Arquivo.ToString()));
                return oListArq;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
