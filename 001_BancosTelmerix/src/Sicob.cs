/*
 * Builds and parses fixed-width bank files for bank code 756. It reads a 240-column account
 * statement for reconciliation, writes an electronic payment remittance and reads its return, and
 * writes a billing remittance and reads its 240- or 400-column return. Writers append padded
 * fields to instance StringBuilders (_Arquivo for payments, _oRemessaCobranca for billing).
 * Readers cut fields out of each line by character offset with Substring and turn them into
 * DataSet rows. The offsets the payment segment writers fill are the ones the payment readers take
 * fields from, so changing a width on one side moves fields on the other. The billing return path
 * needs Tamanho_Linha and odsBaixa set first; it fills the caller's tables, tallies occurrences in
 * _ResProc and writes those tallies last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;

namespace BancosTelmerix
{
    /// <summary>
    /// Instance fields carry state from each public entry point to its private helpers: output
    /// builders, sequence counters, the current header row and per-occurrence totals. Interleaving
    /// two builds or two reads on one instance therefore mixes their output and counters. Every
    /// public builder or reader resets the fields it uses at its start, so running them one after
    /// another on the same instance is fine.
    /// </summary>
    public class Sicob : IBancos, IRemessaCobranca
    {
        /// <summary>
        /// Starts at 756 from the constructor and can be changed through Codigo_Banco. The cobrança
        /// return readers join it with Nome_Banco into the bank label column of the Resumo row.
        /// </summary>
        private int _Codigo_Banco;
        private string _Nome_Banco = string.Empty;
        private DateTime _Data_Arquivo;
        private DateTime _Data_Credito;
        /// <summary>
        /// Selects the 400- or 240-column layout in LerRetornoCobranca, Pega_Data_Credito,
        /// Pega_Data_Arquivo, Valida_Arq_Retorno and OcorrenciasProcessamento. With any other
        /// value, LerRetornoCobranca returns odsBaixa unchanged, the date methods return null,
        /// Valida_Arq_Retorno returns true and the occurrence dictionary is empty.
        /// </summary>
        private int _Tamanho_Linha;
        /// <summary>
        /// Set only on the paths where a validation method returns false and never cleared
        /// afterwards. A later successful validation leaves the old text in place, so the value is
        /// meaningful only right after a false result.
        /// </summary>
        private string _ErroValidacaoRetorno = string.Empty;
        private int _Tipo_Arquivo_Retorno;
        /// <summary>
        /// Caller-supplied DataSet that the cobrança return readers fill in place. It must already
        /// contain the tables they look up by name (transacao, Resumo, Titulos, Ocorrencias and,
        /// for the 240 layout, Registros_Rejeitados). Their columns must follow the order of the
        /// object arrays passed to Rows.Add.
        /// </summary>
        DataSet _odsBaixa;
        /// <summary>
        /// Shared output buffer for the electronic payment file. Montar_Arquivo_Pagto_Eletronico
        /// replaces it with a fresh builder, and every *_PE writer and both Append_* helpers append
        /// to it. Those helpers, including the public Transacao_PE_Tipo_D_F, therefore need that
        /// call to have created the buffer first.
        /// </summary>
        StringBuilder _Arquivo;
        /// <summary>
        /// Per-occurrence count and value, recreated at the start of each cobrança return read.
        /// Totaliza_Transacoes adds to it line by line, and Gravar_Totais_Transacao turns it into
        /// Ocorrencias rows after the file has been read.
        /// </summary>
        private SortedList<string, TransacoesRetornoCobranca> _ResProc;

        public Sicob()
        {
            this._Codigo_Banco = 756;
            this._Nome_Banco = "Banco SICOOB";
        }

        #region "Herdados"
        public int Codigo_Banco
        {
            set { this._Codigo_Banco = value; }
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
            get { return this._Nome_Banco; }
        }
        public string ErroValidacaoRetorno
        {
            get { return this._ErroValidacaoRetorno; }
        }
        /// <summary>
        /// Write-only entry point for the DataSet the billing return is read into. It must be set
        /// before LerRetornoCobranca(StringBuilder), which fills these tables and returns the same
        /// object.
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
        /// <summary>
        /// This overload, the other GPS overload, LerArquivo, both salary-credit members and both
        /// debit-account members throw NotSupportedException for any input. Callers reaching them
        /// through the interface get that exception rather than an empty result.
        /// </summary>
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
        {
            throw new NotSupportedException();
        }

        public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
        {
            throw new NotSupportedException();
        }

        public DataTable LerArquivo(System.IO.Stream Arquivo)
        {
            throw new NotSupportedException();
        }

        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            throw new NotSupportedException();
        }

        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks whether a stream looks like a reconciliation statement from its first two lines.
        /// A 240-character first line must carry record type 0 at index 7, and the second line must
        /// carry operation E at index 8. A first line of any other length is accepted without
        /// checks. An empty stream makes ReadLine return null, so s.Length throws, and the failure
        /// reaches the caller as a plain Exception.
        /// </summary>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            try
            {
                // Rewinds so the check always starts at the first line even if the stream was read
                // before. The stream must therefore be seekable, or setting Position throws.
                oArquivo.Position = 0;
                StreamReader sr = new StreamReader(oArquivo);
                string s = sr.ReadLine();
                if (s.Length == 240)
                {
                    if (s.Substring(7, 1).Trim() != "0")
                    {
                        this._ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                    else
                    {
                        s = sr.ReadLine();
                        if (s.Substring(8, 1).Trim() != "E")
                        {
                            this._ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Rethrows as a plain Exception carrying only the message. Callers see neither the
                // original exception type nor its stack. The same wrapping recurs in most methods
                // of the class, so a caller can only tell failures apart by their message text.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Dispatches on record size. Only 240 has a parser; any other Tam_Reg throws "Layout não
        /// configurado", which the catch rewraps with the same message.
        /// </summary>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            try
            {
                if (Tam_Reg == 240)
                {
                    return this.LerArquivo_Conciliacao_240(Arquivo);
                }
                else
                {
                    throw new Exception("Layout não configurado");
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads a 240-column statement into two tables. header gets the bank code, the file date
        /// and the line length from the first line. transacao gets a row for each lot header
        /// (opening balance), for each detail whose code is not 000, and for each lot trailer
        /// (closing balance). Two extra rows per trailer record nonzero limit and blocked amounts.
        /// Agency and account values come from the lot header and stay in the locals for the detail
        /// and trailer rows that follow it.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_240(Stream Arquivo)
        {
            StreamReader sr = null;
            DataSet ods = null;
            try
            {
                string linha = string.Empty;
                string banco = string.Empty;
                string data = string.Empty;
                string codigo = string.Empty;
                string historico = string.Empty;
                string docto = string.Empty;
                string agencia = string.Empty;
                string agencia_dac = string.Empty;
                string conta_corrente = string.Empty;
                string conta_dac = string.Empty;
                string arquivo = string.Empty;
                string tipo_registro = string.Empty;
                string data_mov = string.Empty;
                string valor = string.Empty;
                string seq_registro = string.Empty;
                string sinal = string.Empty;
                string complemento = string.Empty;

                int nlinhas = 0;
                int tam = 0;

                ods = new DataSet();

                DataTable dt_header = new DataTable();
                dt_header.TableName = "header";
                dt_header.Columns.Add("BANCO");
                dt_header.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
                dt_header.Columns.Add("TAMANHO");

                DataTable dt_transacao = new DataTable();
                dt_transacao.TableName = "transacao";
                // The table numbers ID itself starting at 1, which is why every Rows.Add below
                // passes null in the first position.
                dt_transacao.Columns.Add("ID", Type.GetType("System.Int32"));
                dt_transacao.Columns["ID"].AutoIncrement = true;
                dt_transacao.Columns["ID"].AutoIncrementStep = 1;
                dt_transacao.Columns["ID"].AutoIncrementSeed = 1;
                dt_transacao.Columns.Add("BANCO");
                dt_transacao.Columns.Add("AGENCIA");
                dt_transacao.Columns.Add("DAC_AGENCIA");
                dt_transacao.Columns.Add("CONTA_CORRENTE");
                dt_transacao.Columns.Add("DAC_CONTA_CORRENTE");
                dt_transacao.Columns.Add("NUMERO_ARQUIVO");
                dt_transacao.Columns.Add("TIPO_REGISTRO");
                dt_transacao.Columns.Add("DATA", Type.GetType("System.DateTime"));
                dt_transacao.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                dt_transacao.Columns.Add("SINAL");
                dt_transacao.Columns.Add("CATEGORIA");
                dt_transacao.Columns.Add("CODIGO");
                dt_transacao.Columns.Add("HISTORICO");
                dt_transacao.Columns.Add("DOCTO");
                dt_transacao.Columns.Add("SEQ_REGISTRO");
                // Passes Encoding.Default, the platform's default encoding, instead of the UTF-8 a
                // StreamReader assumes without an encoding argument. Accented letters in the
                // history field depend on this choice.
                sr = new StreamReader(Arquivo, Encoding.Default);

                // Header do Arquivo
                linha = sr.ReadLine();
                // Only the first line's length is checked. A shorter line later in the file makes
                // one of the Substring calls below throw ArgumentOutOfRangeException, which
                // surfaces as a plain Exception.
                if (linha.Length != 240)
                {
                    throw new Exception("Tamanho do registro inválido (" + linha.Length + ")");
                }
                // Record type 0 at index 7 marks the file header. When it is missing, the header
                // table stays empty and banco stays an empty string on every transacao row.
                if ((linha.Substring(7, 1).Trim() == "0"))
                {
                    banco = linha.Substring(0, 3).Trim();
                    data = linha.Substring(143, 8).Trim();
                    tam = linha.Length;
                    // The eight digits at 143..150 are ddMMyyyy; they are regrouped as dd/MM/yyyy
                    // and parsed by Convert.ToDateTime with the current culture. The culture must
                    // therefore read day before month, or the date is misread or the parse throws.
                    DateTime dtarquivo = Convert.ToDateTime(data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4, 4));
                    dt_header.Rows.Add(new object[] { banco, dtarquivo, tam });
                }

                while (!(sr.EndOfStream))
                {
                    linha = sr.ReadLine();
                    // Index 7 holds the record type: 1 lot header, 3 detail, 5 lot trailer, 9 file
                    // trailer. Only types 1, 3 and 5 produce rows below.
                    tipo_registro = linha.Substring(7, 1).Trim();
                    if (tipo_registro == "1")
                    {
                        // A lot header whose operation at index 8 is not E stops the whole read.
                        // No partial DataSet is returned.
                        if (linha.Substring(8, 1).Trim() != "E")
                        {
                            throw new Exception("O arquivo informado não é válido para conciliação bancária");
                        }
                    }

                    if (tipo_registro == "3")
                    {
                        // The three-character code at 169 is read only for details, so the 000
                        // filter below can only drop detail lines.
                        codigo = linha.Substring(169, 3).Trim();
                    }
                    else
                    {
                        codigo = "";
                    }
                    // The && binds tighter than ||, so this admits a lot header, a detail whose
                    // code is not 000, or a lot trailer. Details with code 000 and any other
                    // record type are skipped without a row.
                    if (tipo_registro == "1" || (tipo_registro == "3" && codigo != "000" || tipo_registro == "5"))
                    {
                        if (tipo_registro == "1")
                        {
                            codigo = "";
                            complemento = "";
                            docto = "";
                            historico = "SALDO INICIAL";
                            // Agency, its check digit, account, its check digit and file number
                            // are set only here. They are reused unchanged for every detail and
                            // trailer row until the next lot header.
                            agencia = linha.Substring(52, 5).Trim();
                            agencia_dac = linha.Substring(57, 1).Trim();
                            conta_corrente = linha.Substring(58, 12).Trim();
                            conta_dac = linha.Substring(70, 1).Trim();
                            arquivo = linha.Substring(157, 6).Trim();
                        }
                        else if (tipo_registro == "3")
                        {
                            // The code at 169 and complement at 172 go into the row by position.
                            // Because of the column order, codigo lands in the CATEGORIA column
                            // and complemento in the CODIGO column.
                            codigo = linha.Substring(169, 3).Trim();
                            complemento = linha.Substring(172, 4).Trim();
                            // Apostrophes become spaces before trimming, so the HISTORICO column
                            // never holds a single quote.
                            historico = linha.Substring(176, 25).Replace("'", " ").Trim();
                            docto = linha.Substring(201, 8).Trim();
                        }
                        else if (tipo_registro == "5")
                        {
                            codigo = "";
                            complemento = "";
                            docto = "";
                            historico = "SALDO FINAL";
                        }

                        // Date at 142..149, amount at 154..167 and sign at 168 sit at the same
                        // offsets in lot headers, details and lot trailers. That is why they are
                        // read once, after the type-specific branch.
                        data_mov = linha.Substring(142, 8).Trim();
                        valor = linha.Substring(154, 14).Trim();
                        sinal = linha.Substring(168, 1).Trim();
                        nlinhas++;

                        DateTime? dt_mov;
                        dt_mov = null;
                        // A blank or all-zero date leaves DATA null. Non-digit characters make
                        // Convert.ToInt64 throw before the date is built.
                        if ((data_mov.Trim() != "") && (Convert.ToInt64(data_mov) != 0))
                        {
                            dt_mov = Convert.ToDateTime(data_mov.Substring(0, 2) + "/" + data_mov.Substring(2, 2) + "/" + data_mov.Substring(4, 4));
                        }
                        // Amounts carry two implied decimals: "00000000012345" converts to 12345
                        // and divides to 123.45.
                        decimal valor_mov = Convert.ToDecimal(valor) / 100;
                        // TIPO_REGISTRO is remapped from the file's codes to 0 for a lot header, 1
                        // for a detail and 2 for a lot trailer. The trailer block below therefore
                        // tests the remapped value 2, not the file's 5.
                        if (tipo_registro == "1")
                        {
                            tipo_registro = "0";
                        }
                        else if (tipo_registro == "3")
                        {
                            tipo_registro = "1";
                        }
                        else
                        {
                            tipo_registro = "2";
                        }

                        if (tipo_registro == "0" || tipo_registro == "1" || tipo_registro == "2")
                        {
                            dt_transacao.Rows.Add(new object[] {
                                    null,
                                    banco,
                                    agencia,
                                    agencia_dac,
                                    conta_corrente,
                                    conta_dac,
                                    arquivo,
                                    tipo_registro,
                                    dt_mov,
                                    valor_mov,
                                    sinal,
                                    codigo,
                                    complemento,
                                    historico,
                                    docto,
                                    seq_registro});
                        }

                        // A lot trailer also carries two amounts in cents. The one at 110..123
                        // becomes a TIPO_REGISTRO 6 row, and the one at 128..141 a TIPO_REGISTRO 7
                        // row. Each is added only when nonzero, with a null date, sign C and empty
                        // codes.
                        if (tipo_registro == "2")
                        {
                            /// Registra o registro de valor de limite de crédito
                            decimal ResumoAdicional = Convert.ToDecimal((linha.Substring(110, 14).Trim())) / 100;
                            if (ResumoAdicional != 0)
                            {
                                historico = "LIMITE DA CONTA";
                                dt_transacao.Rows.Add(new object[] {
                                    null,banco,agencia,agencia_dac,conta_corrente,conta_dac,arquivo,"6",null,ResumoAdicional,"C","","",historico,"", seq_registro
                                });
                            }

                            /// Registra o registro de bloqueado ate 24 horas
                            ResumoAdicional = Convert.ToDecimal((linha.Substring(128, 14).Trim())) / 100;
                            if (ResumoAdicional != 0)
                            {
                                historico = "SALDO BLOQUEADO ATÉ 24 HORAS";
                                dt_transacao.Rows.Add(new object[] {
                                    null,
                                    banco,
                                    agencia,
                                    agencia_dac,
                                    conta_corrente,
                                    conta_dac,
                                    arquivo,
                                    "7",
                                    null,
                                    ResumoAdicional,
                                    "C", "", "", historico, "", seq_registro
                                });
                            }
                        }
                    }
                }
                // Tables are attached only after the whole file parsed. A failure mid-file
                // therefore returns nothing, not a partial DataSet.
                ods.Tables.Add(dt_header);
                ods.Tables.Add(dt_transacao);
                return ods;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (ods != null)
                {
                    ods.Dispose();
                }
            }
        }
        #endregion

        #region "Pagto Eletrônico"
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
        {
            throw new NotSupportedException();
        }

        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Expects five tables by position: 0 file headers, 1 lot headers, 2 transactions and 3 lot
        /// trailers (both linked by id_header_lote), and 4 the file trailer. For each file-header
        /// row it writes the header, then every row of table 1 with its transactions and trailer,
        /// then the first row of table 4. Lots are not filtered by file header, so a second header
        /// row would repeat all lots.
        /// </summary>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            try
            {
                // A fresh builder per call, so output from an earlier call never leaks into this
                // file.
                _Arquivo = new StringBuilder(string.Empty);

                foreach (DataRow RowHeaderArquivo in oDs.Tables[0].Rows)
                {
                    this.Header_Arquivo_PE(RowHeaderArquivo);

                    foreach (DataRow RowHeaderLote in oDs.Tables[1].Rows)
                    {
                        this.Header_Lote_PE(RowHeaderArquivo, RowHeaderLote, oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"]));

                        foreach (DataRow Transacao in oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"]))
                        {
                            // tipo_pagto_sigadm selects the segment writer. 5, 6 and 7 go to
                            // segment A or B by the segmento column, 8 to J or J-52, D and F to N,
                            // and E, H, I, J, K, M and O to O. Any other value writes no line,
                            // while the lot trailer still writes qtde_registros from table 3 as
                            // given.
                            string tipo = Transacao["tipo_pagto_sigadm"].ToString();
                            if ((tipo == "5") || (tipo == "6") || (tipo == "7"))
                            {
                                if (Transacao["segmento"].ToString() == "A")
                                {
                                    this.Transacao_PE_Tipo_5_6_7_SEG_A(Transacao);
                                }
                                else
                                {
                                    this.Transacao_PE_Tipo_5_6_7_SEG_B(Transacao);
                                }
                            }
                            else if (tipo == "8")
                            {
                                // An empty codigo_registro means a plain J segment. Any value
                                // sends the row to the J-52 writer, which writes that value at
                                // index 17 where return readers look for 52.
                                if (Transacao["codigo_registro"].ToString() == "")
                                {
                                    this.Transacao_PE_Tipo_8_J(Transacao);
                                }
                                else
                                {
                                    this.Transacao_PE_Tipo_8_J_52(Transacao);
                                }
                            }
                            else if ((tipo == "D") || (tipo == "F"))
                            {
                                this.Transacao_PE_Tipo_D_F(Transacao, tipo);
                            }
                            else if ((tipo == "E") || (tipo == "H") || (tipo == "I") || (tipo == "J") || (tipo == "K") || (tipo == "M") || (tipo == "O"))
                            {
                                this.Transacao_PE_Tipo_E_H_I_J_K_M_O(Transacao);
                            }
                        }
                        // Takes the first trailer row matching the lot; Select returning none
                        // makes [0] throw IndexOutOfRangeException. The lot-header row goes along
                        // because the trailer layout depends on its forma_pagamento.
                        this.Trailler_Lote_PE(oDs.Tables[3].Select("id_header_lote = " + RowHeaderLote["id"])[0], RowHeaderLote);
                    }
                    // Rows[0] throws when table 4 is empty; otherwise the same first row closes
                    // the file for every file-header row.
                    this.Trailer_Arquivo_PE(oDs.Tables[4].Rows[0]);
                }

                return _Arquivo;
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes the 240-character file header. Append_NumEsq fields are zero-filled on the left
        /// and cut from the left; Append_TxtDir fields are space-filled on the right and cut on the
        /// right. Every field keeps its width whatever the data. The constant 1 lands at index 142,
        /// followed by data_geracao at 143 and hora_geracao at 151, the positions
        /// Retorna_DataArquivo_Arq_Retorno reads from a return header.
        /// </summary>
        private void Header_Arquivo_PE(DataRow RowHeaderArquivo)
        {
            string _nome_empresa;
            string _nome_banco;
            try
            {
                _nome_empresa = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_empresa"].ToString().Trim());
                _nome_banco = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_banco"].ToString().Trim());

                _Arquivo.Append("756");
                this.Append_NumEsq("0", 4);
                _Arquivo.Append("0");
                this.Append_TxtDir(" ", 9);
                this.Append_NumEsq(RowHeaderArquivo["tipo_inscricao"].ToString(), 1);
                this.Append_NumEsq(RowHeaderArquivo["numero_inscricao"].ToString(), 14);
                this.Append_TxtDir(RowHeaderArquivo["convenio"].ToString(), 20);
                this.Append_NumEsq(RowHeaderArquivo["agencia"].ToString(), 6);
                // Account and check digit are joined before padding: account 12345 with digit 6
                // becomes 0000000123456.
                this.Append_NumEsq(RowHeaderArquivo["conta_corrente"].ToString() + RowHeaderArquivo["dac_conta"].ToString(), 13);
                _Arquivo.Append(" ");
                this.Append_TxtDir(_nome_empresa, 30);
                this.Append_TxtDir(_nome_banco, 30);
                this.Append_TxtDir(" ", 10);
                _Arquivo.Append("1");
                this.Append_NumEsq(RowHeaderArquivo["data_geracao"].ToString(), 8);
                this.Append_NumEsq(RowHeaderArquivo["hora_geracao"].ToString(), 6);
                this.Append_NumEsq(RowHeaderArquivo["nro_remessa"].ToString(), 6);
                this.Append_NumEsq(RowHeaderArquivo["layout_arquivo"].ToString(), 3);
                this.Append_NumEsq(RowHeaderArquivo["unidade_densidade"].ToString(), 5);
                this.Append_TxtDir(" ", 20);
                this.Append_TxtDir(" ", 20);
                this.Append_TxtDir(" ", 29);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Fixed 756, 9999 and 9 open the file trailer. The two counts come straight from the
        /// trailer row, so they must already match what was written; the widths sum to 240.
        /// </summary>
        private void Trailer_Arquivo_PE(DataRow RowTrilerArquivo)
        {
            try
            {
                _Arquivo.Append("756");
                _Arquivo.Append("9999");
                _Arquivo.Append("9");
                this.Append_TxtDir(" ", 9);
                this.Append_NumEsq(RowTrilerArquivo["qtde_registros"].ToString(), 6);
                this.Append_NumEsq(RowTrilerArquivo["qtde_total_registros"].ToString(), 6);
                this.Append_NumEsq("0", 6);
                this.Append_TxtDir(" ", 205);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes a 240-character lot header. Counting widths, tipo_pagamento lands at 9..10 and
        /// forma_pagamento at 11..12. LeDetalhes_Arq_Retorno reads those two characters back from
        /// return lot headers to decide which detail segment carries the payment data.
        /// TabelaLancamentos is not read here.
        /// </summary>
        private void Header_Lote_PE(DataRow RowHeaderArquivo, DataRow RowHeaderLote, DataRow[] TabelaLancamentos)
        {
            try
            {
                _Arquivo.Append("756");
                this.Append_NumEsq(RowHeaderLote["codigo_lote"].ToString(), 4);
                _Arquivo.Append("1");
                _Arquivo.Append("C");
                this.Append_NumEsq(RowHeaderLote["tipo_pagamento"].ToString(), 2);
                this.Append_NumEsq(RowHeaderLote["forma_pagamento"].ToString(), 2);
                this.Append_NumEsq(RowHeaderLote["layout_lote"].ToString(), 3);
                this.Append_TxtDir(" ", 1);
                this.Append_NumEsq(RowHeaderLote["tipo_inscricao"].ToString(), 1);
                this.Append_NumEsq(RowHeaderLote["numero_inscricao"].ToString(), 14);
                this.Append_TxtDir(RowHeaderLote["convenio"].ToString(), 20);
                this.Append_NumEsq(RowHeaderLote["agencia"].ToString(), 6);
                this.Append_NumEsq(RowHeaderLote["conta_corrente"].ToString() + RowHeaderLote["dac_conta"].ToString(), 13);
                this.Append_TxtDir(" ", 1);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["nome_empresa"].ToString()), 30);
                // mensagem
                if (RowHeaderArquivo["layout"].ToString() == "SA")
                {
                    this.Append_TxtDir("SALARIO", 40);
                }
                else
                {
                    this.Append_TxtDir(" ", 40);
                }
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["endereco_conta"].ToString()), 30);
                this.Append_NumEsq(Utility.SoNumeros(RowHeaderLote["nro_endereco_conta"].ToString(), 10), 5);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["complemento_conta"].ToString()), 15);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["cidade_conta"].ToString()), 20);
                this.Append_NumEsq(RowHeaderLote["cep_conta"].ToString(), 8);
                this.Append_TxtDir(RowHeaderLote["estado_conta"].ToString(), 2);
                // String.Contains here is a substring test on "30,31". Besides 30 and 31, values
                // such as 0, 3, 1 or an empty forma_pagamento also take the 18-space branch. Both
                // branches fill 18 characters, so the line stays 240 long.
                if ("30,31".Contains(RowHeaderLote["forma_pagamento"].ToString()))
                {
                    this.Append_TxtDir(" ", 18);
                }
                else
                {
                    this.Append_NumEsq("01", 2);
                    this.Append_TxtDir(" ", 16);
                }
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes the lot trailer. Forms 11, 16 and 17 get 199 spaces after the total; every other
        /// form gets two zero fields and 175 spaces. The membership test is a substring check on
        /// "11,16,17", so 1, 6, 7 or an empty value also take the first branch.
        /// </summary>
        private void Trailler_Lote_PE(DataRow RowTrailerLote, DataRow RowHeaderLote)
        {
            try
            {
                _Arquivo.Append("756");
                this.Append_NumEsq(RowTrailerLote["codigo_lote"].ToString(), 4);
                _Arquivo.Append("5");
                this.Append_TxtDir(" ", 9);
                this.Append_NumEsq(RowTrailerLote["qtde_registros"].ToString(), 6);
                // valor_total goes through Append_NumEsq, so it must already be digits without a
                // separator. "12345" becomes eighteen characters ending in 12345, while "123,45"
                // would keep its comma inside the field.
                this.Append_NumEsq(RowTrailerLote["valor_total"].ToString(), 18);
                if ("11,16,17".Contains(RowHeaderLote["forma_pagamento"].ToString()))
                {
                    this.Append_TxtDir(" ", 199);
                }
                else
                {
                    this.Append_NumEsq("0", 18);
                    this.Append_NumEsq("0", 6);
                    this.Append_TxtDir(" ", 175);
                }
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes segment A. seu_numero lands at 73..92, where the payment return readers take an
        /// 8-digit company number from 73 and a 6-digit document number from 81.
        /// </summary>
        private void Transacao_PE_Tipo_5_6_7_SEG_A(DataRow RowTransacao)
        {
            try
            {
                string agencia = RowTransacao["agencia"].ToString();
                // Agencies whose first five digits, after padding to five, are zeros get rewritten
                // as 0000, the sixth character of the six-digit padded value, then 0. For example,
                // 000007 becomes 000070, and an empty agency becomes 000000.
                if (agencia.PadLeft(5, '0').Substring(0, 5) == "00000")
                {
                    agencia = "0000" + agencia.PadLeft(6, '0').Substring(5, 1) + (0).ToString();
                }

                _Arquivo.Append("756");
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("A");
                _Arquivo.Append("0");
                _Arquivo.Append("00");
                this.Append_NumEsq(RowTransacao["camara_compensacao"].ToString(), 3);
                this.Append_NumEsq(RowTransacao["banco_favorecido"].ToString(), 3);
                this.Append_NumEsq(agencia, 6);
                this.Append_NumEsq(RowTransacao["conta"].ToString(), 12);
                this.Append_NumEsq(RowTransacao["digito_conta"].ToString(), 1);
                this.Append_TxtDir(" ", 1);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                this.Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_TxtDir(RowTransacao["moeda"].ToString(), 3);
                this.Append_NumEsq("0", 15);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                this.Append_TxtDir(" ", 20);
                this.Append_NumEsq("0", 8);
                this.Append_NumEsq("0", 15);
                this.Append_TxtDir(" ", 40);
                this.Append_TxtDir(RowTransacao["finalidade"].ToString(), 2);
                this.Append_TxtDir(RowTransacao["finalidade_ted"].ToString(), 5);
                this.Append_TxtDir(" ", 2);
                this.Append_TxtDir(" ", 3);
                _Arquivo.Append("0");
                this.Append_TxtDir(" ", 10);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes segment B with the favored party's document number and address. Every field is
        /// fixed width and the line sums to 240, with payment date and amount at 127 and 135.
        /// </summary>
        private void Transacao_PE_Tipo_5_6_7_SEG_B(DataRow RowTransacao)
        {
            try
            {
                _Arquivo.Append("756");
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("B");
                this.Append_TxtDir(" ", 3);
                this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 1);
                this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["endereco_conta"].ToString()), 30);
                this.Append_NumEsq(Utility.SoNumeros(RowTransacao["nro_endereco_conta"].ToString(), 10), 5);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["complemento_conta"].ToString()), 15);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["bairro_conta"].ToString()), 15);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["cidade_conta"].ToString()), 20);
                this.Append_NumEsq(RowTransacao["cep_conta"].ToString(), 8);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["estado_conta"].ToString()), 2);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                this.Append_NumEsq("0", 15);
                this.Append_NumEsq("0", 15);
                this.Append_NumEsq("0", 15);
                this.Append_NumEsq("0", 15);
                this.Append_TxtDir(" ", 15);
                this.Append_NumEsq("0", 1);
                this.Append_NumEsq("0", 6);
                this.Append_TxtDir(" ", 8);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes a plain J segment. The 44-character barcode sits at 17, the first date and amount
        /// at 99 and 114, and the second date and amount at 144 and 152, with seu_numero at 182.
        /// The J-segment return parsing reads date, amount and seu_numero from 144, 152 and 182.
        /// </summary>
        private void Transacao_PE_Tipo_8_J(DataRow RowTransacao)
        {
            try
            {
                _Arquivo.Append("756");
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("J");
                _Arquivo.Append("0");
                this.Append_NumEsq("0", 2);
                this.Append_TxtDir(RowTransacao["codigo_barras"].ToString(), 44);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                this.Append_NumEsq("0", 15);
                this.Append_NumEsq("0", 15);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                this.Append_NumEsq("0", 15);
                this.Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                this.Append_TxtDir(" ", 20);
                this.Append_TxtDir(RowTransacao["moeda"].ToString(), 2);
                this.Append_TxtDir(" ", 16);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes a J-52 segment with payer and beneficiary identification and no amounts.
        /// codigo_registro sits at 17..18; both payment return readers skip J lines holding 52
        /// there, so these lines never produce a record or a seu_numero entry.
        /// </summary>
        private void Transacao_PE_Tipo_8_J_52(DataRow RowTransacao)
        {
            try
            {
                string _nome_beneficiario = string.Empty;
                string _tipo_benef_favoritado = string.Empty;
                string _inscricao_benef_favorecido = string.Empty;

                // Convert.ToBoolean throws on DBNull, so info_beneficiario must hold a value. When
                // true, the beneficiary columns are written; otherwise the supplier columns fill
                // the same positions.
                if (Convert.ToBoolean(RowTransacao["info_beneficiario"]))
                {
                    _nome_beneficiario = RowTransacao["nome_beneficiario"].ToString();
                    _tipo_benef_favoritado = RowTransacao["tipo_beneficiario"].ToString();
                    _inscricao_benef_favorecido = RowTransacao["insc_beneficiario"].ToString();
                }
                else
                {
                    _nome_beneficiario = RowTransacao["nome_fornecedor"].ToString();
                    _tipo_benef_favoritado = RowTransacao["tipo_fornecedor"].ToString();
                    _inscricao_benef_favorecido = RowTransacao["inscricao_fornecedor"].ToString();
                }

                _Arquivo.Append("756");
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("J");
                this.Append_TxtDir(" ", 1);
                this.Append_NumEsq("01", 2);
                this.Append_NumEsq(RowTransacao["codigo_registro"].ToString(), 2);
                this.Append_NumEsq(RowTransacao["tipo_sacado"].ToString(), 1);
                this.Append_NumEsq(RowTransacao["inscricao_sacado"].ToString(), 15);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_sacado"].ToString()), 40);
                this.Append_NumEsq(_tipo_benef_favoritado, 1);
                this.Append_NumEsq(_inscricao_benef_favorecido, 15);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(_nome_beneficiario), 40);
                this.Append_NumEsq("0", 1);
                this.Append_NumEsq("0", 15);
                this.Append_TxtDir(" ", 40);
                this.Append_TxtDir(" ", 53);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes an N segment for tax payments D and F. seu_numero sits at 17, date at 87 and
        /// amount at 95, the offsets LeDetalhes_Arq_Retorno reads for N lines. D and F lay out the
        /// remaining fields differently but each fills 120 characters, so the line still ends at
        /// 240. Unlike the other writers it is public, yet it still needs _Arquivo created by
        /// Montar_Arquivo_Pagto_Eletronico.
        /// </summary>
        public void Transacao_PE_Tipo_D_F(DataRow RowTransacao, string tipo_pagto)
        {
            try
            {
                _Arquivo.Append("756");
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("N");
                _Arquivo.Append("0");
                this.Append_NumEsq("0", 2);
                this.Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                this.Append_TxtDir(" ", 20);
                this.Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["contribuinte"].ToString()), 30);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                if (tipo_pagto == "D")
                {
                    this.Append_TxtDir(RowTransacao["codigo_pagto"].ToString(), 6);
                    this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                    this.Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["mes"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["ano"].ToString(), 4);
                    this.Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);
                    this.Append_TxtDir(" ", 45);
                }
                else
                {
                    this.Append_TxtDir(RowTransacao["codigo_pagto"].ToString(), 6);
                    this.Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                    this.Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);
                    this.Append_NumEsq(RowTransacao["data_apuracao"].ToString(), 8);
                    this.Append_NumEsq("0", 17);
                    this.Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);
                    this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                    this.Append_TxtDir(" ", 18);
                }
                this.Append_TxtDir(" ", 10);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Writes an O segment: the 44-character barcode at 17, two copies of the payment date at
        /// 91 and 99, the amount at 107 and seu_numero at 122. The O-segment return parsing reads
        /// date, amount and seu_numero at 99, 107 and 122.
        /// </summary>
        private void Transacao_PE_Tipo_E_H_I_J_K_M_O(DataRow RowTransacao)
        {
            try
            {
                string _nome_fornecedor = string.Empty;
                string _codigo_barras = string.Empty;

                _nome_fornecedor = Utility.RetiraCaracteresEspeciais(RowTransacao["nome_fornecedor"].ToString());
                // The input is left-padded to 48 characters, then four 11-character blocks are
                // taken, skipping indexes 11, 23, 35 and 47, which leaves 44 characters. An input
                // longer than 48 is not padded, and its characters from index 47 on are dropped.
                _codigo_barras = RowTransacao["codigo_barras"].ToString().PadLeft(48, '0');
                _codigo_barras = _codigo_barras.Substring(0, 11) + _codigo_barras.Substring(12, 11) + _codigo_barras.Substring(24, 11) + _codigo_barras.Substring(36, 11);

                _Arquivo.Append("756");
                this.Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                _Arquivo.Append("3");
                this.Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                _Arquivo.Append("O");
                _Arquivo.Append("0");
                this.Append_NumEsq("0", 2);
                this.Append_TxtDir(_codigo_barras, 44);
                this.Append_TxtDir(_nome_fornecedor, 30);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                this.Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                this.Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                this.Append_TxtDir(" ", 20);
                this.Append_TxtDir(" ", 78);
                _Arquivo.AppendLine();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Trims, cuts on the right, then pads with spaces on the right. ("ABCDEF", 4) gives ABCD
        /// and ("AB", 4) gives AB followed by two spaces. A null texto throws at Trim.
        /// </summary>
        private void Append_TxtDir(string texto, int tamanho)
        {
            texto = texto.Trim();
            if ((texto.Length) > tamanho)
            {
                texto = texto.Substring(0, tamanho);
            }
            _Arquivo.Append(texto.PadRight(tamanho, ' '));
        }

        /// <summary>
        /// Trims, keeps the rightmost characters, then zero-fills on the left. ("12345", 3) gives
        /// 345 and ("7", 4) gives 0007. Non-digit input is copied as is, so callers must pass
        /// digits.
        /// </summary>
        private void Append_NumEsq(string texto, int tamanho)
        {
            texto = texto.Trim();
            if ((texto.Length) > tamanho)
            {
                texto = texto.Substring(texto.Length - tamanho, tamanho);
            }
            _Arquivo.Append(texto.PadLeft(tamanho, '0'));
        }

        /// <summary>
        /// Gathers the 8-character field at the start of seu_numero from each payment detail in a
        /// remittance. It reads A at 73, J at 182 unless it is a 52 line, O at 122 and N at 17.
        /// Values are joined with commas into strings of bounded length, one list entry per string.
        /// tipo is not read.
        /// </summary>
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            StreamReader sr = null;
            List<string> lista = null;
            try
            {
                lista = new List<string>();
                string _Recs = string.Empty;
                int _Qtde = 0;

                sr = new StreamReader(Arquivo);

                while (!(sr.EndOfStream))
                {
                    string _Linha = sr.ReadLine();
                    // Every line must be at least 14 characters long, and a detail line long
                    // enough for its segment's offsets. Otherwise Substring throws and the failure
                    // comes out rewrapped.
                    if (_Linha.Substring(7, 1) == "3")
                    {
                        switch (_Linha.Substring(13, 1))
                        {
                            case "A":
                                {
                                    if (_Qtde != 0) { _Recs += ","; }
                                    _Recs += _Linha.Substring(73, 8);
                                    _Qtde += 1;
                                }
                                break;
                            case "J":
                                {
                                    if (_Linha.Substring(17, 2) != "52")
                                    {
                                        if (_Qtde != 0) { _Recs += ","; }
                                        _Recs += _Linha.Substring(182, 8);
                                        _Qtde += 1;
                                    }
                                }
                                break;
                            case "O":
                                {
                                    if (_Qtde != 0) { _Recs += ","; }
                                    _Recs += _Linha.Substring(122, 8);
                                    _Qtde += 1;
                                }
                                break;
                            case "N":
                                {
                                    if (_Qtde != 0) { _Recs += ","; }
                                    _Recs += _Linha.Substring(17, 8);
                                    _Qtde += 1;
                                }
                                break;
                        }
                    }

                    // A chunk is closed once it passes 7991 characters. Each value adds 9
                    // characters (comma plus 8) after the first 8, so a chunk holds at most 889
                    // values and 8000 characters (8 + 9 × 888).
                    if ((_Recs != "") && (_Recs.Length > 7991))
                    {
                        lista.Add(_Recs);
                        _Recs = string.Empty;
                        _Qtde = 0;
                    }
                }

                // The last partial chunk is kept; a file without matching details returns an empty
                // list.
                if (_Recs != "") { lista.Add(_Recs); }

                return lista;
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                sr = null;
            }
        }

        /// <summary>
        /// Accepts a payment return only when the header character at 142 is 2. The remittance
        /// header written by Header_Arquivo_PE has 1 there, so a file this class generated fails
        /// the check. On success it also sets Data_Arquivo from the same header line.
        /// </summary>
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            try
            {
                // Rewinds so the header is read from the start; the stream must be seekable.
                oArquivo.Position = 0;
                StreamReader sr = new StreamReader(oArquivo);
                string s = sr.ReadLine();
                if (s.Substring(142, 1) != "2")
                {
                    this._ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
                    return false;
                }
                else
                {
                    this.Data_Arquivo = this.Retorna_DataArquivo_Arq_Retorno(s);
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Builds dd/MM/yyyy HH:mm:ss from the ddMMyyyy digits at 143..150 and the HHmmss digits at
        /// 151..156. Convert.ToDateTime then parses it with the current culture, so a culture
        /// expecting month first misreads or rejects it.
        /// </summary>
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            try
            {
                return Convert.ToDateTime(linhaHeader.Substring(143, 2) + "/" + linhaHeader.Substring(145, 2) + "/" + linhaHeader.Substring(147, 4) + " " + linhaHeader.Substring(151, 2) + ":" + linhaHeader.Substring(153, 2) + ":" + linhaHeader.Substring(155, 2));
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Turns a payment return into one row per payment segment. The lot header's
        /// forma_pagamento at 11..12 decides which segment letter carries the payment: A for 01,
        /// 41, 43 and 03; J (not 52) for 30 and 31; N for 16 and 17; O for 11. A Z segment after a
        /// stored row replaces that row's authentication. _empresa, _nro_doc, _vencto and _valor
        /// are declared once, so a blank field keeps the value from the previous stored segment.
        /// </summary>
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            StreamReader sr = null;
            DataTable dtret = null;
            try
            {
                sr = new StreamReader(Arquivo);
                string tipo_registro = string.Empty;
                int _nro_doc = 0;
                int _empresa = 0;
                DateTime? _vencto = null;
                decimal _valor = 0;
                string _autenticacao = string.Empty;
                string _ocorrencia = string.Empty;
                string _descricao = string.Empty;
                bool _criar_registro = false;
                bool _autentica = false;

                dtret = new DataTable();
                dtret.Columns.Add("IdArquivos_Retorno", typeof(int));
                dtret.Columns.Add("Lancto", typeof(int));
                dtret.Columns.Add("Remessa", typeof(int));
                dtret.Columns.Add("Vencto", typeof(DateTime));
                dtret.Columns.Add("Valor", typeof(decimal));
                dtret.Columns.Add("Autenticacao", typeof(string));
                dtret.Columns.Add("Ocorrencia_Banco", typeof(string));
                dtret.Columns.Add("Descricao_Ocorrencia", typeof(string));
                dtret.Columns.Add("Nro_Documento", typeof(string));

                while (!(sr.EndOfStream))
                {
                    string _Linha = sr.ReadLine();
                    // Cleared per line so a non-payment line never carries the previous
                    // authentication into a row.
                    _autenticacao = null;
                    if (_Linha.Substring(7, 1) == "1")
                    {
                        // Remembers forma_pagamento from the lot header for all details until the
                        // next lot header.
                        tipo_registro = _Linha.Substring(11, 2);
                    }
                    else if (_Linha.Substring(7, 1) == "3")
                    {
                        char _c = Convert.ToChar(_Linha.Substring(13, 1));
                        // A new payment segment clears the flag; it is set again only if this segment is stored.
                        if (_c == 'A' || _c == 'N' || _c == 'O' || (_c == 'J' && _Linha.Substring(17, 2) != "52"))
                            _autentica = false;
                        // Contains is a substring test on the code list, and tipo_registro starts
                        // empty, which every list contains. Before any lot header, an A segment
                        // takes this branch, and a J or N segment takes the branches below when an
                        // earlier branch does not match.
                        if (("01,41,43,03".Contains(tipo_registro)) && (_c == 'A'))
                        {
                            if (_Linha.Substring(73, 8).Trim() != "")
                            {
                                // The first 8 characters of seu_numero go to Lancto and the next 6
                                // to Remessa. Non-digit characters make Convert.ToInt32 throw.
                                _empresa = Convert.ToInt32(_Linha.Substring(73, 8));
                            }
                            if (_Linha.Substring(81, 6).Trim() != "")
                            {
                                _nro_doc = Convert.ToInt32(_Linha.Substring(81, 6));
                            }
                            // Authentication at 134..153 is stored in the Nro_Documento column by
                            // position; the Autenticacao column starts empty, ready for a Z
                            // segment to fill.
                            _autenticacao = _Linha.Substring(134, 20).Trim();
                            //data de pagamento
                            if ((_Linha.Substring(154, 8).Trim() != "") && (Convert.ToInt64(_Linha.Substring(154, 8).Trim()) != 0))
                            {
                                _vencto = Convert.ToDateTime(_Linha.Substring(154, 2) + "/" + _Linha.Substring(156, 2) + "/" + _Linha.Substring(158, 4));
                            }

                            if (_Linha.Substring(162, 15).Trim() != "")
                            {
                                // Thirteen integer digits and two decimals are joined with a
                                // comma, e.g. 0000000012345 and 67 give 12345,67.
                                // Convert.ToDecimal uses the current culture, which must treat the
                                // comma as the decimal separator.
                                _valor = Convert.ToDecimal(_Linha.Substring(162, 13) + "," + _Linha.Substring(175, 2));
                            }

                            // The 10-character occurrence field may hold up to five two-character
                            // codes, which Descricao_Ocorrencias_Arq_Retorno expands pair by pair.
                            _ocorrencia = _Linha.Substring(230, 10).Trim();
                            _descricao = this.Descricao_Ocorrencias_Arq_Retorno(_ocorrencia);
                            _criar_registro = true;
                        }
                        else if (("30,31".Contains(tipo_registro)) && (_c == 'J') && (_Linha.Substring(17, 2) != "52"))
                        {
                            if (_Linha.Substring(182, 8).Trim() != "")
                            {
                                _empresa = Convert.ToInt32(_Linha.Substring(182, 8));
                            }
                            if (_Linha.Substring(190, 6).Trim() != "")
                            {
                                _nro_doc = Convert.ToInt32(_Linha.Substring(190, 6));
                            }

                            //data de pagamento
                            if ((_Linha.Substring(144, 8).Trim() != "") && (Convert.ToInt64(_Linha.Substring(144, 8).Trim()) != 0))
                            {
                                _vencto = Convert.ToDateTime(_Linha.Substring(144, 2) + "/" + _Linha.Substring(146, 2) + "/" + _Linha.Substring(148, 4));
                            }

                            if (_Linha.Substring(152, 15).Trim() != "")
                            {
                                _valor = Convert.ToDecimal(_Linha.Substring(152, 13) + "," + _Linha.Substring(165, 2));
                            }

                            _autenticacao = _Linha.Substring(202, 20).Trim();
                            _ocorrencia = _Linha.Substring(230, 10).Trim();
                            _descricao = this.Descricao_Ocorrencias_Arq_Retorno(_ocorrencia);
                            _criar_registro = true;
                        }
                        else if (("16,17".Contains(tipo_registro)) && (_c == 'N'))
                        {
                            // N branch: seu_numero parts at 17 and 25, authentication at 37, date
                            // at 87 and amount at 95, matching the offsets Transacao_PE_Tipo_D_F
                            // writes.
                            if (_Linha.Substring(17, 8).Trim() != "")
                            {
                                _empresa = Convert.ToInt32(_Linha.Substring(17, 8));
                            }
                            if (_Linha.Substring(25, 6).Trim() != "")
                            {
                                _nro_doc = Convert.ToInt32(_Linha.Substring(25, 6));
                            }
                            _autenticacao = _Linha.Substring(37, 20).Trim();

                            //data de pagamento
                            if ((_Linha.Substring(87, 8).Trim() != "") && (Convert.ToInt64(_Linha.Substring(87, 8).Trim()) != 0))
                            {
                                _vencto = Convert.ToDateTime(_Linha.Substring(87, 2) + "/" + _Linha.Substring(89, 2) + "/" + _Linha.Substring(91, 4));
                            }

                            if (_Linha.Substring(95, 15).Trim() != "")
                            {
                                _valor = Convert.ToDecimal(_Linha.Substring(95, 13) + "," + _Linha.Substring(108, 2));
                            }
                            _ocorrencia = _Linha.Substring(230, 10).Trim();
                            _descricao = this.Descricao_Ocorrencias_Arq_Retorno(_ocorrencia);
                            _criar_registro = true;
                        }
                        else if (tipo_registro == "11" && _c == 'O')
                        {
                            // O branch: date at 99, amount at 107, seu_numero parts at 122 and
                            // 130, authentication at 142, matching
                            // Transacao_PE_Tipo_E_H_I_J_K_M_O's layout.
                            if (_Linha.Substring(122, 8).Trim() != "")
                            {
                                _empresa = Convert.ToInt32(_Linha.Substring(122, 8));
                            }
                            if (_Linha.Substring(130, 6).Trim() != "")
                            {
                                _nro_doc = Convert.ToInt32(_Linha.Substring(130, 6));
                            }

                            //data de pagamento
                            if ((_Linha.Substring(99, 8).Trim() != "") && (Convert.ToInt64(_Linha.Substring(99, 8).Trim()) != 0))
                            {
                                _vencto = Convert.ToDateTime(_Linha.Substring(99, 2) + "/" + _Linha.Substring(101, 2) + "/" + _Linha.Substring(103, 4));
                            }

                            if (_Linha.Substring(107, 15).Trim() != "")
                            {
                                _valor = Convert.ToDecimal(_Linha.Substring(107, 13) + "," + _Linha.Substring(120, 2));
                            }

                            _autenticacao = _Linha.Substring(142, 20).Trim();
                            _ocorrencia = _Linha.Substring(230, 10).Trim();
                            _descricao = this.Descricao_Ocorrencias_Arq_Retorno(_ocorrencia);
                            _criar_registro = true;
                        }
                        else if (_c == 'Z')
                        {
                            // A Z segment overwrites the authentication of the last row added, so
                            // it must follow the A, J, N or O segment it belongs to. A Z before any
                            // row, or after a payment that added none, is ignored.
                            if (_autentica)
                                dtret.Rows[dtret.Rows.Count - 1]["Autenticacao"] = _Linha.Substring(14, 64).Trim();
                            _criar_registro = false;
                        }
                        else
                        {
                            _criar_registro = false;
                        }

                        // The flag set here lets the Z segment that follows, if any, overwrite
                        // this row's authentication. Values go in by column position: id, Lancto,
                        // Remessa, Vencto, Valor, an empty Autenticacao, occurrence, description,
                        // then the segment's authentication.
                        if (_criar_registro)
                        {
                            _autentica = true;
                            dtret.Rows.Add(new object[] { id_Arquivo_Retorno, _empresa, _nro_doc, _vencto, _valor, "", _ocorrencia, _descricao, _autenticacao });
                        }
                    }
                }

                return dtret;
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                sr = null;
                if (dtret != null)
                {
                    dtret.Dispose();
                }
            }
        }

        /// <summary>
        /// Expands an occurrence field into readable text, one description per two-character code.
        /// Known codes get a fixed text; unknown codes appear as the code alone. An empty or blank
        /// field returns an empty string without entering the loop.
        /// </summary>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            string retorno = string.Empty;
            string descricao = string.Empty;

            // Occurrence codes arrive as up to five concatenated two-character codes in a
            // 10-character field, and each pair is consumed in turn. An odd trailing character
            // makes Substring(0, 2) throw. A code missing from the switch is reported as the
            // bare code.
            while (ocorrencias.Trim() != "")
            {
                switch (ocorrencias.Substring(0, 2))
                {
                    case "00":
                        {
                            descricao = "00 - Crédito ou débito efetuado"; break;
                        }
                    case "AJ":
                        {
                            descricao = "AJ - Tipo de movimento inválido / Erro CNAB"; break;
                        }
                    case "BD":
                        {
                            descricao = "BD - Inclusão efetuada com sucesso"; break;
                        }
                    case "PD":
                        {
                            descricao = "PD - Transação pendente de assinatura"; break;
                        }
                    case "BF":
                        {
                            descricao = "BF - Transação rejeitada"; break;
                        }
                    default:
                        {
                            descricao = ocorrencias.Substring(0, 2); break;
                        }
                }

                // Descriptions are joined with a pipe, so 00BF gives "00 - Crédito ou débito
                // efetuado|BF - Transação rejeitada".
                retorno = retorno + ((retorno != "") ? "|" : "") + descricao;
                ocorrencias = ocorrencias.Remove(0, 2);
            }
            return retorno;
        }
        #endregion

        #region "Remessa de Cobrança"

        DataSet _odsRemessaCobranca;
        StringBuilder _oRemessaCobranca;
        int _idRemessa;
        DataRow _drCobranca;
        int _SequencialCobranca;
        int _SequencialCobrancaSegmento_P;
        DateTime _data_gravacao;
        string _carteira;
        decimal _vr_titulos;

        /// <summary>
        /// Builds a 240-column billing remittance for the header row whose id is id_Remessa. It
        /// writes a file header and a lot header, then P and Q segments, plus R when
        /// Ocorrencia_Remessa is R, for each non-exempt receipt of that header. Lot and file
        /// trailers follow, and their counts come from the counters the detail writers advanced. It
        /// finally stamps tam_linha on the header row and accepts the change, which is visible to
        /// the caller through the ref DataSet.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                _idRemessa = id_Remessa;
                // Counters and the title total are reset per call because the detail writers
                // advance them and the trailers print them.
                _SequencialCobranca = 0;
                _SequencialCobrancaSegmento_P = 0;
                _vr_titulos = 0;

                // Select needs a numeric id column. No matching header makes [0] throw, and the
                // failure comes out as a plain Exception.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];
                _carteira = _drCobranca["carteira"].ToString();
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);

                this.Header_Cobranca();

                this.Header_Lote_Cobranca();

                foreach (DataRow dr_Recibo in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
                {
                    // Receipts with isento other than 0 are skipped entirely: no segments, no
                    // sequence numbers and no share of the total.
                    if (Convert.ToInt32(dr_Recibo["isento"]) == 0)
                    {

                        // The running total is printed in the lot trailer, so only receipts that
                        // get segments add to it.
                        _vr_titulos += Convert.ToDecimal(dr_Recibo["Vr_titulo"]);
                        this.DetalhesCobranca_Segmento_P(dr_Recibo);

                        this.DetalhesCobranca_Segmento_Q(dr_Recibo);

                        // The header's Ocorrencia_Remessa applies to every receipt. R adds a third
                        // segment per receipt, and B switches the code in P and Q to 02.
                        if (_drCobranca["Ocorrencia_Remessa"].ToString() == "R")
                        {
                            this.DetalhesCobranca_Segmento_R(dr_Recibo);
                        }
                    }
                }

                this.Trailler_Lote_Cobranca();

                this.Trailler_Cobranca();

                _drCobranca["tam_linha"] = 240; /// total de caracteres em cada linha 

                // The DataTableCollection indexer falls back to a case-insensitive match, so
                // headers reaches the Headers table used above, provided no other table differs
                // only in case.
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();

                return _oRemessaCobranca;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes the 240-column file header for the billing remittance. The date comes from
        /// data_gravacao, but hour, minute and second come from the clock at the moment of the
        /// call, so two runs of the same data differ there.
        /// </summary>
        private void Header_Cobranca()
        {
            // The company name is upper-cased and padded to 30 but not cut. A longer name shifts
            // every later column of the line, so it must be at most 30 characters after character
            // cleanup.
            string _empresa = Utility.RetiraCaracteresEspeciais(_drCobranca["nome_Empresa"].ToString()).ToUpper().Trim().PadRight(30, ' ');

            this._oRemessaCobranca.Append("756"); //--1 a 3
            this._oRemessaCobranca.Append("0000"); //--4 a 7
            this._oRemessaCobranca.Append("0"); //--8 a 8
            this._oRemessaCobranca.Append(" ".PadRight(9, ' ')); //--9 a 17
            this._oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim()); //--18 a 18
            this._oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0')); //--19 a 32
            this._oRemessaCobranca.Append(" ".PadRight(20, ' ')); //--33 a 52
            this._oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(6, '0')); //--53 a 58
            this._oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim()); //--59 a 59
            this._oRemessaCobranca.Append("0"); //--60 a 60
            this._oRemessaCobranca.Append(_empresa); //--61 a 90  
            this._oRemessaCobranca.Append("SICOOB".PadRight(30, ' ')); //--91 a 120
            this._oRemessaCobranca.Append(" ".PadRight(10, ' ')); //--121 a 130
            this._oRemessaCobranca.Append("1"); //--131 a 131
            this._oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyyyy")); //--132 a 139
            this._oRemessaCobranca.Append(System.DateTime.Now.Hour.ToString().PadLeft(2, '0')); //--140 a 141
            this._oRemessaCobranca.Append(System.DateTime.Now.Minute.ToString().PadLeft(2, '0')); //--142 a 143
            this._oRemessaCobranca.Append(System.DateTime.Now.Second.ToString().PadLeft(2, '0')); //--144 a 145
            this._oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(6, '0')); //--146 a 151
            this._oRemessaCobranca.Append("081"); //--152 a 154
            this._oRemessaCobranca.Append("00000"); //--155 a 159
            this._oRemessaCobranca.Append(" ".PadRight(20, ' ')); //--160 a 179
            this._oRemessaCobranca.Append(" ".PadRight(20, ' ')); //--180 a 199
            this._oRemessaCobranca.AppendLine(" ".PadRight(29, ' ')); //--200 a 240
        }

        /// <summary>
        /// Writes the lot header. The cedente document here is padded to 15 digits and the file
        /// number to 8, while the file header uses 14 and 6.
        /// </summary>
        private void Header_Lote_Cobranca()
        {
            string _empresa = Utility.RetiraCaracteresEspeciais(_drCobranca["nome_Empresa"].ToString()).ToUpper().Trim().PadRight(30, ' ');

            this._oRemessaCobranca.Append("756"); //--1 a 3
            this._oRemessaCobranca.Append("0001"); //--4 a 7
            this._oRemessaCobranca.Append("1"); //--8 a 8
            this._oRemessaCobranca.Append("R"); //--9 a 9
            this._oRemessaCobranca.Append("01"); //--10 a 11
            this._oRemessaCobranca.Append("  ");  //--12 a 13
            this._oRemessaCobranca.Append("040");  //--14 a 16
            this._oRemessaCobranca.Append(" ");  //--17 a 17
            this._oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim()); //--18 a 18
            this._oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(15, '0')); //--19 a 33
            this._oRemessaCobranca.Append(" ".PadRight(20, ' ')); //--34 a 53
            this._oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(6, '0')); //--54 a 59
            this._oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim()); //--60 a 60
            this._oRemessaCobranca.Append(" "); //--61 a 61
            this._oRemessaCobranca.Append(_empresa); //--62 a 91  
            this._oRemessaCobranca.Append(" ".PadRight(40, ' ')); //--92 a 131
            this._oRemessaCobranca.Append(" ".PadRight(40, ' ')); //--132 a 171            
            this._oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(8, '0')); //--172 a 179
            this._oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyyyy")); //--180 a 187
            this._oRemessaCobranca.Append("0".PadRight(8, '0')); //--188 a 195
            this._oRemessaCobranca.AppendLine(" ".PadRight(33, ' ')); //--196 a 240 
        }

        /// <summary>
        /// Writes segment P for one receipt. It picks the interest scheme (daily amount, monthly
        /// percentage or none), the discount, and the protest settings, then writes the title data
        /// with the next sequence number. It advances both the general counter and the P-only
        /// counter, which the lot trailer prints as the title count.
        /// </summary>
        private void DetalhesCobranca_Segmento_P(DataRow oRecs)
        {
            string _cod_multa_mora_diaria = string.Empty;
            string _data_juros_mora = string.Empty;
            string _juros_mora = string.Empty;
            string _cod_desconto;
            string _data_desconto, _vr_ou_perc_desconto, _cod_protesto, _cod_ocorrencia;
            // nro_bancario is left-padded to ten digits and followed by a fixed ten-character
            // suffix ending in spaces. A value longer than ten digits is not cut.
            string Nosso_Numero = oRecs["nro_bancario"].ToString().Trim().PadLeft(10, '0') + "01014     ";
            decimal valor;
            string codigo_registro;
            /// Calculo do juros
            valor = Convert.ToDecimal(oRecs["vr_juros"]);
            // A zero vr_juros falls back to vr_multadiaria. A nonzero result selects interest code
            // 1 and the amount; otherwise a nonzero monthly percentage selects code 2; with
            // neither, code 0 and zero fields are written.
            if (valor == 0)
            {
                valor = Convert.ToDecimal(oRecs["vr_multadiaria"]);
            }

            if (valor != 0)
            {
                _cod_multa_mora_diaria = "1";
                // Interest starts the day after vencimento.
                _data_juros_mora = Convert.ToDateTime(oRecs["vencimento"]).AddDays(1).ToString("ddMMyyyy");
                // The amount is printed with the current culture and its comma removed, so 1,50
                // becomes 150, left-padded to 15 digits. Under a culture using a point, the point
                // would remain in the field.
                _juros_mora = valor.ToString().Replace(",", "").PadLeft(15, '0');
            }
            else if (Convert.ToDecimal(oRecs["perc_juros_mensal"]) != 0)
            {
                _cod_multa_mora_diaria = "2";
                _data_juros_mora = Convert.ToDateTime(oRecs["vencimento"]).AddDays(1).ToString("ddMMyyyy");
                // The percentage is formatted with exactly two decimals before the comma is
                // removed: 2 gives 0000000000002,00, which becomes 000000000000200, fifteen
                // characters.
                _juros_mora = Convert.ToDecimal(oRecs["perc_juros_mensal"]).ToString("0000000000000.00").Replace(",", "").PadLeft(15, '0');
            }
            else
            {
                _cod_multa_mora_diaria = "0";
                _data_juros_mora = "00000000";
                _juros_mora = "0".PadLeft(15, '0');
            }

            if (Convert.ToDecimal(oRecs["vr_desconto"]) != 0)
            {
                _cod_desconto = "1";
                // A nonzero discount needs data_desconto; DBNull there makes Convert.ToDateTime
                // throw.
                _data_desconto = Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyyyy");
                _vr_ou_perc_desconto = oRecs["vr_desconto"].ToString().Replace(",", "").PadLeft(15, '0');
            }
            else
            {
                _cod_desconto = "0";
                _data_desconto = "00000000";
                _vr_ou_perc_desconto = "0".PadRight(15, '0');
            }

            // seta o sistema de protesto
            if (Convert.ToInt32(oRecs["sistema"]) == 85)
            {
                _cod_protesto = oRecs["param_enviar_protesto"].ToString();
            }
            else
            {
                _cod_protesto = "1";
            }

            //Seta os dias protesto
            if (Convert.ToInt32(oRecs["sistema"]) == 85)
            {
                // Padded to two characters; a longer parameter value is not cut and widens the
                // line.
                _cod_ocorrencia = oRecs["param_dias_protesto"].ToString().PadLeft(2, '0').Trim();
            }
            else
            {
                _cod_ocorrencia = "00";
            }

            codigo_registro = "01";
            if (this._drCobranca["Ocorrencia_Remessa"].ToString() == "B")
            {
                codigo_registro = "02";
            }

            // Segment P takes the next number in the lot-wide sequence shared with Q and R, so a
            // receipt with P, Q and R uses three consecutive numbers.
            _SequencialCobranca += 1;
            _SequencialCobrancaSegmento_P += 1;
            this._oRemessaCobranca.Append("756"); // 1 a 3
            this._oRemessaCobranca.Append("0001"); // 4 a 7
            this._oRemessaCobranca.Append("3"); // 8 a 8
            this._oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0')); // 9 a 13
            this._oRemessaCobranca.Append("P"); // 14 a 14
            this._oRemessaCobranca.Append(" "); // 15 a 15
            this._oRemessaCobranca.Append(codigo_registro); // 16 a 17 
            this._oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(6, '0')); //18 a 23
            this._oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim()); // 24 a 24
            this._oRemessaCobranca.Append(" "); // 25 a 25
            this._oRemessaCobranca.Append(Nosso_Numero); // 26 a 40
            this._oRemessaCobranca.Append("1"); // 41 a 41
            this._oRemessaCobranca.Append("0"); // 42 a 42
            this._oRemessaCobranca.Append(" "); // 43 a 43
            this._oRemessaCobranca.Append("2"); // 44 a 44
            this._oRemessaCobranca.Append("2"); // 45 a 45
            this._oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(15, '0')); // 46 a 60
            this._oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy")); // 67 a 74
            // Same culture-dependent comma removal as the interest value: 123,45 becomes 12345,
            // left-padded to 15.
            this._oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(15, '0')); // 75 a 89
            this._oRemessaCobranca.Append("0".PadRight(5, '0')); // 90 a 94
            this._oRemessaCobranca.Append(" "); // 95 a 95
            this._oRemessaCobranca.Append("17"); // 96 a 97
            this._oRemessaCobranca.Append("N"); // 98 a 98
            this._oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyyyy")); // 99 a 106
            this._oRemessaCobranca.Append(_cod_multa_mora_diaria); // 107 a 107
            this._oRemessaCobranca.Append(_data_juros_mora); // 108 a 115
            this._oRemessaCobranca.Append(_juros_mora); // 116 a 130
            this._oRemessaCobranca.Append(_cod_desconto); // 131 a 131
            this._oRemessaCobranca.Append(_data_desconto); // 132 a 139
            this._oRemessaCobranca.Append(_vr_ou_perc_desconto); // 139 a 154
            this._oRemessaCobranca.Append("0".PadRight(15, '0')); // 155 a 169
            this._oRemessaCobranca.Append("0".PadRight(15, '0')); // 170 a 184
            // uso_empresa is appended without padding or cutting, so its length decides where
            // every later field lands.
            this._oRemessaCobranca.Append(oRecs["uso_empresa"].ToString()); // 185 a 209
            this._oRemessaCobranca.Append(_cod_protesto); // 210 a 210
            this._oRemessaCobranca.Append(_cod_ocorrencia); // 211 a 212
            this._oRemessaCobranca.Append("0"); // 213 a 213
            this._oRemessaCobranca.Append("   "); // 214 a 216
            this._oRemessaCobranca.Append("09"); // 217 a 218
            this._oRemessaCobranca.Append("0000000000"); // 219 a 228
            this._oRemessaCobranca.AppendLine(" "); // 229 a 230
        }

        /// <summary>
        /// Writes segment Q with the payer's identification and address, using the next sequence
        /// number. Address and city are cut to 40 and 15. Name and neighbourhood are padded but not
        /// cut, so longer values shift the rest of the line.
        /// </summary>
        private void DetalhesCobranca_Segmento_Q(DataRow oRecs)
        {
            string codigo_registro;

            codigo_registro = "01";
            if (this._drCobranca["Ocorrencia_Remessa"].ToString() == "B")
            {
                codigo_registro = "02";
            }

            _SequencialCobranca += 1;
            this._oRemessaCobranca.Append("756"); // 1 a 3
            this._oRemessaCobranca.Append("0001"); // 4 a 7
            this._oRemessaCobranca.Append("3"); // 8 a 8
            this._oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0')); // 9 a 13
            this._oRemessaCobranca.Append("Q"); // 14 a 14
            this._oRemessaCobranca.Append(" "); // 15 a 15            
            this._oRemessaCobranca.Append(codigo_registro); // 16 a 17 
            this._oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString()); // 18 a 18
            this._oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().PadLeft(15, '0')); // 19 a 33
            this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString()).Trim().PadRight(40, ' ')); // 34 a 73
            this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString()).Trim().PadRight(40, ' ').Substring(0, 40)); // 74 a 113
            this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString()).Trim().PadRight(15, ' ')); // 114 a 128
            this._oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0')); // 129 a 136
            this._oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString()).Trim().PadRight(15, ' ').Substring(0, 15)); // 137 a 151
            this._oRemessaCobranca.Append(oRecs["estado_sacado"].ToString()); // 152 a 153
            this._oRemessaCobranca.Append("0"); // 154 a 154
            this._oRemessaCobranca.Append("0".PadRight(15, '0')); // 155 a 169
            this._oRemessaCobranca.Append(" ".PadRight(40, ' ')); // 170 a 209
            this._oRemessaCobranca.Append("000"); // 210 a 212
            this._oRemessaCobranca.Append(" ".PadRight(20, ' ')); // 213 a 232
            this._oRemessaCobranca.AppendLine(" ".PadRight(8, ' ')); // 233 a 240
        }

        /// <summary>
        /// Writes segment R with fine and insurance offer data. The second discount is always
        /// written as zeros. The fine code is 1 with data_multa when vr_Multa is nonzero; otherwise
        /// it is 0 with a zero date. limite_pagto must hold a date, since it is converted without a
        /// null check.
        /// </summary>
        private void DetalhesCobranca_Segmento_R(DataRow oRecs)
        {
            string _cod_desconto_2 = "0".PadRight(15, '0');
            string _data_desconto_2 = "00000000";

            string _cod_multa_mora_diaria;
            decimal valor = Convert.ToDecimal(oRecs["vr_Multa"]);
            string _data_multa_mora;
            if (valor != 0)
            {
                _cod_multa_mora_diaria = "1";
                _data_multa_mora = Convert.ToDateTime(oRecs["data_multa"]).ToString("ddMMyyyy");
            }
            else
            {
                _cod_multa_mora_diaria = "0";
                _data_multa_mora = _data_desconto_2;
            }

            decimal val_oferta_seguro = 0;
            // A null vr_oferta_seguro counts as zero, which leaves the offer date zeroed and the
            // proof flag 0.
            if (!(Convert.IsDBNull(oRecs["vr_oferta_seguro"])))
            {
                val_oferta_seguro = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
            }
            string _data_oferta = string.Empty;
            string _prova_entrega_seguro = string.Empty;
            if (val_oferta_seguro != 0)
            {
                _data_oferta = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
                _prova_entrega_seguro = "1";
            }
            else
            {
                _data_oferta = "00000000";
                _prova_entrega_seguro = "0";
            }
            _SequencialCobranca += 1;
            this._oRemessaCobranca.Append("756"); // 1 a 3
            this._oRemessaCobranca.Append("0001"); // 4 a 7
            this._oRemessaCobranca.Append("3"); // 8 a 8
            this._oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0')); // 9 a 13
            this._oRemessaCobranca.Append("R"); // 14 a 14
            this._oRemessaCobranca.Append(" "); // 15 a 15
            this._oRemessaCobranca.Append("01"); // 16 a 17
            this._oRemessaCobranca.Append(_prova_entrega_seguro); // 18 a 18
            this._oRemessaCobranca.Append(_data_oferta); // 19 a 26 
            // Decimal printed with the current culture and comma removed, so 12,30 becomes 1230; a
            // zero value gives 0 padded to fifteen.
            this._oRemessaCobranca.Append(val_oferta_seguro.ToString().Replace(",", "").PadLeft(15, '0')); // 27 a 41
            this._oRemessaCobranca.Append("0"); // 42 a 42
            this._oRemessaCobranca.Append(_data_desconto_2); // 43 a 50
            this._oRemessaCobranca.Append(_cod_desconto_2); // 51 a 65
            this._oRemessaCobranca.Append(_cod_multa_mora_diaria); // 66 a 66
            this._oRemessaCobranca.Append(_data_multa_mora); // 67 a 74
            this._oRemessaCobranca.Append(valor.ToString().Replace(",", "").PadLeft(15, '0')); // 75 a 89
            this._oRemessaCobranca.Append(" ".PadRight(10, ' ')); // 90 a 99
            this._oRemessaCobranca.Append(" ".PadRight(40, ' ')); // 100 a 139
            this._oRemessaCobranca.Append(" ".PadRight(40, ' ')); // 140 a 179
            this._oRemessaCobranca.Append(" ".PadRight(20, ' ')); // 180 a 199
            this._oRemessaCobranca.Append(Convert.ToDateTime(oRecs["limite_pagto"]).ToString("ddMMyyyy")); // 200 a 207 
            this._oRemessaCobranca.Append("000"); // 208 a 210
            this._oRemessaCobranca.Append("00000"); // 211 a 215
            this._oRemessaCobranca.Append(" "); // 216 a 216 
            this._oRemessaCobranca.Append("000000000000"); // 217 a 228
            this._oRemessaCobranca.Append(" "); // 229 a 229
            this._oRemessaCobranca.Append(" "); // 230 a 230 
            this._oRemessaCobranca.Append("0"); // 231 a 231 
            this._oRemessaCobranca.AppendLine(" ".PadRight(9, ' ')); // 232 a 240
        }

        /// <summary>
        /// Writes the lot trailer. Adding 2 counts the lot header and this trailer on top of the
        /// detail lines, so the printed value is the lot's line count. Example: three receipts with
        /// P and Q give 6, plus 2 gives 8; with R too, 9 plus 2 gives 11.
        /// </summary>
        private void Trailler_Lote_Cobranca()
        {
            string _qtde_moedas = "0".PadRight(17, '0');
            string _qtde_registros = "0".PadRight(6, '0');

            _SequencialCobranca += 2;

            this._oRemessaCobranca.Append("756"); // 1 a 3
            this._oRemessaCobranca.Append("0001"); // 4 a 7
            this._oRemessaCobranca.Append("5"); // 8 a 8
            this._oRemessaCobranca.Append(" ".PadRight(9, ' ')); // 9 a 17
            this._oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0')); // 18 a 23
            this._oRemessaCobranca.Append(_SequencialCobrancaSegmento_P.ToString().PadLeft(6, '0')); // 24 a 29
            // The title total uses the same culture-dependent comma removal, padded to 17: 1500,00
            // becomes 150000.
            this._oRemessaCobranca.Append(_vr_titulos.ToString().Replace(",", "").PadLeft(17, '0')); // 30 a 46
            this._oRemessaCobranca.Append(_qtde_registros); // 47 a 52
            this._oRemessaCobranca.Append(_qtde_moedas); // 53 a 69
            this._oRemessaCobranca.Append(_qtde_registros); // 70 a 75
            this._oRemessaCobranca.Append(_qtde_moedas); // 76 a 92
            this._oRemessaCobranca.Append(_qtde_registros); // 93 a 98
            this._oRemessaCobranca.Append(_qtde_moedas); // 99 a 115
            this._oRemessaCobranca.Append(" ".PadRight(8, ' ')); // 116 a 123
            this._oRemessaCobranca.AppendLine(" ".PadRight(117, ' ')); // 124 a 240            
        }

        /// <summary>
        /// Adds 2 more for the file header and file trailer, so the printed value is the whole
        /// file's line count. Example: three receipts with P, Q and R give 11 after the lot trailer
        /// and 13 here. That is 1 file header, 1 lot header, 9 details, 1 lot trailer and 1 file
        /// trailer. The lot count is fixed at 1, matching the single lot 0001 the writers produce.
        /// </summary>
        private void Trailler_Cobranca()
        {
            _SequencialCobranca += 2;

            this._oRemessaCobranca.Append("756"); // 1 a 3
            this._oRemessaCobranca.Append("9999"); //4 a 7
            this._oRemessaCobranca.Append("9"); // 8 a 8
            this._oRemessaCobranca.Append(" ".PadRight(9, ' ')); // 9 a 17
            this._oRemessaCobranca.Append("000001"); // 18 a 23
            this._oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0')); // 24 a 29
            this._oRemessaCobranca.Append("000000"); // 30 a 35
            this._oRemessaCobranca.AppendLine(" ".PadRight(205, ' ')); // 36 a 240
        }

        /// <summary>
        /// Reads a remittance text and pairs each P line with the Q line after it. Every detail
        /// line must be at least 220 characters, since P fields are read up to index 219.
        /// </summary>
        public Object Recibos_Remetidos(string arq_remessa)
        {

            List<String[]> RetNossoNumero = new List<String[]>();
            List<String> RetNossoNumeroDesc = new List<String>();

            string linha = null;
            int msgcodigo = 60;
            string nossonumero = String.Empty;
            string parcela = String.Empty;
            string dtprotesto = String.Empty;
            string seunumero = String.Empty;
            string nomesacado = String.Empty;
            string inscsacado = String.Empty;
            string msgparcela = String.Empty;
            string praza = String.Empty;
            bool incluir = true;

            StringReader rArquivo = new StringReader(arq_remessa);
            while ((linha = rArquivo.ReadLine()) != null)
            {
                if (linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "P")
                {
                    // "0000" at 209 to 212 marks a line whose nosso número goes to the second
                    // list, and incluir stays false until the next P with another code, so only
                    // that line's Q adds the last nosso número to that list too.
                    if (linha.Substring(208, 4) == "0000")
                    {
                        RetNossoNumeroDesc.Add(linha.Substring(212, 8)); //nossonumero
                        incluir = false;
                    }
                    else
                    {
                        incluir = true;
                        // The kept P fields are parcela at 208, nosso número at 212, protest date
                        // at 37, seu número at 85, two characters at 202, three date parts at
                        // 77..84 joined as dd/MM/yyyy, and six characters at 195. They wait in
                        // locals for the next Q line.
                        parcela = linha.Substring(208, 4);
                        nossonumero = linha.Substring(212, 8);
                        dtprotesto = linha.Substring(37, 10);
                        seunumero = linha.Substring(85, 15);
                        inscsacado = linha.Substring(202, 2);
                        msgparcela = linha.Substring(77, 2) + "/" + linha.Substring(79, 2) + "/" + linha.Substring(81, 4);
                        praza = linha.Substring(195, 6);
                    }
                }
                else if (linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "Q")
                {
                    if (incluir)
                    {
                        nomesacado = linha.Substring(33, 40);
                        // Each kept pair becomes a nine-element array: parcela, nosso número,
                        // protest date, seu número, the fixed code 60, the 40-character payer name
                        // from Q at 33, the two-character field, the formatted date and the
                        // six-character field.
                        RetNossoNumero.Add(new string[] { parcela, nossonumero, dtprotesto, seunumero, msgcodigo.ToString(), nomesacado, inscsacado, msgparcela, praza });
                    }
                    else
                    {
                        RetNossoNumeroDesc.Add(nossonumero); //nossonumero
                    }
                }
            }


            // The return type depends on the data: a List<string[]> when any pair was kept,
            // otherwise the List<string> of excluded nossos números. Callers must test the runtime
            // type of the returned object.
            if (RetNossoNumero.Count > 0)
            {
                return RetNossoNumero;
            }
            else
            {
                return RetNossoNumeroDesc;
            }
        }

        #endregion
        #region "Retorno de Cobrança

        /// <summary>
        /// Parses a billing return held in a StringBuilder into the DataSet given through odsBaixa,
        /// choosing the layout from Tamanho_Linha. Both readers fill the same table set by name and
        /// end with an occurrence summary. With any other line length nothing is read and odsBaixa
        /// comes back unchanged.
        /// </summary>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                if (_Tamanho_Linha == 400)
                {
                    this.LeituraRetornoCobranca400(oArquivo, ref this._odsBaixa);
                }
                else if (_Tamanho_Linha == 240)
                {
                    this.LeituraRetornoCobranca240(oArquivo, ref this._odsBaixa);
                }

                return _odsBaixa;
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (_odsBaixa != null)
                {
                    _odsBaixa.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns whatever odsBaixa holds without reading the rows passed in.
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            return this._odsBaixa;
        }

        /// <summary>
        /// Reads a 400-column billing return. Detail lines start with 1, and the occurrence code at
        /// 108..109 decides the handling. 02 adds a Titulos row and a cartório tally; 05, 06 and 15
        /// add a transacao row with payment values. Every detail adds its fee to the fee total and
        /// its value to the per-occurrence tally. After the loop, one Resumo row and the
        /// Ocorrencias rows are written and all changes accepted.
        /// </summary>
        private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {
            string linha;
            string tipo_registro;
            string recibo;
            int msgcod = 60;
            decimal vrorder;
            decimal vrorder2;
            decimal vrorderadic;
            decimal vrtarifa;
            decimal vr;
            DateTime dtpagto;
            DateTime dtcredito;
            int CountHeader = 0;
            int CountTransacoes = 0;
            int cont_cartorio = 0;
            int cont_Cartorio_Gozo = 0;
            int cont_Rejeitados = 0;
            int parcela = 0;
            decimal vr_cartorio = 0;
            decimal vr_cartorio_Gozo = 0;
            decimal vr_Tarifas = 0;
            decimal vr_Baixados;

            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            DataTable dtret = oDs.Tables["transacao"];
            DataTable dtres = oDs.Tables["Resumo"];
            DataTable dtcan = oDs.Tables["Titulos"];

            try
            {
                CountHeader = 0;
                StringReader Arquivo = new StringReader(oArquivo.ToString());

                while ((linha = Arquivo.ReadLine()) != null)
                {
                    CountHeader += 1;
                    // The first line shorter than 400 ends the read, so a short trailing line or
                    // blank line stops processing without error. Any lines after it are ignored.
                    if (linha.Length < 400)
                    {
                        break;
                    }
                    else if (linha.Substring(0, 1) == "1")
                    {
                        CountTransacoes += 1;
                        vrorder = 0;
                        vr = 0;
                        vrorderadic = 0;
                        vrorder2 = 0;
                        vrtarifa = 0;
                        vr_Baixados = 0;
                        parcela = 0;
                        tipo_registro = linha.Substring(108, 2);
                        // Amounts are digits with two implied decimals. A blank or non-numeric
                        // field leaves the variable at zero because TryParse fails.
                        Decimal.TryParse(linha.Substring(152, 13), out vr_Baixados);
                        Decimal.TryParse(linha.Substring(181, 7), out vrtarifa);
                        recibo = linha.Substring(66, 8);
                        // A non-numeric parcela field leaves 0, and occurrence 05 forces 0
                        // afterwards.
                        int.TryParse((linha.Substring(54, 8)), out parcela);

                        vr_Tarifas += (vrtarifa / 100);
                        if (tipo_registro == "02")  ////  arquivo De Cadastramento de Cobrança -- comando 5
                        {
                            cont_cartorio += 1;
                            vr_cartorio += (vr_Baixados / 100);
                            // A Titulos row holds null, parcela, the receipt field at 66 and the
                            // fixed message code 60.
                            dtcan.Rows.Add(new object[] {null, parcela, recibo, msgcod});
                        }
                        else if ((tipo_registro == "05") || (tipo_registro == "06") || (tipo_registro == "15"))
                        {
                            Decimal.TryParse(linha.Substring(152, 13), out vrorder);
                            Decimal.TryParse(linha.Substring(227, 13), out vrorderadic);
                            Decimal.TryParse(linha.Substring(240, 13), out vrorder2);
                            Decimal.TryParse(linha.Substring(266, 13), out vr);
                            // Dates are ddMMyy and get 20 as the century, so 150324 reads as day
                            // 15, month 03, year 2024 in dd/MM/yyyy form. Parsing uses the current
                            // culture.
                            dtpagto = Convert.ToDateTime(linha.Substring(110, 2) + "/" + linha.Substring(112, 2) + "/20" + linha.Substring(114, 2));
                            if (linha.Substring(175, 2).Trim() != "")
                            {
                                // A blank credit date at 175 falls back to Data_Credito, which the
                                // caller must set beforehand.
                                dtcredito = Convert.ToDateTime(linha.Substring(175, 2) + "/" + linha.Substring(177, 2) + "/20" + linha.Substring(179, 2));
                            }
                            else
                            {
                                dtcredito = this._Data_Credito;
                            }
                            string cod_barras = linha.Substring(22, 9);
                            if (tipo_registro == "05")
                            {
                                parcela = 0;
                            }

                            dtret.Rows.Add(new object[]
                                {
                                null,
                                null,
                                msgcod,
                                recibo,
                                parcela,
                                vrorder/100,
                                vrorderadic / 100,
                                vrorder2 / 100,
                                vr / 100,
                                vrtarifa / 100,
                                dtpagto,
                                dtcredito,
                                cod_barras,
                                null
                                });
                            cont_Cartorio_Gozo += 1;
                            // The net paid value adds the fields at 152 and 266 and subtracts
                            // those at 227 and 240. With 10000, 500, 200 and 300 it gives (10000 +
                            // 500 − 200 − 300) / 100 = 100.00. The same net value feeds the
                            // occurrence tally below.
                            vr_cartorio_Gozo += (vrorder + vr - vrorderadic - vrorder2) / 100;
                        }

                        if ((tipo_registro == "05") || (tipo_registro == "06") || (tipo_registro == "15"))
                        {
                            Totaliza_Transacoes(tipo_registro, (((vrorder + vr) - vrorderadic) - vrorder2) / 100);
                        }
                        else
                        {
                            // Codes other than 05, 06 and 15 are tallied with the amount at 152,
                            // so 02 and unlisted codes still show up in the occurrence summary.
                            Totaliza_Transacoes(tipo_registro,vr_Baixados / 100);
                        }
                    }
                }

                // One summary row per read. It includes the file and credit dates from the
                // instance fields, transaction and cartório counts and values, the fee total, and
                // the bank label built from Codigo_Banco and Nome_Banco.
                dtres.Rows.Add(new object[]
                {
                    null,
                    null,
                    _Data_Arquivo,
                    _Data_Credito,
                    CountTransacoes,
                    cont_cartorio,
                    vr_cartorio,
                    cont_Cartorio_Gozo,
                    vr_cartorio_Gozo,
                    cont_Rejeitados,
                    vr_Tarifas,
                    _Codigo_Banco.ToString() + " - " + Nome_Banco,
                    null, //banco
                    null, //dtarquivo
                    null //dtcredito
                });

                Gravar_Totais_Transacao(ref oDs);
                oDs.AcceptChanges();
            }
            catch (Exception e)
            {
                // The message gets the number of lines read so far, which helps locate the failing
                // line.
                throw new Exception(e.Message + " Linhas Processadas : " + CountHeader.ToString());
            }
        }

        /// <summary>
        /// Reads a 240-column billing return. Inside each lot whose header has operation T and
        /// service 01, a T segment sets the current title's occurrence, nosso número, barcode
        /// field, fee, value, parcel and rejection codes. The U segment that follows uses that
        /// state to write rows and tallies. Lots of any other kind are skipped line by line by the
        /// outer loop.
        /// </summary>
        private void LeituraRetornoCobranca240(StringBuilder oArquivo, ref DataSet oDs)
        {
            string linha = string.Empty;
            string nosso_numero = string.Empty;
            string ocorrencia = string.Empty;
            string cod_barras = string.Empty;
            string msgcod = string.Empty;
            string cod_rejeicao = string.Empty;

            decimal vrorder = 0;
            decimal vr = 0;
            DateTime? vencto;
            DateTime? dtcredito;

            int msgcodigo = 29;
            int CountHeader = 0;
            int CountTransacoes = 0;
            int Countparcelas = 0;
            int Cont_Cartorio = 0;
            decimal Vr_Cartorio = 0;
            int Cont_Baixa = 0;
            decimal Vr_Baixa = 0;
            int Cont_Rejeitados = 0;
            decimal Vr_Tarifas = 0;

            DataTable dtret = oDs.Tables["transacao"];
            DataTable dtres = oDs.Tables["Resumo"];
            DataTable dtcan = oDs.Tables["Titulos"];

            StringReader Arquivo = new StringReader(oArquivo.ToString());
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            try
            {
                #region Processa o Retorno do Banco
                while ((linha = Arquivo.ReadLine()) != null)
                {
                    CountHeader += 1;
                    if (linha.Length < 240)
                    {
                        break;
                    }
                    // Same lot-header test Valida_Arq_Retorno applies to the second line: type 1,
                    // operation T at 8 and service 01 at 9..10.
                    if ((linha.Substring(7, 1) == "1") && (linha.Substring(8, 1) == "T") && (linha.Substring(9, 2) == "01"))
                    {
                        // Inner loop consumes the lot's details up to its trailer. The outer loop
                        // then resumes with the line after that trailer.
                        while (true)
                        {
                            linha = Arquivo.ReadLine();
                            if ((linha == null) || (linha.Substring(7, 1) == "5")) // ou fim do arquivo ou fim do header de lote
                            {
                                break;
                            }
                            if (linha.Substring(7, 1) == "3")
                            {
                                // T-segment values are reset and reread for every title, so a U
                                // segment always pairs with the T line just before it.
                                if (linha.Substring(13, 1) == "T")
                                {
                                    vrorder = 0;
                                    vr = 0;
                                    Countparcelas = 0;
                                    ocorrencia = linha.Substring(15, 2);
                                    nosso_numero = linha.Substring(23, 13);
                                    cod_barras = linha.Substring(39, 8).Trim();
                                    Decimal.TryParse(linha.Substring(198, 15), out vr);
                                    // Fees from occurrence 28 are kept out of the fee total; that
                                    // occurrence's value is tallied with the fee amount further
                                    // down instead.
                                    if (ocorrencia != "28")
                                    {
                                        Vr_Tarifas += vr / 100;
                                    }
                                    Decimal.TryParse(linha.Substring(81, 15), out vrorder);
                                    Int32.TryParse(linha.Substring(122, 8), out Countparcelas);
                                    msgcod = linha.Substring(213, 10);
                                }
                                // Each U segment counts as one transaction, whatever its
                                // occurrence.
                                if (linha.Substring(13, 1) == "U")
                                {
                                    CountTransacoes += 1;
                                    if (ocorrencia == "02") //arquivoCadastramento Cobrança
                                    {
                                        Cont_Cartorio += 1;
                                        Vr_Cartorio += (vrorder / 100);
                                        // Titles with a parcel number are listed by that number;
                                        // otherwise the 8-character barcode field identifies them.
                                        if (Countparcelas != 0)
                                        {
                                            dtcan.Rows.Add(new object[] { null, Countparcelas, null, msgcodigo});
                                        }
                                        else
                                        {
                                            dtcan.Rows.Add(new object[] { null, 0, cod_barras, msgcodigo});
                                        }
                                    }
                                    else if (ocorrencia == "03")
                                    {
                                        Cont_Rejeitados += 1;
                                        // The 10-character field holds five two-character
                                        // rejection codes. For example, 0916000000 records 09 and
                                        // 16, while Grava_Rejeicao drops the three 00 pairs.
                                        for (int c = 0; c < 10; c += 2)
                                        {
                                            cod_rejeicao = msgcod.Substring(c, 2);
                                            this.Grava_Rejeicao(Countparcelas, cod_rejeicao, ocorrencia);
                                        }
                                    }
                                    else if ((ocorrencia == "06") || (ocorrencia == "17")) // liquidação normal || liquidação apos baixa ou titulo não registrado
                                    {
                                        decimal.TryParse(linha.Substring(77, 15), out vrorder);
                                        // The due date at 137..144 is required here; the credit
                                        // date at 145..152 falls back to it when blank or all
                                        // zeros.
                                        vencto = Convert.ToDateTime(linha.Substring(137, 2) + "/" + linha.Substring(139, 2) + "/" + linha.Substring(141, 4));
                                        if ((linha.Substring(145, 8).Trim() == "") || (linha.Substring(145, 8) == "00000000"))
                                        {
                                            dtcredito = vencto;
                                        }
                                        else
                                        {
                                            dtcredito = Convert.ToDateTime(linha.Substring(145, 2) + "/" + linha.Substring(147, 2) + "/" + linha.Substring(149, 4));
                                        }
                                        // Columns are filled by position like the 400 reader. The
                                        // barcode field goes where that reader puts the receipt,
                                        // the parcel number where it puts parcela, and nosso
                                        // número where it puts the barcode.
                                        dtret.Rows.Add(new object[]
                                        {
                                        null, //id
                                        null, //id arq retorno
                                        msgcodigo,
                                        cod_barras,
                                        Countparcelas,
                                        vrorder / 100,
                                        null,
                                        null,
                                        null,
                                        vr / 100,
                                        vencto, //dt vencimento
                                        dtcredito, //dt Pagto
                                        nosso_numero,
                                        null
                                        });
                                        Cont_Baixa += 1;
                                        Vr_Baixa += (vrorder / 100);
                                    }

                                    // Liquidations are tallied with the paid value, occurrence 28
                                    // with the fee, and every other occurrence with the title
                                    // value from T.
                                    if (ocorrencia == "06" || ocorrencia == "17")
                                    {
                                        this.Totaliza_Transacoes(ocorrencia, vrorder / 100);
                                    }
                                    else if (ocorrencia == "28")
                                    {
                                        this.Totaliza_Transacoes(ocorrencia, vr / 100);
                                    }
                                    else
                                    {
                                        this.Totaliza_Transacoes(ocorrencia, vrorder / 100);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                dtres.Rows.Add(new object[]
                    {null,
                        null,
                        _Data_Arquivo,
                        _Data_Credito,
                        CountTransacoes,
                        Cont_Cartorio,
                        Vr_Cartorio,
                        Cont_Baixa,
                        Vr_Baixa,
                        Cont_Rejeitados,
                        Vr_Tarifas,
                        _Codigo_Banco.ToString() + " - " + Nome_Banco,
                        null,
                        null,
                        null
                    });
                this.Gravar_Totais_Transacao(ref oDs);
                oDs.AcceptChanges();
                return;

            }
            catch (GoException e)
            {
                throw new GoException(e.Message + " Linhas Processadas : " + CountHeader.ToString());
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                Arquivo.Dispose();
            }

        }

        private Dictionary<string, string> _oCorr_Cobranca;
        /// <summary>
        /// Adds one Registros_Rejeitados row per meaningful rejection code, described from the
        /// lazily built code table or as unidentified. Blank or 00 codes add nothing. It writes to
        /// odsBaixa directly, so it only works while that DataSet holds a Registros_Rejeitados
        /// table.
        /// </summary>
        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao, string Ocorrencia)
        {
            if (String.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00")
            {
                return;
            }
            this.Ocorrencias_Cobranca();
            string _Descricao = string.Empty;
            if (_oCorr_Cobranca.TryGetValue(Cod_Rejeicao, out _Descricao))
            {
                _Descricao = Cod_Rejeicao + " - " + _Descricao;
            }
            else
            {
                _Descricao = Cod_Rejeicao + " - Ocorrência não identificada";
            }
            string _tipo = "Cobrança - Rejeições ( Entrada da cobrança confirmada )";
            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new object[] { null, Recibo, _tipo, _Descricao });

        }

        #region OcorrenciasCobranca

        /// <summary>
        /// Builds the rejection-code table on first use and keeps it for the instance's lifetime.
        /// Later calls return the same dictionary. Keys must be unique since Add throws on a
        /// duplicate.
        /// </summary>
        private Dictionary<string, string> Ocorrencias_Cobranca()
        {
            if (_oCorr_Cobranca == null)
            {
                _oCorr_Cobranca = new Dictionary<string, string>();
                _oCorr_Cobranca.Add("01", "Código do Banco Inválido");
                _oCorr_Cobranca.Add("02", "Código do Registro Detalhe Inválido");
                _oCorr_Cobranca.Add("03", "Código do Segmento Inválido");
                _oCorr_Cobranca.Add("04", "Código de Movimento Não Permitido para Carteira");
                _oCorr_Cobranca.Add("05", "Código de Movimento Inválido");
                _oCorr_Cobranca.Add("06", "Tipo/Número de Inscrição do Beneficiário Inválidos");
                _oCorr_Cobranca.Add("07", "Agência/Conta/DV Inválido");
                _oCorr_Cobranca.Add("08", "Nosso Número Inválido");
                _oCorr_Cobranca.Add("09", "Nosso Número Duplicado");
                _oCorr_Cobranca.Add("10", "Carteira Inválida");
                _oCorr_Cobranca.Add("11", "Forma de Cadastramento do Título Inválido");
                _oCorr_Cobranca.Add("12", "Tipo de Documento Inválido");
                _oCorr_Cobranca.Add("13", "Identificação da Emissão do Boleto de Pagamento Inválida");
                _oCorr_Cobranca.Add("14", "Identificação da Distribuição do Boleto de Pagamento Inválida");
                _oCorr_Cobranca.Add("15", "Características da Cobrança Incompatíveis");
                _oCorr_Cobranca.Add("16", "Data de Vencimento Inválida");
                _oCorr_Cobranca.Add("17", "Data de Vencimento Anterior a Data de Emissão");
                _oCorr_Cobranca.Add("18", "Vencimento Fora do Prazo de Operação");
                _oCorr_Cobranca.Add("19", "Título a Cargo de Bancos Correspondentes com Vencimento Inferior a XX Dias");
                _oCorr_Cobranca.Add("20", "Valor do Título Inválido");
                _oCorr_Cobranca.Add("21", "Espécie do Título Inválida");
                _oCorr_Cobranca.Add("22", "Espécie do Título Não Permitida para a Carteira");
                _oCorr_Cobranca.Add("23", "Aceite Inválido");
                _oCorr_Cobranca.Add("24", "Data da Emissão Inválida");
                _oCorr_Cobranca.Add("25", "Data da Emissão Posterior a Data de Entrada");
                _oCorr_Cobranca.Add("26", "Código de Juros de Mora Inválido");
                _oCorr_Cobranca.Add("27", "Valor/Taxa de Juros de Mora Inválido");
                _oCorr_Cobranca.Add("28", "Código do Desconto Inválido");
                _oCorr_Cobranca.Add("29", "Valor do Desconto Maior ou Igual ao Valor do Título");
                _oCorr_Cobranca.Add("30", "Desconto a Conceder Não Confere");
                _oCorr_Cobranca.Add("31", "Concessão de Desconto - Já Existe Desconto Anterior");
                _oCorr_Cobranca.Add("32", "Valor do IOF Inválido");
                _oCorr_Cobranca.Add("33", "Valor do Abatimento Inválido");
                _oCorr_Cobranca.Add("34", "Valor do Abatimento Maior ou Igual ao Valor do Título");
                _oCorr_Cobranca.Add("35", "Valor a Conceder Não Confere");
                _oCorr_Cobranca.Add("36", "Concessão de Abatimento - Já Existe Abatimento Anterior");
                _oCorr_Cobranca.Add("37", "Código para Protesto Inválido");
                _oCorr_Cobranca.Add("38", "Prazo para Protesto Inválido");
                _oCorr_Cobranca.Add("39", "Pedido de Protesto Não Permitido para o Título");
                _oCorr_Cobranca.Add("40", "Título com Ordem de Protesto Emitida");
                _oCorr_Cobranca.Add("41", "Pedido de Cancelamento/Sustação para Títulos sem Instrução de Protesto");
                _oCorr_Cobranca.Add("42", "Código para Baixa/Devolução Inválido");
                _oCorr_Cobranca.Add("43", "Prazo para Baixa/Devolução Inválido");
                _oCorr_Cobranca.Add("44", "Código da Moeda Inválido");
                _oCorr_Cobranca.Add("45", "Nome do Pagador Não Informado");
                _oCorr_Cobranca.Add("46", "Tipo/Número de Inscrição do Pagador Inválidos");
                _oCorr_Cobranca.Add("47", "Endereço do Pagador Não Informado");
                _oCorr_Cobranca.Add("48", "CEP Inválido");
                _oCorr_Cobranca.Add("49", "CEP Sem Praça de Cobrança");
                _oCorr_Cobranca.Add("50", "CEP Referente a um Banco Correspondente");
                _oCorr_Cobranca.Add("51", "CEP incompatível com a Unidade da Federação");
                _oCorr_Cobranca.Add("52", "Unidade da Federação Inválida");
                _oCorr_Cobranca.Add("53", "Tipo/Número de Inscrição do Sacador/Avalista Inválidos");
                _oCorr_Cobranca.Add("54", "Sacador/Avalista Não Informado");
                _oCorr_Cobranca.Add("55", "Nosso número no Banco Correspondente Não Informado");
                _oCorr_Cobranca.Add("56", "Código do Banco Correspondente Não Informado");
                _oCorr_Cobranca.Add("57", "Código da Multa Inválido");
                _oCorr_Cobranca.Add("58", "Data da Multa Inválida");
                _oCorr_Cobranca.Add("59", "Valor/Percentual da Multa Inválido");
                _oCorr_Cobranca.Add("60", "Movimento para Título Não Cadastrado");
                _oCorr_Cobranca.Add("61", "Alteração da Agência Cobradora/DV Inválida");
                _oCorr_Cobranca.Add("62", "Tipo de Impressão Inválido");
                _oCorr_Cobranca.Add("63", "Entrada para Título já Cadastrado");
                _oCorr_Cobranca.Add("64", "Número da Linha Inválido");
                _oCorr_Cobranca.Add("65", "Código do Banco para Débito Inválido");
                _oCorr_Cobranca.Add("66", "Agência/Conta/DV para Débito Inválido");
                _oCorr_Cobranca.Add("67", "Dados para Débito incompatível com a Identificação Boleto");
                _oCorr_Cobranca.Add("68", "Débito Automático Agendado");
                _oCorr_Cobranca.Add("69", "Débito Não Agendado - Erro nos Dados da Remessa");
                _oCorr_Cobranca.Add("70", "Débito Não Agendado - Pagador Não Consta do Cadastro de Autorizante");
                _oCorr_Cobranca.Add("71", "Débito Não Agendado - Beneficiário Não Autorizado pelo Pagador");
                _oCorr_Cobranca.Add("72", "Débito Não Agendado - Beneficiário Não Participa da Modalidade Débito Automático");
                _oCorr_Cobranca.Add("73", "Débito Não Agendado - Código de Moeda Diferente de Real (R$)");
                _oCorr_Cobranca.Add("74", "Débito Não Agendado - Data Vencimento Inválida");
                _oCorr_Cobranca.Add("75", "Débito Não Agendado, Conforme seu Pedido, Título Não Registrado");
                _oCorr_Cobranca.Add("76", "Débito Não Agendado, Tipo/Num. Inscrição do Debitado, Inválido");
                _oCorr_Cobranca.Add("77", "Transferência para Desconto Não Permitida para a Carteira do Título");
                _oCorr_Cobranca.Add("78", "Data Inferior ou Igual ao Vencimento para Débito Automático");
                _oCorr_Cobranca.Add("79", "Data Juros de Mora Inválido");
                _oCorr_Cobranca.Add("80", "Data do Desconto Inválida");
                _oCorr_Cobranca.Add("81", "Tentativas de Débito Esgotadas - Baixado");
                _oCorr_Cobranca.Add("82", "Tentativas de Débito Esgotadas - Pendente");
                _oCorr_Cobranca.Add("83", "Limite Excedido");
                _oCorr_Cobranca.Add("84", "Número Autorização Inexistente");
                _oCorr_Cobranca.Add("85", "Título com Pagamento Vinculado");
                _oCorr_Cobranca.Add("86", "Seu Número Inválido");
                _oCorr_Cobranca.Add("87", "e-mail/SMS enviado");
                _oCorr_Cobranca.Add("88", "e-mail Lido");
                _oCorr_Cobranca.Add("89", "e-mail/SMS devolvido - endereço de e-mail ou número do celular incorreto");
                _oCorr_Cobranca.Add("90", "e-mail devolvido - caixa postal cheia");
                _oCorr_Cobranca.Add("91", "e-mail/número do celular do Pagador não informado");
                _oCorr_Cobranca.Add("92", "Pagador optante por Boleto de Pagamento Eletrônico - e-mail não enviado");
                _oCorr_Cobranca.Add("93", "Código para emissão de Boleto de Pagamento não permite envio de e-mail");
                _oCorr_Cobranca.Add("94", "Código da Carteira inválido para envio e-mail.");
                _oCorr_Cobranca.Add("95", "Contrato não permite o envio de e-mail");
            }
            return _oCorr_Cobranca;
        }
        #endregion

        /// <summary>
        /// Finds a credit date by rereading the stream from the start. For 240 columns it starts
        /// with the header date at 143, then takes the first U segment with occurrence 06 and uses
        /// its credit date, or its due date when the credit date is blank or zero. For 400 columns
        /// it takes the first 05, 06 or 15 line's date at 175 with century 20, else falls back to
        /// Data_Arquivo. Other lengths return null.
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            string linhaHeaderLote;
            string Tipo_registro;
            DateTime? Dt_credito = null;
            oArquivo.Position = 0;
            StreamReader SR = new StreamReader(oArquivo);
            if (_Tamanho_Linha == 240)
            {
                linhaHeaderLote = SR.ReadLine();
                if (linhaHeaderLote != null)
                {
                    // An empty stream leaves null, and the loop below finds no lines.
                    Dt_credito = Convert.ToDateTime(linhaHeaderLote.Substring(143, 2) + "/" + linhaHeaderLote.Substring(145, 2) + "/" + linhaHeaderLote.Substring(147, 4));
                }
                while ((linhaHeaderLote = SR.ReadLine()) != null)
                {
                    if (linhaHeaderLote.Substring(7, 1) == "3" && linhaHeaderLote.Substring(13, 1) == "U" && linhaHeaderLote.Substring(15, 2) == "06")
                    {
                        if ((linhaHeaderLote.Substring(145, 8).Trim() == "") || (linhaHeaderLote.Substring(145, 8) == "00000000"))
                        {
                            Dt_credito = Convert.ToDateTime(linhaHeaderLote.Substring(137, 2) + "/" + linhaHeaderLote.Substring(139, 2) + "/" + linhaHeaderLote.Substring(141, 4));
                        }
                        else
                        {
                            Dt_credito = Convert.ToDateTime(linhaHeaderLote.Substring(145, 2) + "/" + linhaHeaderLote.Substring(147, 2) + "/" + linhaHeaderLote.Substring(149, 4));
                        }
                        return Dt_credito;
                    }
                }
                return Dt_credito;
            }
            else if (_Tamanho_Linha == 400)
            {
                while ((linhaHeaderLote = SR.ReadLine()) != null)
                {
                    // Every line, including the header, must be at least 110 characters or
                    // Substring throws.
                    Tipo_registro = linhaHeaderLote.Substring(108, 2);
                    if (Tipo_registro == "05" || Tipo_registro == "06" || Tipo_registro == "15")
                    {
                        Dt_credito = Convert.ToDateTime(linhaHeaderLote.Substring(175, 2) + "/" + linhaHeaderLote.Substring(177, 2) + "/20" + linhaHeaderLote.Substring(179, 2));
                        return Dt_credito;
                    }
                }
                if (!(Dt_credito.HasValue))
                {
                    // With no liquidation line, Data_Arquivo is used; if it was never set, that is
                    // the default DateTime.
                    Dt_credito = _Data_Arquivo;
                }
                return Dt_credito;
            }
            return Dt_credito;

        }

        /// <summary>
        /// Reads the file date from a header line given by the caller. In 400 columns it is ddMMyy
        /// at 94, with century 20; in 240 columns it is ddMMyyyy at 143. Any other line length
        /// gives null.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? dt_arquivo = null;
            if (_Tamanho_Linha == 400)
            {
                dt_arquivo = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));

            }
            else if (_Tamanho_Linha == 240)
            {
                dt_arquivo = Convert.ToDateTime(linha.Substring(143, 2) + "/" + linha.Substring(145, 2) + "/" + linha.Substring(147, 4));
            }
            return dt_arquivo;
        }

        /// <summary>
        /// Validates the start of a billing return for the configured layout. 400 columns need
        /// RETORNO at index 2 of the first line. 240 columns need the second line to be a lot
        /// header with service 01 and operation T. Any other layout passes. A stream ending before
        /// the line read makes Substring throw on null, which surfaces as a plain Exception.
        /// </summary>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            try
            {
                oArquivo.Position = 0;
                StreamReader sr = new StreamReader(oArquivo);
                string s;
                if (this._Tamanho_Linha == 400)
                {
                    s = sr.ReadLine();
                    if ((s.Substring(2, 7) != "RETORNO"))
                    {
                        this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }
                else if (this._Tamanho_Linha == 240)
                {
                    s = sr.ReadLine();
                    s = sr.ReadLine();
                    if (s.Substring(9, 2) != "01")
                    {
                        this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                    else if (s.Substring(8, 1) != "T")
                    {
                        this._ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }
                return true; 
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Adds one occurrence to the running tally. A code seen for the first time gets an entry
        /// with count 1 and the given value; later ones add 1 to Qtde and vr to Valor on the entry
        /// fetched for that code.
        /// </summary>
        private void Totaliza_Transacoes(string Ocorrencia , decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca tr = _ResProc[Ocorrencia];
                tr.Qtde += 1;
                tr.Valor += vr;

            }
            else
            {
                _ResProc.Add(Ocorrencia , new TransacoesRetornoCobranca(1 , vr));
            }
        }

        /// <summary>
        /// Writes one Ocorrencias row per tallied code, in the sorted key order of _ResProc. Each
        /// row holds the code, its description for the current layout (empty when the layout table
        /// lacks it), the count and the value total.
        /// </summary>
        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {
            Dictionary<string, string> oOcorrencias = this.OcorrenciasProcessamento();
            string lkey = string.Empty;
            string descri = string.Empty;
            int k = 0;
            decimal v = 0;
            foreach (KeyValuePair<string, TransacoesRetornoCobranca> item in _ResProc)
            {
                lkey = item.Key;
                if (oOcorrencias.ContainsKey(lkey))
                {
                    descri = oOcorrencias[lkey];
                }
                else
                {
                    descri = string.Empty;
                }
                k = item.Value.Qtde;
                v = item.Value.Valor;
                oDs.Tables["Ocorrencias"].Rows.Add(new object[] { lkey, descri, k, v });
            }
        }

        /// <summary>
        /// Returns a new code-to-description map for the configured line length on every call; any
        /// other length gives an empty map. Gravar_Totais_Transacao uses it to label the
        /// per-occurrence totals, so the 400 and 240 readers get different texts for the same code.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento()
        {
            Dictionary<string, string> oOcorrencias = new Dictionary<string, string>();
            if (this._Tamanho_Linha == 400)
            {
                oOcorrencias["02"] = "Confirmação Entrada Título";
                oOcorrencias["05"] = "Liquidação Sem Registro";
                oOcorrencias["06"] = "Liquidação Normal";
                oOcorrencias["09"] = "Baixa de Titulo";
                oOcorrencias["10"] = "Baixa Solicitada";
                oOcorrencias["11"] = "Títulos em Ser";
                oOcorrencias["14"] = "Alteração de Vencimento";
                oOcorrencias["15"] = "Liquidação em Cartório";
                oOcorrencias["23"] = "Encaminhado a Protesto";
                oOcorrencias["27"] = "Confirmação Alteração Dados";
                oOcorrencias["48"] = "Confirmação transferência de carteira";
            }
            else if (this._Tamanho_Linha == 240)
            {
                oOcorrencias["02"] = "Entrada Confirmada";
                oOcorrencias["04"] = "Transferência de Carteira/Entrada";
                oOcorrencias["05"] = "Transferência de Carteira/Baixa";
                oOcorrencias["06"] = "Liquidação";
                oOcorrencias["07"] = "Confirmação da Instrução de Desconto";
                oOcorrencias["08"] = "Confirmação do Cancelamento do Desconto";
                oOcorrencias["09"] = "Baixa";
                oOcorrencias["11"] = "Títulos em Carteira (Em Ser)";
                oOcorrencias["12"] = "Confirmação Instrução de Abatimento";
                oOcorrencias["13"] = "Confirmação Instrução de Cancelamento Abatimento";
                oOcorrencias["14"] = "Confirmação Instrução Alteração de Vencimento";
                oOcorrencias["15"] = "Franco de Pagamento";
                oOcorrencias["17"] = "Liquidação Após Baixa/Título Não Registrado";
                oOcorrencias["19"] = "Confirmação Instrução de Protesto";
                oOcorrencias["20"] = "Confirmação Instrução de Sustação/Cancelamento de Protesto";
                oOcorrencias["23"] = "Remessa a Cartório";
                oOcorrencias["24"] = "Retirada de Cartório e Manutenção em Carteira";
                oOcorrencias["25"] = "Protestado e Baixado";
                oOcorrencias["26"] = "Instrução Rejeitada";
                oOcorrencias["27"] = "Confirmação de Alteração de Outros Dados";
                oOcorrencias["28"] = "Débito de Tarifas/Custas";
                oOcorrencias["29"] = "Ocorrências do Pagador";
                oOcorrencias["30"] = "Alteração de Dados Rejeitada";
                oOcorrencias["33"] = "Confirmação da Alteração dos Dados do Rateio de Crédito";
                oOcorrencias["34"] = "Confirmação do Cancelamento dos Dados do Rateio de Crédito";
                oOcorrencias["35"] = "Confirmação do Desagendamento do Débito Automático";
                oOcorrencias["36"] = "Confirmação de envio de e-mail/SMS";
                oOcorrencias["37"] = "Envio de e-mail/SMS rejeitado";
                oOcorrencias["38"] = "Confirmação de alteração do Prazo Limite de Recebimento";
                oOcorrencias["39"] = "Confirmação de Dispensa de Prazo Limite de Recebimento";
                oOcorrencias["40"] = "Confirmação da alteração do número do título dado pelo Beneficiário";
                oOcorrencias["41"] = "Confirmação da alteração do número controle do Participante";
                oOcorrencias["42"] = "Confirmação da alteração dos dados do Pagador";
                oOcorrencias["43"] = "Confirmação da alteração dos dados do Pagadorr/Avalista";
                oOcorrencias["44"] = "Título pago com cheque devolvido";
                oOcorrencias["45"] = "Título pago com cheque compensado";
                oOcorrencias["46"] = "Instrução para cancelar protesto confirmada";
                oOcorrencias["47"] = "Instrução para protesto para fins falimentares confirmada";
                oOcorrencias["48"] = "Confirmação de instrução de transferência de carteira";
                oOcorrencias["49"] = "Alteração de contrato de cobrança";
                oOcorrencias["50"] = "Título pago com cheque pendente de liquidação";
                oOcorrencias["51"] = "Título DDA reconhecido pelo Pagador";
                oOcorrencias["52"] = "Título DDA não reconhecido pelo Pagador";
                oOcorrencias["53"] = "Título DDA recusado pela CIP";
                oOcorrencias["54"] = "Confirmação da Instrução de Baixa de Título Negativado sem Protesto";
                oOcorrencias["55"] = "Confirmação de Pedido de Dispensa de Multa";
                oOcorrencias["56"] = "Confirmação do Pedido de Cobrança de Multa";
                oOcorrencias["57"] = "Confirmação do Pedido de Alteração de Cobrança de Juros";
                oOcorrencias["58"] = "Confirmação do Pedido de Alteração do Valor/Data de Desconto";
                oOcorrencias["59"] = "Confirmação do Pedido de Alteração do Beneficiário do Título";
                oOcorrencias["60"] = "Confirmação do Pedido de Dispensa de Juros de Mora";
            }
            return oOcorrencias;
        }

        /// <summary>
        /// Throws for every input, with a message saying the return is not implemented.
        /// </summary>
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        #region Cobrança via PIX
        /// <summary>
        /// The three PIX members throw NotSupportedException for any input.
        /// </summary>
        public bool Valida_Arq_Retorno_PIX(Stream oArquivo)
        {
            throw new NotSupportedException();
        }
        public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
        {
            throw new NotSupportedException();
        }

        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo)
        {
            throw new NotSupportedException();
        }
        #endregion 
        #endregion
    }
}
