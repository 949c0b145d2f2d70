/*
 * Parses a 240-column fixed-width payment return file into a DataTable, one row for each detail it
 * stores. The stream is read line by line. Batch header lines (type 1) set batch-wide values such
 * as the segment type, company agency and account. Detail lines (type 3) are routed by segment
 * letter and batch segment type to pull out dates, amounts, identifiers and a composite key. Local
 * variables carry values from line to line, and two flags let the follow-up segments B, J-52 and Z
 * complete the row added just before them. A repeated lancto number is merged into the existing
 * row instead of adding a new one, and occurrence codes are turned into text by
 * Descricao_Ocorrencias_Arq_Retorno_240.
 */
using System;
using System.Data;
using System.IO;

namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        /// <summary>
        /// Reads Arquivo from its current position to the end and copies id_Arquivo_Retorno into
        /// the first column of every added row. All Substring positions are zero-based offsets, so
        /// Substring(7, 1) is the eighth character of the line. Blank numeric fields fall back to
        /// 0, and blank date fields fall back to null. A non-blank field with non-digits makes the
        /// Convert calls throw.
        /// </summary>
        public DataTable LeDetalhes_Arq_Retorno_240(Stream Arquivo, int id_Arquivo_Retorno)
        {
            StreamReader sr = null;
            // Declared outside the try block so the finally block can reach it.
            DataTable dtRetorno = null;
            try
            {
                sr = new StreamReader(Arquivo);
                // TipoSegmento, AgenciaEmpresa, ContaEmpresa, Beneficiario and Cedente_Cpfcnpj are
                // not cleared for each detail. Every stored row therefore takes the values from
                // the most recent header, or from a later segment that overwrote them.
                string TipoSegmento = string.Empty;
                // The other locals, down to Vencto_Moeda_Extrangeira, hold the values of one
                // detail and are cleared at every type-3 line before it is parsed.
                int Lancto = 0, Remessa = 0;
                DateTime? Vencto = null;
                decimal Valor = 0;
                string NomeArquivo = string.Empty;
                string Ocorrencia = string.Empty;
                string DescricaoOcorrencia = string.Empty;
                DateTime? Vencimento = null;
                string IOS_NuPreferencial = string.Empty;
                string AgenciaEmpresa = string.Empty;
                string ContaEmpresa = string.Empty;
                string BancoCodigo = string.Empty;
                string AgenciaCodigo = string.Empty;
                string ContaNumero = string.Empty;
                string DigitoConta = string.Empty;
                string Sacador_Tipo_FiroDeb = string.Empty;
                string Sacador_Inscricao_FiroDeb = string.Empty;
                string Sacado = string.Empty;
                string Endereco = string.Empty;
                string Cep = string.Empty;
                string NuNossoNumeroOriginal = string.Empty;
                string NuNossoNumero = string.Empty;
                string Cedente_Cpfcnpj = string.Empty;
                int Modalidade_Conta = 0;
                int Carteira_Banco = 0;
                DateTime? Dt_Pagamento = null;
                decimal Valor_Titulo = 0;
                decimal Desconto = 0;
                decimal Acrescimo = 0;
                decimal Multa = 0;
                decimal Valor_Pago = 0;
                string Chave_Operacao = string.Empty;
                int Tipo_Chave_Operacao = 0;
                string Beneficiario = string.Empty;
                DateTime? Vencto_Barras = null;
                string Competencia = string.Empty;
                string CodigoBarras = string.Empty;
                string Contribuinte = string.Empty;
                int SequenciaRegistro = 0;
                string vContaFornecedor = string.Empty;
                decimal Valor_Moeda_Estrangeira = 0;
                DateTime? Vencto_Moeda_Extrangeira = null;
                // True after a detail segment is marked for storage. A following B or J-52 segment
                // writes its extra columns onto the last table row only while this flag is set,
                // and then clears it, so only one follow-up segment applies.
                bool taPesquisandoE = false;
                // Set once a main segment of the current payment is stored. The Z branch writes
                // the authentication text only while this is true.
                bool Autentica = false;
                // DefineTabelaLeitura fixes the columns, and Rows.Add later fills them by
                // position.
                dtRetorno = DefineTabelaLeitura();
                // An empty stream skips the loop and returns the empty table.
                while (!sr.EndOfStream)
                {
                    string Linha = sr.ReadLine();
                    // Offset 7 holds the record type. Only types 1 and 3 have cases, so file
                    // headers, trailers and any other type match nothing and are skipped. A line
                    // shorter than eight characters makes Substring throw, which ends in the
                    // general catch.
                    switch (Linha.Substring(7, 1))
                    {
                        case "1":
                            // Offsets 11-12 give the batch segment type. It selects the detail
                            // branch for every type-3 line until the next header.
                            TipoSegmento = Linha.Substring(11, 2);
                            Beneficiario = Utility.RetiraTodosCaracteresEspeciais(Linha.Substring(72, 30));
                            // int.Parse drops leading zeros. An agency field of "01234" with digit
                            // "5" becomes "1234-5", and an account of "000000012345" with digit
                            // "6" becomes "12345-6".
                            AgenciaEmpresa = (int.Parse(Linha.Substring(52, 5))).ToString() + "-" + (Linha.Substring(57, 1));
                            ContaEmpresa = int.Parse(Linha.Substring(58, 12)).ToString() + "-" + Linha.Substring(70, 1);
                            // Only type 11 batches take a document number from the header. When
                            // offset 17 is "2", the 14 characters at 18-31 are used; otherwise the
                            // 11 characters at 21-31.
                            if (TipoSegmento == "11")
                            {
                                if (Linha.Substring(17, 1) == "2")
                                {
                                    Cedente_Cpfcnpj = Linha.Substring(18, 14);
                                }
                                else
                                {
                                    Cedente_Cpfcnpj = Linha.Substring(21, 11);
                                }
                            }

                            break;

                        case "3":
                            // Offset 13 holds the segment letter, which together with TipoSegmento
                            // picks the branch below.
                            char CCodigoMovimentoRetornoBradesco = System.Convert.ToChar(Linha.Substring(13, 1));
                            // A new payment segment clears the flag; it is set again only if this segment is stored.
                            if (CCodigoMovimentoRetornoBradesco == 'A' || CCodigoMovimentoRetornoBradesco == 'N' || CCodigoMovimentoRetornoBradesco == 'O' || (CCodigoMovimentoRetornoBradesco == 'J' && Linha.Substring(17, 2) != "52"))
                                Autentica = false;
                            // Clearing every per-detail value means a field that a segment does
                            // not fill is stored as zero, empty or null. It never carries over
                            // from the previous detail.
                            Lancto = 0;
                            Remessa = 0;
                            Vencto = null;
                            Valor = 0;
                            NomeArquivo = string.Empty;
                            Ocorrencia = string.Empty;
                            DescricaoOcorrencia = string.Empty;
                            Vencimento = null;
                            IOS_NuPreferencial = string.Empty;
                            BancoCodigo = string.Empty;
                            AgenciaCodigo = string.Empty;
                            ContaNumero = string.Empty;
                            DigitoConta = string.Empty;
                            Sacador_Tipo_FiroDeb = string.Empty;
                            Sacador_Inscricao_FiroDeb = string.Empty;
                            Sacado = string.Empty;
                            Endereco = string.Empty;
                            Cep = string.Empty;
                            NuNossoNumeroOriginal = string.Empty;
                            NuNossoNumero = string.Empty;
                            Modalidade_Conta = 0;
                            Carteira_Banco = 0;
                            Dt_Pagamento = null;
                            Valor_Titulo = 0;
                            Desconto = 0;
                            Acrescimo = 0;
                            Multa = 0;
                            Valor_Pago = 0;
                            Chave_Operacao = string.Empty;
                            Tipo_Chave_Operacao = 0;
                            Vencto_Barras = null;
                            Competencia = string.Empty;
                            CodigoBarras = string.Empty;
                            Contribuinte = string.Empty;
                            SequenciaRegistro = 0;
                            vContaFornecedor = string.Empty;
                            Valor_Moeda_Estrangeira = 0;
                            Vencto_Moeda_Extrangeira = null;
                            // Batch types in this list are read as A/B pairs: segment A creates
                            // the row, and segment B adds the address and postal code to it.
                            if ("01,05,10,41,43,03,45".Contains(TipoSegmento))
                            {
                                if (CCodigoMovimentoRetornoBradesco == 'A')
                                {
                                    // A blank field is skipped and keeps the reset value 0.
                                    if (Linha.Substring(73, 8).Trim() != "")
                                        Lancto = Convert.ToInt32(Linha.Substring(73, 8));
                                    if (Linha.Substring(81, 6).Trim() != "")
                                        Remessa = Convert.ToInt32(Linha.Substring(81, 6));
                                    // A date is used only when it is non-blank and not all zeros.
                                    // The ddMMyyyy digits are rebuilt as dd/MM/yyyy and parsed by
                                    // Convert.ToDateTime under the current culture, so a day-first
                                    // culture is assumed. The same date goes into both Vencto and
                                    // Vencimento.
                                    if (Linha.Substring(154, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(154, 8).Trim()) != 0)
                                        Vencto = Vencimento = Convert.ToDateTime(Linha.Substring(154, 2) + "/" + Linha.Substring(156, 2) + "/" + Linha.Substring(158, 4));
                                    // Amounts carry two implied decimals. The first 13 digits and
                                    // the last 2 are joined with a comma, so "000000000012345"
                                    // becomes "0000000000123,45", which parses to 123.45 where the
                                    // comma is the decimal separator.
                                    if (Linha.Substring(162, 15).Trim() != "")
                                        Valor = Valor_Titulo = Convert.ToDecimal(Linha.Substring(162, 13) + "," + Linha.Substring(175, 2));
                                    IOS_NuPreferencial = "0000000000";
                                    Sacado = Utility.RetiraTodosCaracteresEspeciais(Linha.Substring(43, 30));
                                    // The bank is at 20-22, the agency at 23-27 and the account at
                                    // 29-41. The agency check digit at 28 is appended later.
                                    BancoCodigo = Linha.Substring(20, 3);
                                    AgenciaCodigo = Linha.Substring(23, 5);
                                    ContaNumero = Linha.Substring(29, 13).Replace("'", " ");
                                    // The key joins the raw six-character remessa field and the
                                    // parsed lancto, each left-padded to 8. Remessa "000123" and
                                    // lancto 456 give "00000123" + "00000456" =
                                    // "0000012300000456".
                                    NuNossoNumero = NuNossoNumeroOriginal = Linha.Substring(81, 6).PadLeft(8, '0') + Lancto.ToString().PadLeft(8, '0');
                                    // For batch types 41, 43 and 03, the type number itself is
                                    // stored as the account modality.
                                    if ("41,43,03".Contains(TipoSegmento))
                                        Modalidade_Conta = Convert.ToInt32(TipoSegmento);
                                    //Verifica situação
                                    Ocorrencia = Linha.Substring(230, 10).Trim();
                                    // The trimmed occurrence field, up to ten characters, is
                                    // turned into text here. The code is later compared with "00"
                                    // when rows with the same lancto are merged.
                                    DescricaoOcorrencia = Descricao_Ocorrencias_Arq_Retorno_240(Ocorrencia);
                                    // NomeArquivo is built in this order: the due date as ddMMyyyy
                                    // (left out when absent), the batch type, the ten zeros, the
                                    // bank, the five-character agency, the account (only for types
                                    // 41, 43 and 03), and the amount with its comma removed. For
                                    // type 41, bank "001", agency "01234", account "0000000012345"
                                    // and 123.45, the date is followed by "41" "0000000000" "001"
                                    // "01234" "0000000012345" "12345".
                                    if ("41,43,03".Contains(TipoSegmento))
                                        if (Vencimento != null)
                                            NomeArquivo = Convert.ToDateTime(Vencimento).ToString("dd/MM/yyyy").Replace("/", "") + TipoSegmento + IOS_NuPreferencial + BancoCodigo + AgenciaCodigo + ContaNumero + Valor.ToString().Replace(",", "");
                                        else
                                            NomeArquivo = TipoSegmento + IOS_NuPreferencial + BancoCodigo + AgenciaCodigo + ContaNumero + Valor.ToString().Replace(",", "");
                                    else
                                    {
                                        if (Vencimento != null)
                                            NomeArquivo = Convert.ToDateTime(Vencimento).ToString("dd/MM/yyyy").Replace("/", "") + TipoSegmento + IOS_NuPreferencial + BancoCodigo + AgenciaCodigo + Valor.ToString().Replace(",", "");
                                        else
                                            NomeArquivo = TipoSegmento + IOS_NuPreferencial + BancoCodigo + AgenciaCodigo + Valor.ToString().Replace(",", "");
                                    }
                                    // The agency digit is added only after NomeArquivo is built.
                                    // The key therefore keeps the bare agency, while the stored
                                    // AgenciaCodigo reads like "01234-5".
                                    AgenciaCodigo = AgenciaCodigo + "-" + Linha.Substring(28, 1);
                                    // Marks this segment for storage, which also lets the next B
                                    // segment add its address to this row.
                                    taPesquisandoE = true;
                                }
                                else if (CCodigoMovimentoRetornoBradesco == 'B')
                                {
                                    // Street and number come first. The optional fields at 67, 82,
                                    // 97 and 125 are added, each after a single space, only when
                                    // they are non-blank.
                                    Endereco = Linha.Substring(32, 30).Trim()
                                        + " " + Linha.Substring(62, 5).Trim();

                                    if (Linha.Substring(67, 15).Trim() != "")
                                        Endereco = Endereco + " " + Linha.Substring(67, 15).Trim();

                                    if (Linha.Substring(82, 15).Trim() != "")
                                        Endereco = Endereco + " " + Linha.Substring(82, 15).Trim();

                                    if (Linha.Substring(97, 20).Trim() != "")
                                        Endereco = Endereco + " " + Linha.Substring(97, 20).Trim();

                                    if (Linha.Substring(125, 2).Trim() != "")
                                        Endereco = Endereco + " " + Linha.Substring(125, 2).Trim();

                                    // The postal code is five digits, a hyphen and three digits,
                                    // so "12345" and "678" give "12345-678".
                                    Cep = Linha.Substring(117, 5) + "-" + Linha.Substring(122, 3);
                                    // The address goes onto the last row only when the segment
                                    // just before it set the flag; otherwise the B data is
                                    // dropped. Clearing the flag afterwards also stops B from
                                    // adding a row of its own at the end of this case.
                                    if (taPesquisandoE)
                                        dtRetorno.Rows[dtRetorno.Rows.Count - 1]["Endereco"] = Utility.RetiraTodosCaracteresEspeciais(Endereco);
                                    if (taPesquisandoE)
                                        dtRetorno.Rows[dtRetorno.Rows.Count - 1]["Cep"] = Cep;
                                    taPesquisandoE = false;
                                }
                            }
                            else if ("30,31,47".Contains(TipoSegmento) && CCodigoMovimentoRetornoBradesco == 'J')
                            {
                                //PAGTO FORNECEDOR
                                if (Linha.Substring(17, 2) != "52")
                                {
                                    // Main J segment, where offsets 17-18 are not "52". Its layout
                                    // differs from segment A: lancto at 182 and remessa at 190,
                                    // due date at 144 and payment date at 91. The amounts are the
                                    // value at 152, the discount at 114, the addition at 129 and
                                    // the face value at 99.
                                    if (Linha.Substring(182, 8).Trim() != "")
                                        Lancto = Convert.ToInt32(Linha.Substring(182, 8));
                                    if (Linha.Substring(190, 6).Trim() != "")
                                        Remessa = Convert.ToInt32(Linha.Substring(190, 6));
                                    if (Linha.Substring(144, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(144, 8).Trim()) != 0)
                                        Vencto = Vencimento = Convert.ToDateTime(Linha.Substring(144, 2) + "/" + Linha.Substring(146, 2) + "/" + Linha.Substring(148, 4));
                                    if (Linha.Substring(91, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(91, 8).Trim()) != 0)
                                        Dt_Pagamento = Convert.ToDateTime(Linha.Substring(91, 2) + "/" + Linha.Substring(93, 2) + "/" + Linha.Substring(95, 4));
                                    if (Linha.Substring(152, 15).Trim() != "")
                                        Valor = Convert.ToDecimal(Linha.Substring(152, 13) + "," + Linha.Substring(165, 2));
                                    if (Linha.Substring(114, 15).Trim() != "")
                                        Desconto = Convert.ToDecimal(Linha.Substring(114, 13) + "," + Linha.Substring(127, 2));
                                    if (Linha.Substring(129, 15).Trim() != "")
                                        Acrescimo = Convert.ToDecimal(Linha.Substring(129, 13) + "," + Linha.Substring(142, 2));
                                    if (Linha.Substring(99, 15).Trim() != "")
                                        Valor_Titulo = Convert.ToDecimal(Linha.Substring(99, 13) + "," + Linha.Substring(112, 2));
                                    // Built the same way as the segment A key, from the remessa
                                    // field at 190 and the parsed lancto.
                                    NuNossoNumeroOriginal = Linha.Substring(190, 6).PadLeft(8, '0') + Lancto.ToString().PadLeft(8, '0');
                                    IOS_NuPreferencial = "0000000000";
                                    // The 44-character barcode starts at offset 17. Its first
                                    // three digits name the issuing bank, which decides how the
                                    // key is built.
                                    CodigoBarras = Linha.Substring(17, 44);
                                    BancoCodigo = CodigoBarras.Substring(0, 3);
                                    if (BancoCodigo == "237")
                                    {
                                        // For bank 237, NuNossoNumero is taken from offset 202, or
                                        // eleven zeros when that field is blank. The agency comes
                                        // from barcode offsets 19-22, padded to five, and the
                                        // account from offsets 36-42.
                                        NuNossoNumero = Linha.Substring(202, 20).Trim() != "" ? Linha.Substring(202, 20) : "00000000000";
                                        AgenciaCodigo = CodigoBarras.Substring(19, 4).PadLeft(5, '0');
                                        ContaNumero = CodigoBarras.Substring(36, 7);
                                        if (ContaNumero != "")
                                        {
                                            // Modulo-11 check digit over the seven account digits,
                                            // with weights 2, 3, 4 and so on from the rightmost
                                            // digit. For "0001234": 4×2 + 3×3 + 2×4 + 1×5 = 30, 30
                                            // % 11 = 8, and the digit is 11 − 8 = 3. Remainders 0
                                            // and 1 give "0".
                                            int somatorio = 0;
                                            int indice = 2;
                                            int digito = 0;
                                            for (int i = ContaNumero.Length - 1; i >= 0; i--)
                                            {
                                                digito = Convert.ToInt16(ContaNumero.Substring(i, 1));
                                                somatorio += digito * indice;
                                                indice = indice + 1;
                                            }
                                            somatorio = somatorio % 11;
                                            if (somatorio > 1)
                                            {
                                                DigitoConta = (11 - somatorio).ToString();
                                            }
                                            else
                                            {
                                                DigitoConta = "0";
                                            }
                                        }
                                        else
                                        {
                                            DigitoConta = "0";
                                        }
                                        // The account plus its digit is left-padded to 14, so
                                        // "0001234" with digit 3 becomes "00000000012343".
                                        ContaNumero = (ContaNumero + DigitoConta).PadLeft(14, '0');
                                        Carteira_Banco = 0;
                                        // The bank 237 key is the due date as ddMMyyyy, the batch
                                        // type, the ten zeros, the agency, the carteira 0,
                                        // NuNossoNumero and the amount without its comma. When no
                                        // due date was read, Convert.ToDateTime gets a null object
                                        // and returns DateTime.MinValue, so the key starts with
                                        // "01010001".
                                        NomeArquivo = Convert.ToDateTime(Vencimento).ToString("dd/MM/yyyy").Replace("/", "") + TipoSegmento + IOS_NuPreferencial + AgenciaCodigo + Carteira_Banco.ToString() + NuNossoNumero + Valor.ToString().Replace(",", "");
                                    }
                                    else
                                    {
                                        //Caso for de outros bancos, colocar a conta que esta na nota fiscal
                                        vContaFornecedor = CodigoBarras.Substring(CodigoBarras.Length - 25, 25);
                                        // For other banks, the last 25 barcode characters take the
                                        // place of agency and account in the key, and
                                        // NuNossoNumero reuses the remessa/lancto key.
                                        NuNossoNumero = NuNossoNumeroOriginal;
                                        NomeArquivo = Convert.ToDateTime(Vencimento).ToString("dd/MM/yyyy").Replace("/", "") + TipoSegmento + IOS_NuPreferencial + vContaFornecedor + Valor.ToString().Replace(",", "");
                                    }
                                    //Verifica situação
                                    Ocorrencia = Linha.Substring(230, 10).Trim();
                                    DescricaoOcorrencia = Descricao_Ocorrencias_Arq_Retorno_240(Ocorrencia);
                                    // Marks the J segment for storage so that a following J-52 can
                                    // add the payee data.
                                    taPesquisandoE = true;
                                }
                                else
                                {
                                    // J-52 carries payee details: the name at 91-130 with quotes
                                    // blanked, the document type at 75 and the number at 77-90.
                                    // They go onto the last row only when the J just before set
                                    // the flag. The flag is then cleared, so J-52 adds no row
                                    // itself.
                                    if (taPesquisandoE)
                                    {
                                        Sacado = Linha.Substring(91, 40).Replace("'", " ");
                                        Sacador_Tipo_FiroDeb = Linha.Substring(75, 1);
                                        Sacador_Inscricao_FiroDeb = Linha.Substring(77, 14);
                                        dtRetorno.Rows[dtRetorno.Rows.Count - 1]["Favorecido"] = Utility.RetiraTodosCaracteresEspeciais(Sacado);
                                        dtRetorno.Rows[dtRetorno.Rows.Count - 1]["Tipo_Favorecido"] = Sacador_Tipo_FiroDeb;
                                        dtRetorno.Rows[dtRetorno.Rows.Count - 1]["Inscricao_Favorecido"] = Sacador_Inscricao_FiroDeb;
                                    }
                                    taPesquisandoE = false;
                                }
                            }
                            else if ("17".Contains(TipoSegmento) && CCodigoMovimentoRetornoBradesco == 'N')
                            {
                                // Batch type 17, segment N. Lancto is at 17 and remessa at 25, the
                                // due date at 87 fills both date fields, and the amount is at 95.
                                // The contributor name is at 57 and a sequence number at 110.
                                if (Linha.Substring(17, 8).Trim() != "")
                                    Lancto = Convert.ToInt32(Linha.Substring(17, 8));
                                if (Linha.Substring(25, 6).Trim() != "")
                                    Remessa = Convert.ToInt32(Linha.Substring(25, 6));
                                if (Linha.Substring(87, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(87, 8).Trim()) != 0)
                                    Vencimento = Vencto = Convert.ToDateTime(Linha.Substring(87, 2) + "/" + Linha.Substring(89, 2) + "/" + Linha.Substring(91, 4));
                                if (Linha.Substring(95, 15).Trim() != "")
                                    Valor = Convert.ToDecimal(Linha.Substring(95, 13) + "," + Linha.Substring(108, 2));
                                Contribuinte = Utility.RetiraTodosCaracteresEspeciais(Linha.Substring(57, 30));
                                if (Linha.Substring(110, 6).Trim() != "")
                                    SequenciaRegistro = Convert.ToInt32(Linha.Substring(110, 6));
                                // The competence is copied as MM/yyyy text straight from 134-139.
                                Competencia = Linha.Substring(134, 2) + "/" + Linha.Substring(136, 4);
                                // Offsets 116-117 give the identification type. "01" formats the
                                // 14 digits at 118 as XX.XXX.XXX/XXXX-XX, so "12345678000199"
                                // becomes "12.345.678/0001-99". "02" formats the 11 digits at 121
                                // as XXX.XXX.XXX-XX, and any other type keeps the 14 raw
                                // characters at 118. Cedente_Cpfcnpj then gets the unformatted
                                // digits by the same split, except that other types read 14
                                // characters from 121.
                                if (Linha.Substring(116, 2) == "01")
                                    NuNossoNumeroOriginal = Linha.Substring(118, 2) + "." + Linha.Substring(120, 3) + "." + Linha.Substring(123, 3) + "/" + Linha.Substring(126, 4) + "-" + Linha.Substring(130, 2);
                                else if (Linha.Substring(116, 2) == "02")
                                    NuNossoNumeroOriginal = Linha.Substring(121, 3) + "." + Linha.Substring(124, 3) + "." + Linha.Substring(127, 3) + "-" + Linha.Substring(130, 2);
                                else
                                    NuNossoNumeroOriginal = Linha.Substring(118, 14);
                                //CPFCNPJ
                                if (Linha.Substring(116, 2) == "01")
                                    Cedente_Cpfcnpj = Linha.Substring(118, 14).Trim();
                                else if (Linha.Substring(116, 2) == "02")
                                    Cedente_Cpfcnpj = Linha.Substring(121, 11).Trim();
                                else
                                    Cedente_Cpfcnpj = Linha.Substring(121, 14).Trim();
                                // The face value is at 140, the fine at 155 and the addition at
                                // 170. Valor_Pago repeats the amount at 95 that was already read
                                // into Valor.
                                if (Linha.Substring(140, 15).Trim() != "")
                                    Valor_Titulo = Convert.ToDecimal(Linha.Substring(140, 13) + "," + Linha.Substring(153, 2));
                                if (Linha.Substring(155, 15).Trim() != "")
                                    Multa = Convert.ToDecimal(Linha.Substring(155, 13) + "," + Linha.Substring(168, 2));
                                if (Linha.Substring(170, 15).Trim() != "")
                                    Acrescimo = Convert.ToDecimal(Linha.Substring(170, 13) + "," + Linha.Substring(183, 2));
                                if (Linha.Substring(95, 15).Trim() != "")
                                    Valor_Pago = Convert.ToDecimal(Linha.Substring(95, 13) + "," + Linha.Substring(108, 2));
                                // Same 16-character remessa-plus-lancto key as the other segments.
                                NuNossoNumero = Linha.Substring(25, 6).PadLeft(8, '0') + Lancto.ToString().PadLeft(8, '0');
                                //Verifica situação
                                Ocorrencia = Linha.Substring(230, 10).Trim();
                                DescricaoOcorrencia = Descricao_Ocorrencias_Arq_Retorno_240(Ocorrencia);
                                taPesquisandoE = true;
                            }
                            else if ("16".Contains(TipoSegmento) && CCodigoMovimentoRetornoBradesco == 'N')
                            {
                                // Batch type 16, segment N. The due date goes only into Vencto, so
                                // Vencimento stays null for these rows. The payment date comes
                                // from 204.
                                if (Linha.Substring(17, 8).Trim() != "")
                                    Lancto = Convert.ToInt32(Linha.Substring(17, 8));
                                if (Linha.Substring(25, 6).Trim() != "")
                                    Remessa = Convert.ToInt32(Linha.Substring(25, 6));

                                if (Linha.Substring(87, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(87, 8).Trim()) != 0)
                                    Vencto = Convert.ToDateTime(Linha.Substring(87, 2) + "/" + Linha.Substring(89, 2) + "/" + Linha.Substring(91, 4));
                                if (Linha.Substring(204, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(204, 8).Trim()) != 0)
                                    Dt_Pagamento = Convert.ToDateTime(Linha.Substring(204, 2) + "/" + Linha.Substring(206, 2) + "/" + Linha.Substring(208, 4));
                                if (Linha.Substring(95, 15).Trim() != "")
                                    Valor = Convert.ToDecimal(Linha.Substring(95, 13) + "," + Linha.Substring(108, 2));
                                // The foreign-currency amount at 142-158 is parsed as written,
                                // without the two-decimal split used for the other amounts. Its
                                // own date comes from 134.
                                if (Linha.Substring(142, 17).Trim() != "")
                                    Valor_Moeda_Estrangeira = Convert.ToDecimal(Linha.Substring(142, 17));
                                if (Linha.Substring(134, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(134, 8).Trim()) != 0)
                                    Vencto_Moeda_Extrangeira = Convert.ToDateTime(Linha.Substring(134, 2) + "/" + Linha.Substring(136, 2) + "/" + Linha.Substring(138, 4));
                                if (Linha.Substring(159, 15).Trim() != "")
                                    Valor_Titulo = Convert.ToDecimal(Linha.Substring(159, 13) + "," + Linha.Substring(172, 2));
                                if (Linha.Substring(174, 15).Trim() != "")
                                    Acrescimo = Convert.ToDecimal(Linha.Substring(174, 13) + "," + Linha.Substring(187, 2));
                                if (Linha.Substring(189, 15).Trim() != "")
                                    Multa = Convert.ToDecimal(Linha.Substring(189, 13) + "," + Linha.Substring(202, 2));
                                if (Linha.Substring(95, 15).Trim() != "")
                                    Valor_Pago = Convert.ToDecimal(Linha.Substring(95, 13) + "," + Linha.Substring(108, 2));
                                // Offsets 110-115 are stored as Modalidade_Conta here, while type
                                // 17 reads the same offsets as SequenciaRegistro.
                                if (Linha.Substring(110, 6).Trim() != "")
                                    Modalidade_Conta = Convert.ToInt32(Linha.Substring(110, 6));
                                // The document is 14 characters at 118 for type "01" and otherwise
                                // 11 characters at 121, kept unformatted. The contributor name
                                // only has its quotes blanked; special characters are not
                                // stripped.
                                if (Linha.Substring(116, 2) == "01")
                                    Cedente_Cpfcnpj = Linha.Substring(118, 14);
                                else
                                    Cedente_Cpfcnpj = Linha.Substring(121, 11);
                                Contribuinte = Linha.Substring(57, 30).Replace("'", " ");
                                NuNossoNumero = Linha.Substring(25, 6).PadLeft(8, '0') + Lancto.ToString().PadLeft(8, '0');
                                //Verifica situação
                                Ocorrencia = Linha.Substring(230, 10).Trim();
                                DescricaoOcorrencia = Descricao_Ocorrencias_Arq_Retorno_240(Ocorrencia);
                                taPesquisandoE = true;
                            }
                            else if (TipoSegmento == "11" && CCodigoMovimentoRetornoBradesco == 'O')
                            {
                                // Batch type 11, segment O. Lancto is at 122 and remessa at 130,
                                // the due date at 99 and the payment date at 91. A single amount
                                // at 107 fills the value, paid and face value columns alike.
                                if (Linha.Substring(122, 8).Trim() != "")
                                    Lancto = Convert.ToInt32(Linha.Substring(122, 8));
                                if (Linha.Substring(130, 6).Trim() != "")
                                    Remessa = Convert.ToInt32(Linha.Substring(130, 6));
                                if (Linha.Substring(99, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(99, 8).Trim()) != 0)
                                    Vencimento = Vencto = Convert.ToDateTime(Linha.Substring(99, 2) + "/" + Linha.Substring(101, 2) + "/" + Linha.Substring(103, 4));
                                if (Linha.Substring(91, 8).Trim() != "" && Convert.ToInt64(Linha.Substring(91, 8).Trim()) != 0)
                                    Dt_Pagamento = Convert.ToDateTime(Linha.Substring(91, 2) + "/" + Linha.Substring(93, 2) + "/" + Linha.Substring(95, 4));
                                if (Linha.Substring(107, 15).Trim() != "")
                                    Valor = Valor_Pago = Valor_Titulo = Convert.ToDecimal(Linha.Substring(107, 13) + "," + Linha.Substring(120, 2));
                                NuNossoNumero = Linha.Substring(130, 6).PadLeft(8, '0') + Lancto.ToString().PadLeft(8, '0');
                                // Chave_Operacao and Tipo_Chave_Operacao are cut from inside the
                                // barcode's span of the line, at offsets 41-48 and 32-35. The type
                                // number decides how barcode offsets from 19 onward are read as a
                                // date.
                                CodigoBarras = Linha.Substring(17, 44);
                                Chave_Operacao = Linha.Substring(41, 8).Trim();
                                Tipo_Chave_Operacao = Convert.ToInt32(Linha.Substring(32, 4));
                                // Beneficiario is not cleared for each detail. The name set here
                                // replaces the header value for this row and for later rows of the
                                // batch, until the next header.
                                Beneficiario = Utility.RetiraTodosCaracteresEspeciais(Linha.Substring(61, 30).Trim());
                                // Type 239 reads barcode offsets 19-26 as yyyyMMdd. The date is
                                // kept only when it is non-zero, with day ≤ 31, month ≤ 12 and
                                // year ≤ 2100.
                                if (Tipo_Chave_Operacao == 239)
                                {//dd/mm/aaaa
                                    if (CodigoBarras.Substring(19, 8).Trim() != "" && Convert.ToInt64(CodigoBarras.Substring(19, 8).Trim()) != 0
                                        && Convert.ToInt32(CodigoBarras.Substring(25, 2)) <= 31 && Convert.ToInt32(CodigoBarras.Substring(23, 2)) <= 12
                                        && Convert.ToInt32(CodigoBarras.Substring(19, 4)) <= 2100)
                                        Vencto_Barras = Convert.ToDateTime(CodigoBarras.Substring(25, 2) + "/" + CodigoBarras.Substring(23, 2) + "/" + CodigoBarras.Substring(19, 4));
                                }
                                else if (Tipo_Chave_Operacao == 179 || Tipo_Chave_Operacao == 180 || Tipo_Chave_Operacao == 181 || Tipo_Chave_Operacao == 240)
                                {//aa/mm/dd
                                    // Types 179, 180, 181 and 240 read offsets 19-24 as yyMMdd
                                    // with similar range checks. The two-digit year is widened by
                                    // the current culture calendar's ToFourDigitYear before
                                    // parsing.
                                    if (CodigoBarras.Substring(19, 6).Trim() != "" && Convert.ToInt64(CodigoBarras.Substring(19, 6).Trim()) != 0 && Convert.ToInt32(CodigoBarras.Substring(23, 2)) <= 31
                                        && Convert.ToInt32(CodigoBarras.Substring(21, 2)) <= 12 && Convert.ToInt32(CodigoBarras.Substring(19, 2)) <= 99)
                                    {
                                        int Ano = System.Globalization.CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(Convert.ToInt32(CodigoBarras.Substring(19, 2)));
                                        Vencto_Barras = Convert.ToDateTime(CodigoBarras.Substring(23, 2) + "/" + CodigoBarras.Substring(21, 2) + "/" + Ano.ToString());
                                    }
                                }
                                // A non-zero count n at offsets 42-44 gives January 1967 plus n−1
                                // months, written as MM/yyyy: n = 1 gives "01/1967" and n = 13
                                // gives "01/1968". These digits lie inside the Chave_Operacao span
                                // read above. Parsing "01/01/1967" gives the same date in
                                // day-first and month-first cultures.
                                if (Linha.Substring(42, 3).Trim() != "" && Convert.ToInt64(Linha.Substring(42, 3).Trim()) != 0)
                                {
                                    DateTime vData = DateTime.Parse("01/01/1967").AddMonths(Convert.ToInt32(Linha.Substring(42, 3).Trim()) - 1);
                                    Competencia = vData.Month.ToString().PadLeft(2, '0') + "/" + vData.Year.ToString();
                                }

                                //Verifica situação
                                Ocorrencia = Linha.Substring(230, 10).Trim();
                                DescricaoOcorrencia = Descricao_Ocorrencias_Arq_Retorno_240(Ocorrencia);
                                taPesquisandoE = true;
                            }
                            else if (CCodigoMovimentoRetornoBradesco == 'Z')
                            {
                                // Segment Z writes the authentication text at 78-102 onto the last
                                // row, but only while Autentica is set. A Z after a main segment
                                // that was not stored is ignored. Autentica is not cleared here,
                                // so several Z lines each overwrite the same column.
                                if (dtRetorno.Rows.Count > 0 && Autentica)
                                {
                                    dtRetorno.Rows[dtRetorno.Rows.Count - 1]["Autenticacao"] = Linha.Substring(78, 25).Trim();
                                }
                                taPesquisandoE = false;
                            }
                            else
                            {
                                // Any other mix of segment and batch type stores nothing, and it
                                // detaches the next follow-up segment from the previous row.
                                taPesquisandoE = false;
                            }
                            // Autentica stays set until the next main segment, so a Z that comes
                            // after a B or J-52 still reaches the row.
                            if (taPesquisandoE)
                                Autentica = true;
                            // A row is added when lancto is 0, which gives every such detail its
                            // own row, or when no row has this lancto yet; DataTable.Select with
                            // "Lancto = n" finds the existing ones. Rows.Add fills columns by
                            // position, so these 41 values must keep the column order of
                            // DefineTabelaLeitura. Endereco and Cep are still empty here; segment
                            // B fills them later.
                            if (taPesquisandoE)
                                if (Lancto == 0 || dtRetorno.Select("Lancto = " + Lancto.ToString()).Length == 0)
                                    dtRetorno.Rows.Add(id_Arquivo_Retorno, Lancto, Remessa, Vencto, Valor,
                                        NomeArquivo, Ocorrencia, DescricaoOcorrencia, Vencimento, IOS_NuPreferencial,
                                        AgenciaEmpresa, ContaEmpresa, BancoCodigo, AgenciaCodigo, ContaNumero,
                                        Sacado, Endereco, Cep, NuNossoNumeroOriginal, NuNossoNumero,
                                        Cedente_Cpfcnpj, Modalidade_Conta, Carteira_Banco, Dt_Pagamento, Valor_Titulo,
                                        Desconto, Acrescimo, Multa, Valor_Pago, Chave_Operacao,
                                        Tipo_Chave_Operacao, Beneficiario, Vencto_Barras, Competencia, CodigoBarras,
                                        Contribuinte, SequenciaRegistro, Valor_Moeda_Estrangeira, Vencto_Moeda_Extrangeira, Sacador_Tipo_FiroDeb,
                                        Sacador_Inscricao_FiroDeb);
                                else
                                {
                                    // For a repeated lancto, a "00" occurrence overwrites remessa,
                                    // due date, amount and code on the first matching row. Any
                                    // other code replaces the stored code only while that code is
                                    // not "00", so a recorded "00" is kept. Both paths append the
                                    // description with "|": codes giving X, then Y, then Z leave
                                    // "X|Y|Z".
                                    if (Ocorrencia == "00")
                                    {
                                        dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Remessa"] = Remessa;
                                        dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Vencto"] = Vencto;
                                        dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Valor"] = Valor;
                                        dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Ocorrencia_Banco"] = Ocorrencia;
                                        // An empty stored description is started without the
                                        // separator. The (string) cast expects the column to hold
                                        // a string.
                                        dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Descricao_Ocorrencia"] = dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Descricao_Ocorrencia"] + (((string)dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Descricao_Ocorrencia"] == "") ? DescricaoOcorrencia : "|" + DescricaoOcorrencia);
                                    }
                                    else
                                    {
                                        if ((string)dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Ocorrencia_Banco"] != "00")
                                            dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Ocorrencia_Banco"] = Ocorrencia;
                                        dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Descricao_Ocorrencia"] = dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Descricao_Ocorrencia"] + (((string)dtRetorno.Select("Lancto = " + Lancto.ToString())[0]["Descricao_Ocorrencia"] == "") ? DescricaoOcorrencia : "|" + DescricaoOcorrencia);
                                    }
                                }

                            break;
                    }
                }
                // The table holds the stored rows in file order, with follow-up segments already
                // applied.
                return dtRetorno;
            }
            catch (GoException Ex)
            {
                // Each catch throws a new exception of the same type that carries only the
                // message, so the original stack trace and inner exception are not passed on.
                // Substring range errors and parse failures from malformed lines arrive through
                // the general catch.
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                // Runs on success and on failure. Setting sr to null only drops the reference; the
                // reader is not disposed, so Arquivo stays open for the caller.
                sr = null;
                if (dtRetorno != null)
                {
                    // Runs after the return value has been taken, so on success the caller
                    // receives the same table instance this Dispose call acts on.
                    dtRetorno.Dispose();
                }
            }
        }
    }
}
