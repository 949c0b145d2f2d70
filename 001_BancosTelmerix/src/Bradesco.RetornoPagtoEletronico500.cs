
/*
 * Parses a fixed-width bank return file, read line by line from a stream, into a DataTable whose
 * columns come from DefineTabelaLeitura. Header lines starting with '0' supply the batch name, the
 * company tax number and the registration type, which are copied onto every later row. Detail
 * lines start with '1', or with '2' when position 458 holds '3'. Each branch fills locals that
 * live across the whole loop, so a field a line leaves unset keeps the previous line's value. A
 * line whose document number is already in the table is merged into that row instead of being
 * added.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Xml.XPath;


namespace BancosTelmerix
{
    public partial class Bradesco : IBancos, IRemessaCobranca, ICobrancaOnline
    {
        #region Funções IBancos

        #region Funções Arquivo Retorno

        /// <summary>
        /// Returns one row per distinct non-zero document number, plus one row for each detail line
        /// with no document number. id_Arquivo_Retorno is written into the first column of every
        /// row. All offsets below are zero-based Substring positions. Type '1' lines must reach
        /// position 450 and type '2' lines position 459, or Substring throws.
        /// </summary>
        public DataTable LeDetalhes_Arq_Retorno_500(Stream Arquivo, int id_Arquivo_Retorno)
        {
            // Declared outside the try so the finally block can reach them.
            StreamReader sr = null;
            DataTable dt = null;
            try
            {
                sr = new StreamReader(Arquivo);
                dt = new DataTable();

                int conta_linhas_lidas = 0;
                string codigo_registro = String.Empty;

                // These four per-line values are reset at the top of every loop pass.
                int nosso_numero = 0;
                int documento = 0;
                DateTime? vencimento = null;
                Decimal vl_titulo = 0;
                string chave_concatenada = String.Empty;
                string ocorrencia_banco = String.Empty;
                string descr_ocorrencia = String.Empty;
                DateTime? data_ocorrencia = null;
                // ----------
                string cnpj_cedente = String.Empty;
                // Unlike the four values above, these are never reset, so a line that skips a
                // branch reuses whatever the last branch wrote.
                string id_banco = String.Empty;
                string agencia_contam = String.Empty;
                string des_doc = String.Empty;
                Decimal vl_documento = 0;
                string razao_empresa = String.Empty;
                string const_des_conta_corrente = String.Empty;
                string const_const_classe_titulo = String.Empty;
                string const_des_codigo_cobranca = String.Empty;
                string const_nosso_numero_Banco = String.Empty;
                string des_lote = String.Empty;
                string des_codigo_barras = String.Empty;
                string cnpj_empresa = String.Empty;
                string cod_referencia = String.Empty;

                // tipo_arq is only set by the 03/08 branch, and dt_venc_titulo only by codes 31,
                // 45 and 47; other rows carry earlier values or the defaults.
                int cod_deb_auto = 0;
                int tipo_arq = 0;
                DateTime? dt_venc_titulo = null;
                int tipo_inscr = 0;

                // Replaces the empty table created above; the argument order of the Rows.Add calls
                // below must match the column order this defines.
                dt = DefineTabelaLeitura();

                while (!sr.EndOfStream)
                {

                    string linha_lida = sr.ReadLine();
                    nosso_numero = 0;
                    vencimento = null;
                    vl_titulo = 0;
                    documento = 0;

                    // Blank or whitespace-only lines are skipped entirely.
                    if (linha_lida.Trim() != "")
                    {
                        // Header record: its values persist for all following detail rows.
                        if (linha_lida.Substring(0, 1) == "0")
                        {
                            // Batch name from 40 characters starting at 25, with special
                            // characters stripped.
                            des_lote = Utility.RetiraTodosCaracteresEspeciais(linha_lida.Substring(25, 40));
                            cnpj_empresa = linha_lida.Substring(11, 14);
                            // Single digit at 105; Convert.ToInt16 throws on a non-digit, and the
                            // catch below rewraps that error.
                            tipo_inscr = Convert.ToInt16(linha_lida.Substring(105, 1));
                        }

                        // Detail record type 1; the movement code at 263-264 selects which branch
                        // fills the shared fields.
                        if (linha_lida.Substring(0, 1) == "1")
                        {
                            codigo_registro = linha_lida.Substring(263, 2);

                            if (codigo_registro == "03" || codigo_registro == "08")
                            {

                                //Segmento Q - OBRIGATORIO PARA TIPO DE MOVIMENTO "03" e "08"

                                if (linha_lida.Substring(265, 8).Trim() != string.Empty)
                                {

                                    // The field at 265-272 is yyyyMMdd and is rearranged to
                                    // dd/MM/yyyy before Convert.ToDateTime, so parsing depends on
                                    // a culture that reads day first. A blank field leaves the
                                    // previous line's date in place.
                                    data_ocorrencia = Convert.ToDateTime((linha_lida.Substring(271, 2) + "/" + linha_lida.Substring(269, 2) + "/" + linha_lida.Substring(265, 4)));
                                }

                                cnpj_cedente = linha_lida.Substring(251, 10);
                                id_banco = linha_lida.Substring(95, 3);
                                agencia_contam = linha_lida.Substring(98, 5);
                                des_doc = linha_lida.Substring(104, 14).Replace("'", " ");

                                if (linha_lida.Substring(204, 15).Trim() != string.Empty)
                                {
                                    // Amount is 13 integer digits plus 2 decimals joined with a
                                    // comma, e.g. 000000001234567 becomes 0000000012345,67, which
                                    // is 12345.67 under a comma-decimal culture.
                                    vl_documento = Convert.ToDecimal(linha_lida.Substring(204, 13) + "," + linha_lida.Substring(217, 2));
                                }

                                if (data_ocorrencia != null)
                                {
                                    // Key for codes 03/08: ddMMyyyy + code + cedente + bank +
                                    // agency + document text + amount digits. For example,
                                    // 12345.67 contributes 1234567 once the comma is removed.
                                    chave_concatenada = Convert.ToDateTime(data_ocorrencia).ToString("dd/MM/yyyy").Replace("/", "") + codigo_registro + cnpj_cedente + id_banco + agencia_contam + des_doc + vl_documento.ToString().Replace(",", "");
                                }
                                else
                                {
                                    // Without any occurrence date so far, the key simply drops the
                                    // date prefix.
                                    chave_concatenada = codigo_registro + cnpj_cedente + id_banco + agencia_contam + des_doc + vl_documento.ToString().Replace(",", "");
                                }
                                // The check digit at 103 is appended only after the key is built,
                                // so the key holds the bare 5-digit agency.
                                agencia_contam = agencia_contam + "-" + linha_lida.Substring(103, 1);

                                razao_empresa = Utility.RetiraTodosCaracteresEspeciais(linha_lida.Substring(17, 30));
                                const_des_conta_corrente = Utility.RetiraTodosCaracteresEspeciais(linha_lida.Substring(47, 16));
                                const_const_classe_titulo = linha_lida.Substring(87, 8);
                                const_nosso_numero_Banco = linha_lida.Substring(119, 16);
                                // Billing code text from the 35 characters at 415-449, which sets
                                // the minimum line length for type 1.
                                const_des_codigo_cobranca = linha_lida.Substring(415, 35);

                                // For these codes the barcode column simply repeats the
                                // 16-character bank number.
                                des_codigo_barras = const_nosso_numero_Banco;

                                // Only this branch sets tipo_arq, e.g. code "08" gives 8.
                                tipo_arq = Convert.ToInt32(codigo_registro);
                            }

                            // Same layout as 03/08. However, the key omits the document text, and
                            // the account and title-class columns keep earlier values.
                            if (codigo_registro == "02" || codigo_registro == "05" || codigo_registro == "01")
                            {

                                //Segmento Q - OBRIGATORIO PARA TIPO DE MOVIMENTO "02" , "05" e "01"

                                if (linha_lida.Substring(265, 8).Trim() != string.Empty)
                                {
                                    data_ocorrencia = Convert.ToDateTime((linha_lida.Substring(271, 2) + "/" + linha_lida.Substring(269, 2) + "/" + linha_lida.Substring(265, 4)));
                                }

                                cnpj_cedente = linha_lida.Substring(251, 10);
                                id_banco = linha_lida.Substring(95, 3);
                                agencia_contam = linha_lida.Substring(98, 5);
                                des_doc = linha_lida.Substring(104, 14).Replace("'", " ");

                                if (linha_lida.Substring(204, 14).Trim() != string.Empty)
                                {
                                    vl_documento = Convert.ToDecimal(linha_lida.Substring(204, 13) + "," + linha_lida.Substring(217, 2));
                                }

                                if (data_ocorrencia != null)
                                {
                                    chave_concatenada = Convert.ToDateTime(data_ocorrencia).ToString("dd/MM/yyyy").Replace("/", "") + codigo_registro + cnpj_cedente + id_banco + agencia_contam + vl_documento.ToString().Replace(",", "");
                                }
                                else
                                {
                                    chave_concatenada = codigo_registro + cnpj_cedente + id_banco + agencia_contam + vl_documento.ToString().Replace(",", "");
                                }
                                agencia_contam = agencia_contam + "-" + linha_lida.Substring(103, 1);

                                razao_empresa = Utility.RetiraTodosCaracteresEspeciais(linha_lida.Substring(17, 30));
                                const_nosso_numero_Banco = linha_lida.Substring(119, 16);
                                const_des_codigo_cobranca = linha_lida.Substring(415, 35);
                                des_codigo_barras = const_nosso_numero_Banco;
                            }

                            // Code 31 builds its key differently for Bradesco and for other banks.
                            if (codigo_registro == "31")
                            {

                                //Segmento T Boleto Bradesco

                                if (linha_lida.Substring(265, 8).Trim() != string.Empty)
                                {
                                    data_ocorrencia = Convert.ToDateTime((linha_lida.Substring(271, 2) + "/" + linha_lida.Substring(269, 2) + "/" + linha_lida.Substring(265, 4)));
                                }

                                id_banco = linha_lida.Substring(95, 3);
                                cnpj_cedente = linha_lida.Substring(251, 10);

                                if (linha_lida.Substring(204, 14).Trim() != string.Empty)
                                {
                                    vl_documento = Convert.ToDecimal(linha_lida.Substring(204, 13) + "," + linha_lida.Substring(217, 2));
                                }
                                const_nosso_numero_Banco = linha_lida.Substring(119, 16);

                                if (linha_lida.Substring(165, 8).Trim() != string.Empty)
                                {
                                    // Due date from yyyyMMdd at 165-172, stored in dt_venc_titulo;
                                    // a blank field keeps the prior value.
                                    dt_venc_titulo = Convert.ToDateTime((linha_lida.Substring(171, 2) + "/" + linha_lida.Substring(169, 2) + "/" + linha_lida.Substring(165, 4)));
                                }

                                // Bank code 237 selects the Bradesco layout.
                                if (id_banco == "237")//Verifica se é Bradesco
                                {
                                    des_codigo_barras = linha_lida.Substring(138, 11);
                                    agencia_contam = linha_lida.Substring(98, 5);
                                    des_doc = linha_lida.Substring(104, 14).Replace("'", " ");
                                    // Parsed as an int, so leading zeros vanish in the key: "007"
                                    // contributes "7", and a blank field contributes "0".
                                    cod_deb_auto = linha_lida.Substring(135, 3).Trim() != string.Empty ? Convert.ToInt32(linha_lida.Substring(135, 3)) : 0;
                                    // If no occurrence date has been read, Convert.ToDateTime of a
                                    // null yields DateTime.MinValue and the key begins with
                                    // 01010001. Agency here has no check-digit suffix.
                                    chave_concatenada = Convert.ToDateTime(data_ocorrencia).ToString("dd/MM/yyyy").Replace("/", "") + codigo_registro + cnpj_cedente + agencia_contam + cod_deb_auto + des_codigo_barras + vl_documento.ToString().Replace(",", "");
                                }
                                else
                                {
                                    // Other banks key on a 25-character reference at 373-397;
                                    // agency and document text are not set and keep earlier
                                    // values.
                                    cod_referencia = linha_lida.Substring(373, 25);
                                    des_codigo_barras = const_nosso_numero_Banco;
                                    chave_concatenada = Convert.ToDateTime(data_ocorrencia).ToString("dd/MM/yyyy").Replace("/", "") + codigo_registro + cnpj_cedente + cod_referencia + vl_documento.ToString().Replace(",", "");
                                }

                                razao_empresa = Utility.RetiraTodosCaracteresEspeciais(linha_lida.Substring(17, 30));
                                
                                const_des_codigo_cobranca = linha_lida.Substring(415, 35);
                            }

                            // Bank number: when 119-122 reads RAST, only the 4 digits at 123-126
                            // are used; otherwise the 8 digits at 119-126.
                            if ((linha_lida.Substring(119, 4)).Trim() == "RAST" && !string.IsNullOrWhiteSpace(linha_lida.Substring(123, 4)))
                            {
                                //Nosso Número Banco
                                nosso_numero = Convert.ToInt32(linha_lida.Substring(123, 4));
                            }
                            else if (!string.IsNullOrWhiteSpace(linha_lida.Substring(119, 8)))
                            {
                                //Nosso Número Banco
                                nosso_numero = Convert.ToInt32(linha_lida.Substring(119, 8));
                            }

                            if (linha_lida.Substring(127, 8).Trim() != "")
                            {
                                // Document number from 127-134; it drives the duplicate merge
                                // below.
                                documento = Convert.ToInt32(linha_lida.Substring(127, 8));
                            }

                            // Same yyyyMMdd field as the occurrence date, but an all-zero value
                            // such as 00000000 leaves vencimento null instead of failing to parse.
                            if (linha_lida.Substring(265, 8).Trim() != "" && Convert.ToInt64(linha_lida.Substring(265, 8).Trim()) != 0)
                            {
                                vencimento = Convert.ToDateTime(linha_lida.Substring(271, 2) + "/" + linha_lida.Substring(269, 2) + "/" + linha_lida.Substring(265, 4));
                            }

                            if (linha_lida.Substring(204, 15).Trim() != "")
                            {
                                // Title value uses the same amount field and comma rule as
                                // vl_documento.
                                vl_titulo = Convert.ToDecimal(linha_lida.Substring(204, 13) + "," + linha_lida.Substring(217, 2));
                            }

                            // Up to five 2-character occurrence codes packed into 278-287.
                            ocorrencia_banco = linha_lida.Substring(278, 10).Trim();
                            // The description is looked up from the full code string before it is
                            // reduced to one code below.
                            descr_ocorrencia = Descricao_Ocorrencias_Arq_Retorno_500(ocorrencia_banco);

                            string CodMoviment = ocorrencia_banco;
                            int total = ocorrencia_banco.Length;
                            // Scans the codes in pairs; the last pair among BD, HA, HF and ME
                            // wins. For example, 02BDHA becomes HA, while 0206 stays 0206.
                            for (int p = 0; p < total; p += 2)
                            {

                                string valor_campo = CodMoviment.Substring(p, 2);
                                if (valor_campo == "BD" || valor_campo == "HA" || valor_campo == "HF" || valor_campo == "ME")
                                {
                                    ocorrencia_banco = valor_campo;
                                }
                            }

                            // A document number of 0 never merges, so each such line adds its own
                            // row. Otherwise the first line for a document creates the row, and
                            // later lines update it.
                            if (documento == 0 || dt.Select("Lancto = " + documento).Length == 0)
                            {
                                dt.Rows.Add(id_Arquivo_Retorno, documento, nosso_numero, vencimento, vl_titulo, chave_concatenada,
                                            ocorrencia_banco, descr_ocorrencia,
                                            data_ocorrencia, cnpj_cedente, id_banco, agencia_contam,
                                            des_doc, vl_documento, const_des_conta_corrente, const_const_classe_titulo,
                                            const_des_codigo_cobranca, const_nosso_numero_Banco, des_lote,
                                            des_codigo_barras, cnpj_empresa, tipo_arq, cod_deb_auto, dt_venc_titulo, tipo_inscr);
                                // Counts only added rows, not merged lines.
                                conta_linhas_lidas = conta_linhas_lidas + 1;
                            }
                            else
                            {
                                // A BW occurrence overwrites bank number, due date, value and code
                                // on the existing row; other fields keep the first line's data.
                                if (ocorrencia_banco == "BW")
                                {
                                    //Se a ocorrencia atual for BW(Afastar Ocorrencia), atualiza todos os campos. Nas outras ocorrencias atualiza apenas a Ocorrencia.
                                    dt.Select("Lancto = " + documento)[0]["Remessa"] = nosso_numero;
                                    // Each assignment re-runs the same Select, always targeting
                                    // the first matching row.
                                    dt.Select("Lancto = " + documento)[0]["Vencto"] = vencimento;
                                    dt.Select("Lancto = " + documento)[0]["Valor"] = vl_titulo;
                                    dt.Select("Lancto = " + documento)[0]["Ocorrencia_Banco"] = ocorrencia_banco;
                                    // Appends the new description with a pipe separator: existing
                                    // "A" plus new "B" gives "A|B", and an empty existing value
                                    // gives just "B".
                                    dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] = dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] + ((string)dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] == "" ? descr_ocorrencia : "|" + descr_ocorrencia);
                                }
                                else
                                {
                                    // Once a row holds BW, later non-BW codes cannot replace it,
                                    // though their descriptions are still appended.
                                    if ((string)dt.Select("Lancto = " + documento)[0]["Ocorrencia_Banco"] != "BW")
                                    {
                                        dt.Select("Lancto = " + documento)[0]["Ocorrencia_Banco"] = ocorrencia_banco;
                                    }

                                    dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] = dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] + ((string)dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] == "" ? descr_ocorrencia : "|" + descr_ocorrencia);
                                }
                            }

                        }

                        // Detail record type 2, accepted only with '3' at position 458; it uses a
                        // different column layout from type 1.
                        if (linha_lida.Substring(0, 1) == "2" && linha_lida.Substring(458, 1) == "3")
                        {

                            // Movement code at 111-112 in this layout.
                            codigo_registro = linha_lida.Substring(111, 2);

                            if (codigo_registro == "45" || codigo_registro == "47")
                            {

                                //Segmento Q - OBRIGATORIO PARA TIPO DE MOVIMENTO "45" e "47"

                                if (linha_lida.Substring(116, 8).Trim() != string.Empty)
                                {

                                    data_ocorrencia = Convert.ToDateTime((linha_lida.Substring(122, 2) + "/" + linha_lida.Substring(120, 2) + "/" + linha_lida.Substring(116, 4)));
                                    // For codes 45/47, the same yyyyMMdd field at 116-123 also
                                    // becomes the title due date.
                                    dt_venc_titulo = data_ocorrencia;
                                }

                                id_banco = linha_lida.Substring(47, 3);
                                cnpj_cedente = linha_lida.Substring(251, 10);

                                if (linha_lida.Substring(96, 14).Trim() != string.Empty)
                                {
                                    // Amount occupies 96-110 here: 13 integer digits, a comma,
                                    // then 2 decimals.
                                    vl_documento = Convert.ToDecimal(linha_lida.Substring(96, 13) + "," + linha_lida.Substring(109, 2));
                                }
                                // 32-character bank number at 132-163, used directly as the
                                // barcode in both sub-branches.
                                const_nosso_numero_Banco = linha_lida.Substring(132, 32);
                                // Reset so the Bradesco key always carries a literal "0" in this
                                // layout.
                                cod_deb_auto = 0;

                                if (id_banco == "237")//Verifica se é Bradesco
                                {
                                    des_codigo_barras = const_nosso_numero_Banco;
                                    // Agency at 50-54 with no check digit, and document text is 20
                                    // characters from 56.
                                    agencia_contam = linha_lida.Substring(50, 5);
                                    des_doc = linha_lida.Substring(56, 20).Replace("'", " ");

                                    chave_concatenada = Convert.ToDateTime(data_ocorrencia).ToString("dd/MM/yyyy").Replace("/", "") + codigo_registro + cnpj_cedente + agencia_contam + cod_deb_auto + des_codigo_barras + vl_documento.ToString().Replace(",", "");
                                }
                                else
                                {
                                    // Other banks key on the single character at 115.
                                    cod_referencia = linha_lida.Substring(115, 1);
                                    des_codigo_barras = const_nosso_numero_Banco;
                                    chave_concatenada = Convert.ToDateTime(data_ocorrencia).ToString("dd/MM/yyyy").Replace("/", "") + codigo_registro + cnpj_cedente + cod_referencia + vl_documento.ToString().Replace(",", "");
                                }

                                razao_empresa = Utility.RetiraTodosCaracteresEspeciais(linha_lida.Substring(17, 30));
                                // Billing code text at 229-263 in this layout.
                                const_des_codigo_cobranca = linha_lida.Substring(229, 35);
                            }

                            if (!string.IsNullOrWhiteSpace(linha_lida.Substring(90, 6)))
                            {
                                // Bank number from 6 digits at 90-95.
                                nosso_numero = Convert.ToInt32(linha_lida.Substring(90, 6));
                            }

                            if (linha_lida.Substring(82, 8).Trim() != "")
                            {
                                // Document number from 82-89; it feeds the same merge logic as
                                // type 1.
                                documento = Convert.ToInt32(linha_lida.Substring(82, 8));
                            }

                            if (linha_lida.Substring(116, 8).Trim() != "" && Convert.ToInt64(linha_lida.Substring(116, 8).Trim()) != 0)
                            {
                                // Prefers the non-zero yyyyMMdd date at 116-123.
                                vencimento = Convert.ToDateTime(linha_lida.Substring(122, 2) + "/" + linha_lida.Substring(120, 2) + "/" + linha_lida.Substring(116, 4));
                            }
                            else if (linha_lida.Substring(344, 8).Trim() != "" && Convert.ToInt64(linha_lida.Substring(344, 8).Trim()) != 0)
                            {
                                // Falls back to the date at 344-351 when the first field is blank
                                // or zero; if both are blank or zero, vencimento stays null.
                                vencimento = Convert.ToDateTime(linha_lida.Substring(350, 2) + "/" + linha_lida.Substring(348, 2) + "/" + linha_lida.Substring(344, 4));
                            }

                            if (linha_lida.Substring(96, 15).Trim() != "")
                            {
                                vl_titulo = Convert.ToDecimal(linha_lida.Substring(96, 13) + "," + linha_lida.Substring(109, 2));
                            }

                            // Occurrence codes at 445-454, reduced to BD/HA/HF/ME by the same
                            // pairwise scan.
                            ocorrencia_banco = linha_lida.Substring(445, 10).Trim();
                            descr_ocorrencia = Descricao_Ocorrencias_Arq_Retorno_500(ocorrencia_banco);

                            string CodMoviment = ocorrencia_banco;
                            int total = ocorrencia_banco.Length;
                            for (int p = 0; p < total; p += 2)
                            {

                                string valor_campo = CodMoviment.Substring(p, 2);
                                if (valor_campo == "BD" || valor_campo == "HA" || valor_campo == "HF" || valor_campo == "ME")
                                {
                                    ocorrencia_banco = valor_campo;
                                }
                            }

                            // Same add-or-merge rules as type 1, including BW precedence and
                            // pipe-joined descriptions.
                            if (documento == 0 || dt.Select("Lancto = " + documento).Length == 0)
                            {
                                dt.Rows.Add(id_Arquivo_Retorno, documento, nosso_numero, vencimento, vl_titulo, chave_concatenada,
                                            ocorrencia_banco, descr_ocorrencia,
                                            data_ocorrencia, cnpj_cedente, id_banco, agencia_contam,
                                            des_doc, vl_documento, const_des_conta_corrente, const_const_classe_titulo,
                                            const_des_codigo_cobranca, const_nosso_numero_Banco, des_lote,
                                            des_codigo_barras, cnpj_empresa, tipo_arq, cod_deb_auto, dt_venc_titulo, tipo_inscr);
                                conta_linhas_lidas = conta_linhas_lidas + 1;
                            }
                            else
                            {
                                if (ocorrencia_banco == "BW")
                                {
                                    //Se a ocorrencia atual for BW(Afastar Ocorrencia), atualiza todos os campos. Nas outras ocorrencias atualiza apenas a Ocorrencia.
                                    dt.Select("Lancto = " + documento)[0]["Remessa"] = nosso_numero;
                                    dt.Select("Lancto = " + documento)[0]["Vencto"] = vencimento;
                                    dt.Select("Lancto = " + documento)[0]["Valor"] = vl_titulo;
                                    dt.Select("Lancto = " + documento)[0]["Ocorrencia_Banco"] = ocorrencia_banco;
                                    dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] = dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] + ((string)dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] == "" ? descr_ocorrencia : "|" + descr_ocorrencia);
                                }
                                else
                                {
                                    if ((string)dt.Select("Lancto = " + documento)[0]["Ocorrencia_Banco"] != "BW")
                                    {
                                        dt.Select("Lancto = " + documento)[0]["Ocorrencia_Banco"] = ocorrencia_banco;
                                    }

                                    dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] = dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] + ((string)dt.Select("Lancto = " + documento)[0]["Descricao_Ocorrencia"] == "" ? descr_ocorrencia : "|" + descr_ocorrencia);
                                }
                            }
                        }
                    }
                }

                // Rows for documents that repeat reflect every merged line in file order.
                return dt;
            }
            catch (GoException ex)
            {
                // Each catch rethrows a new exception of the same type carrying only the message.
                // Specific types come first so GoException and GoExceptionOperacional keep their
                // type; every other failure, such as a bad Substring or parse, becomes a plain
                // Exception.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional exOpe)
            {
                throw new GoExceptionOperacional(exOpe.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The reader is only dereferenced, not closed, so the caller's stream is left
                // open.
                sr = null;
                if (dt != null) { dt.Dispose(); }
            }
        }

        #endregion

        #endregion
    }
}
