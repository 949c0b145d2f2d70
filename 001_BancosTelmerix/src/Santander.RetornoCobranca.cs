/*
 * Turns a bank's collection return data into rows of one DataSet and also writes fixed-width
 * 240-character payment files. Return data comes either as DataRows (LerRetornoCobranca) or as
 * 240-character text (LeituraRetornoCobranca240). Each record is classified by its two-character
 * occurrence code, added to the title, liquidation, rejection and summary tables, and counted per
 * code in _ResProc. Each reader clears _ResProc at the start and ends by calling
 * Gravar_Totais_Transacao, so the two must not be interleaved. The payment file side copies its
 * input into _oDs and appends header, lot and trailer records to _Arquivo, so
 * Montar_Arquivo_Pagto_Eletronico must run before Registro_Lote reads _oDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
namespace BancosTelmerix
{
    public partial class Santander : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Processes already-split return rows and fills the "transacao", "Resumo" and "Titulos"
        /// tables of _odsBaixa, then returns that same DataSet. Every row is counted in Tot_Reg and
        /// its valor_tarifa is added to Tot_Tarifa whatever its occurrence. Only codes "02",
        /// "03"/"24" and "06"/"17" add table rows. Every code, known or not, is counted in
        /// _ResProc.
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            String Ocorrencia;
            string Nosso_Numero;
            // Valor_Tarifa and Valor_Registro are zeroed for each row, so a value that fails to
            // parse counts as 0 and is not carried over from the previous row.
            decimal Valor_Tarifa = 0;
            decimal Valor_Registro = 0;
            decimal Tot_Credito = 0;
            decimal Tot_Credito_liquidado = 0;
            decimal Valor_Juros = 0;
            decimal Valor_Desconto = 0;
            decimal Valor_Abatimento = 0;
            decimal Tot_Tarifa = 0;
            decimal Valor_Linha = 0;
            DateTime Data_Liquidacao;
            DateTime Data_Credito;
            string Numero_Conta_Corrente;
            int Tot_Reg = 0;
            int Tot_Rej = 0;
            int Tot_Liq = 0;
            int Tot_Rejeitado = 0;
            // Set for every row from the last character of nr_carteira, and stored in both the
            // Titulos and the transacao rows.
            int Nr_Carteira = 0;
            int nosso_num = 0;
            // A new list for each call, so counts from an earlier file do not leak into this one's
            // Ocorrencias rows.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            // The tables are looked up by name, so _odsBaixa must already hold tables with these
            // names and with columns in the order the positional row arrays below assume.
            DataTable dtLiquidado = _odsBaixa.Tables["transacao"];
            DataTable dtResumo = _odsBaixa.Tables["Resumo"];
            DataTable dtTitulo = _odsBaixa.Tables["Titulos"];
            try
            {
                foreach (DataRow item in odrRetorno)
                {
                    Tot_Reg += 1;
                    Valor_Registro = 0;
                    Valor_Tarifa = 0;
                    Ocorrencia = item["identificacao"].ToString();
                    // decimal.TryParse writes 0 to the out value when parsing fails and reads the
                    // text with the current culture, so the decimal separator in the source column
                    // has to match that culture.
                    decimal.TryParse(item["valor_titulo"].ToString(), out Valor_Registro);
                    decimal.TryParse(item["valor_tarifa"].ToString(), out Valor_Tarifa);
                    string NumeroCarteira = item["nr_carteira"].ToString();
                    // The last character picks the carteira: "101" gives 31 and "102" gives 58. An
                    // empty nr_carteira makes Substring throw, and the catch below rethrows that.
                    if(NumeroCarteira.Substring(NumeroCarteira.Length-1,1) =="1")
                    {
                        Nr_Carteira = 31;
                    }else
                    {
                        Nr_Carteira = 58;
                    }
                    Tot_Tarifa += Valor_Tarifa;
                    // Code "02" is counted in Tot_Rej and its value is added to Tot_Credito. The
                    // title is recorded with nosso_num parsed from nr_boleto, which is 0 when that
                    // text is not an integer.
                    if (Ocorrencia == "02")
                    {
                        Tot_Rej += 1;
                        Tot_Credito += Valor_Registro;
                        int.TryParse(item["nr_boleto"].ToString(), out nosso_num);
                        // The array is positional and must line up with the columns of the Titulos
                        // table: id, number, text number (left null here), carteira.
                        dtTitulo.Rows.Add(new Object[] { null, nosso_num, null, Nr_Carteira });
                    }
                    else if (Ocorrencia == "03" || Ocorrencia == "24")
                    {
                        // Codes "03" and "24" look for a title number in three places, in order:
                        // numeroDocumento, then nr_boleto, then eight characters starting at index
                        // 17 of uso_empresa, but only when its trimmed text is 25 characters long.
                        // Each later source is tried only while the number is still 0.
                        Tot_Rejeitado += 1;
                        nosso_num = 0;
                        int.TryParse(item["numeroDocumento"].ToString(), out nosso_num);
                        if (nosso_num == 0)
                            int.TryParse(item["nr_boleto"].ToString(), out nosso_num);
                        if (nosso_num == 0 && item["uso_empresa"].ToString().Trim().Length == 25)
                        {
                            int.TryParse(item["uso_empresa"].ToString().Substring(17, 8), out nosso_num);
                        }
                        // Rows whose number is still 0 after all three lookups are counted in
                        // Tot_Rejeitado but record no rejection reason. Grava_Rejeicao itself
                        // drops blank and "00" motives, so up to five rows are added per title.
                        if (nosso_num != 0)
                        {
                            Grava_Rejeicao(nosso_num, item["motivo1"].ToString());
                            Grava_Rejeicao(nosso_num, item["motivo2"].ToString());
                            Grava_Rejeicao(nosso_num, item["motivo3"].ToString());
                            Grava_Rejeicao(nosso_num, item["motivo4"].ToString());
                            Grava_Rejeicao(nosso_num, item["motivo5"].ToString());
                        }
                    }
                    else if (Ocorrencia == "06" || Ocorrencia == "17")
                    {
                        // Codes "06" and "17" are liquidations. The amounts are reset first so a
                        // field that fails to parse becomes 0 instead of keeping the previous
                        // row's value.
                        nosso_num = 0;
                        Valor_Linha = 0;
                        Valor_Desconto = 0;
                        Valor_Abatimento = 0;
                        Valor_Juros = 0;
                        int.TryParse(item["nr_boleto"].ToString(), out nosso_num);
                        Nosso_Numero = item["nr_boleto"].ToString();
                        decimal.TryParse(item["valor_titulo"].ToString(), out Valor_Linha);
                        decimal.TryParse(item["valor_Desconto"].ToString(), out Valor_Desconto);
                        decimal.TryParse(item["valor_abatimento"].ToString(), out Valor_Abatimento);
                        decimal.TryParse(item["Valor_Juros"].ToString(), out Valor_Juros);
                        // Convert.ToDateTime throws on DBNull or on text it cannot read, which
                        // aborts the whole file through the catch below.
                        Data_Liquidacao = Convert.ToDateTime(item["data_pagamento"]);
                        Data_Credito = Convert.ToDateTime(item["data_credito"]);
                        // Account and check digit are joined with no separator, e.g. "12345" and
                        // "6" give "123456".
                        Numero_Conta_Corrente = item["conta"].ToString() + item["conta_digito"].ToString();
                        // The positional values must match the transacao columns. The tariff
                        // stored here is this row's valor_tarifa, read before the occurrence
                        // branches.
                        dtLiquidado.Rows.Add(new Object[] { null, null, Nr_Carteira, Nosso_Numero, nosso_num,
                                                     Valor_Linha, Valor_Desconto, Valor_Abatimento,
                                                     Valor_Juros, Valor_Tarifa, Data_Liquidacao, Data_Credito,
                        Numero_Conta_Corrente, null});
                        Tot_Liq += 1;
                        // Net credit is value plus interest minus discount minus rebate. With
                        // 100.00, 2.00, 5.00 and 1.00 the total grows by 96.00.
                        Tot_Credito_liquidado += Valor_Linha + Valor_Juros - Valor_Desconto - Valor_Abatimento;
                    }
                    // The amount counted for the code is the same net figure for liquidations and
                    // the raw valor_titulo for every other code.
                    if (Ocorrencia == "06" || Ocorrencia == "17")
                        Valor_Linha = Valor_Linha + Valor_Juros - Valor_Desconto - Valor_Abatimento;
                    else
                        Valor_Linha = Valor_Registro;
                    Totaliza_Transacoes(Ocorrencia, Valor_Linha);
                }
                // One summary row per file. The file and credit dates come from the _Data_Arquivo
                // and _Data_Credito fields, not from the rows.
                dtResumo.Rows.Add(new Object[] { null, null, _Data_Arquivo, _Data_Credito, Tot_Reg, Tot_Rej, Tot_Credito,
                                                Tot_Liq, Tot_Credito_liquidado, Tot_Rejeitado,Tot_Tarifa, _Codigo_Banco + " - " + Nome_Banco,null,null,null});
                // Must run after the loop, since it writes one Ocorrencias row per code gathered
                // in _ResProc.
                Gravar_Totais_Transacao(ref _odsBaixa);
                // AcceptChanges marks every added row as Unchanged, so code that looks for Added
                // rows by RowState will not find these.
                _odsBaixa.AcceptChanges();
                return _odsBaixa;
            }
            catch (Exception err)
            {
                // Callers get a plain Exception carrying only the message text, whatever the
                // original exception type was.
                throw new Exception(err.Message);
            }
        }
        /// <summary>
        /// Parses 240-character return text into oDs. The first line gives a movement code that
        /// picks the field offsets. The outer loop looks for lot headers, and for each one the
        /// inner loop reads detail lines until a type "5" line or the end of the text. A "T"
        /// segment only caches its fields, and the next "U" segment uses them to count the record
        /// and add rows, so a U line reuses whatever the last T line set.
        /// </summary>
        private void LeituraRetornoCobranca240(StringBuilder oArquivo, ref DataSet oDs)
        {
            String Ocorrencia = String.Empty;
            string Nosso_Numero = String.Empty;
            string Nosso_Numero2 = String.Empty;
            string linha = String.Empty;
            string Numero_Documento = String.Empty;
            string Numero_Cod_Mov = String.Empty;
            string Codigos_Rejeicao = String.Empty;
            decimal Valor_Registro = 0;
            decimal Tot_Credito = 0;
            decimal Tot_Credito_liquidado = 0;
            decimal Valor_Linha = 0;
            decimal Valor_Juros = 0;
            int Nr_Carteira = 0;
            int Tot_Reg = 0;
            int Tot_Rej = 0;
            int Tot_Liq = 0;
            string linha_3u = string.Empty;
            // Counts only lines read by the outer loop, and that is the count reported in the
            // GoException message; detail lines read by the inner loop are not included.
            int linha_proc = 0;
            int nosso_num = 0;
            int Tot_Rejeitado = 0;
            // Tariff total, built from the T segment amount of every U segment.
            decimal Totarifa = 0;
            DateTime? Data_Liquidacao;
            DateTime? Data_Credito;
            // Cleared here because Totaliza_Transacoes and Gravar_Totais_Transacao share this list
            // with LerRetornoCobranca.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            DataTable dtLiquidado = oDs.Tables["transacao"];
            DataTable dtResumo = oDs.Tables["Resumo"];
            DataTable dtTitulo = oDs.Tables["Titulos"];
            StringReader oRes = new StringReader(oArquivo.ToString());
            try
            {
                while ((linha = oRes.ReadLine()) != null)
                {
                    linha_proc += 1;
                    // The first line shorter than 240 characters ends reading, including a blank
                    // trailing line. The summary and totals are still written for what was read.
                    // This check covers only lines read by the outer loop.
                    if (linha.Length < 240)
                        break;
                    if (linha_proc == 1)
                        Numero_Cod_Mov = linha.Substring(163, 3);
                    // A lot header has record type "1" at index 7, "T" at 8 and "01" at 9–10.
                    // Lines that do not match are skipped, apart from the length check.
                    if (linha.Substring(7, 1) == "1" && linha.Substring(8, 1) == "T" && linha.Substring(9, 2) == "01")
                    {
                        // Nine characters from the lot header, stored as the last column of every
                        // liquidation row in this lot.
                        linha_3u = linha.Substring(33, 9);
                        while (true)
                        {
                            linha = oRes.ReadLine();
                            // A type "5" line (the lot trailer) or the end of the text ends the
                            // lot. The outer loop then looks for the next lot header.
                            if (linha == null || linha.Substring(7, 1) == "5")
                                break;
                            if (linha.Substring(7, 1) == "3")
                            {
                                if (linha.Substring(13, 1) == "T")
                                {
                                    nosso_num = 0;
                                    Valor_Registro = 0;
                                    // The occurrence code at indexes 15–16 of the T segment drives
                                    // every branch taken when the U segment arrives.
                                    Ocorrencia = linha.Substring(15, 2);
                                    // Carteira: "080" files always give 31. Otherwise a "1" at
                                    // index 53 gives 58 and anything else gives 31.
                                    if (Numero_Cod_Mov == "080")
                                    {
                                        Nr_Carteira = 31;
                                    }else if( linha.Substring(53, 1) == "1")
                                    {
                                        Nr_Carteira = 58;
                                    }else
                                    {
                                        Nr_Carteira = 31;
                                    }
                                        // The two layouts place the same fields at different
                                        // offsets: for "040" the integer title number is read from
                                        // indexes 44–51, for any other code from 41–48. The text
                                        // Nosso_Numero is 13 and 11 characters long respectively.
                                        if (Numero_Cod_Mov == "040")
                                    {
                                        Numero_Documento = linha.Substring(22, 10);
                                        Nosso_Numero2 = linha.Substring(183, 10);
                                        Nosso_Numero = linha.Substring(40, 13);
                                        int.TryParse(linha.Substring(44, 8), out nosso_num);
                                        // Amounts are digits with two implied decimals:
                                        // "0000000012345" parses to 12345 and is divided by 100
                                        // later, giving 123.45.
                                        decimal.TryParse(linha.Substring(195, 13), out Valor_Registro);
                                        // Ten characters holding five two-character rejection
                                        // codes.
                                        Codigos_Rejeicao = linha.Substring(208, 10);
                                        Valor_Linha = 0;
                                        decimal.TryParse(linha.Substring(77, 15), out Valor_Linha);
                                    }
                                    else
                                    {
                                        Numero_Documento = linha.Substring(26, 10);
                                        Nosso_Numero2 = linha.Substring(188, 10);
                                        Nosso_Numero = linha.Substring(39, 11);
                                        int.TryParse(linha.Substring(41, 8), out nosso_num);
                                        decimal.TryParse(linha.Substring(200, 13), out Valor_Registro);
                                        Codigos_Rejeicao = linha.Substring(213, 10);
                                        Valor_Linha = 0;
                                        decimal.TryParse(linha.Substring(81, 15), out Valor_Linha);
                                    }
                                }
                                if (linha.Substring(13, 1) == "U")
                                {
                                    // Each U segment is one record. Its paired T segment's
                                    // Valor_Registro, divided by 100, goes into the tariff total.
                                    Tot_Reg += 1;
                                    Totarifa += Valor_Registro / 100;
                                    if (Ocorrencia == "02")
                                    {
                                        // Code "02" counts toward Tot_Rej, adds the T-segment
                                        // Valor_Linha to Tot_Credito, and records the title with
                                        // both its integer and text numbers.
                                        Tot_Rej += 1;
                                        Tot_Credito += Valor_Linha / 100;
                                        dtTitulo.Rows.Add(new Object[] { null, nosso_num, Nosso_Numero, Nr_Carteira });
                                    }
                                    else if (Ocorrencia == "03" || Ocorrencia == "24")
                                    {
                                        Tot_Rejeitado += 1;
                                        if (nosso_num != 0)
                                        {
                                            // Reads codes at offsets 0, 2, 4, 6 and 8 of
                                            // Codigos_Rejeicao. Blank and "00" codes are dropped
                                            // inside Grava_Rejeicao.
                                            for (int pos = 0; pos < 10; pos += 2)
                                            {
                                                Grava_Rejeicao(nosso_num, Codigos_Rejeicao.Substring(pos, 2));
                                            }
                                        }
                                    }
                                    else if (Ocorrencia == "06" || Ocorrencia == "17")
                                    {
                                        // Credit date at 145–152 and payment date at 137–144 are
                                        // eight digits in day-month-year order, rebuilt as
                                        // "DD/MM/YYYY" text. Convert.ToDateTime reads that text
                                        // with the current culture, so a month-first culture reads
                                        // day and month swapped, and invalid digits throw.
                                        Data_Credito = Convert.ToDateTime(linha.Substring(145, 2) + "/" + linha.Substring(147, 2) + "/" + linha.Substring(149, 4));
                                        Data_Liquidacao = Convert.ToDateTime(linha.Substring(137, 2) + "/" + linha.Substring(139, 2) + "/" + linha.Substring(141, 4));
                                        Valor_Juros = 0;
                                        // The 13 digits at U index 79 are the amount stored as the
                                        // liquidation value and added to Tot_Credito_liquidado,
                                        // both divided by 100.
                                        decimal.TryParse(linha.Substring(79, 13), out Valor_Juros);
                                        // Row order: ids, carteira, text and integer numbers,
                                        // amount, three empty amount columns, tariff from the T
                                        // segment, payment date, credit date, document number
                                        // joined to the second title number, then the lot header
                                        // value.
                                        dtLiquidado.Rows.Add(new Object[] { null, null, Nr_Carteira, Nosso_Numero, nosso_num, Valor_Juros / 100, null, null, null,
                                         Valor_Registro / 100, Data_Liquidacao, Data_Credito, Numero_Documento.Trim() + Nosso_Numero2.Trim(), linha_3u});
                                        Tot_Liq += 1;
                                        Tot_Credito_liquidado += Valor_Juros / 100;
                                    }
                                    // Liquidations are counted with the U amount and other codes
                                    // with the T-segment Valor_Linha, both in currency units after
                                    // dividing by 100.
                                    if (Ocorrencia == "06" || Ocorrencia == "17")
                                        Totaliza_Transacoes(Ocorrencia, (Valor_Juros / 100));
                                    else
                                        Totaliza_Transacoes(Ocorrencia, Valor_Linha / 100);
                                    // Every occurrence except "03" and "24" adds a
                                    // Baixas_Rejeitadas row to _odsBaixa, including "02", "06" and
                                    // "17".
                                    if (Ocorrencia != "03")
                                    {
                                        if (Ocorrencia != "24")
                                        {
                                            Baixa_Rejeitada_Recibos(nosso_num, Ocorrencia);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The summary goes into oDs. Rejection and Baixas_Rejeitadas rows were written
                // into _odsBaixa by the helpers, whichever DataSet was passed here.
                dtResumo.Rows.Add(new Object[] { null, null, _Data_Arquivo, _Data_Credito, Tot_Reg, Tot_Rej, Tot_Credito,
                                        Tot_Liq, Tot_Credito_liquidado, Tot_Rejeitado, Totarifa, _Codigo_Banco + " - " + Nome_Banco,null,null,null});
                Gravar_Totais_Transacao(ref oDs);
                oDs.AcceptChanges();
            }
            catch (GoException er)
            {
                throw new GoException(er.Message + " Linhas Processadas : " + linha_proc.ToString());
            }
            catch (GoExceptionOperacional err)
            {
                throw new GoExceptionOperacional(err.Message);
            }
            catch (Exception lerr)
            {
                throw new Exception(lerr.Message);
            }
            finally
            {
                // Runs on success and on every rethrow, so the reader over the text is always
                // disposed.
                oRes.Dispose();
            }
        }
        /// <summary>
        /// Finds the credit date of the first lot. It rewinds the stream, skips the file header,
        /// and for the 240 layout scans U segments with occurrence "06". A later match overwrites
        /// an earlier one. The scan stops at the first type "5" or "9" line, so lots after the
        /// first are never read. With no match, it falls back to the file header date. For other
        /// line sizes it returns null.
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            DateTime? D_Liq;
            D_Liq = null;

            string linha;

            // Rewinding lets the stream be read here after other readers have already consumed it.
            oArquivo.Position = 0;
            StreamReader sr = new StreamReader(oArquivo);
            linha = sr.ReadLine();
            if (_Tamanho_Linha == 240)
            {
                while ((linha = sr.ReadLine()) != null)
                {
                    if (linha.Substring(8, 1) == "T" && linha.Substring(9, 2) == "01")
                    {
                        // The line after a lot header is read straight away, so the header is not
                        // itself checked as a detail line.
                        linha = sr.ReadLine();
                    }
                    if (linha == null || linha.Substring(7, 1) == "5" || linha.Substring(7, 1) == "9")
                        break;
                    if (linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "U" && linha.Substring(15, 2) == "06"
                        )
                    {
                        // Same credit-date field and day-month-year conversion as in
                        // LeituraRetornoCobranca240. Only code "06" is considered, not "17".
                        D_Liq = Convert.ToDateTime(linha.Substring(145, 2) + "/" + linha.Substring(147, 2) + "/" + linha.Substring(149, 4));
                    }
                }
                // Needs a fresh reader at position 0, because the first reader has moved the
                // stream and buffered data past the header.
                if (!D_Liq.HasValue)
                {
                    oArquivo.Position = 0;
                    sr = new StreamReader(oArquivo);
                    linha = sr.ReadLine();
                    return Pega_Data_Arquivo(linha);
                }
            }
            return D_Liq;
        }

        /// <summary>
        /// Reads the file header's date from indexes 143–150 as day, month and year, parsed with
        /// the current culture. It returns null unless _Tamanho_Linha is 240, and throws if the
        /// line is null or shorter than 151 characters.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(String linha)
        {
            DateTime? D_Liq;
            D_Liq = null;

            if (_Tamanho_Linha == 240)
            {
                D_Liq = Convert.ToDateTime(linha.Substring(143, 2) + "/" + linha.Substring(145, 2) + "/" + linha.Substring(147, 4));
            }

            return D_Liq;
        }
        /// <summary>
        /// Accepts a file only when its second line is a lot header ("T" at index 8, "01" at 9–10)
        /// and the layout size is 240. When it returns false it explains why in
        /// _ErroValidacaoRetorno. A file with one line makes the second ReadLine return null, and
        /// the resulting exception is rethrown as a plain Exception.
        /// </summary>
        public Boolean Valida_Arq_Retorno(Stream oArquivo)
        {
            try
            {
                oArquivo.Position = 0;
                StreamReader sr = new StreamReader(oArquivo);
                string linha = sr.ReadLine();
                linha = sr.ReadLine();
                if (_Tamanho_Linha == 240)
                {
                    if (linha.Substring(9, 2) != "01" || linha.Substring(8, 1) != "T")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                    else
                        return true;
                }
                else
                {
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 240 posições implementado";
                    return false;
                }
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        /// <summary>
        /// Turns a two-character rejection code into "code - description". Any code not listed,
        /// such as "65", returns its trimmed text followed by a fixed "not defined" note. A null
        /// argument would throw on Trim, but Grava_Rejeicao filters blanks before calling.
        /// </summary>
        private String Ocorrencias_Registro(String Motivo)
        {
            if (Motivo == "01") return "01 - Código do Banco inválido";
            if (Motivo == "02") return "02 - Código do registro detalhe inválido";
            if (Motivo == "03") return "03 - Código do segmento inválido";
            if (Motivo == "04") return "04 - Código do movimento não permitido para a carteira";
            if (Motivo == "05") return "05 - Código de movimento inválido";
            if (Motivo == "06") return "06 - Tipo/Número de inscrição do cedente inválidos";
            if (Motivo == "07") return "07 - Agência/conta/dígito - Inválido";
            if (Motivo == "08") return "08 - Nosso número inválido";
            if (Motivo == "09") return "09 - Nosso número duplicado";
            if (Motivo == "10") return "10 - Carteira inválida";
            if (Motivo == "11") return "11 - Forma de cadastramento do titulo invalida";
            if (Motivo == "12") return "12 - Tipo de documento inválido";
            if (Motivo == "13") return "13 - Identificação da emissão do bloqueto inválida";
            if (Motivo == "14") return "14 - Identificação da distribuição do bloqueto inválida";
            if (Motivo == "15") return "15 - Características da cobrança incompatíveis";
            if (Motivo == "16") return "16 - Data de vencimento inválida";
            if (Motivo == "17") return "17 - Data de vencimento anterior a data da emissão";
            if (Motivo == "18") return "18 - Vencimento fora do prazo de operação";
            if (Motivo == "19") return "19 - Título a cargo de bancos correspondentes com vencimento inferior a  dias";
            if (Motivo == "20") return "20 - Valor do título inválido";
            if (Motivo == "21") return "21 - Espécie do título inválida";
            if (Motivo == "22") return "22 - Espécie não permitida para a carteira";
            if (Motivo == "23") return "23 - Aceite inválido";
            if (Motivo == "24") return "24 - Data de emissão inválida";
            if (Motivo == "25") return "25 - Data da emissão posterior a data de entrada";
            if (Motivo == "26") return "26 - Código de juros de mora inválido";
            if (Motivo == "27") return "27 - Valor/taxa de juros mora inválido";
            if (Motivo == "28") return "28 - Código do desconto inválido";
            if (Motivo == "29") return "29 - Valor do desconto maior ou igual ao valor do título";
            if (Motivo == "30") return "30 - Desconto a conceder não confere";
            if (Motivo == "31") return "31 - Concessão de desconto - já existe desconto anterior";
            if (Motivo == "32") return "32 - Valor da IOF";
            if (Motivo == "33") return "33 - Valor do abatimento inválido";
            if (Motivo == "34") return "34 - Valor do abatimento maior ou igual ao valor do título";
            if (Motivo == "35") return "35 - Abatimento a conceder não confere";
            if (Motivo == "36") return "36 - Concessão de abatimento - já existe abatimento anterior";
            if (Motivo == "37") return "37 - Código para protesto inválido";
            if (Motivo == "38") return "38 - Prazo para protesto inválido";
            if (Motivo == "39") return "39 - Pedido para protesto não permitido para título";
            if (Motivo == "40") return "40 - Título com ordem de protesto emitida";
            if (Motivo == "41") return "41 - Pedido de cancelamento/sustação para títulos sem instrução de protesto";
            if (Motivo == "42") return "42 - Código para baixa/devolução inválido";
            if (Motivo == "43") return "43 - Prazo para baixa e devolução inválido";
            if (Motivo == "44") return "44 - Código de moeda inválido";
            if (Motivo == "45") return "45 - Nome do sacado não informado";
            if (Motivo == "46") return "46 - Tipo/número de inscrição do sacado inválidos";
            if (Motivo == "47") return "47 - Endereço do sacado não informado";
            if (Motivo == "48") return "48 - CEP Inválido";
            if (Motivo == "49") return "49 - CEP sem praça de cobrança(não localizado)";
            if (Motivo == "50") return "50 - CEP referente a um Banco Correspondente";
            if (Motivo == "51") return "51 - CEP incompatível com a unidade de federação";
            if (Motivo == "52") return "52 - Unidade de federação inválida";
            if (Motivo == "53") return "53 - Tipo/número de inscrição do Sacador/avalista inválidos";
            if (Motivo == "54") return "54 - Sacador/avalista não informado";
            if (Motivo == "55") return "55 - Nosso número no Banco Correspondente não informado";
            if (Motivo == "56") return "56 - Código do banco correspondente não informado";
            if (Motivo == "57") return "57 - Código da multa inválido";
            if (Motivo == "58") return "58 - Data de multa inválida";
            if (Motivo == "59") return "59 - Valor/Percentual da multa inválido";
            if (Motivo == "60") return "60 - Movimento para título não cadastrado";
            if (Motivo == "61") return "61 - Alteração de agência cobradora/dv inválida";
            if (Motivo == "62") return "62 - Tipo de impressão inválido";
            if (Motivo == "63") return "63 - Entrada para título já cadastrado";
            if (Motivo == "64") return "64 - Número da linha inválido";
            if (Motivo == "90") return "90 - Identificador/Quantidade de Parcelas de carnê invalido";
            if (Motivo == "A4") return "A4 - Sacado DDA";
            return Motivo.Trim() + " - não definido (verificar junto ao banco)";
        }
        /// <summary>
        /// Adds one Registros_Rejeitados row to _odsBaixa for a title number and rejection code.
        /// Blank, whitespace-only and "00" codes add nothing, which lets callers pass all five
        /// slots without checking them.
        /// </summary>
        private void Grava_Rejeicao(int Recibo, String Cod_Rejeicao)
        {
            if (string.IsNullOrWhiteSpace(Cod_Rejeicao))
                return;
            if (Cod_Rejeicao == "00")
                return;

            string Rejeicao = Ocorrencias_Registro(Cod_Rejeicao);
            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new Object[] { null, Recibo,"Cobrança - Rejeições ( Entrada da cobrança rejeitada )", Rejeicao});
        }
        /// <summary>
        /// Adds one Baixas_Rejeitadas row to _odsBaixa. The reason is "code - description" when the
        /// occurrence table knows the code, and the bare code otherwise. The lookup dictionary is
        /// rebuilt on every call.
        /// </summary>
        private void Baixa_Rejeitada_Recibos(int Recibo, String Cod_Rejeicao)
        {
            Dictionary<string, string> ocorrencia = OcorrenciasProcessamento();
            string motrej = string.Empty;
            if (ocorrencia.TryGetValue(Cod_Rejeicao,out motrej))
            {
                motrej = Cod_Rejeicao + " - " + motrej;
            }else
            {
                motrej = Cod_Rejeicao;
            }
            _odsBaixa.Tables["Baixas_Rejeitadas"].Rows.Add(new Object[] { null, Recibo, "DIVERSOS",motrej});
        }
        /// <summary>
        /// Keeps a count and a sum per occurrence code in _ResProc. Two "06" records of 96.00 and
        /// 50.00 leave Qtde 2 and Valor 146.00 under key "06".
        /// </summary>
        private void Totaliza_Transacoes(String Ocorrencia, Decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca TRC = _ResProc[Ocorrencia];
                TRC.Qtde += 1;
                TRC.Valor += vr;
            }
            else
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
        }
        /// <summary>
        /// Writes one Ocorrencias row per code held in _ResProc, in the list's sorted key order,
        /// with its count and total. Codes missing from OcorrenciasProcessamento get an empty
        /// description rather than being skipped.
        /// </summary>
        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {

            Dictionary<string, string> ocorrencia = OcorrenciasProcessamento();
            
            String ocorre = string.Empty;
            String desocorrencia = String.Empty;
            int qtde = 0;
            Decimal valor = 0;
            foreach (KeyValuePair<string, TransacoesRetornoCobranca> tr in _ResProc)
            {
                ocorre = tr.Key;
                // Procura ocorrencia na lista
                if (ocorrencia.ContainsKey(ocorre))
                {
                    desocorrencia = ocorrencia[ocorre];
                }else
                {
                    desocorrencia = string.Empty;
                }
                qtde = tr.Value.Qtde;
                valor = tr.Value.Valor;
                    oDs.Tables["Ocorrencias"].Rows.Add(new Object[] { ocorre, desocorrencia, qtde, valor });

            }
        }
        /// <summary>
        /// Builds a new code-to-description map on each call, so changing the returned dictionary
        /// does not affect later callers.
        /// </summary>
        public Dictionary<string,string> OcorrenciasProcessamento()
        {
            Dictionary<string,string> oc = new Dictionary<string, string>();
            oc["02"] = "Entrada Confirmada";
            oc["03"] = "Entrada Rejeitada";
            oc["06"] = "Liquidação normal";
            oc["09"] = "Baixado Automat.via Arquivo";
            oc["10"] = "Baixado conforme instruções da Agência";
            oc["11"] = "Em Ser - Arquivo de Títulos pendentes";
            oc["12"] = "Abatimento Concedido";
            oc["13"] = "Abatimento Cancelado";
            oc["14"] = "Vencimento Alterado";
            oc["15"] = "Liquidação em Cartório";
            oc["16"] = "Título Pago em Cheque";
            oc["17"] = "Liquidação após baixa ou Título não registrado";
            oc["18"] = "Acerto de Depositária";
            oc["19"] = "Confirmação Receb. Inst. de Protesto";
            oc["20"] = "Confirmação Recebimento Instrução Sustação de Protesto";
            oc["21"] = "Acerto do Controle do Participante";
            oc["22"] = "Título Com Pagamento Cancelado";
            oc["23"] = "Entrada do Título em Cartório";
            oc["24"] = "Entrada rejeitada por CEP Irregular";
            oc["25"] = "Confirmação Receb.Inst.de Protesto Falimentar";
            oc["27"] = "Baixa Rejeitada";
            oc["28"] = "Débito de tarifas/custas";
            oc["29"] = "Ocorrências do Sacado";
            oc["30"] = "Alteração de Outros Dados Rejeitados";
            oc["32"] = "Instrução Rejeitada";
            oc["33"] = "Confirmação Pedido Alteração Outros Dados";
            oc["34"] = "Retirado de Cartório e Manutenção Carteira";
            oc["35"] = "Desagendamento do débito automático";
            oc["40"] = "Estorno de pagamento";
            oc["55"] = "Sustado judicial";
            oc["68"] = "Acerto dos dados do rateio de Crédito";
            oc["69"] = "Cancelamento dos dados do rateio";
            return oc;
        }
        /// <summary>
        /// Builds the payment file in _Arquivo from tables read by position: 0 file header, 1 lot
        /// headers, 2 detail records, 3 lot trailers, 4 file trailer. Each row of table 0 writes a
        /// header, every lot in table 1, and the trailer from the first row of table 4, so two
        /// header rows produce the whole body twice.
        /// </summary>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            try
            {
                _Arquivo = new StringBuilder(string.Empty);
                _oDs = new DataSet();
                // Registro_Lote reads details and lot trailers from _oDs, so this copy must exist
                // before any lot is written.
                _oDs.Merge(oDs);
                foreach (DataRow Row in oDs.Tables[0].Rows)
                {
                    Header_Arquivo(Row);
                    foreach (DataRow RowLote in oDs.Tables[1].Rows)
                    {
                        Registro_Lote(RowLote);
                    }
                    Trailer_Arquivo(oDs.Tables[4].Rows[0]);
                }
                return _Arquivo;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Appends one 240-character file trailer: 3+4+1+9+6+6+211. Every field is cut to its width
        /// by Substring, so an over-long count such as "1234567" keeps its first six digits,
        /// "123456".
        /// </summary>
        public void Trailer_Arquivo(DataRow RowTriler_Arquivo)
        {
            try
            {
                // An empty string padded to a width yields that many blanks for the filler fields.
                String brancos = "";
                // PadRight puts the fill characters after the value. The record counts are
                // zero-padded on the left.
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["qtde_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowTriler_Arquivo["qtde_total_registros"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(211, ' ').Substring(0, 211));
                _Arquivo.AppendLine();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Appends the 240-character file header. The widths add up as
        /// 3+4+1+9+1+14+20+5+1+12+1+1+30+30+10+1+8+6+6+3+5+20+20+19+10, so changing any field width
        /// shifts every field after it.
        /// </summary>
        public void Header_Arquivo(DataRow RowHeader)
        {
            try
            {
                String brancos = "";
                _Arquivo.AppendFormat("{0}", RowHeader["codigo_banco"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowHeader["codigo_lote"].ToString().PadRight(4, '0').Substring(0, 4));
                _Arquivo.AppendFormat("{0}", RowHeader["tipo_registro"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(9, ' ').Substring(0, 9));
                _Arquivo.AppendFormat("{0}", RowHeader["tipo_inscricao"].ToString().PadRight(1, '0').Substring(0, 1));
                // The registration number is zero-filled on the left to 14 digits, e.g. "123"
                // becomes "00000000000123".
                _Arquivo.AppendFormat("{0}", RowHeader["numero_inscricao"].ToString().PadLeft(14, '0').Substring(0, 14));
                _Arquivo.AppendFormat("{0}", RowHeader["convenio"].ToString().PadRight(20, '0').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", RowHeader["agencia"].ToString().PadLeft(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' '));
                _Arquivo.AppendFormat("{0}", RowHeader["conta_corrente"].ToString().PadRight(12, ' ').Substring(0, 12));
                _Arquivo.AppendFormat("{0}", RowHeader["dac_conta"].ToString().PadRight(1, '0').Substring(0, 1));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(1, ' ').Substring(0, 1));
                // The company and bank names go through Utility.RetiraCaracteresEspeciais before
                // being padded or cut to 30 characters.
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_empresa"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", Utility.RetiraCaracteresEspeciais(RowHeader["nome_banco"].ToString().Trim()).PadRight(30, ' ').Substring(0, 30));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendFormat("{0}", RowHeader["arquivo_codigo"].ToString().PadLeft(1, ' ').Substring(0, 1));
                // The column's string text is used as is, cut or space-filled to 8 characters, so
                // the value must already be in the form the layout expects.
                _Arquivo.AppendFormat("{0}", RowHeader["data_geracao"].ToString().PadRight(8, ' ').Substring(0, 8));
                _Arquivo.AppendFormat("{0}", RowHeader["hora_geracao"].ToString().PadRight(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowHeader["nro_remessa"].ToString().PadLeft(6, '0').Substring(0, 6));
                _Arquivo.AppendFormat("{0}", RowHeader["versao"].ToString().PadRight(3, '0').Substring(0, 3));
                _Arquivo.AppendFormat("{0}", RowHeader["unidade_densidade"].ToString().PadRight(5, '0').Substring(0, 5));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(20, ' ').Substring(0, 20));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(19, ' ').Substring(0, 19));
                _Arquivo.AppendFormat("{0}", brancos.ToString().PadRight(10, ' ').Substring(0, 10));
                _Arquivo.AppendLine();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Writes one lot: its header, then each detail row of _oDs.Tables[2] whose id_header_lote
        /// equals this lot's id, in table order, then the matching lot trailer rows from table 3.
        /// Convert.ToInt32 throws on a null id. Rows whose payment type or segment matches no
        /// branch write nothing.
        /// </summary>
        public void Registro_Lote(DataRow RowLote)
        {
            try
            {
                Header_Lote(RowLote);
                foreach (DataRow Row in _oDs.Tables[2].Rows)
                {
                    if (Convert.ToInt32(Row["id_header_lote"]) == Convert.ToInt32(RowLote["id"]))
                    {
                        // Types "5", "6", "7" and "P" pick a writer by segment "A" or "B". Any
                        // other segment value is skipped.
                        if (Row["tipo_pagto_sigadm"].ToString() == "5" || Row["tipo_pagto_sigadm"].ToString() == "6" || Row["tipo_pagto_sigadm"].ToString() == "7")
                        {
                            if (Row["segmento"].ToString() != "" && Row["segmento"].ToString() == "A")
                                Tipo_pagto_5_6_7_SEG_A(Row);
                            else if (Row["segmento"].ToString() != "" && Row["segmento"].ToString() == "B")
                                Tipo_pagto_5_6_7_SEG_B(Row);
                        }
                        else if (Row["tipo_pagto_sigadm"].ToString() == "P")
                        {
                            if (Row["segmento"].ToString() != "" && Row["segmento"].ToString() == "A")
                                Tipo_pagto_P_SEG_A(Row);
                            else if (Row["segmento"].ToString() != "" && Row["segmento"].ToString() == "B")
                                Tipo_pagto_P_SEG_B(Row);
                        }
                        else if (Row["tipo_pagto_sigadm"].ToString() == "Q")
                        {
                            // Type "Q" uses the J52 writer only when codigo_registro is "52", and
                            // the J writer otherwise.
                            if (Row["codigo_registro"].ToString() != "52")
                                Tipo_pagto_8_Q_Segmento_J(Row);
                            else
                                Tipo_pagto_8_Q_Segmento_J52(Row);
                        }
                        else if (Row["tipo_pagto_sigadm"].ToString() == "8")
                        {
                            // Type "8" uses the J52 writer when both inscricao_fornecedor and
                            // tipo_fornecedor are filled, and the J writer otherwise.
                            if (Row["inscricao_fornecedor"].ToString() != "" && Row["tipo_fornecedor"].ToString() != "")
                                Tipo_pagto_8_Q_Segmento_J52(Row);
                            else
                                Tipo_pagto_8_Q_Segmento_J(Row);
                        }
                        else if (Row["tipo_pagto_sigadm"].ToString() == "D")
                            Tipo_pagto_D(Row);
                        else if (Row["tipo_pagto_sigadm"].ToString() == "E" ||
                            Row["tipo_pagto_sigadm"].ToString() == "H" ||
                            Row["tipo_pagto_sigadm"].ToString() == "I" ||
                            Row["tipo_pagto_sigadm"].ToString() == "J" ||
                            Row["tipo_pagto_sigadm"].ToString() == "K" ||
                            Row["tipo_pagto_sigadm"].ToString() == "M" ||
                            Row["tipo_pagto_sigadm"].ToString() == "O")
                            Tipo_pagto_E_H_I_J_K_M_O(Row);
                        else if (Row["tipo_pagto_sigadm"].ToString() == "F")
                            Tipo_pagto_F(Row);
                    }
                }
                // Lot trailers are written after all details of the lot, so the record order in
                // the file matches lot header, details, trailer.
                foreach (DataRow Row in _oDs.Tables[3].Rows)
                {
                    if (Convert.ToInt32(Row["id_header_lote"]) == Convert.ToInt32(RowLote["id"]))
                        Trailer_Lote(Row);
                }

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
