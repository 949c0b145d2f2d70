/*
 * Builds fixed-width bank files for bank code 237 from ADO.NET tables, and parses one of those
 * layouts back. Montar_Arquivo_GPS writes one line per table row, and LerArquivo reads lines of
 * that same layout at fixed offsets into a nine-column table. Montar_Arquivo_CredSalario fills a
 * list of generated files. Its salary part walks four related tables in nesting order: a file
 * header, then batch headers, then A and B detail segments, then batch and file trailers. Record
 * counts come from running counters. The builders share the _Arquivo field, and each call replaces
 * it with a new StringBuilder.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        #region Campos

        /// <summary>
        /// Output buffer shared by Montar_Arquivo_GPS and Montar_Arquivo_CredSalario_Salario. Each
        /// replaces it at its start, so the builder that Montar_Arquivo_GPS returns is the same
        /// object this field holds until the next build call.
        /// </summary>
        private StringBuilder _Arquivo;
        /// <summary>
        /// Set to 237 by the constructor and exposed read-only. The salary layout writes the
        /// literal "237" at the start of every record rather than reading this field.
        /// </summary>
        private int _Codigo_Banco;
        private string _Nome_Banco = string.Empty;
        private DateTime _Data_Arquivo;
        private DateTime _Data_Credito;
        private int _Tamanho_Linha;
        private string _ErroValidacaoRetorno = string.Empty;
        private int _Tipo_Arquivo_Retorno;
        /// <summary>
        /// Filled only through the odsBaixa property, which has no getter.
        /// </summary>
        private DataSet _odsBaixa;
        private DataSet _odsRemessaCobranca;
        private StringBuilder _oRemessaCobranca;
        private string _LayoutRemessa = string.Empty;
        private int _SequencialCobranca;
        private int _idRemessa;
        private DateTime _data_gravacao;
        private int _ContadorLinha;
        private int _ContadorDetalhes;
        private DataSet _Ds;
        private Dictionary<string, string> _oCorr_Cobranca_02;
        private Dictionary<string, string> _oCorr_Cobranca;
        private DataRow _drCobranca;
        private DataRow _LoteCobranca;
        private int _qtde_reg_lote;
        private decimal _tot_titulos_cobranca;
        private int _qtde_titulos_cobranca;
        private SortedList<string, TransacoesRetornoCobranca> _ResProc;
        string _co_cod_erro;
        string _cod_descr_erro;

        #endregion Campos

        #region Propriedades

        public int Codigo_Banco
        {
            get { return this._Codigo_Banco; }
        }

        public DateTime Data_Arquivo
        {
            get { return this._Data_Arquivo; }
            set { this._Data_Arquivo = value; }
        }

        public DateTime Data_Credito
        {
            get { return this._Data_Credito; }
            set { this._Data_Credito = value; }
        }

        public int Tamanho_Linha
        {
            get { return this._Tamanho_Linha; }
            set { this._Tamanho_Linha = value; }
        }

        public string Nome_Banco
        {
            get { return _Nome_Banco; }
        }

        public string ErroValidacaoRetorno
        {
            get { return _ErroValidacaoRetorno; }
        }

        /// <summary>
        /// Write-only: callers can hand a DataSet in but cannot read it back through this property.
        /// </summary>
        public DataSet odsBaixa
        {
            set { this._odsBaixa = value; }
        }

        public int Tipo_Arquivo_Retorno
        {
            get { return this._Tipo_Arquivo_Retorno; }
            set { this._Tipo_Arquivo_Retorno = value; }
        }

        #endregion Propriedades

        #region Construtores

        /// <summary>
        /// Only the bank identity is set here. Reference-typed fields without initializers stay
        /// null until some other member assigns them.
        /// </summary>
        public Bradesco()
        {
            this._Codigo_Banco = 237;
            this._Nome_Banco = "Bradesco";
        }

        #endregion Construtores

        #region Metodos

        /// <summary>
        /// Builds the whole file in the shared buffer, one line per row of oDt, with fields
        /// appended in a fixed order. Every listed column must exist or the row indexer throws. A
        /// VENCIMENTO that Convert.ToDateTime cannot read aborts the whole file. An empty table
        /// returns an empty builder.
        /// </summary>
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
        {
            _Arquivo = new StringBuilder(string.Empty);

            try
            {
                string CampoZero = string.Empty;

                for (int i = 0; i < oDt.Rows.Count; i++)
                {
                    // The leading "7" is the marker LerArquivo requires on the first line it
                    // reads.
                    _Arquivo.AppendFormat("{0}", "7"); //C(001)
                    // Text fields are padded right with spaces and numeric ones left with zeros.
                    // PadRight and PadLeft never truncate, so a value longer than its width shifts
                    // every later field to the right.
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["NOME"].ToString().PadRight(40, ' ')); //C(040)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["ENDERECO"].ToString().PadRight(40, ' ')); //C(040)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["CEP"].ToString().PadLeft(8, '0')); //N(008)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["ESTADO"].ToString().PadRight(2, ' ')); //C(002)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["CIDADE"].ToString().PadRight(20, ' ')); //C(020)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["BAIRRO"].ToString().PadRight(20, ' ')); //C(020)
                    // Written with no padding, so the value must already be one character to keep
                    // later offsets aligned. ANO_COMP below is likewise written raw and must be
                    // four characters.
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["TIPO_IDENTIF"].ToString()); //N(001)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["CGC"].ToString().PadLeft(15, '0')); //N(015)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["TELEFONE"].ToString().PadRight(20, ' ')); //C(020)
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(oDt.Rows[i]["VENCIMENTO"]).ToString("yyyyMMdd")); //N(008)
                    _Arquivo.AppendFormat("{0}", "S"); //C(001)
                    // Amounts lose their comma and are zero-filled to 15 digits: "1234,56" becomes
                    // "123456" and then "000000000123456". A value whose text holds no comma keeps
                    // whatever separator ToString produced.
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["INSS"].ToString().Replace(",", string.Empty).PadLeft(15, '0')); //N(015)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["JUROS"].ToString().Replace(",", string.Empty).PadLeft(15, '0')); //N(015)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["OUTRAS_ENTID"].ToString().Replace(",", string.Empty).PadLeft(15, '0')); //N(015)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["TOTAL"].ToString().Replace(",", string.Empty).PadLeft(15, '0')); //N(015)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["COD_PAGTO"].ToString().PadRight(4, ' ')); //C(004)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["TIPO_IDENTIFICADOR"].ToString().PadLeft(2, '0')); //N(002)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["CGC_CEI"].ToString().PadRight(14, ' ')); //C(014)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["ANO_COMP"].ToString()); //N(004)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["MES_COMP"].ToString().PadLeft(2, '0')); //N(002)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["EMPRESA"].ToString().PadRight(80, ' ')); //C(080)
                    // Blank filler built from an empty string: 40, then 39 spaces here, and 23 at
                    // the end of the line.
                    _Arquivo.AppendFormat("{0}", CampoZero.PadRight(40, ' ')); //C(040)
                    _Arquivo.AppendFormat("{0}", CampoZero.PadRight(39, ' ')); //C(039)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["GPS_COD_AGENCIA"].ToString().PadLeft(4, '0')); //N(004)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["GPS_CONTA"].ToString().PadLeft(7, '0')); //N(007)
                    _Arquivo.AppendFormat("{0}", oDt.Rows[i]["CONVENIO"].ToString().PadLeft(8, '0')); //N(008)
                    _Arquivo.AppendFormat("{0}", CampoZero.PadRight(23, ' ')); //C(023)

                    // A line break goes only between rows, so the last line has no trailing
                    // newline.
                    if ((i + 1) != oDt.Rows.Count)
                        _Arquivo.AppendLine();
                }

                return _Arquivo;
            }
            catch (Exception ex)
            {
                // Callers see only the original message, rethrown as a plain Exception.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Parses a stream in the layout Montar_Arquivo_GPS writes into a table named Dados. The
        /// offsets match that writer. NOME is at 1, INSS at 176, and the amount at 191 is stored as
        /// MULTA. OUTRAS_ENTID is at 206, TOTAL at 221, the payment code at 236, the year at 256
        /// and the month at 260. Only the first 40 of the 80 EMPRESA characters at 262 are read.
        /// Every line therefore needs at least 302 characters.
        /// </summary>
        public DataTable LerArquivo(Stream Arquivo)
        {
            StreamReader oArq = null;
            DataTable oDt = null;

            try
            {
                // Only the four amount columns are typed decimal; the rest hold strings. Rows.Add
                // below relies on this column order.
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


                // StreamReader.Close in the finally block also closes the caller's stream.
                oArq = new StreamReader(Arquivo);

                int j = 0;

                while (!oArq.EndOfStream)
                {
                    string folha_linha = oArq.ReadLine();

                    // Only the first line is checked for the "7" marker. Later lines are read at
                    // the same offsets without a check, and an empty stream returns an empty
                    // table.
                    if ((j == 0 && folha_linha.Substring(0, 1).Trim() != "7"))
                    {
                        throw new GoExceptionOperacional("Arquivo informado é inválido.");
                    }

                    string dados_empresa = folha_linha.Substring(262, 40).Trim();
                    string nome = folha_linha.Substring(1, 40).Trim();
                    string val_inss = folha_linha.Substring(176, 15).Trim();
                    string val_multa = folha_linha.Substring(191, 15).Trim();
                    string val_outrasentid = folha_linha.Substring(206, 15).Trim();
                    string val_total = folha_linha.Substring(221, 15).Trim();
                    string ano = folha_linha.Substring(256, 4).Trim();
                    string mes = folha_linha.Substring(260, 2).Trim();
                    string forma_pagto = folha_linha.Substring(236, 4).Trim();

                    // The two implied decimals are restored before parsing. "000000000123456"
                    // becomes "0000000001234,56", which Convert.ToDecimal reads as 1234.56 when
                    // the current culture uses a comma as the decimal separator. A field shorter
                    // than two characters after Trim makes Insert throw.
                    val_inss = val_inss.Insert(val_inss.Length - 2, ",");
                    val_multa = val_multa.Insert(val_multa.Length - 2, ",");
                    val_outrasentid = val_outrasentid.Insert(val_outrasentid.Length - 2, ",");
                    val_total = val_total.Insert(val_total.Length - 2, ",");

                    decimal val_inss_conv = Convert.ToDecimal(val_inss);
                    decimal val_multa_conv = Convert.ToDecimal(val_multa);
                    decimal val_outrasentid_conv = Convert.ToDecimal(val_outrasentid);
                    decimal val_total_conv = Convert.ToDecimal(val_total);

                    oDt.Rows.Add(dados_empresa, nome, val_inss_conv, val_multa_conv, val_outrasentid_conv, val_total_conv, ano, mes, forma_pagto);

                    j++;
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
                // Setting oDt to null here does not affect the caller, because the return value
                // was already evaluated.
                oArq.Close();
                oDt = null;
            }
        }

        #region [MontarArquivo_CredSalario]

        /// <summary>
        /// Collects generated files in one list. The salary-layout file goes first, then whatever
        /// Montar_Arquivo_CredSalario_MultiPag adds to the same list from the same DataSet. A
        /// failure in either step is rethrown as a plain Exception, so the caller never receives a
        /// partial list.
        /// </summary>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            try { 
            //Arquivo Salario
            List<Arquivos_Gerados> _ListaArqs = new List<Arquivos_Gerados>();

            Montar_Arquivo_CredSalario_Salario(oDs, _ListaArqs);

            //Arquivo MultiPag
            Montar_Arquivo_CredSalario_MultiPag(oDs, _ListaArqs);

            //Gero as litas de arquivos
            return _ListaArqs;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes one salary file from four tables of oDs. Each row of Tables[0] with layout_pe = 0
        /// opens a block. Tables[1] rows with the same convenio become batches. Tables[2] rows
        /// matching a batch's convenio, agency, account and tipo_pagto become A segments. Tables[3]
        /// rows matching a detail on six keys become B segments. All blocks go into one buffer, and
        /// one file is added to _ListaArqs.
        /// </summary>
        private void Montar_Arquivo_CredSalario_Salario(DataSet oDs, List<Arquivos_Gerados> _ListaArqs)
        {
            try
            {
                _Arquivo = new StringBuilder(string.Empty);

                // Read from the first row of Tables[0] whatever its layout_pe, and used in every
                // block's header and as the file number. An empty Tables[0] makes this index
                // throw.
                int num_arquivo = Convert.ToInt32(oDs.Tables[0].Rows[0]["nro_arquivo"].ToString());
                // Counts every record in the current block: the file header, each batch header,
                // each A and B segment and each batch trailer. The file trailer adds one for
                // itself.
                int contLinhaHeaderTrailer = 0;
                int cont_reg_lote = 1;

                foreach (DataRow row in oDs.Tables[0].Select("layout_pe = 0"))
                {
                    string cpoBrancoZero = string.Empty;

                    // In this header "0000" fills the batch position and "0" the record type.
                    // Batch records carry num_lote and types 1, 3 and 5 in those same positions.
                    // The file trailer carries 9999 and 9.
                    _Arquivo.AppendFormat("{0}", "237");
                    _Arquivo.AppendFormat("{0}", "0000");
                    _Arquivo.AppendFormat("{0}", "0");
                    _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadRight(9, ' '));
                    _Arquivo.AppendFormat("{0}", row["tp_inscr"].ToString());
                    _Arquivo.AppendFormat("{0}", row["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                    // Here convenio is zero-filled to 5 and space-padded to 20 but not cut. The
                    // batch header applies Substring(0, 20) to the same value.
                    _Arquivo.AppendFormat("{0}", row["convenio"].ToString().Trim().PadLeft(5, '0').PadRight(20, ' '));
                    _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(row["agencia_salario"].ToString().Trim(), 6));
                    _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(row["conta_salario"].ToString().Trim(), 13));
                    _Arquivo.AppendFormat("{0}", " ");
                    _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(row["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                    _Arquivo.AppendFormat("{0}", "BRADESCO".PadRight(30, ' '));
                    _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadRight(10, ' '));
                    _Arquivo.AppendFormat("{0}", "1");
                    // The date comes from data_geracao as ddMMyyyy. The time is taken from the
                    // clock when this line is built.
                    _Arquivo.AppendFormat("{0}", (Convert.ToDateTime(row["data_geracao"])).ToString("ddMMyyyy"));
                    _Arquivo.AppendFormat("{0}", DateTime.Now.ToString("HHmmss"));
                    _Arquivo.AppendFormat("{0}", Convert.ToString(num_arquivo).PadLeft(6, '0'));
                    _Arquivo.AppendFormat("{0}", "080");
                    _Arquivo.AppendFormat("{0}", "01600");
                    _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadRight(20, ' '));
                    _Arquivo.AppendFormat("{0}", "FOLHA DE PAGAMENTO".PadRight(20, ' '));
                    _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadRight(29, ' '));
                    _Arquivo.AppendLine();

                    // Reset for each block, so batches number from 1 within each block. The file
                    // trailer then reports the final value as that block's batch count.
                    int num_lote = 0;
                    contLinhaHeaderTrailer++;

                    foreach (DataRow rowHeader in oDs.Tables[1].Select("convenio = '" + row["convenio"].ToString() + "'"))
                    {
                        decimal totalValorLote = 0.0m;
                        num_lote++;

                        _Arquivo.AppendFormat("{0}", "237");
                        _Arquivo.AppendFormat("{0}", Convert.ToString(num_lote).PadLeft(4, '0'));
                        _Arquivo.AppendFormat("{0}", "1");
                        _Arquivo.AppendFormat("{0}", "C");
                        // A tipo_pagto of "01" writes "30" here; every other value writes "20".
                        _Arquivo.AppendFormat("{0}", (rowHeader["tipo_pagto"].ToString() == "01" ? "30" : "20"));
                        _Arquivo.AppendFormat("{0}", rowHeader["tipo_pagto"].ToString());
                        _Arquivo.AppendFormat("{0}", "040");
                        _Arquivo.AppendFormat("{0}", " ");
                        _Arquivo.AppendFormat("{0}", rowHeader["tp_inscr"].ToString());
                        _Arquivo.AppendFormat("{0}", rowHeader["cgc"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                        _Arquivo.AppendFormat("{0}", rowHeader["convenio"].ToString().Trim().PadLeft(5, '0').PadRight(20, ' ').Substring(0, 20));
                        _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(rowHeader["agencia_salario"].ToString().Trim(), 6));
                        _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(rowHeader["conta_salario"].ToString().Trim(), 13));
                        _Arquivo.AppendFormat("{0}", " ");
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowHeader["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                        _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadRight(40, ' '));
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowHeader["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                        _Arquivo.AppendFormat("{0}", rowHeader["numero_ender"].ToString().Trim().PadRight(5, ' ').Substring(0, 5));
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowHeader["complemento"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
                        _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowHeader["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));
                        _Arquivo.AppendFormat("{0}", rowHeader["cep"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));
                        _Arquivo.AppendFormat("{0}", rowHeader["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));
                        _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadRight(8, ' '));
                        _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadRight(10, ' '));
                        _Arquivo.AppendLine();

                        // Restarts record numbering for each batch. The A and B segments of a
                        // batch share one sequence.
                        cont_reg_lote = 1;
                        contLinhaHeaderTrailer++;

                        // Details are matched to the batch by convenio, company agency and
                        // account, and tipo_pagto. These are the same keys that feed the batch
                        // header fields.
                        foreach (DataRow rowDetalhe in oDs.Tables[2].Select("convenio = '" + rowHeader["convenio"].ToString() + "' and agencia_emp = '" + rowHeader["agencia_salario"].ToString() + "' and conta_emp = '" + rowHeader["conta_salario"].ToString() + "' and tipo_pagto = '" + rowHeader["tipo_pagto"].ToString() + "'"))
                        {
                            _Arquivo.AppendFormat("{0}", "237");
                            _Arquivo.AppendFormat("{0}", Convert.ToString(num_lote).PadLeft(4, '0').Substring(0, 4));
                            _Arquivo.AppendFormat("{0}", "3");
                            _Arquivo.AppendFormat("{0}", Convert.ToString(cont_reg_lote).PadLeft(5, '0').Substring(0, 5));
                            _Arquivo.AppendFormat("{0}", "A");
                            _Arquivo.AppendFormat("{0}", "0");
                            _Arquivo.AppendFormat("{0}", "00");
                            _Arquivo.AppendFormat("{0}", "000");
                            // Keeps only digits, limited to 3, then zero-fills to 3.
                            _Arquivo.AppendFormat("{0}", (Utility.SoNumeros(rowDetalhe["banco_destino"].ToString().Trim(), 3)).PadLeft(3, '0').Substring(0, 3));
                            _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(rowDetalhe["agencia"].ToString().Trim(), 6));
                            _Arquivo.AppendFormat("{0}", Utility.ZeroEsquerda_SemBrancos(rowDetalhe["conta"].ToString().Trim(), 13));
                            _Arquivo.AppendFormat("{0}", " ");
                            _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowDetalhe["nome"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                            // Concatenates uso_empresa, the payroll sequence zero-filled to 7 and
                            // the record number zero-filled to 3, then fits the result to 20
                            // characters. For uso_empresa "AB", sequence 123 and record 1 this
                            // gives "AB0000123001" followed by 8 spaces. A longer uso_empresa
                            // pushes the sequence digits out of the cut.
                            _Arquivo.AppendFormat("{0}", ((rowDetalhe["uso_empresa"].ToString()) + rowDetalhe["seq_pagto_folha"].ToString().PadLeft(7, '0') + cont_reg_lote.ToString().PadLeft(3, '0')).PadRight(20, ' ').Substring(0, 20));
                            _Arquivo.AppendFormat("{0}", (Convert.ToDateTime(rowDetalhe["data_credito"])).ToString("ddMMyyyy"));
                            _Arquivo.AppendFormat("{0}", "BRL");
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(15, '0'));
                            // The comma is dropped and the value zero-filled: "1500,00" becomes
                            // "000000000150000". Substring(0, 15) keeps the leftmost digits if the
                            // text is longer.
                            _Arquivo.AppendFormat("{0}", rowDetalhe["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15));
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(20, ' '));
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(8, ' '));
                            _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(40, ' '));
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(2, ' '));
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(5, ' '));
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(5, ' '));
                            _Arquivo.AppendFormat("{0}", "0");
                            _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(10, ' '));
                            _Arquivo.AppendLine();

                            // Parsed from the same text, so the batch trailer total uses the
                            // digits written here.
                            totalValorLote += Convert.ToDecimal(rowDetalhe["valor"].ToString());
                            cont_reg_lote++;
                            contLinhaHeaderTrailer++;

                            // B segments attach to this detail by six keys, including empresa and
                            // funcionario. Each one takes the next record number, so a detail with
                            // one B uses numbers n and n+1.
                            foreach (DataRow rowTrailler in oDs.Tables[3].Select("convenio = '" + rowDetalhe["convenio"].ToString() + "' and agencia_emp = '" + rowDetalhe["agencia_emp"].ToString() + "' and conta_emp = '" + rowDetalhe["conta_emp"].ToString() + "' and tipo_pagto = '" + rowDetalhe["tipo_pagto"].ToString() + "' and empresa = '" + rowDetalhe["empresa"].ToString() + "' and funcionario = '" + rowDetalhe["funcionario"].ToString() + "'"))
                            {
                                _Arquivo.AppendFormat("{0}", "237");
                                _Arquivo.AppendFormat("{0}", Convert.ToString(num_lote).PadLeft(4, '0').Substring(0, 4));
                                _Arquivo.AppendFormat("{0}", "3");
                                _Arquivo.AppendFormat("{0}", Convert.ToString(cont_reg_lote).PadLeft(5, '0').Substring(0, 5));
                                _Arquivo.AppendFormat("{0}", "B");
                                _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(3, ' '));
                                _Arquivo.AppendFormat("{0}", "1");
                                _Arquivo.AppendFormat("{0}", rowTrailler["cpf"].ToString().Trim().PadLeft(14, '0').Substring(0, 14));
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowTrailler["endereco"].ToString().Trim().PadRight(30, ' ')).Substring(0, 30));
                                _Arquivo.AppendFormat("{0}", rowTrailler["numero_ender"].ToString().Trim().PadLeft(5, '0').Substring(0, 5));
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowTrailler["compl_ender"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowTrailler["bairro"].ToString().Trim().PadRight(15, ' ')).Substring(0, 15));
                                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(rowTrailler["cidade"].ToString().Trim().PadRight(20, ' ')).Substring(0, 20));
                                _Arquivo.AppendFormat("{0}", rowTrailler["cep"].ToString().Trim().PadLeft(8, '0').Substring(0, 8));
                                _Arquivo.AppendFormat("{0}", rowTrailler["estado"].ToString().Trim().PadRight(2, ' ').Substring(0, 2));
                                _Arquivo.AppendFormat("{0}", (Convert.ToDateTime(rowTrailler["data_credito"])).ToString("ddMMyyyy"));
                                _Arquivo.AppendFormat("{0}", rowTrailler["valor"].ToString().Replace(",", string.Empty).PadLeft(15, '0').Substring(0, 15));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                _Arquivo.AppendFormat("{0}", "0".PadLeft(15, '0'));
                                _Arquivo.AppendFormat("{0}", rowTrailler["uso_empresa"].ToString().Trim().PadRight(15, ' ').Substring(0, 15));
                                _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(15, ' '));
                                _Arquivo.AppendLine();

                                cont_reg_lote++;
                                contLinhaHeaderTrailer++;
                            }
                        }

                        // The batch trailer's record count is cont_reg_lote + 1. After two A and
                        // two B segments cont_reg_lote is 5, and 6 is written, covering the
                        // header, four segments and this trailer.
                        _Arquivo.AppendFormat("{0}", "237");
                        _Arquivo.AppendFormat("{0}", Convert.ToString(num_lote).PadLeft(4, '0').Substring(0, 4));
                        _Arquivo.AppendFormat("{0}", "5");
                        _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(9, ' '));
                        _Arquivo.AppendFormat("{0}", Convert.ToString(cont_reg_lote + 1).PadLeft(6, '0').Substring(0, 6));
                        // Decimal addition keeps the largest scale, so 1500,00 + 1500,00 formats
                        // as "3000,00". Without the comma that is "300000", zero-filled to 18
                        // digits.
                        _Arquivo.AppendFormat("{0}", totalValorLote.ToString().Replace(",", string.Empty).PadLeft(18, '0').Substring(0, 18));
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(18, '0'));
                        _Arquivo.AppendFormat("{0}", "0".PadLeft(6, '0'));
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(165, ' '));
                        _Arquivo.AppendFormat("{0}", " ".PadLeft(10, ' '));
                        _Arquivo.AppendLine();

                        contLinhaHeaderTrailer++;
                    }

                    // The file trailer uses batch field 9999 and record type 9.
                    _Arquivo.AppendFormat("{0}", "237");
                    _Arquivo.AppendFormat("{0}", "9999");
                    _Arquivo.AppendFormat("{0}", "9");
                    _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(9, ' '));
                    _Arquivo.AppendFormat("{0}", Convert.ToString(num_lote).PadLeft(6, '0').Substring(0, 6));
                    // For one batch with two A and two B segments the counter is 1 + 1 + 4 + 1 =
                    // 7, and 8 is written to include this trailer.
                    _Arquivo.AppendFormat("{0}", Convert.ToString(contLinhaHeaderTrailer + 1).PadLeft(6, '0').Substring(0, 6));
                    _Arquivo.AppendFormat("{0}", "0".PadLeft(6, '0'));
                    _Arquivo.AppendFormat("{0}", cpoBrancoZero.PadLeft(205, ' '));
                    _Arquivo.AppendLine();

                    // Reset so the next block's trailer counts only its own records.
                    contLinhaHeaderTrailer = 0;
                }

                //grava o arquivo gerado
                if (_Arquivo.Length > 0)
                    _ListaArqs.Add(new Arquivos_Gerados(num_arquivo, "FPS_" + DateTime.Now.ToString("ddMMyyHHmmss") + ".rem", this._Arquivo.ToString()));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion [MontarArquivo_CredSalario]

        #endregion Metodos
    }
}
