/*
 * Reads and writes fixed-width bank files for bank code 748. It parses 240-character statement
 * files into a header table and a transaction table for reconciliation. It parses 400-character
 * collection return files into tables of a DataSet the caller supplies, and it reads electronic
 * payment return files into lists of authentication codes or into a detail table. On the writing
 * side it builds 240-character electronic payment files from five tables of headers, details and
 * trailers, and 400-character collection remittances from header, receipt and message tables.
 * Writers append to instance StringBuilders and share a running sequence counter, so calls that
 * build different files on one instance must not interleave.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace BancosTelmerix
{
    public class Sicredi : IBancos, IRemessaCobranca
    {
        /// <summary>
        /// Bank code, set to 748 by the constructor. LeituraRetornoCobranca400 joins it with
        /// Nome_Banco as "748 - " plus the name in the summary row. The payment and collection
        /// writers write the literal 748 instead of reading this field.
        /// </summary>
        private int _Codigo_Banco;
        private string _Nome_Banco = string.Empty;
        /// <summary>
        /// Date of the file being read. Valida_Ret_Pagto_Eletronico sets it from the payment return
        /// header. Pega_Data_Credito fills it from the collection header only while it still holds
        /// the default DateTime, and LeituraRetornoCobranca400 copies it into the summary row.
        /// </summary>
        private DateTime _Data_Arquivo;
        /// <summary>
        /// Credit date supplied by the caller. LeituraRetornoCobranca400 uses it for a settlement
        /// line whose own credit-date field is blank or 0000, and copies it into the summary row.
        /// </summary>
        private DateTime _Data_Credito;
        /// <summary>
        /// Record length chosen by the caller, and only the value 400 is acted on. For any other
        /// value LerRetornoCobranca returns the DataSet untouched, Pega_Data_Arquivo returns null
        /// and Valida_Arq_Retorno fails with the layout message.
        /// </summary>
        private int _Tamanho_Linha;
        /// <summary>
        /// Set just before a validation method returns false. A later successful validation leaves
        /// the old text in place, so the text only has meaning right after a false result.
        /// </summary>
        private string _ErroValidacaoRetorno = string.Empty;
        private int _Tipo_Arquivo_Retorno;
        /// <summary>
        /// DataSet handed in through odsBaixa. The collection return reader only adds rows and
        /// never creates tables. It therefore needs tables named transacao, Resumo, Titulos,
        /// Registros_Rejeitados and Ocorrencias, with columns in the order the row arrays below
        /// use.
        /// </summary>
        private DataSet _odsBaixa; //Dataset que retorna do arquivo de retorno
        /// <summary>
        /// Output of the electronic payment writer. Montar_Arquivo_Pagto_Eletronico replaces it on
        /// each call, and every record writer and both Append helpers append to it. Those writers
        /// therefore need that method to have created it first.
        /// </summary>
        private StringBuilder _Arquivo;

        //Dados para Remessa de Cobrança
        //Para controle do trailler das linhas do arquivo
        private int _SequencialCobranca;
        /// <summary>
        /// Id of the collection header being written. It selects the Headers row and filters the
        /// Recibos rows by id_Header.
        /// </summary>
        private int _idRemessa; 
        /// <summary>
        /// data_gravacao of the selected header. The file header writes it as yyyyMMdd, and each
        /// detail record writes it both as yyyyMMdd and as ddMMyy.
        /// </summary>
        private DateTime _data_gravacao;
        /// <summary>
        /// Header date read from a collection return by Pega_Data_Credito. It is kept apart from
        /// _Data_Arquivo so that it replaces that value only when the caller left it unset.
        /// </summary>
        private DateTime _dataArquivo;
        /// <summary>
        /// DataSet passed to Gerar_Remessa_Cobranca. The record writers read its Headers, Recibos
        /// and Mensagens tables.
        /// </summary>
        private DataSet _odsRemessaCobranca;
        /// <summary>
        /// Collection remittance text. Every record writer appends one line that ends with the
        /// six-digit value of _SequencialCobranca.
        /// </summary>
        private StringBuilder _oRemessaCobranca;
        /// <summary>
        /// Rejection-code descriptions. oCorrencias_Cobranca builds this on first use and then
        /// reuses it for the life of the instance.
        /// </summary>
        private Dictionary<string, string> _oCorr_Cobranca;
        /// <summary>
        /// Header row selected by Gerar_Remessa_Cobranca. Header, trailer and type 5 records read
        /// agencia_cedente from it, and detail records read Ocorrencia_Remessa.
        /// </summary>
        private DataRow _drCobranca;
        /// <summary>
        /// Running message-line number inside type 5 records. ReciboSacadoCobranca resets it to 0
        /// for each receipt, and RegistroInformativoCobranca adds one per line it writes. A
        /// receipt's lines therefore run 01, 02, 03 and so on across all its type 5 records.
        /// </summary>
        private int _linhaMsg;
        
        //Variável para totalizar os tipos de transação no arquivo retorno cobrança
        private SortedList<string, TransacoesRetornoCobranca> _ResProc;


        /// <summary>
        /// Sets the fixed bank code and name. The other fields keep their declared or default
        /// values until the caller or a reading method fills them.
        /// </summary>
        public Sicredi()
        {
            _Codigo_Banco = 748;
            _Nome_Banco = "SICREDI";
        }

        public int Codigo_Banco
        {
            get { return _Codigo_Banco; }
            set { _Codigo_Banco = value; }
        }

        public DateTime Data_Arquivo
        {
            get { return _Data_Arquivo; }
            set { _Data_Arquivo = value; }
        }

        public DateTime Data_Credito
        {
            get { return _Data_Credito; }
            set { _Data_Credito = value; }
        }

        public int Tamanho_Linha
        {
            get { return _Tamanho_Linha; }
            set { _Tamanho_Linha = value; }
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
        /// Write-only. The caller must hand over the DataSet with the target tables before calling
        /// LerRetornoCobranca, which fills it and returns it.
        /// </summary>
        public DataSet odsBaixa
        {
            set { _odsBaixa = value; }
        }

        public int Tipo_Arquivo_Retorno
        {
            get { return _Tipo_Arquivo_Retorno; }
            set { _Tipo_Arquivo_Retorno = value; }
        }

        /// <summary>
        /// Checks the first two lines of a statement file after rewinding the stream. The first
        /// line must be exactly 240 characters with record type '0' at offset 7, and the second
        /// line must have 'E' at offset 8. An empty stream, or a missing or too short second line,
        /// raises an exception that is rethrown as a plain Exception carrying only its message.
        /// </summary>
        public bool ValidaArquivo_Conciliacao(System.IO.Stream oArquivo)
        {
            try
            {
                oArquivo.Position = 0;
                StreamReader srd = new StreamReader(oArquivo);
                string linha = srd.ReadLine();

                if(linha.Length == 240)
                {
                    if (linha.Substring(7, 1).Trim() != "0")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                    linha = srd.ReadLine();
                    if (linha.Substring(8, 1).Trim() != "E")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                }
                else
                {
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Dispatches on the record length, and only 240 has a reader. Any other value ends in the
        /// "Layout não configurado" exception, rethrown with its message only.
        /// </summary>
        public System.Data.DataSet LerArquivo_Conciliacao(System.IO.Stream Arquivo, int Tam_Reg)
        {
            try
            {
                if (Tam_Reg == 240)
                    return LerArquivo_Conciliacao_240(Arquivo);

                throw new Exception("Layout não configurado");
            }
            catch(Exception f)
            {
                throw new Exception(f.Message);
            }
        }

        /// <summary>
        /// Parses a 240-character statement. The first line supplies the header row (bank code and
        /// file date). After that, each lot header (type 1), detail (type 3) and lot trailer (type
        /// 5) becomes one transacao row with TIPO_REGISTRO 0, 1 and 2, and a trailer can add up to
        /// three more rows. Account fields read from a lot header stay in the local variables and
        /// are copied into each following row until the next lot header. Other record types are
        /// skipped.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_240(System.IO.Stream Arquivo)
        {
            StreamReader srd = null ;
            DataSet odsRetorno = null;
            try
            {
                string linha = string.Empty;
                string banco = string.Empty;
                string DataArquivo = string.Empty;
                string banco_Cof = string.Empty;
                string Agencia_Cof =  string.Empty;
                string DacAgencia_Cof = string.Empty;
                string ContaCorrente_Cof = string.Empty;
                string DacCorrente_Cof = string.Empty;
                string NumeroArquivo_Cof = string.Empty;
                string TipoRegistro_Cof = string.Empty;
                string Data_Cof = string.Empty;
                string ValorTransacao_Cof = string.Empty;
                string Sinal_Cof = string.Empty;
                string Categoria_Cof = string.Empty;
                string Codigo_Cof = string.Empty;
                string Historico_Cof = string.Empty;
                string Docto_Cof = string.Empty;
                string NumeroRegistro_Cof = string.Empty;
                int Tam_Reg = 0;
                int Cont_Seq_Reg = 0;

                odsRetorno = new DataSet();
                DataTable odtHeader = new DataTable();
                odtHeader.TableName = "header";
                odtHeader.Columns.Add("BANCO");
		        odtHeader.Columns.Add("DATA_ARQUIVO",System.Type.GetType("System.DateTime"));
		        odtHeader.Columns.Add("TAMANHO");

                DataTable odtConciliacao = new DataTable();
                odtConciliacao.TableName = "transacao";
		        odtConciliacao.Columns.Add("ID",System.Type.GetType("System.Int32"));
		        odtConciliacao.Columns["ID"].AutoIncrement = true;
		        odtConciliacao.Columns["ID"].AutoIncrementStep = 1;
		        odtConciliacao.Columns["ID"].AutoIncrementSeed = 1;
		        odtConciliacao.Columns.Add("BANCO");
                odtConciliacao.Columns.Add("AGENCIA");
		        odtConciliacao.Columns.Add("DAC_AGENCIA");
                odtConciliacao.Columns.Add("CONTA_CORRENTE");
		        odtConciliacao.Columns.Add("DAC_CONTA_CORRENTE");
                odtConciliacao.Columns.Add("NUMERO_ARQUIVO");
		        odtConciliacao.Columns.Add("TIPO_REGISTRO");
		        odtConciliacao.Columns.Add("DATA",System.Type.GetType("System.DateTime"));
		        odtConciliacao.Columns.Add("VALOR",System.Type.GetType("System.Decimal"));
		        odtConciliacao.Columns.Add("SINAL");
                odtConciliacao.Columns.Add("CATEGORIA");
		        odtConciliacao.Columns.Add("CODIGO");
		        odtConciliacao.Columns.Add("HISTORICO");
                odtConciliacao.Columns.Add("DOCTO");
                odtConciliacao.Columns.Add("SEQ_REGISTRO");
                              
                // Reading starts at the stream's current position, because this method does not
                // rewind the stream the way ValidaArquivo_Conciliacao does.
                srd = new StreamReader(Arquivo);

                //SEGMENTO DETALHE
                //Ler linha por linha
                linha = srd.ReadLine();
                // Only the first line is length-checked against 240. A later line too short for an
                // offset fails inside Substring, and the read stops with that exception.
                Tam_Reg = linha.Length;
                if(Tam_Reg != 240)
                    throw new Exception("Tamanho do registro inválido (" + linha.Length + ")");
                // A header row is added only when the first line has record type '0'. Otherwise
                // the header table stays empty and banco stays blank in every transacao row.
                if(linha.Substring(7,1).Trim() == "0")
                {
                    banco = linha.Substring(0, 3).Trim();
                    DataArquivo = linha.Substring(143, 8).Trim();
                    Tam_Reg = linha.Length;
                    // The ddMMyyyy field at offset 143 is rebuilt as dd/MM/yyyy for
                    // Convert.ToDateTime. It is therefore parsed with the current culture, which
                    // has to read the day first.
                    DateTime oDtArq = Convert.ToDateTime(DataArquivo.Substring(0, 2) + "/" + DataArquivo.Substring(2, 2) + "/" + DataArquivo.Substring(4, 4));
                    odtHeader.Rows.Add(new object[] { banco, oDtArq, Tam_Reg });
                    
                }
                while (!srd.EndOfStream)
                {
                    linha = srd.ReadLine();
                    // Offset 7 holds the record type. A lot header must also carry 'E' at offset
                    // 8, the same test ValidaArquivo_Conciliacao applies to the second line, and
                    // any other lot header stops the read with an exception.
                    string Seg = linha.Substring(7, 1).Trim();
                    if (Seg == "1")
                    {
                        if(linha.Substring(8, 1).Trim() != "E")
                        {
                            throw new Exception("O arquivo informado não é válido para conciliação bancária");
                        }
                    }

                    if (Seg == "1" || Seg == "3" || Seg == "5")
                    {
                        if (Seg == "1")
                        {
                            // Lot header: code, history and document are cleared so the
                            // opening-balance row does not inherit them from the previous lot's
                            // details.
                            Codigo_Cof = "";
                            Historico_Cof = "";
                            Docto_Cof = "";
                            Data_Cof = "";
                            Categoria_Cof = "SALDO INICIAL";
                            // Agency, account, their check digits and the file number come only
                            // from the lot header. They are kept for the detail and trailer rows
                            // of the same lot.
                            Agencia_Cof = linha.Substring(52, 5).Trim();
                            DacAgencia_Cof = linha.Substring(57, 1).Trim();
                            ContaCorrente_Cof = linha.Substring(58, 12).Trim();
                            DacCorrente_Cof = linha.Substring(70, 1).Trim();
                            NumeroArquivo_Cof = linha.Substring(173, 5).Trim();
                        }
                        else if (Seg == "3")
                        {
                            // Detail line: code, history and document come from offsets 169, 172
                            // and 201. The 25-character description at 176 has each apostrophe
                            // replaced by a blank.
                            Codigo_Cof = linha.Substring(169, 3).Trim();
                            Historico_Cof = linha.Substring(172, 4).Trim();
                            Categoria_Cof = linha.Substring(176, 25).Replace("'", " ").Trim();
                            Docto_Cof = linha.Substring(201, 39).Trim();
                        }
                        else if (Seg == "5")
                        {
                            // The lot trailer gives the closing balance. Code, history and
                            // document are cleared so the last detail line's values are not
                            // carried into this row.
                            Codigo_Cof = "";
                            Historico_Cof = "";
                            Docto_Cof = "";
                            Categoria_Cof = "SALDO FINAL";
                        }

                        // All three record kinds share the date at offset 142 (ddMMyyyy), the
                        // 18-digit amount at 150 and the debit/credit sign at 168.
                        Data_Cof = linha.Substring(142, 8).Trim();
                        ValorTransacao_Cof = linha.Substring(150, 18).Trim();
                        Sinal_Cof = linha.Substring(168, 1).Trim();
                        Cont_Seq_Reg++;

                        DateTime dt_transacao = Convert.ToDateTime(Data_Cof.Substring(0, 2) + "/" + Data_Cof.Substring(2, 2) + "/" + Data_Cof.Substring(4, 4));
                        // The amount is stored in cents without a sign, and the sign is kept apart
                        // in SINAL. For example, "000000000000012345" converts to 12345 and
                        // divides to 123.45.
                        decimal Valor = Convert.ToDecimal(ValorTransacao_Cof) / 100;
                        // Record types are renumbered for the table: lot header 1 becomes 0
                        // (opening balance), detail 3 becomes 1, and trailer 5 becomes 2 (closing
                        // balance).
                        if (Seg == "1")
                        {
                            Seg = "0";
                        }
                        else if (Seg == "3")
                        {
                            Seg = "1";
                        }
                        else
                        {
                            Seg = "2";
                        }
                        if (Seg == "0" || Seg =="1" || Seg =="2")
                        {
                            // The null in the first slot leaves ID to its auto-increment, so rows
                            // are numbered 1, 2, 3 in the order they are added.
                            odtConciliacao.Rows.Add(new object[] { null, banco, Agencia_Cof, DacAgencia_Cof, ContaCorrente_Cof, DacCorrente_Cof, NumeroArquivo_Cof, Seg, dt_transacao, Valor, Sinal_Cof, Codigo_Cof, Historico_Cof, Categoria_Cof, Docto_Cof, NumeroRegistro_Cof });
                            //Limite da conta não leva em conta no calculo do saldo, deve ser utilizado apenas para controle
                            //no caso do Sicredi e Banco do Brasil as informações de valores a  disposição/limite está no segmento E

                        }
                        // A trailer also carries three more 18-digit amounts in cents, at offsets
                        // 88, 106 and 124. Each nonzero amount adds its own row of type 5, 6 or 7
                        // with no date and sign "C", and a zero amount adds nothing. A trailer
                        // therefore yields between one and four rows.
                        if (Seg == "2")
                        {
                            decimal Valor_Forec = Convert.ToDecimal(linha.Substring(88, 18).Trim()) / 100;
                            if (Valor_Forec != 0)
                            {
                                Categoria_Cof = "SALDO BLOQUEADO ACIMA 24 HORAS";
                                odtConciliacao.Rows.Add(new object[] { null, banco, Agencia_Cof, DacAgencia_Cof, ContaCorrente_Cof, DacCorrente_Cof, NumeroArquivo_Cof, "5", null, Valor_Forec, "C", "", "", Categoria_Cof, "", NumeroRegistro_Cof });
                            }

                            decimal Valor_Limite = Convert.ToDecimal(linha.Substring(106, 18).Trim()) / 100;
                            if (Valor_Limite != 0)
                            {
                                Categoria_Cof = "LIMITE DA CONTA";
                                odtConciliacao.Rows.Add(new object[] { null, banco, Agencia_Cof, DacAgencia_Cof, ContaCorrente_Cof, DacCorrente_Cof, NumeroArquivo_Cof, "6", null, Valor_Limite, "C", "", "", Categoria_Cof, "", NumeroRegistro_Cof });
                            }

                            decimal Valor_Bloq = Convert.ToDecimal(linha.Substring(124, 18).Trim()) / 100;
                            if (Valor_Bloq != 0)
                            {
                                Categoria_Cof = "SALDO BLOQUEADO ATÉ 24 HORAS";
                                odtConciliacao.Rows.Add(new object[] { null, banco, Agencia_Cof, DacAgencia_Cof, ContaCorrente_Cof, DacCorrente_Cof, NumeroArquivo_Cof, "7", null, Valor_Bloq, "C", "", "", Categoria_Cof, "", NumeroRegistro_Cof });
                            }
                        }                        
                    }
                }
                // The tables are attached only after the whole file has been read. An exception on
                // any line therefore returns no partial DataSet.
                odsRetorno.Tables.Add(odtHeader);
                odsRetorno.Tables.Add(odtConciliacao);
            return odsRetorno;
            
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if(srd != null)
                {
                    srd.Close();
                    srd.Dispose();
                }
                if(odsRetorno != null){odsRetorno.Dispose();}
            }
        }

        /// <summary>
        /// Reads a collection return held in memory into the DataSet given through odsBaixa, and
        /// only when Tamanho_Linha is 400; otherwise the DataSet comes back as it was handed in.
        /// The two Go exception types and any other exception are rethrown as new exceptions of the
        /// same kind holding only the message, so the inner exception and stack trace are not
        /// carried along.
        /// </summary>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try 
            {
                if(_Tamanho_Linha == 400)
                    LeituraRetornoCobranca400(oArquivo, ref _odsBaixa);
                    
                return _odsBaixa;
            }
            catch (GoException oEx)
            {
                throw new GoException(oEx.Message);
            }
            catch (GoExceptionOperacional oEx)
            {
                throw new GoExceptionOperacional(oEx.Message);
            }
            catch (Exception oEx)
            {
                throw new Exception(oEx.Message);
            }
            finally
            {
                if (_odsBaixa != null) { _odsBaixa.Dispose(); }
            }
        }

        /// <summary>
        /// Ignores the rows passed in and returns the DataSet set through odsBaixa, unchanged.
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            return _odsBaixa;
         
        }

        /// <summary>
        /// Leitura de arquivo retorno de cobrança 400 posições
        /// </summary>
        private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {                
            // Walks the 400-character lines in order. The header (type 0) supplies the beneficiary
            // code. Each detail (type 1) is classified by the two-character occurrence code at
            // offset 108: 02 adds a Titulos row, 03 writes rejection rows, 06 adds a transacao row
            // and 28 adds to the tariff total. Counts and sums feed one Resumo row, and the
            // per-code totals kept in _ResProc become Ocorrencias rows. Reading stops at the first
            // line shorter than 400 characters, including an empty trailing line.
            string Linha = string.Empty, Nosso_Numero = string.Empty, 
                    Codigo_Ocorrencia = string.Empty, Cod_Rejeicao = string.Empty, Cod_Rejeicao_Cont = string.Empty, 
                    Cod_Beneficiario = string.Empty;
            decimal vr_Pago = default(decimal), vr_Tarifa = default(decimal), vr_Liquido = default(decimal);
            DateTime DtLiquidacao, DtCredito;
            // Linha_Processada stays 62 for the whole read and is copied into each Titulos and
            // transacao row. Qtd_Registros counts detail lines and is decreased again for each
            // tariff line, so in the end it counts non-tariff details.
            int Linha_Processada = 62, Linhas = 0, Qtd_Registros = 0, Qtd_Liquidados = 0, Qtd_Baixados = 0, 
                Qtd_Rejeitados = 0;
            decimal vr_TotLiquidado = default(decimal), vr_TotBaixados = default(decimal), vr_TotTarifas = default(decimal), Vr_Pag = default(decimal);
            // In the call from LerRetornoCobranca, oDs is _odsBaixa passed by ref. The Titulos
            // table read from the field and the tables read from oDs therefore belong to the same
            // DataSet.
            DataTable dt_Transacao = oDs.Tables["transacao"];
            DataTable dt_Resumo = oDs.Tables["Resumo"];
            DataTable dt_Titulo = _odsBaixa.Tables["Titulos"];
            // Per-code totals start empty on every read, so totals from a file read earlier on the
            // same instance are not carried over.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>(); //Variável para totalizar os tipos de transação no arquivo retorno
            try
            {
                StringReader srd = new StringReader(oArquivo.ToString());

                while ((Linha = srd.ReadLine()) != null)
                {
                    Linhas++;
                    if (Linha.Length < 400)
                        break;

                    if (Linha.Substring(0, 1) == "1")
                    {
                        Qtd_Registros++;
                        vr_Pago = default(decimal);
                        Codigo_Ocorrencia = Linha.Substring(108, 2);

                        // Amount paid: 13 digits in cents at offset 152. A field that does not
                        // parse leaves 0. The nosso número is the nine characters at offset 47.
                        decimal.TryParse(Linha.Substring(152, 13), out vr_Pago);
                        Nosso_Numero = Linha.Substring(47, 9);

                        // Baixados
                        if (Codigo_Ocorrencia == "02")
                        {
                            // Code 02 counts as written off. The paid amount is added in currency
                            // units (cents divided by 100), and a Titulos row stores the nosso
                            // número with the constant line number.
                            Qtd_Baixados++; vr_TotBaixados += vr_Pago / 100;
                            dt_Titulo.Rows.Add(new object[] { null, 0, Nosso_Numero, Linha_Processada });
                        }
                        if (Codigo_Ocorrencia == "03")
                        {
                            Qtd_Rejeitados++;
                            // Code 03: the 10-character field at offset 318 holds two-character
                            // rejection codes. The loop hands the pairs at 0, 2, 4 and 6 to
                            // Grava_Rejeicao, which skips blank and "00" pairs. The nosso número
                            // must be numeric here, because Convert.ToInt32 turns it into the
                            // receipt number.
                            Cod_Rejeicao_Cont = Linha.Substring(318, 10);
                            for (int i = 0; i < 8; i += 2)
                            {
                                Cod_Rejeicao = Cod_Rejeicao_Cont.Substring(i, 2);
                                Grava_Rejeicao(Convert.ToInt32(Nosso_Numero), Cod_Rejeicao);
                            }
                        }

                        // Liquidados
                        if (Codigo_Ocorrencia == "06")
                        {
                            // Code 06 is a settlement. Its row and totals use the net amount at
                            // offset 253, not the paid amount at 152.
                            vr_Liquido = default(decimal);
                            decimal.TryParse(Linha.Substring(253, 13), out vr_Liquido);
                            // The settlement date at offset 110 is ddMMyy. "20" is put in front of
                            // the two-digit year, so yy is read as 20yy.
                            DtLiquidacao = Convert.ToDateTime(Linha.Substring(110, 2)
                                                                       + "/" + Linha.Substring(112, 2)
                                                                       + "/20" + Linha.Substring(114, 2));
                            
                            //Data do Crédito
                            if (Linha.Substring(328, 4).Trim() != "" && Linha.Substring(328, 4) != "0000")
                            { 
                                // The credit date is stored as yyyyMMdd at offset 328 and
                                // reordered to dd/MM/yyyy. A blank or 0000 year falls back to the
                                // Data_Credito property.
                                DtCredito = Convert.ToDateTime(Linha.Substring(334, 2) + "/" + Linha.Substring(332, 2) + "/" + Linha.Substring(328, 4)); 
                            }
                            else
                            {
                                DtCredito = Data_Credito;
                            }
                        
                            // vr_Tarifa is assigned only in the code 28 branch. It therefore holds
                            // the amount of the most recent tariff line read before this
                            // settlement, or 0 if none has been read yet.
                            dt_Transacao.Rows.Add(new object[] { null, null, Linha_Processada, Nosso_Numero, 0, vr_Liquido/100, 0, 0, 0, vr_Tarifa/100, DtLiquidacao, DtCredito, null, Cod_Beneficiario });
                            Qtd_Liquidados++; vr_TotLiquidado += vr_Liquido/100;
                        }

                        //Tarifas
                        if (Codigo_Ocorrencia == "28")
                        {
                            vr_Tarifa = default(decimal);
                            // Code 28 lines are tariffs. They do not count as records, and the
                            // 13-digit amount at offset 175 is added, in currency units, to the
                            // tariff total only.
                            Qtd_Registros--;
                            decimal.TryParse(Linha.Substring(175, 13), out vr_Tarifa);
                            vr_TotTarifas += vr_Tarifa / 100;
                        }
                    
                    }
                    else if (Linha.Substring(0, 1) == "0")
                    {
                        // Header line: the five-character beneficiary code at offset 26 is kept
                        // and written into the transacao rows of the settlements that follow.
                        Cod_Beneficiario = Linha.Substring(26, 5);
                    }

                    //Totalizar as transações dos arquivos
                    if (Linha.Substring(0, 1) != "0" && Linha.Substring(0, 1) != "9" && Codigo_Ocorrencia != "28")
                    {
                        // Each line that is neither the file header nor the trailer, and whose
                        // code is not 28, adds to the per-code totals. Settlements add the net
                        // amount and other codes add the paid amount. For example, two lines with
                        // code 02 and paid fields 1000 and 2500 leave the 02 entry with Qtde 2 and
                        // Valor 35.00.
                        if (Codigo_Ocorrencia == "06")
                        {
                            Vr_Pag = vr_Liquido/100;
                        }
                        else
                        {
                            Vr_Pag = vr_Pago/100;
                        }
                        Totaliza_Transacoes(Codigo_Ocorrencia, Vr_Pag);
                    }
                }

                // One summary row holds the file and credit dates, the counts and sums, and the
                // bank label "748 - " followed by Nome_Banco.
                dt_Resumo.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, Qtd_Registros, 
                    Qtd_Baixados, vr_TotBaixados, Qtd_Liquidados, vr_TotLiquidado, Qtd_Rejeitados, vr_TotTarifas, 
                    _Codigo_Banco.ToString()+" - "+Nome_Banco, null, null, null});

                // Per-code totals are added before AcceptChanges, so every row added by this read
                // ends in the Unchanged state.
                Gravar_Totais_Transacao(ref oDs);
                oDs.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Linhas already includes the line that was being processed, so the count in the
                // message identifies the line that failed.
                throw new Exception(ex.Message + " Linhas Processadas : " + Linhas.ToString());
            }
        }

        /// <summary>
        /// Returns the credit date of the first settlement line (code 06 at offset 108), built from
        /// yyyyMMdd at offset 328. If no settlement exists, the header date (yyyyMMdd at offset 94,
        /// kept in _dataArquivo) is copied into _Data_Arquivo while that field still holds the
        /// default DateTime, and _Data_Arquivo is returned. The stream is rewound first, and every
        /// line has to reach offset 110.
        /// </summary>
        public DateTime? Pega_Data_Credito(System.IO.Stream oArquivo)
        {
            string Linha, Cod_Rejeicao;
            string Cod_Banco = string.Empty;
            DateTime? Data_Credito = default(DateTime?);
            oArquivo.Position = 0;
            StreamReader srd = new StreamReader(oArquivo);
            while ((Linha = srd.ReadLine()) != null)
            {
                if (Linha.Substring(108, 2) == "06")
                {
                    Data_Credito = Convert.ToDateTime(Linha.Substring(334, 2) + "/" + Linha.Substring(332, 2) + "/" + Linha.Substring(328, 4));
                    return Data_Credito;
                }
                else if (Linha.Substring(0, 9) == "02RETORNO" && Linha.Substring(94, 8) != "")
                {
                    // Collection header: the date at offset 94 is yyyyMMdd and is reordered to
                    // dd/MM/yyyy before parsing.
                    _dataArquivo = Convert.ToDateTime(Linha.Substring(100, 2) + "/" + Linha.Substring(98, 2) + "/" + Linha.Substring(94, 4));
                }
            }
            if (Data_Credito == null)
            {
                DateTime? data = _dataArquivo;
                // This comparison detects the default DateTime value. A date already set by the
                // caller is kept in preference to the header date.
                if (_Data_Arquivo.ToString("dd/MM/yyyy") == "01/01/0001")
                {
                    _Data_Arquivo = _dataArquivo;
                }
            }
            //Caso não tenha a data de crédito nos registros de liquidação a data do crédito passa a ser a data do arquivo
            if (Data_Credito == null)
                Data_Credito = _Data_Arquivo;
            return Data_Credito;
        }

        /// <summary>
        /// Reads the header date of a 400-character collection return (yyyyMMdd at offset 94) and
        /// returns null for any other Tamanho_Linha. Unlike Pega_Data_Credito, it stores nothing.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? data = default(DateTime?);
            if(_Tamanho_Linha == 400)
            {
                data = Convert.ToDateTime(linha.Substring(100, 2) + "/" + linha.Substring(98, 2) + "/" + linha.Substring(94, 4));
            }
            return data;
        }

        /// <summary>
        /// Checks the first line of a collection return after rewinding the stream. With
        /// Tamanho_Linha 400 the line must read "RETORNO" at offsets 2 to 8. Any other length fails
        /// with the layout message without reading the content.
        /// </summary>
        public bool Valida_Arq_Retorno(System.IO.Stream oArquivo)
        {
            try
            {
                oArquivo.Position = 0;
                StreamReader srd = new StreamReader(oArquivo);
                string linha = srd.ReadLine();
                
                if(_Tamanho_Linha == 400)
                {
                    if (linha.Substring(2,7) != "RETORNO")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }
                else
                {
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 400 posições implementado";
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Função que cria e preenche variáveis de controle de ocorrências no arquivo SICREDI
        /// </summary>
        private Dictionary<string, string> oCorrencias_Cobranca()
        {
            // Built once and cached in _oCorr_Cobranca, so later calls return the same dictionary.
            // Keys are the two-character rejection codes that LeituraRetornoCobranca400 passes on
            // for occurrence 03.
            if (_oCorr_Cobranca == null)
            {
                _oCorr_Cobranca = new Dictionary<string, string>();
                _oCorr_Cobranca.Add("02", "Código do registro detalhe inválido");
                _oCorr_Cobranca.Add("03", "Código da ocorrência inválido");
                _oCorr_Cobranca.Add("04", "Código de ocorrência não permitida para a carteira");
                _oCorr_Cobranca.Add("05", "Código de ocorrência não numérico");
                _oCorr_Cobranca.Add("08", "Nosso número inválido");
                _oCorr_Cobranca.Add("09", "Nosso número duplicado");
                _oCorr_Cobranca.Add("10", "Carteira inválida");
                _oCorr_Cobranca.Add("16", "Data de vencimento inválida");
                _oCorr_Cobranca.Add("18", "Vencimento fora do prazo de operação");
                _oCorr_Cobranca.Add("20", "Valor do título inválido");
                _oCorr_Cobranca.Add("21", "Espécie do título inválida");
                _oCorr_Cobranca.Add("22", "Espécie não permitida para a carteira");
                _oCorr_Cobranca.Add("24", "Data de emissão inválida");
                _oCorr_Cobranca.Add("38", "Prazo para protesto inválido");
                _oCorr_Cobranca.Add("44", "Cooperativa de crédito/agência beneficiária não prevista");
                _oCorr_Cobranca.Add("45", "Nome do pagador inválido");
                _oCorr_Cobranca.Add("46", "Tipo/número de inscrição do pagador inválidos");
                _oCorr_Cobranca.Add("47", "Endereço do pagador não informado");
                _oCorr_Cobranca.Add("48", "CEP irregular");
                _oCorr_Cobranca.Add("49", "Número de Inscrição do pagador/avalista inválido");
                _oCorr_Cobranca.Add("50", "Pagador/avalista não informado");
                _oCorr_Cobranca.Add("63", "Entrada para título já cadastrado");
                _oCorr_Cobranca.Add("A1", "Praça do pagador não cadastrada.");
                _oCorr_Cobranca.Add("A2", "Tipo de cobrança do título divergente com a praça do pagador.");
                _oCorr_Cobranca.Add("A3", "Cooperativa/agência depositária divergente: atualiza o cadastro de praças da Coop./agência beneficiária");
                _oCorr_Cobranca.Add("B4", "Tipo de moeda inválido");
                _oCorr_Cobranca.Add("B5", "Tipo de desconto/juros inválido");
                _oCorr_Cobranca.Add("B6", "Mensagem padrão não cadastrada");
                _oCorr_Cobranca.Add("B7", "Seu número inválido");
                _oCorr_Cobranca.Add("B8", "Percentual de multa inválido");
                _oCorr_Cobranca.Add("B9", "Valor ou percentual de juros inválido");
                _oCorr_Cobranca.Add("C6", "Título já liquidado");
                _oCorr_Cobranca.Add("D5", "Quantidade inválida no pedido de bloquetos pré-impressos da cobrança sem registro");
                _oCorr_Cobranca.Add("D7", "Cidade ou Estado do pagador não informado");
                _oCorr_Cobranca.Add("H7", "Espécie de documento necessita beneficiário ou avalista PJ");
                _oCorr_Cobranca.Add("H9", "Dados do título não conferem com disquete");
                _oCorr_Cobranca.Add("I1", "Pagador e Sacador Avalista são a mesma pessoa");
                _oCorr_Cobranca.Add("I2", "Aguardar um dia útil após o vencimento para protestar");
                _oCorr_Cobranca.Add("I3", "Data do vencimento rasurada");
                _oCorr_Cobranca.Add("I4", "Vencimento – extenso não confere com número");
                _oCorr_Cobranca.Add("I5", "Falta data de vencimento no título");
                _oCorr_Cobranca.Add("I6", "DM/DMI sem comprovante autenticado ou declaração");
                _oCorr_Cobranca.Add("I7", "Comprovante ilegível para conferência e microfilmagem");
                _oCorr_Cobranca.Add("I8", "Nome solicitado não confere com emitente ou pagador");
                _oCorr_Cobranca.Add("I9", "Confirmar se são 2 emitentes. Se sim, indicar os dados dos 2");
                _oCorr_Cobranca.Add("J1", "Endereço do pagador igual ao do pagador ou do portador");
                _oCorr_Cobranca.Add("J2", "Endereço do apresentante incompleto ou não informado");
                _oCorr_Cobranca.Add("J3", "Rua/número inexistente no endereço");
                _oCorr_Cobranca.Add("J4", "Falta endosso do favorecido para o apresentante");
                _oCorr_Cobranca.Add("J5", "Data da emissão rasurada");
                _oCorr_Cobranca.Add("J6", "Falta assinatura do pagador no título");
                _oCorr_Cobranca.Add("J7", "Nome do apresentante não informado/incompleto/incorreto");
                _oCorr_Cobranca.Add("J8", "Erro de preenchimento do titulo");
                _oCorr_Cobranca.Add("J9", "Titulo com direito de regresso vencido");
                _oCorr_Cobranca.Add("K1", "Titulo apresentado em duplicidade");
                _oCorr_Cobranca.Add("K2", "Titulo já protestado");
                _oCorr_Cobranca.Add("K3", "Letra de cambio vencida – falta aceite do pagador");
                _oCorr_Cobranca.Add("K4", "Falta declaração de saldo assinada no título");
                _oCorr_Cobranca.Add("K5", "Contrato de cambio – Falta conta gráfica");
                _oCorr_Cobranca.Add("K6", "Ausência do documento físico");
                _oCorr_Cobranca.Add("K7", "Pagador falecido");
                _oCorr_Cobranca.Add("K8", "Pagador apresentou quitação do título");
                _oCorr_Cobranca.Add("K9", "Título de outra jurisdição territorial");
                _oCorr_Cobranca.Add("L1", "Título com emissão anterior a concordata do pagador");
                _oCorr_Cobranca.Add("L2", "Pagador consta na lista de falência");
                _oCorr_Cobranca.Add("L3", "Apresentante não aceita publicação de edital");
                _oCorr_Cobranca.Add("L4", "Dados do Pagador em Branco ou inválido");

            }

            return _oCorr_Cobranca;
        }

        /// <summary>
        /// Adds one Registros_Rejeitados row for a rejection code of occurrence 03, with Recibo as
        /// the receipt number. Blank and "00" codes add nothing. A known code gives "code -
        /// description", for example "08" gives "08 - Nosso número inválido". An unknown code gives
        /// the fixed not-identified text.
        /// </summary>
        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao)
        {
            if (string.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00")
                return;

            Dictionary<string, string> oCorr_Cobranca = oCorrencias_Cobranca();
            string Mensagem = string.Empty;
            if (oCorr_Cobranca.TryGetValue(Cod_Rejeicao, out Mensagem))
            {
                Mensagem = Cod_Rejeicao + " - " + Mensagem;
            }
            else
            {
                Mensagem += " - Ocorrência não identificada para este código - Verifique junto ao banco ";
            }

            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new object[] { null, Recibo, "Cobrança - Rejeições ( Entrada da cobrança rejeitada )", Mensagem });
            
        }

        /// <summary>
        /// Adds one to the count and vr to the amount of the entry for Ocorrencia. A code seen for
        /// the first time gets a new entry with count 1 and amount vr.
        /// </summary>
        private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca oTrans = _ResProc[Ocorrencia];
                oTrans.Qtde = oTrans.Qtde + 1;
                oTrans.Valor = oTrans.Valor + vr;
                return;
            }

            _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));

        }

        /// <summary>
        /// Turns each _ResProc entry into an Ocorrencias row of code, description, count and
        /// amount, following the SortedList's key order. A code missing from
        /// OcorrenciasProcessamento gets an empty description. This must run after all lines have
        /// been totalled.
        /// </summary>
        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {
            Dictionary<string, string> oCorr_Proc = OcorrenciasProcessamento();
            string Transacao = string.Empty, Ocorrencia = string.Empty;
            int Qtde = 0;
            decimal Valor = 0;

            foreach (KeyValuePair<string,TransacoesRetornoCobranca> Trans in _ResProc)
            {
                Transacao = Trans.Key;
                if(oCorr_Proc.ContainsKey(Transacao))
                {
                    Ocorrencia = oCorr_Proc[Transacao];
                }
                else
                {
                    Ocorrencia = string.Empty;
                }
                Qtde = Trans.Value.Qtde;
                Valor = Trans.Value.Valor;
                oDs.Tables["Ocorrencias"].Rows.Add(new object[] { Transacao, Ocorrencia, Qtde, Valor });
            }
        }

        /// <summary>
        /// Maps each processing occurrence code to its description. A new dictionary is built on
        /// every call, so a caller's changes do not affect later calls.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento()
        {
            return new Dictionary<string, string>
            {
                {"02", "Entrada confirmada"}, {"03", "Entrada rejeitada"}, {"06", "Liquidação normal" },
                {"09", "Baixado automaticamente via arquivo" }, {"10", "Baixado conforme instruções da cooperativa de crédito" },
                {"12", "Abatimento concedido" }, {"13", "Abatimento cancelado" }, {"14", "Vencimento alterado" },
                {"15", "Liquidação em cartório" }, {"17", "Liquidação após baixa" }, {"19", "Confirmação de recebimento de instrução de protesto" },
                {"20", "Confirmação de recebimento de instrução de sustação de protesto" }, {"23", "Entrada de título em cartório" },
                {"24", "Entrada rejeitada por CEP irregular" }, {"27", "Baixa rejeitada" }, {"28", "Tarifa" },
                {"29", "Rejeição do pagador" }, {"30", "Alteração rejeitada" }, {"32", "Instrução rejeitada" },
                {"33", "Confirmação de pedido de alteração de outros dados" }, {"34", "Retirado de cartório e manutenção em carteira" },
                {"35", "Aceite do pagador" }

            };
        }
        #region Pagamento Eletronico

        /// <summary>
        /// Função que monta arquivo de pagamentos eletrônicos
        /// </summary>
        public System.Text.StringBuilder Montar_Arquivo_Pagto_Eletronico(System.Data.DataSet oDs)
        {

            // Builds the payment file from five tables of oDs, taken by position: 0 file headers,
            // 1 lot headers, 2 details, 3 lot trailers and 4 file trailers. For each file header
            // row it writes that header, then every lot (lot header, the details whose
            // id_header_lote matches the lot id, and the first matching trailer row), and finally
            // row 0 of table 4. A lot with no trailer row makes the [0] index throw.
            try
            {
                // A new builder on each call, so a second call never appends to the previous file.
                _Arquivo = new StringBuilder(string.Empty);

                //Criar HEADER ARQUIVO
                foreach (DataRow RowHeaderArquivo in oDs.Tables[0].Rows) //Tabela Headers
                {
                    Header_Arquivo_PE(RowHeaderArquivo);

                    //Criar HEADER LOTE
                    foreach (DataRow RowHeaderLote in oDs.Tables[1].Rows) //Tabela Headers
                    {
                        // Details are selected twice with the same id filter: once for
                        // Header_Lote_PE and once for the loop below.
                        Header_Lote_PE(RowHeaderLote, oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"]?.ToString()));

                        //Criar DETALHES
                        foreach (DataRow RowTransacao in oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"]?.ToString())) //Tabela Transações
                        {
                            //inserir os pagamentos caso a forma do pagamento for diferente do layout
                            string Forma_Pagamento_Sic = RowTransacao["tipo_pagto_sigadm"].ToString();
                            // tipo_pagto_sigadm picks the writer. 5, 6 and 7 go to segment A or B
                            // according to the segmento column, and P goes to the key-based
                            // segment A or B. Q and 8 go to segment J, plain when codigo_registro
                            // is empty and the 52 variant otherwise. D and F go to segment N, and
                            // E, H, I, J, K, M and O go to segment O. A value not listed writes no
                            // line for that row.
                            if (Forma_Pagamento_Sic == "5" || Forma_Pagamento_Sic == "6" || Forma_Pagamento_Sic == "7")
                            {
                                if (RowTransacao["segmento"].ToString() == "A")
                                {
                                    Transacao_PE_Tipo_5_6_7_SEG_A(RowTransacao);
                                }
                                else
                                {
                                    Transacao_PE_Tipo_5_6_7_SEG_B(RowTransacao);
                                }

                            }
                            else if (Forma_Pagamento_Sic == "P")
                            {
                                if (RowTransacao["segmento"].ToString() == "A")
                                {
                                    Transacao_PE_Tipo_P_SEG_A(RowTransacao);
                                }
                                else
                                {
                                    Transacao_PE_Tipo_P_SEG_B(RowTransacao);
                                }

                            }
                            else if (Forma_Pagamento_Sic == "Q")
                            {
                                if (RowTransacao["codigo_registro"].ToString() == "")
                                {
                                    Transacao_PE_Tipo_8_Q_J(RowTransacao);
                                }
                                else
                                {
                                    Transacao_PE_Tipo_8_Q_J_52(RowTransacao);
                                }
                            }
                            else if (Forma_Pagamento_Sic == "8")
                            {
                                if (RowTransacao["codigo_registro"].ToString() == "")
                                {
                                    Transacao_PE_Tipo_8_Q_J(RowTransacao);
                                }
                                else
                                {
                                    Transacao_PE_Tipo_8_Q_J_52(RowTransacao);
                                }
                            }
                            else if (Forma_Pagamento_Sic == "D" || Forma_Pagamento_Sic == "F")
                            {
                                Transacao_PE_Tipo_D_F(RowTransacao, Forma_Pagamento_Sic);
                            }
                            else if (Forma_Pagamento_Sic == "E" || Forma_Pagamento_Sic == "H" || Forma_Pagamento_Sic == "I" || Forma_Pagamento_Sic == "J" || Forma_Pagamento_Sic == "K" || Forma_Pagamento_Sic == "M" || Forma_Pagamento_Sic == "O")
                            {
                                Transacao_PE_Tipo_E_H_I_J_K_M_O(RowTransacao);
                            }


                        }
                        Trailler_Lote_PE(oDs.Tables[3].Select("id_header_lote = " + RowHeaderLote["id"]?.ToString())[0], RowHeaderLote);
                    }
                    // Table 4 is always read at row 0, so every file header row gets the same
                    // trailer.
                    Trailer_Arquivo_PE(oDs.Tables[4].Rows[0]);
                }
                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Criar header arquivo - PE
        /// </summary>
        private void Header_Arquivo_PE(DataRow RowHeaderArquivo)
        {
            try
            {
                // Writes the 240-character file header. Each Append_NumEsq or Append_TxtDir call
                // cuts or pads its value to the given width, so the widths add up to 240
                // (3+4+1+9+1+14+20+6+13+1+30+30+10+1+8+6+6+3+5+20+20+29) whatever the row holds.
                // The "1" at offset 142 is the character Valida_Ret_Pagto_Eletronico expects to
                // read as "2" in a return file. data_geracao and hora_geracao land at offsets 143
                // and 151, where Retorna_DataArquivo_Arq_Retorno reads them back.
                string Empresa = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_empresa"].ToString().Trim());
                const string NomeBanco = "Sicredi";
                
                _Arquivo.Append("748");                                                              //POSIÇÃO 001 A 003 - CÓDIGO BANCO
                Append_NumEsq("0", 4);                                                               //POSIÇÃO 004 A 007 - LOTE SERVIÇO
                _Arquivo.Append("0");                                                                //POSIÇÃO 008 A 008 - TIPO RESISTRO
                Append_TxtDir(" ", 9);                                                               //POSIÇÃO 009 A 017 - USO EXCLUSIVO FEBRABAN
                Append_NumEsq(RowHeaderArquivo["tipo_inscricao"].ToString(), 1);                     //POSIÇÃO 018 A 018 - TIPO INSCRIÇÃO 1CPF 2 CNPJ
                Append_NumEsq(RowHeaderArquivo["numero_inscricao"].ToString(), 14);                  //POSIÇÃO 019 A 032 - INSCRIÇÃO
                Append_TxtDir(RowHeaderArquivo["convenio"].ToString(), 20);                          //POSIÇÃO 033 A 052 - CONVÊNIO
                Append_NumEsq(RowHeaderArquivo["agencia"].ToString(), 6);                            //POSIÇÃO 053 A 058 - AGÊNCIA
                // Account and check digit are joined before padding, so the digit becomes the last
                // of the 13 characters. If the joined text is longer, Append_NumEsq keeps its
                // rightmost 13.
                Append_NumEsq(RowHeaderArquivo["conta_corrente"].ToString() + RowHeaderArquivo["dac_conta"].ToString(), 13);                   //POSIÇÃO 059 A 071 - CONTA
                _Arquivo.Append(" ");                                                                //POSIÇÃO 072 A 072 - DAC
                Append_TxtDir(Empresa, 30);                                                          //POSIÇÃO 073 A 102 - NOME DA EMPRESA
                Append_TxtDir(NomeBanco, 30);                                                        //POSIÇÃO 103 A 132 - NOME DO BANCO
                Append_TxtDir(" ", 10);                                                              //POSIÇÃO 133 A 142 - USO  EXCLUSIVO FEBRABAN
                _Arquivo.Append("1");                                                                //POSIÇÃO 143 A 143 - GERAÇÃO DE ARQUIVO
                Append_NumEsq(RowHeaderArquivo["data_geracao"].ToString(), 8);                       //POSIÇÃO 144 A 151 - DATA DE GERAÇÃO
                Append_NumEsq(RowHeaderArquivo["hora_geracao"].ToString(), 6);                       //POSIÇÃO 152 A 157 - HORA GERAÇÃO
                Append_NumEsq(RowHeaderArquivo["nro_remessa"].ToString(), 6);                       //POSIÇÃO 158 A 163 - NÚMERO REMESSA
                Append_NumEsq(RowHeaderArquivo["layout_arquivo"].ToString(), 3);                        //POSIÇÃO 164 A 166 - LAYOUT ARQUIVO
                _Arquivo.Append("01600");                                                            //POSIÇÃO 167 A 171 - DENSIDADE
                //POSIÇÃO 172 A 191 - RESERVADO BANCO
                Append_TxtDir(" ", 20);
                //POSIÇÃO 192 A 211 - RESERVADO EMPRESA
                Append_TxtDir(" ", 20);
                //POSIÇÃO 212 A 240 - USO  EXCLUSIVO FEBRABAN
                Append_TxtDir(" ", 29);
                _Arquivo.AppendLine();
                                                            
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Trailer Arquivo - PE
        /// </summary>
        private void Trailer_Arquivo_PE(DataRow RowTrilerArquivo)
        {
            // Writes the file trailer with the fixed lot 9999 and record type 9. Both counts are
            // copied from the row as given; nothing here counts the lines already written. The
            // widths add up to 3+4+1+9+6+6+6+205 = 240.
            try
            {
               
                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");
                //POSIÇÃO 004 A 007 - LOTE DE SERVIÇO
                _Arquivo.Append("9999");            
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO
                _Arquivo.Append("9");              
                //POSIÇÃO 009 A 017 - USO FEBRABAN/CNAB
                Append_TxtDir(" ", 9);
                //POSIÇÃO 018 A 023 - QUANTIDADE DE LOTES DO ARQUIVO
                Append_NumEsq(RowTrilerArquivo["qtde_registros"].ToString(), 6);            
                //POSIÇÃO 024 A 029 - QUANTIDADE DE REGISTROS DO ARQUIVO
                Append_NumEsq(RowTrilerArquivo["qtde_total_registros"].ToString(), 6);
                //POSIÇÃO 030 A 035 - QUANTIDADE DE CONTAS PARA CONCILIAÇÃO
                Append_NumEsq("0", 6);
                //POSIÇÃO 036 A 240 - USO EXCLUSIVO SINDIPAGEEL
                Append_TxtDir(" ", 205);
                
                _Arquivo.AppendLine();
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Header de Lote - PE
        /// </summary>
        private void Header_Lote_PE(DataRow RowHeaderLote, DataRow[] TabelaLancamentos)
        {
            // Writes the lot header (record type 1) for one row of table 1, with operation "C" at
            // offset 8. The address number goes through Utility.SoNumeros, and then Append_NumEsq
            // keeps its rightmost five characters. The widths add up to 240:
            // 3+4+1+1+2+2+3+1+1+14+20+6+13+1+30+40+30+5+15+20+8+2+8+10. The forma_pagamento
            // written at offsets 11 and 12 is what LeDetalhes_Arq_Retorno later reads back from
            // lot headers.
            try            
            {
                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");
                //POSIÇÃO 004 A 007 - LOTE DO PAGAMENTO
                Append_NumEsq(RowHeaderLote["codigo_lote"].ToString(), 4);     
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO = 1
                _Arquivo.Append("1");                                          
                //POSIÇÃO 009 A 009 - TIPO OPERAÇÃO = C
                _Arquivo.Append("C");                                          
                //POSIÇÃO 010 A 011 - TIPO PAGAMENTO ANTECIPADO
                Append_NumEsq(RowHeaderLote["tipo_pagamento"].ToString(), 2);                
                //POSIÇÃO 012 A 013 - FORMA LANÇAMENTO
                Append_NumEsq(RowHeaderLote["forma_pagamento"].ToString(), 2);               
                //POSIÇÃO 014 A 016 - NÚMERO VERSÃO DO LAYOUT
                Append_NumEsq(RowHeaderLote["layout_lote"].ToString(), 3);                   
                //POSIÇÃO 017 A 017 - USO FEBRABAN/CNAB
                Append_TxtDir(" ", 1);                                           
                //POSIÇÃO 018 A 018 - TIPO INSCRIÇÃO CONTRATANTE
                Append_NumEsq(RowHeaderLote["tipo_inscricao"].ToString(), 1);                        
                //POSIÇÃO 019 A 032 - NÚMERO INSCRIÇÃO CONTRATANTE
                Append_NumEsq(RowHeaderLote["numero_inscricao"].ToString(), 14);                     
                //POSIÇÃO 033 A 052 - CONVÊNIO
                Append_TxtDir(RowHeaderLote["convenio"].ToString(), 20);                             
                //POSIÇÃO 053 A 058 - AGÊNCIA
                Append_NumEsq(RowHeaderLote["agencia"].ToString(), 6);                               
                //POSIÇÃO 059 A 071 - CONTA
                Append_NumEsq(RowHeaderLote["conta_corrente"].ToString() + RowHeaderLote["dac_conta"].ToString(), 13);
                //POSIÇÃO 072 A 072 - DAC
                Append_TxtDir(" ", 1);                                                                 
                //POSIÇÃO 073 A 102 - NOME EMPRESA
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["nome_empresa"].ToString()), 30);                           
                //POSIÇÃO 103 A 142 - MENSAGEM PSR V4 - USO EXCLUSIVO FEBRABAN
                Append_TxtDir(" ", 40);
                //POSIÇÃO 143 A 172 - LOGRADOURO
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["endereco_conta"].ToString()), 30);                    
                //POSIÇÃO 173 A 177 - NÚMERO
                Append_NumEsq(Utility.SoNumeros(RowHeaderLote["nro_endereco_conta"].ToString(), 10), 5);
                //POSIÇÃO 178 A 192 - COMPLEMENTO
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["complemento_conta"].ToString()), 15);                 
                //POSIÇÃO 193 A 212 - CIDADE
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["cidade_conta"].ToString()), 20);                      
                //POSIÇÃO 213 A 220 - CEP
                Append_NumEsq(RowHeaderLote["cep_conta"].ToString(), 8);
                //POSIÇÃO 221 A 222 - UF
                Append_TxtDir(RowHeaderLote["estado_conta"].ToString(), 2);
                //POSIÇÃO 223 A 230 - USO EXCLUSIVO FEBRABAN
                Append_TxtDir(" ", 8);
                //POSIÇÃO 231 A 240 - OCORRENCIAS - PARA USO EXCLUSIVO DO BANCO
                Append_TxtDir(" ", 10);

                _Arquivo.AppendLine();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Append trailler do lote - PE
        /// </summary>
        private void Trailler_Lote_PE(DataRow RowTrailerLote, DataRow RowHeaderLote)
        {
            // Writes the lot trailer (record type 5). The quantity and total are copied as text
            // and zero-padded without being reformatted, so valor_total has to be digits only. For
            // example "1234" becomes eighteen characters ending in 1234. The widths add up to
            // 3+4+1+9+6+18+18+6+175 = 240.
            try
            {
                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");                                         
                //POSIÇÃO 004 A 007 - LOTE DO PAGAMENTO
                Append_NumEsq(RowTrailerLote["codigo_lote"].ToString(), 4);   
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO = 5
                _Arquivo.Append("5");                                                 
                //POSIÇÃO 009 A 017 - USO FEBRABAN/CNAB
                Append_TxtDir(" ", 9);                                                
                //POSIÇÃO 018 A 023 - QUANTIDADE DE TIPOS = 00001
                Append_NumEsq(RowTrailerLote["qtde_registros"].ToString(), 6);
                //POSIÇÃO 024 A 041 - VALOR TOTAL DOS VALORES
                Append_NumEsq(RowTrailerLote["valor_total"].ToString(), 18);      
                //POSIÇÃO 042 A 059 - VALOR TOTAL QUANTIDADE MOEDA
                Append_NumEsq("0", 18);                                               
                //POSIÇÃO 060 A 065 - NÚMERO AVISO DÉBITO SINDIPAGEEL SOMENTE TIPO 03
                Append_NumEsq("0", 6);                                                
                //POSIÇÃO 066 A 240 - USO EXCLUSIVO SINDIPAGEEL
                Append_TxtDir(" ", 175);                                              


                _Arquivo.AppendLine();
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Criar Transacao Tipo 5/6/7 - PE
        /// </summary>
        private void Transacao_PE_Tipo_5_6_7_SEG_A(DataRow RowTransacao)
        {
            // Writes segment A for payment types 5, 6 and 7. Every value passes through the
            // helpers, so only the widths decide the line length; they add up to 240 even where
            // the position comments skip numbers. agencia is left-aligned and blank-filled in 6
            // characters, while conta is zero-filled in 12. seu_numero lands at offset 73, where
            // both return readers take the document and remittance numbers from.
            try
            {
                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");                                           
                //POSIÇÃO 004 A 007 - LOTE DE SERVIÇO
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);       
                //POSIÇÃO 008 A 008 - TIPO DO REGISTRO = 3
                _Arquivo.Append("3");                                                   
                //POSIÇÃO 009 A 013 - NUMERO DO REGISTRO NO LOTE
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);    
                //POSIÇÃO 014 A 014 - CÓDIGO DE SEGMENTO DO REGISTRO DETALHE A = Segmento A
                _Arquivo.Append("A");                                                   
                //POSIÇÃO 015 A 015 - TIPO MOVIMENTO 0(ZERO)INCLUSÃO DE REGISTRO DETALHE LIBERADO
                _Arquivo.Append("0");                                                   
                //POSIÇÃO 016 A 017 - CODIGO INSTRUÇÃO INEXISTENTE
                _Arquivo.Append("00");                                                  
                //POSIÇÃO 018 A 020 - CÁMARA DE COMPENSAÇÃO 700
                Append_NumEsq(RowTransacao["camara_compensacao"].ToString(), 3);                    
                //POSIÇÃO 021 A 023 - CÓDIGO BANCO FAVORECIDO ENTRE 001 E 999
                Append_NumEsq(RowTransacao["banco_favorecido"].ToString(), 3);                      
                //POSIÇÃO 024 A 028 - AGÊNCIA MANTENEDORA DA CONTA CORRENTE
                Append_TxtDir(RowTransacao["agencia"].ToString(), 6);                                
                //POSIÇÃO 030 A 041 - CONTA CORRENTE FAVORECIDO
                Append_NumEsq(RowTransacao["conta"].ToString(), 12);                                
                //POSIÇÃO 042 A 042 - DAC CONTA CORRENTE FAVORECIDO
                Append_NumEsq(RowTransacao["digito_conta"].ToString(), 1);                          
                //POSIÇÃO 043 A 043 - VAZIOS
                Append_TxtDir(" ", 1);                                                              
                //POSIÇÃO 044 A 073 - NOME COMPLETO FAVORECIDO
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);            
                //POSIÇÃO 074 A 093 - CODIDO ATRIBUIDO PELA EMPRESA
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);                                                      
                //POSIÇÃO 094 A 101 - DATA PAGTO/CRÉDITO
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);                         
                //POSIÇÃO 102 A 104 - TIPO DE MOEDA - BRL=REAIS
                Append_TxtDir(RowTransacao["moeda"].ToString(), 3);                               
                //POSIÇÃO 105 A 119 - VALOR DO TÍTULO - ZEROS
                Append_NumEsq("0", 15);                                                             
                //POSIÇÃO 120 A 134 - VALOR DO PAGAMENTO
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);                        
                //POSIÇÃO 140 A 154 - VALOR DA TAXA DE REAJUSTE
                Append_TxtDir(" ", 20);                                                             
                //POSIÇÃO 155 A 162 - DATA DESCONTO/ANTECIPAÇÃO - ZEROS
                Append_NumEsq("0", 8);                                                           
                //POSIÇÃO 163 A 177 - VALOR DO ABATIMENTO/DESCONTO - ZEROS
                Append_NumEsq("0", 15);                                                             
                //POSIÇÃO 178 A 217 - USO FEBRABAN pagto TED com final társferência 
                Append_TxtDir(" ", 40);                                                             
                //POSIÇÃO 218 A 219 - FINALIDADE - DOC / OUTROS
                Append_TxtDir(RowTransacao["finalidade"].ToString(), 2);                         
                //POSIÇÃO 230 A 234 - FINALIDADE_TED/PIX
                Append_TxtDir(RowTransacao["finalidade_ted"].ToString(), 5);                  
                //POSIÇÃO 235 A 236 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 2);                                                             
                //POSIÇÃO 237 A 239 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 3);                                                              
                //POSIÇÃO 240 A 240 - AVISO AO FAVORECIDO - 0 - NÃO EMITIR / 3 - PAGTO RETIRADO AGENCIA    
                _Arquivo.Append("0");                                                               
                //POSIÇÃO 241 A 240 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 10);                                                             
                                                                
                _Arquivo.AppendLine();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Transacao Tipo P Segmento A - PE
        /// </summary>
        private void Transacao_PE_Tipo_P_SEG_A(DataRow RowTransacao)
        {
            // Writes segment A for payments by key. It matches the type 5, 6 and 7 segment A
            // except for the 40-character field at offset 177, which receives Nro_Inscricao
            // instead of blanks. The line is 240 characters long.
            string Camara_Compensacao = string.Empty;
            string Nro_Inscricao = string.Empty;
            string Cod_Ispb = string.Empty;
            string Cod_Ispb_Det = string.Empty;

            try
            {
                Camara_Compensacao = RowTransacao["camara_compensacao"].ToString();
                Cod_Ispb = RowTransacao["ident_transferencia"].ToString();
                // Nro_Inscricao is the inscription zero-filled to 14 characters and cut to its
                // first 14, then the clearing code zero-filled to 8 and cut to its first 8, then
                // ident_transferencia. For example, "12345678901" and "9" give "00012345678901"
                // and "00000009". Since Append_TxtDir cuts the total at 40 characters, at most 18
                // characters of ident_transferencia survive.
                Nro_Inscricao = RowTransacao["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14) + Camara_Compensacao.PadLeft(8, '0').Substring(0, 8) + Cod_Ispb;

                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");
                //POSIÇÃO 004 A 007 - LOTE DE SERVIÇO
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                //POSIÇÃO 008 A 008 - TIPO DO REGISTRO = 3
                _Arquivo.Append("3");
                //POSIÇÃO 009 A 013 - NUMERO DO REGISTRO NO LOTE
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                //POSIÇÃO 014 A 014 - CÓDIGO DE SEGMENTO DO REGISTRO DETALHE A = Segmento A / B = Segmento B
                _Arquivo.Append("A");
                //POSIÇÃO 015 A 015 - TIPO MOVIMENTO 0(ZERO)INCLUSÃO DE REGISTRO DETALHE LIBERADO
                _Arquivo.Append("0");
                //POSIÇÃO 016 A 017 - CODIGO INSTRUÇÃO INEXISTENTE
                _Arquivo.Append("00");
                //POSIÇÃO 018 A 020 - CÁMARA DE COMPENSAÇÃO 700
                Append_NumEsq(RowTransacao["camara_compensacao"].ToString(), 3);
                //POSIÇÃO 021 A 023 - CÓDIGO BANCO FAVORECIDO ENTRE 001 E 999
                Append_NumEsq(RowTransacao["banco_favorecido"].ToString(), 3);
                //POSIÇÃO 024 A 028 - AGÊNCIA MANTENEDORA DA CONTA CORRENTE
                Append_TxtDir(RowTransacao["agencia"].ToString(), 6);
                //POSIÇÃO 030 A 041 - CONTA CORRENTE FAVORECIDO
                Append_NumEsq(RowTransacao["conta"].ToString(), 12);
                //POSIÇÃO 042 A 042 - DAC CONTA CORRENTE FAVORECIDO
                Append_NumEsq(RowTransacao["digito_conta"].ToString(), 1);
                //POSIÇÃO 043 A 043 - VAZIOS
                Append_TxtDir(" ", 1);
                //POSIÇÃO 044 A 073 - NOME COMPLETO FAVORECIDO
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                //POSIÇÃO 074 A 093 - CODIDO ATRIBUIDO PELA EMPRESA
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                //POSIÇÃO 094 A 101 - DATA PAGTO/CRÉDITO
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                //POSIÇÃO 102 A 104 - TIPO DE MOEDA - BRL=REAIS
                Append_TxtDir(RowTransacao["moeda"].ToString(), 3);
                //POSIÇÃO 105 A 119 - VALOR DO TÍTULO - ZEROS
                Append_NumEsq("0", 15);
                //POSIÇÃO 120 A 134 - VALOR DO PAGAMENTO
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                //POSIÇÃO 140 A 154 - VALOR DA TAXA DE REAJUSTE
                Append_TxtDir(" ", 20);
                //POSIÇÃO 155 A 162 - DATA DESCONTO/ANTECIPAÇÃO - ZEROS
                Append_NumEsq("0", 8);
                //POSIÇÃO 163 A 177 - VALOR DO ABATIMENTO/DESCONTO - ZEROS
                Append_NumEsq("0", 15);
                //POSIÇÃO 178 A 217 - Numero de inscrição Pagador e Receptor no PIX
                Append_TxtDir(Nro_Inscricao, 40);
                //POSIÇÃO 218 A 219 - FINALIDADE - DOC / OUTROS
                Append_TxtDir(RowTransacao["finalidade"].ToString(), 2);
                //POSIÇÃO 230 A 234 - FINALIDADE_TED/PIX
                Append_TxtDir(RowTransacao["finalidade_ted"].ToString(), 5);
                //POSIÇÃO 235 A 236 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 2);
                //POSIÇÃO 237 A 239 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 3);
                //POSIÇÃO 240 A 240 - AVISO AO FAVORECIDO - 0 - NÃO EMITIR / 3 - PAGTO RETIRADO AGENCIA    
                _Arquivo.Append("0");
                //POSIÇÃO 241 A 240 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 10);

                _Arquivo.AppendLine();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Transacao Tipo 5/6/7 - PE
        /// </summary>
        private void Transacao_PE_Tipo_5_6_7_SEG_B(DataRow RowTransacao)
        {

            // Writes segment B for payment types 5, 6 and 7. The final eight characters are
            // "00000000", or eight blanks when tipo_pagto_sigadm is "7". The widths add up to
            // 3+4+1+5+1+3+1+14+30+5+15+15+20+8+2+8+15+15+15+15+15+15+1+6+8 = 240.
            string Remetente_Inf = "00000000";

            //Validação para o utilitário de pesquisa de lançamentos
            if (RowTransacao["tipo_pagto_sigadm"].ToString() == "7")
            {
                Remetente_Inf = "        "; 
            }

            try
            {
                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");                                                             
                //POSIÇÃO 004 A 007 - LOTE DO PAGAMENTO
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);                      
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO = 3
                _Arquivo.Append("3");                                                               
                //POSIÇÃO 009 A 013 - NÚMERO SEQUENCIAL DO REGISTRO NO LOTE
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5); 
                //POSIÇÃO 014 A 014 - CÓDIGO DE SEGMENTO DO REGISTRO DETALHE = B
                _Arquivo.Append("B");                                                               
                //POSIÇÃO 015 A 017 - USO EXCLUSIVO FEBRABAN - ESPAÇO EM BRANCO
                Append_TxtDir(" ", 3);
                //POSIÇÃO 018 A 018 - TIPO INSCRIÇÃO FAVORECIDO
                Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 1);                                
                //POSIÇÃO 019 A 032 - NÚMERO INSCRIÇÃO FAVORECIDO
                Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                //POSIÇÃO 033 A 062 - Endereco
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["endereco_conta"].ToString()), 30);                                  
                //POSIÇÃO 063 A 067 - Numero
                Append_NumEsq(Utility.SoNumeros(RowTransacao["nro_endereco_conta"].ToString(), 10), 5);   
                //POSIÇÃO 068 A 082 - Complemento
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["complemento_conta"].ToString()), 15);                                
                //POSIÇÃO 083 A 097 - Bairro
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["bairro_conta"].ToString()), 15);                                   
                //POSIÇÃO 098 A 117 - Cidade
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["cidade_conta"].ToString()), 20);    
                //POSIÇÃO 118 A 125 - Cep
                Append_NumEsq(RowTransacao["cep_conta"].ToString(), 8);  
                //POSIÇÃO 126 A 127 - Estado
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["estado_conta"].ToString()), 2);    
                //POSIÇÃO 128 A 135 - Dt de início da Isenção
                Append_NumEsq("0", 8);                                                              
                //POSIÇÃO 136 A 150 - Vr de isenção do indss
                Append_NumEsq("0", 15);
                //POSIÇÃO 151 A 165 - Vr de isenção do ir
                Append_NumEsq("0", 15);
                //POSIÇÃO 166 A 180 - Vr de isenção do iss
                Append_NumEsq("0", 15);
                //POSIÇÃO 181 A 195 - Vr de isenção do iof
                Append_NumEsq("0", 15);
                //POSIÇÃO 196 A 210 - Outras entidade
                Append_NumEsq("0", 15);
                //POSIÇÃO 211 A 225 - Juros de mora devolvidos
                Append_TxtDir(" ", 15);
                //POSIÇÃO 226 A 226 - Tipo inscrição do remetente
                Append_NumEsq("0", 1);
                //POSIÇÃO 227 A 232 - Nº de inscrição do remetente
                Append_NumEsq("0", 6);
                //POSIÇÃO 233 A 240 - Informação adicional do remetente
                _Arquivo.Append(Remetente_Inf);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Transacao Tipo P - PE
        /// </summary>
        private void Transacao_PE_Tipo_P_SEG_B(DataRow RowTransacao)
        {
            // Writes segment B for a payment by key. Each field is built with its own PadLeft or
            // PadRight instead of the Append helpers. codigo_lote, numero_registro, the
            // inscription and the key are cut to width, but tipo_chave_pix and tipo_favorecido are
            // only padded. An empty tipo_favorecido is written as "1" by PadLeft(1, '1'). With
            // one-character values the widths add up to 3+4+1+5+1+2+1+1+14+30+65+99+6+8 = 240.
            string Chave_Pix = string.Empty;
            string Chave_Tipo = string.Empty;
            string Total_Tags_Chave = string.Empty;
            string Nome_Beneficiario = string.Empty;
            string Inscricao_Benef_Txt = string.Empty;
            string Chave_conta_beneficiario = string.Empty;

         
            try
            {
                Chave_Pix = RowTransacao["chave_pix"].ToString();
                Chave_Tipo = RowTransacao["tipo_chave_pix"].ToString().PadLeft(2, '0');
                // The inscription is padded on the left with zeros and cut to 14, like the same
                // field in other segments.
                Inscricao_Benef_Txt = RowTransacao["nro_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14);
                string Ident_Transferencia = RowTransacao["ident_transferencia"].ToString();
                string Cod_Ispb = RowTransacao["codigo_ispb"].ToString().PadRight(8, '0').Substring(0, 8);
                // Key type 01 gets a leading "+" before the key is written into the 99-character
                // field.
                if (Chave_Tipo == "01")
                {
                    Chave_Pix = "+" + RowTransacao["chave_pix"].ToString();
                }

                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");
                //POSIÇÃO 004 A 007 - LOTE DO PAGAMENTO
                _Arquivo.AppendFormat("{0}", RowTransacao["codigo_lote"].ToString().PadLeft(4, '0').Substring(0, 4));
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO = 3
                _Arquivo.Append("3");
                //POSIÇÃO 009 A 013 - NÚMERO SEQUENCIAL DO REGISTRO NO LOTE
                _Arquivo.AppendFormat("{0}", RowTransacao["numero_registro"].ToString().PadLeft(5, '0').Substring(0, 5));
                //POSIÇÃO 014 A 014 - CÓDIGO DE SEGMENTO DO REGISTRO DETALHE = B
                _Arquivo.AppendFormat("{0}", "B");
                //POSIÇÃO 015 AA 016 - Tipo Chave Pix
                _Arquivo.AppendFormat("{0}", RowTransacao["tipo_chave_pix"].ToString().PadLeft(2, '0'));
                //POSIÇÃO 017 AA 017 - USO EXCLUSIVO FEBRABAN - ESPAÇO EM BRANCO
                _Arquivo.AppendFormat("{0}", "".PadRight(1, ' '));
                //POSIÇÃO 018 A 018 - TIPO INSCRIÇÃO FAVORECIDO
                _Arquivo.AppendFormat("{0}", RowTransacao["tipo_favorecido"].ToString().PadLeft(1, '1'));
                //POSIÇÃO 019 A 032 - NÚMERO INSCRIÇÃO FAVORECIDO ESQUERDA
                _Arquivo.AppendFormat("{0}", Inscricao_Benef_Txt);
                //POSIÇÃO 033 A 062 - Nome do favorecido
                _Arquivo.AppendFormat("{0}", "".PadRight(30, ' '));
                // Type 05 writes 5 blanks, then Chave_conta_beneficiario padded to 24, then 36
                // blanks: the same 65 characters as the other branch.
                if (Chave_Tipo == "05")
                {
                    //POSIÇÃO 063 A 067 - espaços em branco
                    _Arquivo.AppendFormat("{0}", "".PadRight(5, ' '));
                    //POSIÇÃO 063 A 099 - Nr de inscrição benef 05
                    _Arquivo.AppendFormat("{0}", Chave_conta_beneficiario.PadRight(24, ' '));
                    //POSIÇÃO 100 A 135 - espaços em branco
                    _Arquivo.AppendFormat("{0}", "".PadRight(36, ' '));
                }
                else
                {
                    //POSIÇÃO 063 A 99 - espaços em branco
                    _Arquivo.AppendFormat("{0}", "".PadRight(65, ' '));
                }
                // Key type 03 writes 99 blanks in place of the key. Every other type writes the
                // key, cut or blank-filled to 99 characters.
                if (Chave_Tipo != "03")
                {
                    //POSIÇÃO 136 A 234 - Identificador Pagador
                    _Arquivo.AppendFormat("{0}", Chave_Pix.PadRight(99, ' ').Substring(0, 99));
                }
                else
                {
                    //POSIÇÃO 136 A 234 - Identificador Pagador
                    _Arquivo.AppendFormat("{0}", "".PadRight(99, ' '));
                }
                //POSIÇÃO 235 A 240 - finalidade TED
                _Arquivo.AppendFormat("{0}", "".PadRight(6, ' '));
                //POSIÇÃO 241 A 248 - Data Pagamento
                _Arquivo.AppendFormat("{0}", "".PadRight(8, ' '));
                _Arquivo.AppendLine();


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Criar Transacao Tipo 8 Q J - PE
        /// </summary>
        private void Transacao_PE_Tipo_8_Q_J(DataRow RowTransacao)
        {
            // Writes segment J for a barcode payment; it is chosen when codigo_registro is empty.
            // data_pagto is written twice, at offset 91 as due date and at 144 as payment date,
            // and valor_pagto is written twice, at 99 and at 152, with zero surcharges and
            // deductions between them. seu_numero starts at offset 182, where both return readers
            // look for J lines. The widths add up to 240.
            try
            {
                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");                                             
                //POSIÇÃO 004 A 007 - LOTE DE SERVIÇO
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);        
                //POSIÇÃO 008 A 008 - TIPO DO REGISTRO = 3
                _Arquivo.Append("3");                                                     
                //POSIÇÃO 009 A 013 - NUMERO DO REGISTRO NO LOTE
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);      
                //POSIÇÃO 014 A 014 - CÓDIGO DE SEGMENTO DO REGISTRO DETALHE J = Segmento J
                _Arquivo.Append("J");                                                     
                //POSIÇÃO 015 A 015 IN "0" EM CÓDIGO DE BARRA
                _Arquivo.Append("0");                                                     
                //POSIÇÃO 016 A 017 - MOVIMENTO INCLUSÃO
                Append_NumEsq("0", 2);                                                    
                //POSIÇÃO 018 A 061 - CODIGO BARRAS
                Append_TxtDir(RowTransacao["codigo_barras"].ToString(), 44);            
                //POSIÇÃO 062 A 091 - NOME FAVORECIDO
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);      
                //POSIÇÃO 092 A 099 - DATA VENCTO/PAGA
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);            
                //POSIÇÃO 100 A 114 - VALOR
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);             
                //POSIÇÃO 115 A 129 - ACRESCIMO
                Append_NumEsq("0", 15);                                                 
                //POSIÇÃO 130 A 144 - DEDUÇÃO
                Append_NumEsq("0", 15);                                                 
                //POSIÇÃO 145 A 152 - DATA PAGTO
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);            
                //POSIÇÃO 153 A 167 - VALOR REAL
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);             
                //POSIÇÃO 168 A 182 - MULTICAMPO UTILIZADO PELO BANCO = 0
                Append_NumEsq("0", 15);                                                 
                //POSIÇÃO 183 A 202 - COD.USO EMPRESA
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);               
                //POSIÇÃO 203 A 222 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 20);                                                 
                //POSIÇÃO 225 A 226 - MOEDA
                Append_TxtDir(RowTransacao["moeda"].ToString(), 2);                     
                //POSIÇÃO 227 A 242 - OCORRENCIAS - USO EXCLUSIVO FEBRABAN - BRANCOS
                Append_TxtDir(" ", 16);  

                _Arquivo.AppendLine();


            }
            catch (Exception ex )
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Transacao Tipo 8 Q J - PE
        /// </summary>
        private void Transacao_PE_Tipo_8_Q_J_52(DataRow RowTransacao)
        {
            // Writes the J record with a registration code. codigo_registro lands at offsets 17
            // and 18, the field both return readers test against "52" to skip this record.
            // Movement code is "00" for Q and "01" otherwise. The common part is 131 characters.
            // The Q branch adds 79+30 and the other branch adds 1+15+40+53, so both lines are 240
            // long.
            try
            {
                string Nome_Benef = string.Empty;
                string Tipo_Benef = string.Empty;
                string Inscricao_Benef = string.Empty;
                //Forma Pagamento - Q = Pix / D = Bloqueto
                string Forma_Pagamento = RowTransacao["tipo_pagto_sigadm"].ToString() == "Q" ? "00" : "01";

                // info_beneficiario decides whether name, type and inscription come from the
                // beneficiary columns or from the supplier columns. A DBNull in this column makes
                // Convert.ToBoolean throw.
                if(Convert.ToBoolean(RowTransacao["info_beneficiario"]))
                {
                    Nome_Benef = RowTransacao["nome_beneficiario"].ToString();
                    Tipo_Benef = RowTransacao["tipo_beneficiario"].ToString();
                    Inscricao_Benef = RowTransacao["insc_beneficiario"].ToString();
                }
                else
                {
                    Nome_Benef = RowTransacao["nome_fornecedor"].ToString();
                    Tipo_Benef = RowTransacao["tipo_fornecedor"].ToString();
                    Inscricao_Benef = RowTransacao["inscricao_fornecedor"].ToString();

                }


                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");
                //POSIÇÃO 004 A 007 - LOTE DO PAGAMENTO
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);          
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO = 3
                _Arquivo.Append("3");                                               
                //POSIÇÃO 009 A 013 - NÚMERO SEQUENCIAL DO REGISTRO NO LOTE   
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5); 
                //POSIÇÃO 014 A 014 - CODIGO SEGMENTO DO REGISTRO DETALHE - "J"
                _Arquivo.Append("J");        
                //POSIÇÃO 015 A 015 - USO EXCLUSIVO FEBRABAN
                Append_TxtDir(" ", 1);         
                //POSIÇÃO 016 A 017 - CÓDIGO MOVIMENTO "01" - Bloqueto PIX = 00
                Append_NumEsq(Forma_Pagamento, 2);
                //POSIÇÃO 018 A 19 -  Código Registro
                Append_NumEsq(RowTransacao["codigo_registro"].ToString(), 2);
                //POSIÇÃO 020 A 020 - Tipo Sacado
                Append_NumEsq(RowTransacao["tipo_sacado"].ToString(), 1);
                //POSIÇÃO 021 - 035 - Cnpj Sacado
                Append_NumEsq(RowTransacao["inscricao_sacado"].ToString(), 15);
                //POSIÇÃO 036 A 075 - Nome Sacado
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_sacado"].ToString()), 40);
                //POSIÇÃO 076 A 076 - Tipo Benefeciário
                Append_NumEsq(Tipo_Benef, 1);
                //POSIÇÃO 077 A 091 - Inscricão Beneficiário / Fornecedor
                Append_NumEsq(Inscricao_Benef, 15);
                //POSIÇÃO 092 A 131 - Nome do Beneficiário / Nome Fornecedor
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(Nome_Benef), 40);
                

                //POSIÇÃO 132 A 210 Chave PIX
                if (RowTransacao["tipo_pagto_sigadm"].ToString() == "Q")
                {
                    //POSIÇÃO 132 A 210 Chave PIX
                    Append_TxtDir(RowTransacao["chave_pagamento_pix"].ToString(), 79);

                    //POSIÇÃO 211 A 240 - Numero documento Pagador e Receptor no PIX                
                    Append_NumEsq("00", 30);

                }
                else
                {
                    //POSIÇÃO 132 A 139 - Numero documento Pagador e Receptor no PIX
                    Append_NumEsq("0", 1);

                    //POSIÇÃO 140 A 154- 1- Aqui um número de inscrição que esta divergente com as inscrições do Benef/Fornecedor/Sacado. fica zerado.
                    Append_NumEsq("0", 15);

                    //POSIÇÃO 155 A 194 - Aqui é o código 2- Isenção MCM, que deve ser enviado em branco
                    Append_TxtDir(" ", 40);

                    //POSIÇÃO 195 A 240 o código 3– Declaração de imposto de renda pessoa física, deve ir em branco
                    Append_TxtDir(" ", 53);
                }

                _Arquivo.AppendLine();


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Transacao Tipo D e F - PE
        /// </summary>
        public void Transacao_PE_Tipo_D_F(DataRow RowTransacao, string tipo_pagto)
        {
            // Writes segment N for tax payments. It is public but appends to _Arquivo, which only
            // Montar_Arquivo_Pagto_Eletronico creates. Both variants share the first 110
            // characters and the closing 10 blanks, and each branch writes exactly 120 characters,
            // so both lines are 240 long. seu_numero starts at offset 17, which is where the
            // return readers look for N lines.
            try
            {

                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");
                //POSIÇÃO 004 A 007 - LOTE DO PAGAMENTO
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);                        
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO = 3
                _Arquivo.Append("3");                                                              
                //POSIÇÃO 009 A 013 - NÚMERO SEQUENCIAL DO REGISTRO NO LOTE
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);                         
                //POSIÇÃO 014 A 014 - CÓDIGO DE SEGMENTO DO REGISTRO DETALHE = N
                _Arquivo.Append("N");                                                               
                //POSIÇÃO 015 A 015 IN "0" 
                _Arquivo.Append("0");
                //POSIÇÃO 016 A 017 - MOVIMENTO INCLUSÃO
                Append_NumEsq("0", 2);                                                     
                //POSIÇÃO 018 A 037 - REFERENCIA MOVIMENTO
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                //POSIÇÃO 038 A 057 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 20);   
                //POSIÇÃO 058 A 087 - Contribuinte
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["contribuinte"].ToString()), 30);   
                //POSIÇÃO 088 A 095 - DATA PAGTO
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                //POSIÇÃO 104 A 118 - VALOR DO PAGAMENTO
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                // Only "D" takes this branch. Every other tipo_pagto, including "F", takes the
                // second layout with the apuração period and a zeroed reference number.
                if (tipo_pagto == "D")
                {
                    //POSIÇÃO 119 A 124 - código do pagamto
                    Append_TxtDir(RowTransacao["codigo_pagto"].ToString(), 6);     
                    //POSIÇÃO 125 A 126 - TIPO INSCR. CONTRIBUINTE
                    Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);                    
                    //POSIÇÃO 127 A 140 - INSCRIÇÃO CONTRIBUINTE
                    Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);                     
                    //POSIÇÃO 141 A 142 - CODIGO REGISTRO
                    Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);                     
                    //POSIÇÃO 143 A 144 - MÊS DE REFERÊNCIA
                    Append_NumEsq(RowTransacao["mes"].ToString(), 2);                               
                    //POSIÇÃO 145 A 148 - ANO DE REFERÊNCIA
                    Append_NumEsq(RowTransacao["ano"].ToString(), 4);                               
                    //POSIÇÃO 149 A 163 - VALOR DO TRIBUTO
                    Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);                        
                    //POSIÇÃO 164 A 178 - VALOR OUTROS ENTIDAD
                    Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);                     
                    //POSIÇÃO 179 A 193 - VALOR ATM
                    Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);                           
                    //POSIÇÃO 194 A 238 - USO FEBRABAN/CNAB - BRANCOS
                    Append_TxtDir(" ", 45);
                }
                else
                {
                    //Inserir zero a esquerda no código pagto dos tributos federais
                    //POSIÇÃO 119 A 124 - código do pagamto
                    Append_TxtDir(RowTransacao["codigo_pagto"].ToString().PadLeft(4,'0'), 6);
                    //POSIÇÃO 125 A 126 - TIPO INSCR. CONTRIBUINTE
                    Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);                   
                    //POSIÇÃO 127 A 140 - INSCRIÇÃO CONTRIBUINTE
                    Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);                     
                    //POSIÇÃO 141 A 142 - CODIGO DO TRIBUTO
                    Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);                    
                    //POSIÇÃO 143 A 150 - PERÍODO DA APURAÇÃO
                    Append_NumEsq(RowTransacao["data_apuracao"].ToString(), 8);                      
                    //POSIÇÃO 151 A 167 - NUMERO DE REFERENCIA
                    Append_NumEsq("0", 17);
                    //POSIÇÃO 168 A 182 - VALOR DO TRIBUTO
                    Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);                        
                    //POSIÇÃO 183 A 197 - VALOR OUTROS ENTIDADES
                    Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);                      
                    //POSIÇÃO 198 A 212 - ATM
                    Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);                            
                    //POSIÇÃO 213 A 220 - DATA VENCIMENTO
                    Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                    //POSIÇÃO 221 A 238 - USO FEBRABAN/CNAB - BRANCOS
                    Append_TxtDir(" ", 18);    
                    
                }                
                //POSIÇÃO 231 A 240 - OCORRENCIAS - PARA USO EXCLUSIVO DO BANCO
                Append_TxtDir(" ", 10);

                _Arquivo.AppendLine();
 


            }
            catch (Exception ex )
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Criar Transacao Tipo E. H. I . J. K. M e O - PE
        /// </summary>
        private void Transacao_PE_Tipo_E_H_I_J_K_M_O(DataRow RowTransacao)
        {
            // Writes segment O for barcode bills of types E, H, I, J, K, M and O. The date is
            // written twice, at offsets 91 and 99, and the amount at 107. seu_numero starts at
            // 122, where both return readers look for O lines. The widths add up to 240.
            try
            {
                string Nome_Fornecedor = string.Empty;
                string linha_digitavel = string.Empty;

                Nome_Fornecedor = Utility.RetiraCaracteresEspeciais(RowTransacao["nome_fornecedor"].ToString());
                // The bill line is zero-filled on the left to 48 characters. The four 11-character
                // blocks at 0, 12, 24 and 36 are kept, so the characters at offsets 11, 23, 35 and
                // 47 are dropped, leaving 44 characters for the barcode field.
                linha_digitavel = RowTransacao["codigo_barras"].ToString().PadLeft(48,'0');
                linha_digitavel = linha_digitavel.Substring(0,11)+ linha_digitavel.Substring(12,11)+ linha_digitavel.Substring(24,11)+ linha_digitavel.Substring(36,11);

                //POSIÇÃO 001 A 003 - CÓDIGO BANCO NA COMPENSAÇÃO
                _Arquivo.Append("748");                                                      
                //POSIÇÃO 004 A 007 - LOTE DO PAGAMENTO
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);           
                //POSIÇÃO 008 A 008 - TIPO DE REGISTRO = 3
                _Arquivo.Append("3");                                                        
                //POSIÇÃO 009 A 013 - NÚMERO SEQUENCIAL DO REGISTRO NO LOTE
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);            
                //POSIÇÃO 014 A 014 - CÓDIGO DE SEGMENTO DO REGISTRO DETALHE = O
                _Arquivo.Append("O");                                                       
                //POSIÇÃO 015 A 015 IN "0"
                _Arquivo.Append("0");
                //POSIÇÃO 016 A 017 - MOVIMENTO INCLUSÃO
                Append_NumEsq("0", 2);                                                      
                //POSIÇÃO 018 A 061 - CODIGO BARRAS
                Append_TxtDir(linha_digitavel, 44);                             
                //POSIÇÃO 062 A 091 - NOME FAVORECIDO
                Append_TxtDir(Nome_Fornecedor, 30);                           
                // POSIÇÃO 092 A 099 - VENCIMENTO
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);           
                // POSIÇÃO 100 A 107 - PAGAMENTO
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);            
                //POSIÇÃO 115 A 129 - VALOR
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);               
                //POSIÇÃO 130 A 149 - CODIGO SEU NUMERO - BRANCOS
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);                
                //POSIÇÃO 150 A 169 - USO FEBRABAN/CNAB - BRANCOS
                Append_TxtDir(" ", 20);                                                   
                //POSIÇÃO 170 A 240 - OCORRENCIAS - PARA USO EXCLUSIVO DO BANCO
                Append_TxtDir(" ", 78);

                _Arquivo.AppendLine();


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Função que realiza um append alinhado a direita
        /// </summary>
        private void Append_TxtDir(string texto, int tamanho)
        {
            // Writes text left-aligned: it trims, keeps the leftmost tamanho characters and fills
            // the rest with blanks. For example, "  ab " with width 4 gives "ab  " and "abcdef"
            // gives "abcd". A null texto throws, and every caller passes ToString() results.
            texto = texto.Trim();
            if (texto.Length > tamanho)
                texto = texto.Substring(0, tamanho);
            _Arquivo.Append(texto.PadRight(tamanho, ' '));
        }

        /// <summary>
        /// Função que realiza um append alinhado a esquerda
        /// </summary>
        private void Append_NumEsq(string texto, int tamanho)
        {
            // Writes numbers right-aligned: it trims, keeps the rightmost tamanho characters and
            // fills with zeros on the left. For example, "12345" with width 4 gives "2345" and "7"
            // gives "0007". Separators and letters are not removed, so the value has to be digits
            // only to stay numeric.
            texto = texto.Trim();

            if (texto.Length > tamanho)
            { texto = texto.Substring(texto.Length - tamanho, tamanho); }

            _Arquivo.Append(texto.PadLeft(tamanho, '0'));
        }

        /// <summary>
        /// Reads a payment file from the stream's current position and collects, from each detail
        /// line (type 3) of segment A, J, O or N, the first 8 characters of the seu_numero field. J
        /// lines carrying "52" at offsets 17 and 18 are skipped. The codes are joined with commas
        /// into text chunks. The result is an empty list when no line matches.
        /// </summary>
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            StreamReader srd = null;
            List<string> loAutenticacoes = null;
            try
            {
                loAutenticacoes = new List<string>();
                string Autenticacao = string.Empty;
                int Cont = 0;

                srd = new StreamReader(Arquivo);
                
                #region Ler arquivo

                while (!srd.EndOfStream)
                {
                    string linha_det = srd.ReadLine();
                    if (linha_det.Substring(7, 1) == "3")
                    {
                        switch (linha_det.Substring(13, 1))
                        {
                            case "A":
                            case "J":
                            case "O":
                            case "N":
                                {
                                    // "52" at offsets 17 and 18 is the code
                                    // Transacao_PE_Tipo_8_Q_J_52 writes there. The break leaves
                                    // the switch without adding either a code or a comma.
                                    if (linha_det.Substring(13, 1) == "J" && linha_det.Substring(17, 2) == "52")
                                    {
                                        break;
                                    }
                                    // The comma goes before every entry except the first one of a
                                    // chunk. Cont is reset after a flush, so no chunk starts with
                                    // a comma.
                                    if (Cont != 0)
                                    {
                                            Autenticacao += ",";
                                    }
                                    if (linha_det.Substring(13, 1) == "A")
                                    {
                                        // Each segment's 8 characters start where the writers
                                        // above place seu_numero: offset 73 for A, 182 for J, 122
                                        // for O and 17 for N.
                                        Autenticacao += linha_det.Substring(73, 8);
                                    }
                                    else if(linha_det.Substring(13, 1) == "J")
                                    {
                                        Autenticacao += linha_det.Substring(182, 8);
                                    }
                                    else if (linha_det.Substring(13, 1) == "O")
                                    {
                                        Autenticacao += linha_det.Substring(122, 8);
                                    }
                                    else if (linha_det.Substring(13, 1) == "N")
                                    {
                                        Autenticacao += linha_det.Substring(17, 8);
                                    }
                                    Cont++;
                                }
                                break;
                        }
                    }
                    // A chunk is closed once it passes 7991 characters. With 8-character codes, n
                    // codes take 9n-1 characters, so the first close happens at n = 889, when the
                    // chunk is exactly 8000 characters.
                    if(Autenticacao != "" && Autenticacao.Length>7991)
                    {
                        loAutenticacoes.Add(Autenticacao);

                        Autenticacao = string.Empty;
                        Cont = 0;
                    }
                }

                // Codes collected after the last close form the final, shorter chunk.
                if (Autenticacao != "")
                { 
                    loAutenticacoes.Add(Autenticacao);
                }

                 #endregion

                return loAutenticacoes;
            }
            catch (GoException oEx)
            {
                throw new GoException(oEx.Message);
            }
            catch (GoExceptionOperacional oEx)
            {
                throw new GoExceptionOperacional(oEx.Message);
            }
            catch (Exception oEx)
            {
                throw new Exception(oEx.Message);
            }
            finally
            {
                srd = null;
            }
        }




        /// <summary>
        /// Função que valida arquivo de retorno de pagamento eletrônico
        /// </summary>
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            // Validates a payment return after rewinding the stream. The header written by
            // Header_Arquivo_PE has "1" at offset 142, and a return file must carry "2" there
            // instead. On success Data_Arquivo is set from the header, so the caller can read it
            // afterwards. On failure only ErroValidacaoRetorno changes.
            try
            {
                oArquivo.Position = 0;
                StreamReader srd = new StreamReader(oArquivo);
                string linha = srd.ReadLine();
                if (linha.Substring(142, 1) != "2")
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
                    return false;
                }
                Data_Arquivo = Retorna_DataArquivo_Arq_Retorno(linha);
                return true;
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds "dd/MM/yyyy" from the ddMMyyyy at offsets 143 to 150. When the six characters at
        /// 151 are not blank, it appends " hh:mm:ss" built from them. The text is then parsed by
        /// Convert.ToDateTime with the current culture.
        /// </summary>
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            try
            {
                return Convert.ToDateTime(linhaHeader.Substring(143, 2) + "/" + linhaHeader.Substring(145, 2)
                        + "/" + linhaHeader.Substring(147, 4)
                        + ((linhaHeader.Substring(151, 6).Trim() != "") ? " " + linhaHeader.Substring(151, 2) + ":"
                                                                        + linhaHeader.Substring(153, 2) + ":"
                                                                        + linhaHeader.Substring(155, 2) : ""));
            }
            catch (GoException oEx)
            {
                throw new GoException(oEx.Message);
            }
            catch (GoExceptionOperacional oEx)
            {
                throw new GoExceptionOperacional(oEx.Message);
            }
            catch (Exception oEx)
            {
                throw new Exception(oEx.Message);
            }
        }

        /// <summary>
        /// Reads a payment return into one row per payment, keyed by the document number in Lancto.
        /// Each lot header sets the form of payment, which decides the segment read for that lot's
        /// details. Form 01, 41, 43, 03 or 45 reads segment A. Form 30, 31 or 47 reads segment J
        /// without code 52. Form 16 or 17 reads N, and form 11 reads O. Other detail lines are
        /// ignored, except Z, which only updates the previous row.
        /// </summary>
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            StreamReader srd = null;
            DataTable odtTransacao = null;
            try
            {
                srd = new StreamReader(Arquivo);

                int Numero_Documento = 0;
                int Remessa_Banco = 0;
                DateTime? Vencto = default(DateTime?);
                decimal Valor = 0;
                string Autenticacao = string.Empty;
                string Cod_Rejeicao_Banco = string.Empty;
                string Descricao_Rejeicao_Banco = string.Empty;
                bool Grava = false;
                bool Autentica = false;
                string Segmento_M_Barras = string.Empty;

                odtTransacao = new DataTable();
                odtTransacao.Columns.Add("IdArquivos_Retorno", typeof(Int32));
                odtTransacao.Columns.Add("Lancto", typeof(Int32));
                odtTransacao.Columns.Add("Remessa", typeof(Int32));  
                odtTransacao.Columns.Add("Vencto", typeof(DateTime));
                odtTransacao.Columns.Add("Valor", typeof(Decimal));
                odtTransacao.Columns.Add("Autenticacao", typeof(string));  
                odtTransacao.Columns.Add("Ocorrencia_Banco", typeof(string));
                odtTransacao.Columns.Add("Descricao_Ocorrencia", typeof(string));
                odtTransacao.Columns.Add("Nro_Documento", typeof(string));

                while (!srd.EndOfStream)
                {
                    string linha_det = srd.ReadLine();
                    // Document number, remittance number and authentication are reset on every
                    // line. A detail line that sets none of them adds a row with 0 as document
                    // number.
                    Autenticacao = null;
                    Numero_Documento = 0;
                    Remessa_Banco = 0;
                    if (linha_det.Substring(7, 1) == "1")
                    {
                        // Offsets 11 and 12 of a lot header hold the form of payment that
                        // Header_Lote_PE writes from forma_pagamento. It stays in force until the
                        // next lot header.
                        Segmento_M_Barras = linha_det.Substring(11, 2);
                    }
                    else if(linha_det.Substring(7, 1) == "3")
                    {
                        char ch = Convert.ToChar(linha_det.Substring(13, 1));
                        // A new payment segment clears the flag; it is set again only if this segment is stored.
                        if (ch == 'A' || ch == 'N' || ch == 'O' || (ch == 'J' && linha_det.Substring(17, 2) != "52"))
                            Autentica = false;
                        if ("01,41,43,03,45".Contains(Segmento_M_Barras) && ch == 'A')
                        {
                            // Document and remittance numbers are the first 8 and the next 6
                            // characters of the 20-character seu_numero field at offset 73. A
                            // blank part leaves 0.
                            if(linha_det.Substring(73,8).Trim() != "")
                             Numero_Documento = Convert.ToInt32(linha_det.Substring(73, 8));
                            if(linha_det.Substring(81, 6).Trim() != "")
                             Remessa_Banco = Convert.ToInt32(linha_det.Substring(81, 6));
                            Autenticacao = linha_det.Substring(134, 20).Trim();
                            // The real payment date at offset 154 is used when present. If it is
                            // blank or zeros, the scheduled date at offset 93, where the segment A
                            // writer puts data_pagto, is used instead. Both are ddMMyyyy.
                            if (linha_det.Substring(154, 8).Trim() != ""  && linha_det.Substring(154, 8) != "00000000")
                            { Vencto = Convert.ToDateTime(linha_det.Substring(154, 2) + "/" + linha_det.Substring(156, 2) + "/" + linha_det.Substring(158, 4)); }
                            else
                            { Vencto = Convert.ToDateTime(linha_det.Substring(93, 2) + "/" + linha_det.Substring(95, 2) + "/" + linha_det.Substring(97, 4)); }
                            if(linha_det.Substring(119, 15).Trim() != "")
                            Valor = Convert.ToDecimal(linha_det.Substring(119, 13) + "," +linha_det.Substring(132, 2));
                            // The 10 characters at offset 230 hold up to five two-character return
                            // codes. Descricao_Ocorrencias_Arq_Retorno expands them into text
                            // joined with "|".
                            Cod_Rejeicao_Banco = linha_det.Substring(230, 10).Trim();
                            Descricao_Rejeicao_Banco = Descricao_Ocorrencias_Arq_Retorno(Cod_Rejeicao_Banco);
                            Grava = true;
                        }
                        else if ("30,31,47".Contains(Segmento_M_Barras) && ch == 'J' && linha_det.Substring(17, 2) != "52")
                        {
                            // Segment J: both numbers come from seu_numero at offset 182, the
                            // payment date from offset 144, the amount from 152 and the
                            // authentication from 202.
                            if (linha_det.Substring(182, 8).Trim() != "")
                                Numero_Documento = Convert.ToInt32(linha_det.Substring(182, 8));
                            if (linha_det.Substring(190, 6).Trim() != "")
                                Remessa_Banco = Convert.ToInt32(linha_det.Substring(190, 6));
                            Vencto = Convert.ToDateTime(linha_det.Substring(144, 2) + "/" + linha_det.Substring(146, 2)
                                                                + "/" + linha_det.Substring(148, 4));
                            if (linha_det.Substring(152, 15).Trim() != "")    
                            Valor = Convert.ToDecimal(linha_det.Substring(152, 13) + "," + linha_det.Substring(165, 2));
                            Autenticacao = linha_det.Substring(202, 20).Trim();
                            Cod_Rejeicao_Banco = linha_det.Substring(230, 10).Trim();
                            Descricao_Rejeicao_Banco = Descricao_Ocorrencias_Arq_Retorno(Cod_Rejeicao_Banco);
                            Grava = true;
                        }
                        else if ("16,17".Contains(Segmento_M_Barras) && ch == 'N')
                        {
                            // Segment N: both numbers come from seu_numero at offset 17, the
                            // authentication from 37, the date from 87 and the amount from 95.
                            if (linha_det.Substring(17, 8).Trim() != "")
                                Numero_Documento = Convert.ToInt32(linha_det.Substring(17, 8));
                            if (linha_det.Substring(25, 6).Trim() != "")
                                Remessa_Banco = Convert.ToInt32(linha_det.Substring(25, 6));
                            Autenticacao = linha_det.Substring(37, 20).Trim();
                            Vencto = Convert.ToDateTime(linha_det.Substring(87, 2) + "/" + linha_det.Substring(89, 2)
                                                                   + "/" + linha_det.Substring(91, 4));
                            if (linha_det.Substring(95, 15).Trim() != "")    
                            Valor = Convert.ToDecimal(linha_det.Substring(95, 13) + "," + linha_det.Substring(108, 2));
                            Cod_Rejeicao_Banco = linha_det.Substring(230, 10).Trim();
                            Descricao_Rejeicao_Banco = Descricao_Ocorrencias_Arq_Retorno(Cod_Rejeicao_Banco);
                            Grava = true;
                        }
                        else if (Segmento_M_Barras == "11" && ch == 'O')
                        {
                            // Segment O: both numbers come from seu_numero at offset 122, the
                            // payment date from 99, the amount from 107 and the authentication
                            // from 142.
                            if (linha_det.Substring(122, 8).Trim() != "")
                            Numero_Documento = Convert.ToInt32(linha_det.Substring(122, 8));
                            if (linha_det.Substring(130, 6).Trim() != "")
                                Remessa_Banco = Convert.ToInt32(linha_det.Substring(130, 6));
                            Vencto = Convert.ToDateTime(linha_det.Substring(99, 2) + "/" + linha_det.Substring(101, 2)
                                                                  + "/" + linha_det.Substring(103, 4));
                            if (linha_det.Substring(107, 15).Trim() != "")    
                            Valor = Convert.ToDecimal(linha_det.Substring(107, 13) + "," + linha_det.Substring(120, 2));
                            Autenticacao = linha_det.Substring(142, 20).Trim();
                            Cod_Rejeicao_Banco = linha_det.Substring(230, 10).Trim();
                            Descricao_Rejeicao_Banco = Descricao_Ocorrencias_Arq_Retorno(Cod_Rejeicao_Banco);
                            Grava = true;
                        }
                        else if (ch == 'Z')
                        {
                            //pega a autenticação do segmento Z que esta em outra linha
                            if (odtTransacao.Rows.Count > 0 && Autentica)
                            {
                                // A Z line carries the authentication for the detail line just
                                // before it. It replaces that row's value, and is ignored when no
                                // row exists yet or that detail line was not stored.
                                odtTransacao.Rows[odtTransacao.Rows.Count - 1]["Autenticacao"] = linha_det.Substring(46, 57).Trim();
                            }
                            Grava = false;
                        }
                        else
                        { Grava = false; }

                        if (Grava)
                        {
                            Autentica = true;
                            // A document number that is zero or not yet in the table adds a new
                            // row. A repeated number merges into the existing row instead. For
                            // example, a first line with code "BD" followed by one with "00"
                            // leaves code "00" and the description "BD - …|00 - …". A later "AR"
                            // line then appends its description but keeps code "00".
                            if (Numero_Documento == 0 || odtTransacao.Select("Lancto = " + Numero_Documento.ToString()).Length == 0)
                            {
                                odtTransacao.Rows.Add(new object[] {id_Arquivo_Retorno, Numero_Documento, Remessa_Banco, Vencto, Valor,"", Cod_Rejeicao_Banco, Descricao_Rejeicao_Banco, Autenticacao});
                            }
                            else
                            {
                                // A "00" result replaces the stored remittance, date, amount and
                                // code with this line's values.
                                if (Cod_Rejeicao_Banco == "00")
                                {
                                    odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Remessa"] = Remessa_Banco;
                                    odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Vencto"] = Vencto;
                                    odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Valor"] = Valor;
                                    odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Ocorrencia_Banco"] = Cod_Rejeicao_Banco;
                                    DataRow dr = odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0];
                                    dr["Descricao_Ocorrencia"] = dr["Descricao_Ocorrencia"]?.ToString() + 
                                    ((string)odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Descricao_Ocorrencia"] == "" ? Descricao_Rejeicao_Banco : "|" + Descricao_Rejeicao_Banco);
                                }
                                else
                                {
                                    // A non-"00" result changes the stored code only while that
                                    // code is not "00". Its description is always appended after a
                                    // "|".
                                    if ((string)odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Ocorrencia_Banco"] != "00")
                                    {
                                        odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Ocorrencia_Banco"] = Cod_Rejeicao_Banco;
                                    }
                                    DataRow dr = odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0];
                                    dr["Descricao_Ocorrencia"] = dr["Descricao_Ocorrencia"]?.ToString() +
                                        ((string)odtTransacao.Select("Lancto = " + Numero_Documento.ToString())[0]["Descricao_Ocorrencia"] == "" ? Descricao_Rejeicao_Banco : "|" + Descricao_Rejeicao_Banco);
                                }
                            }
                        }
                    }
                }
                return odtTransacao;

            }
            catch (GoException oEx)
            {
                throw new GoException(oEx.Message);
            }
            catch (GoExceptionOperacional oEx)
            {
                throw new GoExceptionOperacional(oEx.Message);
            }
            catch (Exception oEx)
            {
                throw new Exception(oEx.Message);
            }
            finally
            {
                srd = null;
                if (odtTransacao != null)
                { odtTransacao.Dispose(); }
            }
        }

        /// <summary>
        /// Turns a run of two-character return codes into their descriptions joined with "|". For
        /// example, "00BD" gives "00 - Crédito ou débito efetuado|BD - Inclusão efetuada com
        /// sucesso". An empty or blank input returns an empty string.
        /// </summary>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            string TemplateRejeicoes = string.Empty;
            string Ocorrencia = string.Empty;
            // Reads two characters at a time until only blanks remain. An odd-length leftover
            // makes Substring throw. An unknown pair is reported as the bare code.
            while(ocorrencias.Trim() != "")
            {
                switch (ocorrencias.Substring(0,2))
                {
                    case "00":
                        Ocorrencia = "00 - Crédito ou débito efetuado";
                        break;
                    case "01":
                        Ocorrencia = "01 - Insuficiência de fundos - débito não efetuado";
                        break;
                    case "02":
                        Ocorrencia = "02 - Crédito ou débito cancelado pelo pagador/credor";
                        break;
                    case "03":
                        Ocorrencia = "03 - Débito autorizado pela agência - efetuado";
                        break;
                    case "11":
                        Ocorrencia = "11 - Agência/conta corrente/DV inválido";
                        break;
                    case "AA":
                        Ocorrencia = "AA - Controle inválido";
                        break;
                    case "AB":
                        Ocorrencia = "AB - Tipo de operação inválido";
                        break;
                    case "AC":
                        Ocorrencia = "AC - Tipo de serviço inválido";
                        break;
                    case "AD":
                        Ocorrencia = "AD - Forma de lançamento inválida";
                        break;
                    case "AE":
                        Ocorrencia = "AE - Tipo/número de inscrição inválido";
                        break;
                    case "AF":
                        Ocorrencia = "AF - Código de convênio inválido";
                        break;
                    case "AG":
                        Ocorrencia = "AG - Agência/conta corrente/DV inválido";
                        break;
                    case "AH":
                        Ocorrencia = "AH - Nº sequencial do registro no lote inválido";
                        break;
                    case "AI":
                        Ocorrencia = "AI - Código de segmento de detalhe inválido";
                        break;
                    case "AJ":
                        Ocorrencia = "AJ - Tipo de movimento inválido";
                        break;
                    case "AK":
                        Ocorrencia = "AK - Código da câmara de compensação do banco favorecido/depositário inválido";
                        break;
                    case "AL":
                        Ocorrencia = "AL - Código do banco favorecido ou depositário inválido";
                        break;
                    case "AM":
                        Ocorrencia = "AM - Agência mantenedora da conta corrente do favorecido inválida";
                        break;
                    case "AN":
                        Ocorrencia = "AN - Conta corrente/DV do favorecido inválido";
                        break;
                    case "AO":
                        Ocorrencia = "AO - Nome do favorecido não informado";
                        break;
                    case "AP":
                        Ocorrencia = "AP - Data lançamento inválido";
                        break;
                    case "AQ":
                        Ocorrencia = "AQ - Tipo/quantidade da moeda inválido";
                        break;
                    case "AR":
                        Ocorrencia = "AR - Valor do lançamento inválido";
                        break;
                    case "AS":
                        Ocorrencia = "AS - Aviso ao favorecido - identificação inválida";
                        break;
                    case "AT":
                        Ocorrencia = "AT - Tipo/número de inscrição do favorecido inválido";
                        break;
                    case "AU":
                        Ocorrencia = "AU - Logradouro do favorecido não informado";
                        break;
                    case "AV":
                        Ocorrencia = "AV -  Nº do local do favorecido não informado";
                        break;
                    case "AW":
                        Ocorrencia = "AW - Cidade do favorecido não informada";
                        break;
                    case "AX":
                        Ocorrencia = "AX - CEP/complemento do favorecido inválido";
                        break;
                    case "AY":
                        Ocorrencia = "AY - Sigla do estado do favorecido inválida";
                        break;
                    case "AZ":
                        Ocorrencia = "AZ - Código/nome do banco depositário inválido";
                        break;
                    case "BA":
                        Ocorrencia = "BA - Código/nome da agência depositária não informado";
                        break;
                    case "BB":
                        Ocorrencia = "BB - Seu número inválido";
                        break;
                    case "BC":
                        Ocorrencia = "BC - Nosso número inválido";
                        break;
                    case "BD":
                        Ocorrencia = "BD - Inclusão efetuada com sucesso";
                        break;
                    case "BE":
                        Ocorrencia = "BE - Alteração efetuada com sucesso";
                        break;
                    case "BF":
                        Ocorrencia = "BF - Exclusão efetuada com sucesso";
                        break;
                    case "BG":
                        Ocorrencia = "BG - Agência/conta impedida legalmente";
                        break;
                    case "BH":
                        Ocorrencia = "BH - Empresa não pagou salário";
                        break;
                    case "BI":
                        Ocorrencia = "BI - Falecimento do mutuário";
                        break;
                    case "BJ":
                        Ocorrencia = "BJ - Empresa não enviou remessa do mutuário";
                        break;
                    case "BK":
                        Ocorrencia = "BK - Empresa não enviou remessa no vencimento";
                        break;
                    case "BL":
                        Ocorrencia = "BL - Valor da parcela inválida";
                        break;
                    case "BM":
                        Ocorrencia = "BM - Identificação do contrato inválida";
                        break;
                    case "BN":
                        Ocorrencia = "BN - Operação de consignação incluída com sucesso";
                        break;
                    case "BO":
                        Ocorrencia = "BO - Operação de consignação alterada com sucesso";
                        break;
                    case "BP":
                        Ocorrencia = "BP - Operação de consignação excluída com sucesso";
                        break;
                    case "BQ":
                        Ocorrencia = "BQ - Operação de consignação liquidada com sucesso";
                        break;
                    case "CA":
                        Ocorrencia = "CA - Código de barras - código do banco inválido";
                        break;
                    case "CB":
                        Ocorrencia = "CB - Código de barras - código da moeda inválido";
                        break;
                    case "CC":
                        Ocorrencia = "CC - Código de barras - dígito verificador geral inválido";
                        break;
                    case "CD":
                        Ocorrencia = "CD - Código de barras - valor do título inválido";
                        break;
                    case "CE":
                        Ocorrencia = "CE - Código de barras - campo livre inválido";
                        break;
                    case "CF":
                        Ocorrencia = "CF - Valor do documento inválido";
                        break;
                    case "CG":
                        Ocorrencia = "CG - Valor do abatimento inválido";
                        break;
                    case "CH":
                        Ocorrencia = "CH - Valor do desconto inválido";
                        break;
                    case "CI":
                        Ocorrencia = "CI - Valor de mora inválido";
                        break;
                    case "CJ":
                        Ocorrencia = "CJ - Valor da multa inválido";
                        break;
                    case "CK":
                        Ocorrencia = "CK - Valor do IR inválido";
                        break;
                    case "CL":
                        Ocorrencia = "CL - Valor do ISS inválido";
                        break;
                    case "CM":
                        Ocorrencia = "CM - Valor do IOF inválido";
                        break;
                    case "CN":
                        Ocorrencia = "CN - Valor de outras deduções inválido";
                        break;
                    case "CO":
                        Ocorrencia = "CO - Valor de outros acréscimos inválido";
                        break;
                    case "CP":
                        Ocorrencia = "CP - Valor do INSS inválido";
                        break;
                    case "HA":
                        Ocorrencia = "HA - Lote não aceito";
                        break;
                    case "HB":
                        Ocorrencia = "HB - Inscrição da empresa inválida para o contrato";
                        break;
                    case "HC":
                        Ocorrencia = "HC - Convênio com a empresa inexistente/inválido para o contrato";
                        break;
                    case "HD":
                        Ocorrencia = "HD - Agência/conta corrente da empresa inexistente/inválido para o contrato";
                        break;
                    case "HE":
                        Ocorrencia = "HE - Tipo de serviço inválido para o contrato";
                        break;
                    case "HF":
                        Ocorrencia = "HF - Conta corrente da empresa com saldo insuficiente";
                        break;
                    case "HG":
                        Ocorrencia = "HG - Lote de serviço fora de sequência";
                        break;
                    case "HH":
                        Ocorrencia = "HH - Lote de serviço inválido";
                        break;
                    case "HI":
                        Ocorrencia = "HI - Arquivo não aceito";
                        break;
                    case "HJ":
                        Ocorrencia = "HJ - Tipo de registro inválido";
                        break;
                    case "HK":
                        Ocorrencia = "HK - Código remessa / retorno inválido";
                        break;
                    case "HL":
                        Ocorrencia = "HL - Versão de leiaute inválida";
                        break;
                    case "HM":
                        Ocorrencia = "HM - Mutuário não identificado";
                        break;
                    case "HN":
                        Ocorrencia = "HN - Tipo do benefício não permite empréstimo";
                        break;
                    case "HO":
                        Ocorrencia = "HO - Benefício cessado/suspenso";
                        break;
                    case "HP":
                        Ocorrencia = "HP - Benefício possui representante legal";
                        break;
                    case "HQ":
                        Ocorrencia = "HQ - Benefício é do tipo PA (pensão alimentícia)";
                        break;
                    case "HR":
                        Ocorrencia = "HR - Quantidade de contratos permitida excedida";
                        break;
                    case "HS":
                        Ocorrencia = "HS - Benefício não pertence ao banco informado";
                        break;
                    case "HT":
                        Ocorrencia = "HT - Início do desconto informado já ultrapassado";
                        break;
                    case "HU":
                        Ocorrencia = "HU - Número da parcela inválida";
                        break;
                    case "HV":
                        Ocorrencia = "HV - Quantidade de parcela inválida";
                        break;
                    case "HW":
                        Ocorrencia = "HW - Margem consignável excedida para o mutuário dentro do prazo do contrato";
                        break;
                    case "HX":
                        Ocorrencia = "HX - Empréstimo já cadastrado";
                        break;
                    case "HY":
                        Ocorrencia = "HY - Empréstimo inexistente";
                        break;
                    case "HZ":
                        Ocorrencia = "HZ - Empréstimo já encerrado";
                        break;
                    case "H1":
                        Ocorrencia = "H1 - Arquivo sem trailer";
                        break;
                    case "H2":
                        Ocorrencia = "H2 - Mutuário sem crédito na competência";
                        break;
                    case "H3":
                        Ocorrencia = "H3 - Não descontado – outros motivos";
                        break;
                    case "H4":
                        Ocorrencia = "H4 - Retorno de crédito não pago";
                        break;
                    case "H5":
                        Ocorrencia = "H5 - Cancelamento de empréstimo retroativo";
                        break;
                    case "H6":
                        Ocorrencia = "H6 - Outros motivos de glosa";
                        break;
                    case "H7":
                        Ocorrencia = "H7 - Margem consignável excedida para o mutuário acima do prazo do contrato";
                        break;
                    case "H8":
                        Ocorrencia = "H8 - Mutuário desligado do empregador";
                        break;
                    case "H9":
                        Ocorrencia = "H9 - Mutuário afastado por licença";
                        break;
                    case "PA":
                        Ocorrencia = "PA - PIX não efetivado";
                        break;
                    case "PB":
                        Ocorrencia = "PB - Transação interrompida devido a erro no PSP do Recebedor";
                        break;
                    case "PC":
                        Ocorrencia = "PC - Número da conta transacional encerrada no PSP do Recebedor";
                        break;
                    case "PD":
                        Ocorrencia = "PD - Tipo incorreto para a conta transacional especificada";
                        break;
                    case "PE":
                        Ocorrencia = "PE - Tipo de transação não é suportado/autorizado na conta transacional especificada";
                        break;
                    case "PF":
                        Ocorrencia = "PF - CPF/CNPJ do usuário recebedor não é consistente com o titular da conta transacional especificada";
                        break;
                    case "PG":
                        Ocorrencia = "PG - CPF/CNPJ do usuário recebedor incorreto";
                        break;
                    case "PH":
                        Ocorrencia = "PH - Ordem rejeitada pelo PSP do Recebedor";
                        break;
                    case "PI":
                        Ocorrencia = "PI - ISPB do PSP do Pagador inválido ou inexistente";
                        break;
                    case "PJ":
                        Ocorrencia = "PJ - Chave não cadastrada no DICT";
                        break;
                    case "PK":
                        Ocorrencia = "PK - QR Code inválido/vencido";
                        break;
                    case "PL":
                        Ocorrencia = "PL - Forma de iniciação inválida";
                        break;
                    case "PM":
                        Ocorrencia = "PM - Chave de pagamento inválida";
                        break;
                    case "PN":
                        Ocorrencia = "PN - Chave de pagamento não informada";
                        break;
                    case "TA":
                        Ocorrencia = "TA - Lote não aceito - totais do lote com diferença";
                        break;
                    case "YA":
                        Ocorrencia = "YA - Título não encontrado";
                        break;
                    case "YB":
                        Ocorrencia = "YB - Identificador registro opcional inválido";
                        break;
                    case "YC":
                        Ocorrencia = "YC - Código padrão inválido";
                        break;
                    case "YD":
                        Ocorrencia = "YD - Código de ocorrência inválido";
                        break;
                    case "YE":
                        Ocorrencia = "YE - Complemento de ocorrência inválido";
                        break;
                    case "YF":
                        Ocorrencia = "YF - Alegação já informada";
                        break;
                    case "ZA":
                        Ocorrencia = "ZA - Agência / Conta do Favorecido Substituída";
                        break;
                    case "ZB":
                        Ocorrencia = "ZB - Divergência entre o primeiro e último nome do beneficiário versus primeiro e último nome na Receita Federal";
                        break;
                    case "ZC":
                        Ocorrencia = "ZC - Confirmação de Antecipação de Valor";
                        break;
                    case "ZD":
                        Ocorrencia = "ZD - Antecipação parcial de valor";
                        break;
                    default:
                        // An unknown code is reported as the two characters alone. For example,
                        // "ZZ" appears as "ZZ" in the joined text.
                        Ocorrencia = ocorrencias.Substring(0, 2);
                        break;
                }
                TemplateRejeicoes = TemplateRejeicoes + (TemplateRejeicoes != "" ? "|" : "") + Ocorrencia;
                ocorrencias = ocorrencias.Remove(0, 2);
 
            }
            return TemplateRejeicoes;
        }


        #endregion
        #region "Cobrança"

        /// <summary>
        /// Builds a 400-character collection remittance for the header row whose id is id_Remessa.
        /// Movimento must hold Headers, Recibos and Mensagens tables. If no header matches, the [0]
        /// index throws. Exceptions are rethrown as new exceptions of the same type that carry only
        /// the message.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();

                _SequencialCobranca = 0;
                _idRemessa = id_Remessa;
                //Pega o header para identificar o tipo de remessa, número de arquivo e data de geração        
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);

                // The three steps must run in this order. Each record takes the next value of
                // _SequencialCobranca, which restarts at 0 above, so the header is 000001 and the
                // trailer carries the last number.
                HeaderCobranca();
                RegistrosTransacaoCobranca();
                TraillerCobranca();

                // tam_linha is set on the header row, and AcceptChanges then commits every pending
                // change of that table, not only this one.
                _drCobranca["tam_linha"] = 400;
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();
                return _oRemessaCobranca;
            }
            catch (GoException oEx)
            {
                throw new GoException(oEx.Message);
            }
            catch (GoExceptionOperacional oEx)
            {
                throw new GoExceptionOperacional(oEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void HeaderCobranca()
        {
            try
            {
                // Header record: fixed parts and values add up to
                // 1+1+7+2+15+5+14+31+3+15+8+8+7+273+4+6 = 400 characters. This holds when the
                // trimmed agency fits in 5 characters, the inscription in 14 and the file number
                // in 7, because PadLeft pads but never cuts.
                _SequencialCobranca = _SequencialCobranca + 1;
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append("REMESSA");
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.Append("COBRANCA".PadRight(15, ' '));
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(5, '0'));
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(14, '0'));
                _oRemessaCobranca.Append(" ".PadRight(31, ' '));
                _oRemessaCobranca.Append("748");
                _oRemessaCobranca.Append("SICREDI".PadRight(15, ' '));
                _oRemessaCobranca.Append(_data_gravacao.ToString("yyyyMMdd"));
                _oRemessaCobranca.Append(" ".PadRight(8, ' '));
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(7, '0'));
                _oRemessaCobranca.Append(" ".PadRight(273, ' '));
                _oRemessaCobranca.Append("2.00");
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void RegistrosTransacaoCobranca()
        {
            try
            {
                // Only receipts of this header are written. An exempt receipt (isento not 0) is
                // skipped without taking a sequence number, so numbering stays consecutive.
                foreach (DataRow oRecs in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
                {
                    if (Convert.ToInt32(oRecs["isento"]) == 0)
                    {
                        _SequencialCobranca = _SequencialCobranca + 1;
                        decimal Vr_Multa = 0;
                        string Cod_Dias_Vcto, Dt_Desconto, vr_desconto, Tipo_Cobranca;
                        decimal Vr_Titulo = 0;

                        // The interest amount is vr_juros, or vr_multadiaria when that is zero. It
                        // is printed with commas removed and zero-filled to 13. For example, 1.50
                        // prints as "1,50" under a comma-decimal culture and becomes
                        // "0000000000150".
                        Vr_Multa = Convert.ToDecimal(oRecs["vr_juros"]);
                        if (Vr_Multa == 0)
                            Vr_Multa = Convert.ToDecimal(oRecs["vr_multadiaria"]);

                        if (Vr_Multa != 0)
                            Cod_Dias_Vcto = Vr_Multa.ToString().Replace(",", "").PadLeft(13, '0');
                        else
                            Cod_Dias_Vcto = "0".PadLeft(13, '0');

                        // With a discount, its date is written as ddMMyy and its amount with
                        // commas removed, zero-filled to 13. Without one, six zeros and thirteen
                        // zeros take their place.
                        if (Convert.ToDecimal(oRecs["vr_desconto"]) != 0)
                        {
                            Dt_Desconto = Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyy");
                            vr_desconto = oRecs["vr_desconto"].ToString().Replace(",", "").PadLeft(13, '0');
                        }
                        else
                        {
                            Dt_Desconto = "000000";
                            vr_desconto = "0".PadRight(13, '0');
                        }

                        // Vr_Titulo stays 0 when vr_oferta_seguro is DBNull. It only decides, and
                        // supplies the amount for, the type 7 record below.
                        if (!Convert.IsDBNull(oRecs["vr_oferta_seguro"]))
                            Vr_Titulo = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);

                        // Receipts printed by the bank are marked "A" and the others "B". Only "A"
                        // receipts with occurrence 01 get the type 5 message records.
                        bool Impr_Banco = Convert.ToBoolean(oRecs["impr_banco"]);

                        if(Impr_Banco)
                        { Tipo_Cobranca = "A"; }
                        else
                        { Tipo_Cobranca = "B"; }

                        // Occurrence defaults to "01". It becomes "02" when the header's
                        // Ocorrencia_Remessa is "B". It becomes "09", with charge type "A", when
                        // param_enviar_protesto is "6", and this last test overrides the "B" case.
                        string ocorrencia = "01";
                        if(_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                        { ocorrencia = "02"; }

                        string tipo_cobranca = "G";
                        if (oRecs["param_enviar_protesto"].ToString() == "6")
                        { ocorrencia = "09";  tipo_cobranca = "A"; }

                        // Detail layout: the nosso número starts at offset 47, the occurrence at
                        // 108, the receipt at 110, the due date (ddMMyy) at 120, the amount at 126
                        // and the payer name at 234. These are the offsets Recibos_Remetidos reads
                        // back. The widths add up to 400 when each value fits its field and the
                        // inscription type is a single character.
                        _oRemessaCobranca.Append("1");
                        _oRemessaCobranca.Append("A");
                        _oRemessaCobranca.Append("A");
                        _oRemessaCobranca.Append("A");
                        _oRemessaCobranca.Append(" ".PadRight(12, ' '));
                        _oRemessaCobranca.Append("A");
                        _oRemessaCobranca.Append("A");
                        _oRemessaCobranca.Append("A");
                        _oRemessaCobranca.Append(" ".PadRight(28, ' '));
                        _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadRight(9, ' '));
                        _oRemessaCobranca.Append(" ".PadRight(6, ' '));
                        _oRemessaCobranca.Append(_data_gravacao.ToString("yyyyMMdd"));
                        _oRemessaCobranca.Append(" ");
                        _oRemessaCobranca.Append("N");                       
                        _oRemessaCobranca.Append(" ");
                        _oRemessaCobranca.Append(Tipo_Cobranca);                       
                        _oRemessaCobranca.Append("00");
                        _oRemessaCobranca.Append("00");
                        _oRemessaCobranca.Append(" ".PadRight(4, ' '));
                        _oRemessaCobranca.Append("0".PadRight(10, '0'));
                        // The fine percentage loses its commas and is zero-filled to 4. For
                        // example, "2,00" becomes "0200".
                        _oRemessaCobranca.Append(oRecs["perc_multa"].ToString().Replace(",", "").PadLeft(4, '0'));
                        _oRemessaCobranca.Append(" ".PadRight(12, ' '));
                        _oRemessaCobranca.Append(ocorrencia);
                        _oRemessaCobranca.Append(oRecs["recibo"].ToString().Trim().PadLeft(10, '0'));
                        _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyy"));
                        _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));
                        _oRemessaCobranca.Append(" ".PadRight(9, ' '));

                        _oRemessaCobranca.Append(tipo_cobranca);                         
                        _oRemessaCobranca.Append("N");
                        _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
                        // PadLeft runs before Trim, so "6" becomes "06".
                        _oRemessaCobranca.Append(oRecs["param_enviar_protesto"].ToString().PadLeft(2, '0').Trim());
                        _oRemessaCobranca.Append(oRecs["param_dias_protesto"].ToString().PadLeft(2, '0').Trim());
                        _oRemessaCobranca.Append(Cod_Dias_Vcto);
                        _oRemessaCobranca.Append(Dt_Desconto);
                        _oRemessaCobranca.Append(vr_desconto);
                        _oRemessaCobranca.Append("0".PadRight(13, '0'));
                        _oRemessaCobranca.Append("0".PadRight(13, '0'));
                        _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().Trim());
                        _oRemessaCobranca.Append("0");
                        _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(14, '0'));
                        _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_sacado"].ToString()).ToUpper().PadRight(40, ' '));
                        _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40));
                        _oRemessaCobranca.Append("0".PadLeft(5, '0'));
                        _oRemessaCobranca.Append("0".PadLeft(6, '0'));
                        _oRemessaCobranca.Append(" ");
                        _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));
                        _oRemessaCobranca.Append("0".PadLeft(5, '0'));

                        // With a beneficiary inscription, the inscription (14 characters) and the
                        // name (41) are written. Without one, 55 blanks keep the same width.
                        if (!Convert.IsDBNull(oRecs["nro_inscricao_benef"]))
                        {
                            _oRemessaCobranca.Append(oRecs["nro_inscricao_benef"].ToString().PadLeft(14, '0'));
                            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_benef"].ToString()).PadRight(41, ' ').Substring(0, 41));
                        }
                        else
                        {
                            _oRemessaCobranca.Append(" ".PadRight(14, ' '));
                            _oRemessaCobranca.Append(" ".PadRight(41, ' '));
                        }
                            
                        _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));

                        // The follow-up records come in a fixed order, each taking the next
                        // sequence number: type 5 messages (bank-printed new entries only), then
                        // type 6 beneficiary, then type 7 second discount.
                        if (Impr_Banco && ocorrencia == "01")
                            ReciboSacadoCobranca(oRecs);

                        if (!Convert.IsDBNull(oRecs["nro_inscricao_benef"]))
                            RegistroSacadorCobranca(oRecs);

                        // vr_desconto here is the 13-digit text built above, so its value is
                        // positive whenever a discount was set. Combined with a positive
                        // vr_oferta_seguro, this adds a type 7 record that carries Vr_Titulo as
                        // its amount.
                        if (Convert.ToDecimal(vr_desconto) > 0 && Vr_Titulo > 0)
                            RegistroDesconto_2_3(oRecs, Vr_Titulo);



                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void ReciboSacadoCobranca(DataRow oRecs)
        {
            string[] msgs = new string[] { "", "", "", "" };
            // Writes the receipt's type 5 records. The first record holds a blank line, the unit
            // line, the holder-name line and a blank line. Then the Mensagens rows of type 0 for
            // this receipt follow four lines per record. For example, with origem "1" and five
            // messages, record two holds the heading plus messages 1 to 3, and record three holds
            // messages 4 and 5 and two blank lines.
            int Recibo = Convert.ToInt32(oRecs["recibo"]);
            int Cont_Linhas = 0;
            msgs[1] = "   " + oRecs["leg_unidade"].ToString().Trim() + " " + oRecs["bloco"].ToString().Trim() + " " + oRecs["unidade"].ToString().Trim();
            // The unit text is blank-filled to 30 characters before the receipt label, and the
            // result to 50 before the issue label. This places both labels at fixed columns unless
            // the earlier text is already longer.
            msgs[1] = msgs[1].PadRight(30, ' ') + "     RECIBO: " + oRecs["recibo"].ToString().PadLeft(8, '0');
            msgs[1] = msgs[1].PadRight(50, ' ') + "    EMISSAO: " + oRecs["emissao"].ToString().PadLeft(8, '0');

            msgs[2] = "   " + oRecs["leg_condomino"].ToString().Trim() + " " + oRecs["nome_sacado"].ToString().Trim();

            // Message numbering restarts for each receipt, so its first type 5 record is numbered
            // 01 to 04.
            _linhaMsg = 0;

            RegistroInformativoCobranca(msgs, oRecs);
            //Mensagens do Recibo
            msgs[0] = msgs[1] = msgs[2] = msgs[3] = " ".PadRight(10, ' ');
            // Slot 0 is reserved for the heading, so messages fill slots 1 to 3 of the first
            // message record. Every slot starts with 10 blanks, and each message is appended after
            // them.
            Cont_Linhas = 1;
            if (oRecs["origem"].ToString() == "1")
                msgs[0] = " ".PadRight(25, ' ') + "DISCRIMINAÇÃO DAS VERBAS";


            // Messages are taken in nro_item order.
            foreach (DataRow oMsg in _odsRemessaCobranca.Tables["Mensagens"].Select("recibo = " + Recibo.ToString() + "and tipo = 0 ", "nro_item"))
            {
                msgs[Cont_Linhas] = msgs[Cont_Linhas] + oMsg["msg"].ToString();
                Cont_Linhas = Cont_Linhas + 1;
                // Four lines make a full record. It is written, and the slots are reset to 10
                // blanks starting from slot 0.
                if (Cont_Linhas == 4)
                {
                    RegistroInformativoCobranca(msgs, oRecs);
                    msgs[0] = msgs[1] = msgs[2] = msgs[3] = " ".PadRight(10, ' ');
                    Cont_Linhas = 0;
                }
            }

            // A part-filled record is still written. Its unused slots stay 10 blanks, which are
            // padded to 80.
            if(Cont_Linhas != 0)
                RegistroInformativoCobranca(msgs, oRecs);

        }

        private void RegistroInformativoCobranca(string[] msgs, DataRow oRecs)
        {
            // Type 5 record: 1+1+5, the trimmed nosso número, then 2+1, then four lines of 2+80
            // characters, then 47+6. This makes 400 characters when the nosso número is 9
            // characters long. The two-digit line numbers continue from _linhaMsg.
            _SequencialCobranca = _SequencialCobranca + 1;
            _oRemessaCobranca.Append("5");
            _oRemessaCobranca.Append("E");
            _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(5, '0'));
            _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim());
            _oRemessaCobranca.Append("  ");
            _oRemessaCobranca.Append("A");

            for (int i = 0; i < 4; i++)
            {
                _linhaMsg++;
                _oRemessaCobranca.Append(_linhaMsg.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msgs[i]).PadRight(80, ' '));
            }

            _oRemessaCobranca.Append(" ".PadRight(47, ' '));
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }

        private void RegistroSacadorCobranca(DataRow oRecs)
        {
            // Type 6 beneficiary record. The widths add up to 1+15+10+5+14+41+45+20+8+2+233+6 =
            // 400 when the receipt, inscription and CEP fit their padded widths.
            _SequencialCobranca = _SequencialCobranca + 1;
            _oRemessaCobranca.Append("6");
            _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadRight(15, ' '));
            _oRemessaCobranca.Append(oRecs["recibo"].ToString().Trim().PadLeft(10, '0'));
            _oRemessaCobranca.Append("0".PadLeft(5, '0'));
            _oRemessaCobranca.Append(oRecs["nro_inscricao_benef"].ToString().PadLeft(14, '0'));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_benef"].ToString()).PadRight(41, ' ').Substring(0, 41));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["Endereco_benef"].ToString()).PadRight(45, ' ').Substring(0, 45));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_benef"].ToString()).PadRight(20, ' ').Substring(0, 20));
            _oRemessaCobranca.Append(oRecs["cep_benef"].ToString().PadLeft(8, '0'));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["estado_benef"].ToString()).PadRight(2, ' '));
            _oRemessaCobranca.Append(" ".PadRight(233, ' '));
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }

        private void RegistroDesconto_2_3(DataRow oRecs, decimal vr_desconto2)
        {
            // Type 7 second-discount record, written only for a positive amount. The widths add up
            // to 1+15+10+14+14+6+13+6+13+302+6 = 400.
            if (vr_desconto2 > 0)
            {
                _SequencialCobranca = _SequencialCobranca + 1;
                string DataDesconto2 = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
                // The ddMMyyyy date is cut to ddMMyy by keeping only the last two digits of the
                // year.
                DataDesconto2 = DataDesconto2.Substring(0, 2) + DataDesconto2.Substring(2, 2) + DataDesconto2.Substring(6, 2);
                _oRemessaCobranca.Append("7");
                _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadRight(15, ' '));
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().Trim().PadLeft(10, '0'));
                _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(14, '0'));

                if(!Convert.IsDBNull(oRecs["nro_inscricao_benef"]))
                    _oRemessaCobranca.Append(oRecs["nro_inscricao_benef"].ToString().PadLeft(14, '0'));
                else
                    _oRemessaCobranca.Append(" ".PadRight(14, ' '));

                _oRemessaCobranca.Append(DataDesconto2);
                _oRemessaCobranca.Append(vr_desconto2.ToString().Replace(",", "").PadLeft(13, '0'));
                _oRemessaCobranca.Append("000000");
                _oRemessaCobranca.Append("0000000000000");
                _oRemessaCobranca.Append(" ".PadRight(302, ' '));
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
        }

        private void TraillerCobranca()
        {
            // Trailer record: 1+1+3+5+384+6 = 400 characters. Its sequence number is the total
            // count of records in the file.
            _SequencialCobranca = _SequencialCobranca + 1;
            _oRemessaCobranca.Append("9");
            _oRemessaCobranca.Append("1");
            _oRemessaCobranca.Append("748");
            _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(5, '0'));
            _oRemessaCobranca.Append(" ".PadRight(384, ' '));
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));

        }

        public object Recibos_Remetidos(string arq_remessa)
        {
            // Reads back a 400-character remittance as written by Gerar_Remessa_Cobranca, skipping
            // the first (header) line. Each detail whose offsets 50 to 53 are not "0000" becomes
            // an array: "0", receipt (110), nosso número (47), amount (126), "62", payer name
            // (234), "00", due date as dd/MM/20yy (120) and "000000". A detail with "0000" there
            // adds the 8 characters at offset 54 to a second list. The first list is returned when
            // it has any entry, and the second otherwise.
            List<string[]> loRemessas = new List<string[]>();
            List<string> loRemessasPIX = new List<string>();
            string Linha = null;
            int Linha_Processada = 62; //Identifica que linha do arquivo leu            
            StringReader srd = new StringReader(arq_remessa);

           Linha = srd.ReadLine();
            if (Linha != null)
            {
                while ((Linha = srd.ReadLine()) != null)
                {
                    if (Linha.Substring(0, 1) == "1")
                    {
                        if(Linha.Substring(50,4) == "0000")
                        {
                            loRemessasPIX.Add(Linha.Substring(54, 8));
                        }
                        else
                        {
                            loRemessas.Add(new string[] { "0", Linha.Substring(110, 10),
                            Linha.Substring(47, 9), Linha.Substring(126, 13), Linha_Processada.ToString(), Linha.Substring(234, 40), "00", Linha.Substring(120, 2)
                            + "/" + Linha.Substring(122, 2) + "/20" + Linha.Substring(124, 2), "000000" });
                        }
                    }
                }
            }
            if (loRemessas.Count > 0)
                return loRemessas;
            else
                return loRemessasPIX;
        }

        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            // Automatic debit return is not handled for this bank, and every call throws.
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        #endregion
        #region Membros não suportados
        // Layouts this bank has no implementation of here: every such member of the interface
        // throws NotSupportedException (the library's convention, see Somapay).
        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();

        public DataTable LerArquivo(Stream Arquivo) => throw new NotSupportedException();

        public DataSet LerArquivo_CredSalario(Stream Arquivo) => throw new NotSupportedException();

        public DataSet LerArquivo_DebitoCC(Stream Arquivo) => throw new NotSupportedException();

        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();

        public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();

        public bool Valida_Arq_Retorno_PIX(Stream oArquivo) => throw new NotSupportedException();
        #endregion
    }
}
