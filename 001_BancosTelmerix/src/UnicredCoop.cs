/*
 * Builds and reads the fixed-width exchange files for bank code 136. It writes a 400-column
 * collection remittance and reads its return, writes a 240-column electronic-payment remittance
 * and reads its return details, and turns a 240-column account statement into rows for bank
 * reconciliation. The remittance builders append to StringBuilder fields (_oRemessaCobranca,
 * _Arquivo) through header, detail and trailer writers called in file order, and
 * _SequencialCobranca numbers the 400-column lines. The return readers cut fields with Substring
 * at fixed zero-based offsets and fill DataTables, either in a DataSet the caller supplies through
 * odsBaixa or in tables built locally. Reading a collection return needs odsBaixa and
 * Tamanho_Linha assigned first, and the line loop shares _ResProc and the rejection table with the
 * summary writers that run after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace BancosTelmerix
{
    /// <summary>
    /// One instance carries state between calls: the builders and readers keep the output buffer,
    /// the current header row, the counters and the totals in fields rather than parameters, so two
    /// builds running on one instance would share the same buffer and counters.
    /// </summary>
    public class UnicredCoop : IBancos, IRemessaCobranca
    {
        /// <summary>
        /// Bank code used in the summary label of the collection return; the record writers below
        /// write the literal 136 instead of reading this field.
        /// </summary>
        private int _Codigo_Banco;
        /// <summary>
        /// Read as the file date of the collection-return summary row and as the fallback of
        /// Pega_Data_Credito; Valida_Ret_Pagto_Eletronico overwrites it from the payment-return
        /// header.
        /// </summary>
        private DateTime _Data_Arquivo;
        /// <summary>
        /// Fallback credit date for liquidation lines whose own credit date is blank or all zeros,
        /// and the credit date stored in the summary row.
        /// </summary>
        private DateTime _Data_Credito;
        /// <summary>
        /// Gates the 400-column paths: LerRetornoCobranca, Valida_Arq_Retorno and Pega_Data_Arquivo
        /// do their work only when it is 400, and nothing in the class assigns it except the
        /// setter, so a caller must set it first.
        /// </summary>
        private int _Tamanho_Linha;
        /// <summary>
        /// The caller's remittance DataSet, kept so the header, transaction and detail writers can
        /// read its Headers and Recibos tables without taking parameters.
        /// </summary>
        private DataSet _odsRemessaCobranca;
        /// <summary>
        /// Output buffer of the 400-column remittance; it is recreated on every
        /// Gerar_Remessa_Cobranca call and handed back to the caller.
        /// </summary>
        private StringBuilder _oRemessaCobranca;
        /// <summary>
        /// Line counter of the 400-column remittance: reset to 0 per build and incremented before
        /// each record, so the header gets 000001 and the trailer carries the total number of
        /// lines.
        /// </summary>
        private int _SequencialCobranca;
        /// <summary>
        /// Remittance id used both to find the header row and to filter Recibos by id_Header.
        /// </summary>
        private int _idRemessa;
        /// <summary>
        /// Recording date read from the header row; it goes into the header and, as the issue date,
        /// into every detail line.
        /// </summary>
        private DateTime _data_gravacao;
        /// <summary>
        /// The Headers row picked for the current build; it supplies the header fields and the
        /// Ocorrencia_Remessa flag applied to every detail, and it receives tam_linha once the
        /// build succeeds.
        /// </summary>
        private DataRow _drCobranca;
        /// <summary>
        /// DataSet that LerRetornoCobranca fills; it must already hold the transacao, Resumo,
        /// Titulos, Ocorrencias and Registros_Rejeitados tables, because rows are added as object
        /// arrays that follow each table's column order.
        /// </summary>
        private DataSet _odsBaixa;
        /// <summary>
        /// Map of rejection codes to texts; oCorrencias_Cobranca builds it once on first use and
        /// the same instance reuses it afterwards.
        /// </summary>
        private Dictionary<string, string> _oCorr_Cobranca;
        /// <summary>
        /// Output buffer of the 240-column electronic-payment file, created by
        /// Montar_Arquivo_Pagto_Eletronico and appended to by every _PE writer and by the two
        /// padding helpers.
        /// </summary>
        private StringBuilder _Arquivo;
        /// <summary>
        /// Count and value totals per occurrence code for the return being read; recreated at the
        /// start of each read and turned into Ocorrencias rows at the end, in the SortedList's key
        /// order.
        /// </summary>
        private SortedList<string, TransacoesRetornoCobranca> _ResProc;
        private string _Nome_Banco = string.Empty;
        /// <summary>
        /// Message of the last validation that returned false; it is only written on failure and
        /// never cleared, so a later successful validation leaves the old text in place.
        /// </summary>
        private string _ErroValidacaoRetorno = string.Empty;

        #region IBancos Members
        /// <summary>
        /// Only the bank code and display name are set here; Tamanho_Linha, Data_Arquivo,
        /// Data_Credito and odsBaixa keep their defaults until the caller assigns them.
        /// </summary>
        public UnicredCoop()
        {
            _Codigo_Banco = 136;
            _Nome_Banco = "Unicred Cooperativa";
        }

        /// <summary>
        /// Recupera a mensagem de erro caso
        /// a validação de um arquivo de retorno
        /// resulte em erro
        /// </summary>
        public string ErroValidacaoRetorno
        {
            get { return _ErroValidacaoRetorno; }
        }

        /// <summary>
        /// Retorna o codigo de Compensação do banco no FBC
        /// </summary>
        public int Codigo_Banco
        {
            get
            {
                return _Codigo_Banco;
            }
        }

        /// <summary>
        /// Retorna o nome do banco com o código
        /// </summary>
        public string Nome_Banco
        {
            get
            {
                return _Nome_Banco;
            }
        }

        /// <summary>
        /// Guarda a data do arquivo de retorno
        /// </summary>
        public DateTime Data_Arquivo
        {
            get
            {
                return _Data_Arquivo;
            }
            set
            {
                _Data_Arquivo = value;
            }
        }

        /// <summary>
        /// Guarda a data de crédito do arquivo de retorno
        /// </summary>
        public DateTime Data_Credito
        {
            get
            {
                return _Data_Credito;
            }
            set
            {
                _Data_Credito = value;
            }
        }

        /// <summary>
        /// Recupera o tamanho da linha detalhe do arquivo de remessa
        /// que deve ser informad DIRETAMENTE AQUI QUANDO CRIAR UMA NOVA
        /// DERIVAÇÃO DE  COBRANÇA - IMPLEMENTAR A INTERFACE
        /// </summary>
        public int Tamanho_Linha
        {
            set { _Tamanho_Linha = value; }
            get
            {
                return _Tamanho_Linha;
            }
        }

        /// <summary>
        /// OBJETO DATASET PARA RECEBER O RETORNO
        /// FORMATO DO DATASET.
        /// </summary>
        public DataSet odsBaixa
        {
            // Write-only: the DataSet handed in here is the one LerRetornoCobranca fills and
            // returns as the same reference.
            set
            {
                _odsBaixa = value;
            }

        }
        /// <summary>
        /// RETORNA O ARQUIVO DE REMESSA DO BANCO COMPLETO DA COBRANÇA
        /// </summary>
        /// <paramname="Movimento">DataSet contendo os dados do arquivo</param>
        /// <paramname="id_Remessa">Identificador da remessa</param>
        /// <returns>StringBuilder contendo o arquivo de remessa a ser escrito em um arquivo tipo texto</returns>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, Int32 id_Remessa)
        {
            try
            {
                // Movimento is passed by ref, but the reference is never reassigned; only rows
                // inside it change.
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                _SequencialCobranca = 0;
                _idRemessa = id_Remessa;
                // Select returns the Headers rows whose id matches; indexing [0] throws when no
                // header exists for id_Remessa, and that reaches the generic catch below.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];
                // Convert.ToDateTime throws on DBNull, so the selected header row needs
                // data_gravacao filled.
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);
                HeaderCobranca();
                TransacaoCobranca();
                TraillerCobranca();
                // The 400-column length is recorded on the header row only after all three passes
                // succeed; if any of them threw, the row is left as it was.
                _drCobranca["tam_linha"] = 400;
                // DataTableCollection falls back to a case-insensitive match when only one table
                // matches ignoring case, so "headers" reaches the same table as "Headers";
                // AcceptChanges then commits the tam_linha change.
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();
                return _oRemessaCobranca;
            }
            catch (GoException ex)
            {
                // Each catch rethrows a new exception of the same kind carrying only the message,
                // so callers can still tell GoException and GoExceptionOperacional apart from
                // other failures, while the inner stack trace is not kept.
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
        /// Cria o header do arquivo
        /// </summary>
        public void HeaderCobranca()
        {
            // The header is always the first record, so this increment gives it sequence 000001;
            // its fixed fields add up to 400 characters: 1+1+7+2+15+20+30+3+15+6+7+3+7+277+6.
            _SequencialCobranca++;
            // The first column holds the record type, 0 for this header, 1 for details and 9 for
            // the trailer; text fields below are cleaned, upper-cased, padded right and cut with
            // Substring so they keep their width whatever the source length.
            _oRemessaCobranca.Append("0");
            //2 - IDENTIFICAÇÃO DO ARQUIVO
            _oRemessaCobranca.Append("1");
            //3/9 - LITERAL DE REMESSA
            _oRemessaCobranca.Append("REMESSA");
            //10/11 - CODIGO DO SERVIÇO
            _oRemessaCobranca.Append("01");
            //12/26 - LITERAL DO SERVIÇO DE COBRANÇA
            _oRemessaCobranca.Append("COBRANCA".PadRight(15, ' '));
            //27,46 - CODIGO DA EMPRESA
            _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(20, '0'));
            //47/69 - NOME DA EMPRESA
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).Trim().ToUpper().PadRight(30, ' ').Substring(0, 30));
            //76/78 - CODIGO DO BANCO
            _oRemessaCobranca.Append("136");
            //79/93 - NOME DO BANCO
            _oRemessaCobranca.Append("UNICRED".PadRight(15, ' '));
            //94/99 - DATA DE GRAVAÇÃO DO ARQUIVO
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
            //100/106 - INFORMACOES DA MENSAGEM - ESPACOS
            _oRemessaCobranca.Append(" ".PadRight(7, ' '));
            //107/109 - TIPO DE ENVIO 000 - ESPACOS
            _oRemessaCobranca.Append("000");
            //110/116 - NUMERO SEQUENCIAL DO ARQUIVO
            _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(7, '0'));
            //117/394 - BRANCOS 
            _oRemessaCobranca.Append(" ".PadRight(277, ' '));
            //395/400 - NUMERO SEQUENCIAL DO ARQUIVO
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }

        /// <summary>
        /// Cria a transação do arquivo
        /// </summary>
        public void TransacaoCobranca()
        {
            // Only Recibos rows of this remittance (matched by id_Header) whose isento is 0 become
            // detail lines; exempt rows are skipped and take no sequence number.
            try
            {
                foreach (DataRow _dr in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
                {
                    // Convert.ToInt32 throws on DBNull, so every selected Recibos row needs isento
                    // filled.
                    if (Convert.ToInt32(_dr["isento"]) == 0)
                    {
                        TransacaoCobrancaDetalhe(_dr);
                    }
                }
            }
            catch (GoException ex)
            {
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
        /// Writes one detail line for a Recibos row; cod_agencia, conta_corrente and carteira are
        /// appended only trimmed, without padding, so their width comes from the stored values,
        /// while the other fields are padded or cut where the code pads them.
        /// </summary>
        private void TransacaoCobrancaDetalhe(DataRow oRecs)
        {
            //Carteira
            string _carteira = oRecs["carteira"].ToString();
            bool _ImprimirCobranca = Convert.ToBoolean(oRecs["impr_banco"]);
            TimeSpan _Ts = Convert.ToDateTime(oRecs["limite_pagto"]).Subtract(Convert.ToDateTime(oRecs["vencimento"]));
            int _iDiasProtestos = 0;
            if ((_Ts.Days + 1) <= 99)
            {
                _iDiasProtestos = _Ts.Days;
            }
            // The discount fields default to zeros with code 0; a discount date on the row
            // switches them to code 1, the date and the value.
            string _DescontoUntil;
            string _Desconto;
            string _CodDesconto;
            // Only DBNull counts as no discount, so a present date with a zero Vr_desconto still
            // sends code 1.
            if (!(Convert.IsDBNull(oRecs["data_desconto"])))
            {
                _DescontoUntil = Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyy");
                // Money fields here are the value's ToString with the comma removed, so they rely
                // on the current culture writing a comma and on the value printing two decimals:
                // 12,50 becomes 1250 and then 0000000001250.
                _Desconto = oRecs["Vr_desconto"].ToString().Replace(",", "").PadLeft(13, '0');
                _CodDesconto = "1";
            }
            else
            {
                _DescontoUntil = "000000";
                _Desconto = "0000000000000";
                _CodDesconto = "0";
            }
            string _CodigoMora;
            // Interest code 4 is chosen only when cad_Multa is "2" and Vr_juros is nonzero;
            // otherwise the code is 5, so cad_Multa 2 with Vr_juros 0,00 still gives 5.
            if (oRecs["cad_Multa"].ToString() == "2")
            {
                //  Se interest
                if (Decimal.Parse(oRecs["Vr_juros"].ToString()) == 0)
                    _CodigoMora = "5";
                else
                    _CodigoMora = "4";
            }
            else
                _CodigoMora = "5";
            //remessa ou baixa
            string CodigoTipoRemessa = "01";
            // The flag on the header row, not on the Recibos row, chooses the instruction: "B"
            // gives 02 for every detail in this file, any other value gives 01.
            if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                CodigoTipoRemessa = "02";
            // Incremented before the line is written, so the sequence number at the end of the
            // detail equals its line number in the file.
            _SequencialCobranca++;
            //1-1
            _oRemessaCobranca.Append("1");
            //id_agencia 2 a 5
            _oRemessaCobranca.Append(oRecs["cod_agencia"].ToString().Trim());
            //id_conta_corrente 6 a 11
            _oRemessaCobranca.Append("0".PadRight(3, '0'));
            //id_conta_corrente 6 a 11
            _oRemessaCobranca.Append(oRecs["conta_corrente"].ToString().Trim());
            //12-12 - Dac agencia/conta
            _oRemessaCobranca.Append("0");
            _oRemessaCobranca.Append(oRecs["carteira"].ToString().Trim());
            _oRemessaCobranca.Append("0".PadLeft(13, '0'));
            //13/37 - USO DA EMPRESA
            _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString().Trim().PadRight(25, ' '));
            //38/40 - CODIGO DO BANCO
            _oRemessaCobranca.Append("136");
            //41/42 - TIPO DE MOEDA
            _oRemessaCobranca.Append("00");
            //43 A 67 CONTROLE DA PARTICIPANTE
            _oRemessaCobranca.Append(" ".PadRight(25, ' '));
            //68 tipo de multa
            _oRemessaCobranca.Append("0");
            //69 cod multa
            _oRemessaCobranca.Append(oRecs["cad_Multa"].ToString().PadLeft(1, '0'));
            //70 a 79 percentual multa
            _oRemessaCobranca.Append(oRecs["perc_multa"].ToString().Replace(",", "").PadLeft(10, '0'));
            //80/81 - INDENTIFICAÇÃO DE JUROS DE MORA - 05 ISENTO
            _oRemessaCobranca.Append(_CodigoMora);
            //82 - Flag do controle numérico 
            _oRemessaCobranca.Append("N");
            //83/84 - BRANCOS
            _oRemessaCobranca.Append(" ".PadRight(2, ' '));
            //85/86 - CODIGO DE INSTRUÇÃO  02=BAIXAR, DEVOLVER E CANCELAR 01=REGISTRAR OU DESCONTAR
            _oRemessaCobranca.Append(CodigoTipoRemessa);
            //87/96 - NUMERO DOCUMENTO
            _oRemessaCobranca.Append(oRecs["recibo"].ToString().Trim().PadLeft(10, '0'));
            //97/102 - VENCIMENTO
            _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyy"));
            //103/115 - VALOR DO TITULO
            _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));
            //116/125 - ZEROS
            _oRemessaCobranca.Append("0".PadLeft(10, '0'));
            //126 - Codigo desconto
            _oRemessaCobranca.Append(_CodDesconto);
            //127/132 - Emissao
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
            //133/134 - BRANCO zerado
            _oRemessaCobranca.Append("0");
            //135 - codigo da carteira
            _oRemessaCobranca.Append("3");
            //137-138 - brancos - zero
            _oRemessaCobranca.Append("00");
            //139/151 - juros por dia
            _oRemessaCobranca.Append(oRecs["Vr_juros"].ToString().Replace(",", "").PadLeft(13, '0'));
            //152/157 - data Desconto
            _oRemessaCobranca.Append(_DescontoUntil);
            //158/170 - Valor desconto
            _oRemessaCobranca.Append(_Desconto);
            //171/181 - Nosso número
            _oRemessaCobranca.Append(oRecs["Nro_bancario"].ToString().PadLeft(11, '0'));
            //182/183 - Zeros
            _oRemessaCobranca.Append("00");
            //184/193 - BRANCO E ZERO
            _oRemessaCobranca.Append("0".PadLeft(13, '0'));
            //194/195- IDENTIFICAÇÃO TIPO INSCRIÇÃO SACADO
            _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().Trim().PadLeft(2, '0'));
            //196/209- IDENTIFICAÇÃO NUMERO INSCRIÇÃO
            _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().PadLeft(14, '0'));
            //210/249- NOME SACADO
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40));
            //250/289- ENDEREÇO SACADO
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40));
            //290/301- BAIRRO SACADO
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_sacado"].ToString()).ToUpper().PadRight(12, ' ').Substring(0, 12));
            //302/309- CEP SACADO
            _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));
            //310/329 - CIDADE SACADO
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_sacado"].ToString()).ToUpper().PadRight(20, ' ').Substring(0, 20));
            //330/331 - ESTADO SACADO
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["estado_sacado"].ToString()).ToUpper());
            //332/369- DESTINADO AOS DADOS DO SACADOR - ENTENDÊ-SE COMO SACADOR O BENEFICIÁRIO DO TÍTULO
            _oRemessaCobranca.Append(" ".PadRight(38, ' '));
            //395/400 - NUMERO SEQUENCIAL DO ARQUIVO
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }

        /// <summary>
        /// Cria o trailler do arquivo
        /// </summary>
        public void TraillerCobranca()
        {
            // The trailer is always the last record; after the header and N detail lines its
            // sequence is N + 2, so 3 details give 000005, and its 1 + 393 + 6 characters make
            // 400.
            _SequencialCobranca++;
            _oRemessaCobranca.Append("9");
            _oRemessaCobranca.Append(" ".PadRight(393, ' '));
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }
        /// <summary>
        /// RETORNA RECIBOS REMETIDOS - BAIXA PARA CALCULAR A DATA CORRETA
        /// </summary>
        /// <param name="arq_remessa"></param>
        /// <returns></returns>
        public Object Recibos_Remetidos(string arq_remessa)
        {

            // Each entry is a nine-element string array cut from fixed offsets of one detail line.
            List<string[]> ret = new List<string[]>();
            List<string> vazio = new List<string>();
            string linha = null;
            int linhaAtual = 1;
            StringReader reader = new StringReader(arq_remessa);
            // The first line is read and dropped as the file header; a null here means the input
            // was empty, and the empty list is returned.
            linha = reader.ReadLine();
            if (linha != null)
            {
                while ((linha = reader.ReadLine()) != null)
                {
                    // Only lines whose first character is 1 are collected; the trailer and other
                    // records are skipped. Substring throws on an empty line or on one shorter
                    // than 274 characters, where the name field ends.
                    if (linha.Substring(0, 1) == "1")
                    {

                        // Offsets are zero-based; the due date is rebuilt from the six digits at
                        // offsets 120-125 as DD/MM/20YY text, and the value stays as the raw
                        // 13-character string.
                        ret.Add(new String[]{linha.Substring(50, 4),//agencia
                                                  linha.Substring(54, 8), //conta
                                                  linha.Substring(192, 11), //nosso numero
                                                  linha.Substring(126, 13), // Vr do titulo
                                                  linhaAtual.ToString(),
                                                  linha.Substring(234, 40),//nome
                                                  linha.Substring(44, 2), // carteira
                                                  linha.Substring(120, 2) + "/" + linha.Substring(122, 2) + "/20" + linha.Substring(124, 2),//vencimento título
                                                  linha.Substring(37, 6)});
                                               // valor base de multa
                    }
                }
            }
            // The method returns Object, so callers must check the runtime type: a List<string[]>
            // when any detail was found, otherwise the empty List<string>.
            if (ret.Count > 0)
                return ret;
            else
                return vazio;
        }
        #endregion IBancos Members

        #region IRemessaCobranca Members

        /// <summary>
        /// Recebe o arquivo de retorno do banco e retorna uma DataSet com os dados da baixa
        /// </summary>
        /// <paramname="oArquivo">StringBuilder com o arquivo de retorno</param>
        /// <returns>DataSet com os dados de baixa</returns>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                // Only the 400-column reader exists; with any other Tamanho_Linha the DataSet is
                // returned as it was received.
                if (_Tamanho_Linha == 400)
                {
                    // _odsBaixa is passed by ref, and Grava_Rejeicao also writes to the _odsBaixa
                    // field directly, so the rows from both reach the same DataSet.
                    LeituraRetornoCobranca400(oArquivo, ref _odsBaixa);
                }
                return _odsBaixa;
            }
            catch (GoException ex)
            {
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
            finally
            {
                if (_odsBaixa != null)
                    _odsBaixa.Dispose();
            }
        }

        /// <summary>
        /// Recebe as linhas de retorno do banco e retorna uma DataSet com os dados da baixa
        /// </summary>
        /// <param name="odrRetorno">DataRow com o arquivo de retorno</param>
        /// <returns>DataSet com os dados de baixa</returns>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            return _odsBaixa;
        }

        /// <summary>
        /// Parses a 400-column collection return line by line. The header supplies the return file
        /// name, and detail lines are routed by the two-character occurrence at offset 108: 02 adds
        /// a Titulos row, 03 records up to four rejection codes, 06 adds a transacao row. The
        /// counters and totals feed a single Resumo row, and _ResProc feeds the Ocorrencias rows
        /// written after the loop.
        /// </summary>
        private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {
            String Linha = String.Empty;
            String NossoNro = String.Empty;
            String Ocorrencia = String.Empty;
            String Rejeicoes = String.Empty;
            String Rejeicao = String.Empty;
            String Nome_Arquivo_Retorno = String.Empty;
            decimal Liquido = 0;
            decimal Valor_Titulo = 0;
            decimal Vr_Liquido = 0;
            DateTime Data_Credito;
            DateTime Data_Movimento;
            const int Semaforo_Trailler = 62; //foi inicializado com 62 para coincidir com o código de trailler do arquivo do banco.

            // Counts every line read, including the one that fails, so the message built in the
            // catch points at the line that stopped the read.
            int linhasProc = 0;
            int idRec = 0;
            int qtde_boletas = 0;
            int qtde_boletas_confirmadas = 0;
            int qtde_boletas_rejeitadas = 0;
            int qtde_boletas_baixa = 0;

            decimal Vr_Total_Boletas_Confirmadas = 0;
            decimal Vr_Total_Liquido = 0;
            decimal Vr_Total_Boletas_Baixa_Aplicadas = 0;
            decimal ValorBaixa;


            // Tables are looked up by name; a missing table gives null here and a
            // NullReferenceException on its first Rows.Add, which the catch reports together with
            // the line count.
            DataTable oDt = oDs.Tables["transacao"];
            DataTable oDtResumo = oDs.Tables["Resumo"];
            DataTable oDtTitulos = oDs.Tables["Titulos"];
            // New totals for each read, so a second file read on the same instance starts from
            // zero.
            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();

            try
            {
                StringReader reader = new StringReader(oArquivo.ToString());
                while ((Linha = reader.ReadLine()) != null)
                {
                    linhasProc++;
                    // The first line shorter than 400 ends the read: break leaves the loop, so a
                    // short line in the middle also drops every line after it, while the summary
                    // and totals are still written.
                    if (Linha.Length < 400)
                    {
                        break;
                    }
                    // Detail record: the occurrence is at offsets 108-109, the face value at
                    // 152-164, nosso número at 52-62 and the recibo id at 281-288.
                    if (Linha.Substring(0, 1) == "1")
                    {
                        qtde_boletas++;
                        // Per-detail values are reset so nothing from the previous detail
                        // survives; TryParse also sets its out value to 0 when the text does not
                        // parse.
                        Valor_Titulo = 0;
                        idRec = 0;
                        Ocorrencia = Linha.Substring(108, 2);
                        // The value field is in cents with no separator: 0000000012345 parses to
                        // 12345 and counts as 123.45 after the division by 100.
                        decimal.TryParse(Linha.Substring(152, 13), out Valor_Titulo);
                        NossoNro = Linha.Substring(52, 11);
                        // idRec stays 0 when its eight characters are not a number; it is the
                        // recibo id attached to titles, transactions and rejections.
                        Int32.TryParse(Linha.Substring(281, 8), out idRec);

                        // Occurrence 02 confirms a title: it is counted, its value added to the
                        // confirmed total, and a Titulos row stores the recibo id and nosso
                        // número.
                        if (Ocorrencia == "02")
                        {
                            qtde_boletas_confirmadas++;
                            Vr_Total_Boletas_Confirmadas += Valor_Titulo / 100;
                            //302-307 Data da Baixa - Não há; 281 - 288
                            oDtTitulos.Rows.Add(new Object[] { null, idRec, NossoNro, Semaforo_Trailler });
                        }
                        else if (Ocorrencia == "03")
                        {
                            // Occurrence 03 is a rejection: offsets 318-325 hold four
                            // two-character codes, and each goes to Grava_Rejeicao, which skips
                            // blanks and 00.
                            qtde_boletas_rejeitadas++;
                            Rejeicoes = Linha.Substring(318, 8);
                            // Steps i = 0, 2, 4, 6, one code per step, so 08090000 gives 08, 09,
                            // 00 and 00, of which the two 00 add no row.
                            for (int i = 0; i < 8; i += 2)
                            {
                                Rejeicao = Rejeicoes.Substring(i, 2);
                                Grava_Rejeicao(idRec, Rejeicao);
                            }
                        }
                        else if (Ocorrencia == "06")
                        {

                            // Occurrence 06 is a liquidation: Liquido is the 13-digit amount at
                            // offsets 253-265 and Vr_Liquido the seven digits at 181-187, both in
                            // cents.
                            Liquido = 0;
                            Vr_Liquido = 0;
                            decimal.TryParse(Linha.Substring(253, 13), out Liquido);// 253-265
                            decimal.TryParse(Linha.Substring(181, 7), out Vr_Liquido); // 181 - 187
                            // The movement date is rebuilt from DDMMYY at offsets 110-115 as
                            // DD/MM/20YY and parsed by Convert.ToDateTime with the current
                            // culture; a malformed date throws into the catch.
                            Data_Movimento = Convert.ToDateTime(Linha.Substring(110, 2) + "/" + Linha.Substring(112, 2) + "/20" + Linha.Substring(114, 2));

                            // A blank or all-zero credit date falls back to the Data_Credito
                            // property, so that property is expected to be set before the read.
                            if (Linha.Substring(175, 6).Trim() != "" && Linha.Substring(175, 6) != "000000")
                                Data_Credito = Convert.ToDateTime(Linha.Substring(175, 2) + "/" + Linha.Substring(177, 2) + "/20" + Linha.Substring(179, 2));
                            else
                                Data_Credito = _Data_Credito;

                            // The object array follows the column order of the transacao table;
                            // both amounts are stored in units after dividing by 100, and
                            // Nome_Arquivo_Retorno is whatever the header line supplied, empty if
                            // no header came first.
                            oDt.Rows.Add(new Object[] { null, null, Semaforo_Trailler, NossoNro, idRec, Liquido / 100, 0, 0, 0, Vr_Liquido / 100, Data_Movimento, Data_Credito, Nome_Arquivo_Retorno, null });
                            qtde_boletas_baixa++;
                            // The baixa total adds Liquido and the liquid total adds Vr_Liquido,
                            // both already divided by 100, so 0000000010000 adds 100.00.
                            Vr_Total_Boletas_Baixa_Aplicadas += Liquido / 100;
                            Vr_Total_Liquido += Vr_Liquido / 100;
                        }
                    }
                    else if (Linha.Substring(0, 1) == "0")
                    {
                        // Nine characters from offsets 31-39 of the header, kept for every
                        // transacao row added after it.
                        Nome_Arquivo_Retorno = Linha.Substring(31, 9); //Nome do arquivo que o banco enviou com o retorno
                    }

                    // Every line that is neither header nor trailer is added to the totals by
                    // occurrence, using the Ocorrencia and amounts left by the latest detail line;
                    // a 06 line counts its Liquido, any other occurrence its face value.
                    if (Linha.Substring(0, 1) != "0" && Linha.Substring(0, 1) != "9")
                    {
                        //Pega Liquido se Baixado - (Valor Lançado do Recibo)
                        if (Ocorrencia == "06")
                            ValorBaixa = Liquido / 100;
                        else
                            ValorBaixa = Valor_Titulo / 100;
                        Totaliza_Transacoes(Ocorrencia, ValorBaixa);
                    }
                }

                // One Resumo row per file, in that table's column order; the file and credit dates
                // come from the properties rather than from the lines, and the bank label joins
                // code and name with " - ".
                oDtResumo.Rows.Add(new Object[] { null, null, Data_Arquivo, _Data_Credito,
                                       qtde_boletas,
                                       qtde_boletas_confirmadas,
                                       Vr_Total_Boletas_Confirmadas,
                                       qtde_boletas_baixa,
                                       Vr_Total_Boletas_Baixa_Aplicadas,
                                       qtde_boletas_rejeitadas,
                                       Vr_Total_Liquido,
                                       String.Concat(_Codigo_Banco, " - ", this.Nome_Banco),
                                       null,
                                       null,
                                       null
                                       }
                                      );
                // The Ocorrencias rows are written only after the whole file, because _ResProc is
                // complete only at that point.
                Gravar_Totais_Transacao(ref oDs);
                // AcceptChanges marks every added row as unchanged, so none of them shows as Added
                // in the DataSet's change tracking afterwards.
                oDs.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Any failure, including those raised in Grava_Rejeicao and by the table lookups,
                // becomes a plain Exception whose message ends with the count of lines read.
                throw new Exception(ex.Message + " Linhas Processadas : " + linhasProc.ToString());
            }



        }

        /// <summary>
        /// Valida o arquivo de retorno
        /// </summary>
        /// <paramname="oArquivo"></param>
        /// <returns></returns>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            try
            {
                // Rewinds first, so the stream must be seekable; the StreamReader buffers ahead,
                // so code reading the same stream later must rewind again, as Pega_Data_Credito
                // does.
                oArquivo.Position = 0;
                StreamReader srArquivo = new StreamReader(oArquivo);
                // Only the header line is checked; an empty stream gives a null line, whose
                // Substring throws and is rethrown as Exception.
                string Linha = srArquivo.ReadLine();
                if (_Tamanho_Linha == 400)
                {
                    // Zero-based offsets 2-8 must read RETORNO and offsets 11-18 COBRANCA; any
                    // other text is reported through ErroValidacaoRetorno.
                    if (Linha.Substring(2, 7) != "RETORNO" || Linha.Substring(11, 8) != "COBRANCA")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }
                else
                {
                    // Any Tamanho_Linha other than 400, including the default 0, fails validation.
                    _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 400 posições implementado";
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
        /// Finds the credit date of a collection return: the date on the first liquidation line, or
        /// Data_Arquivo when there is none.
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {

            DateTime? Data_Credito = null;
            // Rewinds so reading starts again at the header; the first ReadLine below reads that
            // header and discards it.
            oArquivo.Position = 0;
            StreamReader srArquivo = new StreamReader(oArquivo);
            string Linha = srArquivo.ReadLine();
            while (!(srArquivo.EndOfStream))
            {
                Linha = srArquivo.ReadLine();
                // Reaching end of stream right after a read means that line was the last one,
                // which is taken as the trailer and not examined.
                if (srArquivo.EndOfStream)
                    break; // e o trailler
                // Occurrence 06 or 07 at offsets 108-109 ends the search at the first match; its
                // date is the DDMMYY at offsets 110-115, read as DD/MM/20YY with the current
                // culture.
                if (Linha.Substring(108, 2) == "06" || Linha.Substring(108, 2) == "07")  // verifica as ocorrencias de liquidacao
                {
                    Data_Credito = Convert.ToDateTime(Linha.Substring(110, 2) + "/" + Linha.Substring(112, 2) + "/20" + Linha.Substring(114, 2));
                    return Data_Credito;
                }
            }
            // Reached only when no line matched, including a file with just a header and a
            // trailer; the instance's Data_Arquivo is returned, which is DateTime.MinValue if it
            // was never assigned.
            if (Data_Credito == null)
            {
                // se nao houve ocorrencias de liquidação
                Data_Credito = Data_Arquivo;
            }
            return Data_Credito;

        }
        #endregion IRemessaCobranca Members



        /// <summary>
        /// Reads the file date from a 400-column header: DDMMYY at offsets 94-99 becomes
        /// DD/MM/20YY; with any other Tamanho_Linha the result is null.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? Data_Movimento = null;

            if (_Tamanho_Linha == 400)
            {
                Data_Movimento = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));
            }

            return Data_Movimento;
        }

        /// <summary>
        /// Builds the rejection-code table on first use only; Dictionary.Add throws on a repeated
        /// key, so each code below may appear just once.
        /// </summary>
        private Dictionary<string, string> oCorrencias_Cobranca()
        {
            if (_oCorr_Cobranca == null)
            {
                _oCorr_Cobranca = new Dictionary<string, string>();
                _oCorr_Cobranca.Add("00", "Sem Complemento a informar");
                _oCorr_Cobranca.Add("01", "Código do Banco Inválido");
                _oCorr_Cobranca.Add("04", "Código de Movimento não permitido para a carteira");
                _oCorr_Cobranca.Add("05", "Código de Movimento Inválido");
                _oCorr_Cobranca.Add("06", "Número de Inscrição do Beneficiário Inválido");
                _oCorr_Cobranca.Add("07", "Agência - Conta Inválida");
                _oCorr_Cobranca.Add("08", "Nosso Número Inválido");
                _oCorr_Cobranca.Add("09", "Nosso Número Duplicado");
                _oCorr_Cobranca.Add("10", "Carteira inválida");
                _oCorr_Cobranca.Add("12", "Tipo de Documento Inválido");
                _oCorr_Cobranca.Add("15", "Data de Vencimento inferior a 5 dias uteis para remessa gráfica");
                _oCorr_Cobranca.Add("16", "Data de Vencimento Inválida");
                _oCorr_Cobranca.Add("17", "Data de Vencimento Anterior à Data de Emissão");
                _oCorr_Cobranca.Add("18", "Vencimento fora do Prazo de Operação");
                _oCorr_Cobranca.Add("20", "Valor do Título Inválido");
                _oCorr_Cobranca.Add("24", "Data de Emissão Inválida");
                _oCorr_Cobranca.Add("25", "Data de Emissão Posterior à data de Entrega");
                _oCorr_Cobranca.Add("26", "Código de juros inválido");
                _oCorr_Cobranca.Add("27", "Valor de juros inválido");
                _oCorr_Cobranca.Add("28", "Código de Desconto inválido");
                _oCorr_Cobranca.Add("29", "Valor de Desconto inválido");
                _oCorr_Cobranca.Add("30", "Alteração de Dados Rejeitada");
                _oCorr_Cobranca.Add("33", "Valor de Abatimento Inválido");
                _oCorr_Cobranca.Add("34", "Valor do Abatimento Maior ou Igual ao Valor do título");
                _oCorr_Cobranca.Add("37", "Código para Protesto Inválido");
                _oCorr_Cobranca.Add("38", "Prazo para Protesto Inválido");
                _oCorr_Cobranca.Add("39", "Pedido de Protesto Não Permitido para o Título");
                _oCorr_Cobranca.Add("40", "Título com Ordem de Protesto Emitida");
                _oCorr_Cobranca.Add("41", "Pedido de Cancelamento/ Sustação para Títulos sem Instrução de Protesto");
                _oCorr_Cobranca.Add("45", "Nome do Pagador não informado");
                _oCorr_Cobranca.Add("46", "Número de Inscrição do Pagador Inválido");
                _oCorr_Cobranca.Add("47", "Endereço do Pagador Não Informado");
                _oCorr_Cobranca.Add("48", "CEP Inválido");
                _oCorr_Cobranca.Add("52", "Unidade Federativa Inválida");
                _oCorr_Cobranca.Add("57", "Código de Multa inválido");
                _oCorr_Cobranca.Add("58", "Data de Multa inválido");
                _oCorr_Cobranca.Add("59", "Valor / percentual de Multa inválido");
                _oCorr_Cobranca.Add("60", "Movimento para Título não Cadastrado");
                _oCorr_Cobranca.Add("63", "Entrada para Título já Cadastrado");
                _oCorr_Cobranca.Add("79", "Data de Juros inválida");
                _oCorr_Cobranca.Add("80", "Data de Desconto inválida");
                _oCorr_Cobranca.Add("86", "Seu Número Inválido");
                _oCorr_Cobranca.Add("A5", "Título Liquidado");
                _oCorr_Cobranca.Add("A8", "Valor do Abatimento Inválido para Cancelamento");
                _oCorr_Cobranca.Add("C0", "Sistema Intermitente – Entre em contato com sua Cooperativa");
                _oCorr_Cobranca.Add("C1", "Situação do título Aberto");
                _oCorr_Cobranca.Add("C3", "Status do Borderô Inválido");
                _oCorr_Cobranca.Add("C4", "Nome do Beneficiário Inválido");
                _oCorr_Cobranca.Add("C5", "Documento Inválido");
                _oCorr_Cobranca.Add("C6", "Instrução não Atualiza Cadastro do Título");
                _oCorr_Cobranca.Add("C7", "Título não registrado na CIP");
                _oCorr_Cobranca.Add("C8", "Situação do Borderô inválida");
                _oCorr_Cobranca.Add("C9", "Título inválido conforme situação CIP");
                _oCorr_Cobranca.Add("E0", "CEP indicado para o endereço do Pagador não compatível com os Correios");
                _oCorr_Cobranca.Add("E1", "Logradouro para o endereço do Pagador não compatível com os Correios, para o CEP indicado");
                _oCorr_Cobranca.Add("E2", "Tipo de logradouro para o endereço do Pagador não compatível com os Correios, para o CEP indicado");
                _oCorr_Cobranca.Add("E3", "Bairro para o endereço do Pagador não compatível com os Correios, para o CEP indicado");
                _oCorr_Cobranca.Add("E4", "Cidade para o endereço do Pagador não compatível com os Correios, para o CEP indicado");
                _oCorr_Cobranca.Add("E5", "UF para o endereço do Pagador não compatível com os Correios, para o CEP indicado");
                _oCorr_Cobranca.Add("E6", "Dados do segmento / registro opcional de endereço do pagador, incompletos no arquivo remessa");
            }
            return _oCorr_Cobranca;
        }
        /// <summary>
        /// Adds one Registros_Rejeitados row for one rejection code of a recibo.
        /// </summary>
        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao)
        {
            // Blank slots and 00 mean no rejection, so a field holding fewer than four real codes
            // adds only as many rows as there are real codes.
            if (String.IsNullOrWhiteSpace(Cod_Rejeicao))
            {
                return;
            }
            if (Cod_Rejeicao == "00")
            {
                return;
            }
            Dictionary<string, string> oDic = oCorrencias_Cobranca();
            string sDesc = String.Empty;

            // A known code is stored as the code, " - " and its text, for example 08 followed by
            // its description.
            if (oDic.TryGetValue(Cod_Rejeicao, out sDesc))
            {
                sDesc = Cod_Rejeicao + " - " + sDesc;
            }
            else
            {
                // For an unknown code TryGetValue has set sDesc to null, so the stored text is
                // this fixed message alone, without the code.
                sDesc += " - Ocorrência não identificada para este código - Verifique junto ao banco ";

            }
            // Writes to the _odsBaixa field rather than to a parameter, so rejections go to the
            // DataSet given through odsBaixa; the object array must follow the column order of
            // that table.
            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(new Object[] { null, 
                                                                Recibo, 
                                                                "Cobrança - Rejeições ( Entrada da cobrança rejeitada )", 
                                                                sDesc });

        }

        /// <summary>
        /// Accumulates totals in _ResProc: an existing key gets Qtde + 1 and Valor + vr, a new key
        /// starts at 1 and vr, so two 06 lines of 100.00 and 50.00 leave 06 at 2 and 150.00.
        /// </summary>
        private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                TransacoesRetornoCobranca cntResumo = _ResProc[Ocorrencia];
                cntResumo.Qtde = cntResumo.Qtde + 1;
                cntResumo.Valor = cntResumo.Valor + vr;
            }
            else
            {
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
            }
        }

        /// <summary>
        /// Writes one Ocorrencias row per occurrence seen, in the key order of _ResProc; codes
        /// missing from OcorrenciasProcessamento get an empty description.
        /// </summary>
        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {
            Dictionary<string, string> oCorr = OcorrenciasProcessamento();
            string occ = String.Empty;
            string descr = String.Empty;
            int qtde = 0;
            decimal valor = 0;
            foreach (KeyValuePair<string, TransacoesRetornoCobranca> Par in _ResProc)
            {
                occ = Par.Key;
                if (oCorr.ContainsKey(occ))
                    descr = oCorr[occ];
                else
                    descr = String.Empty;
                qtde = Par.Value.Qtde;
                valor = Par.Value.Valor;
                // The object array assumes the Ocorrencias columns are code, description, count
                // and value, in that order.
                oDs.Tables["Ocorrencias"].Rows.Add(new object[] { occ, descr, qtde, valor });
            }
        }

        /// <summary>
        /// Returns a new dictionary on every call, so a caller may change it without affecting
        /// later calls.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento()
        {
            return new Dictionary<string, string>() {
                {"01", "Pago(Título protestado pago em cartório)"},
                {"02", "Instrução Confirmada"},
                {"03", "Instrução Rejeitada"},
                {"04", "Sustado Judicial(Título protestado sustado judicialmente)"},
                {"06", "Liquidação Normal"},
                {"07", "Liquidação em Condicional(Título liquidado em cartório com cheque do próprio devedor)"},
                {"08", "Sustado Definitivo(Título protestado sustado judicialmente)"}
            };

        }
        #region Implementação de layout registrado e pagamento eletrônico

        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            // Throws a plain Exception on every call, not NotSupportedException as the members at
            // the end of the class do.
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        /// <summary>
        /// Monta a remessa de pagamento eletrônico
        /// </summary>
        /// <paramname="oDs">DataSet contendo os registros do arquivo</param>
        /// <returns>StringBuilder com o arquivo de pagamento eletrônico</returns>
        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            // Writes the whole payment file into _Arquivo: for each row of table 0 a file header,
            // then every lot of table 1 with its header, its transactions from table 2 and its
            // trailer from table 3, and finally the file trailer from row 0 of table 4.
            try
            {
                // The buffer is recreated on each call, so each call returns a new StringBuilder.
                _Arquivo = new StringBuilder(String.Empty);
                foreach (DataRow RowHeaderArquivo in oDs.Tables[0].Rows) // Itera em cada header de arquivo
                {
                    Header_Arquivo_PE(RowHeaderArquivo);

                    // Lots are not filtered by the file header, so with several rows in table 0
                    // every lot and the same file trailer are written again under each file
                    // header.
                    foreach (DataRow RowHeaderLote in oDs.Tables[1].Rows) // Itera em cada header de lote
                    {
                        // A lot's transactions are the table 2 rows whose id_header_lote equals
                        // the lot's id; the same selection is passed to the header writer and run
                        // again for the loop.
                        Header_Lote_PE(RowHeaderLote, oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"].ToString()));
                        foreach (DataRow RowTransacao in oDs.Tables[2].Select("id_header_lote = " + RowHeaderLote["id"].ToString()))
                        {
                            // tipo_pagto_sigadm picks the writer: 5, 6, 7 and P go to segments A
                            // and B, 8 and Q to segment J, D and F to segment N, and E, H, I, J,
                            // K, M and O to segment O; any other code writes no line for that row.
                            string tipo_pagto = RowTransacao["tipo_pagto_sigadm"].ToString();
                            if ((tipo_pagto == "5") || (tipo_pagto == "6") || (tipo_pagto == "7") || (tipo_pagto == "P")) //TED,DOC, DOC COMPE, PIX
                            {
                                //Itera em cada transação de pagamento
                                if (RowTransacao["segmento"].ToString() == "A")
                                {
                                    //Segmento A
                                    Transacao_PE_Tipo_5_6_7_P_SEG_A(RowTransacao);
                                }
                                else
                                {
                                    //Segmento B
                                    Transacao_PE_Tipo_5_6_7_P_SEG_B(RowTransacao);
                                }
                            }
                            else if ((tipo_pagto == "8") || (tipo_pagto == "Q")) //Pagamento de boletos
                            {
                                // A blank codigo_registro marks the main J line; a filled one
                                // marks the optional J line, written by the _52 writer.
                                if (RowTransacao["codigo_registro"].ToString() == "")
                                {
                                    Transacao_PE_Tipo_8_Q_J(RowTransacao);
                                }
                                else
                                {
                                    //registro opcional 52
                                    Transacao_PE_Tipo_8_Q_J_52(RowTransacao);
                                }
                            }
                            else if ((tipo_pagto == "D") || (tipo_pagto == "F"))
                            {
                                //Multiplas arrecadações - FGTS| Impostos e taxas (DARF Normal)
                                Transacao_PE_Tipo_D_F(RowTransacao, tipo_pagto);
                            }
                            else if ((tipo_pagto == "E") ||
                                (tipo_pagto == "H") ||
                                     (tipo_pagto == "I") ||
                                     (tipo_pagto == "J") ||
                                     (tipo_pagto == "K") ||
                                     (tipo_pagto == "M") ||
                                     (tipo_pagto == "O"))
                            {
                                Transacao_PE_Tipo_E_H_I_J_K_M_O(RowTransacao);
                            }
                        }
                        // Takes the first trailer row whose id_header_lote matches the lot;
                        // indexing [0] throws when the lot has no trailer row.
                        Trailler_Lote_PE(oDs.Tables[3].Select("id_header_lote = " + RowHeaderLote["id"].ToString())[0], RowHeaderLote);
                    }

                    // Row 0 of table 4 is written as the file trailer after every file header's
                    // lots.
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
        /// Monta header do arquivo de pagamento eletrônico
        /// </summary>
        /// <paramname="RowHeaderArquivo">DataRow com os dados do header do arquivo</param>
        private void Header_Arquivo_PE(DataRow RowHeaderArquivo)
        {
            // Every record written by the _PE methods is 240 characters, built from fixed literals
            // and from fields forced to width by Append_NumEsq and Append_TxtDir; here
            // 3+4+1+9+1+14+20+6+13+1+30+30+10+1+8+6+6+3+5+20+20+29 = 240.
            try
            {
                // The company name is cleaned of special characters before Append_TxtDir trims it
                // and cuts it to 30.
                string nome_empresa = Utility.RetiraCaracteresEspeciais(RowHeaderArquivo["nome_empresa"].ToString().Trim());
                // Fixed text placed in the 30-column bank name field.
                string nome_banco = "UnicredCoop";

                // Posições [ 001 - 003 ] Código do Banco na Compensação
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de Serviço "0000"
                Append_NumEsq("0", 4);
                // Posições [ 008 - 008 ] Tipo de serviço "0"
                _Arquivo.Append("0");
                // Posições [ 009 - 017 ] Uso exclusivo do banco "CNAB"
                Append_TxtDir(" ", 9);
                // Posições [ 018 - 018 ] Tipo de inscrição da empresa [1 Cpf | 2 Cnpj]
                Append_NumEsq(RowHeaderArquivo["tipo_inscricao"].ToString(), 1);
                // Posições [ 019 - 032 ] Número de inscrição da empresa [ Cpf | Cnpj ]
                Append_NumEsq(RowHeaderArquivo["numero_inscricao"].ToString(), 14);
                // Posições [ 033 - 052 ] Código do convênio do banco(Código do Cedente)
                Append_TxtDir(RowHeaderArquivo["convenio"].ToString(), 20);
                // Posições [ 053 - 058 ] Agência mantenedora da conta de débito
                Append_NumEsq(RowHeaderArquivo["agencia"].ToString(), 6);
                // Posições [ 059 - 071 ] Conta corrente / DV / bloqueio para débito
                Append_NumEsq(RowHeaderArquivo["conta_corrente"].ToString() + RowHeaderArquivo["dac_conta"].ToString(), 13);
                // Posições [ 072 - 072 ] DV da agência/conta/débito "" | Campo não utilizado
                _Arquivo.Append(" ");
                // Posições [ 073 - 102 ] Nome da empresa
                Append_TxtDir(nome_empresa, 30);
                // Posições [ 103 - 132 ] Nome do banco
                Append_TxtDir(nome_banco, 30);
                // Posições [ 133 - 142 ] Campo não utilizado
                Append_TxtDir(" ", 10);
                // Posições [ 143 - 143 ] Código remessa[1] / retorno[2]
                _Arquivo.Append("1");
                // Posições [ 144 - 151 ] Data de geração do arquivo
                Append_NumEsq(RowHeaderArquivo["data_geracao"].ToString(), 8);
                // Posições [ 152 - 157 ] Hora de geração no arquivo
                Append_NumEsq(RowHeaderArquivo["hora_geracao"].ToString(), 6);
                // Posições [ 158 - 163 ] Número seqüencial do arquivo (opcional)
                Append_NumEsq(RowHeaderArquivo["nro_remessa"].ToString(), 6);
                // Posições [ 164 - 166 ] Nº da versão do layout
                Append_NumEsq(RowHeaderArquivo["layout_arquivo"].ToString(), 3);
                // Posições [ 167 - 171 ] Densidade de gravação do arquivo
                _Arquivo.Append("01600");
                // Posições [ 172 - 191 ] Para uso reservado do banco
                Append_TxtDir(" ", 20);
                // Posições [ 192 - 211 ] Para uso reservado da empresa
                Append_TxtDir(" ", 20);
                // Posições [ 212 - 240 ] Para uso exclusivo CNAB
                Append_TxtDir(" ", 29);
                // AppendLine ends the record with Environment.NewLine, so the line break written
                // depends on the platform.
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Monta trailler do arquivo de pagamento eletrônico
        /// </summary>
        /// <paramname="RowTrilerArquivo">DataRow com os dados do trailler do arquivo</param>
        private void Trailer_Arquivo_PE(DataRow RowTrilerArquivo)
        {
            // Lot 9999 and record type 9 mark the file trailer; its two counts come from the
            // trailer row as given and are cut to their last six characters if longer.
            try
            {
                // Posições [ 001 - 003 ] Código do Banco na Compensação
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de Serviço
                _Arquivo.Append("9999");
                // Posições [ 008 - 008 ] Tipo de Registro
                _Arquivo.Append("9");
                // Posições [ 009 - 017 ] CNAB
                Append_TxtDir(" ", 9);
                // Posições [ 018 - 023 ] Quantidade de lotes neste arquivo
                Append_NumEsq(RowTrilerArquivo["qtde_registros"].ToString(), 6);
                // Posições [ 024 - 029 ] Quantidade de registros neste arquivo
                Append_NumEsq(RowTrilerArquivo["qtde_total_registros"].ToString(), 6);
                // Posições [ 030 - 035 ] Quantidade de contas p/conciliação (lotes)- Zeros
                Append_NumEsq("0", 6);
                // Posições [ 036 - 240 ] CNAB
                Append_TxtDir(" ", 205);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Monta header do lote de pagamento
        /// </summary>
        /// <paramname="RowHeaderLote">DataRow com os dados do header de lote</param>
        /// <paramname="TabelaLancamentos">DataRow com os dados dos lançamentos e transações de pagamentos</param>
        private void Header_Lote_PE(DataRow RowHeaderLote, DataRow[] TabelaLancamentos)
        {
            // Indicator for columns 223-224: 00 by default, two spaces when the lot layout is 040.
            string versao_layout_lote = "00";
            if (RowHeaderLote["layout_lote"].ToString() == "040")
            {
                versao_layout_lote = "  ";
            }

            // Lot header of 240 columns; the street number passes through Utility.SoNumeros with
            // 10 before Append_NumEsq keeps its last five characters, and the text fields are
            // cleaned of special characters.
            try
            {
                // Posições [ 001 - 003 ] Código do Banco na Compensação
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Número do Lote de Pagamento
                Append_NumEsq(RowHeaderLote["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Tipo de registro = "1"
                _Arquivo.Append("1");

                // Posições [ 009 - 009 ] Tipo de Operação = "C"
                _Arquivo.Append("C");
                // Posições [ 010 - 011 ] Tipo de pagamento [TED=05|DOC(comp)=06|DOC(Disp.)=07]
                Append_NumEsq(RowHeaderLote["tipo_pagamento"].ToString(), 2);
                // Posições [ 012 - 013 ] Forma de pagamento [TED=41| DOC(comp)=03|DOC(Disp.)=01]
                Append_NumEsq(RowHeaderLote["forma_pagamento"].ToString(), 2);
                // Posições [ 014 - 016 ] Layout do lote
                Append_NumEsq(RowHeaderLote["layout_lote"].ToString(), 3);
                // Posições [ 017 - 017 ] Uso exclusivo banco "" | Campo não utilizado
                Append_TxtDir(" ", 1);
                // Posições [ 018 - 018 ] Tipo de inscrição da empresa [1 Cpf | 2 Cnpj]
                Append_NumEsq(RowHeaderLote["tipo_inscricao"].ToString(), 1);
                // Posições [ 019 - 032 ] Número de inscrição da empresa [ Cpf | Cnpj ]
                Append_NumEsq(RowHeaderLote["numero_inscricao"].ToString(), 14);
                // Posições [ 033 - 052 ] Código do convênio do banco(Código do Cedente)
                Append_TxtDir(RowHeaderLote["convenio"].ToString(), 20);
                // Posições [ 053 - 058 ] Agência da conta de débito
                Append_NumEsq(RowHeaderLote["agencia"].ToString(), 6);
                // Posições [ 059 - 071 ] Conta corrente e DAC sistema débito
                Append_NumEsq(RowHeaderLote["conta_corrente"].ToString() + RowHeaderLote["dac_conta"].ToString(), 13);
                // Posições [ 072 - 072 ] DV da agência/conta/débito "" | Campo não utilizado
                Append_TxtDir(" ", 1);
                // Posições [ 073 - 102 ] Nome da empresa
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["nome_empresa"].ToString()), 30);
                // Posições [ 103 - 142 ] Campo não utilizado
                Append_TxtDir(" ", 40);
                // Posições [ 143 - 172 ] Logradouro
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["endereco_conta"].ToString()), 30);
                // Posições [ 173 - 177 ] Número do local
                Append_NumEsq(Utility.SoNumeros(RowHeaderLote["nro_endereco_conta"].ToString(), 10), 5);
                // Posições [ 178 - 192 ] Complemento do local
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["complemento_conta"].ToString()), 15);
                // Posições [ 193 - 212 ] Cidade
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowHeaderLote["cidade_conta"].ToString()), 20);
                // Posições [ 213 - 220 ] CEP
                Append_NumEsq(RowHeaderLote["cep_conta"].ToString(), 8);
                // Posições [ 221 - 222 ] Estado
                Append_TxtDir(RowHeaderLote["estado_conta"].ToString(), 2);
                // Posições [ 223 - 224 ] Indicador de forma de pagamento
                Append_TxtDir(versao_layout_lote, 2);
                // Posições [ 225 - 230 ] Campo não utilizado
                Append_TxtDir(" ", 6);
                // Posições [ 231 - 240 ] Ocorrências para retorno
                Append_TxtDir(" ", 10);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Monta trailler do lote
        /// </summary>
        /// <paramname="RowTrailerLote">DataRow com os dados do trailler do lote</param>
        /// <paramname="RowHeaderLote">DataRow com os dados do header do lote</param>
        private void Trailler_Lote_PE(DataRow RowTrailerLote, DataRow RowHeaderLote)
        {
            // Lot trailer of type 5; its record count and value sum come from the trailer row, and
            // Append_NumEsq keeps their last 6 and 18 characters.
            try
            {
                // Posições [ 001 - 003 ] Código do Banco na Compensação
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Número do Lote de Pagamento
                Append_NumEsq(RowTrailerLote["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Tipo de registro = "5"
                _Arquivo.Append("5");
                // Posições [ 009 - 017 ] CNAB = Espaços em branco
                Append_TxtDir(" ", 9);
                // Posições [ 018 - 023 ] Quantidade de registros deste lote
                Append_NumEsq(RowTrailerLote["qtde_registros"].ToString(), 6);
                // Posições [ 024 - 041 ] Somatória de valores do lote
                Append_NumEsq(RowTrailerLote["valor_total"].ToString(), 18);

                // String.Contains on the literal "11,16,17" is a substring test, so
                // forma_pagamento 11, 16 and 17 take the short branch, and so do fragments such as
                // 1, 6, 7, a comma or an empty value; both branches fill columns 42-240 with 199
                // characters.
                if ("11,16,17".Contains(RowHeaderLote["forma_pagamento"].ToString()))
                {
                    // Posições [ 042 - 240 ] CNAB = Espaços em branco
                    Append_TxtDir(" ", 199);
                }
                else
                {
                    // Posições [ 042 - 059 ] Quantidade de moedas
                    Append_NumEsq("0", 18);
                    // Posições [ 060 - 065 ] Número aviso débito
                    Append_NumEsq("0", 6);
                    // Posições [ 066 - 240 ] CNAB = Espaços em branco
                    Append_TxtDir(" ", 175);
                }
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Monta segmento A da transação de pagamento [TED - DOC].
        /// O segmento A com o segmento B - formam a transação de pagmento.
        /// </summary>
        /// <paramname="RowTransacao">DataRow com os dados da transação de pagamento</param>
        private void Transacao_PE_Tipo_5_6_7_P_SEG_A(DataRow RowTransacao)
        {
            // Segment A of a TED, DOC or Pix transfer; the amount and sequence number come from
            // the row ready to write, since Append_NumEsq only pads with zeros and does not format
            // decimals, and agencia is left-aligned with spaces unlike the zero-padded account.
            try
            {
                // Posições [ 001 - 003 ] Código do Banco
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de pagamento
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Tipo de registro = "3"
                _Arquivo.Append("3");
                // Posições [ 009 - 013 ] Número seqüencial de registro
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                // Posições [ 014 - 014 ] Código de segmento = "A"
                _Arquivo.Append("A");
                // Posições [ 015 - 015 ] Tipo de movimento
                _Arquivo.Append("0");
                // Posições [ 016 - 017 ] Código de instrução p/movimento
                _Arquivo.Append("00");
                // Posições [ 018 - 020 ] Câmara compensação(030 | doc disp | ted)
                Append_NumEsq(RowTransacao["camara_compensacao"].ToString(), 3);
                // Posições [ 021 - 023 ] Código do banco favorecido na Compensação
                Append_NumEsq(RowTransacao["banco_favorecido"].ToString(), 3);
                // Posições [ 024 - 029 ] Agência mantenedora da conta do favorecido
                Append_TxtDir(RowTransacao["agencia"].ToString(), 6);
                // Posições [ 030 - 041 ] Conta corrente do favorecido
                Append_NumEsq(RowTransacao["conta"].ToString(), 12);
                // Posições [ 042 - 042 ] DV da conta do favorecido
                Append_NumEsq(RowTransacao["digito_conta"].ToString(), 1);
                // Posições [ 043 - 043 ] DV da ag/cont do favorecido (deixar em branco)
                Append_TxtDir(" ", 1);
                // Posições [ 044 - 073 ] Nome do favorecido
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                // Posições [ 074 - 093 ] Seu número (opcional)
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                // Posições [ 094 - 101 ] Data do pagamento ["0" doc comp | data |  "0" doc disp]
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                // Posições [ 102 - 104 ] Tipo da moeda
                Append_TxtDir(RowTransacao["moeda"].ToString(), 3);
                // Posições [ 105 - 119 ] Quantidade de moedas
                Append_NumEsq("0", 15);
                // Posições [ 120 - 134 ] Valor do pagamento
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                // Posições [ 135 - 154 ] Nosso número (opcional) | Valor do pagamento
                Append_TxtDir(" ", 20);
                // Posições [ 155 - 162 ] Data real da efetivação do pagamento (doc/comp)
                Append_NumEsq("0", 8);
                // Posições [ 163 - 177 ] Valor real pagto(doc/comp|todocriadoantes2012)
                Append_NumEsq("0", 15);
                // Posições [ 178 - 217 ] Campo de uso da Unicred Coop
                Append_TxtDir(" ", 40);
                // Posições [ 218 - 219 ] Finalidade do DOC - TED
                Append_TxtDir(RowTransacao["finalidade"].ToString(), 2);
                // Posições [ 220 - 224 ] Complemento da finalidade TED - Código identificador da transferência redes públicas
                Append_TxtDir(RowTransacao["finalidade_ted"].ToString(), 5);
                // Posições [ 225 - 226 ] Campo de uso da Unicred Coop
                Append_TxtDir(" ", 2);
                // Posições [ 227 - 229 ] Campo de uso da Unicred Coop
                Append_TxtDir(" ", 3);
                // Posições [ 230 - 230 ] Aviso par recepção de código de barras e QRCode -> [ 1 = sim | 0 = não | Em branco - sem atualização ]
                _Arquivo.Append("0");
                // Posições [ 231 - 240 ] CNAB = brancos
                Append_TxtDir(" ", 10);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Monta segmento B da transação de pagamento [TED - DOC - PIX].
        /// O segmento A com o segmento B - formam a transação de pagmento.
        /// </summary>
        /// <paramname="RowTransacao">DataRow com os dados da transação de pagamento</param>
        private void Transacao_PE_Tipo_5_6_7_P_SEG_B(DataRow RowTransacao)
        {
            // Segment B follows segment A of the same transfer and carries the Pix key data;
            // tipo_chave_pix is padded left to three but not cut, so a longer value would widen
            // the record, while the key is padded and cut to exactly 99.
            try
            {
                // Posições [ 001 - 003 ] Código do Banco
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de pagamento
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Tipo de registro = "3"
                _Arquivo.Append("3");
                // Posições [ 009 - 013 ] Número seqüencial de registro
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                // Posições [ 014 - 014 ] Código de segmento = "B"
                _Arquivo.Append("B");
                // Posições [ 015 - 017 ] Tipo de chave pix
                _Arquivo.AppendFormat("{0}", RowTransacao["tipo_chave_pix"].ToString().PadLeft(3, ' '));
                // Posições [ 018 - 018 ] Tipo de inscrição
                Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 1);
                // Posições [ 019 - 032 ] Número de inscrição
                Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                // Posições [ 033 - 067 ] Campo de uso do PSP recebedor
                Append_TxtDir(" ", 35);
                // Posições [ 068 - 127 ] Mensagem texto livre
                Append_TxtDir(" ", 60);
                // Posições [ 128 - 226 ] Chave pix
                _Arquivo.AppendFormat("{0}", RowTransacao["chave_pix"].ToString().PadRight(99, ' ').Substring(0, 99));
                // Posições [ 227 - 232 ] Campo de uso da Unicred Coop
                Append_NumEsq("0", 6);
                // Posições [ 233 - 240 ] Campo não tratado no lote de pagamento
                Append_NumEsq("0", 8);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Transação de pagamento - Código de barras
        /// </summary>
        /// <paramname="RowTransacao">DataRow com os dados da transação de pagamento</param>
        private void Transacao_PE_Tipo_8_Q_J(DataRow RowTransacao)
        {
            // Main segment J for paying a barcode slip: data_pagto fills both the due-date and
            // payment-date fields, and valor_pagto both the face-value and paid-amount fields.
            try
            {
                // Posições [ 001 - 003 ] Código do Banco
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de pagamento
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Tipo de registro = "3"
                _Arquivo.Append("3");
                // Posições [ 009 - 013 ] Número seqüencial de registro
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                // Posições [ 014 - 014 ] Código de segmento = "J"
                _Arquivo.Append("J");
                // Posições [ 015 - 015 ] Código de movimento [Tipo Remessa = 0]
                _Arquivo.Append("0");
                // Posições [ 016 - 017 ] Código de instrução de movimento
                Append_NumEsq("0", 2);
                // Posições [ 018 - 061 ] Código de barras do título
                Append_TxtDir(RowTransacao["codigo_barras"].ToString(), 44);
                // Posições [ 062 - 091 ] Nome do beneficiário
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_favorecido"].ToString()), 30);
                // Posições [ 092 - 099 ] Data de vencimento do título
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                // Posições [ 100 - 114 ] Valor nominal do título
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                // Posições [ 115 - 129 ] Valor desconto
                Append_NumEsq("0", 15);
                // Posições [ 130 - 144 ] Valor acréscimo
                Append_NumEsq("0", 15);
                // Posições [ 145 - 152 ] Data do pagamento
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                // Posições [ 153 - 167 ] Valor do pagamento
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                // Posições [ 168 - 182 ] Quantidade de moeda
                Append_NumEsq("0", 15);
                // Posições [ 183 - 202 ] Seu número (Número do documento no sistema do cliente)
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                // Posições [ 203 - 222 ] Campo de uso exclusivo
                Append_TxtDir(" ", 20);
                // Posições [ 223 - 224 ] Tipo de moeda
                Append_TxtDir(RowTransacao["moeda"].ToString(), 2);
                // Posições [ 225 - 240 ] CNAB
                Append_TxtDir(" ", 16);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Transação de pagamento - Código de barras - Informações personalizadas 52
        /// </summary>
        /// <paramname="RowTransacao">DataRow com os dados da transação de pagamento</param>
        private void Transacao_PE_Tipo_8_Q_J_52(DataRow RowTransacao)
        {
            // Optional J line; info_beneficiario chooses whether the payee columns take the
            // beneficiario fields or the fornecedor fields of the row.
            try
            {
                string beneficiario = string.Empty;
                string tipo_inscr = string.Empty;
                string nro_inscr = string.Empty;

                // Convert.ToBoolean throws on DBNull, so the row needs info_beneficiario set.
                if (Convert.ToBoolean(RowTransacao["info_beneficiario"]))
                {
                    beneficiario = RowTransacao["nome_beneficiario"].ToString();
                    tipo_inscr = RowTransacao["tipo_beneficiario"].ToString();
                    nro_inscr = RowTransacao["insc_beneficiario"].ToString();
                }
                else
                {
                    beneficiario = RowTransacao["nome_fornecedor"].ToString();
                    tipo_inscr = RowTransacao["tipo_fornecedor"].ToString();
                    nro_inscr = RowTransacao["inscricao_fornecedor"].ToString();
                }

                // Posições [ 001 - 003 ] Código do Banco
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de pagamento
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Tipo de registro = "3"
                _Arquivo.Append("3");
                // Posições [ 009 - 013 ] Número seqüencial de registro
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                // Posições [ 014 - 014 ] Código de segmento = "J"
                _Arquivo.Append("J");
                // Posições [ 015 - 015 ] Código de movimento
                Append_TxtDir(" ", 1);
                // Posições [ 016 - 017 ] Tipo Inscrição
                Append_NumEsq("01", 2);
                // Posições [ 018 - 019 ] Código de registro de qrcode
                Append_NumEsq(RowTransacao["codigo_registro"].ToString(), 2);
                // Posições [ 020 - 020 ] Tipo sacado
                Append_NumEsq(RowTransacao["tipo_sacado"].ToString(), 1);
                // Posições [ 021 - 035 ] Inscrição sacado
                Append_NumEsq(RowTransacao["inscricao_sacado"].ToString(), 15);
                // Posições [ 036 - 075 ] Nome do sacado
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["nome_sacado"].ToString()), 40);
                // Posições [ 076 - 076 ] Tipo favorecido
                Append_NumEsq(tipo_inscr, 1);
                // Posições [ 077 - 091 ] Inscrição do favorecido
                Append_NumEsq(nro_inscr, 15);
                // Posições [ 092 - 131 ] Nome do beneficiário
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(beneficiario), 40);
                // Type 8 fills columns 132-240 with zero fine fields and blanks; the only other
                // type routed here, Q, writes the Pix payment key cut to 79 and the QR
                // identification cut to 30, which also ends at 240.
                if (RowTransacao["tipo_pagto_sigadm"].ToString() == "8")
                {
                    // Posições [ 132 - 132 ] Tipo multa
                    Append_NumEsq("0", 1);
                    // Posições [ 133 - 147 ] Percentual multa
                    Append_NumEsq("0", 15);
                    // Posições [ 148 - 187 ] Chave pagamento pix
                    Append_TxtDir(" ", 40);
                    // Posições [ 188 - 240 ] CNAB => em brancos
                    Append_TxtDir(" ", 53);
                }
                else
                {
                    // Posições [ 132 - 210 ] Chave pix
                    _Arquivo.AppendFormat("{0}", RowTransacao["chave_pagamento_pix"].ToString().PadRight(79, ' ').Substring(0, 79));
                    // Posições [ 211 - 240 ] Identificação qrcode
                    _Arquivo.AppendFormat("{0}", RowTransacao["identificacao_qrcode"].ToString().PadRight(30, ' ').Substring(0, 30));
                }
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Transações de pagamento - Múltiplas arrecadações | DARF normal
        /// </summary>
        /// <paramname="RowTransacao">DataRow com os dados da transação de pagamento</param>
        /// <paramname="tipo_pagto">Código do tipo de pagamento</param>
        public void Transacao_PE_Tipo_D_F(DataRow RowTransacao, string tipo_pagto)
        {
            // Segment N for tax payments: columns 1-110 are shared, then D and F lay out columns
            // 111-230 differently before the final 10 blanks.
            try
            {
                // Posições [ 001 - 003 ] Código do banco
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de pagamento
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Código de registro = "3"
                _Arquivo.Append("3");
                // Posições [ 009 - 013 ] Número seqüencial de registro
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                // Posições [ 014 - 014 ] Código de segmento = "N"
                _Arquivo.Append("N");
                // Posições [ 015 - 015 ] Tipo de movimento
                _Arquivo.Append("0");
                // Posições [ 016 - 017 ] Código de instrução p/movimento
                Append_NumEsq("0", 2);
                // Posições [ 018 - 037 ] Seu número
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                // Posições [ 038 - 057 ] Nosso número
                Append_TxtDir(" ", 20);
                // Posições [ 058 - 087 ] Nome do contribuinte
                Append_TxtDir(Utility.RetiraCaracteresEspeciais(RowTransacao["contribuinte"].ToString()), 30);
                // Posições [ 088 - 095 ] Data de pagamento
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                // Posições [ 096 - 110 ] Valor do pagamento
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);

                //--------------------------------------------------
                if (tipo_pagto == "D")
                {
                    // Código do tributo
                    Append_TxtDir(RowTransacao["codigo_pagto"].ToString(), 6);

                    // Tipo de inscrição [Fixo 01 = CNPJ]
                    Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);
                    // Número de inscrição
                    Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);
                    //     [ ] Código de receita
                    Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);
                    //    [ ]  O mês de competência
                    Append_NumEsq(RowTransacao["mes"].ToString(), 2);
                    //    [ ]  O ano de competência
                    Append_NumEsq(RowTransacao["ano"].ToString(), 4);
                    //    [ ]  O valor principal do tributo
                    Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);
                    //    [ ]  O valor outras entidades
                    Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);
                    //    [ ]  O valor atualização monetária
                    Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);
                    // CNAB = em brancos
                    Append_TxtDir(" ", 45);
                }
                else
                {
                    // Under F the payment code is zero-padded to four and then left-aligned in a
                    // six-column field, so 12 becomes 0012 followed by two spaces.
                    Append_TxtDir(RowTransacao["codigo_pagto"].ToString().PadLeft(4, '0'), 6);

                    Append_NumEsq(RowTransacao["tipo_favorecido"].ToString(), 2);        //N022
                    Append_NumEsq(RowTransacao["nro_inscricao"].ToString(), 14);         //N023
                    Append_TxtDir(RowTransacao["codigo_registro"].ToString(), 2);         //N024
                    // The F layout puts data_apuracao and 17 zeros where D puts month, year and
                    // other fields, and both fill 120 columns: 6+2+14+2+8+17+15+15+15+8+18 for F
                    // and 6+2+14+2+2+4+15+15+15+45 for D.
                    Append_NumEsq(RowTransacao["data_apuracao"].ToString(), 8);                 //N025
                    Append_NumEsq("0", 17);               //N026
                    Append_NumEsq(RowTransacao["valor_tributo"].ToString(), 15);      //N027
                    Append_NumEsq(RowTransacao["valor_outros"].ToString(), 15);       //N028
                    Append_NumEsq(RowTransacao["valor_atm"].ToString(), 15);           //N029
                    Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);           //N030
                    Append_TxtDir(" ", 18);               //N032
                }
                // Columns 231-240, common to both layouts.
                Append_TxtDir(" ", 10);
                _Arquivo.AppendLine();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Segment O for paying bills or taxes by barcode.
        /// </summary>
        private void Transacao_PE_Tipo_E_H_I_J_K_M_O(DataRow RowTransacao)
        {
            //Segmento "O" Pagamento de Tributos com Código de Barras
            try
            {
                string nome_forn = string.Empty;
                string codigo_barras = string.Empty;
                nome_forn = Utility.RetiraCaracteresEspeciais(RowTransacao["nome_fornecedor"].ToString());
                // The entry is zero-padded on the left to 48 characters, then the twelfth
                // character of each 12-character block (indexes 11, 23, 35 and 47) is dropped,
                // leaving the 44 characters of the barcode field; a shorter entry gets its leading
                // zeros before the blocks are cut.
                codigo_barras = RowTransacao["codigo_barras"].ToString().PadLeft(48, '0');
                codigo_barras = codigo_barras.Substring(0, 11) + codigo_barras.Substring(12, 11) + codigo_barras.Substring(24, 11) + codigo_barras.Substring(36, 11);

                // Posições [ 001 - 003 ] Código do banco
                _Arquivo.Append("136");
                // Posições [ 004 - 007 ] Lote de pagamento
                Append_NumEsq(RowTransacao["codigo_lote"].ToString(), 4);
                // Posições [ 008 - 008 ] Código de registro = "3"
                _Arquivo.Append("3");
                // Posições [ 009 - 013 ] Número seqüencial de registro
                Append_NumEsq(RowTransacao["numero_registro"].ToString(), 5);
                // Posições [ 014 - 014 ] Código de segmento = "O"
                _Arquivo.Append("O");
                // Posições [ 015 - 015 ] Tipo de movimento
                _Arquivo.Append("0");
                // Posições [ 016 - 017 ] Código de instrução p/movimento
                Append_NumEsq("0", 2);
                // Posições [ 018 - 061 ] Código de barras ( I018 )
                Append_TxtDir(codigo_barras, 44);
                // Posições [ 062 - 091 ] Nome do concessionário ( I034 )
                Append_TxtDir(nome_forn, 30);
                // Posições [ 092 - 099 ] Vencimento ( I029 )
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                // Posições [ 100 - 107 ] Data do pagamento ( I033 ) - mesma data do vencimento
                Append_NumEsq(RowTransacao["data_pagto"].ToString(), 8);
                // Posições [ 108 - 122 ] Valor pago ( I049 )
                Append_NumEsq(RowTransacao["valor_pagto"].ToString(), 15);
                // Posições [ 123 - 142 ] Seu número
                Append_TxtDir(RowTransacao["seu_numero"].ToString(), 20);
                // Posições [ 143 - 162 ] Nosso número
                Append_TxtDir(" ", 20);
                // Posições [ 163 - 240 ] CNAB
                Append_TxtDir(" ", 78);
                _Arquivo.AppendLine();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Adiciona texto com espaços no lado direito
        /// </summary>
        /// <paramname="texto">Texto</param>
        /// <paramname="tamanho">Quantidade de caracteres de espaços</param>
        private void Append_TxtDir(string texto, int tamanho)
        {
            // Text fields are trimmed, cut to tamanho from the left end, then padded right with
            // spaces: "ABC" with 5 gives "ABC  " and "ABCDEFG" with 5 gives "ABCDE"; Trim throws
            // if texto is null.
            texto = texto.Trim();
            if (texto.Length > tamanho)
                texto = texto.Substring(0, tamanho);
            _Arquivo.Append(texto.PadRight(tamanho, ' '));
        }

        /// <summary>
        /// Adiciona valor numérico complementando com zeros no lado esquerdo
        /// </summary>
        /// <paramname="texto">Texto</param>
        /// <paramname="tamanho">Quantidade de caracteres de zeros</param>
        private void Append_NumEsq(string texto, int tamanho)
        {
            // Numeric fields are trimmed, then a value that is too long keeps only its rightmost
            // tamanho characters, then it is padded left with zeros: "7" with 4 gives "0007" and
            // "123456" with 4 gives "3456".
            texto = texto.Trim();
            if (texto.Length > tamanho)
                texto = texto.Substring((texto.Length - tamanho), tamanho);
            _Arquivo.Append(texto.PadLeft(tamanho, '0'));
        }

        /// <summary>
        /// Retorna lista de strings com identificadores dos recibos do arquivo de remessa
        /// </summary>
        /// <paramname="Arquivo">Stream contendo o arquivo de remessa</param>
        /// <paramname="tipo">Tipo do retorno [1 = Arq Txt | 2 = Arq DB]</param>
        /// <returns>Lista de strings com identificadores dos recibos enviados no arquivo de remessa</returns>
        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            // Reads a payment remittance from the stream's current position, without rewinding,
            // and collects each payment's eight-character seu número into comma-separated strings.
            StreamReader oSr = null;
            List<string> Lista = null;

            try
            {
                Lista = new List<string>();

                string identrec = String.Empty;
                string linha = String.Empty;
                int semaforo = 0;

                //Monta lista de strings
                oSr = new StreamReader(Arquivo);
                while (!(oSr.EndOfStream))
                {
                    linha = oSr.ReadLine();
                    // Offset 7 holds the record type; only type 3 detail lines are examined, and a
                    // line shorter than eight characters throws on this Substring.
                    if (linha.Substring(7, 1) == "3") // Se é segmento
                    {
                        // Each segment keeps seu número at a different offset, always eight
                        // characters: A at 73, J at 182, O at 122 and N at 17, matching where the
                        // _PE writers place it.
                        switch (linha.Substring(13, 1)) // Verifica segmento
                        {
                            case "A":
                                // semaforo counts the ids of the current chunk and is reset when a
                                // chunk is closed, so no chunk starts with a comma.
                                if (semaforo != 0) //separa caso não for ultima iteração do loop
                                    identrec += ",";
                                identrec += linha.Substring(73, 8); //recupera o "Seu número" (id do comprovante enviado na remessa)
                                semaforo++;
                                break;
                            case "J":
                                // Optional J lines carry 52 at offsets 17-18 and are skipped, so
                                // each barcode payment adds a single id; segment B lines add none
                                // either.
                                if (linha.Substring(17, 2) != "52") // Se não é segmento opcional
                                {
                                    //Se não é opcional
                                    if (semaforo != 0) //separa caso não for ultima iteração do loop
                                        identrec += ",";

                                    identrec += linha.Substring(182, 8); //recupera o "Seu número" (id do comprovante enviado na remessa)
                                    semaforo++;
                                }
                                break;
                            case "O":
                                if (semaforo != 0) //separa caso não for ultima iteração do loop
                                    identrec += ",";

                                identrec += linha.Substring(122, 8); //recupera o "Seu número" (id do comprovante enviado na remessa)
                                semaforo++;
                                break;
                            case "N":
                                if (semaforo != 0) //separa caso não for ultima iteração do loop
                                    identrec += ",";

                                identrec += linha.Substring(17, 8); //recupera o "Seu número" (id do comprovante enviado na remessa)
                                semaforo++;
                                break;
                        }
                    }
                    // Each id adds 9 characters with its comma, so a chunk of n ids is 9n - 1
                    // long; the first n above 7991 is 889 (8000 characters), and at that point the
                    // chunk is stored and a new one begins.
                    if (identrec != "" && identrec.Length > 7991)
                    {
                        Lista.Add(identrec); //Adiciona as primeiras 1666 transações
                        identrec = string.Empty; //recomeça a adição 
                        semaforo = 0;
                    }
                }
                // Ids left after the last full chunk form the final string; a file with no
                // matching segments returns an empty list.
                if (identrec != "")
                    Lista.Add(identrec); //Adiciona as transações restantes

                oSr = null;
                return Lista;
            }
            catch (GoException ex)
            {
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
            finally
            {
                oSr = null;
            }
        }

        /// <summary>
        /// Valida o arquivo de retorno
        /// </summary>
        /// <paramname="oArquivo"></param>
        /// <returns></returns>
        public Boolean Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            try
            {
                // Rewinds so the header is read, which requires a seekable stream.
                oArquivo.Position = 0;
                StreamReader srArquivo = new StreamReader(oArquivo);
                string Linha = srArquivo.ReadLine();

                // Offset 142 holds the remittance or return code, which Header_Arquivo_PE writes
                // as 1; only 2 passes here.
                if (Linha.Substring(142, 1) != "2")  // 143 posição = 2
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
                    return false;
                }

                // A valid header also sets Data_Arquivo, so this check has a side effect on the
                // instance.
                Data_Arquivo = Retorna_DataArquivo_Arq_Retorno(Linha); // 144 a 157

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            // Builds DD/MM/YYYY from offsets 143-150 and appends HH:mm:ss from offsets 151-156
            // only when they are not blank, then parses the text with the current culture.
            try
            {
                // Posições [144 - 151]    DATA de geração do arquivo de retorno
                // Posições [152 - 157]    HORA de geração do arquivo de retorno
                return Convert.ToDateTime(linhaHeader.Substring(143, 2) + "/" + linhaHeader.Substring(145, 2) + "/" + linhaHeader.Substring(147, 4) +
                                                                (linhaHeader.Substring(151, 6).Trim() != "" ? " " + linhaHeader.Substring(151, 2) + ":" + linhaHeader.Substring(153, 2) + ":" + linhaHeader.Substring(155, 2) : ""));
            }
            catch (GoException ex)
            {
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
        /// Lê o detalhe do arquivo de retorno
        /// </summary>
        /// <paramname="Arquivo">Stream com o arquivo de retorno</param>
        /// <paramname="id_Arquivo_Retorno">Identificador do arquivo de retorno</param>
        /// <returns>DataTable com os dados</returns>
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) // De arquivo de retorno
        {


            // Reads a payment return into a nine-column DataTable, one row per stored payment
            // segment.
            StreamReader oSr = null;
            DataTable oDt = null;

            try
            {
                oSr = new StreamReader(Arquivo);
                // servico keeps the service type of the latest lot header (offsets 11-12) and
                // decides which segments of the lines after it are read; it starts empty, and
                // String.Contains treats an empty value as contained in every list.
                string servico = String.Empty;
                string linha = String.Empty;
                int rec_unicred = 0;
                int rec_empresa = 0;
                DateTime? data_vencto = null;
                decimal valor_pagto = 0;
                string ocorrencia = string.Empty;
                string descr_ocorrencia = String.Empty;
                bool Novo_Registro = false;
                // Autentica lets a segment Z attach its authentication only to a row that was
                // added for the payment just before it.
                bool Autentica = false;
                string nro_documento = String.Empty;
                oDt = new DataTable();
                oDt.Columns.Add("IdArquivos_Retorno", typeof(int));
                oDt.Columns.Add("Lancto", typeof(int));
                oDt.Columns.Add("Remessa", typeof(int));
                oDt.Columns.Add("Vencto", typeof(DateTime));
                oDt.Columns.Add("Valor", typeof(decimal));
                oDt.Columns.Add("Autenticacao", typeof(string));
                oDt.Columns.Add("Ocorrencia_Banco", typeof(string));
                oDt.Columns.Add("Descricao_Ocorrencia", typeof(string));
                oDt.Columns.Add("Nro_Documento", typeof(string));

                while (!oSr.EndOfStream)
                {
                    linha = oSr.ReadLine();
                    // Ids and document number are reset for every line, so a blank id field stores
                    // 0.
                    nro_documento = null;
                    rec_empresa = 0;
                    rec_unicred = 0;
                    // Lot header line: only its service type is kept.
                    if (linha.Substring(7, 1) == "1")
                    {
                        servico = linha.Substring(11, 2);
                    }
                    else if (linha.Substring(7, 1) == "3")
                    {
                        char tipo_seg = Convert.ToChar(linha.Substring(13, 1));
                        // A new payment segment clears the flag; it is set again only if this segment is stored.
                        if (tipo_seg == 'A' || tipo_seg == 'N' || tipo_seg == 'O' || (tipo_seg == 'J' && linha.Substring(17, 2) != "52"))
                            Autentica = false;
                        // The service lists are substring tests on literals, so a two-digit
                        // servico matches only the codes written in them, or every list when
                        // servico is still empty.
                        if ((("01,03,41,43,45").Contains(servico)) && (tipo_seg == 'A')) // 01 a 003
                        {
                            if (linha.Substring(73, 8).Trim() != "") // 74 a 081
                                rec_unicred = Convert.ToInt32(linha.Substring(73, 8));
                            if (linha.Substring(81, 6).Trim() != "") // 82 a 087
                                rec_empresa = Convert.ToInt32(linha.Substring(81, 6));
                            nro_documento = linha.Substring(134, 20).Trim(); // 135 a 154 
                            // The real payment date at offsets 154-161 is used when present and
                            // not all zeros; otherwise the scheduled date at offsets 93-100 is
                            // used.
                            if (linha.Substring(154, 8).Trim() != "" && linha.Substring(154, 8) != "00000000") // 155 a 162)
                                data_vencto = Convert.ToDateTime(linha.Substring(154, 2)
                                                                 + "/" + linha.Substring(156, 2)
                                                                 + "/" + linha.Substring(158, 4));//DD/MM/YEAR
                            else
                                data_vencto = Convert.ToDateTime(linha.Substring(93, 2)
                                                                + "/" + linha.Substring(95, 2)
                                                                + "/" + linha.Substring(97, 4)); //DD/MM/YEAR mov

                            // Amounts have no separator: 13 integer digits and 2 decimals are
                            // joined with a comma and parsed with the current culture, so
                            // 000000000012345 becomes 0000000000123,45, which is 123.45 where the
                            // comma is the decimal separator.
                            if (linha.Substring(119, 15).Trim() != "") // 120 a 134
                                valor_pagto = Convert.ToDecimal(linha.Substring(119, 13) + "," + linha.Substring(132, 2));

                            // Offsets 230-239 hold up to five two-character return codes, turned
                            // into text by Descricao_Ocorrencias_Arq_Retorno.
                            ocorrencia = linha.Substring(230, 10).Trim(); // 231 a 240
                            descr_ocorrencia = Descricao_Ocorrencias_Arq_Retorno(ocorrencia);
                            Novo_Registro = true;
                        }
                        else if ((("30,31,47").Contains(servico)) && (tipo_seg == 'J') && (linha.Substring(17, 2) != "52")) //Segmento opcional
                        {
                            // In segment J the ids sit at offsets 182-189 and 190-195, and the
                            // date stored is the payment date at offsets 144-151.
                            if (linha.Substring(182, 8).Trim() != "") // 183 a 190
                                rec_unicred = Convert.ToInt32(linha.Substring(182, 8));
                            if (linha.Substring(190, 6).Trim() != "") // 191 a 196
                                rec_empresa = Convert.ToInt32(linha.Substring(190, 6));

                            data_vencto = Convert.ToDateTime(linha.Substring(144, 2) // Data do pagamento => 145 a 152
                                                             + "/" + linha.Substring(146, 2)
                                                             + "/" + linha.Substring(148, 4));//DD/MM/YEAR

                            if (linha.Substring(152, 15).Trim() != "") // 153 a 167
                                valor_pagto = Convert.ToDecimal(linha.Substring(152, 13) + "," + linha.Substring(165, 2));

                            nro_documento = linha.Substring(202, 20).Trim(); // 203 a 222

                            ocorrencia = linha.Substring(230, 10).Trim(); // 231 a 240
                            descr_ocorrencia = Descricao_Ocorrencias_Arq_Retorno(ocorrencia);
                            Novo_Registro = true;
                        }
                        else if ((("16,17").Contains(servico)) && (tipo_seg == 'N'))
                        {
                            // In segment N the ids sit at offsets 17-24 and 25-30, where
                            // Transacao_PE_Tipo_D_F wrote seu número.
                            if (linha.Substring(17, 8).Trim() != "") // 18 a 25
                                rec_unicred = Convert.ToInt32(linha.Substring(17, 8));
                            if (linha.Substring(25, 6).Trim() != "") // 26 a 31
                                rec_empresa = Convert.ToInt32(linha.Substring(25, 6));

                            nro_documento = linha.Substring(37, 20).Trim(); // 38 a 57
                            data_vencto = Convert.ToDateTime(linha.Substring(87, 2) // Data do pagamento => 88 a 95
                                                             + "/" + linha.Substring(89, 2)
                                                             + "/" + linha.Substring(91, 4));
                            if (linha.Substring(95, 15).Trim() != "") // 96 a 110
                                valor_pagto = Convert.ToDecimal(linha.Substring(95, 13) + "," + linha.Substring(108, 2));

                            ocorrencia = linha.Substring(230, 10).Trim(); // 231 a 240
                            descr_ocorrencia = Descricao_Ocorrencias_Arq_Retorno(ocorrencia);

                            Novo_Registro = true;
                        }
                        else if (servico == "11" && tipo_seg == 'O')
                        {
                            // In segment O the ids sit at offsets 122-129 and 130-135, where the
                            // segment O writer placed seu número.
                            if (linha.Substring(122, 8).Trim() != "") // 123 a 130
                                rec_unicred = Convert.ToInt32(linha.Substring(122, 8));
                            if (linha.Substring(130, 6).Trim() != "") // 131 a 136
                                rec_empresa = Convert.ToInt32(linha.Substring(130, 6));
                            //data da efetivação do pagamento 
                            data_vencto = Convert.ToDateTime(linha.Substring(99, 2) // Data do Pagto => 100 a 107
                                                             + "/" + linha.Substring(101, 2)
                                                             + "/" + linha.Substring(103, 4));
                            //valor efetivamente pago
                            if (linha.Substring(107, 15).Trim() != "") // 108 a 122 | Valor do Pagto
                                valor_pagto = Convert.ToDecimal(linha.Substring(107, 13) + "," + linha.Substring(120, 2));
                            nro_documento = linha.Substring(142, 20).Trim(); // 143 a 162
                            ocorrencia = linha.Substring(230, 10).Trim(); // 231 a 240
                            descr_ocorrencia = Descricao_Ocorrencias_Arq_Retorno(ocorrencia);
                            Novo_Registro = true;
                        }
                        else if (tipo_seg == 'Z')
                        {  // 014 - 014 SEGMENTO Z
                            // Segment Z carries no payment of its own. Its authentication
                            // (positions 47–103) is written onto the last row added, which must be
                            // the payment it follows. A Z before any row, or after a payment that
                            // added none, is ignored.
                            if (oDt.Rows.Count > 0 && Autentica)
                                oDt.Rows[oDt.Rows.Count - 1]["Autenticacao"] = linha.Substring(46, 57).Trim();
                            Novo_Registro = false;
                        }
                        else
                        {
                            // Any other pairing of segment and service, including segment B and
                            // optional J lines, adds no row.
                            Novo_Registro = false;
                        }

                        if (Novo_Registro)
                            Autentica = true;
                        // The authentication column starts empty and is filled later by a
                        // following segment Z.
                        if (Novo_Registro)//Só salva o registro se ele faz parte de alguma ocorrência
                            oDt.Rows.Add(new Object[] {
                            id_Arquivo_Retorno,
                            rec_unicred,
                            rec_empresa,
                            data_vencto,
                            valor_pagto,
                            "",// Autenticação bancária preenchida pelo segmento Z
                            ocorrencia,
                            descr_ocorrencia,
                            nro_documento
                            });
                    }
                }
                return oDt;
            }
            catch (GoException ex)
            {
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
            finally
            {
                oSr = null;
                if (oDt != null) oDt.Dispose();
            }
        }

        /// <summary>
        /// Recebe as ocorrências e retorna suas descrições formatadas separadas por "|".
        /// </summary>
        /// <paramname="ocorrencias">Ocorrências separadas</param>
        /// <returns>Concatenação das descrições separadas por "|"</returns>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            string descricoes = string.Empty;
            string descr_ocorrencia = String.Empty;

            // Consumes the codes two characters at a time and joins their texts with "|": 00BD
            // gives "00 - Crédito ou débito efetuado|BD - Inclusão efetuada com sucesso"; a lone
            // last non-blank character makes Substring(0, 2) throw.
            while (ocorrencias.Trim() != "")
            {

                // An unlisted code is reported as the bare code.
                switch (ocorrencias.Substring(0, 2))
                {
                    case "00":
                        descr_ocorrencia = "00 - Crédito ou débito efetuado";
                        break;
                    case "01":
                        descr_ocorrencia = "01 - Insuficiência de fundos - débito não efetuado";
                        break;
                    case "02":
                        descr_ocorrencia = "02 - Crédito ou débito cancelado pelo pagador/credor";
                        break;
                    case "03":
                        descr_ocorrencia = "03 - Débito autorizado pela agência - efetuado";
                        break;
                    case "AA":
                        descr_ocorrencia = "AA - Controle inválido";
                        break;
                    case "AB":
                        descr_ocorrencia = "AB - Tipo de operação inválido";
                        break;
                    case "AC":
                        descr_ocorrencia = "AC - Tipo de serviço inválido";
                        break;
                    case "AD":
                        descr_ocorrencia = "AD - Forma de lançamento inválida";
                        break;
                    case "AE":
                        descr_ocorrencia = "Tipo/Número de inscrição inválido";
                        break;
                    case "AF":
                        descr_ocorrencia = "AF - Código de convênio inválido";
                        break;
                    case "AG":
                        descr_ocorrencia = "AG - Agência/conta corrente/DV inválido";
                        break;
                    case "AH":
                        descr_ocorrencia = "AH - Nº sequencial do registro no lote inválido";
                        break;
                    case "AI":
                        descr_ocorrencia = "AI - Código de segmento de detalhe inválido";
                        break;
                    case "AJ":
                        descr_ocorrencia = "AJ - Tipo de movimento inválido";
                        break;
                    case "AK":
                        descr_ocorrencia = "AK - Código da câmara de compensação do banco favorecido/depositário inválido";
                        break;
                    case "AL":
                        descr_ocorrencia = "AL - Código do banco favorecido ou depositário inválido";
                        break;
                    case "AM":
                        descr_ocorrencia = "AM - Agência mantenedora da conta corrente do favorecido inválida";
                        break;
                    case "AN":
                        descr_ocorrencia = "AN - Conta corrente/DV do favorecido inválido";
                        break;
                    case "AO":
                        descr_ocorrencia = "AO - Nome do favorecido não informado";
                        break;
                    case "AP":
                        descr_ocorrencia = "AP - Data lançamento inválido";
                        break;
                    case "AQ":
                        descr_ocorrencia = "AQ - Tipo/quantidade da moeda inválido";
                        break;
                    case "AR":
                        descr_ocorrencia = "AR - Valor do lançamento inválido";
                        break;
                    case "AS":
                        descr_ocorrencia = "AS - Aviso ao favorecido - identificação inválida";
                        break;
                    case "AT":
                        descr_ocorrencia = "AT - Tipo/número de inscrição do favorecido inválido";
                        break;
                    case "AU":
                        descr_ocorrencia = "AU - Logradouro do favorecido não informado";
                        break;
                    case "AV":
                        descr_ocorrencia = "AV -  Nº do local do favorecido não informado";
                        break;
                    case "AW":
                        descr_ocorrencia = "AW - Cidade do favorecido não informada";
                        break;
                    case "AX":
                        descr_ocorrencia = "AX - CEP/complemento do favorecido inválido";
                        break;
                    case "AY":
                        descr_ocorrencia = "AY - Sigla do estado do favorecido inválida";
                        break;
                    case "AZ":
                        descr_ocorrencia = "AZ - Código/nome do banco depositário inválido";
                        break;
                    case "BA":
                        descr_ocorrencia = "BA - Código/nome da agência depositária não informado";
                        break;
                    case "BB":
                        descr_ocorrencia = "BB - Seu número inválido";
                        break;
                    case "BC":
                        descr_ocorrencia = "BC - Nosso número inválido";
                        break;
                    case "BD":
                        descr_ocorrencia = "BD - Inclusão efetuada com sucesso";
                        break;
                    case "BE":
                        descr_ocorrencia = "BE - Alteração efetuada com sucesso";
                        break;
                    case "BF":
                        descr_ocorrencia = "BF - Exclusão efetuada com sucesso";
                        break;
                    case "BG":
                        descr_ocorrencia = "BG - Agência/conta impedida legalmente";
                        break;
                    case "BH":
                        descr_ocorrencia = "BH - Empresa não pagou salário";
                        break;
                    case "BI":
                        descr_ocorrencia = "BI - Falecimento do mutuário";
                        break;
                    case "BJ":
                        descr_ocorrencia = "BJ - Empresa não enviou remessa do mutuário";
                        break;
                    case "BK":
                        descr_ocorrencia = "BK - Empresa não enviou remessa no vencimento";
                        break;
                    case "BL":
                        descr_ocorrencia = "BL - Valor da parcela inválida";
                        break;
                    case "BM":
                        descr_ocorrencia = "BM - Identificação do contrato inválida";
                        break;
                    case "BN":
                        descr_ocorrencia = "BN - Operação de consignação incluída com sucesso";
                        break;
                    case "BO":
                        descr_ocorrencia = "BO - Operação de consignação alterada com sucesso";
                        break;
                    case "BP":
                        descr_ocorrencia = "BP - Operação de consignação excluída com sucesso";
                        break;
                    case "BQ":
                        descr_ocorrencia = "BQ - Operação de consignação liquidada com sucesso";
                        break;
                    case "CA":
                        descr_ocorrencia = "CA - Código de barras - código do banco inválido";
                        break;
                    case "CB":
                        descr_ocorrencia = "CB - Código de barras - código da moeda inválido";
                        break;
                    case "CC":
                        descr_ocorrencia = "CC - Código de barras - dígito verificador geral inválido";
                        break;
                    case "CD":
                        descr_ocorrencia = "CD - Código de barras - valor do título inválido";
                        break;
                    case "CR":
                        descr_ocorrencia = "CE - Código de barras - campo livre inválido";
                        break;
                    case "CF":
                        descr_ocorrencia = "CF - Valor do documento inválido";
                        break;
                    case "CG":
                        descr_ocorrencia = "CG - Valor do abatimento inválido";
                        break;
                    case "CH":
                        descr_ocorrencia = "CH - Valor do desconto inválido";
                        break;
                    case "CI":
                        descr_ocorrencia = "CI - Valor de mora inválido";
                        break;
                    case "CJ":
                        descr_ocorrencia = "CJ - Valor da multa inválido";
                        break;
                    case "CK":
                        descr_ocorrencia = "CK - Valor do IR inválido";
                        break;
                    case "CL":
                        descr_ocorrencia = "CL - Valor do ISS inválido";
                        break;
                    case "CM":
                        descr_ocorrencia = "CM - Valor do IOF inválido";
                        break;
                    case "CN":
                        descr_ocorrencia = "CN - Valor de outras deduções inválido";
                        break;
                    case "CO":
                        descr_ocorrencia = "CO - Valor de outros acréscimos inválido";
                        break;
                    case "CP":
                        descr_ocorrencia = "CP - Valor do INSS inválido";
                        break;
                    case "HA":
                        descr_ocorrencia = "HA - Lote não aceito";
                        break;
                    case "HB":
                        descr_ocorrencia = "HB - Inscrição da empresa inválida para o contrato";
                        break;
                    case "HC":
                        descr_ocorrencia = "HC - Convênio com a empresa inexistente/inválido para o contrato";
                        break;
                    case "HD":
                        descr_ocorrencia = "HD - Agência/conta corrente da empresa inexistente/inválido para o contrato";
                        break;
                    case "HE":
                        descr_ocorrencia = "HE - Tipo de serviço inválido para o contrato";
                        break;
                    case "HF":
                        descr_ocorrencia = "HF - Conta corrente da empresa com saldo insuficiente";
                        break;
                    case "HG":
                        descr_ocorrencia = "HG - Lote de serviço fora de sequência";
                        break;
                    case "HH":
                        descr_ocorrencia = "HH - Lote de serviço inválido";
                        break;
                    case "HI":
                        descr_ocorrencia = "HI - Arquivo não aceito";
                        break;
                    case "HJ":
                        descr_ocorrencia = "HJ - Tipo de registro inválido";
                        break;
                    case "HK":
                        descr_ocorrencia = "HK - Código remessa / retorno inválido";
                        break;
                    case "HL":
                        descr_ocorrencia = "HL - Versão de leiaute inválida";
                        break;
                    case "HM":
                        descr_ocorrencia = "HM - Mutuário não identificado";
                        break;
                    case "HN":
                        descr_ocorrencia = "HN - Tipo do benefício não permite empréstimo";
                        break;
                    case "HO":
                        descr_ocorrencia = "HO - Benefício cessado/suspenso";
                        break;
                    case "HP":
                        descr_ocorrencia = "HP - Benefício possui representante legal";
                        break;
                    case "HQ":
                        descr_ocorrencia = "HQ - Benefício é do tipo PA (pensão alimentícia)";
                        break;
                    case "HR":
                        descr_ocorrencia = "HR - Quantidade de contratos permitida excedida";
                        break;
                    case "HS":
                        descr_ocorrencia = "HS - Benefício não pertence ao banco informado";
                        break;
                    case "HT":
                        descr_ocorrencia = "HT - Início do desconto informado já ultrapassado";
                        break;
                    case "HU":
                        descr_ocorrencia = "HU - Número da parcela inválida";
                        break;
                    case "HV":
                        descr_ocorrencia = "HV - Quantidade de parcela inválida";
                        break;
                    case "HW":
                        descr_ocorrencia = "HW - Margem consignável excedida para o mutuário dentro do prazo do contrato";
                        break;
                    case "HX":
                        descr_ocorrencia = "HX - Empréstimo já cadastrado";
                        break;
                    case "HY":
                        descr_ocorrencia = "HY - Empréstimo inexistente";
                        break;
                    case "HZ":
                        descr_ocorrencia = "HZ - Empréstimo já encerrado";
                        break;
                    case "H1":
                        descr_ocorrencia = "H1 - Arquivo sem trailer";
                        break;
                    case "H2":
                        descr_ocorrencia = "H2 - Mutuário sem crédito na competência";
                        break;
                    case "H3":
                        descr_ocorrencia = "H3 - Não descontado – outros motivos";
                        break;
                    case "H4":
                        descr_ocorrencia = "H4 - Retorno de crédito não pago";
                        break;
                    case "H5":
                        descr_ocorrencia = "H5 - Cancelamento de empréstimo retroativo";
                        break;
                    case "H6":
                        descr_ocorrencia = "H6 - Outros motivos de glosa";
                        break;
                    case "H7":
                        descr_ocorrencia = "H7 - Margem consignável excedida para o mutuário acima do prazo do contrato";
                        break;
                    case "H8":
                        descr_ocorrencia = "H8 - Mutuário desligado do empregador";
                        break;
                    case "H9":
                        descr_ocorrencia = "H9 - Mutuário afastado por licença";
                        break;
                    case "TA":
                        descr_ocorrencia = "TA - Lote não aceito - totais do lote com diferença";
                        break;

                    case "YA":
                        descr_ocorrencia = "YA - Título não encontrado";
                        break;
                    case "YB":
                        descr_ocorrencia = "YB - Identificador registro opcional inválido";
                        break;
                    case "YC":
                        descr_ocorrencia = "YC - Código padrão inválido";
                        break;
                    case "YD":
                        descr_ocorrencia = "YD - Código de ocorrência inválido";
                        break;
                    case "YE":
                        descr_ocorrencia = "YE - Complemento de ocorrência inválido";
                        break;
                    case "YF":
                        descr_ocorrencia = "YF - Alegação já informada";
                        break;
                    case "ZA":
                        descr_ocorrencia = "ZA - Agência / Conta do Favorecido Substituída";
                        break;
                    case "ZB":
                        descr_ocorrencia = "ZB - Divergência entre o primeiro e último nome do beneficiário versus primeiro e último nome na Receita Federal";
                        break;
                    case "ZC":
                        descr_ocorrencia = "ZC - Confirmação de Antecipação de Valor";
                        break;
                    case "ZD":
                        descr_ocorrencia = "ZD - Antecipação parcial de valor";
                        break;
                    case "ZE":
                        descr_ocorrencia = "ZE - Título bloqueado na base";
                        break;
                    case "ZF":
                        descr_ocorrencia = "ZF - Sistema em contingência – título valor maior que referência";
                        break;
                    case "ZG":
                        descr_ocorrencia = "ZG - Sistema em contingência – título vencido";
                        break;
                    case "ZH":
                        descr_ocorrencia = "ZH - Sistema em contingência – título valor maior que referência";
                        break;
                    case "ZI":
                        descr_ocorrencia = "ZI - Beneficiário divergente";
                        break;
                    case "ZJ":
                        descr_ocorrencia = "ZJ - Limite de pagamentos parciais excedido";
                        break;
                    case "ZK":
                        descr_ocorrencia = "ZK - Boleto já liquidado";
                        break;
                    case "PA":
                        descr_ocorrencia = "PA - Pix não efetivado";
                        break;
                    case "PB":
                        descr_ocorrencia = "PB - Transação interrompida devido a erro no PSP do recebedor";
                        break;
                    case "PC":
                        descr_ocorrencia = "PC - Número da conta transacional encerrada no PSP do recebedor";
                        break;
                    case "PD":
                        descr_ocorrencia = "PD - Tipo incorreto para a conta transacional especificada";
                        break;
                    case "PE":
                        descr_ocorrencia = "PE - Tipo de transação não é suportado/autorizado na conta transacional especificada";
                        break;
                    case "PF":
                        descr_ocorrencia = "PF - CPF/CNPJ do usuário recebedor não é consistente com o titular da conta transacional especificada";
                        break;
                    case "PG":
                        descr_ocorrencia = "PG - CPF/CNPJ do usuário recebedor incorreto";
                        break;
                    case "PH":
                        descr_ocorrencia = "PH - Ordem rejeitada pelo PSP do recebedor";
                        break;
                    case "PI":
                        descr_ocorrencia = "PI -ISPB do PSP do Pagador inválido ou inexistente";
                        break;
                    case "PJ":
                        descr_ocorrencia = "PJ - Chave não cadastrada no DICT";
                        break;
                    case "PK":
                        descr_ocorrencia = "PK - QR Code inválido/vencido";
                        break;
                    case "PL":
                        descr_ocorrencia = "PL - Forma de iniciação inválida";
                        break;
                    case "PM":
                        descr_ocorrencia = "PM - Chave de pagamento inválida";
                        break;
                    case "PN":
                        descr_ocorrencia = "PN - Chave de pagamento não informada";
                        break;
                    default:
                        descr_ocorrencia = ocorrencias.Substring(0, 2);
                        break;
                }

                //Adiciona a ocorrência
                descricoes += (descricoes != "" ? "|" : "") + descr_ocorrencia;
                // Drops the two characters just described; the loop stops when only spaces or
                // nothing remain.
                ocorrencias = ocorrencias.Remove(0, 2);
            }
            return descricoes;
        }

        #endregion
        #region Conciliação Bancária
        /// <summary>
        /// Valida o arquivo de retorno de conciliação bancária ( Header )
        /// </summary>
        /// <paramname="oArquivo">Stream com o arquivo de retorno</param>
        /// <returns>booleano indicando se o arquivo é válido para processar conciliação</returns>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            try
            {
                // Rewinds so the file header is the first line read, which requires a seekable
                // stream.
                oArquivo.Position = 0;
                StreamReader srArquivo = new StreamReader(oArquivo);
                // Lê o header do arquivo
                string Linha = srArquivo.ReadLine();
                // The header must be exactly 240 characters with record type 0 at offset 7.
                if (Linha.Length == 240) // Verifica se o arquivo é para concilição 240
                {
                    if (Linha.Substring(7, 1).Trim() != "0")
                    {
                        //Tipo de registro 8ª posição do HEADER DEVE SER 0 (zero)
                        _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária";
                        return false;
                    }

                    // The next line is taken as the first lot header and must carry E at offset 8;
                    // an empty second line makes Substring throw into the catch.
                    Linha = srArquivo.ReadLine(); //Lê a linha do header do lote
                    if (Linha.Substring(8, 1).Trim() != "E")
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
        /// Recebe uma stream com o arquivo de retorno de conciliação e retorna os dados em um DataSet
        /// </summary>
        /// <paramname="Arquivo">Stream com o arquivo recebido do banco</param>
        /// <paramname="Tam_Reg">Tamanho do registro</param>
        /// <returns>DataSet com os dados para a conciliação</returns>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            try
            {
                // Only the 240-column layout is implemented; any other Tam_Reg throws.
                if (Tam_Reg == 240)
                {
                    return LerArquivo_Conciliacao_240(Arquivo);
                }
                else
                {
                    throw new Exception("Layout não configurado");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Turns a 240-column statement file into a DataSet with a header table and a transacao
        /// table of balances and entries.
        /// </summary>
        private DataSet LerArquivo_Conciliacao_240(Stream Arquivo)
        {
            StreamReader oSr = null;
            DataSet oDs = null;

            try
            {
                string Linha = String.Empty;
                string banco = String.Empty;
                string dtMov = String.Empty;
                string nroConta = String.Empty;
                string agencia = String.Empty;
                string cd_historico = String.Empty;
                string ds_historico = String.Empty;
                string dt_movimento = String.Empty;
                string movimento = String.Empty;
                string nro_lote = String.Empty;
                string num_documento = String.Empty;
                string tipo_servico = String.Empty;
                string vr_lancamento = String.Empty;
                string dac_agencia = String.Empty;
                string dac_conta = String.Empty;
                string nro_sequencial = String.Empty;

                int Tam_Arquivo = 0;
                int linhasProc = 0;

                oDs = new DataSet();

                // The header table gets one row with bank code, file date and record length, added
                // only when the first line has type 0.
                DataTable TabHeader = new DataTable();
                TabHeader.TableName = "header";
                TabHeader.Columns.Add("BANCO");
                TabHeader.Columns.Add("DATA_ARQUIVO", System.Type.GetType("System.DateTime"));
                TabHeader.Columns.Add("TAMANHO");

                // The transacao table holds lot headers, entries, lot trailers and extra balance
                // rows, in file order.
                DataTable TabResumo = new DataTable();
                TabResumo.TableName = "transacao";
                TabResumo.Columns.Add("ID", System.Type.GetType("System.Int32"));
                // ID is filled automatically starting at 1, which is why every Rows.Add below
                // passes null in the first position.
                TabResumo.Columns["ID"].AutoIncrement = true;
                TabResumo.Columns["ID"].AutoIncrementStep = 1;
                TabResumo.Columns["ID"].AutoIncrementSeed = 1;

                TabResumo.Columns.Add("BANCO");
                TabResumo.Columns.Add("AGENCIA");
                TabResumo.Columns.Add("DAC_AGENCIA");
                TabResumo.Columns.Add("CONTA_CORRENTE");
                TabResumo.Columns.Add("DAC_CONTA_CORRENTE");
                TabResumo.Columns.Add("NUMERO_ARQUIVO");
                TabResumo.Columns.Add("TIPO_REGISTRO");
                TabResumo.Columns.Add("DATA", System.Type.GetType("System.DateTime"));
                TabResumo.Columns.Add("VALOR", System.Type.GetType("System.Decimal"));
                TabResumo.Columns.Add("SINAL");
                TabResumo.Columns.Add("CATEGORIA");
                TabResumo.Columns.Add("CODIGO");
                TabResumo.Columns.Add("HISTORICO");
                TabResumo.Columns.Add("DOCTO");
                TabResumo.Columns.Add("SEQ_REGISTRO");


                oSr = new StreamReader(Arquivo);
                Linha = oSr.ReadLine(); //header
                Tam_Arquivo = Linha.Length;

                // The first line must be 240 characters; otherwise the read stops before any row
                // is added.
                if (Tam_Arquivo != 240) { throw new Exception("Tamanho do registro inválido (" + Tam_Arquivo + ")"); }
                // When the first line is not type 0, the header table stays empty but the lines
                // after it are still read.
                if (Linha.Substring(7, 1).Trim() == "0")
                {
                    banco = Linha.Substring(0, 3).Trim();
                    dtMov = Linha.Substring(143, 8).Trim();
                    Tam_Arquivo = Linha.Length;

                    // dtMov holds DDMMYYYY from offsets 143-150 of the file header.
                    DateTime DataArq = Convert.ToDateTime(dtMov.Substring(0, 2) + "/" + dtMov.Substring(2, 2) + "/" + dtMov.Substring(4, 4));//DD/MM/YEAR                    
                    TabHeader.Rows.Add(new Object[] { banco, DataArq, Tam_Arquivo });
                }
                while (!(oSr.EndOfStream))
                {
                    Linha = oSr.ReadLine();
                    string tipo_registro = Linha.Substring(7, 1).Trim();
                    // Every lot header must carry E at offset 8, the same test
                    // ValidaArquivo_Conciliacao applies to the first lot only.
                    if ((tipo_registro == "1") && (Linha.Substring(8, 1).Trim() != "E"))
                    {
                        throw new Exception("O arquivo informado não é válido para conciliação bancária");
                    }
                    // Only lot headers (1), entries (3) and lot trailers (5) are read; other
                    // record types, such as the file trailer, are skipped.
                    if (tipo_registro == "1" || tipo_registro == "3" || tipo_registro == "5") // Se for header de lote, detalhe ou trailler de lote
                    {
                        if (tipo_registro == "1")
                        {
                            cd_historico = "";
                            movimento = "";
                            num_documento = "";
                            ds_historico = "SALDO INICIAL";
                            // Account fields are taken from each lot header and reused by the
                            // entries and trailer after it, until the next lot header replaces
                            // them.
                            agencia = Linha.Substring(52, 5).Trim();
                            dac_agencia = Linha.Substring(57, 1).Trim();
                            nroConta = Linha.Substring(58, 12).Trim();
                            dac_conta = Linha.Substring(70, 1).Trim();
                            // dt_movimento holds offsets 173-177 of the lot header and is stored
                            // in the NUMERO_ARQUIVO column.
                            dt_movimento = Linha.Substring(173, 5).Trim();
                        }
                        else if (tipo_registro == "3")
                        {
                            // Entry lines supply category at offsets 169-171, code at 172-175,
                            // description at 176-200 with apostrophes replaced by spaces, and
                            // document at 201-239.
                            cd_historico = Linha.Substring(169, 3).Trim();
                            movimento = Linha.Substring(172, 4).Trim();
                            ds_historico = Linha.Substring(176, 25).Replace("'", " ").Trim();
                            num_documento = Linha.Substring(201, 39).Trim();
                        }
                        else if (tipo_registro == "5")
                        {
                            cd_historico = "";
                            movimento = "";
                            num_documento = "";
                            ds_historico = "SALDO FINAL";
                        }

                        // These reads apply to all three record types: tipo_servico takes the
                        // DDMMYYYY date at offsets 142-149, nro_lote the 18-digit amount in cents
                        // at 150-167, and vr_lancamento the one-character sign at 168, which is
                        // stored in SINAL.
                        tipo_servico = Linha.Substring(142, 8).Trim();
                        nro_lote = Linha.Substring(150, 18).Trim();
                        vr_lancamento = Linha.Substring(168, 1).Trim();
                        linhasProc++;
                        DateTime dateMov = Convert.ToDateTime(tipo_servico.Substring(0, 2) + "/" +
                                                              tipo_servico.Substring(2, 2) + "/" +
                                                              tipo_servico.Substring(4, 4)); //DD/MM/YEAR
                        // Amounts are in cents: 000000000000012345 becomes 123.45.
                        decimal valor = Convert.ToDecimal(nro_lote) / 100;

                        // Record types are renumbered for the table: lot header 1 becomes 0, entry
                        // 3 becomes 1, lot trailer 5 becomes 2.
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
                            //Header do lote | Detalhe | trailler do lote
                            TabResumo.Rows.Add(new Object[] {null,
                                                                 banco,
                                                                 agencia,
                                                                 dac_agencia,
                                                                 nroConta,
                                                                 dac_conta,
                                                                 dt_movimento,
                                                                 tipo_registro,
                                                                 dateMov,
                                                                 valor,
                                                                 vr_lancamento,
                                                                 cd_historico,
                                                                 movimento,
                                                                 ds_historico,
                                                                 num_documento,
                                                                 nro_sequencial});
                        }

                        // A lot trailer can add up to three extra rows, typed 5, 6 and 7, each
                        // only when its 18-digit amount in cents is nonzero; they carry no date,
                        // sign C and empty codes, and reuse the lot's account fields.
                        if (tipo_registro == "2") // Trailler do lote. Devido a ter linhas diferentes de saldo
                        {
                            // Amount at offsets 88-105.
                            decimal saldoBloq24H = Convert.ToDecimal(Linha.Substring(88, 18).Trim()) / 100;
                            if (saldoBloq24H != 0)
                            {
                                ds_historico = "SALDO BLOQUEADO ACIMA 24 HORAS";
                                TabResumo.Rows.Add(new Object[] {null,
                                                                 banco,
                                                                 agencia,
                                                                 dac_agencia,
                                                                 nroConta,
                                                                 dac_conta,
                                                                 dt_movimento,
                                                                 "5",
                                                                 null,
                                                                 saldoBloq24H,
                                                                 "C",
                                                                "",
                                                                "",
                                                                 ds_historico,
                                                                "",
                                                                nro_sequencial });
                            }

                            // Amount at offsets 106-123.
                            decimal limiteConta = Convert.ToDecimal(Linha.Substring(106, 18).Trim()) / 100; //valor
                            if (limiteConta != 0)
                            {
                                ds_historico = "LIMITE DA CONTA";
                                TabResumo.Rows.Add(new Object[] {null,
                                                                 banco,
                                                                 agencia,
                                                                 dac_agencia,
                                                                 nroConta,
                                                                 dac_conta,
                                                                 dt_movimento,
                                                                 "6",
                                                                 null,
                                                                 limiteConta,
                                                                 "C",
                                                                "",
                                                                "",
                                                                ds_historico,
                                                                "",
                                                                nro_sequencial });
                            }

                            // Amount at offsets 124-141.
                            decimal saldoBloq24 = Convert.ToDecimal(Linha.Substring(124, 18).Trim()) / 100; //valor
                            if (saldoBloq24 != 0)
                            {
                                ds_historico = "SALDO BLOQUEADO ATÉ 24 HORAS";
                                TabResumo.Rows.Add(new Object[] {null,
                                                                 banco,
                                                                 agencia,
                                                                 dac_agencia,
                                                                 nroConta,
                                                                 dac_conta,
                                                                 dt_movimento,
                                                                 "7",
                                                                 null,
                                                                 saldoBloq24,
                                                                 "C",
                                                                "",
                                                                "",
                                                                ds_historico,
                                                                "",
                                                                nro_sequencial });
                            }
                        }
                    }
                }
                // The tables join the DataSet only after the whole file is read, so a failure
                // partway through returns no DataSet.
                oDs.Tables.Add(TabHeader);
                oDs.Tables.Add(TabResumo);
                return oDs;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (oSr != null)
                {
                    oSr.Close();
                    oSr.Dispose();
                }
                if (oDs != null) oDs.Dispose();
            }
        }
        #endregion
        #region Membros não suportados
        // Layouts this bank has no implementation of here: every such member of the interface
        // throws NotSupportedException (the library's convention, see Somapay).
        public int Tipo_Arquivo_Retorno { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// Each of these expression-bodied members throws as soon as it is called, before any
        /// argument is used.
        /// </summary>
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
