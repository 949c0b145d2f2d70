/*
 * Parses fixed-width bank return files from a Stream into DataSets of named DataTables.
 * LerArquivo_CredSalario reads a payment return file and carries file and batch header state
 * across lines, so each detail row gets its file key, company, account and payment form. It turns
 * each detail's two-character occurrence codes into text through Retorna_Ocorrencias. For account
 * statements, ValidaArquivo_Conciliacao inspects the first line or two, and LerArquivo_Conciliacao
 * then picks the 200- or 240-column reader from the record length. Both statement readers fill a
 * transacao table with the same columns and the same TIPO_REGISTRO codes, so callers can handle
 * either layout the same way.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;

namespace BancosTelmerix
{
    public partial class Daycoval : IBancos
    {
        #region "Layout - 090"

        /// <summary>
        /// Reads the stream line by line and branches on the record type character at index 7: "0"
        /// is a file header, "1" a batch header, and "3" only when index 13 holds "A"; every other
        /// line is skipped. Offsets in the comments below are zero-based character indexes. It
        /// returns the tables header, header_lote, segmento and empresa in that order. Rows.Add
        /// fills columns by position, so each value list must keep its table's column order.
        /// </summary>
        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            StreamReader sr = null;
            DataSet ds = null;

            try
            {
                // Key shared by every row from one file header onward. It is rebuilt at each file
                // header and placed first in each header, header_lote and segmento row, so rows
                // can be grouped by file.
                string iHeaderArquivo = string.Empty;
                // Flag read from index 142 of the latest file header. When it is "1", detail rows
                // skip occurrence decoding.
                string remessaOuRetorno = string.Empty;
                // Convenio and account of the most recent batch header. They are compared with the
                // next batch header to avoid repeated header_lote rows, and are copied into every
                // detail row that follows.
                string iEmpresaCodigo = string.Empty;
                string iEmpresaConta = string.Empty;
                // Payment form label from the latest batch header. An unrecognised form code keeps
                // the previous label, and the label stays empty until a batch header with a known
                // code is read.
                string iForma = string.Empty;
                // Counts the file headers seen, so a stream that holds several concatenated files
                // yields the keys ITAU_1, ITAU_2 and so on.
                int iLote = 0;

                ds = new DataSet();

                #region colunas dataTables

                //HEADER
                DataTable header = new DataTable();
                header.TableName = "header";
                header.Columns.Add("CONVENIO");
                header.Columns.Add("AGENCIA");
                header.Columns.Add("CONTA");
                header.Columns.Add("NOME");
                header.Columns.Add("DATA_GERACAO", Type.GetType("System.DateTime"));
                header.Columns.Add("REMESSA_RETORNO");

                //HEADER LOTE
                DataTable headerLote = new DataTable();
                headerLote.TableName = "header_lote";
                headerLote.Columns.Add("CONVENIO");
                headerLote.Columns.Add("NOME");
                headerLote.Columns.Add("CGC");
                headerLote.Columns.Add("AGENCIA");
                headerLote.Columns.Add("CONTA");

                //SEGMENTO
                DataTable segmento = new DataTable();
                segmento.TableName = "segmento";
                segmento.Columns.Add("CONVENIO");
                segmento.Columns.Add("AGENCIA_EMPRE");
                segmento.Columns.Add("CONTA_EMPRE");
                segmento.Columns.Add("FORMA_PAGTO");
                segmento.Columns.Add("NOME");
                segmento.Columns.Add("AGENCIA");
                segmento.Columns.Add("CONTA");
                segmento.Columns.Add("DATA_PAGTO", Type.GetType("System.DateTime"));
                segmento.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                segmento.Columns.Add("EMPRESA");
                segmento.Columns.Add("FUNC");
                segmento.Columns.Add("OCORRENCIAS");

                //EMPRESA
                DataTable empresa = new DataTable();
                empresa.TableName = "empresa";
                empresa.Columns.Add("CODIGO");
                empresa.Columns.Add("NOME");

                #endregion colunas dataTables

                // Closing this reader in the finally block also closes the caller's stream, so the
                // stream cannot be read again after this method returns.
                sr = new StreamReader(Arquivo);

                while (!sr.EndOfStream)
                {
                    string linha = sr.ReadLine();
                    // Substring throws when a line is shorter than an offset it uses, and that
                    // ends the whole parse with an exception, so every line has to reach the
                    // widest offset its record type reads.
                    if (linha.Substring(7, 1).Trim() == "0") //REGISTRO HEADER DO ARQUIVO
                    {
                        //ZERA VARIAVEIS
                        iLote += 1;
                        // Clearing the account here forces the first batch header after this file
                        // header to be recorded, even if it repeats the previous file's company
                        // and account.
                        iEmpresaConta = string.Empty;
                        // For example, the second file header in the stream produces the key
                        // ITAU_2.
                        iHeaderArquivo = "ITAU_" + iLote.ToString();
                        // File header fields: convenio 52–57, account 58–71, name 72–101, the flag
                        // at 142 and the generation date 143–150.
                        string convenio = linha.Substring(52, 6).Trim();
                        // Spaces inside the trimmed account become dashes, so "12345 6" is stored
                        // as "12345-6".
                        string conta = linha.Substring(58, 14).Trim().Replace(" ", "-");
                        string nome = linha.Substring(72, 30).Trim();
                        string sDataGeracaoArquivo = linha.Substring(143, 8).Trim();
                        remessaOuRetorno = linha.Substring(142, 1).Trim();
                        // The eight characters are split into two, two and four digits and joined
                        // with slashes. Convert.ToDateTime parses that text with the current
                        // culture, so the culture's date order decides which part is read as the
                        // day. Text that is not a valid date throws.
                        DateTime dataGeracao = Convert.ToDateTime(sDataGeracaoArquivo.Substring(0, 2) + "/" + sDataGeracaoArquivo.Substring(2, 2) + "/" + sDataGeracaoArquivo.Substring(4, 4));

                        //GRAVA HEADER DE ARQUIVO
                        header.Rows.Add(iHeaderArquivo, convenio, conta, nome, dataGeracao, remessaOuRetorno);
                    }
                    else if (linha.Substring(7, 1).Trim() == "1") //REGISTRO HEADER DO LOTE (SEGMENTO A PARA CREDITO NA CONTA)
                    {
                        //EMPRESA
                        string nome = linha.Substring(72, 30).Trim();
                        // Convenio, account and name use the same offsets as in the file header,
                        // and the CGC comes from indexes 18–31.
                        string cgc = linha.Substring(18, 14).Trim();
                        string convenio = linha.Substring(52, 6).Trim();
                        string conta = linha.Substring(58, 14).Trim().Replace(" ", "-");

                        // Maps the two-digit form code at index 11: 01 becomes C/C, 03 DOC, 07 TED
                        // and 10 OP. Any other code leaves iForma unchanged.
                        string formaPagto = linha.Substring(11, 2).Trim();
                        string codigoBanco = linha.Substring(230, 10).Trim();
                        if (formaPagto == "01") { iForma = "C/C"; }
                        else if (formaPagto == "03") { iForma = "DOC"; }
                        else if (formaPagto == "07") { iForma = "TED"; }
                        else if (formaPagto == "10") { iForma = "OP"; }

                        // A batch row is written for the first batch after a file header. After
                        // that, one is written only when the convenio or account differs from the
                        // previous batch's, so consecutive batches for the same company and
                        // account give a single header_lote row.
                        if (iEmpresaConta == "")
                        {
                            //GRAVA HEADER DE LOTE
                            headerLote.Rows.Add(iHeaderArquivo, nome, cgc, convenio, conta);
                        }
                        else
                        {
                            if (iEmpresaCodigo != convenio || iEmpresaConta != conta)
                            {
                                //GRAVA HEADER DE LOTE
                                headerLote.Rows.Add(iHeaderArquivo, nome, cgc, convenio, conta);
                            }
                        }

                        // Remembers this batch's convenio and account, both for the comparison
                        // above and for the detail rows that follow.
                        if (iEmpresaCodigo != convenio)
                        {
                            iEmpresaCodigo = convenio;
                        }
                        if (iEmpresaConta != conta)
                        {
                            iEmpresaConta = conta;
                        }
                    }
                    else if (linha.Substring(7, 1).Trim() == "3" && linha.Substring(13, 1).Trim() == "A") //REGISTRO DETALHE DO ARQUIVO DE RETORNO (SEGMENTO A)
                    {
                        // Collects the decoded occurrence texts, joined by " ; ".
                        string retornoOcorrenciasAux = string.Empty;
                        // Detail fields: favored name 43–72, agency 23–28, account 29–42, payment
                        // date 93–100, amount 119–133, company code 73–76, employee code 77–82,
                        // and up to ten occurrence characters at 230–239.
                        string nomeFavorecido = linha.Substring(43, 30).Trim();
                        string agFavorecido = linha.Substring(23, 6).Trim();
                        string contaFavorecido = linha.Substring(29, 14).Trim().Replace(" ", "-");
                        string dataPagtoStr = linha.Substring(93, 8).Trim();
                        string vlrPagtoStr = linha.Substring(119, 15).Trim();
                        string empCodigo = linha.Substring(73, 4).Trim();
                        string funcCodigo = linha.Substring(77, 6).Trim();
                        string residuOcorr = linha.Substring(230, 10).Trim();
                        // Built the same way as the file header date, so it is also parsed under
                        // the current culture.
                        DateTime dataPagto = Convert.ToDateTime(dataPagtoStr.Substring(0, 2) + "/" + dataPagtoStr.Substring(2, 2) + "/" + dataPagtoStr.Substring(4, 4));
                        // The amount has two implied decimal places, and a dot is inserted
                        // before the last two digits. For example, "000000000012345" becomes
                        // "0000000000123.45", which is 123.45. It is parsed with the invariant
                        // culture, so the current culture does not matter.
                        vlrPagtoStr = vlrPagtoStr.Insert(vlrPagtoStr.Length - 2, ".");
                        decimal vlrPagto = Convert.ToDecimal(vlrPagtoStr, CultureInfo.InvariantCulture);
                        // Position in residuOcorr, moved forward two characters per code.
                        int i = 0;

                        // When the header flag is "1", the row is stored with an empty occurrences
                        // column and no codes are decoded.
                        if (remessaOuRetorno != "1")
                        {
                            // An empty or one-character occurrence field skips decoding and leaves
                            // the column empty.
                            if (residuOcorr.Length >= 2)
                            {
                                string result = "1";
                                // Walks the field two characters at a time until it is used up or
                                // the pair "@@" appears. For example, "00BD" gives PAGAMENTO
                                // EFETUADO at i=0, then appends " ; PAGAMENTO AGENDADO" at i=2,
                                // and stops at i=4 because no characters remain.
                                while (result != "@@" && result != "")
                                {
                                    result = string.Empty;
                                    // Reaching exactly the end of the field is turned into the
                                    // "@@" stop marker.
                                    if (residuOcorr.Length - i == 0)
                                    {
                                        result = "@@";
                                    }
                                    else
                                    {
                                        result = residuOcorr.Substring(i, 2);
                                        if (result != "@@")
                                        {
                                            if (i == 0)
                                            {
                                                retornoOcorrenciasAux += Retorna_Ocorrencias(result);
                                            }
                                            else
                                            {
                                                // An unknown code returns empty text, so an unknown
                                                // pair after the first still adds the " ; "
                                                // separator with nothing after it.
                                                retornoOcorrenciasAux = retornoOcorrenciasAux + " ; " + Retorna_Ocorrencias(result);
                                            }
                                        }
                                        i += 2;
                                    }
                                }
                            }

                            // The company columns come from the latest batch header, not from this
                            // line. A detail that appears before any batch header gets empty
                            // company values.
                            segmento.Rows.Add(iHeaderArquivo, iEmpresaCodigo, iEmpresaConta, iForma, nomeFavorecido, agFavorecido, contaFavorecido, dataPagto, vlrPagto, empCodigo, funcCodigo, retornoOcorrenciasAux);
                        }
                        else
                        {
                            segmento.Rows.Add(iHeaderArquivo, iEmpresaCodigo, iEmpresaConta, iForma, nomeFavorecido, agFavorecido, contaFavorecido, dataPagto, vlrPagto, empCodigo, funcCodigo, "");
                        }

                        // Adds each distinct company code once. Single quotes are doubled so the
                        // code forms a valid string literal in the DataTable filter expression.
                        // NOME stays null because only the code is supplied.
                        if (empresa.Select("CODIGO = '" + empCodigo.Replace("'", "''") + "'").Length == 0)
                        {
                            empresa.Rows.Add(empCodigo);
                        }
                    }
                }

                //ADICIONA TABELAS AO DATASET
                ds.Tables.Add(header);
                ds.Tables.Add(headerLote);
                ds.Tables.Add(segmento);
                ds.Tables.Add(empresa);

                return ds;
            }
            catch (Exception ex)
            {
                // Rethrows with only the message text. The original exception type, its inner
                // exception and its stack trace are not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
                sr.Close();
                // The return value has already been taken when the finally block runs, so clearing
                // the local here does not change what the caller receives.
                ds = null;
            }
        }

        /// <summary>
        /// Turns a two-character occurrence code into its description by exact, case-sensitive
        /// comparison, and returns an empty string for any code not listed. Some codes share a
        /// text; CF and IB both give VALOR DO DOCUMENTO INVÁLIDO.
        /// </summary>
        private string Retorna_Ocorrencias(string sCod)
        {
            if (sCod == "00")
            {
                return "PAGAMENTO EFETUADO";
            }
            else if (sCod == "AE")
            {
                return "DATA DE PAGAMENTO ALTERADA";
            }
            else if (sCod == "AG")
            {
                return "NÚMERO DO LOTE INVÁLIDO";
            }
            else if (sCod == "AH")
            {
                return "NÚMERO SEQUENCIAL DO REGISTRO NO LOTE INVÁLIDO";
            }
            else if (sCod == "AI")
            {
                return "PRODUTO DEMONSTRATIVO DE PAGAMENTO NÃO CONTRATADO";
            }
            else if (sCod == "AJ")
            {
                return "TIPO DE MOVIMENTO INVÁLIDO";
            }
            else if (sCod == "AL")
            {
                return "CÓDIGO DO BANCO FAVORECIDO INVÁLIDO";
            }
            else if (sCod == "AM")
            {
                return "AGÊNCIA DO FAVORECIDO INVÁLIDA";
            }
            else if (sCod == "AN")
            {
                return "CONTA CORRENTE DO FAVORECIDO INVÁLIDA";
            }
            else if (sCod == "AO")
            {
                return "NOME DO FAVORECIDO INVÁLIDO";
            }
            else if (sCod == "AP")
            {
                return "DATA DE PAGAMENTO / DATA DE VALIDADE / HORA DE LANÇAMENTO / ARRECADAÇÃO / APURAÇÃO INVÁLIDA";
            }
            else if (sCod == "AQ")
            {
                return "QUANTIDADE DE REGISTROS MAIOR QUE 999999";
            }
            else if (sCod == "AR")
            {
                return "VALOR ARRECADADO / LANÇAMENTO INVÁLIDO";
            }
            else if (sCod == "BC")
            {
                return "NOSSO NÚMERO INVÁLIDO";
            }
            else if (sCod == "BD")
            {
                return "PAGAMENTO AGENDADO";
            }
            else if (sCod == "BE")
            {
                return "PAGAMENTO AGENDADO COM FORMA ALTERADA PARA OP";
            }
            else if (sCod == "BI")
            {
                return "CNPJ / CPF DO FAVORECIDO NO SEGMENTO B INVÁLIDO";
            }
            else if (sCod == "BL")
            {
                return "VALOR DA PARCELA INVÁLIDO";
            }
            else if (sCod == "CD")
            {
                return "CNPJ / CPF INFORMADO DIVERGENTE DO CADASTRADO";
            }
            else if (sCod == "CE")
            {
                return "PAGAMENTO CANCELADO";
            }
            else if (sCod == "CF")
            {
                return "VALOR DO DOCUMENTO INVÁLIDO";
            }
            else if (sCod == "CG")
            {
                return "VALOR DO ABATIMENTO INVÁLIDO";
            }
            else if (sCod == "CH")
            {
                return "VALOR DO DESCONTO INVÁLIDO";
            }
            else if (sCod == "CI")
            {
                return "CNPJ / CPF / IDENTIFICADOR / INSCRIÇÃO ESTADUAL / INSCRIÇÃO NO CAD / ICMS / INVÁLIDO";
            }
            else if (sCod == "CJ")
            {
                return "VALOR DA MULTA INVÁLIDO";
            }
            else if (sCod == "CK")
            {
                return "TIPO DE INSCRIÇÃO INVÁLIDA";
            }
            else if (sCod == "CL")
            {
                return "VALOR DO INSS INVÁLIDO";
            }
            else if (sCod == "CM")
            {
                return "VALOR DO COFINS INVÁLIDO";
            }
            else if (sCod == "CN")
            {
                return "CONTA NÃO CADASTRADA";
            }
            else if (sCod == "CO")
            {
                return "VALOR DE OUTRAS ENTIDADES INVÁLIDO";
            }
            else if (sCod == "CP")
            {
                return "CONFIRMAÇÃO DE OP CUMPRIDA";
            }
            else if (sCod == "CQ")
            {
                return "SOMA DAS FATURAS DIFERE DO PAGAMENTO";
            }
            else if (sCod == "CR")
            {
                return "VALOR DO CSLL INVÁLIDO";
            }
            else if (sCod == "CS")
            {
                return "DATA DE VENCIMENTO DA FATURA INVÁLIDA";
            }
            else if (sCod == "DA")
            {
                return "NÚMERO DE DEPEND. SALÁRIO FAMILIA INVALIDO";
            }
            else if (sCod == "DB")
            {
                return "NÚMERO DE HORAS SEMANAIS INVÁLIDO";
            }
            else if (sCod == "DC")
            {
                return "SALÁRIO DE CONTRIBUIÇÃO INSS INVÁLIDO";
            }
            else if (sCod == "DD")
            {
                return "SALÁRIO DE CONTRIBUIÇÃO FGTS INVÁLIDO";
            }
            else if (sCod == "DE")
            {
                return "VALOR TOTAL DOS PROVENTOS INVÁLIDO";
            }
            else if (sCod == "DF")
            {
                return "VALOR TOTAL DOS DESCONTOS INVÁLIDO";
            }
            else if (sCod == "DG")
            {
                return "VALOR LÍQUIDO NÃO NUMÉRICO";
            }
            else if (sCod == "DH")
            {
                return "VALOR LIQ. INFORMADO DIFERE DO CALCULADO";
            }
            else if (sCod == "DI")
            {
                return "VALOR DO SALÁRIO-BASE INVÁLIDO";
            }
            else if (sCod == "DJ")
            {
                return "BASE DE CÁLCULO IRRF INVÁLIDA";
            }
            else if (sCod == "DK")
            {
                return "BASE DE CÁLCULO FGTS INVÁLIDA";
            }
            else if (sCod == "DL")
            {
                return "FORMA DE PAGAMENTO INCOMPATÍVEL COM HOLERITE";
            }
            else if (sCod == "DM")
            {
                return "E-MAIL DO FAVORECIDO INVÁLIDO";
            }
            else if (sCod == "DV")
            {
                return "DOC / TED DEVOLVIDO PELO BANCO FAVORECIDO";
            }
            else if (sCod == "D0")
            {
                return "FINALIDADE DO HOLERITE INVÁLIDA";
            }
            else if (sCod == "D1")
            {
                return "MÊS DE COMPETENCIA DO HOLERITE INVÁLIDA";
            }
            else if (sCod == "D2")
            {
                return "DIA DA COMPETENCIA DO HOLETITE INVÁLIDA";
            }
            else if (sCod == "D3")
            {
                return "CENTRO DE CUSTO INVÁLIDO";
            }
            else if (sCod == "D4")
            {
                return "CAMPO NUMÉRICO DA FUNCIONAL INVÁLIDO";
            }
            else if (sCod == "D5")
            {
                return "DATA INÍCIO DE FÉRIAS NÃO NUMÉRICA";
            }
            else if (sCod == "D6")
            {
                return "DATA INÍCIO DE FÉRIAS INCONSISTENTE";
            }
            else if (sCod == "D7")
            {
                return "DATA FIM DE FÉRIAS NÃO NUMÉRICO";
            }
            else if (sCod == "D8")
            {
                return "DATA FIM DE FÉRIAS INCONSISTENTE";
            }
            else if (sCod == "D9")
            {
                return "NÚMERO DE DEPENDENTES IR INVÁLIDO";
            }
            else if (sCod == "EM")
            {
                return "CONFIRMAÇÃO DE OP EMITIDA";
            }
            else if (sCod == "EX")
            {
                return "DEVOLUÇÃO DE OP NÃO SACADA PELO FAVORECIDO";
            }
            else if (sCod == "E0")
            {
                return "TIPO DE MOVIMENTO HOLERITE INVÁLIDO";
            }
            else if (sCod == "E1")
            {
                return "VALOR 01 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "E2")
            {
                return "VALOR 02 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "E3")
            {
                return "VALOR 03 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "E4")
            {
                return "VALOR 04 DO HOLERITE / INFORME INVÁLIDO";
            }
            else if (sCod == "FC")
            {
                return "PAGAMENTO EFETUADO ATRAVÉS DE FINANCIAMENTO COMPROR";
            }
            else if (sCod == "FD")
            {
                return "PAGAMENTO EFETUADO ATRAVÉS DE FINANCIAMENTO DESCOMPROR";
            }
            else if (sCod == "IB")
            {
                return "VALOR DO DOCUMENTO INVÁLIDO";
            }
            else if (sCod == "IC")
            {
                return "VALOR DO ABATIMENTO INVÁLIDO";
            }
            else if (sCod == "ID")
            {
                return "VALOR DO DESCONTO INVÁLIDO";
            }
            else if (sCod == "IE")
            {
                return "VALOR DA MORA INVÁLIDO";
            }
            else if (sCod == "IF")
            {
                return "VALOR DA MULTA INVÁLIDO";
            }
            else if (sCod == "IG")
            {
                return "VALOR DA DEDUÇÃO INVÁLIDO";
            }
            else if (sCod == "IH")
            {
                return "VALOR DO ACRÉSCIMO INVÁLIDO";
            }
            else if (sCod == "II")
            {
                return "DATA DE VENCIMENTO INVÁLIDA";
            }
            else if (sCod == "IJ")
            {
                return "COMPETÊNCIA / PERÍODO REFERÊNCIA / PARCELA INVÁLIDA";
            }
            else if (sCod == "IK")
            {
                return "TRIBUTO NÃO LIQUIDÁVEL VIA SISPAG OU NÃO CONVENIADO COM ITAÚ";
            }
            else if (sCod == "IL")
            {
                return "CÓDIGO DE PAGAMENTO / EMPRESA /RECEITA INVÁLIDO";
            }
            else if (sCod == "IM")
            {
                return "TIPO X FORMA NÃO COMPATÍVEL";
            }
            else if (sCod == "IN")
            {
                return "BANCO/AGENCIA NÃO CADASTRADOS";
            }
            else if (sCod == "IO")
            {
                return "DAC / VALOR / COMPETÊNCIA / IDENTIFICADOR DO LACRE INVÁLIDO";
            }
            else if (sCod == "IP")
            {
                return "DAC DO CÓDIGO DE BARRAS INVÁLIDO";
            }
            else if (sCod == "IQ")
            {
                return "DÍVIDA ATIVA OU NÚMERO DE ETIQUETA INVÁLIDO";
            }
            else if (sCod == "IR")
            {
                return "PAGAMENTO ALTERADO";
            }
            else if (sCod == "IS")
            {
                return "CONCESSIONÁRIA NÃO CONVENIADA COM ITAÚ";
            }
            else if (sCod == "IT")
            {
                return "VALOR DO TRIBUTO INVÁLIDO";
            }
            else if (sCod == "IU")
            {
                return "VALOR DA RECEITA BRUTA ACUMULADA INVÁLIDO";
            }
            else if (sCod == "IV")
            {
                return "NÚMERO DO DOCUMENTO ORIGEM / REFERÊNCIA INVÁLIDO";
            }
            else if (sCod == "IX")
            {
                return "CÓDIGO DO PRODUTO INVÁLIDO";
            }
            else if (sCod == "LA")
            {
                return "DATA DE PAGAMENTO DE UM LOTE ALTERADA";
            }
            else if (sCod == "LC")
            {
                return "LOTE DE PAGAMENTOS CANCELADO";
            }
            else if (sCod == "NA")
            {
                return "PAGAMENTO CANCELADO POR FALTA DE AUTORIZAÇÃO";
            }
            else if (sCod == "NB")
            {
                return "IDENTIFICAÇÃO DO TRIBUTO INVÁLIDA";
            }
            else if (sCod == "NC")
            {
                return "EXERCÍCIO (ANO BASE) INVÁLIDO";
            }
            else if (sCod == "ND")
            {
                return "CÓDIGO RENAVAM NÃO ENCONTRADO/INVÁLIDO";
            }
            else if (sCod == "NE")
            {
                return "UF INVÁLIDA";
            }
            else if (sCod == "NF")
            {
                return "CÓDIGO DO MUNICÍPIO INVÁLIDO";
            }
            else if (sCod == "NG")
            {
                return "PLACA INVÁLIDA";
            }
            else if (sCod == "NH")
            {
                return "OPÇÃO/PARCELA DE PAGAMENTO INVÁLIDA";
            }
            else if (sCod == "NI")
            {
                return "TRIBUTO JÁ FOI PAGO OU ESTÁ VENCIDO";
            }
            else if (sCod == "NR")
            {
                return "OPERAÇÃO NÃO REALIZADA";
            }
            else if (sCod == "RJ")
            {
                return "REGISTRO REJEITADO";
            }
            else if (sCod == "SS")
            {
                return "PAGAMENTO CANCELADO POR INSUFICIÊNCIA DE SALDO / LIMITE DIÁRIO DE PAGTO";
            }
            else if (sCod == "TA")
            {
                return "LOTE NÃO ACEITO - TOTAIS DO LOTE COM DIFERENÇA";
            }
            else if (sCod == "TI")
            {
                return "TITULARIDADE INVÁLIDA";
            }
            else if (sCod == "X1")
            {
                return "FORMA INCOMPATÍVEL COM LAYOUT 010";
            }
            else if (sCod == "X2")
            {
                return "NÚMERO DA NOTA FISCAL INVÁLIDO";
            }
            else if (sCod == "X3")
            {
                return "IDENTIFICADOR DE NF/CNPJ INVÁLIDO";
            }
            else if (sCod == "X4")
            {
                return "FORMA 32 INVÁLIDA";
            }
            else
            {
                // Unlisted codes end up here, including lowercase forms of listed ones.
                return string.Empty;
            }
        }

        #endregion "Layout - 090"

        #region "Layout - 190"

        /// <summary>
        /// Decides from the first one or two lines whether the stream looks like a statement file.
        /// A 200-character first line must hold "04" at 9–10 and "EXTRATO C/C" at 11–25. A
        /// 240-character first line must have "0" at index 7, and the next line must have "E" at
        /// index 8. Any other length is rejected. On rejection it stores a message in
        /// _ErroValidacaoRetorno and returns false instead of throwing.
        /// </summary>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            try
            {
                // Rewinds first, so validation starts at the file's first line whatever was read
                // before.
                oArquivo.Position = 0;
                // The reader is not closed, so the stream stays open. StreamReader reads ahead in
                // blocks, so afterwards the stream's Position is generally past the lines
                // inspected, and the parsing methods read from the current position.
                StreamReader sr = new StreamReader(oArquivo);
                // ReadLine returns null on an empty stream. Length then throws, and the catch
                // turns that into an exception rather than a false result.
                string linha = sr.ReadLine();

                if (linha.Length == 200)
                {
                    if (linha.Substring(9, 2).Trim() != "04" || linha.Substring(11, 15).Trim() != "EXTRATO C/C")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                }
                else if (linha.Length == 240)
                {
                    if (linha.Substring(7, 1).Trim() != "0")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }

                    // For the 240 layout the second line must be a batch header that carries "E"
                    // at index 8.
                    linha = sr.ReadLine();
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
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Picks the reader by record length. 200 and 240 are the only layouts, the same two
        /// lengths ValidaArquivo_Conciliacao accepts; any other value throws "Layout não
        /// configurado".
        /// </summary>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            try
            {
                switch (Tam_Reg)
                {
                    case 200:
                        return LerArquivo_Conciliacao_200(Arquivo);

                    case 240:
                        return LerArquivo_Conciliacao_240(Arquivo);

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
        /// Reads a 200-column statement. The first line must be the file header. Each later line
        /// that starts with "1" is a detail whose type at index 41 is 0 (opening balance), 1
        /// (transaction) or 2 (closing balance); other lines and types are ignored. Agency and
        /// account values read from an opening-balance line carry over to the transactions and
        /// closing balance after it.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_200(Stream Arquivo)
        {
            StreamReader sr = null;
            DataSet ds = null;

            try
            {
                string linha = string.Empty;

                string c_ag_codigo = string.Empty;
                string c_cc_codigo = string.Empty;
                string c_cc_dac = string.Empty;
                string c_docto = string.Empty;
                string c_banco = string.Empty;
                int payload_len = 0;
                string dt_arquivo = string.Empty;
                string c_ag_dac = string.Empty;
                string c_dt_transacao;
                string c_hist_cod = string.Empty;
                string c_hist_desc = string.Empty; ;
                string c_er = string.Empty;
                string c_val_transacao;
                string c_sinal_val;

                ds = new DataSet();

                #region colunas dataTables

                //HEADER
                DataTable header = new DataTable();
                header.TableName = "header";
                header.Columns.Add("BANCO");
                header.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
                header.Columns.Add("TAMANHO");

                //TRANSACOES
                DataTable transacao = new DataTable();
                transacao.TableName = "transacao";
                transacao.Columns.Add("ID", Type.GetType("System.Int32"));
                // ID is generated: rows added with null in this column get 1, 2, 3 and so on, in
                // the order the lines are read.
                transacao.Columns["ID"].AutoIncrement = true;
                transacao.Columns["ID"].AutoIncrementStep = 1;
                transacao.Columns["ID"].AutoIncrementSeed = 1;

                transacao.Columns.Add("BANCO");
                transacao.Columns.Add("AGENCIA");
                transacao.Columns.Add("DAC_AGENCIA");
                transacao.Columns.Add("CONTA_CORRENTE");
                transacao.Columns.Add("DAC_CONTA_CORRENTE");

                transacao.Columns.Add("NUMERO_ARQUIVO");
                transacao.Columns.Add("TIPO_REGISTRO");
                transacao.Columns.Add("DATA", Type.GetType("System.DateTime"));
                transacao.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                transacao.Columns.Add("SINAL");
                transacao.Columns.Add("CATEGORIA");
                transacao.Columns.Add("CODIGO");
                transacao.Columns.Add("HISTORICO");
                transacao.Columns.Add("DOCTO");
                transacao.Columns.Add("SEQ_REGISTRO");

                #endregion colunas dataTables

                #region captura linha e carrega registros

                // Reading starts at the stream's current position, so the header must be the next
                // line available. The length and label checks repeat ValidaArquivo_Conciliacao's
                // test but throw instead of returning false.
                sr = new StreamReader(Arquivo);
                linha = sr.ReadLine();

                if (linha.Length != 200)
                {
                    throw new Exception("Tamanho do registro inválido (" + linha.Length.ToString() + ")");
                }

                if (linha.Substring(9, 2).Trim() != "04" || linha.Substring(11, 15).Trim() != "EXTRATO C/C")
                {
                    throw new Exception("O arquivo informado não é válido para conciliação bancária");
                }

                // The header row is written only when index 0 holds "0". Otherwise the bank code
                // stays empty in every transaction row.
                if (linha.Substring(0, 1).Trim() == "0")
                {//HEADER DO ARQUIVO
                    c_banco = linha.Substring(76, 3).Trim();
                    dt_arquivo = linha.Substring(94, 6).Trim();
                    payload_len = linha.Length;

                    // Reads bank code 76–78 and the six-digit date 94–99. Its last two digits get
                    // the prefix "20" to make a four-digit year, and the joined text is parsed
                    // under the current culture.
                    DateTime dtGeracao = Convert.ToDateTime(dt_arquivo.Substring(0, 2) + "/" + dt_arquivo.Substring(2, 2) + "/20" + dt_arquivo.Substring(4, 2));
                    header.Rows.Add(c_banco, dtGeracao, payload_len);
                }

                while (!sr.EndOfStream)
                {
                    linha = sr.ReadLine();
                    if (linha.Substring(0, 1).Trim() == "1")
                    {//DETALHE DO ARQUIVO
                        // The type at index 41 selects which descriptive fields the row gets.
                        string tipoReg = linha.Substring(41, 1).Trim();

                        // An opening balance clears the transaction-only fields and captures
                        // agency 27–30, account 35–39, the account check digit at 40 and the value
                        // at 42–46. These stay in use for every following row until the next
                        // opening balance.
                        if (tipoReg == "0") //--------- SALDO INICIAL ---------
                        {
                            c_docto = "";
                            c_hist_cod = "";
                            c_er = "";

                            c_hist_desc = "SALDO INICIAL";
                            c_ag_codigo = linha.Substring(27, 4).Trim();
                            c_cc_codigo = linha.Substring(35, 5).Trim();
                            c_cc_dac = linha.Substring(40, 1).Trim();
                            c_ag_dac = linha.Substring(42, 5).Trim();
                        }
                        else if (tipoReg == "1") //--------- TRANSACOES ---------
                        {
                            // Transaction fields: history code 42–44, category 45–48, document
                            // 74–79 and description 49–73.
                            c_hist_cod = linha.Substring(42, 3).Trim();
                            c_er = linha.Substring(45, 4).Trim();
                            c_docto = linha.Substring(74, 6).Trim();
                            // Single quotes in the description are replaced by spaces before
                            // trimming.
                            c_hist_desc = linha.Substring(49, 25).Replace("'", " ").Trim();
                        }
                        else if (tipoReg == "2") //--------- SALDO FINAL ---------
                        {
                            // A closing balance clears the transaction-only fields but keeps the
                            // agency and account from the last opening balance.
                            c_docto = "";
                            c_hist_cod = "";
                            c_er = "";

                            c_hist_desc = "SALDO FINAL";
                        }

                        if (tipoReg == "0" || tipoReg == "1" || tipoReg == "2")
                        {
                            // Date 80–85, amount 90–103, sign 104 and sequence 194–199 sit at the
                            // same offsets in all three detail types.
                            c_dt_transacao = linha.Substring(80, 6).Trim();
                            c_val_transacao = linha.Substring(90, 14).Trim();
                            c_sinal_val = linha.Substring(104, 1).Trim();
                            string nro_seq_registro_det = linha.Substring(194, 6).Trim();

                            DateTime dt = Convert.ToDateTime(c_dt_transacao.Substring(0, 2) + "/" + c_dt_transacao.Substring(2, 2) + "/20" + c_dt_transacao.Substring(4, 2));
                            // The fourteen digits carry two implied decimals: "00000000012345"
                            // gives 12345 / 100 = 123.45. Convert.ToDecimal here uses the current
                            // culture, which only matters if the field contains separators.
                            decimal val = (Convert.ToDecimal(c_val_transacao) / 100);

                            //ARMAZENA NA TABELA
                            transacao.Rows.Add(null, c_banco, c_ag_codigo, "", c_cc_codigo, c_cc_dac, c_ag_dac, tipoReg, dt, val, c_sinal_val, c_hist_cod, c_er, c_hist_desc, c_docto, nro_seq_registro_det);
                        }
                    }
                }

                #endregion captura linha e carrega registros

                //ADICIONA TABELAS AO DATASET
                ds.Tables.Add(header);
                // Callers find the tables by name: header and transacao.
                ds.Tables.Add(transacao);
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Disposing the reader also closes the input stream.
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads a 240-column statement. After the file header, batch headers (type 1, which must
        /// carry "E" at index 8) act as opening balances, type 3 records other than segment "5" as
        /// transactions, and type 5 records as closing balances; other types are ignored. Type
        /// codes are rewritten to the 200 layout's 0, 1 and 2 so both readers fill TIPO_REGISTRO
        /// the same way. Each closing balance can add up to three extra balance rows.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_240(Stream Arquivo)
        {
            StreamReader sr = null;
            DataSet ds = null;

            try
            {
                string linha = string.Empty;

                string c_ag_codigo = string.Empty;
                string c_cc_codigo = string.Empty;
                string c_cc_dac = string.Empty;
                string c_docto = string.Empty;
                string c_banco = string.Empty;
                int payload_len = 0;
                string dt_arquivo = string.Empty;
                string c_ag_dac = string.Empty;
                string c_dt_transacao;
                string c_hist_cod = string.Empty;
                string c_hist_desc = string.Empty; ;
                string c_er = string.Empty;
                string c_val_transacao;
                string c_sinal_val;
                string nro_seq_registro_det = string.Empty;
                string dr_dc = string.Empty;
                // Holds the investment suffix from the latest opening balance, so the closing
                // balance after it gets the same marker.
                string ativo = String.Empty;

                int seq_registro_det = 0;

                ds = new DataSet();

                #region colunas dataTables

                //HEADER
                DataTable header = new DataTable();
                header.TableName = "header";
                header.Columns.Add("BANCO");
                header.Columns.Add("DATA_ARQUIVO", Type.GetType("System.DateTime"));
                header.Columns.Add("TAMANHO");

                //TRANSACOES
                DataTable transacao = new DataTable();
                transacao.TableName = "transacao";
                transacao.Columns.Add("ID", Type.GetType("System.Int32"));
                transacao.Columns["ID"].AutoIncrement = true;
                transacao.Columns["ID"].AutoIncrementStep = 1;
                transacao.Columns["ID"].AutoIncrementSeed = 1;

                transacao.Columns.Add("BANCO");
                transacao.Columns.Add("AGENCIA");
                transacao.Columns.Add("DAC_AGENCIA");
                transacao.Columns.Add("CONTA_CORRENTE");
                transacao.Columns.Add("DAC_CONTA_CORRENTE");

                transacao.Columns.Add("NUMERO_ARQUIVO");
                transacao.Columns.Add("TIPO_REGISTRO");
                transacao.Columns.Add("DATA", Type.GetType("System.DateTime"));
                transacao.Columns.Add("VALOR", Type.GetType("System.Decimal"));
                transacao.Columns.Add("SINAL");
                transacao.Columns.Add("CATEGORIA");
                transacao.Columns.Add("CODIGO");
                transacao.Columns.Add("HISTORICO");
                transacao.Columns.Add("DOCTO");
                transacao.Columns.Add("SEQ_REGISTRO");

                #endregion colunas dataTables

                #region captura linha e carrega registros

                sr = new StreamReader(Arquivo);
                linha = sr.ReadLine();

                // The first available line must be exactly 240 characters; any other length throws
                // with the length in the message.
                if (linha.Length != 240)
                {
                    throw new Exception("Tamanho do registro inválido (" + linha.Length.ToString() + ")");
                }

                // Header: bank code 0–2 and generation date 143–150, split two, two, four and
                // parsed under the current culture.
                if (linha.Substring(7, 1).Trim() == "0")
                {//HEADER DO ARQUIVO
                    c_banco = linha.Substring(0, 3).Trim();
                    dt_arquivo = linha.Substring(143, 8).Trim();
                    payload_len = linha.Length;

                    DateTime dtGeracao = Convert.ToDateTime(dt_arquivo.Substring(0, 2) + "/" + dt_arquivo.Substring(2, 2) + "/" + dt_arquivo.Substring(4, 4));
                    header.Rows.Add(c_banco, dtGeracao, payload_len);
                }

                while (!sr.EndOfStream)
                {
                    linha = sr.ReadLine();
                    string tipoReg = linha.Substring(7, 1).Trim();
                    string segmento = string.Empty;

                    // A batch header without "E" at index 8 stops the whole parse with an
                    // exception, even when earlier batches were accepted.
                    if (tipoReg == "1" && linha.Substring(8, 1).Trim() != "E")
                    {
                        throw new Exception("O arquivo informado não é válido para conciliação bancária");
                    }

                    // The segment letter at index 14 is read only for type 3 records.
                    if (tipoReg == "3")
                    {
                        segmento = linha.Substring(14, 1).Trim();
                    }

                    if (tipoReg == "1" || (tipoReg == "3" && segmento != "5") || tipoReg == "5")
                    {//DETALHE DO ARQUIVO (POSSUI SALDOS E VALORES)
                        if (tipoReg == "1") //--------- SALDO INICIAL ---------
                        {
                            c_docto = "";
                            c_hist_cod = "";
                            c_er = "";
                            c_cc_dac = "";

                            c_hist_desc = "SALDO INICIAL";
                            // Opening-balance fields: agency 53–56, the character at 57, account
                            // 65–69, check digit 71 and the value at 173–177. All of them carry
                            // over to the following rows.
                            c_ag_codigo = linha.Substring(53, 4).Trim();
                            dr_dc = linha.Substring(57, 1).Trim();
                            c_cc_codigo = linha.Substring(65, 5).Trim();
                            c_cc_dac = linha.Substring(71, 1).Trim();
                            c_ag_dac = linha.Substring(173, 5).Trim();

                            // When indexes 32–35 hold "0200", the balance gets the investments
                            // suffix. Because the suffix is trimmed here, the text becomes "SALDO
                            // INICIAL( INVESTIMENTOS )", while the closing balance appends it
                            // untrimmed as "SALDO FINAL ( INVESTIMENTOS )".
                            if (linha.Substring(32, 4).Trim() == "0200")
                            {
                                ativo = " ( INVESTIMENTOS )";
                            }
                            else
                            {
                                ativo = "";
                            }

                            c_hist_desc = c_hist_desc.Trim() + ativo.Trim();
                        }
                        else if (tipoReg == "3")
                        {//--------- TRANSACOES ---------
                            // Transaction fields: history code 169–171, category 172–175,
                            // description 176–200 with single quotes replaced by spaces, and
                            // document 234–239.
                            c_hist_cod = linha.Substring(169, 3).Trim();
                            c_er = linha.Substring(172, 4).Trim();
                            c_hist_desc = linha.Substring(176, 25).Replace("'", " ").Trim();
                            c_docto = linha.Substring(234, 6).Trim();
                        }
                        else if (tipoReg == "5")
                        {//--------- SALDO FINAL ---------
                            c_docto = "";
                            c_hist_cod = "";
                            c_er = "";

                            c_hist_desc = "SALDO FINAL";
                            // The suffix is empty unless the last opening balance was marked
                            // "0200".
                            c_hist_desc = c_hist_desc.Trim() + ativo;
                        }

                        // Date 142–149 with a four-digit year, amount 154–167 with two implied
                        // decimals, and sign at 168, shared by all three record types.
                        c_dt_transacao = linha.Substring(142, 8).Trim();
                        c_val_transacao = linha.Substring(154, 14).Trim();
                        c_sinal_val = linha.Substring(168, 1).Trim();

                        seq_registro_det += 1;

                        DateTime dt = Convert.ToDateTime(c_dt_transacao.Substring(0, 2) + "/" + c_dt_transacao.Substring(2, 2) + "/" + c_dt_transacao.Substring(4, 4));
                        decimal val = (Convert.ToDecimal(c_val_transacao) / 100);

                        // Rewrites the record type to the 200 layout codes: 1 becomes 0, 3 becomes
                        // 1 and 5 becomes 2. Only these three types reach this point.
                        if (tipoReg == "1") { tipoReg = "0"; }
                        else if (tipoReg == "3") { tipoReg = "1"; }
                        else { tipoReg = "2"; }

                        if (tipoReg == "0" || tipoReg == "1" || tipoReg == "2")
                        {
                            //ARMAZENA NA TABELA
                            transacao.Rows.Add(null, c_banco, c_ag_codigo, dr_dc, c_cc_codigo, c_cc_dac, c_ag_dac, tipoReg, dt, val, c_sinal_val, c_hist_cod, c_er, c_hist_desc, c_docto, nro_seq_registro_det);
                        }

                        // A closing balance also carries three amounts at 92–105, 110–123 and
                        // 128–141, each with two implied decimals. Each non-zero amount is added
                        // as its own row with type 5, 6 or 7, no date and sign "C"; a zero amount
                        // adds nothing. For example, "00000000050000" at 110 adds a type 6 row
                        // worth 500.00.
                        if (tipoReg == "2") // SALDOS
                        {
                            //------ SALDO BLOQUEADO ACIMA 24 HORAS ------
                            decimal vlr_data_limite1 = Convert.ToDecimal(linha.Substring(92, 14).Trim()) / 100;
                            if (vlr_data_limite1 != 0)
                            {
                                c_hist_desc = "SALDO BLOQUEADO ACIMA 24 HORAS";
                                transacao.Rows.Add(null, c_banco, c_ag_codigo, dr_dc, c_cc_codigo, c_cc_dac, c_ag_dac, "5", null, vlr_data_limite1, "C", "", "", c_hist_desc, "", nro_seq_registro_det);
                            }

                            //------ VALOR LIMITE DA CONTA ------
                            decimal vlr_limite = Convert.ToDecimal(linha.Substring(110, 14).Trim()) / 100;
                            if (vlr_limite != 0)
                            {
                                c_hist_desc = "LIMITE DA CONTA";
                                transacao.Rows.Add(null, c_banco, c_ag_codigo, dr_dc, c_cc_codigo, c_cc_dac, c_ag_dac, "6", null, vlr_limite, "C", "", "", c_hist_desc, "", nro_seq_registro_det);
                            }

                            //------ SALDO BLOQUEADO ATÉ 24 HORAS ------
                            decimal vlr_data_limite2 = Convert.ToDecimal(linha.Substring(128, 14).Trim()) / 100;
                            if (vlr_data_limite2 != 0)
                            {
                                c_hist_desc = "SALDO BLOQUEADO ATÉ 24 HORAS";
                                transacao.Rows.Add(null, c_banco, c_ag_codigo, dr_dc, c_cc_codigo, c_cc_dac, c_ag_dac, "7", null, vlr_data_limite2, "C", "", "", c_hist_desc, "", nro_seq_registro_det);
                            }
                        }
                    }
                }

                #endregion captura linha e carrega registros

                //ADICIONA TABELAS AO DATASET
                ds.Tables.Add(header);
                ds.Tables.Add(transacao);
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        #endregion "Layout - 190"
    }
}
