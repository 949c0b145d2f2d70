/*
 * Parses bank statement files in two fixed-width layouts, 200 and 240 characters per line, into a
 * DataSet with a "header" table and a "transacao" table. Both statement readers map their record
 * types to 0 for opening balance, 1 for movement and 2 for closing balance.
 * Montar_Arquivo_DebitoCC writes 150-character A/E/Z debit records at the offsets that
 * LerArquivo_DebitoCC reads back, so the two must change together. The DataRow[] overload of
 * LerRetornoCobranca totals collection return rows into the shared _odsBaixa tables, which must
 * already exist, while the StringBuilder overload fills _odsBaixa through a reader chosen by
 * _Tamanho_Linha.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Collections.Generic;

#region Classe Bradesco

namespace BancosTelmerix
{
    /// <summary>
    ///  Classe do banco Bradesco
    /// </summary>
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Método para leitura de arquivo de conciliação bancária no tamanho 200 (Cnab400)
        /// </summary>
        /// <param name="Arquivo"> Arquivo para leitura </param>
        private DataSet LerArquivo_Conciliacao_200(Stream Arquivo)
        {
            // Field values live in locals outside the loop, so a field that a record type does not
            // read keeps its value from the previous line. Agency, account, sign and account code
            // are read only on opening-balance lines and carry into the movement and closing lines
            // after them.
            StreamReader oStream = null;
            DataSet _odsConciliacao = null;
            string wLinha = string.Empty;
            string wBanco = string.Empty;
            string wData_Arquivo = string.Empty;
            string wNumeroArquivo = string.Empty;
            string wTipoRegistro = string.Empty;
            string wAgencia = string.Empty;
            string wContaCorrente = string.Empty;
            string wDebitoCredito = string.Empty;
            string wCodigoConta = string.Empty;
            string wCatLanc = string.Empty;
            string wCodLanc = string.Empty;
            string wHistorico = string.Empty;
            string wDcto = string.Empty;
            string wData = string.Empty;
            string wValorTransacao = string.Empty;
            string wSeqRegistro = string.Empty;
            string wTipoConta = string.Empty;
            int wTamanho = 0;

            try
            {
                _odsConciliacao = new DataSet();

                # region Definição Colunas HEADER
                // The header table gets at most one row, from the first line, and only when that
                // line's record type is "0".
                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("BANCO");
                dtHeader.Columns.Add("DATA_ARQUIVO", System.Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("TAMANHO");
                #endregion

                #region Definição Colunas Transacoes

                // ID is filled by the table itself, starting at 1 and rising by 1 per added row,
                // which is why each row array passes null in its first slot.
                DataTable dtTransacoes = new DataTable();
                dtTransacoes.TableName = "transacao";
                dtTransacoes.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtTransacoes.Columns["ID"].AutoIncrement = true;
                dtTransacoes.Columns["ID"].AutoIncrementStep = 1;
                dtTransacoes.Columns["ID"].AutoIncrementSeed = 1;
                // Both statement readers build this same column list. Rows are added from object
                // arrays by position, so the order here decides which value lands in which column.
                dtTransacoes.Columns.Add("BANCO");
                dtTransacoes.Columns.Add("AGENCIA");
                dtTransacoes.Columns.Add("DAC_AGENCIA");
                dtTransacoes.Columns.Add("CONTA_CORRENTE");
                dtTransacoes.Columns.Add("DAC_CONTA_CORRENTE");
                dtTransacoes.Columns.Add("NUMERO_ARQUIVO");
                dtTransacoes.Columns.Add("TIPO_REGISTRO");
                dtTransacoes.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
                dtTransacoes.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                dtTransacoes.Columns.Add("SINAL");
                dtTransacoes.Columns.Add("CATEGORIA");
                dtTransacoes.Columns.Add("CODIGO");
                dtTransacoes.Columns.Add("HISTORICO");
                dtTransacoes.Columns.Add("DOCTO");
                dtTransacoes.Columns.Add("SEQ_REGISTRO");
                #endregion

                oStream = new StreamReader(Arquivo);
                // Only this first line has its length checked. Later lines are read at fixed
                // offsets without a length check.
                wLinha = oStream.ReadLine();

                // An empty stream gives a null first line, so reading Length throws before any
                // format check is made.
                if (wLinha.Length != 200)
                {
                    // The message carries the actual length; a 240-column file, for example, is
                    // reported as "(240)".
                    throw new Exception("Tamanho do registro inválido (" + wLinha.Length.ToString() + ")");
                }

                // Zero-based offsets 9-10 must hold "04" and offsets 11-25 the statement literal
                // once trimmed, so a 200-character file of another kind is rejected here.
                if (wLinha.Substring(9, 2).Trim() != "04" || wLinha.Substring(11, 15).Trim() != "EXTRATO C/C")
                {
                    throw new Exception("O arquivo informado não é válido para conciliação bancária");
                }

                # region Captura HEADER

                // A first line that passes the checks but does not start with "0" leaves the
                // header table empty and wBanco empty, and every transaction row then carries an
                // empty bank.
                if (wLinha.Substring(0, 1).Trim() == "0")
                {
                    // Header offsets: bank code is 3 characters at 76 and the file date is 6
                    // characters, ddMMyy, at 94.
                    wBanco = wLinha.Substring(76, 3).Trim();
                    wData_Arquivo = wLinha.Substring(94, 6).Trim();
                    // This is the first line's length, already known to be 200 at this point.
                    wTamanho = wLinha.Length;

                    // The ddMMyy value becomes "dd/MM/20yy" before Convert.ToDateTime, which
                    // parses with the current culture, so a day-first culture is needed; "150324"
                    // becomes "15/03/2024". Two-digit years always map into the 2000s.
                    DateTime Data_arq = Convert.ToDateTime(wData_Arquivo.Substring(0, 2) + "/" + wData_Arquivo.Substring(2, 2) + "/" + "20" + wData_Arquivo.Substring(4, 2));

                    dtHeader.Rows.Add(new object[] {
                        wBanco, 
                        Data_arq,
                        wTamanho});
                }
                #endregion

                #region Captura detalhe

                // Every remaining line is read until the end of the stream. A blank or short line
                // makes the fixed-offset Substring calls throw, which ends the whole read.
                while (!oStream.EndOfStream)
                {
                    wLinha = oStream.ReadLine();

                    // Only lines that start with "1" and whose character at offset 185 is not "1"
                    // are processed. Header, trailer and other lines are skipped with no effect.
                    if (wLinha.Substring(0, 1).Trim() == "1" && wLinha.Substring(185, 1).Trim() != "1")
                    {
                        // The type at offset 41 decides which fields are refreshed: "0" is an
                        // opening balance, "1" a movement and "2" a closing balance.
                        wTipoRegistro = wLinha.Substring(41, 1).Trim();

                        if (wTipoRegistro == "0") // Saldo inicial da conta corrente
                        {
                            // Category, code and document are cleared so that an opening-balance
                            // row does not inherit them from a movement line read before it.
                            wCatLanc = "";
                            wCodLanc = "";
                            wDcto = "";
                            wHistorico = "SALDO INICIAL";
                            wAgencia = wLinha.Substring(17, 4).Trim();
                            wContaCorrente = wLinha.Substring(34, 6).Trim();
                            wDebitoCredito = wLinha.Substring(40, 1).Trim();
                            wCodigoConta = wLinha.Substring(42, 5).Trim();
                            // The account type at offset 25 is read only on balance lines. It only
                            // decides the suffix added to the balance label.
                            wTipoConta = wLinha.Substring(25, 4).Trim();

                            // "1051" adds the savings suffix, "0705" keeps the plain label, and
                            // every other value gets the investments suffix.
                            if (wTipoConta == "1051")
                            {
                                wHistorico = wHistorico.Trim() + " ( POUPANÇA )";
                            }
                            else if (wTipoConta != "0705")
                            {
                                wHistorico = wHistorico.Trim() + " ( INVESTIMENTOS )";
                            }
                        }
                        else if (wTipoRegistro == "1") // Movimento da conta corrente
                        {
                            wCatLanc = wLinha.Substring(42, 3).Trim();    // Banco de onde partiu o lançameto (caso crédito)
                            wCodLanc = wLinha.Substring(45, 4).Trim();  // Codigo de lançamento
                            wDcto = wLinha.Substring(74, 6).Trim();     // Numero do Documento
                            // Apostrophes become spaces before trimming, so the stored history
                            // never contains a single quote.
                            wHistorico = wLinha.Substring(49, 25).Replace("'", " ").Trim(); // Historico
                        }
                        else if (wTipoRegistro == "2") //Saldo final da conta corrente
                        {
                            wCatLanc = "";
                            wCodLanc = "";
                            wDcto = "";
                            wHistorico = "SALDO FINAL";
                            // The closing line refreshes only the account type. Agency and account
                            // still come from the last opening-balance line.
                            wTipoConta = wLinha.Substring(25, 4).Trim();

                            if (wTipoConta == "1051")
                            {
                                wHistorico = wHistorico.Trim() + " ( POUPANÇA )";
                            }
                            else if (wTipoConta != "0705")
                            {
                                wHistorico = wHistorico.Trim() + " ( INVESTIMENTOS )";
                            }
                        }

                        // These four fields are read for every processed line, whatever its type.
                        // A line of an unknown type must therefore still hold a valid date and
                        // amount, or parsing throws before the row filter below.
                        wData = wLinha.Substring(80, 6).Trim();          // Data do Lançamento
                        wValorTransacao = wLinha.Substring(90, 14).Trim();  // Valor da transação
                        wSeqRegistro = wLinha.Substring(104, 1).Trim();     // Numero Registro no arquivo
                        // The file number is taken from each detail line, not from the header.
                        wNumeroArquivo = wLinha.Substring(194, 6).Trim();    // Número do arquivo

                        // The same ddMMyy to "dd/MM/20yy" conversion as the header date, again
                        // relying on a day-first current culture.
                        DateTime wDataTransacao = Convert.ToDateTime(wData.Substring(0, 2) + "/" + wData.Substring(2, 2) + "/" + "20" + wData.Substring(4, 2));
                        // The 14-digit amount has two implied decimals: "00000000012345" parses to
                        // 12345 and becomes 123.45. A blank field makes Convert.ToDecimal throw.
                        decimal wValor = Convert.ToDecimal(wValorTransacao) / 100;

                        // Lines of any other type get through the parsing above but add no row.
                        if (wTipoRegistro == "0" || wTipoRegistro == "1" || wTipoRegistro == "2") // Somente adiciona na tabela de transações linhas de Saldo Inicial, Movimento ou Saldo Final
                        {
                            // Values go into the columns by position. The account code therefore
                            // lands in NUMERO_ARQUIVO, the sign in DAC_CONTA_CORRENTE, the
                            // character at offset 104 in SINAL and the file number in
                            // SEQ_REGISTRO. DAC_AGENCIA is always empty in this layout.
                            dtTransacoes.Rows.Add(new object[] { 
                            null, 
                            wBanco,
                            wAgencia,
                            "",
                            wContaCorrente,
                            wDebitoCredito,
                            wCodigoConta,
                            wTipoRegistro,
                            wDataTransacao,
                            wValor,
                            wSeqRegistro, 
                            wCatLanc,
                            wCodLanc,
                            wHistorico,
                            wDcto,                            
                            wNumeroArquivo });
                        }
                    }
                }
                #endregion

                // The tables are attached only after every line has parsed, so a failing line
                // aborts the whole read with no partial result.
                _odsConciliacao.Tables.Add(dtHeader);
                _odsConciliacao.Tables.Add(dtTransacoes);

                return _odsConciliacao;
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception that carries only the
                // original message, so format checks and parse errors look alike to callers.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The reader is closed whether parsing succeeded or not. Closing a StreamReader
                // also closes the stream the caller passed in.
                if (oStream != null)
                {
                    oStream.Close(); oStream.Dispose();
                }
                if (_odsConciliacao != null)
                {
                    _odsConciliacao.Dispose();
                }
            }
        }

        /// <summary>
        /// Método para leitura de arquivo de conciliação bancária no tamanho 240 (Cnab240)
        /// </summary>
        /// <param name="Arquivo"> Arquivo para leitura </param>
        private DataSet LerArquivo_Conciliacao_240(Stream Arquivo)
        {
            // As in the 200-column reader, field locals persist across lines. Agency, its check
            // digit, account, sign and account code are set only on record type 1 and carry into
            // the detail and trailer lines after it.
            StreamReader oStream = null;
            DataSet _odsConciliacao = null;
            string wLinha = string.Empty;
            string wBanco = string.Empty;
            string wData_Arquivo = string.Empty;
            string wNumeroArquivo = string.Empty;
            string wTipoRegistro = string.Empty;
            string wAgencia = string.Empty;
            string wDacAgencia = string.Empty;
            string wContaCorrente = string.Empty;
            string wDebitoCredito = string.Empty;
            string wCodigoConta = string.Empty;
            string wCatLanc = string.Empty;
            string wCodLanc = string.Empty;
            string wHistorico = string.Empty;
            string wDcto = string.Empty;
            string wData = string.Empty;
            string wValorTransacao = string.Empty;
            string wSeqRegistro = string.Empty;
            int wTamanho = 0;
            int wNumRegteste = 0;
            string wTipoConta = string.Empty;

            try
            {
                // Starts empty so that a file without a "0" header takes the default document
                // offset and skips the linked-balance row on closing lines.
                wTipoConta = String.Empty;

                _odsConciliacao = new DataSet();

                # region Definição Colunas HEADER
                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("BANCO");
                dtHeader.Columns.Add("DATA_ARQUIVO", System.Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("TAMANHO");
                #endregion

                #region Definição Colunas Transacoes

                DataTable dtTransacoes = new DataTable();
                dtTransacoes.TableName = "transacao";
                dtTransacoes.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtTransacoes.Columns["ID"].AutoIncrement = true;
                dtTransacoes.Columns["ID"].AutoIncrementStep = 1;
                dtTransacoes.Columns["ID"].AutoIncrementSeed = 1;
                dtTransacoes.Columns.Add("BANCO");
                dtTransacoes.Columns.Add("AGENCIA");
                dtTransacoes.Columns.Add("DAC_AGENCIA");
                dtTransacoes.Columns.Add("CONTA_CORRENTE");
                dtTransacoes.Columns.Add("DAC_CONTA_CORRENTE");
                dtTransacoes.Columns.Add("NUMERO_ARQUIVO");
                dtTransacoes.Columns.Add("TIPO_REGISTRO");
                dtTransacoes.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
                dtTransacoes.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                dtTransacoes.Columns.Add("SINAL");
                dtTransacoes.Columns.Add("CATEGORIA");
                dtTransacoes.Columns.Add("CODIGO");
                dtTransacoes.Columns.Add("HISTORICO");
                dtTransacoes.Columns.Add("DOCTO");
                dtTransacoes.Columns.Add("SEQ_REGISTRO");
                #endregion

                oStream = new StreamReader(Arquivo);
                wLinha = oStream.ReadLine();

                // Only the first line must be exactly 240 characters long. Later lines of any
                // other length are skipped rather than rejected.
                if (wLinha.Length != 240)
                {
                    throw new Exception("Tamanho do registro inválido (" + wLinha.Length.ToString() + ")");
                }

                # region Captura HEADER
                // In this layout the record type sits at offset 7. A first line of another type
                // leaves the header table, wBanco and wTipoConta empty.
                if (wLinha.Substring(7, 1).Trim() == "0")
                {
                    wBanco = wLinha.Substring(0, 3).Trim();
                    wData_Arquivo = wLinha.Substring(143, 8).Trim();
                    wTamanho = wLinha.Length;
                    // These three characters steer later parsing: "030" moves the document number
                    // to another offset, and "050" enables the previous-day linked-balance row on
                    // closing lines.
                    wTipoConta = wLinha.Substring(163, 3).Trim();

                    // The eight-digit ddMMyyyy date is rebuilt as "dd/MM/yyyy" and parsed with the
                    // current culture; "15032024" becomes "15/03/2024".
                    DateTime Data_arq = Convert.ToDateTime(wData_Arquivo.Substring(0, 2) + "/" + wData_Arquivo.Substring(2, 2) + "/" + wData_Arquivo.Substring(4, 4));

                    dtHeader.Rows.Add(new object[] {
                        wBanco, 
                        Data_arq,
                        wTamanho});
                }
                #endregion

                #region Captura detalhe

                while (!oStream.EndOfStream)
                {
                    wLinha = oStream.ReadLine();

                    // Lines of any other length are ignored without error, so a short or blank
                    // line does not stop the read.
                    if (wLinha.Length == 240)
                    {

                        wTipoRegistro = wLinha.Substring(7, 1).Trim();

                        // A type "1" line must carry "E" at offset 8, or the whole file is
                        // rejected.
                        if (wTipoRegistro == "1" && wLinha.Substring(8, 1).Trim() != "E")
                        {
                            throw new Exception("O arquivo informado não é válido para conciliação bancária");
                        }


                        // Types 1, 3 and 5 are processed. Every other type is skipped without
                        // reading any field.
                        if (wTipoRegistro == "1" || wTipoRegistro == "3" || wTipoRegistro == "5") // 1 - Registro de Inicio || 3 - Registro Detalhe || 5 - Trailler
                        {
                            if (wTipoRegistro == "1") // Saldo inicial da conta corrente
                            {
                                wCatLanc = "";
                                wCodLanc = "";
                                wDcto = "";
                                wDacAgencia = "";
                                wHistorico = "SALDO INICIAL";
                                // The agency is five characters followed by a one-character check
                                // digit, and the account is twelve characters, all kept as text
                                // with any leading zeros.
                                wAgencia = wLinha.Substring(52, 5).Trim();
                                wDacAgencia = wLinha.Substring(57, 1).Trim();
                                wContaCorrente = wLinha.Substring(58, 12).Trim();
                                wDebitoCredito = wLinha.Substring(70, 1).Trim();
                                // On this line type the account code comes from offset 173.
                                // Movement lines use offsets 169-200 for category, code and
                                // history instead.
                                wCodigoConta = wLinha.Substring(173, 5).Trim();
                            }
                            else if (wTipoRegistro == "3") // Movimento da conta corrente
                            {
                                wCatLanc = wLinha.Substring(169, 3).Trim();
                                wCodLanc = wLinha.Substring(172, 4).Trim();
                                wHistorico = wLinha.Substring(176, 25).Replace("'", " ").Trim(); // Historico
                                
                                // When the history is exactly the PIX transfer text, compared in
                                // upper case, and the 31 characters from offset 208 contain the
                                // marker text, that marker is appended to the history so such rows
                                // can be told apart by history alone.
                                if ((wHistorico.ToUpper() == "TRANSFERENCIA PIX" && wLinha.Substring(208, 31).Trim().ToUpper().Contains("PJBANK")))
                                {
                                    wHistorico = wHistorico + " PJBANK";
                                }

                                // The document number is read from offset 214 when the header
                                // account type is "030" and from offset 201 otherwise; both reads
                                // take seven characters.
                                if (wTipoConta == "030")
                                {
                                    wDcto = wLinha.Substring(214, 7).Trim();
                                }
                                else
                                {
                                    wDcto = wLinha.Substring(201, 7).Trim();
                                }
                            }
                            else if (wTipoRegistro == "5") //Saldo final da conta corrente
                            {
                                // Clears the movement fields so the closing row does not repeat
                                // the last movement's category, code or document.
                                wCatLanc = "";
                                wCodLanc = "";
                                wDcto = "";
                                wHistorico = "SALDO FINAL";
                            }

                            // Date, amount and the single character at offset 168 are read for all
                            // three processed types, so each of them must hold a valid date and
                            // number.
                            wData = wLinha.Substring(142, 8).Trim();    // Data do Lançamento
                            wValorTransacao = wLinha.Substring(154, 14).Trim();  // Valor da transação
                            wSeqRegistro = wLinha.Substring(168, 1).Trim();     // Numero Registro no arquivo

                            wNumRegteste = wNumRegteste + 1;

                            // ddMMyyyy again: "01042024" becomes "01/04/2024".
                            DateTime wDataTransacao = Convert.ToDateTime(wData.Substring(0, 2) + "/" + wData.Substring(2, 2) + "/" + wData.Substring(4, 4));
                            // Two implied decimals, as in the 200 layout: "00000000100000" gives
                            // 1000.00.
                            decimal wValor = Convert.ToDecimal(wValorTransacao) / 100;

                            // Maps this layout's types to the 200 reader's codes: 1 becomes 0, 3
                            // becomes 1 and 5 becomes 2. Callers of either reader therefore see
                            // the same TIPO_REGISTRO values, and the checks below test the mapped
                            // codes.
                            if (wTipoRegistro == "1")
                                wTipoRegistro = "0";
                            else
                                if (wTipoRegistro == "3")
                                wTipoRegistro = "1";
                            else
                                wTipoRegistro = "2";

                            if (wTipoRegistro == "0" || wTipoRegistro == "1" || wTipoRegistro == "2") // Somente adiciona na tabela de transações linhas de Saldo Inicial, Movimento ou Saldo Final
                            {
                                // This is the same positional mapping as in the 200 reader. Here
                                // DAC_AGENCIA receives the agency check digit read on the type 1
                                // line.
                                dtTransacoes.Rows.Add(new object[]
                                    { 
                                        null, 
                                        wBanco,
                                        wAgencia,
                                        wDacAgencia,
                                        wContaCorrente,
                                        wDebitoCredito,
                                        wCodigoConta,
                                        wTipoRegistro,
                                        wDataTransacao,
                                        wValor,
                                        wSeqRegistro, 
                                        wCatLanc,
                                        wCodLanc,
                                        wHistorico,
                                        wDcto,                            
                                        wNumeroArquivo 
                                    });
                            }

                            // After the closing-balance row, up to three more rows can come from
                            // the same trailer line. Each is added only when its amount is
                            // nonzero, and each carries TIPO_REGISTRO 5, 6 or 7, a null DATA and
                            // "C" in the SINAL slot.
                            if (wTipoRegistro == "2")
                            {
                                // The previous-day linked balance at offset 92 is read only for
                                // account type "050". The limit and the same-day linked balance
                                // below are read for every account type.
                                if (wTipoConta == "050")
                                {
                                    // Two implied decimals. A blank field makes Convert.ToDecimal
                                    // throw and aborts the whole read.
                                    decimal wVlrSaldoVinc = Convert.ToDecimal(wLinha.Substring(92, 14).Trim()) / 100;

                                    if (wVlrSaldoVinc != 0)
                                    {
                                        // wHistorico is overwritten only after the closing row has
                                        // been added, so the closing row keeps its "SALDO FINAL"
                                        // label.
                                        wHistorico = "SALDO VINCULADO DO DIA ANTERIOR";

                                        dtTransacoes.Rows.Add(new object[] { 
                                                null, 
                                                wBanco,
                                                wAgencia,
                                                wDacAgencia,
                                                wContaCorrente,
                                                wDebitoCredito,
                                                wCodigoConta,
                                                "5",
                                                null,
                                                wVlrSaldoVinc,
                                                "C", 
                                                "",
                                                "",
                                                wHistorico,
                                                "",                            
                                                wNumeroArquivo });
                                    }
                                }

                                // The account limit sits at offset 110: fourteen digits with two
                                // implied decimals, read on every closing line.
                                decimal wVlrLimite = Convert.ToDecimal(wLinha.Substring(110, 14).Trim()) / 100;

                                if (wVlrLimite != 0)
                                {
                                    wHistorico = "LIMITE DA CONTA";

                                    dtTransacoes.Rows.Add(new object[] { 
                                            null, 
                                            wBanco,
                                            wAgencia,
                                            wDacAgencia,
                                            wContaCorrente,
                                            wDebitoCredito,
                                            wCodigoConta,
                                            "6",
                                            null,
                                            wVlrLimite,
                                            "C", 
                                            "",
                                            "",
                                            wHistorico,
                                            "",                            
                                            wNumeroArquivo });
                                }

                                // The same-day linked balance sits at offset 128, with the same
                                // fourteen-digit, two-decimal format.
                                decimal wVlrSaldoVinc1 = Convert.ToDecimal(wLinha.Substring(128, 14).Trim()) / 100;

                                if (wVlrSaldoVinc1 != 0)
                                {
                                    wHistorico = "SALDO VINCULADO DO DIA";

                                    dtTransacoes.Rows.Add(new object[] { 
                                            null, 
                                            wBanco,
                                            wAgencia,
                                            wDacAgencia,
                                            wContaCorrente,
                                            wDebitoCredito,
                                            wCodigoConta,
                                            "7",
                                            null,
                                            wVlrSaldoVinc1,
                                            "C", 
                                            "",
                                            "",
                                            wHistorico,
                                            "",                            
                                            wNumeroArquivo });
                                }
                            }
                        }
                    }
                }
                #endregion
                
                // As in the 200 reader, the tables are attached only after the whole file parses.
                _odsConciliacao.Tables.Add(dtHeader);
                _odsConciliacao.Tables.Add(dtTransacoes);

                return _odsConciliacao;
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception with only the original message, whatever type
                // was thrown.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Closing the reader also closes the caller's stream, so that stream cannot be
                // read again afterwards.
                if (oStream != null)
                {
                    oStream.Close(); oStream.Dispose();
                }

                if (_odsConciliacao != null)
                {
                    _odsConciliacao.Dispose();
                }
            }
        }

        /// <summary>
        /// Método para gerar arquivo de débito em conta corrente
        /// </summary>
        /// <param name="oDs"> DataSet com dados Remessa </param>
        /// <param name="dataremessa"> Data da Remessa </param>
        /// <param name="convenio"> Número do Convênio </param>
        /// <param name="tipo_debito"> Tipo de Débito </param>
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, String convenio, int tipo_debito)
        {
            Int64 wRegistros = 0;
            decimal wdValor_total = 0;
            decimal wValorRecibo = 0;
            string wNomeEmpresa = "";
            string wContaCorrente = "";
            string wCodigoUnidade = "";
            string wCertidaoBeneficiario = "";
            string wAgencia = "";

            try
            {
                // Company rows come from the first table, filtered to bank code 237 and the
                // agreement passed in. When no company matches, the result is an empty builder.
                DataRow[] odrEmpresas = oDs.Tables[0].Select("cod_banco = 237  and conv_deb_aut = '" + convenio + "'");
                // _Arquivo is a class field. Each call replaces it with a new builder and returns
                // that same instance.
                _Arquivo = new StringBuilder(String.Empty);
                foreach (DataRow odrEmpresa in odrEmpresas)
                {
                    // Each company's file is appended to the builder, so the value returned holds
                    // the files of all matching companies.
                    wRegistros = 0;
                    // Count and total restart for each company, so each trailer covers only that
                    // company's detail records.
                    wdValor_total = 0;

                    // The convenio parameter is overwritten with the company's own agreement,
                    // zero-padded to 14 characters, of which characters 9-13 are kept. "12345"
                    // stays "12345", while "1234567" pads to "00000001234567" and gives "34567".
                    convenio = odrEmpresa["conv_deb_aut"].ToString().PadLeft(14, '0').Substring(9, 5);

                    // Header record "A" with code "1" at offset 1: the fields below add up to 150
                    // characters. LerArquivo_DebitoCC requires that "1" and reads the bank code
                    // back at offset 42.
                    _Arquivo.AppendFormat("{0}", "A");                       //fixo A
                    _Arquivo.AppendFormat("{0}", "1");                       //fixo 1
                    _Arquivo.AppendFormat("{0}", convenio.PadRight(20, ' ').Substring(0, 20));   // Código do convênio
                    // The company name goes through Utility.SoNumeros_Letras and is then
                    // space-padded or cut to exactly 20 characters.
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros_Letras(odrEmpresa["nome_empresa"].ToString()).PadRight(20, ' ').Substring(0, 20));   // nome da empresa BENEFICIÁRIO
                    _Arquivo.AppendFormat("{0}", "237");                        // 237  ( BRADESCO)
                    _Arquivo.AppendFormat("{0}", "BANCO BRADESCO S.A".PadRight(20, ' '));  // Nome do banco
                    // Written as yyyyMMdd at offset 65. The reader splits it at offsets 65, 69 and
                    // 71 into year, month and day.
                    _Arquivo.AppendFormat("{0}", dataremessa.ToString("yyyyMMdd").PadRight(8, ' '));    // Data do Crédito na Conta do Cedente
                    // A remessa value longer than six digits keeps only its first six.
                    _Arquivo.AppendFormat("{0}", odrEmpresa["remessa"].ToString().PadLeft(6, '0').Substring(0, 6));  // Número Sequencial Arquivo
                    _Arquivo.AppendFormat("{0}", "05");                     // Tipo de serviço --- 05 - Débito Automático
                    _Arquivo.AppendFormat("{0}", "DEBITO AUTOMATICO");   // Literal Tipo de Serviço
                    // wNomeEmpresa is empty here, so this fills the header's last 52 characters
                    // with spaces.
                    _Arquivo.AppendFormat("{0}", wNomeEmpresa.PadRight(52, ' '));      // Brancos
                    _Arquivo.AppendLine();

                    // Detail rows come from the third table, matched by id to the company's
                    // codigo. A company with no matching rows still gets a header and a trailer
                    // with count 2 and total zero.
                    DataRow[] odrTitulos = oDs.Tables[2].Select("id = " + odrEmpresa["codigo"].ToString() + "");
                    foreach (DataRow odrTitulo in odrTitulos)
                    {
                        wValorRecibo = Convert.ToDecimal(odrTitulo["valor_recibo"]);
                        // The 14-character unit key is condominio zero-padded to 4, then bloco
                        // space-padded to 4 and unidade to 6. For example 12, "A" and "101" give
                        // "0012A   101   ". The pads never shorten a value, so longer values shift
                        // the later parts. The reader takes the three parts back from offsets 1, 5
                        // and 9.
                        wCodigoUnidade = odrTitulo["condominio"].ToString().PadLeft(4, '0') + odrTitulo["bloco"].ToString().PadRight(4, ' ') + odrTitulo["unidade"].ToString().PadRight(6, ' ');
                        // The receipt number is right-aligned in 8 characters; a longer one keeps
                        // its first 8.
                        wCertidaoBeneficiario = odrTitulo["recibo"].ToString().PadLeft(8, ' ').Substring(0, 8);
                        // The account is zero-padded to 8 and its first character dropped, leaving
                        // 7: "12345" gives "0012345". When a check digit is present, its first
                        // character is appended to make 8. The reader takes the account from
                        // offset 30 and the digit from offset 37.
                        if (odrTitulo["db_dig_conta"].ToString() == "")
                        {
                            wContaCorrente = odrTitulo["db_conta"].ToString().PadLeft(8, '0').Substring(1, 7);
                        }
                        else
                        {
                            wContaCorrente = odrTitulo["db_conta"].ToString().PadLeft(8, '0').Substring(1, 7) + odrTitulo["db_dig_conta"].ToString().Substring(0, 1);
                        }
                        // The agency is zero-padded to 6 and characters 2-5 are kept: "123" gives
                        // "0123", while "123456" gives "3456", losing characters from the left.
                        wAgencia = odrTitulo["db_agencia"].ToString().PadLeft(6, '0').Substring(2, 4);

                        // Detail record "E". With a single-digit tipo_debito its fields add up to
                        // 150 characters; a wider tipo_debito makes the line longer.
                        _Arquivo.AppendFormat("{0}", "E");      // Código do registro
                        _Arquivo.AppendFormat("{0}", wCodigoUnidade.PadRight(25, ' ').Substring(0, 25));                    // Informação de Interesse da empresa // Detalhe do Arquivo
                        _Arquivo.AppendFormat("{0}", wAgencia);         // Agência do Devedor para Débito em Conta
                        _Arquivo.AppendFormat("{0}", wContaCorrente.PadRight(14, ' ').Substring(0, 14));    // Número Conta Corrente Devedor para Débito em Conta
                        // The due date is written as yyyyMMdd at offset 44, which the reader
                        // splits at offsets 44, 48 and 50.
                        _Arquivo.AppendFormat("{0}", Convert.ToDateTime(odrTitulo["vencto"]).ToString("yyyyMMdd").PadRight(8, ' '));
                        // The amount goes through Utility.SoNumeros with width 15 and its first 15
                        // characters are kept. The reader parses this field at offset 52 as 13
                        // integer digits followed by 2 decimal digits.
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(wValorRecibo.ToString(), 15).Substring(0, 15));  // Valor
                        // The fixed "03" fills offsets 67-68. The reader takes the first 55
                        // characters of the 56-character field that follows, from offset 69, as
                        // the company-use text.
                        _Arquivo.AppendFormat("{0}", "03");
                        _Arquivo.AppendFormat("{0}", wCertidaoBeneficiario.PadRight(56, ' ').Substring(0, 56));
                        // The bank account number is zero-padded to 4 and its first 4 characters
                        // are kept. The reader parses it from offset 125 when that field is not
                        // blank.
                        _Arquivo.AppendFormat("{0}", odrTitulo["conta_bancaria"].ToString().PadLeft(4, '0').Substring(0, 4));
                        // Person type "F" writes "2" and any other value writes "1" at offset 129.
                        // The reader stores this character as TpPessoa.
                        if (odrTitulo["tipo_pessoa"].ToString() == "F")
                        {
                            _Arquivo.AppendFormat("{0}", "2");   // Fixo 2
                        }
                        else
                        {
                            _Arquivo.AppendFormat("{0}", "1");   // Fixo 1
                        }
                        // The document number is zero-padded to 15 before Utility.SoNumeros, then
                        // its first 15 characters are kept. The reader parses offset 130 as an
                        // Int64, which drops the leading zeros.
                        _Arquivo.AppendFormat("{0}", Utility.SoNumeros(odrTitulo["cnpj_cpf"].ToString().PadLeft(15, '0'), 15).Substring(0, 15));       //CNPJ/CPF
                        _Arquivo.AppendFormat("{0}", "".PadRight(4, ' ')); // fixo espaço em branco
                        _Arquivo.AppendFormat("{0}", tipo_debito);     // Tipo de débito

                        _Arquivo.AppendLine();

                        // Only detail records are counted here; the trailer adds 2 for the header
                        // and the trailer themselves.
                        wRegistros++;
                        // The total adds up the same valor_recibo written in each detail line.
                        wdValor_total = wdValor_total + Convert.ToDecimal(odrTitulo["valor_recibo"]);

                    }

                    // Trailer "Z": 1 + 6 + 17 + 126 = 150 characters. LerArquivo_DebitoCC skips
                    // this record.
                    _Arquivo.AppendFormat("{0}", "Z");                           // Código do Registro
                    // Three detail records give 3 + 2 = 5, written as "000005".
                    _Arquivo.AppendFormat("{0}", (wRegistros + 2).ToString().PadLeft(6, '0').Substring(0, 6));  // Quantidade Total de Registros
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(wdValor_total.ToString(), 17).Substring(0, 17));                                     // Valor Total Geral dos Registros
                    _Arquivo.AppendFormat("{0}", "".PadRight(126, ' '));     // Fixo Brancos
                    _Arquivo.AppendLine();
                }

                return _Arquivo;
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception with only the message. A missing column or a
                // bad date in any row aborts the whole file.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Método para leitura de arquivo de débito em conta corrente
        /// </summary>
        /// <param name="Arquivo"> Arquivo de remessa a ser lido </param>
        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            // Reads the A/E/Z debit file back into three tables. DADOS gets one row per
            // non-trailer line, Unidades gets unit keys not already present in DADOS, and
            // CtaBancarias gets bank account numbers not already present in DADOS. Both duplicate
            // checks compare against rows already added to DADOS.
            StreamReader oStream = null;
            DataTable dtDebitos = null;
            DataTable dtUnidades = null;
            DataTable dtCtaBancarias = null;
            DataSet odsDados = null;
            int wMontar = 0;
            int wMontarConta = 0;
            try
            {
                oStream = new StreamReader(Arquivo);
                dtDebitos = new DataTable();
                dtUnidades = new DataTable();
                dtCtaBancarias = new DataTable();
                odsDados = new DataSet();
                dtUnidades.TableName = "Unidades";
                dtCtaBancarias.TableName = "CtaBancarias";
                dtDebitos.TableName = "DADOS";

                int wBanco = 0;
                string wNomeBanco = string.Empty;
                DateTime wDataGeracaoArquivo = new DateTime();
                int wNumeroSeqArquivo = 0;

                string wAgencia_debto = string.Empty;
                DateTime wDataVencimento = new DateTime();
                string wUsoEmpresa = string.Empty;
                string wConta = string.Empty;
                string wDac = string.Empty;
                decimal wdValorAgendado = 0;

                int wCondominio = 0;
                string wBloco = string.Empty;
                string wUnidade = string.Empty;
                string wConvenio = string.Empty;
                string wTipoPessoa = string.Empty;
                string wCNPJCPF = string.Empty;
                int wContaBancaria = 0;

                //Criando as colunas da tabela de débitos
                dtDebitos.Columns.Add("Cod_Banco", System.Type.GetType("System.Int32"));
                dtDebitos.Columns.Add("Nome_Banco");
                dtDebitos.Columns.Add("Data_Ger_Arq", System.Type.GetType("System.DateTime"));
                dtDebitos.Columns.Add("Numero_Seq", System.Type.GetType("System.Int32"));
                dtDebitos.Columns.Add("Agencia_Debto");
                dtDebitos.Columns.Add("Data_Vencto", System.Type.GetType("System.DateTime"));
                dtDebitos.Columns.Add("Uso_Emps");
                dtDebitos.Columns.Add("Numero_Conta");
                dtDebitos.Columns.Add("Dac");
                dtDebitos.Columns.Add("Valor_Agendado", System.Type.GetType("System.Decimal"));
                dtDebitos.Columns.Add("Condominio", System.Type.GetType("System.Int32"));
                dtDebitos.Columns.Add("Bloco");
                dtDebitos.Columns.Add("Unidade");
                dtDebitos.Columns.Add("Convenio");
                dtDebitos.Columns.Add("TpPessoa");
                dtDebitos.Columns.Add("Cnpj_cpf");
                dtDebitos.Columns.Add("ContaBancaria", System.Type.GetType("System.Int32"));

                dtUnidades.Columns.Add("condominio", System.Type.GetType("System.Int32"));
                dtUnidades.Columns.Add("bloco");
                dtUnidades.Columns.Add("unidade");

                dtCtaBancarias.Columns.Add("contabancaria", System.Type.GetType("System.Int32"));

                // Rewinds the stream, so it must support seeking. A second reader is then opened
                // over it from the start.
                Arquivo.Position = 0;
                oStream = new StreamReader(Arquivo);

                // Becomes 1 once the first line has passed its checks, so those checks run once.
                int vLinha = 0;

                while (!oStream.EndOfStream)
                {
                    string wLinha = oStream.ReadLine();

                    //verifica se é a primeira linha, para conferencia
                    if (vLinha == 0)
                    {
                        // The first line must start with "A", carry "237" at offset 42 and have
                        // "1" at offset 1, as Montar_Arquivo_DebitoCC writes it. Otherwise the
                        // file is rejected, with a message that depends on which check failed.
                        if (wLinha.Substring(0, 1) == "A" && wLinha.Substring(42, 3) == "237")
                        {
                            if (wLinha.Substring(1, 1) != "1")
                            {
                                throw new Exception("O arquivo selecionado não é um arquivo de remessa.");
                            }
                        }
                        else
                        {
                            throw new Exception("O arquivo informado não é um arquivo válido.");
                        }

                        vLinha = 1;
                    }

                    // Trailer lines are skipped entirely. Every other line, the "A" header
                    // included, goes on to the duplicate checks and adds a row to DADOS.
                    if (wLinha.Substring(0, 1) != "Z")
                    {
                        if (wLinha.Substring(0, 1) == "A") // Header Arquivo
                        {
                            // Header offsets match the writer: bank code at 42, bank name at 45,
                            // date at 65 and sequence number at 73.
                            wBanco = Convert.ToInt32(wLinha.Substring(42, 3).Trim());
                            wNomeBanco = wLinha.Substring(45, 20).Trim();
                            string wSeqDiaMesAno = wLinha.Substring(65, 4).Trim();
                            string wSeqMes = wLinha.Substring(69, 2).Trim();
                            string wSeqDia = wLinha.Substring(71, 2).Trim();
                            // The header date is rebuilt as "yyyy/MM/dd": "20240315" becomes
                            // "2024/03/15".
                            wDataGeracaoArquivo = Convert.ToDateTime(wSeqDiaMesAno + "/" + wSeqMes + "/" + wSeqDia);
                            wNumeroSeqArquivo = Convert.ToInt32(wLinha.Substring(73, 6).Trim());
                            // The agreement is the first five characters of the 20-character
                            // field, which is where the writer puts its five-character code.
                            wConvenio = wLinha.Substring(2, 5).Trim();
                        }
                        else if (wLinha.Substring(0, 1) == "E") // Registro detalhamento de dados
                        {
                            // Detail offsets match the writer's unit key: condominio at 1, bloco
                            // at 5 and unidade at 9. A non-numeric condominio makes
                            // Convert.ToInt32 throw.
                            wCondominio = Convert.ToInt32(wLinha.Substring(1, 4).Trim());
                            wBloco = wLinha.Substring(5, 4).Trim();
                            wUnidade = wLinha.Substring(9, 6).Trim();
                            wAgencia_debto = wLinha.Substring(26, 4).Trim();
                            wConta = wLinha.Substring(30, 7).Trim();
                            wDac = wLinha.Substring(37, 1).Trim();
                            string wVenctoDiaMesAno = wLinha.Substring(44, 4).Trim();
                            string wVenctoMes = wLinha.Substring(48, 2).Trim();
                            string wVenctoDia = wLinha.Substring(50, 2).Trim();
                            // The due date is rebuilt as "yyyy/MM/dd" from offsets 44, 48 and 50.
                            wDataVencimento = Convert.ToDateTime(wVenctoDiaMesAno + "/" + wVenctoMes + "/" + wVenctoDia);
                            string wVlrRecibo1 = wLinha.Substring(52, 13).Trim();
                            string wVlrRecibo2 = wLinha.Substring(65, 2).Trim();
                            // The 13 integer digits and 2 decimals are joined with a comma, so
                            // "0000000012345" and "67" give "0000000012345,67". Convert.ToDecimal
                            // reads that as 12345.67 only under a culture whose decimal separator
                            // is a comma.
                            wdValorAgendado = Convert.ToDecimal(wVlrRecibo1 + "," + wVlrRecibo2);
                            wUsoEmpresa = wLinha.Substring(69, 55).Trim();
                            wTipoPessoa = wLinha.Substring(129, 1).Trim().ToString();
                            // The 15 digits at offset 130 are parsed as Int64 and stored as
                            // wCNPJCPF, so leading zeros are lost: "000012345678901" is kept as
                            // "12345678901".
                            Int64 vContaBancaria = Convert.ToInt64(wLinha.Substring(130, 15).Trim());
                            wCNPJCPF = vContaBancaria.ToString();

                            //* SE EXISTIR NR. CONTA SENDO ENVIADO
                            if (wLinha.Substring(125, 4).Trim() != "")
                            {
                                // When the field is blank, wContaBancaria keeps its value from the
                                // previous detail line, or 0 before any.
                                wContaBancaria = Convert.ToInt32(wLinha.Substring(125, 4).Trim());
                            }
                        }

                        // Preencher array de Contas Bancárias 
                        // Neste momento já foi lida Linha Tipo "E" que possui o Nr If para poder integrar na Array.
                        foreach (DataRow odrDados in dtDebitos.Rows)
                        {
                            // Because each pass starts at 0 and a match breaks out with 0,
                            // wMontarConta ends as 1 only when DADOS has rows, condominio is not 0
                            // and no row has the same ContaBancaria. The column is looked up as
                            // "contabancaria", which DataTable resolves without regard to case.
                            wMontarConta = 0;

                            if ((wCondominio != 0))
                            {
                                if (wContaBancaria == Convert.ToInt32(odrDados["contabancaria"]))
                                {
                                    wMontarConta = 0;
                                    break;
                                }
                                else
                                {
                                    wMontarConta = 1;
                                }
                            }
                        }

                        if (wMontarConta == 1)
                        {
                            dtCtaBancarias.Rows.Add(new object[] { wContaBancaria });
                        }


                        // Marks that DADOS holds a row with condominio 0. On the first detail line
                        // that row is the one the "A" header added, since no condominio had been
                        // read yet.
                        Boolean wAchou0 = false;

                        // Units use the same pattern: wMontar ends as 1 only when DADOS has rows,
                        // condominio is not 0 and no row has the same condominio, bloco and
                        // unidade.
                        foreach (DataRow odrDados in dtDebitos.Rows)
                        {
                            wMontar = 0;

                            if ((wCondominio != 0))
                            {
                                if ((wCondominio == Convert.ToInt32(odrDados["Condominio"])) && (wBloco == odrDados["Bloco"].ToString()) && (wUnidade == odrDados["Unidade"].ToString()))
                                {
                                    wMontar = 0;
                                    break;
                                }
                                else
                                {
                                    wMontar = 1;
                                    if (Convert.ToInt32(odrDados["Condominio"]) == 0)
                                    {
                                        wAchou0 = true;
                                    }
                                }
                            }
                        }

                        if (wMontar == 1)
                        {
                            dtUnidades.Rows.Add(new object[] { wCondominio, wBloco, wUnidade });
                        }

                        // Removes whatever row sits at index 0. On the first detail line this is
                        // the row the header line added, so the header does not remain as a data
                        // row.
                        if (wAchou0)
                        {
                            dtDebitos.Rows.Remove(dtDebitos.Rows[0]);//* Remove o Condominio 0 se tiver sido Add
                        }

                        // Every non-trailer line adds a row here. Fields this line did not read
                        // carry the values kept from earlier lines.
                        dtDebitos.Rows.Add(new object[] { wBanco, 
                                                          wNomeBanco, 
                                                          wDataGeracaoArquivo, 
                                                          wNumeroSeqArquivo,
                                                          wAgencia_debto, 
                                                          wDataVencimento, 
                                                          wUsoEmpresa, 
                                                          wConta, 
                                                          wDac, 
                                                          wdValorAgendado, 
                                                          wCondominio, 
                                                          wBloco, 
                                                          wUnidade, 
                                                          wConvenio, 
                                                          wTipoPessoa, 
                                                          wCNPJCPF,
                                                          wContaBancaria });
                    }
                }

                // Table order gives Unidades index 0, DADOS index 1 and CtaBancarias index 2 for
                // callers that use positions.
                odsDados.Tables.Add(dtUnidades);
                odsDados.Tables.Add(dtDebitos);
                odsDados.Tables.Add(dtCtaBancarias);

                return odsDados;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Closing the reader also closes the caller's stream.
                oStream.Close(); oStream.Dispose();
                dtDebitos = null;
                dtUnidades = null;
                dtCtaBancarias = null;
                odsDados = null;
            }
        }

        /// <summary>
        /// Método para ler arquivo de Retorno de Cobrança
        /// </summary>
        /// <param name="oArquivo"> StringBuilder de onde será lido o retorno </param>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {

            try
            {
                // _Tamanho_Linha picks the parser. For any other value nothing is parsed and
                // _odsBaixa is returned as it stands.
                if (_Tamanho_Linha == 400)
                {
                    // The reader receives the _odsBaixa field by ref, and whatever that field
                    // holds after the call is what gets returned.
                    LeituraRetornoCobranca400(oArquivo, ref _odsBaixa);
                }
                else if (_Tamanho_Linha == 240)
                {
                    LeituraRetornoCobranca240(oArquivo, ref _odsBaixa);
                }

                return _odsBaixa;
            }
            catch (GoException Err)
            {
                // Each known exception type is rethrown as the same type with only its message, so
                // callers can still catch GoException and GoExceptionOperacional separately.
                throw new GoException(Err.Message);
            }
            catch (GoExceptionOperacional Err)
            {
                throw new GoExceptionOperacional(Err.Message);
            }
            catch (Exception Err)
            {
                throw new Exception(Err.Message);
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
        /// Método para tratar/ler arquivo de Retorno de Cobrança do Bradesco
        /// </summary>
        /// <param name="odrRetorno"> DataRow de onde será lido o retorno de cobrança </param>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            // One pass over the rows builds the per-code counters and totals, then writes a single
            // summary row and the per-transaction totals into _odsBaixa.
            string wIdentificacao, wCarteira, wContaAtual;
            decimal wVlrTitulo = 0, wVlrTarifa = 0, wVlrPago = 0;
            DateTime wDataPagto, wDataCredito;
            Int32 wCodigoBanco = 0, wOperacoes = 0, wTitulos = 0, wLiquidados = 0, wBaixados = 0, wRecusados = 0, wAlterados = 0, wNossoNumero = 0;
            decimal wVlrTotOperacoes = 0;
            decimal wVlrTotTitulos = 0, wVlrTotLiquidado = 0, wVlrTotTarifado = 0;
            decimal wVlrTransacao = 0;

            // _ResProc is replaced with a new empty list at the start of each call.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            // These lookups sit outside the try, so _odsBaixa must already hold tables named
            // "transacao", "Resumo" and "Titulos". A missing table returns null here and fails at
            // its first use of Rows.
            DataTable odtTransacao = _odsBaixa.Tables["transacao"];
            DataTable odtProcessado = _odsBaixa.Tables["Resumo"];
            DataTable odtTitulo = _odsBaixa.Tables["Titulos"];

            try
            {
                foreach (DataRow odrLinha in odrRetorno)
                {
                    // Every input row counts as one operation, whatever its identification code.
                    wOperacoes = wOperacoes + 1;
                    wVlrTitulo = 0;
                    wVlrTarifa = 0;

                    wIdentificacao = odrLinha["identificacao"].ToString();
                    // TryParse leaves 0 for a blank or unparsable value, so such rows add nothing
                    // to the totals.
                    decimal.TryParse(odrLinha["valor_titulo"].ToString(), out wVlrTitulo);
                    decimal.TryParse(odrLinha["valor_tarifa"].ToString(), out wVlrTarifa);

                    // Characters 1-2 of nr_carteira choose the code stored with titles and
                    // transactions: "02" gives 55, "09" or "19" gives 1, "06" or "16" gives 15,
                    // and anything else gives 33. For example "009" gives "09" and so 1.
                    // nr_carteira needs at least three characters or Substring throws.
                    wCarteira = odrLinha["nr_carteira"].ToString().Substring(1, 2);

                    if (wCarteira == "02")
                    {
                        wCodigoBanco = 55;
                    }
                    else if (wCarteira == "09" || wCarteira == "19")
                       {
                            wCodigoBanco = 1;
                    }
                    else if (wCarteira == "06" || wCarteira == "16")
                       {
                            wCodigoBanco = 15;
                    }
                    else
                    {
                        wCodigoBanco = 33;
                    }

                    // Tariffs are added up for every row, whatever its code.
                    wVlrTotTarifado = wVlrTotTarifado + wVlrTarifa;
                    //* Titulos Liquidados
                    if (wIdentificacao == "02")
                    {
                        // Code "02" counts a title and adds its value. Only portfolios 02, 09 and
                        // 19 add a row to Titulos, holding the parsed nr_boleto and the bank code
                        // chosen above.
                        wTitulos = wTitulos + 1;
                        wVlrTotTitulos = wVlrTotTitulos + wVlrTitulo;
                        wNossoNumero = 0;

                        Int32.TryParse(odrLinha["nr_boleto"].ToString(), out wNossoNumero);

                        if (wCarteira == "02" || wCarteira == "09" || wCarteira == "19")
                        {
                            odtTitulo.Rows.Add(new object[] { null, wNossoNumero, null, wCodigoBanco });
                        }

                        // All five reason columns are passed to Grava_Rejeicao with the number and
                        // the code, whether or not they are blank.
                        Grava_Rejeicao(wNossoNumero, odrLinha["motivo1"].ToString(), wIdentificacao);
                        Grava_Rejeicao(wNossoNumero, odrLinha["motivo2"].ToString(), wIdentificacao);
                        Grava_Rejeicao(wNossoNumero, odrLinha["motivo3"].ToString(), wIdentificacao);
                        Grava_Rejeicao(wNossoNumero, odrLinha["motivo4"].ToString(), wIdentificacao);
                        Grava_Rejeicao(wNossoNumero, odrLinha["motivo5"].ToString(), wIdentificacao);

                    }
                    //* Titulos Baixados
                    else if (wIdentificacao == "03" | wIdentificacao == "24")
                    {
                        // Codes "03" and "24" count as write-offs. Their reasons are recorded only
                        // when nr_boleto parses to a nonzero number.
                        wBaixados = wBaixados + 1;

                        wNossoNumero = 0;
                        Int32.TryParse(odrLinha["nr_boleto"].ToString(), out wNossoNumero);

                        if (wNossoNumero != 0) {
                            Grava_Rejeicao(wNossoNumero, odrLinha["motivo1"].ToString(), wIdentificacao);
                            Grava_Rejeicao(wNossoNumero, odrLinha["motivo2"].ToString(), wIdentificacao);
                            Grava_Rejeicao(wNossoNumero, odrLinha["motivo3"].ToString(), wIdentificacao);
                            Grava_Rejeicao(wNossoNumero, odrLinha["motivo4"].ToString(), wIdentificacao);
                            Grava_Rejeicao(wNossoNumero, odrLinha["motivo5"].ToString(), wIdentificacao);
                        }
                    }
                    else if (wIdentificacao == "06" || wIdentificacao == "16" || wIdentificacao == "17")
                    {
                        wNossoNumero = 0;
                        string wNrInteresse;
                        wVlrPago = 0;

                        // For portfolios 02, 09 and 19 the whole nr_boleto is the number, and the
                        // key is nr_boleto followed by its digit, zero-padded to 10: "12345" and
                        // "6" give "0000123456".
                        if (wCarteira == "02" || wCarteira == "09" || wCarteira == "19")
                        {
                            Int32.TryParse(odrLinha["nr_boleto"].ToString(), out wNossoNumero);
                            wNrInteresse = odrLinha["nr_boleto"].ToString().Trim() + odrLinha["nr_boletoDigito"].ToString().Trim();
                            wNrInteresse = wNrInteresse.PadLeft(10, '0');
                        }
                        else
                        {
                            // Other portfolios drop the last character of nr_boleto before
                            // parsing, so "1234567" gives 123456, and pad the key to 12. An empty
                            // nr_boleto makes the Substring length -1 and throws.
                            String Nosso = odrLinha["nr_boleto"].ToString().Trim();
                            Int32.TryParse(Nosso.Substring(0, Nosso.Length - 1), out wNossoNumero);
                            wNrInteresse = odrLinha["nr_boleto"].ToString().Trim() + odrLinha["nr_boletoDigito"].ToString().Trim();
                            wNrInteresse = wNrInteresse.PadLeft(12, '0');
                        }

                        decimal.TryParse(odrLinha["valor_pago"].ToString(), out wVlrPago);
                        // Both dates go through Convert.ToDateTime, so a missing or malformed date
                        // throws and aborts the whole summary.
                        wDataPagto = Convert.ToDateTime(odrLinha["data_pagamento"]);
                        wDataCredito = Convert.ToDateTime(odrLinha["data_credito"]);
                        // The account is conta and conta_digito joined as text.
                        wContaAtual = odrLinha["conta"].ToString() + odrLinha["conta_digito"].ToString();

                        // Only a nonzero paid amount adds a transaction row and counts as
                        // liquidated. The row's slots hold the bank code, key, number, paid value,
                        // three zeros, tariff, both dates and account.
                        if (wVlrPago != 0)
                        {
                            odtTransacao.Rows.Add(new object[] {
                                                            null,
                                                            null, 
                                                            wCodigoBanco, 
                                                            wNrInteresse,
                                                            wNossoNumero, 
                                                            wVlrPago,
                                                            0, 0, 0, wVlrTarifa, 
                                                            wDataPagto, 
                                                            wDataCredito, 
                                                            wContaAtual, 
                                                            null });
                            wLiquidados = wLiquidados + 1;
                            wVlrTotLiquidado = wVlrTotLiquidado + wVlrPago;
                        }

                        // Code "17" also counts as a change and adds the paid amount to the
                        // operations total, even when that amount is zero. A "17" with a payment
                        // is therefore counted both as liquidated and as changed.
                        if (wIdentificacao == "17")
                        {
                            wAlterados = wAlterados + 1;
                            wVlrTotOperacoes = wVlrTotOperacoes + wVlrPago;
                        }

                    }
                    else if (wIdentificacao == "10")
                    {
                        //* Somente para futura informação.
                        wRecusados = wRecusados + 1;
                    }

                    // The amount passed to Totaliza_Transacoes is the title value for "02" and
                    // "10", the paid value for "06", "16" and "17", and 0 otherwise.
                    if (wIdentificacao == "02" || wIdentificacao == "10")
                    {
                        wVlrTransacao = wVlrTitulo;
                    }
                    else if (wIdentificacao == "06" || wIdentificacao == "16" || wIdentificacao == "17")
                    {
                        wVlrTransacao = wVlrPago;
                    }
                    else
                    {
                        wVlrTransacao = 0;
                    }

                    Totaliza_Transacoes(wIdentificacao, wVlrTransacao);

                }

                // One summary row is written per call, with the file and credit dates taken from
                // fields and the bank label built as the code, " - ", then Nome_Banco.
                odtProcessado.Rows.Add(new object[] { null, 
                                                      null, 
                                                      _Data_Arquivo, 
                                                      _Data_Credito, 
                                                      wOperacoes,
                                                      wTitulos,
                                                      wVlrTotTitulos,
                                                      wLiquidados,
                                                      wVlrTotLiquidado,
                                                      wBaixados,
                                                      wVlrTotTarifado,
                                                      _Codigo_Banco.ToString() + " - " + this.Nome_Banco,
                                                      wAlterados,
                                                      wVlrTotOperacoes,
                                                      null });

                // Totals are written into _odsBaixa before AcceptChanges, which marks every row in
                // the DataSet as unchanged, including those added by this call.
                Gravar_Totais_Transacao(ref _odsBaixa);
                _odsBaixa.AcceptChanges();

                return _odsBaixa;

            }
            catch (Exception Err)
            {
                // Callers receive a plain Exception with only the original message, whatever type
                // was thrown inside the loop.
                throw new System.Exception(Err.Message);
            }
        }
    }

    #endregion
}
