/*
 * Builds and reads fixed-width GPS payment files for bank code 341, whose lines are 240 characters
 * when every variable field fits its width. Montar_Arquivo_GPS writes a file header, then one lot
 * per row of the second table, and finally a file trailer. Each lot has a header, the matching
 * detail rows of the third table and a trailer. Every builder appends to the same StringBuilder
 * and returns it. The lot, line and record counters and the lot value sums are instance fields
 * shared by these builders, so one instance can build only one file at a time. LerArquivo goes the
 * other way, parsing the detail records of such a file into a DataTable with decimal amounts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;

namespace BancosTelmerix {
   public partial class Itau : IRemessaCobranca, IBancos, ICobrancaPixQRCode {

      #region Variáveis e Constantes

      /// <summary>
      /// Output buffer for the GPS file, passed through every builder, which each append to it and
      /// hand it back.
      /// </summary>
      private StringBuilder _Arquivo;
      /// <summary>
      /// Lots written so far in the current file; it gives the 4-digit lot number on each lot line
      /// and the lot count in the file trailer.
      /// </summary>
      private int _ContadorLotes;
      /// <summary>
      /// Sequence of a detail within its lot; it is zeroed before each lot's details, so the first
      /// detail of every lot is numbered 00001.
      /// </summary>
      private int _ContadorDetalhesLotes;
      /// <summary>
      /// Lines of the current lot, counting its header, its details and its trailer; it is zeroed
      /// only after the lot trailer has written it.
      /// </summary>
      private int _ContadorLinhasLotes;
      /// <summary>
      /// Lines of the whole file, including the file header and trailer; one lot with two details
      /// gives 1 + 1 + 2 + 1 + 1 = 6.
      /// </summary>
      private int _TotalRegistros;
      private int _Codigo_Banco;
      private DateTime _Data_Arquivo;
      private int _Tamanho_Linha;
      private int _Tipo_Arquivo_Retorno;
      private DateTime _Data_Credito;
      private DataSet _oDs;
      private DataSet _odsBaixa;
      private DataSet _odsRemessaCobranca;
      private StringBuilder _oRemessaCobranca;
      private int _SequencialCobranca;
      private int _idRemessa;
      private DateTime _data_gravacao;
      private Dictionary<string, string> _oCorr_Cobranca;
      private DataRow _drCobranca;
      private DataTable _dtMensagens;
      private string[] _MsgFrenteBoleto;
      private string _Nome_Banco = string.Empty;
      private string[] _MsgVersoBoleto;
      private DataRow _dtLayout;
      private string _ErroValidacaoRetorno = string.Empty;
      private DataRow _LoteCobranca;
      private SortedList<string, TransacoesRetornoCobranca> _ResProc;
      private string _co_cod_erro;
      private string _cod_descr_erro;
      /// <summary>
      /// Running sums of the current lot's detail amounts, added to by Monta_Detalhe_Lote and
      /// written then zeroed by Monta_Trailer_Lote.
      /// </summary>
      private decimal _ValorInssLote;
      private decimal _ValorOutrasEntidLote;
      private decimal _ValorJuros;
      private decimal _ValorTotaisLote;
      private decimal _ValorDebito;
      private string _Codigo_Flash = string.Empty;
      #endregion
      #region Construtor
      /// <summary>
      /// Bank code and name are fixed here and have no setters.
      /// </summary>
      public Itau() {
         this._Codigo_Banco = 341;
         this._Nome_Banco = "Banco Itaú S.A.";
      }

      public int Codigo_Banco {
         get { return this._Codigo_Banco; }
      }

      public DateTime Data_Arquivo {
         get {
            return _Data_Arquivo;
         }
         set { _Data_Arquivo = value; }
      }

      public DateTime Data_Credito {
         get {
            return _Data_Credito;
         }
         set { _Data_Credito = value; }
      }

      public int Tamanho_Linha {
         get {
            return _Tamanho_Linha;
         }
         set { _Tamanho_Linha = value; }
      }

      public string Nome_Banco {
         get {
            return _Nome_Banco;
         }
      }
      public string ErroValidacaoRetorno {
         get { return this._ErroValidacaoRetorno; }
      }

      public DataSet odsBaixa {
         set { this._odsBaixa = value; }
      }

      public int Tipo_Arquivo_Retorno {
         get {
            return _Tipo_Arquivo_Retorno;
         }
         set { _Tipo_Arquivo_Retorno = value; }
      }

      #endregion

      /// <summary>
      /// Builds the whole file: a file header from table 0, then for each row of table 1 a lot with
      /// its header, details and trailer taken from table 2, then a file trailer. The file counters
      /// are reset at the start of each call; the lot totals are reset by each lot trailer.
      /// </summary>
      public StringBuilder Montar_Arquivo_GPS(DataSet oDs) {
         try {
            this._Arquivo = new StringBuilder("");
            this._ContadorLotes = 0;
            this._TotalRegistros = 0;
            // With an empty first table the result is an empty buffer: no header, lots or trailer
            // are written, and the second and third tables are not read.
            if (oDs.Tables[0].Rows.Count == 0) {
               return this._Arquivo;
            }

            // Only the first row of table 0 supplies the header fields.
            this._Arquivo = Monta_Header(this._Arquivo, oDs.Tables[0]);

            // Each row of table 1 becomes exactly one lot even when no detail row matches its
            // account; such a lot holds only a header and a trailer.
            foreach (DataRow oDrLoteGPS in oDs.Tables[1].Rows) {
               this._Arquivo = Monta_Header_Lote(this._Arquivo, oDrLoteGPS, oDs.Tables[2]);
            }

            this._Arquivo = Monta_Trailer(this._Arquivo);
            return this._Arquivo;
         }

         catch (Exception ex) {
            // Any failure is rethrown as a plain Exception carrying only the original message.
            throw new Exception(ex.Message);
         }
      }

      private StringBuilder Monta_Header(StringBuilder Arquivo, DataTable oDt) {
         try {
            // The header counts toward the record total that Monta_Trailer writes.
            this._TotalRegistros = this._TotalRegistros + 1;
            //'341'
            Arquivo.AppendFormat("{0}", "341");

            //0000
            Arquivo.AppendFormat("{0}", "0000");

            //'0'
            Arquivo.AppendFormat("{0}", "0");

            //Valor em Branco
            Arquivo.AppendFormat("{0}", "".PadRight(6, ' '));

            //080
            Arquivo.AppendFormat("{0}", "080");

            //Tipo de Inscrição da Empresa
            Arquivo.AppendFormat("{0}", oDt.Rows[0]["tipo_pessoa"].ToString());

            //CPF/CNPJ da Empresa
            Arquivo.AppendFormat("{0}", oDt.Rows[0]["cgc"].ToString().PadLeft(14, '0'));

            //Alfa da Empresa
            Arquivo.AppendFormat("{0}", "".PadRight(20, ' '));

            //Código da Agência Pagadora
            Arquivo.AppendFormat("{0}", oDt.Rows[0]["cod_agencia_adm"].ToString().PadLeft(5, '0'));

            //Valor em Branco
            Arquivo.AppendFormat("{0}", " ");

            //Número da Conta Corrente da Empresa
            Arquivo.AppendFormat("{0}", oDt.Rows[0]["conta_adm"].ToString().PadLeft(12, '0'));

            //Valor em Branco
            Arquivo.AppendFormat("{0}", " ");

            //Complemento - DAC agência/Conta
            Arquivo.AppendFormat("{0}", oDt.Rows[0]["dac_conta_adm"].ToString().PadLeft(1, '0'));

            //Nome da Empresa
            Arquivo.AppendFormat("{0}", oDt.Rows[0]["nome_empre"].ToString().PadRight(30, ' ').Substring(0, 30));

            //Nome do Banco
            Arquivo.AppendFormat("{0}", "Banco Itau S/A".PadRight(30, ' '));

            //Valor em Branco
            Arquivo.AppendFormat("{0}", " ".PadRight(10, ' '));

            //Código Remessa
            Arquivo.AppendFormat("{0}", "1");

            //Data GERAÇÃO
            Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("ddMMyyyy"));

            //Hora GERAÇÃO
            Arquivo.AppendFormat("{0}", System.DateTime.Now.ToString("HHmmss"));

            //Complemento - Zeros
            Arquivo.AppendFormat("{0}", "0".PadRight(9, '0'));

            //NSA 
            Arquivo.AppendFormat("{0}", "0".PadRight(5, '0'));

            // This padding brings the line to 240 characters. PadLeft does not truncate, so a
            // longer CNPJ, agency or account value lengthens the line.
            Arquivo.AppendFormat("{0}", " ".PadRight(69, ' '));

            // AppendLine adds Environment.NewLine, so the line terminator follows the platform.
            Arquivo.AppendLine();


            return Arquivo;

         }

         catch (Exception ex) {
            throw new Exception(ex.Message);
         }
      }

      /// <summary>
      /// Writes one lot header from a row of table 1, then that lot's details and trailer. The lot
      /// number is _ContadorLotes after it is incremented here.
      /// </summary>
      private StringBuilder Monta_Header_Lote(StringBuilder Arquivo, DataRow linha, DataTable Detalhes) {
         try {

            this._ContadorLotes = this._ContadorLotes + 1;
            // The lot header is counted as a line of its own lot, so the trailer's count includes
            // it.
            this._ContadorLinhasLotes = this._ContadorLinhasLotes + 1;
            this._TotalRegistros = this._TotalRegistros + 1;

            // These integers build the numeric parts of the detail filter, so leading zeros are
            // dropped (0123 becomes 123). A non-numeric value makes Convert.ToInt32 throw and
            // aborts the whole file.
            Int32 gps_cod_agencia = Convert.ToInt32(linha["GPS_COD_AGENCIA"]);
            string gps_dac_agencia = linha["GPS_DAC_AGENCIA"].ToString();
            Int32 gps_conta = Convert.ToInt32(linha["GPS_CONTA"]);
            Int32 gps_dac_conta = Convert.ToInt32(linha["GPS_DAC_CONTA"]);

            //341
            Arquivo.AppendFormat("{0}", "341");

            //Nr do Lote
            Arquivo.AppendFormat("{0}", this._ContadorLotes.ToString().PadLeft(4, '0'));

            //Tipo de Registro
            Arquivo.AppendFormat("{0}", "1");

            //C
            Arquivo.AppendFormat("{0}", "C");

            //22
            Arquivo.AppendFormat("{0}", "22");

            //17
            Arquivo.AppendFormat("{0}", "17");

            //Versão do Layout do Lote
            Arquivo.AppendFormat("{0}", "030");

            //Branco
            Arquivo.AppendFormat("{0}", "".PadRight(1, ' '));

            //Tipo de Inscrição da EMPRESA
            Arquivo.AppendFormat("{0}", linha["TIPO_PESSOA"].ToString());

            //Número de Inscrição da Empresa
            Arquivo.AppendFormat("{0}", linha["CGC"].ToString().PadLeft(14, '0'));

            //Alfa do Contribuinte
            Arquivo.AppendFormat("{0}", "".PadRight(20, ' '));

            //Código da Agência Debitada                    
            Arquivo.AppendFormat("{0}", linha["GPS_COD_AGENCIA"].ToString().PadLeft(5, '0'));

            //Branco
            Arquivo.AppendFormat("{0}", "".PadRight(1, ' '));

            //Número da Conta Corrente da Empresa
            Arquivo.AppendFormat("{0}", linha["GPS_CONTA"].ToString().PadLeft(12, '0'));

            //Branco
            Arquivo.AppendFormat("{0}", "".PadRight(1, ' '));

            //Complemnto - DAC
            Arquivo.AppendFormat("{0}", linha["GPS_DAC_CONTA"].ToString().PadLeft(1, '0'));

            //Nome da Empresa
            Arquivo.AppendFormat("{0}", linha["NOME"].ToString().PadRight(30, ' ').Substring(0, 30));

            //Valor em Branco
            Arquivo.AppendFormat("{0}", "".PadRight(40, ' '));

            //Endereço da empresa
            Arquivo.AppendFormat("{0}", linha["ENDERECO"].ToString().PadRight(30, ' ').Substring(0, 30));

            //Número do endereço da empresa
            Arquivo.AppendFormat("{0}", linha["NUMERO_ENDER"].ToString().PadLeft(5, '0').Substring(0, 5));

            //Complemento do endereço da empresa
            Arquivo.AppendFormat("{0}", linha["COMPLEMENTO"].ToString().PadRight(15, ' ').Substring(0, 15));

            //Cidade do endereço da empresa
            Arquivo.AppendFormat("{0}", linha["CIDADE"].ToString().PadRight(20, ' ').Substring(0, 20));

            //CEP do endereço da empresa
            Arquivo.AppendFormat("{0}", linha["CEP"].ToString().PadLeft(8, '0').Substring(0, 8));

            //UF do endereço da empresa
            Arquivo.AppendFormat("{0}", linha["ESTADO"].ToString().PadRight(2, ' ').Substring(0, 2));

            //Valor em Branco
            Arquivo.AppendFormat("{0}", "".PadRight(18, ' '));

            Arquivo.AppendLine();

            // Both branches select the detail rows whose agency, agency check digit, account and
            // account check digit equal this lot's. Single quotes in the agency digit are doubled
            // to keep the DataTable.Select literal well formed, and a single-space digit is
            // matched literally as ' '.
            if (gps_dac_agencia != " ") {

               Arquivo = Monta_Detalhe_Lote(Arquivo, Detalhes.Select(" GPS_COD_AGENCIA = " +
                                                                       gps_cod_agencia.ToString() + " AND GPS_DAC_AGENCIA = '" + gps_dac_agencia.Replace("'", "''") + "' AND GPS_CONTA = " +
                                                                       gps_conta.ToString() + " AND GPS_DAC_CONTA = " + gps_dac_conta.ToString()), this._ContadorLotes);
            }
            else {
               Arquivo = Monta_Detalhe_Lote(Arquivo, Detalhes.Select(" GPS_COD_AGENCIA = " +
                                                                       gps_cod_agencia.ToString() + " AND GPS_DAC_AGENCIA = ' ' AND GPS_CONTA = " +
                                                                       gps_conta.ToString() + " AND GPS_DAC_CONTA = " + gps_dac_conta.ToString()), this._ContadorLotes);
            }

            // The trailer must come after the details, because it writes and then clears the sums
            // they built up.
            Arquivo = Monta_Trailer_Lote(Arquivo, this._ContadorLotes);

            return Arquivo;

         }

         catch (Exception ex) {
            throw new Exception(ex.Message);
         }

      }

      /// <summary>
      /// Writes one N-segment line per selected row, numbered from 1 within the lot, and adds each
      /// row's amounts to the lot sums; an empty array writes nothing.
      /// </summary>
      private StringBuilder Monta_Detalhe_Lote(StringBuilder Arquivo, DataRow[] oDr, int NroLote) {
         try {

            this._ContadorDetalhesLotes = 0;

            for (int i = 0; i < oDr.Length; i++) {
               this._ContadorLinhasLotes = this._ContadorLinhasLotes + 1;
               this._ContadorDetalhesLotes = this._ContadorDetalhesLotes + 1;
               this._TotalRegistros = this._TotalRegistros + 1;

               // Amounts are parsed from their text with Convert.ToDecimal, so the parse follows
               // the current culture's decimal separator.
               this._ValorInssLote = this._ValorInssLote + Convert.ToDecimal(oDr[i]["INSS"].ToString());
               this._ValorOutrasEntidLote = this._ValorOutrasEntidLote + Convert.ToDecimal(oDr[i]["OUTRAS_ENTID"].ToString());
               this._ValorJuros = this._ValorJuros + Convert.ToDecimal(oDr[i]["JUROS"].ToString());
               // In the line, each amount is written by removing '.' and ',' from its text and
               // zero-padding to 14, so 1234,56 becomes 00000000123456. The digits stand for cents
               // only when the text carries exactly two decimals.
               this._ValorTotaisLote = this._ValorTotaisLote + Convert.ToDecimal(oDr[i]["TOTAL"].ToString());

               //341
               Arquivo.AppendFormat("{0}", "341");

               // Nr do Lote
               Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4, '0'));

               //Registro
               Arquivo.AppendFormat("{0}", "3");

               //Nr Seqüencial do Lote
               Arquivo.AppendFormat("{0}", this._ContadorDetalhesLotes.ToString().PadLeft(5, '0'));

               //N
               Arquivo.AppendFormat("{0}", "N");

               //000
               Arquivo.AppendFormat("{0}", "000");

               //Tipo de Identificador do Cedente
               Arquivo.AppendFormat("{0}", "01");

               //Código da Receita
               Arquivo.AppendFormat("{0}", oDr[i]["COD_PAGTO"].ToString().PadLeft(4, '0'));

               // Mês de Competência
               Arquivo.AppendFormat("{0}", oDr[i]["MES_COMP"].ToString().PadLeft(2, '0'));

               //Ano da Competência
               Arquivo.AppendFormat("{0}", oDr[i]["ANO_COMP"].ToString().PadLeft(4, '0'));

               //Identificador do Órgão Cedente
               Arquivo.AppendFormat("{0}", oDr[i]["CNPJ_CEI"].ToString().PadLeft(14, '0'));

               //Valor do INSS
               Arquivo.AppendFormat("{0}", oDr[i]["INSS"].ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

               //Valor de Outras Entidades
               Arquivo.AppendFormat("{0}", oDr[i]["OUTRAS_ENTID"].ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

               //Valor da Atualização Monetária
               Arquivo.AppendFormat("{0}", oDr[i]["JUROS"].ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

               //Valor da GPS
               Arquivo.AppendFormat("{0}", oDr[i]["TOTAL"].ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

               // Data do Vencimento
               Arquivo.AppendFormat("{0}", Convert.ToDateTime(oDr[i]["VENCTO"].ToString()).ToString("ddMMyyyy"));

               //Complemento de Registro
               Arquivo.AppendFormat("{0}", "".PadRight(58, ' '));

               //Nome do Contribuinte
               Arquivo.AppendFormat("{0}", oDr[i]["NOME"].ToString().PadRight(30, ' ').Substring(0, 30));
               //Nome da Empresa
               Arquivo.AppendFormat("{0}", oDr[i]["EMPRESA"].ToString().PadRight(20, ' ').Substring(0, 20));
               //Complemento de Registro
               Arquivo.AppendFormat("{0}", "".PadRight(25, ' '));

               // The field offsets on this line are the ones LerArquivo reads back: code at 19,
               // month 23, year 25, INSS 43, other entities 57, interest 71, total 85, name 165
               // and company 195.
               Arquivo.AppendLine();

            }
            return Arquivo;
         }
         catch (Exception ex) {
            throw new Exception(ex.Message);
         }
      }

      /// <summary>
      /// Writes the lot trailer with the lot's line count and summed amounts, then clears those
      /// sums so the next lot starts from zero.
      /// </summary>
      private StringBuilder Monta_Trailer_Lote(StringBuilder Arquivo, int NroLote) {

         // The trailer counts itself before it is written; with two details the count is 1 + 2 + 1
         // = 4, written as 000004.
         this._ContadorLinhasLotes = this._ContadorLinhasLotes + 1;
         this._TotalRegistros = this._TotalRegistros + 1;
         // decimal.ToString keeps the scale of the sum, so 100,50 + 20,25 = 120,75 is written as
         // 12075. That holds only while every summed value carries two decimals.
         try {

            //341
            Arquivo.AppendFormat("{0}", "341");

            // Nr do Lote
            Arquivo.AppendFormat("{0}", NroLote.ToString().PadLeft(4, '0'));

            //Registro
            Arquivo.AppendFormat("{0}", "5");

            //Valor em Branco
            Arquivo.AppendFormat("{0}", "".PadRight(9, ' '));

            //Qtd Registro do Lote    
            Arquivo.AppendFormat("{0}", this._ContadorLinhasLotes.ToString().PadLeft(6, '0'));

            //Valor Total do INSS
            Arquivo.AppendFormat("{0}", this._ValorInssLote.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

            //Valor Total Outras Entidades
            Arquivo.AppendFormat("{0}", this._ValorOutrasEntidLote.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

            //Valor Total de Juros
            Arquivo.AppendFormat("{0}", this._ValorJuros.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

            //Valor total da GPS
            Arquivo.AppendFormat("{0}", this._ValorTotaisLote.ToString().Replace(".", "").Replace(",", "").PadLeft(14, '0'));

            //Complemento Registro
            Arquivo.AppendFormat("{0}", "".PadRight(161, ' '));

            Arquivo.AppendLine();

            // The next lot header only increments these counters, so they must be zero when it
            // starts.
            this._ContadorLinhasLotes = 0;
            this._ValorInssLote = 0;
            this._ValorOutrasEntidLote = 0;
            this._ValorTotaisLote = 0;
            this._ValorJuros = 0;

            return Arquivo;
         }

         catch (Exception ex) {
            throw new Exception(ex.Message);
         }
      }

      private StringBuilder Monta_Trailer(StringBuilder Arquivo) {
         try {
            // The file trailer counts itself first, so the record total it writes includes this
            // line.
            this._TotalRegistros = this._TotalRegistros + 1;

            //341
            Arquivo.AppendFormat("{0}", "341");
            //9999
            Arquivo.AppendFormat("{0}", "9999");
            //9
            Arquivo.AppendFormat("{0}", "9");
            //Valor em Branco
            Arquivo.AppendFormat("{0}", "".PadRight(9, ' '));
            //Qtd Lotes
            Arquivo.AppendFormat("{0}", this._ContadorLotes.ToString().PadLeft(6, '0'));
            //Qtd Registros
            Arquivo.AppendFormat("{0}", this._TotalRegistros.ToString().PadLeft(6, '0'));

            // Pads the trailer to 240 characters: 3 + 4 + 1 + 9 + 6 + 6 + 211.
            Arquivo.AppendFormat("{0}", "".PadRight(211, ' '));

            Arquivo.AppendLine();

            return Arquivo;

         }
         catch (Exception ex) {
            throw new Exception(ex.Message);
         }
      }

      /// <summary>
      /// Parses a GPS file into a table named Dados with one row per detail record (type 3); header
      /// and trailer lines are skipped.
      /// </summary>
      public DataTable LerArquivo(Stream Arquivo) {
         StreamReader sr = null;
         DataTable Retorno;
         try {
            Retorno = new DataTable();
            Retorno.TableName = "Dados";
            Retorno.Columns.Add("EMPRESA");
            Retorno.Columns.Add("NOME");
            // The four amount columns are typed decimal; the other columns hold trimmed text.
            Retorno.Columns.Add("INSS", System.Type.GetType("System.Decimal"));
            Retorno.Columns.Add("MULTA", System.Type.GetType("System.Decimal"));
            Retorno.Columns.Add("OUTRAS_ENTID", System.Type.GetType("System.Decimal"));
            Retorno.Columns.Add("TOTAL", System.Type.GetType("System.Decimal"));
            Retorno.Columns.Add("ANO");
            Retorno.Columns.Add("MES");
            Retorno.Columns.Add("PAGTO");

            // Closing this reader in the finally block also closes the caller's stream.
            sr = new StreamReader(Arquivo);

            int linha = 0;
            while (!sr.EndOfStream) {
               string sTmp = sr.ReadLine();
               // Only the first line is checked for bank code 341.
               if (linha == 0 && sTmp.Substring(0, 3).Trim() != "341") {
                  throw new GoExceptionOperacional("Arquivo informado é inválido.");
               }
               // Column 7 holds the record type, after the 3-digit bank code and the 4-digit lot
               // number.
               if (sTmp.Substring(7, 1).Trim() == "3") {
                  string empre, nome, inss, multa, outras_entid, total;
                  string ano, mes, pagto;

                  // These offsets match what Monta_Detalhe_Lote writes; the field read as MULTA at
                  // 71 is where the writer puts JUROS. A type-3 line shorter than 215 characters
                  // makes Substring throw.
                  empre = sTmp.Substring(195, 20).Trim();
                  nome = sTmp.Substring(165, 30).Trim();
                  inss = sTmp.Substring(43, 14).Trim();
                  multa = sTmp.Substring(71, 14).Trim();
                  outras_entid = sTmp.Substring(57, 14).Trim();
                  total = sTmp.Substring(85, 14).Trim();
                  ano = sTmp.Substring(25, 4).Trim();
                  mes = sTmp.Substring(23, 2).Trim();
                  pagto = sTmp.Substring(19, 4).Trim();

                  // A comma goes before the last two digits: 00000000123456 becomes
                  // 000000001234,56, which parses to 1234.56 under a culture whose decimal
                  // separator is a comma. A trimmed field shorter than two characters makes Insert
                  // throw.
                  inss = inss.Insert((inss.Length - 2), ",");
                  multa = multa.Insert((multa.Length - 2), ",");
                  outras_entid = outras_entid.Insert((outras_entid.Length - 2), ",");
                  total = total.Insert((total.Length - 2), ",");

                  decimal _inss = Convert.ToDecimal(inss);
                  decimal _multa = Convert.ToDecimal(multa);
                  decimal _outras_entid = Convert.ToDecimal(outras_entid);
                  decimal _total = Convert.ToDecimal(total);

                  Retorno.Rows.Add(empre, nome, _inss, _multa, _outras_entid, _total, ano, mes, pagto);
               }
               linha++;
            }

            // The return value is taken before the finally block runs, so setting Retorno to null
            // there does not change the table the caller receives.
            return Retorno;
         }
         catch (GoException ex) {
            // GoException and GoExceptionOperacional are rethrown as their own types with only the
            // message; any other failure becomes a plain Exception.
            throw new GoException(ex.Message);
         }
         catch (GoExceptionOperacional ex) {
            throw new GoExceptionOperacional(ex.Message);
         }
         catch (Exception ex) {
            throw new Exception(ex.Message);
         }
         finally {
            sr.Close();
            Retorno = null;
         }
      }
   }
}
