/*
 * Reads and writes CNAB 240 collection (cobrança) files for one bank. To read a return, a caller
 * supplies a multi-table DataSet through odsBaixa, sets Tamanho_Linha to 240 and sets the file and
 * credit dates. LerRetornoCobranca then walks each lot's T and U segment pairs and fills the
 * transacao, Titulos, Registros_Rejeitados and Resumo tables, turning rejection codes into text
 * through a dictionary built on first use. To write a remittance, Gerar_Remessa_Cobranca takes one
 * header row and its receipts and appends, in order, a file header, a lot header, P, Q and
 * optional R segments, a lot trailer and a file trailer to a StringBuilder, while shared instance
 * fields count records and totals. Recibos_Remetidos reads such a remittance back, and most of the
 * other interface members throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix {

    /// <summary>
    /// Implementação do Banco Ixbevik
    /// </summary>
    public class Ixbevik : global::BancosTelmerix.IBancos, global::BancosTelmerix.IRemessaCobranca {

        /// <summary>
        /// Set to 085 in the constructor. C# has no octal literals, so the stored value is the
        /// integer 85, and ToString() in the Resumo row prints "85".
        /// </summary>
        private int _Codigo_Banco;
        private string _Nome_Banco = string.Empty;
        /// <summary>
        /// Both dates are only stored here. LeituraRetornoCobranca240 copies them into the Resumo
        /// row, so they must be assigned before LerRetornoCobranca, otherwise the row carries
        /// DateTime's default value.
        /// </summary>
        private DateTime _Data_Arquivo;
        private DateTime _Data_Credito;
        /// <summary>
        /// Acts as a gate for the readers: only the value 240 makes LerRetornoCobranca,
        /// Pega_Data_Credito and Pega_Data_Arquivo parse anything, and Valida_Arq_Retorno rejects
        /// every other width.
        /// </summary>
        private int _Tamanho_Linha;
        /// <summary>
        /// Written only when Valida_Arq_Retorno returns false and never cleared, so after a later
        /// successful validation it still holds the earlier message.
        /// </summary>
        private string _ErroValidacaoRetorno = string.Empty;
        private int _Tipo_Arquivo_Retorno;
        /// <summary>
        /// Caller-owned result set that outside code can only write. It must already contain the
        /// transacao, Resumo, Titulos and Registros_Rejeitados tables, with columns in the order
        /// the Rows.Add calls below use. LeituraRetornoCobranca240 and Grava_Rejeicao both add rows
        /// to this one object.
        /// </summary>
        private DataSet _odsBaixa;

        /// <summary>
        /// Cache for oCorrencias_Cobranca; it stays null until the first rejection code is looked
        /// up.
        /// </summary>
        private Dictionary<String, String> _oCorr_Cobranca;

        /// <summary>
        /// Remittance state shared by Gerar_Remessa_Cobranca and the private record builders. It is
        /// reset at the start of each Gerar_Remessa_Cobranca call, so the builders only produce
        /// consistent output when called from inside that method, one remittance at a time per
        /// instance.
        /// </summary>
        private DataSet _odsRemessaCobranca;
        private StringBuilder _oRemessaCobranca;
        /// <summary>
        /// Counts the detail segments written (P, Q and any R). The two trailers then add 2 each,
        /// which turns it first into the lot record count and then into the file record count.
        /// </summary>
        private int _SequencialCobranca;
        private int _idRemessa;
        /// <summary>
        /// Copy of the header row's carteira column. The value "18" switches the bank code, the
        /// header values, the interest type and the lot sequence in every record builder.
        /// </summary>
        private string _carteira;

        /// <summary>
        /// Header row chosen by id in Gerar_Remessa_Cobranca. The company, registration, agency,
        /// account and gravação date in the header, lot and P records are all read from it.
        /// </summary>
        private DataRow _drCobranca;
        private decimal _tot_titulos_cobranca;
        private int _qtde_titulos_cobranca;

        /// <summary>
        /// Sets only the bank code and display name. Every other field keeps its default until a
        /// caller assigns properties or starts a remittance.
        /// </summary>
        public Ixbevik() {
            _Codigo_Banco = 085;
            _Nome_Banco = "Banco IXBEVIK";
        }

        #region Propriedades comuns a todos os bancos
        /// <summary>
        /// Retorna o código do Banco
        /// </summary>
        public int Codigo_Banco {
            get { return _Codigo_Banco; }
            set { _Codigo_Banco = value; }
        }

        /// <summary>
        /// Recupra ou atribui as informações relacionadas ao crédito
        /// </summary>
        public DateTime Data_Arquivo {
            get { return _Data_Arquivo; }
            set { _Data_Arquivo = value; }
        }

        /// <summary>
        /// Recupra ou atribui as informações relacionadas ao crédito
        /// </summary>
        public DateTime Data_Credito {
            get { return _Data_Credito; }
            set { _Data_Credito = value; }
        }

        /// <summary>
        /// Armazena o tamanho da ultima linha processada
        /// </summary>
        public int Tamanho_Linha {
            get { return _Tamanho_Linha; }
            set { _Tamanho_Linha = value; }
        }

        /// <summary>
        /// retorna o nome do Banco
        /// </summary>
        public string Nome_Banco {
            get { return _Nome_Banco; }
        }

        /// <summary>
        /// Retorna mensagem do erro ocorrido na Validação do Arquivo
        /// </summary>
        public string ErroValidacaoRetorno {
            get { return _ErroValidacaoRetorno; }
        }

        /// <summary>
        /// Atribui informação do retorno em dataset multi tabelas
        /// </summary>
        public DataSet odsBaixa {
            set { _odsBaixa = value; }
        }

        /// <summary>
        /// Recupera o tipo do arquivo de retono, DEBITO AUTOMATICO OU PAGAMENTO ELETRONICO
        /// </summary>
        public int Tipo_Arquivo_Retorno {
            get { return _Tipo_Arquivo_Retorno; }
            set { _Tipo_Arquivo_Retorno = value; }
        }
        #endregion

        #region Operações genéricas aos bancos (não implementadas por todos) que não se aplicam a esta implementação
        /// <summary>
        /// Monta Remessa Cobrança GPS para Banco Ixbevik
        /// </summary>
        /// <param name="oDs"></param>
        /// <returns></returns>
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) {
            // Every GPS, salary-credit, reconciliation and account-debit member in these regions
            // throws NotImplementedException for any input, so callers must not send those file
            // types to this class.
            throw new NotImplementedException();
        }

        public StringBuilder Montar_Arquivo_GPS(DataSet oDs) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Método que efetua a leitura de um arquivo de GPS do Banco Ixbevik
        /// </summary>
        /// <param name="Caminho_Arquivo">Caminho do Arquivo</param>
        /// <returns>DataTable</returns>
        public DataTable LerArquivo(Stream Arquivo) {
            throw new NotImplementedException();
        }
        #endregion

        #region Operações para Credito em Salario

        /// <summary>
        /// Montar Arquivo que será enviado ao banco ixbevik
        /// </summary>
        /// <returns></returns>
        /// <param name="oDs"></param>
        /// <remarks></remarks>
        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Método que efetua a leitura de um arquivo de Crédito em Salario do Banco Ixbevik
        /// </summary>
        /// <param name="Caminho_Arquivo">Caminho do Arquivo</param>
        /// <returns>DataSet</returns>
        /// <remarks></remarks>
        public DataSet LerArquivo_CredSalario(Stream Arquivo) {
            throw new NotImplementedException();
        }
        #endregion

        #region Processo de Conciliacao Bancaria
        /// <summary>
        /// Validar arquivo de Conciliação Bancária
        /// </summary>
        /// <param name="oArquivo">
        /// </param>
        /// <returns>True - valido / False - Inválido</returns>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Efetuar leitura do Arquivo de Conciliação Bancária
        /// </summary>
        /// <param name="Arquivo">
        /// </param>
        /// <returns>DataSet</returns>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg) {
            throw new NotImplementedException();
        }
        #endregion

        #region Debito em Conta

        /// <summary>
        /// Criação arquivo remessa débito em conta
        /// </summary>
        /// <returns>StringBuilderoids
        /// </returns>
        /// <param name="oDs">Dataset oids
        /// </param>
        /// <remarks></remarks>
        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, String convenio, int tipo_debito) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ler arquivo efeuado débito em conta
        /// </summary>
        /// <returns>Dataset com sucesso</returns>
        /// <param name="Caminho_Arquivo"></param>
        /// <remarks></remarks>
        public DataSet LerArquivo_DebitoCC(Stream Arquivo) {
            throw new NotImplementedException();
        }
        #endregion

        #region Cobrança Bancaria

        /// <summary>
        /// Carrega o retorno da cobrança bancária
        /// </summary>
        /// <param name="oArquivo">Dados para leitura</param>
        /// <remarks></remarks>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo) {
            // Parsing runs only when Tamanho_Linha is 240. For any other width the method returns
            // the odsBaixa set that was passed in, with no rows added.
            try {

                if (_Tamanho_Linha == 240) {
                    // Passes the field by ref, so oDs inside the reader and the _odsBaixa that
                    // Grava_Rejeicao writes to are the same DataSet, and all four tables are
                    // filled on one object.
                    LeituraRetornoCobranca240(oArquivo, ref _odsBaixa);
                }

                return _odsBaixa;

            }catch(GoException ex) {
                throw new GoException(ex.Message);
            }catch(GoExceptionOperacional oex) {
                throw new GoExceptionOperacional(oex.Message);
            }catch(System.Exception eex) {
                throw new System.Exception(eex.Message);
            }finally {
                if(_odsBaixa != null) { _odsBaixa.Dispose(); }
            }
        }

        /// <summary>
        /// Recupera os boletos remitidos 
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno) {
            // Ignores odrRetorno and returns whatever DataSet was last given through odsBaixa,
            // which is null if none was set.
            return _odsBaixa;
        }

        /// <summary>
        /// Carrega o arquivo de confirmação de cobrança - unificada
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <param name="oDs"></param>
        /// <remarks></remarks>
        private void LeituraRetornoCobranca240(StringBuilder oArquivo, ref DataSet oDs) {
            // Values from a segment T line are kept in these locals until the next segment U line
            // decides what gets recorded. Each U therefore reuses the occurrence code, bank
            // number, receipt, carteira text and paid value of the last T seen.
            string linha = string.Empty;
            string Cod_ocorrencia = string.Empty;
            string Nro_Bancario = string.Empty;
            string Rejeicoes = string.Empty;
            string Carteira = string.Empty;
            decimal Vr_Pago = 0, vr_tmp = 0, Vr_Titulo = 0;
            DateTime? dt_credito = null, dt_vencimento = null;
            // _tipo_carteira is the fixed 65 written into every Titulos and transacao row. Recibo
            // becomes 0 whenever the receipt field does not parse as an integer.
            int Recibo = 0, _tipo_carteira = 65, Tot_Titulos = 0, Qtde_Liquidado = 0, Tot_Rejeitados = 0;
            int TarifasCobrança = 0;
            decimal Tot_Vr_Titulos = 0, Tot_Vr_Liquidados = 0;

            // A lookup by name returns null when that table is absent. The first Rows.Add on it
            // then raises a NullReferenceException, which the last catch rethrows as a plain
            // Exception.
            DataTable odt = oDs.Tables["transacao"];
            DataTable odtRes = oDs.Tables["Resumo"];
            DataTable odtTitulos = oDs.Tables["Titulos"];

            // The builder's text is read line by line. StringReader.ReadLine returns null at the
            // end, so a trailing line break does not produce an extra empty line.
            StringReader oArq = new StringReader(oArquivo.ToString());

            try {
                while((linha = oArq.ReadLine()) != null) {

                    // A line shorter than 240 characters ends the whole read, not just that line.
                    // An empty line therefore stops parsing, and the summary row is still written
                    // with the totals gathered so far.
                    if(linha.Length < 240) { break; } //se tamanho da linha for menor que 240 sai do arquivo

                    // In the 240 layout, index 7 is the record type, index 8 the operation and
                    // indexes 9-10 the service. Only a lot header of type 1, operation T and
                    // service 01 starts the detail loop; lines outside such a lot are skipped.
                    if(linha.Substring(7, 1) == "1" && linha.Substring(8, 1) == "T" && linha.Substring(9, 2) == "01") { //carrega a carteira do arquivo
                        // This inner loop reads from the same reader, so when it stops at the lot
                        // trailer the outer loop resumes after it. A file with several matching
                        // lots has each of them parsed in turn.
                        while((linha = oArq.ReadLine()) != null) {
                            // Type 5 is the lot trailer. Detail lines are not length-checked here,
                            // so a short detail line makes a later Substring throw and aborts the
                            // read.
                            if(linha == null || linha.Substring(7, 1) == "5") { break; } // final de arquivo, sai do while
                            else if(linha.Substring(7, 1) == "3") { 
                                // Segment T supplies the occurrence code (15-16), the bank number
                                // (37-53), the 13 characters at 23-35 stored as Carteira, the
                                // receipt (65-72), the paid value (198-212, in cents) and the ten
                                // rejection characters at 213-222.
                                if(linha.Substring(13, 1) == "T") {
                                    Recibo = 0;
                                    Vr_Pago = 0;
                                    Cod_ocorrencia = linha.Substring(15, 2);
                                    Nro_Bancario = linha.Substring(37, 17);
                                    Carteira = linha.Substring(23, 13);
                                    // TryParse writes 0 to its out argument when parsing fails, so
                                    // a non-numeric receipt or amount field becomes 0 rather than
                                    // keeping the previous title's value.
                                    int.TryParse(linha.Substring(65, 8), out Recibo);
                                    // The field is parsed with the current culture and then
                                    // treated as cents: 000000000012345 becomes 12345, which adds
                                    // 123.45.
                                    decimal.TryParse(linha.Substring(198, 15), out Vr_Pago);
                                    // vr_tmp sums the paid value of every T segment whatever its
                                    // occurrence code, rejected entries included. It goes into the
                                    // Resumo row apart from the liquidated and settled totals.
                                    vr_tmp += Vr_Pago / 100;
                                    Rejeicoes = linha.Substring(213, 10);
                                } else if(linha.Substring(13, 1) == "U") {
                                    Vr_Titulo = 0;
                                    decimal.TryParse(linha.Substring(77, 15), out Vr_Titulo);
                                    Tot_Titulos++;

                                    if(Cod_ocorrencia == "02") { // Entrada confirmada
                                        // Code 02 adds to Qtde_Liquidado and Tot_Vr_Liquidados and
                                        // writes a Titulos row (null, receipt, bank number, 65);
                                        // it writes no transacao row.
                                        Qtde_Liquidado++;
                                        Tot_Vr_Liquidados += Vr_Titulo / 100;
                                        odtTitulos.Rows.Add(new object[] { null, Recibo, Nro_Bancario, _tipo_carteira });
                                    } else if(Cod_ocorrencia == "03") { // Entrada rejeitada
                                        Tot_Rejeitados++;
                                        // Rejections are recorded only when the receipt parsed to
                                        // a non-zero number. The loop reads the ten characters as
                                        // five two-character codes at 0, 2, 4, 6 and 8: for
                                        // example "0820000000" gives 08 and 20, and three 00 codes
                                        // that Grava_Rejeicao drops.
                                        if(Recibo != 0) {
                                            for(int i = 0; i < 10; i = i + 2) {
                                                Grava_Rejeicao(Recibo, Rejeicoes.Substring(i, 2));
                                            }
                                        }
                                    } else if(Cod_ocorrencia == "06" || Cod_ocorrencia == "17") { // Liquidação

                                        // Both dates come from segment U (credit date at 145-152,
                                        // due date at 137-144). Each is rebuilt as dd/MM/yyyy and
                                        // parsed with Convert.ToDateTime under the current
                                        // culture, so that culture must read the day first, and an
                                        // all-zero or blank date throws and aborts the whole read.
                                        dt_credito = Convert.ToDateTime(linha.Substring(145, 2) + "/" +
                                                                        linha.Substring(147, 2) + "/" +
                                                                        linha.Substring(149, 4));

                                        dt_vencimento = Convert.ToDateTime(linha.Substring(137, 2) + "/" +
                                                                           linha.Substring(139, 2) + "/" +
                                                                           linha.Substring(141, 4));

                                        // The transacao row has fourteen columns in a fixed order:
                                        // the carteira type, bank number, receipt, face value and
                                        // paid value converted from cents, the due and credit
                                        // dates, and the 13-character carteira text from T. The
                                        // nulls are columns this reader does not fill.
                                        odt.Rows.Add(new object[] {null, null, _tipo_carteira, Nro_Bancario, Recibo, Vr_Titulo / 100, null, null, null,
                                                                   Vr_Pago / 100, dt_vencimento, dt_credito, Carteira, null});

                                        // TarifasCobrança counts the settled titles (codes 06 and
                                        // 17) and Tot_Vr_Titulos sums their face values. Any other
                                        // occurrence code counts only toward Tot_Titulos.
                                        TarifasCobrança++;
                                        Tot_Vr_Titulos += Vr_Titulo / 100;
                                    }
                                }
                            }
                        }
                    }
                }

                // Written once after the loop, even when no lot matched, so each successful call
                // adds exactly one Resumo row. With the default code the bank label reads "85 -
                // Banco IXBEVIK".
                odtRes.Rows.Add(new object[] { null, null, _Data_Arquivo, _Data_Credito, Tot_Titulos, Qtde_Liquidado, Tot_Vr_Liquidados, TarifasCobrança, Tot_Vr_Titulos,
                                               Tot_Rejeitados, vr_tmp, _Codigo_Banco.ToString() + " - " + Nome_Banco, null, null, null });

            }catch(GoException ex) {
                throw new GoException(ex.Message);
            }catch(GoExceptionOperacional oex) {
                throw new GoExceptionOperacional(oex.Message);
            }catch(System.Exception eex) {
                throw new System.Exception(eex.Message);
            }finally {
                if(_odsBaixa != null) { _odsBaixa.Dispose(); }
            }
        }

        /// <summary>
        /// Cria Dictionary de Códigos de Ocorrências Cobrança
        /// </summary>
        /// <returns>Códigos de Ocorrências</returns>
        /// <remarks></remarks>
        private Dictionary<string, string> oCorrencias_Cobranca() {
            // Built on first use and reused for the life of the instance. Dictionary.Add throws on
            // a repeated key, so each code may appear only once in the list below.
            if(_oCorr_Cobranca == null) {
                _oCorr_Cobranca = new Dictionary<string, string>();
                // Keys are the two-character codes from segment T positions 213-222: 01 to 99,
                // then A1 to A9 and B1, 109 entries in all.
                _oCorr_Cobranca.Add("01", "Código do Banco Inválido");
                _oCorr_Cobranca.Add("02", "Código do Registro Detalhe inválido");
                _oCorr_Cobranca.Add("03", "Código do Segmento Inválido");
                _oCorr_Cobranca.Add("04", "Código de Movimento Não Permitido para Carteira");
                _oCorr_Cobranca.Add("05", "Código de Movimento Inválido");
                _oCorr_Cobranca.Add("06", "Tipo/Número de Inscrição do Cedente Inválido");
                _oCorr_Cobranca.Add("07", "Agência/Conta/DV Inválido");
                _oCorr_Cobranca.Add("08", "Nosso Número Inválido");
                _oCorr_Cobranca.Add("09", "Nosso Número Duplicado");
                _oCorr_Cobranca.Add("10", "Carteira Inválida");
                _oCorr_Cobranca.Add("11", "Forma de Cadastramento do titulo inválido");
                _oCorr_Cobranca.Add("12", "Tipo de Documento Inválido");
                _oCorr_Cobranca.Add("13", "Identificação da Emissão do Boleto inválida");
                _oCorr_Cobranca.Add("14", "Identificação da Distribuição do Boleto Inválida");
                _oCorr_Cobranca.Add("15", "Características da Cobrança Incompatíveis");
                _oCorr_Cobranca.Add("16", "Data de Vencimento Inválida");
                _oCorr_Cobranca.Add("17", "Data de Vencimento Anterior a Data de emissão");
                _oCorr_Cobranca.Add("18", "Vencimento Fora do Prazo de Operação");
                _oCorr_Cobranca.Add("19", "Título a Cargo de Bancos Correspondentes c/Vencto Inferior a XX Dias");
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
                _oCorr_Cobranca.Add("34", "Valor do Abatimento Maior ou Igual ao Valor do Titulo");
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
                _oCorr_Cobranca.Add("45", "Nome do Sacado Não Informado");
                _oCorr_Cobranca.Add("46", "Tipo/Número de Inscrição do Sacado Inválidos");
                _oCorr_Cobranca.Add("47", "Endereço do Sacado Não Informado");
                _oCorr_Cobranca.Add("48", "CEP Inválido");
                _oCorr_Cobranca.Add("49", "CEP Sem Praça de Cobrança (Não Localizado)");
                _oCorr_Cobranca.Add("50", "CEP Referente a um Banco Correspondente");
                _oCorr_Cobranca.Add("51", "CEP incompatível com a Unidade da Federação");
                _oCorr_Cobranca.Add("52", "Unidade da Federação invalida");
                _oCorr_Cobranca.Add("53", "Tipo/Número de Inscrição do Sacador/Avalista Inválidos");
                _oCorr_Cobranca.Add("54", "Sacador/Avalista Não Informado");
                _oCorr_Cobranca.Add("55", "Nosso número no Banco Correspondente Não Informado");
                _oCorr_Cobranca.Add("56", "Código do Banco Correspondente Não Informado");
                _oCorr_Cobranca.Add("57", "Código de multa invalido");
                _oCorr_Cobranca.Add("58", "Data da Multa Inválida");
                _oCorr_Cobranca.Add("59", "Valor/Percentual da Multa Inválido");
                _oCorr_Cobranca.Add("60", "Movimento para Título Não Cadastrado");
                _oCorr_Cobranca.Add("61", "Alteração da Agência Cobradora/DV Inválida");
                _oCorr_Cobranca.Add("62", "Tipo de Impressão Inválido");
                _oCorr_Cobranca.Add("63", "Entrada para Título já Cadastrado");
                _oCorr_Cobranca.Add("64", "Número da Linha Inválido");
                _oCorr_Cobranca.Add("65", "Código do Banco para Débito Inválido");
                _oCorr_Cobranca.Add("66", "Agência/Conta/DV para Débito Inválido");
                _oCorr_Cobranca.Add("67", "Dados para Débito incompatíveis com a Identificação de Emissão dos Boletos");
                _oCorr_Cobranca.Add("68", "Débito Automático Agendado");
                _oCorr_Cobranca.Add("69", "Débito Não Agendado - Erro");
                _oCorr_Cobranca.Add("70", "Débito Não Agendado");
                _oCorr_Cobranca.Add("71", "Débito Não Agendado - Cedente Não Autorizado pelo Sacado");
                _oCorr_Cobranca.Add("72", "Débito Não Agendado - Cedente Não Participa da modalidade débito automatico");
                _oCorr_Cobranca.Add("73", "Débito Não Agendado - Código de Moeda Diferente de Real(R$)");
                _oCorr_Cobranca.Add("74", "Débito Não Agendado - Data Vencimento Inválida");
                _oCorr_Cobranca.Add("75", "Débito Não Agendado, Conforme seu Pedido");
                _oCorr_Cobranca.Add("76", "Débito Não Agendado, Tipo/Numero inscrição debitado invalido");
                _oCorr_Cobranca.Add("77", "Transferência para Desconto Não Permitida para a Carteira do titulo");
                _oCorr_Cobranca.Add("78", "Data Inferior ou Igual ao Vencimento para débito automatico");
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
                _oCorr_Cobranca.Add("89", " e-mail/SMS devolvido - endereço de e-mail incorreto");
                _oCorr_Cobranca.Add("90", " e-mail devolvido - caixa postal cheia");
                _oCorr_Cobranca.Add("91", "e-mail/número do celular do sacado não informado rônico - e-mail não enviado");
                _oCorr_Cobranca.Add("92", "Sacado optante por Bloqueto Eletronico - email não enviado");
                _oCorr_Cobranca.Add("93", "Código para emissão de bloqueto não permite envio email");
                _oCorr_Cobranca.Add("94", "Código da Carteira inválido");
                _oCorr_Cobranca.Add("95", "Contrato não permite o envio de e-mail");
                _oCorr_Cobranca.Add("96", "Número de contrato inválido");
                _oCorr_Cobranca.Add("97", "Rejeição da alteração prazo limite de recebimento");
                _oCorr_Cobranca.Add("98", "Rejeição de dispensa de prazo limite");
                _oCorr_Cobranca.Add("99", "Rejeição da alteração do número do título dado pelo cedente");
                _oCorr_Cobranca.Add("A1", "Rejeição da alteração do número controle do participante");
                _oCorr_Cobranca.Add("A2", "Rejeição da alteração dos dados do sacado");
                _oCorr_Cobranca.Add("A3", "Rejeição da alteração dos dados do sacador/avalista");
                _oCorr_Cobranca.Add("A4", "Sacado DDA");
                _oCorr_Cobranca.Add("A5", "Registro Rejeitado - Titulo liquidado");
                _oCorr_Cobranca.Add("A6", "Código do Convenente Inválido ou Encerrado");
                _oCorr_Cobranca.Add("A7", "Título já se encontra na situação pretendida");
                _oCorr_Cobranca.Add("A8", "Valor do Abatimento inválido para cancelamento");
                _oCorr_Cobranca.Add("A9", "Não autoriza pagamento parcial");
                _oCorr_Cobranca.Add("B1", "Autoriza recebimento parcial");
            }
            return _oCorr_Cobranca;
        }

        /// <summary>
        /// Carrega as rejeições no dataset de retorno
        /// </summary>
        /// <param name="Recibo"></param>
        /// <param name="Cod_Rejeicao"></param>
        /// <remarks></remarks>
        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao) {
            // Blank, whitespace-only and 00 pairs are skipped, so a rejection field holding fewer
            // than five real codes produces only as many rows as it has real codes.
            if(!string.IsNullOrWhiteSpace(Cod_Rejeicao)) {
                if(Cod_Rejeicao != "00") { //Não são gravados registros com a ocorrencia "00", conforme definido na documentação do banco Ixbevik
                    Dictionary<string, string> odic = oCorrencias_Cobranca();
                    string Rejeicao = string.Empty;
                    // A code with no dictionary entry still produces a row, carrying a fixed
                    // message that tells the user to check with the bank.
                    if(odic.TryGetValue(Cod_Rejeicao, out Rejeicao)) { Rejeicao = Cod_Rejeicao + " - " + Rejeicao; }
                    else { Rejeicao = Cod_Rejeicao + " - Ocorrência não identificada para este código - Verifique junto ao banco "; }
                    // Writes to _odsBaixa rather than to the DataSet parameter of
                    // LeituraRetornoCobranca240; this reaches the same tables because that method
                    // is only called with _odsBaixa by ref. The row is (null, receipt, fixed
                    // origin text, "code - description").
                    _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new object[] { null, Recibo, "Cobrança - Rejeições ( Entrada da cobrança rejeitada )", Rejeicao });
                }
            }
        }

        /// <summary>
        /// Recupera a data de crédito do arquivo retorno da cobrança - segmento U
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <returns>Retorna a data de crédito do arquivo</returns>
        /// <remarks></remarks>
        public DateTime? Pega_Data_Credito(Stream oArquivo) {
            DateTime? odt = null;
            // Setting Position requires a seekable stream, and it discards the caller's current
            // position.
            oArquivo.Position = 0; // Este comando volta para o início do arquivo
            StreamReader oArq = new StreamReader(oArquivo);
            string linha = string.Empty;

            if(_Tamanho_Linha == 240) {
                // Reads the fourth line, which is the first segment U when the file runs file
                // header, lot header, T, U. The credit date is taken from its positions 145-152,
                // the same offsets the return reader uses. With fewer than four lines linha is
                // null and Substring throws.
                linha = oArq.ReadLine();
                linha = oArq.ReadLine();
                linha = oArq.ReadLine();
                linha = oArq.ReadLine();
                odt = Convert.ToDateTime(linha.Substring(145, 2) + "/" + linha.Substring(147, 2) + "/" + linha.Substring(149, 4));
            }
            return odt;
        }

        /// <summary>
        /// Recupera a data de geração do arquivo retorno da cobrança
        /// </summary>
        /// <param name="linha"></param>
        /// <returns>Retorna a data de geração do arquivo</returns>
        /// <remarks></remarks>
        public DateTime? Pega_Data_Arquivo(string linha) {
            DateTime? odt = null;
            // Expects the file header line. The generation date sits at 143-150, where
            // Header_Cobranca writes data_gravacao, and it is parsed as dd/MM/yyyy under the
            // current culture, so an all-zero date throws.
            if(_Tamanho_Linha == 240) {
                odt =  Convert.ToDateTime(linha.Substring(143, 2) + "/" + linha.Substring(145, 2) + "/" + linha.Substring(147, 4));
            }
            return odt;
        }

        /// <summary>
        /// Valida se o arquivo a ser importado é o arquivo de retorno/confirmação de cobrança bancária
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <returns>Retorna booleano</returns>
        /// <remarks></remarks>
        public bool Valida_Arq_Retorno(Stream oArquivo) {
            try {
                // Rewinds first, so the method still works after other readers have consumed the
                // stream.
                oArquivo.Position = 0; // Este comando volta para o início do arquivo
                StreamReader oArq = new StreamReader(oArquivo);
                // Three lines are read before the width check, so the third line, expected to be
                // the first segment T, must exist. A shorter file leaves linha null, and the
                // resulting exception is rethrown with only its message.
                string linha = oArq.ReadLine();
                linha = oArq.ReadLine();
                linha = oArq.ReadLine();

                if(_Tamanho_Linha == 240) {
                    // Positions 8-12 must be "00001", the sequence number of the lot's first
                    // detail, and position 13 must be T. A third line with "00001T" at index 8
                    // passes.
                    if(linha.Substring(8, 5) != "00001" || linha.Substring(13, 1) != "T") {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
							return false;
                    }
					return true;
                } else {
                    // Any width other than 240 fails validation even when the content itself would
                    // match.
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 240 posições implementado";
					return false;
				}
            } catch (System.Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Pagamento Eletronico

        /// <summary>
        /// Montar Arquivo que será enviado ao banco
        /// </summary>
        /// <returns></returns>
        /// <param name="oDs"></param>
        /// <remarks></remarks>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Método que efetua a leitura das Remessaa de Pagamento Eletronicos
        /// </summary>
        /// <param name="Caminho_Arquivo"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Método que recupra dados do pagto eletronico
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <param name="oDt"></param>
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) {
            // Throws a plain Exception rather than NotImplementedException, so a caller that
            // catches only NotImplementedException will not catch this one.
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) {
            throw new NotImplementedException();
        }
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) {
            throw new NotImplementedException();
        }

        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias) {
            throw new NotImplementedException();
        }

        #endregion

        #region Remessa Cobrança
        /// <summary>
        /// Geração do arquivo de remessa cobrança Ixbevik
        /// </summary>
        /// <param name="Movimento">Dataset com dados dos boletos a serem gerados</param>
        /// <param name="id_Remessa">Parametro int que seleciona qual o header a ser gerado</param>
        /// <returns>Layout retorno boleto CNAB240</returns>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa) {
            try {
                // Movimento is kept by reference, so the tam_linha write and AcceptChanges below
                // change the caller's DataSet. The ref modifier is never used to replace it.
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                _idRemessa = id_Remessa;
                // The builder, counters and totals are reset here, which lets one instance build
                // several remittances one after another.
                _SequencialCobranca = 0;
                _tot_titulos_cobranca = 0;
                _qtde_titulos_cobranca = 0;

                // Select with no match returns an empty array, and indexing [0] then throws, which
                // the catch rethrows as a plain Exception. When several rows share the id, only
                // the first is used.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];

                // Read once, before any record is written, because every builder branches on it.
                _carteira = _drCobranca["carteira"].ToString();

                // Efetua a geração do Header
                Header_Cobranca();

                // Efetua a geração do Lote
                Lote_Cobranca();

                // Efetua a geração dos Detalhes C
                foreach(DataRow oRecs in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString())) {
                    if(Convert.ToInt32(oRecs["isento"]) == 0) {
                        // Segmento P Obrigatório
                        DetalhesCobranca_Segmento_P(oRecs);
                        // Segmento Q Obrigatório
                        DetalhesCobranca_Segmento_Q(oRecs);
                        // Segmento R Não obrigatório
                        if(_drCobranca["Ocorrencia_Remessa"].ToString() == "R") {
                            DetalhesCobranca_Segmento_R(oRecs);
                        }
                        // These totals feed the lot trailer. They are instance fields and are
                        // reset at the start of each remittance.
                        _tot_titulos_cobranca += Convert.ToDecimal(oRecs["Vr_titulo"]);
                        _qtde_titulos_cobranca += 1;
                    }
                }

                // Efetua a geração do Trailler do Lote
                Trailler_Lote();

                // Efetua a geração do Trailler Geral
                Trailler_Remessa();

                // grava layout do arquivo de geracao do registro
                _drCobranca["tam_linha"] = 240;

                // Confirma todas as alterações
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();

                // Each record ends with Environment.NewLine from AppendLine, so every line is its
                // fixed width followed by that separator.
                return _oRemessaCobranca;
            }catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Header gerado para remessa bancaria cobrança
        /// </summary>
        private void Header_Cobranca() {
            try {
                string codigo, codigocorrespondente;
                // Carteira 18 writes bank code 001 and the three digits 083 at 163-165. Any other
                // carteira writes 085 and 087.
                if(_carteira == "18"){
                    codigo = "001";
                    codigocorrespondente = "083";
                } else {
                    codigo = "085";
                    codigocorrespondente = "087";
                }
                _oRemessaCobranca.Append(codigo);
                // Lot 0000 and record type 0 mark the file header; the return reader and
                // Recibos_Remetidos classify lines by this type at index 7.
                _oRemessaCobranca.Append("0000");
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append(" ".PadRight(9, ' '));
                // tipo_inscricao_cedente is trimmed but not padded. The field widths add up to 240
                // characters only when it is a single character.
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadRight(20, ' '));
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(6, '0'));
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(13, '0'));
                _oRemessaCobranca.Append(" ");
                // PadRight followed by Substring(0, 30) always gives exactly 30 characters:
                // shorter names are filled with spaces and longer ones are cut.
                _oRemessaCobranca.Append(Utility.RemoveCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).Trim().PadRight(30, ' ').Substring(0, 30));
                _oRemessaCobranca.Append("IXBEVIK".PadRight(30, ' '));
                _oRemessaCobranca.Append(" ".PadRight(10, ' '));
                _oRemessaCobranca.Append("1");  //Código de Remessa
                // The gravação date goes to positions 143-150, the offsets Pega_Data_Arquivo reads
                // back from a header line.
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                // Hour, minute and second come from three separate DateTime.Now reads, each padded
                // to two digits, so 9:05:07 gives 090507.
                _oRemessaCobranca.Append(DateTime.Now.Hour.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append(DateTime.Now.Minute.ToString().PadLeft(2, '0'));
                _oRemessaCobranca.Append(DateTime.Now.Second.ToString().PadLeft(2, '0'));
                // numero_arquivo is left-padded with zeros to six digits, so 42 gives 000042.
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append(codigocorrespondente);
                _oRemessaCobranca.Append("00000");
                // The 69 trailing spaces bring the header to 240 characters: codes and fixed
                // fields fill 0-142, the date and time 143-156, and the file number and the two
                // code fields 157-170.
                _oRemessaCobranca.AppendLine(" ".PadRight(69, ' '));
            } catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Geração do Lote bancario
        /// </summary>
        private void Lote_Cobranca() {
            try {
                string layout, segmento;
                int seq;
                // Carteira 18 uses 001 and 042 with a lot sequence of 1. Any other carteira uses
                // 085 and 045 and reuses numero_arquivo as the sequence, so that value must
                // convert to an integer.
                if (_carteira == "18"){
                    layout = "001";
                    segmento = "042";
                    seq = 1;
                }else{
                    layout = "085";
                    segmento = "045";
                    seq = Convert.ToInt32(_drCobranca["numero_arquivo"]);
                }

                _oRemessaCobranca.Append(layout);
                // Lot number 0001 is fixed: each remittance holds a single lot, and every detail
                // line and the lot trailer repeat it.
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("1");
                // Record type 1, operation R and service 01. The return reader checks these same
                // fields at index 7-10, expecting operation T there.
                _oRemessaCobranca.Append("R");
                _oRemessaCobranca.Append("01");
                _oRemessaCobranca.Append("  ");
                _oRemessaCobranca.Append(segmento);
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                // Unlike the file header, the lot header pads the company registration to 15
                // digits. The widths on this line add up to exactly 240.
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(15, '0'));
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadRight(20, ' '));
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(6, '0'));
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(13, '0'));
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(Utility.RemoveCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).Trim().PadRight(30, ' ').Substring(0, 30));
                _oRemessaCobranca.Append(" ".PadRight(80, ' '));
                // The lot sequence is padded to eight digits, then come the gravação date and a
                // zero-filled eight-digit field.
                _oRemessaCobranca.Append(seq.ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append("00000000");
                _oRemessaCobranca.AppendLine(" ".PadRight(33, ' '));
            } catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Segmento P - obrigatório para registro
        /// </summary>
        /// <param name="oRecs"></param>
        private void DetalhesCobranca_Segmento_P(DataRow oRecs) {
            try {
                string layout, branco, nrobancario, dataacrecimojuros, tipojuros, acrecimojuros, juros, datadesconto, DescTipo,
                    desconto, movimento;
                DateTime data;

                // Carteira 18 sends interest type 17 with a zero interest block and ignores the
                // receipt's interest columns. Other carteiras choose the block from the receipt: a
                // fixed amount in vr_juros (code 1, from the due date), else a monthly percentage
                // (code 2, from one month after the due date), else code 3 with zeros.
                if (_carteira == "18"){
                    layout = "001";
                    branco = "1";
                    tipojuros = "17";
                    nrobancario = oRecs["Nro_bancario"].ToString().Trim().PadRight(20, ' ');
                    dataacrecimojuros = "0";
                    acrecimojuros = "00000000";
                    juros = "0".PadLeft(15, '0');
                } else {
                    layout = "085";
                    branco = "0";
                    tipojuros = "02";
                    nrobancario = oRecs["Nro_bancario"].ToString().Trim().PadRight(20, ' ');
                    if(Convert.ToDecimal(oRecs["vr_juros"]) != 0) {
                        dataacrecimojuros = "1";
                        data = Convert.ToDateTime(oRecs["vencimento"]);
                        acrecimojuros = data.ToString("ddMMyyyy");
                        // The amount becomes digits by removing the comma from decimal.ToString,
                        // which assumes a culture whose decimal separator is a comma: 12.50
                        // becomes "1250" and then "000000000001250". The number of digits follows
                        // the value's stored scale.
                        juros = oRecs["vr_juros"].ToString().Replace(",", "").PadLeft(15, '0');
                    } else if(Convert.ToDecimal(oRecs["perc_juros_mensal"]) != 0) {
                        dataacrecimojuros = "2";
                        data = Convert.ToDateTime(oRecs["vencimento"]);
                        data = data.AddMonths(1);
                        acrecimojuros = data.ToString("ddMMyyyy");
                        // The format gives thirteen integer digits, the separator and two
                        // decimals, so removing the comma leaves 15 digits: 2.5 becomes
                        // "000000000000250".
                        juros = Convert.ToDecimal(oRecs["perc_juros_mensal"]).ToString("0000000000000.00").Replace(",", "");
                    } else {
                        dataacrecimojuros = "3";
                        acrecimojuros = "00000000";
                        juros = "0".PadLeft(15, '0');
                    }
                }

                // When vr_desconto is non-zero the discount is code 1 with its date and amount, so
                // data_desconto must then convert to a date. Otherwise it is code 0 with zero
                // fields.
                if(Convert.ToDecimal(oRecs["vr_desconto"]) != 0) {
					DescTipo = "1";
                    data = Convert.ToDateTime(oRecs["data_desconto"]);
                    datadesconto = data.ToString("ddMMyyyy");
                    desconto = oRecs["vr_desconto"].ToString().Replace(",", "").PadLeft(15, '0');
				} else {
					DescTipo = "0";
                    datadesconto = "00000000";
                    desconto = "0".PadRight(15, '0');
				}
				// Movement 01 is sent unless the header's Ocorrencia_Remessa is B, which sends 02
				// in both P and Q. The R segment always sends 01.
				movimento = "01";
				if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B"){
					movimento = "02";
				}

                // Incremented before appending, so the first P of a remittance is numbered 00001
                // and each later segment continues the count.
                _SequencialCobranca += 1;
                _oRemessaCobranca.Append(layout);
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("P");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(movimento);
                // Agency and account are space-padded on the right here, unlike the zero
                // left-padding used in the header and lot records.
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadRight(6, ' '));
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadRight(13, ' '));
                _oRemessaCobranca.Append(" ");
                // The bank number occupies 37-56, and the due date (77-84) and title value (85-99)
                // follow after the receipt. Recibos_Remetidos reads all three back from these
                // offsets.
                _oRemessaCobranca.Append(nrobancario);
                _oRemessaCobranca.Append("1");
				_oRemessaCobranca.Append(branco);
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append("2");
                _oRemessaCobranca.Append("2");
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(15, '0'));
                data = Convert.ToDateTime(oRecs["vencimento"]);
                _oRemessaCobranca.Append(data.ToString("ddMMyyyy"));
                // Vr_titulo goes through the same comma-stripping conversion, so 150.00 gives
                // 000000000015000.
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(15, '0'));
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(6, '0'));
                _oRemessaCobranca.Append(tipojuros);
                _oRemessaCobranca.Append("N");
                // The date written here is the header's data_gravacao, not a per-receipt date.
                data = Convert.ToDateTime(_drCobranca["data_gravacao"]);
                _oRemessaCobranca.Append(data.ToString("ddMMyyyy"));
                _oRemessaCobranca.Append(dataacrecimojuros);
                _oRemessaCobranca.Append(acrecimojuros);
                _oRemessaCobranca.Append(juros);
                _oRemessaCobranca.Append(DescTipo);
                _oRemessaCobranca.Append(datadesconto);
                _oRemessaCobranca.Append(desconto);
                _oRemessaCobranca.Append("000000000000000");
                _oRemessaCobranca.Append("000000000000000");
                // uso_empresa starts at offset 195 and is appended after cleaning, with no padding
                // or truncation. Recibos_Remetidos reads its fields from offsets 195-219 inside
                // this text.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["uso_empresa"].ToString()));
                _oRemessaCobranca.Append("3");
				_oRemessaCobranca.Append("00");
                _oRemessaCobranca.Append("2");
                _oRemessaCobranca.Append("   ");
                _oRemessaCobranca.Append("09");
                _oRemessaCobranca.Append("0000000000");
                // The closing fields add twenty characters, so the P line reaches 240 only when
                // the cleaned uso_empresa is 25 characters long.
                _oRemessaCobranca.AppendLine(" ");
            } catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Segmento Q - obrigatório para boleto
        /// </summary>
        /// <param name="oRecs"></param>
        private void DetalhesCobranca_Segmento_Q(DataRow oRecs) {
            try {
				String layout;
                if(_carteira == "18") {
                    layout = "001";
                }else{
                    layout = "085";
                }

				// Same movement rule as segment P. The Q line must directly follow its P, because
				// Recibos_Remetidos pairs each Q with the P read just before it.
				String movimento = "01";
				if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B"){
					movimento = "02";
				}
				
                _SequencialCobranca += 1;
                _oRemessaCobranca.Append(layout);
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("Q");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(movimento);
                // tipo_inscricao_sacado and estado_sacado are appended as stored. The Q line
                // totals 240 only when they are one and two characters long.
                _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString());
                _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(15, '0'));
                // The payer name fills 33-72, the 40 characters Recibos_Remetidos reads back as
                // sacado.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString()).Trim().PadRight(40, ' '));
                // Address and city are cut to 40 and 15 characters with Substring after padding,
                // while name and district are only padded.
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString()).Trim().PadRight(40, ' ').Substring(0, 40));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString()).Trim().PadRight(15, ' '));
                // cep_sacado is left-padded with zeros to eight characters and is not trimmed.
                _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString()).Trim().PadRight(15, ' ').Substring(0, 15));
                _oRemessaCobranca.Append(oRecs["estado_sacado"].ToString());
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("0".PadRight(15, '0'));
                _oRemessaCobranca.Append(" ".PadRight(40, ' '));
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.AppendLine(" ".PadRight(28, ' '));
            } catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Segmento R - obrigatório para boleto
        /// </summary>
        /// <param name="oRecs"></param>
        private void DetalhesCobranca_Segmento_R(DataRow oRecs) {
            try {

                String datamulta, multa;
                decimal perc_multa;

                // With a non-zero vr_multa the fine flag is 1, data_multa must convert to a date,
                // and perc_multa holds vr_multa unchanged.
                if(Convert.ToDecimal(oRecs["vr_multa"]) != 0) {
					multa = "1";
                    datamulta = Convert.ToDateTime(oRecs["data_multa"]).ToString("ddMMyyyy");
                    perc_multa = Convert.ToDecimal(oRecs["vr_multa"]);
				} else {
					multa = "0";
                    datamulta = "00000000";
                    perc_multa = 0;
				}

                //Variáveis de oferta seguro
                decimal perc_seguro = 0;
                // vr_oferta_seguro may be DBNull, which counts as zero. A non-zero value requires
                // data_limite_oferta to convert to a date.
                if(!Convert.IsDBNull(oRecs["vr_oferta_seguro"])) {
                    perc_seguro = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
                }

                String datalimiteoferta, tiposeguro;
                if(perc_seguro == 0) {
                    tiposeguro = "0"; datalimiteoferta = "00000000";
                } else {
                    tiposeguro = "1"; datalimiteoferta = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
                }

                // The R line, and its sequence number, is written only when there is a fine or an
                // insurance offer, so a receipt yields either two or three detail records.
                if((perc_multa != 0 || perc_seguro != 0)) {
					//é segmento opcional
					_SequencialCobranca += 1;
					// The bank code follows the carteira, as in the other records.
					_oRemessaCobranca.Append(_carteira == "18" ? "001" : "085");
					_oRemessaCobranca.Append("0001");
					_oRemessaCobranca.Append("3");
					_oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
					_oRemessaCobranca.Append("R");
					_oRemessaCobranca.Append(" ");
					_oRemessaCobranca.Append("01");
					_oRemessaCobranca.Append(tiposeguro);
                    _oRemessaCobranca.Append(datalimiteoferta);
					// Insurance and fine values use the same comma-stripping conversion,
					// left-padded to 15 digits.
					_oRemessaCobranca.Append(perc_seguro.ToString().Replace(",", "").PadLeft(15, '0'));
					_oRemessaCobranca.Append("0");
					_oRemessaCobranca.Append("00000000");
					_oRemessaCobranca.Append("000000000000000");
					_oRemessaCobranca.Append(multa);
					_oRemessaCobranca.Append(datamulta);
					_oRemessaCobranca.Append(perc_multa.ToString().Replace(",", "").PadLeft(15, '0'));
					_oRemessaCobranca.Append(" ".PadRight(10, ' '));
					_oRemessaCobranca.Append(" ".PadRight(40, ' '));
					_oRemessaCobranca.Append(" ".PadRight(40, ' '));
					_oRemessaCobranca.Append(" ".PadRight(20, ' '));
					_oRemessaCobranca.Append("00000000");
					_oRemessaCobranca.Append("000");
					_oRemessaCobranca.Append("00000");
					_oRemessaCobranca.Append(" ");
					_oRemessaCobranca.Append("000000000000");
					_oRemessaCobranca.Append(" ");
					_oRemessaCobranca.Append(" ");
					_oRemessaCobranca.Append("2");
					// The fixed fields add up to 240 when each amount fits in 15 digits.
					_oRemessaCobranca.AppendLine(" ".PadRight(9, ' '));
				}
            } catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Trailler para Lote
        /// </summary>
        private void Trailler_Lote() {
            try {
                String layout;

                if(_carteira == "18") {
                    layout = "001";
                }else{
                    layout = "085";
                }

				// Adding 2 to the detail count gives the lot record count: with three receipts of
				// P and Q only, the counter is 6 and becomes 8, covering the lot header, six
				// details and the lot trailer.
				_SequencialCobranca += 2; // Acrescenta o header e o trailler lote
                _oRemessaCobranca.Append(layout);
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("5");
                _oRemessaCobranca.Append(" ".PadRight(9, ' '));
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append(_qtde_titulos_cobranca.ToString().PadLeft(6, '0'));
                // The total covers only non-exempt receipts and is written with the comma removed,
                // padded to 17 digits, so 450.00 becomes 00000000000045000.
                _oRemessaCobranca.Append(_tot_titulos_cobranca.ToString().Replace(",", "").PadLeft(17, '0'));
                _oRemessaCobranca.Append("0".PadRight(69, '0'));
                _oRemessaCobranca.AppendLine(" ".PadRight(125, ' '));
            }catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Trailler Arquivo inteiro
        /// </summary>
        private void Trailler_Remessa() {
            try {
                String layout;
                if(_carteira == "18") {
                    layout = "001";
                }else{
                    layout = "085";
                }
				// Adds 2 more for the file header and trailer, so the total equals the number of
				// lines written: in the three-receipt example 8 becomes 10. The lot count is the
				// fixed 000001.
				_SequencialCobranca += 2;
                _oRemessaCobranca.Append(layout);
                _oRemessaCobranca.Append("9999");
                _oRemessaCobranca.Append("9");
                _oRemessaCobranca.Append(" ".PadLeft(9, ' '));
                _oRemessaCobranca.Append("000001");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append("0".PadRight(6, '0'));
                _oRemessaCobranca.AppendLine(" ".PadRight(205, ' '));
            }catch(System.Exception ex) {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Acessa o arquivo remessa e gera uma lista dos recibos que foram remetidos
        /// </summary>
        /// <param name="arq_remessa"></param>
        /// <returns>Lista com recibos remetidos</returns>
        public object Recibos_Remetidos(string arq_remessa) {
            // Pairs each P segment of a remittance text with the Q that follows it. Every line
            // needs at least 8 characters, a detail line at least 14, and a numbered P line at
            // least 220, or Substring throws.
            List<string[]> listarec = new List<string[]>();
            List<string> recsemnuero = new List<string>();

            string linha = null;
            // tipocart is the same fixed 65 the return reader writes, returned as text in each
            // result array.
            int tipocart = 65;
            string codmov = string.Empty;
            string dataemissao = string.Empty;
            string desc = string.Empty;
            string nrobanc = string.Empty;
            string sacado = string.Empty;
            string uso_empresa = string.Empty;
            string vencimento = string.Empty;
            string vr_titulo = string.Empty;
            bool isValido = false;

            StringReader sr = new StringReader(arq_remessa);
            while((linha = sr.ReadLine()) != null) {
                if(linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "P") {
                    // When offsets 208-211 read 0000, the P is treated as unnumbered: the eight
                    // characters at 212-219 go to recsemnuero, and the Q that follows is diverted
                    // there too.
                    if(linha.Substring(208, 4) == "0000") {
                        recsemnuero.Add(linha.Substring(212, 8));
                        isValido = false;
                        continue;
                    }
                    // The movement code, issue date, description (195-200) and uso_empresa
                    // (202-203) come from inside the uso_empresa text that starts at 195. The bank
                    // number, due date (rebuilt as dd/MM/yyyy) and title value match the P
                    // builder's offsets.
                    codmov = linha.Substring(208, 4);
                    dataemissao = linha.Substring(212, 8);
                    nrobanc = linha.Substring(37, 20);
                    vr_titulo = linha.Substring(85, 15);
                    uso_empresa = linha.Substring(202, 2);
                    vencimento = linha.Substring(77, 2) + "/" + linha.Substring(79, 2) + "/" + linha.Substring(81, 4);
                    desc = linha.Substring(195, 6);
                    isValido = true;
                }
                if(linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "Q") {
                    if(isValido) {
                        sacado = linha.Substring(33, 40);
                        listarec.Add(new string[] { codmov, dataemissao, nrobanc, vr_titulo, tipocart.ToString(), sacado, uso_empresa, vencimento, desc });
                    } else {
                        // An unmatched Q adds whatever dataemissao currently holds: the value from
                        // the last valid P, or the empty initial string.
                        recsemnuero.Add(dataemissao);
                    }
                }
            }

            // The return type is object. Callers get a List<string[]> of nine fields per receipt
            // when at least one P-Q pair was valid, and otherwise a List<string> of the unnumbered
            // values, which may be empty.
            if(listarec.Count > 0) {
                return listarec;
            } else {
                return recsemnuero;
            }
        }
        #endregion

        #region Debito Automatico
        /// <summary>
        /// Método que recupera datasets a partir de arquivo de retorno de DÉBITO AUTOMÁTICO
        /// </summary>
        /// <param name="oArquivo"></param>
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo) {
            // Every call throws a plain Exception rather than NotImplementedException.
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }
        #endregion

        #region PIX
        /// <summary>
        /// Valida o arquivo PIX
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <returns></returns>
        public bool Valida_Arq_Retorno_PIX(Stream oArquivo) {
            // All three PIX members throw NotImplementedException for any input.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Pega  a data do arquivo PIX
        /// </summary>
        /// <param name="linha"></param>
        /// <returns></returns>
        public DateTime? Pega_Data_ArqRetorno_PIX(string linha) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Leitura do retono do PIX QRCode
        /// </summary>
        /// <param name="oArquivo"></param>
        /// <returns></returns>
        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) {
            throw new NotImplementedException();
        }
        #endregion
    }
}
