/*
 * Writes CNAB 240 collection remittances and reads their returns for several banks; each subclass
 * only passes its code, name, collection type and wallets to the base constructor. BancoSemLayout
 * and Unibanco throw NotSupportedException from every member instead. Gerar_Remessa_Cobranca sets
 * per-file instance fields, then calls the file header, lot header, per-receipt P, Q and optional
 * R, lot trailer and file trailer writers in that order. All of them append to one builder and
 * share the counters that the trailers report. Both return readers run Inicia_Totais, then one
 * Grava_Transacao per transaction, then Grava_Resumo, filling the DataSet given through odsBaixa.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// Banks that InstanciaBancos names but whose layouts are not in these sources (Unibanco). As
    /// Somapay does for what it has not, every member throws NotSupportedException.
    /// </summary>
    public abstract class BancoSemLayout : IBancos, IRemessaCobranca
    {
        #region Propriedades
        /// <summary>
        /// Even the bank code and name throw, so any listing that reads Codigo_Banco or Nome_Banco
        /// from every IBancos has to leave these instances out.
        /// </summary>
        public string ErroValidacaoRetorno => throw new NotSupportedException();
        public int Codigo_Banco => throw new NotSupportedException();
        public DateTime Data_Arquivo { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public DateTime Data_Credito { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int Tamanho_Linha { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Nome_Banco => throw new NotSupportedException();
        /// <summary>
        /// Write-only as in Febraban240, but assigning it already throws.
        /// </summary>
        public DataSet odsBaixa { set => throw new NotSupportedException(); }
        public int Tipo_Arquivo_Retorno { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        #endregion

        #region Interface
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs) => throw new NotSupportedException();
        public DataSet LerArquivo_CredSalario(Stream Arquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();
        public DataTable LerArquivo(Stream Arquivo) => throw new NotSupportedException();
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg) => throw new NotSupportedException();
        public bool ValidaArquivo_Conciliacao(Stream oArquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito) => throw new NotSupportedException();
        public DataSet LerArquivo_DebitoCC(Stream Arquivo) => throw new NotSupportedException();
        public DataSet LerRetornoCobranca(StringBuilder oArquivo) => throw new NotSupportedException();
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno) => throw new NotSupportedException();
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo) => throw new NotSupportedException();
        public DateTime? Pega_Data_Credito(Stream oArquivo) => throw new NotSupportedException();
        public DateTime? Pega_Data_Arquivo(string linha) => throw new NotSupportedException();
        public bool Valida_Arq_Retorno(Stream oArquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs) => throw new NotSupportedException();
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo) => throw new NotSupportedException();
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) => throw new NotSupportedException();
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) => throw new NotSupportedException();
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) => throw new NotSupportedException();
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias) => throw new NotSupportedException();
        public bool Valida_Arq_Retorno_PIX(Stream oArquivo) => throw new NotSupportedException();
        public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();
        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();
        /// <summary>
        /// Throws before touching Movimento, so the ref DataSet comes back exactly as passed.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa) => throw new NotSupportedException();
        public object Recibos_Remetidos(string arq_remessa) => throw new NotSupportedException();
        #endregion
    }

    /// <summary>
    /// Adds no members, so every call on a Unibanco reaches a throwing member of BancoSemLayout.
    /// </summary>
    public class Unibanco : BancoSemLayout { }
    /// <summary>
    /// Cobrança no layout FEBRABAN CNAB 240 que estes bancos publicam: remessa com header de
    /// arquivo e de lote, segmentos P, Q e R (multa ou desconto), trailers de lote e de arquivo;
    /// retorno com os segmentos T e U. Cada banco dá seu código, nome, tipo de cobrança (o de
    /// Bancos.Tipos_Cobranca, gravado nas baixas) e as carteiras de CarteirasRemessaCobrancaImpl.
    /// Os demais layouts (pagamentos, salário, GPS, Pix, débito, extrato) não estão nestes bancos.
    /// </summary>
    public abstract class Febraban240 : IBancos, IRemessaCobranca
    {
        /// <summary>
        /// Written into every record through ToString("000"): 1 becomes 001, 399 stays 399.
        /// </summary>
        private readonly int _Codigo_Banco;
        private readonly string _Nome_Banco;
        /// <summary>
        /// Copied into each Titulos and transacao row of a return and into each Recibos_Remetidos
        /// entry; the remittance lines themselves never contain it.
        /// </summary>
        private readonly int _Tipo_Cobranca;
        /// <summary>
        /// Carteira() falls back to element 0. Brasilia passes a single empty string, so its
        /// fallback is a blank wallet rather than an index failure.
        /// </summary>
        private readonly string[] _Carteiras;
        /// <summary>
        /// Only stored: Grava_Resumo copies whatever the caller set into the Resumo row, and no
        /// reader here assigns these two dates.
        /// </summary>
        private DateTime _Data_Arquivo;
        private DateTime _Data_Credito;
        /// <summary>
        /// Line length of the return as set by the caller; the 240-line reader, Valida_Arq_Retorno
        /// and the date readers act only when it is 240.
        /// </summary>
        private int _Tamanho_Linha;
        /// <summary>
        /// Set only when Valida_Arq_Retorno fails and never cleared, so after a later success it
        /// still holds the previous message.
        /// </summary>
        private string _ErroValidacaoRetorno = string.Empty;
        private int _Tipo_Arquivo_Retorno;
        /// <summary>
        /// Target of both return readers, assigned through odsBaixa before reading. It must already
        /// hold the Titulos, Registros_Rejeitados, transacao, Resumo and Ocorrencias tables, whose
        /// column order the positional row arrays below follow, or the additions fail.
        /// </summary>
        private DataSet _odsBaixa;

        /// <summary>
        /// params lets a subclass list any number of wallets; the array is kept as given, so
        /// Carteiras hands out this same instance and changes made through it reach Carteira().
        /// </summary>
        protected Febraban240(int codigo_banco, string nome_banco, int tipo_cobranca, params string[] carteiras)
        {
            _Codigo_Banco = codigo_banco;
            _Nome_Banco = nome_banco;
            _Tipo_Cobranca = tipo_cobranca;
            _Carteiras = carteiras;
        }

        #region Propriedades
        public string ErroValidacaoRetorno { get { return _ErroValidacaoRetorno; } }
        public int Codigo_Banco { get { return _Codigo_Banco; } }
        public DateTime Data_Arquivo { get { return _Data_Arquivo; } set { _Data_Arquivo = value; } }
        public DateTime Data_Credito { get { return _Data_Credito; } set { _Data_Credito = value; } }
        public int Tamanho_Linha { get { return _Tamanho_Linha; } set { _Tamanho_Linha = value; } }
        public string Nome_Banco { get { return _Nome_Banco; } }
        /// <summary>
        /// Write-only: the readers hand this same DataSet back as their result after adding rows to
        /// it.
        /// </summary>
        public DataSet odsBaixa { set { _odsBaixa = value; } }
        public int Tipo_Arquivo_Retorno { get { return _Tipo_Arquivo_Retorno; } set { _Tipo_Arquivo_Retorno = value; } }

        /// <summary>Carteiras do banco, na ordem de CarteirasRemessaCobrancaImpl</summary>
        public string[] Carteiras { get { return _Carteiras; } }
        #endregion

        #region Layouts que estes bancos não têm aqui
        /// <summary>
        /// Every one of these throws at once for each bank derived from this class, so callers must
        /// route these layouts elsewhere.
        /// </summary>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs) => throw new NotSupportedException();
        public DataSet LerArquivo_CredSalario(Stream Arquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();
        public DataTable LerArquivo(Stream Arquivo) => throw new NotSupportedException();
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg) => throw new NotSupportedException();
        public bool ValidaArquivo_Conciliacao(Stream oArquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito) => throw new NotSupportedException();
        public DataSet LerArquivo_DebitoCC(Stream Arquivo) => throw new NotSupportedException();
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo) => throw new NotSupportedException();
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs) => throw new NotSupportedException();
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo) => throw new NotSupportedException();
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) => throw new NotSupportedException();
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) => throw new NotSupportedException();
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) => throw new NotSupportedException();
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias) => throw new NotSupportedException();
        public bool Valida_Arq_Retorno_PIX(Stream oArquivo) => throw new NotSupportedException();
        public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();
        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();
        #endregion

        #region Campos
        /// <summary>Texto alinhado à esquerda, sem acentos, em maiúsculas, com o tamanho do campo</summary>
        private static string Texto(object valor, int tamanho)
        {
            // ToUpper runs before Trim, and Trim before the length check, so surrounding spaces
            // never count toward the width; a cleaned "abc " into 5 gives "ABC  ".
            string texto = Utility.RetiraCaracteresEspeciais(Convert.ToString(valor)).ToUpper().Trim();
            // Longer text keeps its first tamanho characters, so a 35-character name in a 30 field
            // loses its last 5; shorter text is padded with spaces on the right.
            return texto.Length > tamanho ? texto.Substring(0, tamanho) : texto.PadRight(tamanho, ' ');
        }

        /// <summary>Só os dígitos, com zeros à esquerda; os da direita quando passam do campo</summary>
        private static string Numero(object valor, int tamanho)
        {
            // Convert.ToString turns DBNull or null into an empty string before SoNumeros sees it.
            string numero = Utility.SoNumeros(Convert.ToString(valor));
            // Cutting keeps the rightmost digits: 123456 into 4 gives 3456, into 8 gives 00123456.
            return numero.Length > tamanho ? numero.Substring(numero.Length - tamanho) : numero.PadLeft(tamanho, '0');
        }

        /// <summary>Valor em centavos, sem separador: 150,75 fica "000000000015075"</summary>
        private static string Valor(object valor, int tamanho)
        {
            // DBNull counts as zero, so an empty amount becomes a run of zeros; any other
            // non-numeric value makes Convert.ToDecimal throw.
            decimal vr = Convert.IsDBNull(valor) ? 0 : Convert.ToDecimal(valor);
            // Math.Round rounds half to even here: 150.755 gives 15075.5, written 15076, while
            // 0.125 gives 12.5, written 12. PadLeft never cuts, so a value with more digits than
            // tamanho makes the record longer than its layout width.
            return Math.Round(vr * 100, 0).ToString("0", CultureInfo.InvariantCulture).PadLeft(tamanho, '0');
        }

        private static string Data(object valor)
        {
            // Writes ddMMyyyy with no separators. A DBNull field makes Convert.ToDateTime throw,
            // which is why P and R read the discount and fine dates only when those amounts are
            // non-zero.
            return Convert.ToDateTime(valor).ToString("ddMMyyyy");
        }

        /// <summary>Valor do retorno, em centavos no arquivo</summary>
        private static decimal Valor(string campo)
        {
            decimal vr;
            // NumberStyles.None accepts plain digits only, so a blank, signed or punctuated field
            // fails to parse and the value stays 0.
            decimal.TryParse(campo, NumberStyles.None, CultureInfo.InvariantCulture, out vr);
            // Two implied decimals: 000000000015075 becomes 150.75.
            return vr / 100;
        }

        /// <summary>Data ddMMyyyy do retorno; brancos ou zeros não são data</summary>
        private static DateTime? Data(string campo)
        {
            DateTime dt;
            // A blank field or 00000000 fails the exact parse, since spaces and day 00 are not
            // valid, and gives null instead of an exception.
            if (DateTime.TryParseExact(campo, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            return null;
        }
        #endregion

        #region Remessa Cobrança
        /// <summary>
        /// One builder per remittance: Gerar_Remessa_Cobranca replaces it on each call and returns
        /// it, and every writer below appends to it.
        /// </summary>
        private StringBuilder _oRemessaCobranca;
        /// <summary>
        /// Header row of the remittance being written; the header, lot header and detail writers
        /// read company, agency, account, file number and dates from it.
        /// </summary>
        private DataRow _drCobranca;
        private string _banco;
        /// <summary>
        /// Movement code placed at 16–17 of every P, Q and R of the file.
        /// </summary>
        private string _movimento;
        /// <summary>
        /// Each P, Q and R adds one before writing its own number, and each of the two trailers
        /// adds two, turning it into the lot total and then the file total.
        /// </summary>
        private int _SequencialCobranca;
        /// <summary>
        /// Receipts actually sent, for the lot trailer; exempt ones are not counted.
        /// </summary>
        private int _qtde_titulos;
        /// <summary>
        /// Sum of Vr_titulo of the receipts sent, written in the lot trailer as cents.
        /// </summary>
        private decimal _vr_titulos;

        /// <summary>
        /// Gera a remessa de cobrança do header id_Remessa: header de arquivo, lote com P, Q e R
        /// (só com multa ou desconto) de cada recibo não isento, trailers de lote e de arquivo
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _oRemessaCobranca = new StringBuilder();
                // [0] takes the first header with that id. With no match the indexer throws, and
                // the catch below passes only the message on.
                _drCobranca = Movimento.Tables["Headers"].Select("id = " + id_Remessa.ToString())[0];
                _banco = _Codigo_Banco.ToString("000");
                // Ocorrencia_Remessa "B" selects movement 02 for every detail; any other value,
                // blank included, selects 01.
                _movimento = _drCobranca["Ocorrencia_Remessa"].ToString() == "B" ? "02" : "01";
                // These are instance fields, so without this reset a second remittance on the same
                // instance would continue the previous numbering and totals.
                _SequencialCobranca = 0;
                _qtde_titulos = 0;
                _vr_titulos = 0;

                // Call order is record order in the file, and the trailers read the counters the
                // detail writers leave, so they must come last.
                Header_Cobranca();
                Header_Lote_Cobranca();

                foreach (DataRow oRecs in Movimento.Tables["Recibos"].Select("id_Header = " + id_Remessa.ToString()))
                {
                    // A non-zero isento drops the receipt entirely: it gets no segments, no count
                    // and no value in the trailer. The column must hold a number for
                    // Convert.ToInt32.
                    if (Convert.ToInt32(oRecs["isento"]) != 0)
                        continue;

                    _qtde_titulos += 1;
                    // Summed unrounded; rounding to cents happens once, when the lot trailer
                    // writes the total.
                    _vr_titulos += Convert.ToDecimal(oRecs["Vr_titulo"]);
                    DetalhesCobranca_Segmento_P(oRecs);
                    DetalhesCobranca_Segmento_Q(oRecs);
                    // R carries the fine, yet it is also written for a discount alone, with zeroed
                    // fine fields, so each receipt adds two or three records.
                    if (Convert.ToDecimal(oRecs["vr_Multa"]) != 0 || Convert.ToDecimal(oRecs["vr_desconto"]) != 0)
                        DetalhesCobranca_Segmento_R(oRecs);
                }

                // Worked count: two receipts, one with a fine, give P Q P Q R, so the counter
                // reaches 5; the lot trailer then writes 000007 and the file trailer 000009.
                Trailler_Lote_Cobranca();
                Trailler_Cobranca();

                // The line length is stored on the header row, and AcceptChanges marks that and
                // any other pending change in Headers as accepted.
                _drCobranca["tam_linha"] = 240;
                Movimento.Tables["Headers"].AcceptChanges();

                return _oRemessaCobranca;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>A carteira do header quando é uma das do banco; senão a primeira delas</summary>
        private string Carteira()
        {
            // Trimmed, then compared exactly and case-sensitively: for Hsbc, "CSB" is kept while
            // "csb" or "XYZ" falls back to "CE".
            string carteira = _drCobranca["carteira"].ToString().Trim();
            return Array.IndexOf(_Carteiras, carteira) >= 0 ? carteira : _Carteiras[0];
        }

        /// <summary>
        /// Each Append has a fixed width and the widths add up to 240, so changing one width shifts
        /// every later position.
        /// </summary>
        private void Header_Cobranca()
        {
            // Only the clock time comes from DateTime.Now; the generation date at 144–151 is
            // data_gravacao, so date and time can come from different days.
            DateTime agora = DateTime.Now;
            _oRemessaCobranca.Append(_banco);                                               // 1 a 3
            _oRemessaCobranca.Append("0000");                                               // 4 a 7 lote
            _oRemessaCobranca.Append("0");                                                  // 8 tipo de registro
            _oRemessaCobranca.Append(Texto("", 9));                                         // 9 a 17
            _oRemessaCobranca.Append(Numero(_drCobranca["tipo_inscricao_cedente"], 1));     // 18
            _oRemessaCobranca.Append(Numero(_drCobranca["inscricao_cedente"], 14));         // 19 a 32
            // The convênio field at 33–52 takes agencia_cedente as text, while cod_agencia fills
            // the numeric agency at 53–58.
            _oRemessaCobranca.Append(Texto(_drCobranca["agencia_cedente"], 20));            // 33 a 52 convênio
            _oRemessaCobranca.Append(Numero(_drCobranca["cod_agencia"], 6));                // 53 a 58 agência e DV
            _oRemessaCobranca.Append(Numero(_drCobranca["conta_corrente"], 13));            // 59 a 71 conta e DV
            _oRemessaCobranca.Append(" ");                                                  // 72 DV agência/conta
            _oRemessaCobranca.Append(Texto(_drCobranca["nome_empresa"], 30));               // 73 a 102
            _oRemessaCobranca.Append(Texto(_Nome_Banco, 30));                               // 103 a 132
            _oRemessaCobranca.Append(Texto("", 10));                                        // 133 a 142
            _oRemessaCobranca.Append("1");                                                  // 143 remessa
            _oRemessaCobranca.Append(Data(_drCobranca["data_gravacao"]));                   // 144 a 151
            _oRemessaCobranca.Append(agora.ToString("HHmmss"));                             // 152 a 157
            // numero_arquivo is cut or zero-padded to 6 digits here and to 8 in the lot header.
            _oRemessaCobranca.Append(Numero(_drCobranca["numero_arquivo"], 6));             // 158 a 163
            _oRemessaCobranca.Append("087");                                                // 164 a 166 versão do layout
            _oRemessaCobranca.Append("00000");                                              // 167 a 171 densidade
            // The chosen wallet goes left-aligned into the 20 characters reserved to the bank.
            _oRemessaCobranca.Append(Texto(Carteira(), 20));                                // 172 a 191 reservado ao banco: carteira
            _oRemessaCobranca.Append(Texto("", 20));                                        // 192 a 211 reservado à empresa
            _oRemessaCobranca.AppendLine(Texto("", 29));                                    // 212 a 240
        }

        /// <summary>
        /// Same account fields as the file header, but the company document here takes 15 digits at
        /// 19–33, so every later field sits one position further right.
        /// </summary>
        private void Header_Lote_Cobranca()
        {
            _oRemessaCobranca.Append(_banco);                                               // 1 a 3
            _oRemessaCobranca.Append("0001");                                               // 4 a 7 lote
            _oRemessaCobranca.Append("1");                                                  // 8 tipo de registro
            _oRemessaCobranca.Append("R");                                                  // 9 operação: remessa
            _oRemessaCobranca.Append("01");                                                 // 10 a 11 serviço: cobrança
            _oRemessaCobranca.Append("  ");                                                 // 12 a 13
            _oRemessaCobranca.Append("045");                                                // 14 a 16 versão do lote
            _oRemessaCobranca.Append(" ");                                                  // 17
            _oRemessaCobranca.Append(Numero(_drCobranca["tipo_inscricao_cedente"], 1));     // 18
            _oRemessaCobranca.Append(Numero(_drCobranca["inscricao_cedente"], 15));         // 19 a 33
            _oRemessaCobranca.Append(Texto(_drCobranca["agencia_cedente"], 20));            // 34 a 53 convênio
            _oRemessaCobranca.Append(Numero(_drCobranca["cod_agencia"], 6));                // 54 a 59
            _oRemessaCobranca.Append(Numero(_drCobranca["conta_corrente"], 13));            // 60 a 72
            _oRemessaCobranca.Append(" ");                                                  // 73
            _oRemessaCobranca.Append(Texto(_drCobranca["nome_empresa"], 30));               // 74 a 103
            _oRemessaCobranca.Append(Texto("", 40));                                        // 104 a 143 mensagem 1
            _oRemessaCobranca.Append(Texto("", 40));                                        // 144 a 183 mensagem 2
            _oRemessaCobranca.Append(Numero(_drCobranca["numero_arquivo"], 8));             // 184 a 191
            _oRemessaCobranca.Append(Data(_drCobranca["data_gravacao"]));                   // 192 a 199
            _oRemessaCobranca.Append("00000000");                                           // 200 a 207 data do crédito
            _oRemessaCobranca.AppendLine(Texto("", 33));                                    // 208 a 240
        }

        private void DetalhesCobranca_Segmento_P(DataRow oRecs)
        {
            // Each of these is a fixed-width string chosen below and appended in layout order
            // further down.
            string cod_juros, data_juros, juros, cod_desconto, data_desconto, desconto, emissao;

            // Juros: valor por dia (1), taxa mensal (2) ou isento (3), a partir do dia seguinte ao vencimento
            decimal vr_juros = Convert.ToDecimal(oRecs["vr_juros"]);
            // vr_multadiaria counts only when vr_juros is zero, and either gives code 1 with a
            // daily amount. For example, vr_juros 0 and vr_multadiaria 0.33 give code 1, the day
            // after the due date and 000000000000033.
            if (vr_juros == 0)
                vr_juros = Convert.ToDecimal(oRecs["vr_multadiaria"]);
            if (vr_juros != 0)
            {
                cod_juros = "1";
                // Interest starts the day after the due date.
                data_juros = Convert.ToDateTime(oRecs["vencimento"]).AddDays(1).ToString("ddMMyyyy");
                juros = Valor(vr_juros, 15);
            }
            else if (Convert.ToDecimal(oRecs["perc_juros_mensal"]) != 0)
            {
                // Reached only when both daily amounts are zero; Valor still multiplies the rate
                // by 100, so 2.5 is written as 000000000000250.
                cod_juros = "2";
                data_juros = Convert.ToDateTime(oRecs["vencimento"]).AddDays(1).ToString("ddMMyyyy");
                juros = Valor(oRecs["perc_juros_mensal"], 15);
            }
            else
            {
                // No interest: code 3 with zeroed date and amount, keeping the 1, 8 and 15 widths.
                cod_juros = "3";
                data_juros = "00000000";
                juros = Valor(0m, 15);
            }

            // Desconto: valor fixo até a data informada
            if (Convert.ToDecimal(oRecs["vr_desconto"]) != 0)
            {
                cod_desconto = "1";
                // data_desconto is read only on this branch, so a DBNull there matters only for
                // receipts with a discount.
                data_desconto = Data(oRecs["data_desconto"]);
                desconto = Valor(oRecs["vr_desconto"], 15);
            }
            else
            {
                // Without a discount all three fields are zero-filled but keep their widths.
                cod_desconto = "0";
                data_desconto = "00000000";
                desconto = Valor(0m, 15);
            }

            // Emissão e distribuição do boleto: 1 pelo banco, 2 pelo beneficiário
            emissao = Convert.ToBoolean(_drCobranca["impr_banco"]) ? "1" : "2";

            // The counter goes up before writing, so the first P of the lot gets 00001 and its Q
            // 00002.
            _SequencialCobranca += 1;
            _oRemessaCobranca.Append(_banco);                                               // 1 a 3
            _oRemessaCobranca.Append("0001");                                               // 4 a 7
            _oRemessaCobranca.Append("3");                                                  // 8
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));       // 9 a 13
            _oRemessaCobranca.Append("P");                                                  // 14
            _oRemessaCobranca.Append(" ");                                                  // 15
            _oRemessaCobranca.Append(_movimento);                                           // 16 a 17
            _oRemessaCobranca.Append(Numero(_drCobranca["cod_agencia"], 6));                // 18 a 23 agência e DV
            _oRemessaCobranca.Append(Numero(_drCobranca["conta_corrente"], 13));            // 24 a 36 conta e DV
            _oRemessaCobranca.Append(" ");                                                  // 37
            // Nosso número goes through Texto, so it is upper-cased and space-padded on the right
            // rather than zero-filled.
            _oRemessaCobranca.Append(Texto(oRecs["nro_bancario"], 20));                     // 38 a 57 nosso número
            _oRemessaCobranca.Append("1");                                                  // 58 carteira: cobrança simples
            _oRemessaCobranca.Append("1");                                                  // 59 com cadastramento
            _oRemessaCobranca.Append("1");                                                  // 60 documento tradicional
            // The single impr_banco flag drives both emission and distribution: true gives 1 and
            // 1, false 2 and 2. A DBNull flag makes Convert.ToBoolean throw.
            _oRemessaCobranca.Append(emissao);                                              // 61 emissão do boleto
            _oRemessaCobranca.Append(emissao);                                              // 62 distribuição do boleto
            // Receipt number as 15 digits; Recibos_Remetidos reads back only the last eight,
            // positions 70–77, so longer numbers come back cut.
            _oRemessaCobranca.Append(Numero(oRecs["recibo"], 15));                          // 63 a 77 número do documento
            // Due date at 78–85, which Recibos_Remetidos rebuilds as dd/MM/yyyy.
            _oRemessaCobranca.Append(Data(oRecs["vencimento"]));                            // 78 a 85
            _oRemessaCobranca.Append(Valor(oRecs["Vr_titulo"], 15));                        // 86 a 100
            _oRemessaCobranca.Append("00000");                                              // 101 a 105 agência cobradora
            _oRemessaCobranca.Append(" ");                                                  // 106
            _oRemessaCobranca.Append("17");                                                 // 107 a 108 espécie: recibo
            _oRemessaCobranca.Append("N");                                                  // 109 aceite
            // The document's issue date is the header's data_gravacao, the same date stamped on
            // the file.
            _oRemessaCobranca.Append(Data(_drCobranca["data_gravacao"]));                   // 110 a 117 emissão
            _oRemessaCobranca.Append(cod_juros);                                            // 118
            _oRemessaCobranca.Append(data_juros);                                           // 119 a 126
            _oRemessaCobranca.Append(juros);                                                // 127 a 141
            _oRemessaCobranca.Append(cod_desconto);                                         // 142
            _oRemessaCobranca.Append(data_desconto);                                        // 143 a 150
            _oRemessaCobranca.Append(desconto);                                             // 151 a 165
            _oRemessaCobranca.Append(Valor(0m, 15));                                        // 166 a 180 IOF
            _oRemessaCobranca.Append(Valor(0m, 15));                                        // 181 a 195 abatimento
            // Recibos_Remetidos reads three slices of this field back: 196–201 as prazo, 203–204
            // as uso and 209–212 as code, so the content of uso_empresa decides those values.
            _oRemessaCobranca.Append(Texto(oRecs["uso_empresa"], 25));                      // 196 a 220 uso da empresa
            // Protest code, protest days, return code and return days are cut or zero-padded to 1,
            // 2, 1 and 3 digits, so a three-digit protest delay keeps only its last two digits.
            _oRemessaCobranca.Append(Numero(oRecs["param_enviar_protesto"], 1));            // 221 código para protesto
            _oRemessaCobranca.Append(Numero(oRecs["param_dias_protesto"], 2));              // 222 a 223 prazo
            _oRemessaCobranca.Append(Numero(oRecs["cod_devolucao"], 1));                    // 224 código para baixa
            _oRemessaCobranca.Append(Numero(oRecs["prazo_Pagto"], 3));                      // 225 a 227 prazo
            _oRemessaCobranca.Append("09");                                                 // 228 a 229 moeda: real
            _oRemessaCobranca.Append("0000000000");                                         // 230 a 239 contrato
            _oRemessaCobranca.AppendLine(" ");                                              // 240
        }

        private void DetalhesCobranca_Segmento_Q(DataRow oRecs)
        {
            // Q takes the number right after its P, and Recibos_Remetidos pairs them by that
            // adjacency.
            _SequencialCobranca += 1;
            _oRemessaCobranca.Append(_banco);                                               // 1 a 3
            _oRemessaCobranca.Append("0001");                                               // 4 a 7
            _oRemessaCobranca.Append("3");                                                  // 8
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));       // 9 a 13
            _oRemessaCobranca.Append("Q");                                                  // 14
            _oRemessaCobranca.Append(" ");                                                  // 15
            _oRemessaCobranca.Append(_movimento);                                           // 16 a 17
            _oRemessaCobranca.Append(Numero(oRecs["tipo_inscricao_sacado"], 1));            // 18
            _oRemessaCobranca.Append(Numero(oRecs["inscricao_sacado"], 15));                // 19 a 33
            // The payer name at 34–73, space-padded to 40, is what Recibos_Remetidos returns as
            // the name.
            _oRemessaCobranca.Append(Texto(oRecs["nome_Sacado"], 40));                      // 34 a 73
            _oRemessaCobranca.Append(Texto(oRecs["endereco_Sacado"], 40));                  // 74 a 113
            _oRemessaCobranca.Append(Texto(oRecs["bairro_Sacado"], 15));                    // 114 a 128
            // CEP keeps eight digits, zero-padded on the left when shorter.
            _oRemessaCobranca.Append(Numero(oRecs["cep_sacado"], 8));                       // 129 a 136
            _oRemessaCobranca.Append(Texto(oRecs["cidade_Sacado"], 15));                    // 137 a 151
            _oRemessaCobranca.Append(Texto(oRecs["estado_sacado"], 2));                     // 152 a 153
            // No guarantor: type 0, an empty document and a blank name.
            _oRemessaCobranca.Append("0");                                                  // 154 sacador/avalista
            _oRemessaCobranca.Append(Numero("", 15));                                       // 155 a 169
            _oRemessaCobranca.Append(Texto("", 40));                                        // 170 a 209
            _oRemessaCobranca.Append("000");                                                // 210 a 212 banco correspondente
            _oRemessaCobranca.Append(Texto("", 20));                                        // 213 a 232
            _oRemessaCobranca.AppendLine(Texto("", 8));                                     // 233 a 240
        }

        private void DetalhesCobranca_Segmento_R(DataRow oRecs)
        {
            // Defaults for a receipt that reaches R only through its discount: fine code 0 and a
            // zeroed date.
            string cod_multa = "0", data_multa = "00000000";
            decimal vr_multa = Convert.ToDecimal(oRecs["vr_Multa"]);
            if (vr_multa != 0)
            {
                cod_multa = "1";
                // data_multa is read only when there is a fine, so a DBNull date matters only
                // then.
                data_multa = Data(oRecs["data_multa"]);
            }

            _SequencialCobranca += 1;
            _oRemessaCobranca.Append(_banco);                                               // 1 a 3
            _oRemessaCobranca.Append("0001");                                               // 4 a 7
            _oRemessaCobranca.Append("3");                                                  // 8
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));       // 9 a 13
            _oRemessaCobranca.Append("R");                                                  // 14
            _oRemessaCobranca.Append(" ");                                                  // 15
            _oRemessaCobranca.Append(_movimento);                                           // 16 a 17
            // Second and third discounts are never sent: code 0, a zero date and a zero value make
            // 24 characters each.
            _oRemessaCobranca.Append("0" + "00000000" + Valor(0m, 15));                     // 18 a 41 desconto 2
            _oRemessaCobranca.Append("0" + "00000000" + Valor(0m, 15));                     // 42 a 65 desconto 3
            _oRemessaCobranca.Append(cod_multa);                                            // 66 multa: valor fixo
            _oRemessaCobranca.Append(data_multa);                                           // 67 a 74
            // Fine amount in cents; it is 15 zeros when R is written for a discount alone.
            _oRemessaCobranca.Append(Valor(vr_multa, 15));                                  // 75 a 89
            _oRemessaCobranca.Append(Texto("", 10));                                        // 90 a 99 informação ao pagador
            _oRemessaCobranca.Append(Texto("", 40));                                        // 100 a 139 mensagem 3
            _oRemessaCobranca.Append(Texto("", 40));                                        // 140 a 179 mensagem 4
            _oRemessaCobranca.Append(Texto("", 20));                                        // 180 a 199
            _oRemessaCobranca.Append("00000000");                                           // 200 a 207 ocorrência do pagador
            // Debit-in-account data as 3+5+1+12+1+1 = 23 characters of zeros and spaces, filling
            // 208–230.
            _oRemessaCobranca.Append("000" + "00000" + " " + "000000000000" + " " + " ");   // 208 a 230 débito em conta
            _oRemessaCobranca.Append("0");                                                  // 231 aviso de débito
            _oRemessaCobranca.AppendLine(Texto("", 9));                                     // 232 a 240
        }

        private void Trailler_Lote_Cobranca()
        {
            // Registros do lote: os detalhes mais o header e o trailer do lote
            _SequencialCobranca += 2;
            _oRemessaCobranca.Append(_banco);                                               // 1 a 3
            _oRemessaCobranca.Append("0001");                                               // 4 a 7
            _oRemessaCobranca.Append("5");                                                  // 8
            _oRemessaCobranca.Append(Texto("", 9));                                         // 9 a 17
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));       // 18 a 23
            // Receipts sent in simple collection; exempt receipts are absent here just as in the
            // details.
            _oRemessaCobranca.Append(_qtde_titulos.ToString().PadLeft(6, '0'));             // 24 a 29 cobrança simples
            // Total in cents over 17 digits: 100.00 plus 50.50 gives 00000000000015050.
            _oRemessaCobranca.Append(Valor(_vr_titulos, 17));                               // 30 a 46
            // The three other collection kinds each take a 6-digit count and a 17-digit amount, 23
            // characters apiece, sent as one 69-character numeric run.
            _oRemessaCobranca.Append(Numero("", 69));                                       // 47 a 115 vinculada, caucionada, descontada
            _oRemessaCobranca.Append(Texto("", 8));                                         // 116 a 123 aviso
            _oRemessaCobranca.AppendLine(Texto("", 117));                                   // 124 a 240
        }

        private void Trailler_Cobranca()
        {
            // Registros do arquivo: os do lote mais o header e o trailer do arquivo
            _SequencialCobranca += 2;
            _oRemessaCobranca.Append(_banco);                                               // 1 a 3
            _oRemessaCobranca.Append("9999");                                               // 4 a 7
            _oRemessaCobranca.Append("9");                                                  // 8
            _oRemessaCobranca.Append(Texto("", 9));                                         // 9 a 17
            // Always a single lot, matching the one lot header written.
            _oRemessaCobranca.Append("000001");                                             // 18 a 23 lotes
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));       // 24 a 29 registros
            _oRemessaCobranca.Append("000000");                                             // 30 a 35
            _oRemessaCobranca.AppendLine(Texto("", 205));                                   // 36 a 240
        }

        /// <summary>
        /// Recibos de uma remessa: de cada P e seu Q, como Sicob e Ixbevik devolvem (código e
        /// recibo do campo da empresa, nosso número, valor, tipo de cobrança, sacado, vencimento);
        /// sem nenhum, a lista vazia de recibos
        /// </summary>
        public object Recibos_Remetidos(string arq_remessa)
        {
            // Each entry is a string[] of nine values, in the order given by the Add below.
            List<string[]> recibos = new List<string[]>();
            // Values from the last P, held until its Q arrives.
            string linha, codigo = null, recibo = null, nosso_numero = null, valor = null, uso = null, vencimento = null, prazo = null;

            StringReader sr = new StringReader(arq_remessa);
            while ((linha = sr.ReadLine()) != null)
            {
                // Lines shorter than 240 or not detail records are skipped, so file and lot
                // headers and trailers never match; bank and lot numbers are not checked.
                if (linha.Length < 240 || linha.Substring(7, 1) != "3")
                    continue;

                // A P loads the pending values; an R or any other segment is ignored.
                if (linha.Substring(13, 1) == "P")
                {
                    // Code, uso and prazo all come from the 196–220 company area that segment P
                    // filled from uso_empresa.
                    codigo = linha.Substring(208, 4);
                    // Receipt as the last eight digits of the 15-digit document number at 63–77,
                    // kept as text with its zeros.
                    recibo = linha.Substring(69, 8);
                    nosso_numero = linha.Substring(37, 20);
                    // Value stays the raw 15-digit cents text, such as 000000000015075, not a
                    // decimal.
                    valor = linha.Substring(85, 15);
                    uso = linha.Substring(202, 2);
                    // ddMMyyyy at 78–85 becomes dd/MM/yyyy by slicing, with no date check.
                    vencimento = linha.Substring(77, 2) + "/" + linha.Substring(79, 2) + "/" + linha.Substring(81, 4);
                    prazo = linha.Substring(195, 6);
                }
                else if (linha.Substring(13, 1) == "Q" && recibo != null)
                {
                    // A Q after a pending P adds one entry: code, receipt, nosso número, value,
                    // collection type, payer name from 34–73, uso, due date, prazo.
                    recibos.Add(new string[] { codigo, recibo, nosso_numero, valor, _Tipo_Cobranca.ToString(), linha.Substring(33, 40), uso, vencimento, prazo });
                    // Clearing the receipt makes a second Q without a new P add nothing; the other
                    // pending values are overwritten by the next P.
                    recibo = null;
                }
            }

            // With no entries the result is an empty List<string>, not a List<string[]>, so
            // callers see a different runtime type in that case.
            if (recibos.Count > 0)
                return recibos;
            return new List<string>();
        }
        #endregion

        #region Retorno Cobrança
        /// <summary>
        /// Totals for the Resumo row, reset by Inicia_Totais at the start of each read.
        /// </summary>
        private int _Transacoes, _Qtde_Entradas, _Qtde_Liquidacoes, _Qtde_Rejeicoes;
        private decimal _Vr_Entradas, _Vr_Liquidacoes, _Vr_Tarifas;
        /// <summary>
        /// Count and value per occurrence code; SortedList keeps the codes ordered, so the
        /// Ocorrencias rows come out as 02, 03, 06 and so on.
        /// </summary>
        private SortedList<string, TransacoesRetornoCobranca> _ResProc;

        /// <summary>
        /// Lê o retorno de 240 posições: cada segmento T com o U que o segue, nos lotes de cobrança
        /// </summary>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                // Any other line length returns odsBaixa without reading and without adding a
                // Resumo row.
                if (_Tamanho_Linha == 240)
                {
                    // Totals are reset before reading, so an instance reused for a second file
                    // starts from zero.
                    Inicia_Totais();
                    string linha, segmento_T = null;
                    bool cobranca = false;
                    StringReader sr = new StringReader(oArquivo.ToString());
                    // Reading stops at the first line shorter than 240, such as a blank line, so
                    // anything after it is ignored.
                    while ((linha = sr.ReadLine()) != null && linha.Length >= 240)
                    {
                        string tipo = linha.Substring(7, 1);
                        // Only details inside a lot whose header has operation T and service 01
                        // count, and a lot trailer (type 5) closes it. Inside such a lot each T is
                        // held until the next U, and a second T before a U replaces the first.
                        if (tipo == "1")
                            cobranca = linha.Substring(8, 1) == "T" && linha.Substring(9, 2) == "01";
                        else if (tipo == "5")
                            cobranca = false;
                        else if (cobranca && tipo == "3" && linha.Substring(13, 1) == "T")
                            segmento_T = linha;
                        else if (cobranca && tipo == "3" && linha.Substring(13, 1) == "U" && segmento_T != null)
                        {
                            // Five two-character motive codes taken from T 214–223.
                            string motivos = segmento_T.Substring(213, 10);
                            int recibo;
                            // Receipt from T 59–73; a blank, non-numeric or out-of-range value
                            // leaves 0.
                            int.TryParse(segmento_T.Substring(58, 15), out recibo);
                            // Mapping: occurrence T 16–17, nosso número T 38–57, título T 82–96,
                            // paid U 78–92, interest U 18–32, discount U 33–47, rebate U 48–62,
                            // fee T 199–213, payment date U 138–145, credit date U 146–153,
                            // account T 24–36, agency T 18–23.
                            Grava_Transacao(segmento_T.Substring(15, 2), segmento_T.Substring(37, 20).Trim(), recibo,
                                Valor(segmento_T.Substring(81, 15)), Valor(linha.Substring(77, 15)), Valor(linha.Substring(17, 15)),
                                Valor(linha.Substring(32, 15)), Valor(linha.Substring(47, 15)), Valor(segmento_T.Substring(198, 15)),
                                Data(linha.Substring(137, 8)), Data(linha.Substring(145, 8)),
                                segmento_T.Substring(23, 13).Trim(), segmento_T.Substring(17, 6).Trim(),
                                motivos.Substring(0, 2), motivos.Substring(2, 2), motivos.Substring(4, 2), motivos.Substring(6, 2), motivos.Substring(8, 2));
                            // Cleared so that a U without its own T is skipped.
                            segmento_T = null;
                        }
                    }
                    // The Resumo and Ocorrencias rows are added even when no T/U pair was found.
                    Grava_Resumo();
                }
                return _odsBaixa;
            }
            catch (GoException ex)
            {
                // Each catch builds a new exception of the same kind from the message alone, so
                // the original stack and inner exceptions are not carried along.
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
        }

        /// <summary>
        /// Lê as transações já separadas em linhas (identificacao, valores em reais, datas, uso_empresa
        /// com o recibo, motivo1 a motivo5), como as de Bradesco e Safra
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            try
            {
                // This overload ignores Tamanho_Linha, and the rows already carry amounts in
                // reais, so nothing is divided by 100.
                Inicia_Totais();
                foreach (DataRow dr in odrRetorno)
                {
                    int recibo;
                    // uso_empresa must be a plain integer after trimming; otherwise the receipt is
                    // 0.
                    int.TryParse(dr["uso_empresa"].ToString().Trim(), out recibo);
                    // identificacao is passed untrimmed, so it must hold the two-character code
                    // exactly for the "02", "06" and similar comparisons. Agency is null, and the
                    // account is the account and its check digit joined.
                    Grava_Transacao(dr["identificacao"].ToString(), dr["nr_boleto"].ToString().Trim(), recibo,
                        ValorCampo(dr["valor_titulo"]), ValorCampo(dr["valor_pago"]), ValorCampo(dr["Valor_Juros"]),
                        ValorCampo(dr["valor_Desconto"]), ValorCampo(dr["valor_abatimento"]), ValorCampo(dr["valor_tarifa"]),
                        DataCampo(dr["data_pagamento"]), DataCampo(dr["data_credito"]),
                        dr["conta"].ToString().Trim() + dr["conta_digito"].ToString().Trim(), null,
                        dr["motivo1"].ToString(), dr["motivo2"].ToString(), dr["motivo3"].ToString(), dr["motivo4"].ToString(), dr["motivo5"].ToString());
                }
                // An empty array still adds a Resumo row of zeros.
                Grava_Resumo();
                return _odsBaixa;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private static decimal ValorCampo(object valor)
        {
            decimal vr;
            // Parsed with the current culture, so the decimal separator follows the machine's
            // settings; DBNull turns into an empty string and gives 0.
            decimal.TryParse(valor.ToString(), out vr);
            return vr;
        }

        private static DateTime? DataCampo(object valor)
        {
            DateTime dt;
            // Parsed with the current culture; an empty or DBNull value gives null.
            if (DateTime.TryParse(valor.ToString(), out dt))
                return dt;
            return null;
        }

        private void Inicia_Totais()
        {
            // Both readers call this first, and the new SortedList drops codes counted in an
            // earlier file.
            _Transacoes = _Qtde_Entradas = _Qtde_Liquidacoes = _Qtde_Rejeicoes = 0;
            _Vr_Entradas = _Vr_Liquidacoes = _Vr_Tarifas = 0;
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
        }

        /// <summary>
        /// Grava uma transação do retorno: entrada confirmada (02) em Titulos, rejeitada (03) em
        /// Registros_Rejeitados, liquidação (06, 17) em transacao; todas nos totais por ocorrência
        /// </summary>
        private void Grava_Transacao(string ocorrencia, string titulo, int recibo, decimal vr_titulo, decimal vr_pago, decimal vr_juros,
            decimal vr_desconto, decimal vr_abatimento, decimal vr_tarifa, DateTime? data_pagto, DateTime? data_credito,
            string conta, string agencia, params string[] motivos)
        {
            // Every call counts one transaction, whatever its code.
            _Transacoes += 1;
            // A ocorrência 28 é o próprio débito das tarifas já informadas nas demais
            if (ocorrencia != "28")
                _Vr_Tarifas += vr_tarifa;

            // vr is what Ocorrencias accumulates: the título value by default, the paid value for
            // 06 and 17, the fee for 28. For example, code 06 with título 100.00 and paid 102.50
            // adds 102.50.
            decimal vr = vr_titulo;
            if (ocorrencia == "02")
            {
                _Qtde_Entradas += 1;
                _Vr_Entradas += vr_titulo;
                // Positional rows: each array must match its table's column order.
                _odsBaixa.Tables["Titulos"].Rows.Add(new object[] { null, recibo, titulo, _Tipo_Cobranca });
            }
            else if (ocorrencia == "03")
            {
                _Qtde_Rejeicoes += 1;
                bool gravou = false;
                // Uses |= rather than ||, so every motive is recorded even after one succeeds, and
                // each non-blank, non-00 motive adds its own row.
                foreach (string motivo in motivos)
                    gravou |= Grava_Rejeicao(recibo, motivo.Trim());
                // With no usable motive, one generic row is written, described by the 03 text from
                // OcorrenciasProcessamento.
                if (!gravou)
                    _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new object[] { null, recibo, "Cobrança - Rejeições ( Entrada da cobrança rejeitada )", "03 - " + OcorrenciasProcessamento()["03"] });
            }
            else if (ocorrencia == "06" || ocorrencia == "17")
            {
                vr = vr_pago;
                // Without a credit date, the payment date is used for the transacao row.
                if (!data_credito.HasValue)
                    data_credito = data_pagto;
                _Qtde_Liquidacoes += 1;
                _Vr_Liquidacoes += vr_pago;
                // Missing dates become DBNull.Value so that the row can hold them.
                _odsBaixa.Tables["transacao"].Rows.Add(new object[] { null, null, _Tipo_Cobranca, titulo, recibo, vr_pago, vr_desconto, vr_abatimento,
                    vr_juros, vr_tarifa, (object)data_pagto ?? DBNull.Value, (object)data_credito ?? DBNull.Value, conta, null, agencia });
            }
            else if (ocorrencia == "28")
                vr = vr_tarifa;

            // The first time a code appears it gets an entry with count 1; later transactions with
            // that code add to it.
            if (_ResProc.ContainsKey(ocorrencia))
            {
                _ResProc[ocorrencia].Qtde += 1;
                _ResProc[ocorrencia].Valor += vr;
            }
            else
                _ResProc.Add(ocorrencia, new TransacoesRetornoCobranca(1, vr));
        }

        private bool Grava_Rejeicao(int recibo, string motivo)
        {
            // Blank and 00 mean no motive and add nothing, so the caller's generic row takes over
            // when no motive is usable.
            if (motivo == "" || motivo == "00")
                return false;
            string descricao;
            // Unknown codes are still recorded, with a notice to check with the bank.
            if (Motivos_Rejeicao().TryGetValue(motivo, out descricao))
                descricao = motivo + " - " + descricao;
            else
                descricao = motivo + " - Ocorrência não identificada para este código - Verifique junto ao banco ";
            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new object[] { null, recibo, "Cobrança - Rejeições ( Entrada da cobrança rejeitada )", descricao });
            return true;
        }

        private void Grava_Resumo()
        {
            // One Resumo row per read; Data_Arquivo and Data_Credito come from the properties, so
            // the caller sets them first. The bank label reads like 001 - Banco do Brasil.
            _odsBaixa.Tables["Resumo"].Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, _Transacoes, _Qtde_Entradas, _Vr_Entradas,
                _Qtde_Liquidacoes, _Vr_Liquidacoes, _Qtde_Rejeicoes, _Vr_Tarifas, _Codigo_Banco.ToString("000") + " - " + _Nome_Banco, null, null, null });

            // Built once here rather than once per entry.
            Dictionary<string, string> ocorrencias = OcorrenciasProcessamento();
            foreach (KeyValuePair<string, TransacoesRetornoCobranca> item in _ResProc)
            {
                string descricao;
                // Codes missing from the table get an empty description rather than null.
                ocorrencias.TryGetValue(item.Key, out descricao);
                _odsBaixa.Tables["Ocorrencias"].Rows.Add(new object[] { item.Key, descricao ?? string.Empty, item.Value.Qtde, item.Value.Valor });
            }
            // AcceptChanges marks every added row in the whole DataSet as unchanged.
            _odsBaixa.AcceptChanges();
        }

        /// <summary>
        /// Valida o retorno de 240 posições: o segundo registro é o header de um lote de retorno
        /// (T) de cobrança (01); qualquer outro tamanho é recusado
        /// </summary>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            // Any line length other than 240 fails before the stream is touched.
            if (_Tamanho_Linha != 240)
            {
                _ErroValidacaoRetorno = "O arquivo informado não é um retorno de cobrança de 240 posições do " + _Nome_Banco;
                return false;
            }
            // Rewinds so that validation works after other reads; the StreamReader is left
            // undisposed, which keeps the caller's stream open.
            oArquivo.Position = 0;
            StreamReader sr = new StreamReader(oArquivo);
            string header = sr.ReadLine();
            string lote = sr.ReadLine();
            // An empty or one-line file fails on the null lote. The header only has to show type 0
            // at position 8, and the second line must be a lot header (type 1) with operation T
            // and service 01.
            if (lote == null || lote.Length < 240 || header.Substring(7, 1) != "0" || lote.Substring(7, 1) != "1" ||
                lote.Substring(8, 1) != "T" || lote.Substring(9, 2) != "01")
            {
                _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                return false;
            }
            return true;
        }

        /// <summary>Data de geração do header do arquivo (144 a 151)</summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            // Reads the header date at 144–151; the line needs at least 151 characters or
            // Substring throws, and a blank or zero date gives null.
            if (_Tamanho_Linha == 240)
                return Data(linha.Substring(143, 8));
            return null;
        }

        /// <summary>
        /// Data de crédito da primeira liquidação (U 146 a 153, ou a do pagamento quando em
        /// branco); sem liquidação, a data do arquivo
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            // Other line lengths return null without reading.
            if (_Tamanho_Linha != 240)
                return null;
            oArquivo.Position = 0;
            StreamReader sr = new StreamReader(oArquivo);
            string linha = sr.ReadLine();
            // The header's file date is the fallback.
            DateTime? credito = linha == null ? null : Pega_Data_Arquivo(linha);
            while ((linha = sr.ReadLine()) != null && linha.Length >= 240)
            {
                // Returns at the first U whose own code at 16–17 is 06 or 17, giving its credit
                // date, else its payment date, else the file date; the scan also ends at a line
                // shorter than 240.
                if (linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "U" && (linha.Substring(15, 2) == "06" || linha.Substring(15, 2) == "17"))
                    return Data(linha.Substring(145, 8)) ?? Data(linha.Substring(137, 8)) ?? credito;
            }
            return credito;
        }

        /// <summary>Códigos de movimento do retorno (FEBRABAN)</summary>
        public Dictionary<string, string> OcorrenciasProcessamento()
        {
            // A new dictionary is built on every call, and Grava_Transacao calls this once for
            // each rejection that has no usable motive.
            return new Dictionary<string, string>
            {
                { "02", "Entrada Confirmada" }, { "03", "Entrada Rejeitada" }, { "04", "Transferência de Carteira/Entrada" },
                { "05", "Transferência de Carteira/Baixa" }, { "06", "Liquidação" }, { "07", "Confirmação do Recebimento da Instrução de Desconto" },
                { "08", "Confirmação do Recebimento do Cancelamento do Desconto" }, { "09", "Baixa" }, { "11", "Títulos em Carteira (Em Ser)" },
                { "12", "Confirmação Recebimento Instrução de Abatimento" }, { "13", "Confirmação Recebimento Instrução de Cancelamento Abatimento" },
                { "14", "Confirmação Recebimento Instrução Alteração de Vencimento" }, { "15", "Franco de Pagamento" },
                { "17", "Liquidação Após Baixa ou Liquidação Título Não Registrado" }, { "19", "Confirmação Recebimento Instrução de Protesto" },
                { "20", "Confirmação Recebimento Instrução de Sustação/Cancelamento de Protesto" }, { "23", "Remessa a Cartório" },
                { "24", "Retirada de Cartório e Manutenção em Carteira" }, { "25", "Protestado e Baixado" }, { "26", "Instrução Rejeitada" },
                { "27", "Confirmação do Pedido de Alteração de Outros Dados" }, { "28", "Débito de Tarifas/Custas" }, { "29", "Ocorrências do Pagador" },
                { "30", "Alteração de Dados Rejeitada" }
            };
        }

        /// <summary>Motivos de rejeição das ocorrências 02, 03, 26 e 30 (FEBRABAN)</summary>
        private static Dictionary<string, string> Motivos_Rejeicao()
        {
            // Also rebuilt on every call; Grava_Rejeicao asks for it once per motive.
            return new Dictionary<string, string>
            {
                { "01", "Código do Banco Inválido" }, { "02", "Código do Registro Detalhe Inválido" }, { "03", "Código do Segmento Inválido" },
                { "04", "Código de Movimento Não Permitido para Carteira" }, { "05", "Código de Movimento Inválido" },
                { "06", "Tipo/Número de Inscrição do Beneficiário Inválidos" }, { "07", "Agência/Conta/DV Inválido" }, { "08", "Nosso Número Inválido" },
                { "09", "Nosso Número Duplicado" }, { "10", "Carteira Inválida" }, { "11", "Forma de Cadastramento do Título Inválido" },
                { "12", "Tipo de Documento Inválido" }, { "13", "Identificação da Emissão do Boleto Inválida" },
                { "14", "Identificação da Distribuição do Boleto Inválida" }, { "15", "Características da Cobrança Incompatíveis" },
                { "16", "Data de Vencimento Inválida" }, { "17", "Data de Vencimento Anterior a Data de Emissão" }, { "18", "Vencimento Fora do Prazo de Operação" },
                { "20", "Valor do Título Inválido" }, { "21", "Espécie do Título Inválida" }, { "22", "Espécie do Título Não Permitida para a Carteira" },
                { "23", "Aceite Inválido" }, { "24", "Data da Emissão Inválida" }, { "25", "Data da Emissão Posterior a Data de Entrada" },
                { "26", "Código de Juros de Mora Inválido" }, { "27", "Valor/Taxa de Juros de Mora Inválido" }, { "28", "Código do Desconto Inválido" },
                { "29", "Valor do Desconto Maior ou Igual ao Valor do Título" }, { "30", "Desconto a Conceder Não Confere" },
                { "33", "Valor do Abatimento Inválido" }, { "37", "Código para Protesto Inválido" }, { "38", "Prazo para Protesto Inválido" },
                { "42", "Código para Baixa/Devolução Inválido" }, { "43", "Prazo para Baixa/Devolução Inválido" }, { "44", "Código da Moeda Inválido" },
                { "45", "Nome do Pagador Não Informado" }, { "46", "Tipo/Número de Inscrição do Pagador Inválidos" },
                { "47", "Endereço do Pagador Não Informado" }, { "48", "CEP Inválido" }, { "52", "Unidade da Federação Inválida" },
                { "57", "Código da Multa Inválido" }, { "58", "Data da Multa Inválida" }, { "59", "Valor/Percentual da Multa Inválido" },
                { "60", "Movimento para Título Não Cadastrado" }, { "63", "Entrada para Título já Cadastrado" },
                { "79", "Data Juros de Mora Inválida" }, { "80", "Data do Desconto Inválida" }, { "86", "Seu Número Inválido" }
            };
        }
        #endregion
    }

    /// <summary>Banco do Brasil: cobrança FEBRABAN 240, carteira 17</summary>
    public class BancoDoBrasil : Febraban240 { public BancoDoBrasil() : base(1, "Banco do Brasil", 36, "17") { } }

    /// <summary>Banestes: cobrança FEBRABAN 240, carteira 011</summary>
    public class Banestes : Febraban240 { public Banestes() : base(21, "Banestes", 53, "011") { } }

    /// <summary>Banrisul: cobrança FEBRABAN 240, carteira 1</summary>
    public class Banrisul : Febraban240 { public Banrisul() : base(41, "Banrisul", 54, "1") { } }

    /// <summary>Banese: cobrança FEBRABAN 240, carteira 2</summary>
    public class Banese : Febraban240 { public Banese() : base(47, "Banese", 56, "2") { } }

    /// <summary>Crefisa: cobrança FEBRABAN 240, carteira 110</summary>
    public class Crefisa : Febraban240 { public Crefisa() : base(69, "Crefisa", 71, "110") { } }

    /// <summary>
    /// Banco de Brasília: Bancos.Recibos_Remetidos toma os arquivos de linhas de 39 posições por
    /// deste banco, mas os campos desse layout não estão nestas fontes; a remessa sai no layout
    /// FEBRABAN 240 como a dos outros, sem carteira
    /// </summary>
    public class Brasilia : Febraban240 { public Brasilia() : base(70, "Brasília", 34, "") { } }

    /// <summary>HSBC: cobrança FEBRABAN 240, carteiras CE e CSB</summary>
    public class Hsbc : Febraban240 { public Hsbc() : base(399, "HSBC", 7, "CE", "CSB") { } }
}
