/*
 * Reads the bank's statement files for account reconciliation and writes automatic-debit
 * remittance text, as part of the partial Itau class. ValidaArquivo_Conciliacao inspects the first
 * record, and for 240-character records also the second, to accept or reject a stream.
 * LerArquivo_Conciliacao then dispatches on the record width, 200 or 240, to a parser that fills a
 * DataSet with a "header" table and a "transacao" table of opening-balance, entry and
 * closing-balance rows coded "0", "1" and "2". Validation leaves the stream advanced and the
 * parsers close it, so a caller that validates first must rewind before parsing.
 * Montar_Arquivo_DebitoCC selects the bank-341 accounts of one convênio, builds one file per
 * account, and leaves the combined text in the shared _Arquivo field.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;

namespace BancosTelmerix
{
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {
        #region DEVOLVER OCORRENCIAS
        /// <summary>
        /// Maps a two-character occurrence code to its uppercase Portuguese description by exact,
        /// case-sensitive comparison, so "bd" or "BD " matches nothing. Several codes share a text,
        /// for example "CF" and "IB" both give the invalid-document-value message, so a description
        /// cannot be turned back into a unique code.
        /// </summary>
        private string Retorna_Ocorrencias(string sCod)
        {

            // Each test is an ordinal string equality; a null sCod fails every one and falls
            // through to the empty result instead of throwing.
            if (sCod == "00")
                return "PAGAMENTO EFETUADO";
            else if (sCod == "AE")
                return "DATA DE PAGAMENTO ALTERADA";
            else if (sCod == "AG")
                return "NÚMERO DO LOTE INVÁLIDO";
            else if (sCod == "AH")
                return "NÚMERO SEQUENCIAL DO REGISTRO NO LOTE INVÁLIDO";
            else if (sCod == "AI")
                return "PRODUTO DEMONSTRATIVO DE PAGAMENTO NÃO CONTRATADO";
            else if (sCod == "AJ")
                return "TIPO DE MOVIMENTO INVÁLIDO";
            else if (sCod == "AL")
                return "CÓDIGO DO BANCO FAVORECIDO INVÁLIDO";
            else if (sCod == "AM")
                return "AGÊNCIA DO FAVORECIDO INVÁLIDA";
            else if (sCod == "AN")
                return "CONTA CORRENTE DO FAVORECIDO INVÁLIDA";
            else if (sCod == "AO")
                return "NOME DO FAVORECIDO INVÁLIDO";
            else if (sCod == "AP")
                return "DATA DE PAGAMENTO / DATA DE VALIDADE / HORA DE LANÇAMENTO / ARRECADAÇÃO / APURAÇÃO INVÁLIDA";
            else if (sCod == "AQ")
                return "QUANTIDADE DE REGISTROS MAIOR QUE 999999";
            else if (sCod == "AR")
                return "VALOR ARRECADADO / LANÇAMENTO INVÁLIDO";
            else if (sCod == "BC")
                return "NOSSO NÚMERO INVÁLIDO";
            else if (sCod == "BD")
                return "PAGAMENTO AGENDADO";
            else if (sCod == "BE")
                return "PAGAMENTO AGENDADO COM FORMA ALTERADA PARA OP";
            else if (sCod == "BI")
                return "CNPJ / CPF DO FAVORECIDO NO SEGMENTO B INVÁLIDO";
            else if (sCod == "BL")
                return "VALOR DA PARCELA INVÁLIDO";
            else if (sCod == "CD")
                return "CNPJ / CPF INFORMADO DIVERGENTE DO CADASTRADO";
            else if (sCod == "CE")
                return "PAGAMENTO CANCELADO";
            else if (sCod == "CF")
                return "VALOR DO DOCUMENTO INVÁLIDO";
            else if (sCod == "CG")
                return "VALOR DO ABATIMENTO INVÁLIDO";
            else if (sCod == "CH")
                return "VALOR DO DESCONTO INVÁLIDO";
            else if (sCod == "CI")
                return "CNPJ / CPF / IDENTIFICADOR / INSCRIÇÃO ESTADUAL / INSCRIÇÃO NO CAD / ICMS / INVÁLIDO";
            else if (sCod == "CJ")
                return "VALOR DA MULTA INVÁLIDO";
            else if (sCod == "CK")
                return "TIPO DE INSCRIÇÃO INVÁLIDA";
            else if (sCod == "CL")
                return "VALOR DO INSS INVÁLIDO";
            else if (sCod == "CM")
                return "VALOR DO COFINS INVÁLIDO";
            else if (sCod == "CN")
                return "CONTA NÃO CADASTRADA";
            else if (sCod == "CO")
                return "VALOR DE OUTRAS ENTIDADES INVÁLIDO";
            else if (sCod == "CP")
                return "CONFIRMAÇÃO DE OP CUMPRIDA";
            else if (sCod == "CQ")
                return "SOMA DAS FATURAS DIFERE DO PAGAMENTO";
            else if (sCod == "CR")
                return "VALOR DO CSLL INVÁLIDO";
            else if (sCod == "CS")
                return "DATA DE VENCIMENTO DA FATURA INVÁLIDA";
            else if (sCod == "DA")
                return "NÚMERO DE DEPEND. SALÁRIO FAMILIA INVALIDO";
            else if (sCod == "DB")
                return "NÚMERO DE HORAS SEMANAIS INVÁLIDO";
            else if (sCod == "DC")
                return "SALÁRIO DE CONTRIBUIÇÃO INSS INVÁLIDO";
            else if (sCod == "DD")
                return "SALÁRIO DE CONTRIBUIÇÃO FGTS INVÁLIDO";
            else if (sCod == "DE")
                return "VALOR TOTAL DOS PROVENTOS INVÁLIDO";
            else if (sCod == "DF")
                return "VALOR TOTAL DOS DESCONTOS INVÁLIDO";
            else if (sCod == "DG")
                return "VALOR LÍQUIDO NÃO NUMÉRICO";
            else if (sCod == "DH")
                return "VALOR LIQ. INFORMADO DIFERE DO CALCULADO";
            else if (sCod == "DI")
                return "VALOR DO SALÁRIO-BASE INVÁLIDO";
            else if (sCod == "DJ")
                return "BASE DE CÁLCULO IRRF INVÁLIDA";
            else if (sCod == "DK")
                return "BASE DE CÁLCULO FGTS INVÁLIDA";
            else if (sCod == "DL")
                return "FORMA DE PAGAMENTO INCOMPATÍVEL COM HOLERITE";
            else if (sCod == "DM")
                return "E-MAIL DO FAVORECIDO INVÁLIDO";
            else if (sCod == "DV")
                return "DOC / TED DEVOLVIDO PELO BANCO FAVORECIDO";
            else if (sCod == "D0")
                return "FINALIDADE DO HOLERITE INVÁLIDA";
            else if (sCod == "D1")
                return "MÊS DE COMPETENCIA DO HOLERITE INVÁLIDA";
            else if (sCod == "D2")
                return "DIA DA COMPETENCIA DO HOLETITE INVÁLIDA";
            else if (sCod == "D3")
                return "CENTRO DE CUSTO INVÁLIDO";
            else if (sCod == "D4")
                return "CAMPO NUMÉRICO DA FUNCIONAL INVÁLIDO";
            else if (sCod == "D5")
                return "DATA INÍCIO DE FÉRIAS NÃO NUMÉRICA";
            else if (sCod == "D6")
                return "DATA INÍCIO DE FÉRIAS INCONSISTENTE";
            else if (sCod == "D7")
                return "DATA FIM DE FÉRIAS NÃO NUMÉRICO";
            else if (sCod == "D8")
                return "DATA FIM DE FÉRIAS INCONSISTENTE";
            else if (sCod == "D9")
                return "NÚMERO DE DEPENDENTES IR INVÁLIDO";
            else if (sCod == "EM")
                return "CONFIRMAÇÃO DE OP EMITIDA";
            else if (sCod == "EX")
                return "DEVOLUÇÃO DE OP NÃO SACADA PELO FAVORECIDO";
            else if (sCod == "E0")
                return "TIPO DE MOVIMENTO HOLERITE INVÁLIDO";
            else if (sCod == "E1")
                return "VALOR 01 DO HOLERITE / INFORME INVÁLIDO";
            else if (sCod == "E2")
                return "VALOR 02 DO HOLERITE / INFORME INVÁLIDO";
            else if (sCod == "E3")
                return "VALOR 03 DO HOLERITE / INFORME INVÁLIDO";
            else if (sCod == "E4")
                return "VALOR 04 DO HOLERITE / INFORME INVÁLIDO";
            else if (sCod == "FC")
                return "PAGAMENTO EFETUADO ATRAVÉS DE FINANCIAMENTO COMPROR";
            else if (sCod == "FD")
                return "PAGAMENTO EFETUADO ATRAVÉS DE FINANCIAMENTO DESCOMPROR";
            else if (sCod == "IB")
                return "VALOR DO DOCUMENTO INVÁLIDO";
            else if (sCod == "IC")
                return "VALOR DO ABATIMENTO INVÁLIDO";
            else if (sCod == "ID")
                return "VALOR DO DESCONTO INVÁLIDO";
            else if (sCod == "IE")
                return "VALOR DA MORA INVÁLIDO";
            else if (sCod == "IF")
                return "VALOR DA MULTA INVÁLIDO";
            else if (sCod == "IG")
                return "VALOR DA DEDUÇÃO INVÁLIDO";
            else if (sCod == "IH")
                return "VALOR DO ACRÉSCIMO INVÁLIDO";
            else if (sCod == "II")
                return "DATA DE VENCIMENTO INVÁLIDA";
            else if (sCod == "IJ")
                return "COMPETÊNCIA / PERÍODO REFERÊNCIA / PARCELA INVÁLIDA";
            else if (sCod == "IK")
                return "TRIBUTO NÃO LIQUIDÁVEL VIA SISPAG OU NÃO CONVENIADO COM ITAÚ";
            else if (sCod == "IL")
                return "CÓDIGO DE PAGAMENTO / EMPRESA /RECEITA INVÁLIDO";
            else if (sCod == "IM")
                return "TIPO X FORMA NÃO COMPATÍVEL";
            else if (sCod == "IN")
                return "BANCO/AGENCIA NÃO CADASTRADOS";
            else if (sCod == "IO")
                return "DAC / VALOR / COMPETÊNCIA / IDENTIFICADOR DO LACRE INVÁLIDO";
            else if (sCod == "IP")
                return "DAC DO CÓDIGO DE BARRAS INVÁLIDO";
            else if (sCod == "IQ")
                return "DÍVIDA ATIVA OU NÚMERO DE ETIQUETA INVÁLIDO";
            else if (sCod == "IR")
                return "PAGAMENTO ALTERADO";
            else if (sCod == "IS")
                return "CONCESSIONÁRIA NÃO CONVENIADA COM ITAÚ";
            else if (sCod == "IT")
                return "VALOR DO TRIBUTO INVÁLIDO";
            else if (sCod == "IU")
                return "VALOR DA RECEITA BRUTA ACUMULADA INVÁLIDO";
            else if (sCod == "IV")
                return "NÚMERO DO DOCUMENTO ORIGEM / REFERÊNCIA INVÁLIDO";
            else if (sCod == "IX")
                return "CÓDIGO DO PRODUTO INVÁLIDO";
            else if (sCod == "LA")
                return "DATA DE PAGAMENTO DE UM LOTE ALTERADA";
            else if (sCod == "LC")
                return "LOTE DE PAGAMENTOS CANCELADO";
            else if (sCod == "NA")
                return "PAGAMENTO CANCELADO POR FALTA DE AUTORIZAÇÃO";
            else if (sCod == "NB")
                return "IDENTIFICAÇÃO DO TRIBUTO INVÁLIDA";
            else if (sCod == "NC")
                return "EXERCÍCIO (ANO BASE) INVÁLIDO";
            else if (sCod == "ND")
                return "CÓDIGO RENAVAM NÃO ENCONTRADO/INVÁLIDO";
            else if (sCod == "NE")
                return "UF INVÁLIDA";
            else if (sCod == "NF")
                return "CÓDIGO DO MUNICÍPIO INVÁLIDO";
            else if (sCod == "NG")
                return "PLACA INVÁLIDA";
            else if (sCod == "NH")
                return "OPÇÃO/PARCELA DE PAGAMENTO INVÁLIDA";
            else if (sCod == "NI")
                return "TRIBUTO JÁ FOI PAGO OU ESTÁ VENCIDO";
            else if (sCod == "NR")
                return "OPERAÇÃO NÃO REALIZADA";
            else if (sCod == "RJ")
                return "REGISTRO REJEITADO";
            else if (sCod == "SS")
                return "PAGAMENTO CANCELADO POR INSUFICIÊNCIA DE SALDO / LIMITE DIÁRIO DE PAGTO";
            else if (sCod == "TA")
                return "LOTE NÃO ACEITO - TOTAIS DO LOTE COM DIFERENÇA";
            else if (sCod == "TI")
                return "TITULARIDADE INVÁLIDA";
            else if (sCod == "X1")
                return "FORMA INCOMPATÍVEL COM LAYOUT 010";
            else if (sCod == "X2")
                return "NÚMERO DA NOTA FISCAL INVÁLIDO";
            else if (sCod == "X3")
                return "IDENTIFICADOR DE NF/CNPJ INVÁLIDO";
            else if (sCod == "X4")
                return "FORMA 32 INVÁLIDA";

            // Any unlisted code, including an empty one, yields string.Empty, so callers must
            // treat an empty description as unknown; success is the explicit "00" entry, not the
            // fallback.
            return string.Empty;
        }

        #endregion

        #region CONCILIACAO
        /// <summary>
        /// Returns true when the first record looks like a statement header, or false with
        /// _ErroValidacaoRetorno set when it does not; the record length alone picks which layout
        /// is checked. Unexpected failures, such as a stream that cannot seek or has no lines,
        /// throw instead of returning false.
        /// </summary>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            try
            {
                // Rewinds so the header is read from the start even if the stream was already
                // consumed; setting Position throws on a stream that cannot seek.
                oArquivo.Position = 0;

                #region CARREGA_ARQUIVO
                // This reader is never closed, so the stream stays open, but its buffered reads
                // leave Position past the lines examined; LerArquivo_Conciliacao reads from the
                // current Position, so the caller must reset it to 0 before parsing the same
                // stream.
                StreamReader objReader = new StreamReader(oArquivo);

                // ReadLine strips the line terminator, so Length is the record width alone; an
                // empty stream returns null and the Length access throws, which the catch
                // rethrows.
                string sLINHA = objReader.ReadLine();
                // A 200-character first record is taken as the short layout; within it, zero-based
                // indexes 9–10 must trim to "04" and indexes 11–25 must trim to "EXTRATO C/C".
                if ((sLINHA.Length) == 200)
                {
                   // ESTRUTURA DE UM ARQUIVO DE EXTRATO BANCARIO
                   //NOME DO CAMPO REGISTRO HEADER POSIÇÃO          		
                   //CÓDIGO DO ARQUIVO 001-001 
                   //CÓDIGO DO CONVÊNIO 002-009
                   //BRANCOS 010-011
                   //CONSTANTE ’04’ 012-013
                   //CONSTANTE ’EXTRATO C/C’ 014-028
                   //BRANCOS 029-072
                   //CÓDIGO DO BANCO 073-075
                   //CONSTANTE ’ITAÚ’ 076-093
                   //DATA DE GERAÇÃO 094-099

                    if (sLINHA.Substring(9, 2).Trim() != "04" || sLINHA.Substring(11, 15).Trim() != "EXTRATO C/C")
                    {
                        // _ErroValidacaoRetorno is the only way the reason reaches the caller on a
                        // false return, so every rejecting branch sets it before returning.
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                }
                else if ((sLINHA.Length) == 240)
                {                    
                    // For 240-character records the eighth character is the record type, which
                    // must be "0" for the file header.
                    if(sLINHA.Substring(7, 1).Trim() != "0")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                    // The second record must exist; if the file ends after the header, ReadLine
                    // returns null and the Substring call throws rather than returning false.
                    sLINHA = objReader.ReadLine();
                    // The ninth character of the second record must be "E"; the 240 parser applies
                    // the same "E" rule to every type-"1" record.
                    if (sLINHA.Substring(8, 1).Trim() != "E")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }
                }
                else
                {
                    // Any first record that is neither 200 nor 240 characters long lands here; one
                    // trailing space is enough to make a 200-character record 201.
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                    return false;
                }
                // Only the first one or two records are examined; the rest of the file is checked
                // only while parsing.
                return true;

                #endregion
            }
            catch (Exception ex)
            {
                // Wrapping in a new System.Exception keeps the message but drops the original
                // exception type, inner exception and stack trace, so callers can tell failures
                // apart only by text.
                throw new System.Exception(ex.Message);
            }
        }
        /// <summary>
        /// Tam_Reg is the record width the caller already knows, normally the Length of the first
        /// line. The returned DataSet holds tables named "header" and "transacao", in that order.
        /// </summary>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg) 
        {
            try
            {
                // Only widths 200 and 240 have parsers; any other value, including 0, throws
                // "Layout não configurado".
                if (Tam_Reg == 200)
                    return LerArquivo_Conciliacao_200(Arquivo);
                else if (Tam_Reg == 240)
                    return LerArquivo_Conciliacao_240(Arquivo);
                else
                    throw new System.Exception("Layout não configurado");
            }
            catch (Exception ex)
            {
                // Exceptions from the parsers are wrapped a second time here, still carrying only
                // their message.
                throw new System.Exception(ex.Message);
            }
        }
        /// <summary>
        /// Parses the 200-character layout: one header line, then type-"1" records whose zero-based
        /// index 41 holds sub-type 0, 1 or 2. Account fields are read only from sub-type 0 and
        /// carried forward into every following row, so a sub-type 1 or 2 record that comes before
        /// any sub-type 0 gets empty agency and account values.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_200(Stream Arquivo)
        {
            StreamReader objReader = null;
            DataSet oDataSet = null;

            try
            {
                string sLinha = string.Empty;

                string sBANCO = string.Empty;
                string sAGENCIA = string.Empty;
                string sCONTA = string.Empty;
                string sDAC_CONTA = string.Empty;
                string sARQUIVO = string.Empty;
                string sDATA = string.Empty;
                string sVALOR = string.Empty;
                string sSINAL = string.Empty;
                string sCATEGORIA = string.Empty;
                string sCODIGO = string.Empty;
                string sHISTORICO = string.Empty;
                string sDOCTO = string.Empty;
                string sSEQ_REG = string.Empty;
                int tam = 0;

                #region CARREGA_DATASET
                // Both parsers build identical column sets, so downstream code reads either layout
                // the same way; in this layout DAC_AGENCIA is always written as an empty string.
                oDataSet = new DataSet();

                // TAMANHO has no explicit type and so is a string column, holding the width as
                // text such as "200"; DATA_ARQUIVO is typed DateTime.
                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("BANCO");
                dtHeader.Columns.Add("DATA_ARQUIVO", System.Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("TAMANHO");

                DataTable dtTransacao = new DataTable();
                dtTransacao.TableName = "transacao";
                // Each Rows.Add below passes null in this position and the column generates 1, 2,
                // 3… in insertion order, so IDs follow file order.
                dtTransacao.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtTransacao.Columns["ID"].AutoIncrement = true;
                dtTransacao.Columns["ID"].AutoIncrementStep = 1;
                dtTransacao.Columns["ID"].AutoIncrementSeed = 1;
                dtTransacao.Columns.Add("BANCO");
                dtTransacao.Columns.Add("AGENCIA");
                dtTransacao.Columns.Add("DAC_AGENCIA");
                dtTransacao.Columns.Add("CONTA_CORRENTE");
                dtTransacao.Columns.Add("DAC_CONTA_CORRENTE");
                dtTransacao.Columns.Add("NUMERO_ARQUIVO");
                dtTransacao.Columns.Add("TIPO_REGISTRO");
                dtTransacao.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
                dtTransacao.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                dtTransacao.Columns.Add("SINAL");
                dtTransacao.Columns.Add("CATEGORIA");
                dtTransacao.Columns.Add("CODIGO");
                dtTransacao.Columns.Add("HISTORICO");
                dtTransacao.Columns.Add("DOCTO");
                dtTransacao.Columns.Add("SEQ_REGISTRO");
                #endregion

                #region CARREGA_ARQUIVO
                // Closing this reader in the finally block also closes the caller's stream, so the
                // stream cannot be read again after parsing.
                objReader = new StreamReader(Arquivo);

                sLinha = objReader.ReadLine();
                // The width is checked again because this method can be reached without
                // validation; a wrong width throws with the actual length in the message, for
                // example "(199)".
                if (sLinha.Length == 200)
                {
                    // ESTRUTURA DE UM ARQUIVO DE EXTRATO BANCARIO
                    //NOME DO CAMPO REGISTRO HEADER POSIÇÃO          		
                    //CÓDIGO DO ARQUIVO 001-001 
                    //CÓDIGO DO CONVÊNIO 002-009
                    //BRANCOS 010-011
                    //CONSTANTE ’04’ 012-013
                    //CONSTANTE ’EXTRATO C/C’ 014-028
                    //BRANCOS 029-072
                    //CÓDIGO DO BANCO 073-075
                    //CONSTANTE ’ITAÚ’ 076-093
                    //DATA DE GERAÇÃO 094-099

                    if (sLinha.Substring(9, 2).Trim() != "04" || sLinha.Substring(11, 15).Trim() != "EXTRATO C/C")
                    {
                        throw new System.Exception("O arquivo informado não é válido para conciliação bancária");
                    }
                    else
                    {
                        // A header row is added only when the first character is "0"; otherwise
                        // the header table stays empty and BANCO stays empty in every transaction
                        // row.
                        if (sLinha.Substring(0, 1).Trim() == "0")
                        {
                            // The bank code is the three characters from zero-based index 76,
                            // stored as text.
                            sBANCO = sLinha.Substring(76, 3).Trim();
                            sDATA = sLinha.Substring(94, 6).Trim();
                            tam = sLinha.Length;
                            // The six digits are read as DDMMYY and rebuilt as "DD/MM/20YY", e.g.
                            // "150324" becomes "15/03/2024". Convert.ToDateTime parses with the
                            // current culture, so day-first reading needs a day-first culture, and
                            // every year is placed in the 2000s.
                            DateTime dData = System.Convert.ToDateTime(sDATA.Substring(0, 2) + "/" + sDATA.Substring(2, 2) + "/20" + sDATA.Substring(4, 2));
                            dtHeader.Rows.Add(sBANCO, dData, tam);
                        }
                    }
                }
                else
                {
                    throw new System.Exception("Tamanho do registro inválido (" + sLinha.Length.ToString() + ")");
                }

                // Every remaining line is read to the end; its first character is the record type,
                // and anything other than "1" is skipped. Every line needs at least one character,
                // and type-"1" lines must reach index 199, or Substring throws and the whole read
                // fails.
                while (!objReader.EndOfStream)
                {
                    sLinha = objReader.ReadLine();
                    if (sLinha.Substring(0, 1).Trim() == "1")
                    {
                        // Sub-type 0 is the opening balance: it clears the entry fields and
                        // captures agency (index 27, 4 chars), account (35, 5), account DAC (40)
                        // and file number (42, 5), which later rows reuse until the next sub-type
                        // 0.
                        if (sLinha.Substring(41, 1).Trim() == "0")
                        {
                            sCATEGORIA = string.Empty;
                            sCODIGO = string.Empty;
                            sDOCTO = string.Empty;
                            sHISTORICO = "SALDO INICIAL";
                            sAGENCIA = sLinha.Substring(27, 4).Trim();
                            sCONTA = sLinha.Substring(35, 5).Trim();
                            sDAC_CONTA = sLinha.Substring(40, 1).Trim();
                            sARQUIVO = sLinha.Substring(42, 5).Trim();
                        }
				        else if (sLinha.Substring(41, 1).Trim() == "1")
                        {
                            // Sub-type 1 is an entry, with category at index 42 (3 chars), code at
                            // 45 (4), history at 49 (25) and document at 74 (6).
                            sCATEGORIA = sLinha.Substring(42, 3).Trim();
                            sCODIGO = sLinha.Substring(45, 4).Trim();
                            sDOCTO = sLinha.Substring(74, 6).Trim();
                            // Apostrophes in the history text become spaces before trimming, so
                            // the stored text never contains a single quote.
                            sHISTORICO = sLinha.Substring(49, 25).Replace("'", " ").Trim();
                        }
                        else if (sLinha.Substring(41, 1).Trim() == "2")
                        {
                            // Sub-type 2 is the closing balance; it clears the entry fields so the
                            // last entry's category, code and document do not leak into its row.
                            sCATEGORIA = string.Empty;
                            sCODIGO = string.Empty;
                            sDOCTO = string.Empty;
                            sHISTORICO = "SALDO FINAL";
                        }

                        // Only sub-types 0, 1 and 2 produce a row; any other value at index 41 is
                        // ignored without error.
                        if (sLinha.Substring(41, 1).Trim() == "0" || sLinha.Substring(41, 1).Trim() == "1" || sLinha.Substring(41, 1).Trim() == "2")
                        {
                            // Date, amount, sign and sequence sit at the same positions for all
                            // three sub-types: index 80 (6 chars), 90 (14), 104 (1) and 194 (6).
                            sDATA = sLinha.Substring(80, 6).Trim();
                            sVALOR = sLinha.Substring(90, 14).Trim();
                            sSINAL = sLinha.Substring(104, 1).Trim();
                            sSEQ_REG = sLinha.Substring(194, 6).Trim();

                            DateTime dData = System.Convert.ToDateTime(sDATA.Substring(0, 2) + "/" + sDATA.Substring(2, 2) + "/20" + sDATA.Substring(4, 2));
                            // The amount has two implied decimals, e.g. "00000000012345" gives
                            // 123.45; the sign character is kept separately in SINAL as read. An
                            // empty or non-numeric field makes ToDecimal throw.
                            decimal dVALOR = System.Convert.ToDecimal(sVALOR) / 100;
                            // TIPO_REGISTRO stores the sub-type digit itself, the same "0", "1"
                            // and "2" codes the 240 parser maps its record types to.
                            dtTransacao.Rows.Add(null, sBANCO, sAGENCIA, string.Empty, sCONTA, sDAC_CONTA, sARQUIVO, sLinha.Substring(41, 1).Trim(), dData, dVALOR, sSINAL, sCATEGORIA, sCODIGO, sHISTORICO, sDOCTO, sSEQ_REG);
                        }
                    }
                }

                // Tables are attached only after the whole file parses; an exception before this
                // point discards everything read so far.
                oDataSet.Tables.Add(dtHeader);
                oDataSet.Tables.Add(dtTransacao);
                #endregion

                return oDataSet;
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                if (objReader != null)
                {
                    // Close already releases the reader and its stream; the Dispose call that
                    // follows has no further effect.
                    objReader.Close();
                    objReader.Dispose();
                }

                if (oDataSet != null)
                {
                    oDataSet.Dispose();
                }
            }
        }
        /// <summary>
        /// Parses the 240-character layout using the eighth character as record type: "1" opens an
        /// account with its opening balance, "3" is an entry, and "5" closes with the closing
        /// balance and extra balance figures. Account fields come from the last type-"1" record and
        /// are reused by the following type-"3" and type-"5" rows.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_240(Stream Arquivo)
        {
            StreamReader objReader = null;
            DataSet oDataSet = null;

            try
            {
                string sLinha = string.Empty;

                string sBANCO = string.Empty;
                string sAGENCIA = string.Empty;
                string sDAC_AG = string.Empty;
                string sCONTA = string.Empty;
                string sDIGCONTA = string.Empty;
                string sARQUIVO = string.Empty;
                string sTIPO_REG = string.Empty;
                string sDATA = string.Empty;
                string sVALOR = string.Empty;
                string sSINAL = string.Empty;
                string sCATEGORIA = string.Empty;
                string sCODIGO = string.Empty;
                string sHISTORICO = string.Empty;
                string sDOCTO = string.Empty;
                string sSEQ_REG = string.Empty;
                string sTIPOREG = string.Empty;
                string sTIPO_CONTA = string.Empty;
                string sHISTORCO_ADIC = string.Empty;
                int tam = 0;
                int iCONT = 0;

                #region CARREGA_DATASET
                oDataSet = new DataSet();

                DataTable dtHeader = new DataTable();
                dtHeader.TableName = "header";
                dtHeader.Columns.Add("BANCO");
                dtHeader.Columns.Add("DATA_ARQUIVO", System.Type.GetType("System.DateTime"));
                dtHeader.Columns.Add("TAMANHO");

                DataTable dtTransacao = new DataTable();
                dtTransacao.TableName = "transacao";
                dtTransacao.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtTransacao.Columns["ID"].AutoIncrement = true;
                dtTransacao.Columns["ID"].AutoIncrementStep = 1;
                dtTransacao.Columns["ID"].AutoIncrementSeed = 1;
                dtTransacao.Columns.Add("BANCO");
                dtTransacao.Columns.Add("AGENCIA");
                dtTransacao.Columns.Add("DAC_AGENCIA");
                dtTransacao.Columns.Add("CONTA_CORRENTE");
                dtTransacao.Columns.Add("DAC_CONTA_CORRENTE");
                dtTransacao.Columns.Add("NUMERO_ARQUIVO");
                dtTransacao.Columns.Add("TIPO_REGISTRO");
                dtTransacao.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
                dtTransacao.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                dtTransacao.Columns.Add("SINAL");
                dtTransacao.Columns.Add("CATEGORIA");
                dtTransacao.Columns.Add("CODIGO");
                dtTransacao.Columns.Add("HISTORICO");
                dtTransacao.Columns.Add("DOCTO");
                dtTransacao.Columns.Add("SEQ_REGISTRO");
                #endregion

                #region CARREGA_ARQUIVO
                objReader = new StreamReader(Arquivo);

                sLinha = objReader.ReadLine();
                // Unlike the 200 parser, the header's content is not checked; any 240-character
                // first line is accepted, and a header row is added only when its eighth character
                // is "0".
                if (sLinha.Length == 240)
                {
                    // ESTRUTURA DE UM ARQUIVO DE EXTRATO BANCARIO - CNAB240
                    //NOME DO CAMPO REGISTRO HEADER DE ARQUIVO POSIÇÃO          		
                    //CÓDIGO DO ARQUIVO 001-001
                    //CÓDIGO DO BANCO NA COMPENSACAO 002-004
                    //BRANCO 005-008
                    //TIPO DE REGISTRO 008-008 = '0'
                    //BRANCOS 009-142
                    //DATA DE GERACAO DO ARQUIVO 143-150

                    if (sLinha.Substring(7, 1).Trim() == "0")
                    {
                        // The bank code is the first three characters of the file header.
                        sBANCO = sLinha.Substring(0, 3).Trim();
                        sDATA = sLinha.Substring(143, 8).Trim();
                        tam = sLinha.Length;
                        // The eight digits are read as DDMMYYYY and rebuilt as "DD/MM/YYYY", e.g.
                        // "15032024" becomes "15/03/2024", again parsed under the current culture.
                        DateTime dData = System.Convert.ToDateTime(sDATA.Substring(0, 2) + "/" + sDATA.Substring(2, 2) + "/" + sDATA.Substring(4, 4));
                        dtHeader.Rows.Add(sBANCO, dData, tam);
                    }
                }
                else
                {
                    throw new System.Exception("Tamanho do registro inválido (" + sLinha.Length.ToString() + ")");
                }

                // Every line needs at least eight characters for the type check; a blank line
                // makes Substring throw and aborts the read. Types other than "1", "3" and "5",
                // such as the file trailer, produce no row.
                while (!objReader.EndOfStream)
                {                
                    sLinha = objReader.ReadLine();

                    // A type-"1" record whose ninth character is not "E" aborts the whole read
                    // with the validation message, so one foreign batch rejects the entire file.
                    if (sLinha.Substring(7, 1).Trim() == "1" && sLinha.Substring(8, 1).Trim() != "E")
                    {
                        throw new System.Exception("O arquivo informado não é válido para conciliação bancária");
                    }
                    
                    sTIPOREG = sLinha.Substring(7, 1).Trim();
                    sTIPO_CONTA = string.Empty;
                    // For entries the character at index 14 is read as the account type; entries
                    // where it trims to "5" are skipped entirely, while any other value, including
                    // "4" and "7", is kept.
                    if (sTIPOREG == "3")
                        sTIPO_CONTA = sLinha.Substring(14, 1).Trim();
                    //  '05 é Cheque Especial.  '07 é conta Poupança.  '04 também é Conta Corrente                               

                    if (sTIPOREG == "1" || (sTIPOREG == "3" && sTIPO_CONTA != "5") || sTIPOREG == "5")
                    {                    
                        if (sTIPOREG == "1")
                        {
                            sCATEGORIA = string.Empty;
                            sCODIGO = string.Empty;
                            sDOCTO = string.Empty;
                            sHISTORICO = "SALDO INICIAL";
                            // Agency (index 53, 4 chars), its DAC (57), account (65, 5), account
                            // digit (71) and file number (173, 5) are captured here and carried
                            // into every row until the next type-"1" record.
                            sAGENCIA = sLinha.Substring(53, 4).Trim();
                            sDAC_AG = sLinha.Substring(57, 1).Trim();
                            sCONTA = sLinha.Substring(65, 5).Trim();
						    sDIGCONTA = sLinha.Substring(71, 1).Trim();
                            sARQUIVO = sLinha.Substring(173, 5).Trim();

                            // When indexes 32–35 read "0200" the batch is marked as investments.
                            // Both parts are trimmed before joining, giving "SALDO INICIAL(
                            // INVESTIMENTOS )" with no space. The suffix stays in sHISTORCO_ADIC
                            // until the next type-"1" record, so the closing balance of the same
                            // batch uses it too.
                            if (sLinha.Substring(32, 4).Trim() == "0200")
                                sHISTORCO_ADIC = " ( INVESTIMENTOS )";
                            else
                                sHISTORCO_ADIC = "";
                            sHISTORICO = sHISTORICO.Trim() + sHISTORCO_ADIC.Trim();
                        }
                        else if (sTIPOREG == "3")
                        {
                            // Entry fields are category at index 169 (3 chars), code at 172 (4),
                            // history at 176 (25) with apostrophes turned into spaces, and
                            // document at 234 (6), which requires the full 240 characters.
                            sCATEGORIA = sLinha.Substring(169, 3).Trim();
						    sCODIGO = sLinha.Substring(172, 4).Trim();
                            sHISTORICO = sLinha.Substring(176, 25).Replace("'", " ").Trim();
						    sDOCTO = sLinha.Substring(234, 6).Trim();
                        }
                        else if (sTIPOREG == "5")
                        {
                            sCATEGORIA = string.Empty;
                            sCODIGO = string.Empty;
                            sDOCTO = string.Empty;
                            sHISTORICO = "SALDO FINAL";
                            // The suffix is appended untrimmed here, so an investment batch closes
                            // as "SALDO FINAL ( INVESTIMENTOS )", with the space the opening row
                            // lacks.
                            sHISTORICO = sHISTORICO.Trim() + sHISTORCO_ADIC;
                        }


                        // All three record types share date at index 142 (8 chars), amount at 154
                        // (14) and sign at 168 (1).
                        sDATA = sLinha.Substring(142, 8).Trim();
                        sVALOR = sLinha.Substring(154, 14).Trim();
                        sSINAL = sLinha.Substring(168, 1).Trim();

                        iCONT = iCONT + 1;

                        DateTime dData = System.Convert.ToDateTime(sDATA.Substring(0, 2) + "/" + sDATA.Substring(2, 2) + "/" + sDATA.Substring(4, 4));                    
                        // Two implied decimals, as in the 200 layout: "00000000250000" gives
                        // 2500.00.
                        decimal dVALOR = System.Convert.ToDecimal(sVALOR)/100;


                        // Record types are translated to the 200 layout's codes: "1" to "0", "3"
                        // to "1" and "5" to "2"; only those three types reach this point, so the
                        // final else always means "5".
                        sTIPO_REG = string.Empty;
                        if (sTIPOREG == "1")                    
                            sTIPO_REG = "0";
                        else if(sTIPOREG == "3")                    
                            sTIPO_REG = "1";                    
                        else                    
                            sTIPO_REG = "2";
                    
                        if (sTIPO_REG == "0" || sTIPO_REG == "1" || sTIPO_REG == "2")
                            dtTransacao.Rows.Add(null, sBANCO, sAGENCIA, sDAC_AG, sCONTA, sDIGCONTA, sARQUIVO, sTIPO_REG, dData, dVALOR, sSINAL, sCATEGORIA, sCODIGO, sHISTORICO, sDOCTO, sSEQ_REG);
                    
                        // Closing-balance records carry three more amounts that become extra rows
                        // after the closing balance, each only when non-zero, with a null DATA and
                        // sign "C": blocked over 24 hours (index 92, code "5"), account limit
                        // (index 110, code "6") and blocked up to 24 hours (index 128, code "7").
                        // Output code "5" here is a blocked balance, not the raw trailer type.
                        if (sTIPO_REG == "2")// CONTROLE DE SALDOS BLOQUEADOS.
                        {
                            // Each amount has two implied decimals; an empty or non-numeric field
                            // throws and aborts the read.
                            decimal dVALOR_BLQ_24 = System.Convert.ToDecimal(sLinha.Substring(92, 14).Trim()) / 100;
                            if (dVALOR_BLQ_24 != 0)
                            {
                                sHISTORICO = "SALDO BLOQUEADO ACIMA 24 HORAS";
                                dtTransacao.Rows.Add(null, sBANCO, sAGENCIA, sDAC_AG, sCONTA, sDIGCONTA, sARQUIVO, "5", null, dVALOR_BLQ_24, "C", "", "", sHISTORICO, "", sSEQ_REG);
                            }

                            decimal dVALOR_LIMITE = System.Convert.ToDecimal(sLinha.Substring(110, 14).Trim()) / 100;
                            if (dVALOR_LIMITE != 0)
                            {
                                sHISTORICO = "LIMITE DA CONTA";
                                dtTransacao.Rows.Add(null, sBANCO, sAGENCIA, sDAC_AG, sCONTA, sDIGCONTA, sARQUIVO, "6", null, dVALOR_LIMITE, "C", "", "", sHISTORICO, "", sSEQ_REG);
                            }

                            decimal dVALOR_BLQ_MENOS_24 = System.Convert.ToDecimal(sLinha.Substring(128, 14).Trim()) / 100;
                            if (dVALOR_BLQ_MENOS_24 != 0)
                            {
                                sHISTORICO = "SALDO BLOQUEADO ATÉ 24 HORAS";
                                dtTransacao.Rows.Add(null, sBANCO, sAGENCIA, sDAC_AG, sCONTA, sDIGCONTA, sARQUIVO, "7", null, dVALOR_BLQ_MENOS_24, "C", "", "", sHISTORICO, "", sSEQ_REG);
                            }
                        }
                    }
                }

                oDataSet.Tables.Add(dtHeader);
                oDataSet.Tables.Add(dtTransacao);
                #endregion

                return oDataSet;
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                if (objReader != null)
                {
                    objReader.Close();
                    objReader.Dispose();
                }

                if (oDataSet != null)
                {
                    oDataSet.Dispose();
                }
            }
        }
        #endregion CONCILIACAO

        #region REMESSA_CREDITO
        /// <summary>
        /// Selects every row of Tables[0] with cod_banco 341 and conv_deb_aut equal to convenio,
        /// which is placed between single quotes in the filter text. Each account's layout_cnab
        /// picks the builder: Montar_Arquivo_Debito_CC240 when it is "1",
        /// Montar_Arquivo_DebitoCC150 for any other value, including empty or DBNull.
        /// </summary>
        public StringBuilder Montar_Arquivo_DebitoCC (DataSet oDs, System.DateTime dataremessa, string convenio, int tipo_debito)
        {
            try
            {
                DataRow[] row = oDs.Tables[0].Select("cod_banco = 341 " + " and conv_deb_aut = '" + convenio + "'");
                StringBuilder sbRemessa = new StringBuilder(string.Empty);

                foreach (DataRow dr in row)
                {
                    // Each matching account's file is appended in turn, so the builder returned
                    // holds the files of all matches. With no match, it is empty.
                    if (dr["layout_cnab"].ToString() == "1")
                        sbRemessa.AppendFormat("{0}",Montar_Arquivo_Debito_CC240(oDs, dataremessa, convenio, tipo_debito, dr));
                    else
                        sbRemessa.AppendFormat("{0}",Montar_Arquivo_DebitoCC150(oDs, dataremessa, convenio, tipo_debito, dr));
                }

                // Each per-account builder call replaces _Arquivo, so it is reassigned here to the
                // combined text; afterwards _Arquivo and the return value are the same builder.
                _Arquivo = sbRemessa;
                return _Arquivo;
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }
        /// <summary>
        /// Writes one remittance for a single account row: an "A" header, one "E" detail per
        /// receipt in Tables[2] whose id equals conta["codigo"], and a "Z" trailer, each ended by a
        /// line break. It replaces _Arquivo with a fresh builder, so the result also stays in that
        /// field when called alone.
        /// </summary>
        public StringBuilder Montar_Arquivo_DebitoCC150(DataSet oDs, System.DateTime dataremessa, string convenio, int tipo_debito, DataRow conta)
        {
            _Arquivo = new StringBuilder(string.Empty);
            // qtd_linhas counts only detail lines and valor_total sums their valor_recibo; both
            // feed the trailer.
            long qtd_linhas = 0;
            decimal valor_total = 0;
            decimal valor = 0;
            string filler = "";
            string condo = "" ;
            string conta_corrente = "";
            string recibo = "";
            string agencia ="";

            // The header fields add up to 150 characters: record type, "1", convênio space-padded
            // to 14 then cut to its first 13, 7 spaces, company name cut to 20, "341", bank name
            // in 10, 10 spaces, the generation date, remessa zero-padded to 6 and cut to its
            // leftmost six, "04", the 17-character constant and 52 spaces.
            try
            {
                #region HEADER DO ARQUIVO
                // 001 a 001 TIPO DE REGISTRO = 'A' = HEADER DE ARQUIVO
                _Arquivo.AppendFormat("{0}", "A");

               // 002	001	9(01)	COD. REMESSA/RETORNO.	1 = REMESSA 2 = RETORNO E FORMATO"-BR"
                _Arquivo.AppendFormat("{0}", '1');

                // 003	016	9(16)	CONVENIO/EMPRESA/CREDITO	Alinhar à esquerda, completar com branco
                _Arquivo.AppendFormat("{0}", conta["conv_deb_aut"].ToString().PadRight(14, ' ').Substring(0, 13));
               // 004	007 x(07)	FILLER.	BRANCOS.	
                _Arquivo.AppendFormat("{0}", filler.PadRight(7, ' '));
                // 005	006 x(06)	NOME DA EMPRESA.	Alinhar à esquerda, completar com brancos
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros_Letras(conta["nome_empresa"].ToString()).PadRight(20, ' ').Substring(0, 20));
                // The bank code is written as a literal, not taken from the account row.
                _Arquivo.AppendFormat("{0}","341");

                // 007	010 x(10)	NOME DO BANCO.
                _Arquivo.AppendFormat("{0}", "BANCO ITAU".PadRight(10, ' '));

                // 008	010 x(10)	FILLER - BRANCOS
                _Arquivo.AppendFormat("{0}", filler.PadRight(10, ' '));
	
                // 009	008 9(08)	DATA DA GERAÇÃO. FORMATO YYYYMMDD	
                _Arquivo.AppendFormat("{0}", dataremessa.ToString("yyyyMMdd").PadRight(8, ' '));

                // 010	006	N(06)	NÚMERO SEQÜENCIAL DO ARQUIVO.
                _Arquivo.AppendFormat("{0}", conta["remessa"].ToString().PadLeft(6, '0').Substring(0, 6));

                // 011	002	N(02)	VERSÃO DO LAYOUT DO ARQUIVO DE 001 A 002. VERSÃO PADRÃO = 04.
                _Arquivo.AppendFormat("{0}","04");

                // 012	017 x(17)	DEBITO AUTOMATICO
                _Arquivo.AppendFormat("{0}", "DEBITO AUTOMATICO");

                // 013	052 x(52)	FILLER - BRANCOS E PEND.	
                _Arquivo.AppendFormat("{0}", filler.PadRight(52, ' '));

                // AppendLine adds Environment.NewLine, so the line terminator follows the platform
                // the file is built on.
                _Arquivo.AppendLine();

                #endregion HEADER DO ARQUIVO

                #region MONTAGEM DO REGISTRO
                //002 IDEM SOLICITAÇÃO ANTERIOR 

                // 001	001	X(01)	TIPO DE REGISTRO. E = DETALHE	
                // 002	025	9(25)	APELIDO DO CLIENTE.	a partir v50 usaremos APELIDO-PESSOA+APELIDO-CONTRATO - é EXTERNAL-CODE do contrato
                // 003	004	9(04)	AGÊNCIA DE DÉBITO.
                // 004	008	x(08)	FILLER - BRANCOS
                // 005	006	9(06)	CONTA DE DÉBITO SEM DAC.
                // 006	008	9(08)	DATA DO DÉBITO.
                // 007	015	9(15)	VALOR DO DÉBITO EM R$ SEM O SEPARADOR, INCLUIR OS CENTAVOS.		
                // 008	002	9(02)	FORMA DE DÉBITO. 03 = DÉBITO AUTOMÁTICO (DEVE ESTAR SEMPRE PREENCHIDO)
                // 009	021	x(21)	SEU NÚMERO.	NO CADASTRO DO ARQUIVO, DÁ OPÇÃO DE SELECIONAR NOSSO-NRO OU NUM-RECIBO
                // 010	004	9(04)	TIPO DE MOEDA	= CONTA-BANCARIA em cad-periodo-contrato - TIPO DE MOEDA 493 = NÚMERO DA CONTA CORRENTE EM REAIS
                // 011	015	X(15)	BRANCOS 
                // 012	016	x(16)	FILLER - BRANCOS
                // 013	010	X(10)	FILLER - BRANCOS
                // 014	014	9(14)	CPF/CNPJ
                // 015	001	9(01)	TIPO INSCRIÇÃO 1=CPF, 2=CNPJ
                foreach (DataRow dr in oDs.Tables[2].Select("id = " + conta["codigo"].ToString()))
                {
                    // With no matching receipt the loop is skipped and the file holds only header
                    // and trailer, the trailer counting 2 records with a zero total.
                    // Convert.ToDecimal throws on a DBNull valor_recibo.
                    valor = Convert.ToDecimal(dr["valor_recibo"]);

                    // The client field joins condominio zero-padded to 4, bloco space-padded to 4
                    // and unidade space-padded to 6, e.g. "12", "A", "101" gives "0012A   101   "
                    // before padding to 25; a longer part shifts the parts after it, since only
                    // the whole is cut.
                    condo = dr["condominio"].ToString().PadLeft(4, '0') + dr["bloco"].ToString().PadRight(4, ' ') + dr["unidade"].ToString().PadRight(6, ' ');
                    // The receipt number is right-aligned in 8 characters, keeping its first 8 if
                    // longer, and is then left-aligned in the 21-character field.
                    recibo = dr["recibo"].ToString().PadLeft(8, ' ').Substring(0, 8);

                    // A DBNull digit also gives "" here. Without a digit, db_conta is zero-padded
                    // to 6 and its last five kept, e.g. "1234" becomes "01234", later padded to
                    // "001234"; with a digit, the last five of the 8-padded db_conta are followed
                    // by the digit's first character, e.g. "12345" and "6" give "123456".
                    if(dr["db_dig_conta"].ToString() == "")
                        conta_corrente = dr["db_conta"].ToString().PadLeft(6, '0').Substring(1, 5);
                    else
                        conta_corrente = dr["db_conta"].ToString().PadLeft(8, '0').Substring(3, 5) + dr["db_dig_conta"].ToString().Substring(0, 1);

                    // The agency is zero-padded to 6 and its last four characters kept, so up to
                    // four digits survive, e.g. "123" becomes "0123".
                    agencia = dr["db_agencia"].ToString().PadLeft(6, '0').Substring(2, 4);

                    // detalhe

                    // 001	001	X(01)	TIPO DE REGISTRO. E = DETALHE	
                    _Arquivo.AppendFormat("{0}", "E");

                    // 002	025	9(25)	APELIDO DO CLIENTE.	a partir v50 usaremos APELIDO-PESSOA+APELIDO-CONTRATO - é EXTERNAL-CODE do contrato
                    // COLOCAR O NOME........Alinhar à esquerda, completar com brancos
                    _Arquivo.AppendFormat("{0}", condo.PadRight(25, ' ').Substring(0, 25));

                    // 003	004	9(04)	AGÊNCIA DE DÉBITO.
                    _Arquivo.AppendFormat("{0}", agencia);

                    // 004	008	x(08)	FILLER - BRANCOS		
                    _Arquivo.AppendFormat("{0}", filler.PadRight(8, ' '));

                    // 005	006	9(06)	CONTA DE DÉBITO SEM DAC.
                    _Arquivo.AppendFormat("{0}", conta_corrente.ToString().PadLeft(6, '0').Substring(0, 6));

                    // 006	008	9(08)	DATA DO DÉBITO.
                    _Arquivo.AppendFormat("{0}", Convert.ToDateTime(dr["vencto"]).ToString("yyyyMMdd").PadRight(8, ' '));

                    // 007	015	9(15)	VALOR DO DÉBITO EM R$ SEM O SEPARADOR, INCLUIR OS CENTAVOS.		
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(valor.ToString(), 15).Substring(0, 15));

                    // 008	002	9(02)	FORMA DE DÉBITO. 03 = DÉBITO AUTOMÁTICO (DEVE ESTAR SEMPRE PREENCHIDO)
                    _Arquivo.AppendFormat("{0}", "03");

                    // 009	021	x(21)	SEU NÚMERO.	NO CADASTRO DO ARQUIVO, DÁ OPÇÃO DE SELECIONAR NOSSO-NRO
                    _Arquivo.AppendFormat("{0}", recibo.PadRight(21, ' ').Substring(0, 21));

                    // 010	004	9(04)	TIPO DE MOEDA	= CONTA-BANCARIA em cad-periodo-contrato - TIPO DE MOEDA 493 = NÚMERO DA CONTA CORRENTE EM REAIS
                    // 0850 = REAL
                    //0985 = Unidade Real de Valor - URV
                    // Caso a conta debitada seja do tipo “Poupança”? Código 493
                    // Caso a conta debitada seja do tipo “Corrente”? Códigos 493 ou 595
                    //Caso a conta debitada seja do tipo “Capital de Giro”? Códigos 495 ou 696
                    _Arquivo.AppendFormat("{0}", dr["conta_bancaria"].ToString().PadLeft(4, '0').Substring(0, 4));

                    // 011	015	X(15)	BRANCOS 
                    _Arquivo.AppendFormat("{0}", filler.PadLeft(15, '0').Substring(0, 15));

                    // 012	016	x(16)	FILLER - BRANCOS
                    _Arquivo.AppendFormat("{0}", filler.PadRight(16, ' ').Substring(0, 16));
                    
                    // 013	010	X(10)	FILLER - BRANCOS
                    _Arquivo.AppendFormat("{0}", filler.PadRight(10, ' ').Substring(0, 10));
                    // 014	014	9(14)	CPF/CNPJ
                    _Arquivo.AppendFormat("{0}", Utility.SoNumeros(dr["cnpj_cpf"].ToString().PadLeft(14, '0'), 14).Substring(0, 14));
                    // 015	001	9(01)	TIPO INSCRIÇÃO 1=CPF, 2=CNPJ
                    _Arquivo.AppendFormat("{0}",tipo_debito);

                    // The detail widths sum to 150: "E", 25, 4, 8 spaces, 6, 8, 15, "03", 21, 4,
                    // 15 zeros, 16 spaces, 10 spaces, 14, then tipo_debito written as its full
                    // decimal text, so only a one-digit value keeps the line at 150.
                    _Arquivo.AppendLine();
                    // The count covers details only; the trailer adds the header and itself.
                    qtd_linhas = qtd_linhas + 1;
                    // The total re-reads valor_recibo with the same conversion used for valor, so
                    // it sums the same values written into the details.
                    valor_total = valor_total + Convert.ToDecimal(dr["valor_recibo"]);
                }
                #endregion MONTAGEM DO REGISTRO
                
                #region TRAILLER DO ARQUIVO

                // 001 a 001 TIPO DE REGISTRO = 'Z' = TRAILLER DE ARQUIVO
                _Arquivo.AppendFormat("{0}", 'Z');

                // 002 a 007 modalidade 6(07) TOTAL DE REGISTROS NO ARQUIVO (INCLUINDO HEADER E TRAILLER) LINHAS DE DETALHE + 2	
                _Arquivo.AppendFormat("{0}", (qtd_linhas+2).ToString().PadLeft(6, '0').Substring(0, 6));

                // 003	017	9(17)	SOMATÓRIO DOS VALORES	- SOMA DOS VALORES DEVE SER GUARDAR POR TODO O PROCESSAMENTO
                _Arquivo.AppendFormat("{0}", Utility.SoNumeros(valor_total.ToString(), 17).Substring(0, 17));

                // 004	126	X(126)	FILLER - BRANCOS E PEND.	
                _Arquivo.AppendFormat("{0}", filler.PadRight(126, ' '));

                // The trailer is "Z", the record count, e.g. 3 details give "000005", the summed
                // value cut to 17 characters and 126 spaces, 150 in all.
                _Arquivo.AppendLine();
                #endregion TRAILLER DO ARQUIVO 
                // The returned builder is also the one held in _Arquivo; Montar_Arquivo_DebitoCC
                // copies its text into its own builder through AppendFormat.
                return _Arquivo;
            }
            catch (Exception ex)
            {
                // Any failure, such as a DBNull vencto or a Utility result shorter than its cut,
                // is rethrown with only its message and no file is returned; _Arquivo keeps
                // whatever was written before the failure.
                throw new System.Exception(ex.Message);
            }
        }
        #endregion REMESSA_CREDITO
    }
}
