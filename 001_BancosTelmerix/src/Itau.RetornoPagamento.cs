/*
 * Builds and reads fixed-width bank files for a collection account. The remittance side appends
 * records to the shared builder _oRemessaCobranca and numbers each one from the shared counter
 * _SequencialCobranca; _drCobranca, _odsRemessaCobranca and those two fields must be set before
 * TransacoesMensagens or Header_PIX_QRCode runs, and Gerar_Remessa_PIX_QRCode sets them itself.
 * Recibos_Remetidos parses a remittance text back into receipt lists. On the return side,
 * Valida_Ret_Pagto_Eletronico checks the header and sets Data_Arquivo. LeDetalhes_Arq_Retorno
 * tracks the current lot type, passes matching detail segments to Inserir_Linha, and that method
 * merges rows by Lancto and expands two-character codes through Descricao_Ocorrencias_Arq_Retorno.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;

namespace BancosTelmerix
{
    public partial class Itau : IBancos, IRemessaCobranca, ICobrancaPixQRCode
    {
        #region Remessa Cobrança
        #region Outros Métodos Pertinentes a Remessa de Cobrança
        /// <summary>
        /// Sends the non-blank back-of-slip messages to TransacaoCobranca_FLash_Verso in pairs,
        /// each prefixed with its own 1-based line number padded to two digits. _MsgVersoBoleto
        /// must hold at least linhas_msg_verso entries. Example: with three lines where only
        /// indexes 0 and 2 have text, a single pair "01…" and "03…" is sent.
        /// </summary>
        private void Escreve_Verso_Boleto()
        {
            // Two-slot buffer; every call to TransacaoCobranca_FLash_Verso passes both slots
            // together.
            string[] arrLinhas = { "", "" };
            // Number of message lines to scan; Convert.ToInt32 throws if the layout column holds a
            // value that cannot be converted.
            int iLinhaMsg = Convert.ToInt32(_dtLayout["linhas_msg_verso"]);
            // -1 means the buffer is empty, 0 means one slot is filled, and 1 means both are
            // filled.
            int iIndLinha = -1;
            int iUltLinha = 0;

            // Se estiver cadastradas as mensagens de texto
            for (int i = 0; i < iLinhaMsg; i++)
            {
                // Pula as linhas em branco
                if (_MsgVersoBoleto[i].Trim() != string.Empty)
                {
                    // Moves to the next free slot; it can only reach 1 before the reset below sets
                    // it back to -1.
                    iIndLinha++;
                    // Insere o número da linha nas duas primeiras posições do texto
                    arrLinhas[iIndLinha] = (i + 1).ToString().PadLeft(2, '0') +
                                                _MsgVersoBoleto[i];

                    // Remembers the number of the last written message, so a lone trailing message
                    // can label the empty second slot.
                    iUltLinha = i + 1;

                    // The pair is complete, so it is flushed and the buffer is reset before the
                    // next non-blank message arrives.
                    if (iIndLinha == 1)
                    {
                        TransacaoCobranca_FLash_Verso(arrLinhas);
                        iIndLinha = -1;
                        // Clears both slots so a later odd message is not sent together with the
                        // previous pair's text.
                        arrLinhas[0] = arrLinhas[1] = "";
                    }
                }
            }
            // Text is left over only when the count of non-blank messages is odd.
            if (iIndLinha != -1)
            {
                if (iIndLinha == 0)
                {
                    arrLinhas[1] = (iUltLinha + 1).ToString().PadLeft(2, '0');
                }

                // Flushes the final, partly filled pair.
                TransacaoCobranca_FLash_Verso(arrLinhas);
            }
        }

        /// <summary>
        /// Writes one detail record for the receipt oRecs, then up to two message records built
        /// from the Mensagens rows that share its recibo. The counter is incremented before each
        /// record, so each record's trailing six-digit field carries its own sequence number.
        /// </summary>
        private void TransacoesMensagens(DataRow oRecs)
        {
            // Index of the last loaded message; -1 means the receipt has no messages.
            int indCor = -1;
            // Nine slots: the first five go into the second record and the last four into the
            // third.
            string[] arrMensagem = { "", "", "", "", "", "", "", "", "" };

            string strLinha = string.Empty;


            // Incremented first so the sequence field at the end of this record already has the
            // new value.
            _SequencialCobranca++;

            // Registro Detalhe
            _oRemessaCobranca.Append("6");
            // The "6" and "1" open the detail record; the message records below open with "62" and
            // "63".
            _oRemessaCobranca.Append("1");

            // Número da Agência do Beneficiário
            _oRemessaCobranca.Append(
                _drCobranca["agencia_cedente"].ToString().Trim().PadLeft(4, '0'));

            // complemento "00"
            _oRemessaCobranca.Append("00");

            // Número da conta corrente do Beneficiário
            _oRemessaCobranca.Append(
                _drCobranca["conta_corrente"].ToString().Trim().PadLeft(6, '0'));

            // Carteira
            _oRemessaCobranca.Append(oRecs["carteira"].ToString().Trim());

            // Nosso Número
            _oRemessaCobranca.Append(
                (oRecs["nro_bancario"].ToString()).PadLeft(9, '0'));

            // Complemento "0"
            _oRemessaCobranca.Append("0");

            // Complemento "REAL"
            _oRemessaCobranca.Append("REAL ");

            // Valor do Título
            _oRemessaCobranca.Append(
                oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));

            // Recibo
            _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(10, '0'));

            // Data Vencimento
            _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyy"));

            // Espécie Documento
            _oRemessaCobranca.Append(oRecs["param_especie"].ToString());

            _oRemessaCobranca.Append("N");

            // Data Emissão Documento
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));

            // Tipo de Inscrição Sacado
            _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().Trim());

            // Inscricao do Sacado
            _oRemessaCobranca.Append(
                oRecs["inscricao_sacado"].ToString().Trim().PadLeft(14, '0'));

            // Nome do Sacado
            _oRemessaCobranca.Append(
                Utility.RetiraCaracteresEspeciais(
                    oRecs["nome_sacado"].ToString()).ToUpper().PadRight(30, ' ').Substring(0, 30));

            // Complemento de Registro - "Brank"
            _oRemessaCobranca.Append(" ".PadLeft(9, ' '));

            // Endereco do Sacado
            _oRemessaCobranca.Append(
                Utility.RetiraCaracteresEspeciais(
                    oRecs["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40));

            // Bairro do Sacado
            _oRemessaCobranca.Append(
                Utility.RetiraCaracteresEspeciais(
                    oRecs["bairro_sacado"].ToString().Trim()).ToUpper().PadRight(12, ' ').Substring(0, 12));

            // Cep do Sacado + Sufixo do Cep
            _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));

            // Cidade do Sacado
            _oRemessaCobranca.Append(
                Utility.RetiraCaracteresEspeciais(
                    oRecs["cidade_sacado"].ToString()).ToUpper().PadRight(15, ' ').Substring(0, 15));

            // Estado do Sacado
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(
                    oRecs["estado_sacado"].ToString()).ToUpper());

            // Complemento de Registro
            _oRemessaCobranca.Append(" ".PadLeft(30, ' '));

            // Complemento de Registro-  Branco (4)
            _oRemessaCobranca.Append(" ".PadLeft(4, ' '));

            // Mensagem linhas 1 e 2
            _oRemessaCobranca.Append("PAGAVEL EM QUALQUER AGENCIA BANCARIA ATE O VENCIMENTO  ");
            // Both fixed texts are written for every receipt, whatever rows exist in Mensagens.
            _oRemessaCobranca.Append("APOS SOMENTE NAS AGENCIAS DO BANCO ITAU                ");

            // Forma de Visualizacao
            _oRemessaCobranca.Append("02");

            // Complemento de Registro - Branco
            _oRemessaCobranca.Append(" ".PadLeft(15, ' '));

            // Complemento de Registro - Branco
            _oRemessaCobranca.Append(" ".PadLeft(31, ' '));

            // Número Seqüencial
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
            // AppendLine ends the record with Environment.NewLine.
            _oRemessaCobranca.AppendLine();

            #region Mensagens
            // The filter is built by concatenation, so recibo must form a valid DataTable
            // expression value. Sorting by nro_item keeps the messages in their stored order.
            foreach (DataRow dr in _odsRemessaCobranca.Tables["Mensagens"].Select(
             "recibo = " + oRecs["recibo"].ToString(), "nro_item"))
            {
                // At most nine messages fit; a tenth matching row makes arrMensagem[9] throw
                // IndexOutOfRangeException.
                indCor++;
                arrMensagem[indCor] = (dr["msg"].ToString());
            }

            // The first message record is written once any message was loaded; unused slots become
            // blank padding.
            if (indCor >= 0)
            {
                _SequencialCobranca++;

                // Registro Mensagem
                _oRemessaCobranca.Append("6");
                _oRemessaCobranca.Append("2");

                // PadRight only extends text and does not cut it, so a message longer than 69
                // characters shifts every later field. With shorter texts the record totals 2 +
                // 5×69 + 47 + 6 = 400 characters.
                _oRemessaCobranca.Append(arrMensagem[0].PadRight(69, ' '));
                _oRemessaCobranca.Append(arrMensagem[1].PadRight(69, ' '));
                _oRemessaCobranca.Append(arrMensagem[2].PadRight(69, ' '));
                _oRemessaCobranca.Append(arrMensagem[3].PadRight(69, ' '));
                _oRemessaCobranca.Append(arrMensagem[4].PadRight(69, ' '));

                // Complemento de Registro - Branco
                _oRemessaCobranca.Append(" ".PadRight(47, ' '));

                // Número Seqüencial
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
                _oRemessaCobranca.AppendLine();
            }

            // indCor reaches 5 only when at least six messages were loaded. Example: seven
            // messages give indCor 6, so both records are written and slots 7 and 8 are blank.
            if (indCor >= 5)
            {
                _SequencialCobranca++;

                // Registro Mensagem
                _oRemessaCobranca.Append("6");
                _oRemessaCobranca.Append("3");

                // Four 69-character slots plus 116 blanks keep this record at 2 + 276 + 116 + 6 =
                // 400 characters, the same as the record above.
                _oRemessaCobranca.Append(arrMensagem[5].PadRight(69, ' '));
                _oRemessaCobranca.Append(arrMensagem[6].PadRight(69, ' '));
                _oRemessaCobranca.Append(arrMensagem[7].PadRight(69, ' '));
                _oRemessaCobranca.Append(arrMensagem[8].PadRight(69, ' '));

                // Complemento de Registro - Branco
                _oRemessaCobranca.Append(" ".PadRight(116, ' '));

                // Número Seqüencial
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));
                // Ends the third record; the counter now stands at the last number used for this
                // receipt.
                _oRemessaCobranca.AppendLine();
            }
            #endregion Mensagens
        }
        #endregion

        // Retorna a lista de recibos remetidos no arquivo remessa
        public object Recibos_Remetidos(string arq_remessa)
        {
            // Holds detailed entries for records whose four characters at offset 50 are not
            // "0000".
            List<string[]> lstRecRemetidos = new List<string[]>();
            // Holds only the eight characters at offset 54 for records whose field at offset 50 is
            // "0000".
            List<string> lstRecRemetidosSimpl = new List<string>();

            string linha = null;
            // Not reset per record, so a record whose code is neither 109 nor 112 keeps the value
            // set by an earlier record, starting from 0.
            int passo = 0;
            string codBancoRemuneracao = string.Empty;
            string flg_tipo_p3 = string.Empty;

            StringReader strArq = new StringReader(arq_remessa);

            // When the text contains both markers, element 1 of each detailed entry is read from
            // offset 43 instead of offset 54.
            if (arq_remessa.Contains("7KV60") &&
                arq_remessa.Contains("Recibo:"))
                { flg_tipo_p3 = "KV6"; }

            // The first line is treated as the file header and skipped; parsing starts with the
            // second line.
            linha = strArq.ReadLine();

            // An empty text makes ReadLine return null, so both lists stay empty and the empty
            // simplified list is returned.
            if (linha != null)
            {
                int lenRegHeader = linha.Length;

                while ((linha = strArq.ReadLine()) != null)
                {
                    // Only lines that start with "1" are read. An empty line makes Substring(0, 1)
                    // throw, and a detailed record needs at least 274 characters, which is the end
                    // of the field at offset 234.
                    if (linha.Substring(0, 1) == "1")
                    {
                        if (linha.Substring(50, 4) != "0000")
                        {
                            // Three characters at offset 83 choose the step value stored in
                            // element 4.
                            codBancoRemuneracao = linha.Substring(83, 3);
                            // Maps 109 to 41 and 112 to 2; any other code leaves passo unchanged.
                            if (codBancoRemuneracao == "109") { passo = 41; }
                            else if (codBancoRemuneracao == "112") { passo = 2; }

                            // Element order matters to callers: 0 is the four-character field at
                            // offset 50, 1 is eight characters, 2 is eight characters at 62, 3 is
                            // thirteen characters at 126, 4 is passo, 5 is forty characters at
                            // 234, 6 is two characters at 44, 7 turns the ddMMyy digits at 120
                            // into dd/MM/20yy, and 8 is six characters at 37.
                            lstRecRemetidos.Add(new string[] {
                                linha.Substring(50, 4),
                                flg_tipo_p3 == "KV6" ? linha.Substring(43,8) : linha.Substring(54, 8),
                                linha.Substring(62, 8),
                                linha.Substring(126, 13),
                                passo.ToString(),
                                linha.Substring(234, 40),
                                linha.Substring(44, 2),  // carteira
                                linha.Substring(120, 2) + "/" + linha.Substring(122, 2) + "/20" + linha.Substring(124, 2), // convenio banco
                                linha.Substring(37, 6) }); // inst_conveniada
                        }
                        else
                        {
                            // Only the eight-character field at offset 54 is kept for these
                            // records.
                            lstRecRemetidosSimpl.Add(linha.Substring(54, 8));
                        }
                    }
                }
            }

            // The return type depends on the content: a List<string[]> if any detailed record
            // exists, in which case the simplified entries are dropped, and otherwise a
            // List<string>. Callers have to check the runtime type.
            if (lstRecRemetidos.Count > 0)
            {
                return lstRecRemetidos;
            }
            else
            {
                return lstRecRemetidosSimpl;
            }
        }
        #endregion Remessa Cobrança

        #region Retorno de Cobrança/Fatura
        /// <summary>
        /// Returns false and puts a message in _ErroValidacaoRetorno when the first two lines do
        /// not carry the expected markers. On success it stores the header date in Data_Arquivo.
        /// The reader is not disposed, and the stream is left wherever the reader's buffering has
        /// moved it.
        /// </summary>
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            try
            {
                // Rewinds the stream so the check always starts at the header, whatever was read
                // from it earlier.
                oArquivo.Position = 0;
                StreamReader oSlArquivo = new StreamReader(oArquivo);

                // An empty stream gives null here, and the Substring below then throws; the catch
                // rethrows that error as a plain Exception.
                string header_arq_retorno = oSlArquivo.ReadLine();

                // Verifica se é arquivo de pagto eletronico pela variavel na posição 7
                if (header_arq_retorno.Substring(7, 1).Trim() != "0")
                {
                    // Fails when the character at offset 7 of the header is not "0".
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para pagamento eletrônico";
                    return false;
                }
                // Verifica a segunda linha de transacao -> 1. header 2. segunda linha
                if (oSlArquivo.ReadLine().Substring(8, 1).Trim() != "C")
                {
                    // The second line must have "C" at offset 8; a missing second line makes
                    // ReadLine return null and throws instead.
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para pagamento eletrônico";
                    return false;
                }

                // Verifica se é um arquivo com as transacoes de Remessa ou 
                //   Retorno pelo código na posição 142
                if (header_arq_retorno.Substring(142, 1) != "2")
                {
                    // The header's character at offset 142 must be "2"; any other value is
                    // rejected as not being a return file.
                    _ErroValidacaoRetorno = "Arquivo informado não é de retorno.";
                    return false;
                }
                // Reached only after all three checks pass; the header must be at least 151
                // characters long to reach the date field.
                this.Data_Arquivo = Retorna_DataArquivo_Arq_Retorno(header_arq_retorno);
                return true;
            }
            catch (Exception ex)
            {
                // Callers see a plain Exception with the original message; the original exception
                // type and stack trace are not carried over.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Builds "dd/MM/yyyy 00:00:00" from the eight digits at offset 143 of the header.
        /// Convert.ToDateTime parses this with the current culture, so the day-first reading
        /// depends on that culture.
        /// </summary>
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            try
            {
                return Convert.ToDateTime(linhaHeader.Substring(143, 2) +
                                          "/" + linhaHeader.Substring(145, 2) + "/" +
                                          linhaHeader.Substring(147, 4) + " 00:00:00");
            }
            catch (GoException exGo)
            {
                // Each catch rethrows a new exception of the same type with only the message, so
                // GoException and GoExceptionOperacional can still be told apart by callers.
                throw new GoException(exGo.Message);
            }
            catch (GoExceptionOperacional exGoOp)
            {
                throw new GoExceptionOperacional(exGoOp.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Reads a return file from the stream's current position, without rewinding it, into a
        /// table with one row per payment. Lines with "1" at offset 7 are lot headers; they set the
        /// lot type and a lot-level occurrence code. Lines with "3" are detail segments, and the
        /// segment letter together with the lot type chooses a layout index for Inserir_Linha. Any
        /// other line is ignored.
        /// </summary>
        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            StreamReader oSlArquivo = null;
            DataTable oDtRetorno = null;

            try
            {
                oSlArquivo = new StreamReader(Arquivo);

                string codTipoLancto = string.Empty;
                string ocorrencia = string.Empty;

                bool achou = false;

                #region Alimenta o Data Table
                // Column order must match the order of the values in oDt.Rows.Add inside
                // Inserir_Linha.
                oDtRetorno = new DataTable();

                oDtRetorno.Columns.Add("IdArquivos_Retorno", typeof(Int32));
                oDtRetorno.Columns.Add("Lancto", typeof(Int32));
                oDtRetorno.Columns.Add("Remessa", typeof(Int32));
                oDtRetorno.Columns.Add("Vencto", typeof(DateTime));
                oDtRetorno.Columns.Add("Valor", typeof(Decimal));
                oDtRetorno.Columns.Add("Autenticacao", typeof(string));
                oDtRetorno.Columns.Add("Ocorrencia_Banco", typeof(string));
                oDtRetorno.Columns.Add("Descricao_Ocorrencia", typeof(string));
                oDtRetorno.Columns.Add("Nro_Documento", typeof(string));
                #endregion Alimenta o Data Table

                #region Percorre arquivo de retorno
                // Reads line by line until the end of the stream; every line must be at least 14
                // characters long, and lot headers at least 240.
                while (oSlArquivo.EndOfStream != true)
                {
                    // Detail lines inherit codTipoLancto and ocorrencia from the most recent lot
                    // header.
                    string strLinha = oSlArquivo.ReadLine();

                    // Detalhe
                    if (strLinha.Substring(7, 1) == "1")
                    {
                        // Deletemina qual o tipo de lançamento, na posição 11 esta classificado os 
                        //   diversos tipo de informes e o tipo 30 que é o que esta procurando
                        codTipoLancto = strLinha.Substring(11, 2);
                        // Descrição da Ocorrência geral
                        ocorrencia = strLinha.Substring(230, 10).Trim();
                    }
                    // Detalhe segmento A, segmento J, segmento O
                    else if (strLinha.Substring(7, 1) == "3")
                    {
                        // The segment letter at offset 13 chooses the layout; Z segments only add
                        // an authentication to a row already stored.
                        char segmento = Convert.ToChar(strLinha.Substring(13, 1));

                        // A new payment segment clears the flag; it is set again only if this segment is stored.
                        if (segmento == 'A' || segmento == 'O' || segmento == 'N' ||
                            (segmento == 'J' && strLinha.Substring(17, 2) != "52"))
                        {
                            achou = false;
                        }

                        // Contains on a comma-joined list is a substring test. Before any lot
                        // header is read, codTipoLancto is empty and Contains("") returns true, so
                        // this first branch accepts any A segment.
                        if ("01,02,03,05,06,07,10,11,41,43,45".Contains(codTipoLancto) && segmento == 'A')
                        {
                            // Meio de pagamento compatìvel com nova identificação
                            Inserir_Linha(id_Arquivo_Retorno,
                                strLinha,
                                0,
                                ref oDtRetorno,
                                ref achou, ocorrencia);
                        }
                        else if ("30,31,47".Contains(codTipoLancto) && segmento == 'J' && strLinha.Substring(17, 2) != "52")
                        {
                            // Pagamento de Título de Cobrança, Pagamento de Concessionárias
                            //     Convênio-Exercicio 30, 31 e 47
                            Inserir_Linha(id_Arquivo_Retorno,
                                strLinha,
                                1,
                                ref oDtRetorno,
                                ref achou, ocorrencia);
                        }
                        else if ("13,91".Contains(codTipoLancto) && segmento == 'O')
                        {
                            // Pagamento DARF Normal e Simples/DARJ – Exercicio 13 Segmento O
                            Inserir_Linha(id_Arquivo_Retorno,
                                strLinha,
                                2,
                                ref oDtRetorno,
                                ref achou, ocorrencia);
                        }
                        else if (codTipoLancto == "17" && segmento == 'N')
                        {
                            // Pagamento de GPS - Exercicio 17
                            Inserir_Linha(id_Arquivo_Retorno,
                                strLinha,
                                3,
                                ref oDtRetorno,
                                ref achou, ocorrencia);
                        }
                        else if ("16,18,19,21,22,25,27".Contains(codTipoLancto) && segmento == 'N')
                        {
                            // Pagamento de DARF-Exercicio Orientado, DARF-Simples,DARJ - 
                            //     Exercicio Orientado Códigos de Receita GPS, IPVA – Federal, 
                            //     Licenciamento, Multa Detran, Taxas Detran
                            Inserir_Linha(id_Arquivo_Retorno,
                                strLinha,
                                4,
                                ref oDtRetorno,
                                ref achou, ocorrencia);
                        }
                        else if (segmento == 'O')
                        {
                            // Pagamento de Tributos Municipais
                            // Outros tributos, e Tributos com código/pagamento
                            Inserir_Linha(id_Arquivo_Retorno,
                                strLinha,
                                5,
                                ref oDtRetorno,
                                ref achou, ocorrencia);
                        }
                        else if (codTipoLancto == "35" && segmento == 'N')
                        {
                            // Honorários Advocatícios/Custas Judiciais - Itens 15 e 16
                            Inserir_Linha(id_Arquivo_Retorno,
                                strLinha,
                                6,
                                ref oDtRetorno,
                                ref achou, ocorrencia);
                        }

                        // Autenticação apenas no Segmento "Z"
                        if ((segmento == 'Z') & (achou == true))
                        {
                            // Writes 50 characters from offset 14 to the most recently added row.
                            // This happens only when the preceding payment segment set achou.
                            oDtRetorno.Rows[oDtRetorno.Rows.Count - 1]["Autenticacao"]
                                = strLinha.Substring(14, 50).Trim();
                        }
                    }
                }
                #endregion Percorre arquivo de retorno

                // The finally block runs before the caller receives the table.
                return oDtRetorno;
            }
            catch (GoException exGo)
            {
                throw new GoException(exGo.Message);
            }
            catch (GoExceptionOperacional exGoOp)
            {
                throw new GoExceptionOperacional(exGoOp.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oSlArquivo = null;
                if (oDtRetorno != null) { oDtRetorno.Dispose(); }
            }
        }
        /// <summary>
        /// Reads one detail segment with the offsets chosen by indCam. It either adds a row or
        /// merges the segment into an existing row with the same Lancto, and sets lcto_ok only
        /// after it succeeds. Example for indCam 1: the code is read at offset 182, the remittance
        /// at 190, the value at 152 with 15 digits and the due date at 144.
        /// </summary>
        private void Inserir_Linha(int id_Arquivo_Retorno, string lin, int indCam,
                                    ref DataTable oDt, ref bool lcto_ok, string OcorrenciaGeral)
        {
            // posição dos códigos
            int[] posCod = { 73, 182, 174, 195, 195, 174, 195 };
            // posição dos recibos
            int[] posRec = { 81, 190, 182, 203, 203, 182, 203 };
            // posição dos valores
            int[] posVlr = { 119, 152, 144, 85, 105, 144, 151 };
            // posição dos vencimentos
            int[] posVenc = { 154, 144, 136, 99, 127, 136, 143 };

            // Defaults stay in place when a field fails to parse: 0 for the numbers and null for
            // the date.
            int nro_lcto = 0;
            int remessa = 0;
            DateTime? vlr_vencto = null;
            Decimal vlr_pago = 0;
            string autenticacao = string.Empty;
            string cod_ocorrencia = string.Empty;
            string descr_ocorrencia = string.Empty;
            long chk_vlr_vencto = 0;
            string nro_doc_banco = string.Empty;
            
            // The value field is 14 digits wide for layouts 3, 4 and 6 and 15 digits wide for the
            // others.
            int tam_r_t_corr = indCam == 3 || indCam == 4 || indCam == 6 ? 14 : 15;

            // Campos do segmento
            try
            {
                // Cleared first, so an exception thrown below leaves the flag false and later Z
                // segments are not attached.
                lcto_ok = false;

                // Tries the eight-character code first. If that gives 0 or fails, it retries with
                // 20 characters, which parse only if they fit an Int32. Example:
                // "00000000000000001234" gives 1234.
                Int32.TryParse(lin.Substring(posCod[indCam], 8), out nro_lcto);
                if (nro_lcto == 0)
                {
                    Int32.TryParse(lin.Substring(posCod[indCam], 20), out nro_lcto);
                }

                // Six characters; a non-numeric value leaves remessa at 0.
                Int32.TryParse(lin.Substring(posRec[indCam], 6), out remessa);

                // A lot-level code starting with RJ or NR takes precedence, and date and value
                // stay empty. A lot code trimmed to one character makes Substring(0, 2) throw.
                if (OcorrenciaGeral.Trim() != "" &&
                    (OcorrenciaGeral.Substring(0, 2).Trim() == "RJ" || OcorrenciaGeral.Substring(0, 2).Trim() == "NR"))
                {
                    cod_ocorrencia = OcorrenciaGeral;
                }
                else if (lin.Substring(17, 3) == "009" &&
                    lin.Substring(230, 2).Trim() == "BD")
                {
                    // Pagamento agendado: data e valor nas posições próprias
                    if (vlr_vencto == null &&
                        long.TryParse(lin.Substring(93, 8), out chk_vlr_vencto) && chk_vlr_vencto != 0)
                    {
                        // Scheduled payments take the due date from the ddMMyyyy digits at offset
                        // 93; a zero field leaves the date null.
                        vlr_vencto = Convert.ToDateTime(
                            lin.Substring(93, 2) + "/" +
                            lin.Substring(95, 2) + "/" +
                            lin.Substring(97, 4));
                    }
                    // long.Parse throws on a non-numeric field here, unlike the TryParse calls
                    // elsewhere. The amount is stored in cents: "000000000012345" becomes 123.45.
                    if (vlr_pago == 0 && long.Parse(lin.Substring(119, 15)) != 0)
                    {
                        vlr_pago = Convert.ToDecimal(lin.Substring(119, 15)) / 100;
                    }
                    // Keeps every code in the ten-character field, for example "BD" alone or
                    // several two-letter codes side by side.
                    cod_ocorrencia = lin.Substring(230, 10).Trim();
                }
                else
                {
                    // Data no formato ddMMyyyy
                    if (long.TryParse(lin.Substring(posVenc[indCam], 8), out chk_vlr_vencto))
                    {
                        // An all-zero date means no date, so Vencto keeps its null value.
                        if (chk_vlr_vencto != 0)
                        {
                            // The same culture-dependent dd/MM/yyyy parse used for the header
                            // date.
                            vlr_vencto = Convert.ToDateTime(
                                lin.Substring(posVenc[indCam], 2) + "/" +
                                lin.Substring(posVenc[indCam] + 2, 2) + "/" +
                                lin.Substring(posVenc[indCam] + 4, 4));
                        }
                    }
                    // A failed parse leaves vlr_pago at 0, so the division below still yields 0.
                    Decimal.TryParse(lin.Substring(posVlr[indCam], tam_r_t_corr), out vlr_pago);
                    // Converts cents to units: "000000000010050" becomes 100.50.
                    vlr_pago = vlr_pago / 100;
                    cod_ocorrencia = lin.Substring(230, 10).Trim();
                }

                // Segment A carries the bank document number at offset 134; every other layout
                // carries it at offset 215.
                if (indCam == 0)
                {
                    nro_doc_banco = lin.Substring(134, 15).Trim();
                }
                else
                {
                    nro_doc_banco = lin.Substring(215, 15).Trim();
                }

                // Expands all two-letter codes in cod_ocorrencia into a single "|"-joined
                // description.
                descr_ocorrencia = Descricao_Ocorrencias_Arq_Retorno(cod_ocorrencia);

                // Não existindo a linha insere um novo recibo.
                if (nro_lcto == 0 || oDt.Select("Lancto = " + nro_lcto).Length == 0)
                {
                    // A code of 0 always adds a new row, so segments without a code are never
                    // merged. The value order follows the columns created in
                    // LeDetalhes_Arq_Retorno.
                    oDt.Rows.Add(id_Arquivo_Retorno, nro_lcto, remessa, vlr_vencto, vlr_pago, autenticacao,
                                    cod_ocorrencia, descr_ocorrencia, nro_doc_banco);
                }
                else
                {
                    // Recibo existente - alimenta o que ainda não existir no datatable
                    if (cod_ocorrencia == "00")
                    {
                        // A later "00" segment overwrites remittance, date, value and code on the
                        // row already stored for this Lancto.
                        oDt.Select("Lancto = " + nro_lcto)[0]["Remessa"] = remessa;
                        oDt.Select("Lancto = " + nro_lcto)[0]["Vencto"] = vlr_vencto;
                        oDt.Select("Lancto = " + nro_lcto)[0]["Valor"] = vlr_pago;
                        oDt.Select("Lancto = " + nro_lcto)[0]["Ocorrencia_Banco"] = cod_ocorrencia;

                        // The description is appended rather than replaced. Example: "BD -
                        // Pagamento agendado" followed by "00" becomes "BD - Pagamento agendado|00
                        // - Pagamento efetuado".
                        DataRow dw = oDt.Select("Lancto = " + nro_lcto)[0];
                        dw["Descricao_Ocorrencia"] = dw["Descricao_Ocorrencia"] +
                            (((string)oDt.Select("Lancto = " + nro_lcto)[0]["Descricao_Ocorrencia"]) == "" ? descr_ocorrencia : "|" + descr_ocorrencia);
                    }
                    else
                    {
                        // A non-"00" code replaces the stored code unless that code is already
                        // "00", so a later code never hides a confirmed payment.
                        if (((string)oDt.Select("Lancto = " + nro_lcto)[0]["Ocorrencia_Banco"]) != "00")
                        {
                            oDt.Select("Lancto = " + nro_lcto)[0]["Ocorrencia_Banco"] = cod_ocorrencia;
                        }

                        // The description is still appended, so the history of codes is kept even
                        // when the code column is left unchanged.
                        DataRow dw = oDt.Select("Lancto = " + nro_lcto)[0];
                        dw["Descricao_Ocorrencia"] = dw["Descricao_Ocorrencia"] +
                            (((string)oDt.Select("Lancto = " + nro_lcto)[0]["Descricao_Ocorrencia"]) == "" ? descr_ocorrencia : "|" + descr_ocorrencia);
                    }
                }
                // Set only after the row is stored; LeDetalhes_Arq_Retorno uses it to decide
                // whether a following Z segment applies.
                lcto_ok = true;
            }
            catch (Exception ex)
            {
                // Any failure surfaces as a plain Exception that carries only the message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Splits the code string into two-character chunks, maps each to its text, and joins them
        /// with "|". Example: "BDAE" gives "BD - Pagamento agendado|AE - Data de pagamento
        /// alterada". An empty or blank input returns "". A leftover single character makes
        /// Substring(0, 2) throw.
        /// </summary>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            string retOcorrencias = string.Empty;
            string strOcorrencia = string.Empty;
            string descrOcorrencia = string.Empty;

            // The loop stops when only spaces remain, so trailing padding is never read as a code.
            while (ocorrencias.Trim() != "")
            {
                strOcorrencia = ocorrencias.Substring(0, 2);
                #region Identifica o Código da Ocorrencia
                // The comparisons are exact and case-sensitive, so lowercase codes fall through to
                // the bare-code branch.
                if (strOcorrencia == "00")
                {
                    descrOcorrencia = "00 - Pagamento efetuado";
                }
                else if (strOcorrencia == "AE")
                {
                    descrOcorrencia = "AE - Data de pagamento alterada";
                }
                else if (strOcorrencia == "AG")
                {
                    descrOcorrencia = "AG - Número do lote inválido";
                }
                else if (strOcorrencia == "AH")
                {
                    descrOcorrencia = "AH - Número sequencial do registro no lote inválido";
                }
                else if (strOcorrencia == "AI")
                {
                    descrOcorrencia = "AI - Produto demonstrativo de pagamento não contratado";
                }
                else if (strOcorrencia == "AJ")
                {
                    descrOcorrencia = "AJ - Tipo de movimento inválido";
                }
                else if (strOcorrencia == "AL")
                {
                    descrOcorrencia = "AL - Código do banco favorecido inválido";
                }
                else if (strOcorrencia == "AM")
                {
                    descrOcorrencia = "AM - Agência do favorecido inválida";
                }
                else if (strOcorrencia == "AN")
                {
                    descrOcorrencia = "AN - Conta corrente do favorecido inválida/Conta investimento extinta em 30/04/2011";
                }
                else if (strOcorrencia == "AO")
                {
                    descrOcorrencia = "AO - Nome do favorecido inválido";
                }
                else if (strOcorrencia == "AP")
                {
                    descrOcorrencia = "AP - Data de Pagamento/Data de validade/Hora de Lançamento/Arrecadação/Apuração inválida";
                }
                else if (strOcorrencia == "AQ")
                {
                    descrOcorrencia = "AQ - Quantidade de registros maior que 999999";
                }
                else if (strOcorrencia == "AR")
                {
                    descrOcorrencia = "AR - Valor arrecadado/Lançamento inválido";
                }
                else if (strOcorrencia == "BC")
                {
                    descrOcorrencia = "BC - Nosso número inválido";
                }
                else if (strOcorrencia == "BD")
                {
                    descrOcorrencia = "BD - Pagamento agendado";
                }
                else if (strOcorrencia == "BE")
                {
                    descrOcorrencia = "BE - Pagamento agendado com forma alterada para OP";
                }
                else if (strOcorrencia == "BI")
                {
                    descrOcorrencia = "BI - CNPJ/CPF do favorecido no segmento J-52 ou B inválido";
                }
                else if (strOcorrencia == "BL")
                {
                    descrOcorrencia = "BL - Valor da parcela inválido";
                }
                else if (strOcorrencia == "CD")
                {
                    descrOcorrencia = "CD - CNPJ/CPF informado divergente do cadastrado";
                }
                else if (strOcorrencia == "CE")
                {
                    descrOcorrencia = "CE - Pagamento cancelado";
                }
                else if (strOcorrencia == "CF")
                {
                    descrOcorrencia = "CF - Valor do documento inválido";
                }
                else if (strOcorrencia == "CG")
                {
                    descrOcorrencia = "CG - Valor do abatimento inválido";
                }
                else if (strOcorrencia == "CH")
                {
                    descrOcorrencia = "CH - Valor do desconto inválido";
                }
                else if (strOcorrencia == "CI")
                {
                    descrOcorrencia = "CI - CNPJ/CPF/Identificador/Inscrição estadual/Inscrição no CAD/ICMS inválido";
                }
                else if (strOcorrencia == "CJ")
                {
                    descrOcorrencia = "CJ - Valor da multa inválido";
                }
                else if (strOcorrencia == "CK")
                {
                    descrOcorrencia = "CK - Tipo de inscrição inválida";
                }
                else if (strOcorrencia == "CL")
                {
                    descrOcorrencia = "CL - Valor do INSS inválido";
                }
                else if (strOcorrencia == "CM")
                {
                    descrOcorrencia = "CM - Valor do COFINS inválido";
                }
                else if (strOcorrencia == "CN")
                {
                    descrOcorrencia = "CN - Conta não cadastrada";
                }
                else if (strOcorrencia == "CO")
                {
                    descrOcorrencia = "CO - Valor de outras entidades inválido";
                }
                else if (strOcorrencia == "CP")
                {
                    descrOcorrencia = "CP - Confirmação de OP cumprida";
                }
                else if (strOcorrencia == "CQ")
                {
                    descrOcorrencia = "CQ - Soma das faturas difere do pagamento";
                }
                else if (strOcorrencia == "CR")
                {
                    descrOcorrencia = "CR - Valor do CSLL inválido";
                }
                else if (strOcorrencia == "CS")
                {
                    descrOcorrencia = "CS - Data de vencimento da fatura inválida";
                }
                else if (strOcorrencia == "DA")
                {
                    descrOcorrencia = "DA - Número de depend. salário família inválido";
                }
                else if (strOcorrencia == "DB")
                {
                    descrOcorrencia = "DB - Número de horas semanais inválido";
                }
                else if (strOcorrencia == "DC")
                {
                    descrOcorrencia = "DC - Salário de contribuição INSS inválido";
                }
                else if (strOcorrencia == "DD")
                {
                    descrOcorrencia = "DD - Salário de contribuição FGTS inválido";
                }
                else if (strOcorrencia == "DE")
                {
                    descrOcorrencia = "DE - Valor total dos proventos inválido";
                }
                else if (strOcorrencia == "DF")
                {
                    descrOcorrencia = "DF - Valor total dos descontos inválido";
                }
                else if (strOcorrencia == "DG")
                {
                    descrOcorrencia = "DG - Valor líquido não numérico";
                }
                else if (strOcorrencia == "DH")
                {
                    descrOcorrencia = "DH - Valor líquido informado difere do calculado";
                }
                else if (strOcorrencia == "DI")
                {
                    descrOcorrencia = "DI - Valor do salário-base inválido";
                }
                else if (strOcorrencia == "DJ")
                {
                    descrOcorrencia = "DJ - Base de cálculo IRRF inválida";
                }
                else if (strOcorrencia == "DK")
                {
                    descrOcorrencia = "DK - Base de cálculo FGTS inválida";
                }
                else if (strOcorrencia == "DL")
                {
                    descrOcorrencia = "DL - Forma de pagamento incompatível com holerite";
                }
                else if (strOcorrencia == "DM")
                {
                    descrOcorrencia = "DM - E-mail do favorecido inválido";
                }
                else if (strOcorrencia == "DV")
                {
                    descrOcorrencia = "DV - DOC/TED devolvido pelo banco favorecido";
                }
                else if (strOcorrencia == "D0")
                {
                    descrOcorrencia = "D0 - Finalidade do holerite inválida";
                }
                else if (strOcorrencia == "D1")
                {
                    descrOcorrencia = "D1 - Mês de competência do holerite inválida";
                }
                else if (strOcorrencia == "D2")
                {
                    descrOcorrencia = "D2 - Dia da competência do holerite inválida";
                }
                else if (strOcorrencia == "D3")
                {
                    descrOcorrencia = "D3 - Centro de custo inválido";
                }
                else if (strOcorrencia == "D4")
                {
                    descrOcorrencia = "D4 - Campo numérico da funcional inválido";
                }
                else if (strOcorrencia == "D5")
                {
                    descrOcorrencia = "D5 - Data início de férias não numérica";
                }
                else if (strOcorrencia == "D6")
                {
                    descrOcorrencia = "D6 - Data início de férias inconsistente";
                }
                else if (strOcorrencia == "D7")
                {
                    descrOcorrencia = "D7 - Data fim de férias não numérica";
                }
                else if (strOcorrencia == "D8")
                {
                    descrOcorrencia = "D8 - Data fim de férias inconsistente";
                }
                else if (strOcorrencia == "D9")
                {
                    descrOcorrencia = "D9 - Número de dependentes IR inválido";
                }
                else if (strOcorrencia == "EM")
                {
                    descrOcorrencia = "EM - Confirmação de OP emitida";
                }
                else if (strOcorrencia == "EX")
                {
                    descrOcorrencia = "EX - Devolução de OP não sacada pelo favorecido";
                }
                else if (strOcorrencia == "E0")
                {
                    descrOcorrencia = "E0 - Tipo de movimento holerite inválido";
                }
                else if (strOcorrencia == "E1")
                {
                    descrOcorrencia = "E1 - Valor 01 do holerite/informe inválido";
                }
                else if (strOcorrencia == "E2")
                {
                    descrOcorrencia = "E2 - Valor 02 do holerite/informe inválido";
                }
                else if (strOcorrencia == "E3")
                {
                    descrOcorrencia = "E3 - Valor 03 do holerite/informe inválido";
                }
                else if (strOcorrencia == "E4")
                {
                    descrOcorrencia = "E4 - Valor 04 do holerite/informe inválido";
                }
                else if (strOcorrencia == "FC")
                {
                    descrOcorrencia = "FC - Pagamento efetuado através de financiamento COMPROR";
                }
                else if (strOcorrencia == "FD")
                {
                    descrOcorrencia = "FD - Pagamento efetuado através de financiamento DESCOMPROR";
                }
                else if (strOcorrencia == "HA")
                {
                    descrOcorrencia = "HA - Erro no header de arquivo";
                }
                else if (strOcorrencia == "HM")
                {
                    descrOcorrencia = "HM - Erro no header de lote";
                }
                else if (strOcorrencia == "IB")
                {
                    descrOcorrencia = "IB - Valor do documento inválido";
                }
                else if (strOcorrencia == "IC")
                {
                    descrOcorrencia = "IC - Valor do abatimento inválido";
                }
                else if (strOcorrencia == "ID")
                {
                    descrOcorrencia = "ID - Valor do desconto inválido";
                }
                else if (strOcorrencia == "IE")
                {
                    descrOcorrencia = "IE - Valor da mora inválido";
                }
                else if (strOcorrencia == "IF")
                {
                    descrOcorrencia = "IF - Valor da multa inválido";
                }
                else if (strOcorrencia == "IG")
                {
                    descrOcorrencia = "IG - Valor da dedução inválido";
                }
                else if (strOcorrencia == "IH")
                {
                    descrOcorrencia = "IH - Valor do acréscimo inválido";
                }
                else if (strOcorrencia == "II")
                {
                    descrOcorrencia = "II - Data de vencimento inválida";
                }
                else if (strOcorrencia == "IJ")
                {
                    descrOcorrencia = "IJ - Competência/Período referência/Parcela inválida";
                }
                else if (strOcorrencia == "IK")
                {
                    descrOcorrencia = "IK - Tributo não liquidável via SISPAG ou não conveniado com Itaú";
                }
                else if (strOcorrencia == "IL")
                {
                    descrOcorrencia = "IL - Código de pagamento/empresa/receita inválido";
                }
                else if (strOcorrencia == "IM")
                {
                    descrOcorrencia = "IM - Tipo X Forma não compatível";
                }
                else if (strOcorrencia == "IN")
                {
                    descrOcorrencia = "IN - Banco/Agência não cadastrados";
                }
                else if (strOcorrencia == "IO")
                {
                    descrOcorrencia = "IO - DAC/Valor/Competência/Identificador do lacre inválido";
                }
                else if (strOcorrencia == "IP")
                {
                    descrOcorrencia = "IP - DAC do código de barras inválido";
                }
                else if (strOcorrencia == "IQ")
                {
                    descrOcorrencia = "IQ - Dívida ativa ou número de etiqueta inválido";
                }
                else if (strOcorrencia == "IR")
                {
                    descrOcorrencia = "IR - Pagamento alterado";
                }
                else if (strOcorrencia == "IS")
                {
                    descrOcorrencia = "IS - Concessionária não conveniada com Itaú";
                }
                else if (strOcorrencia == "IT")
                {
                    descrOcorrencia = "IT - Valor do tributo inválido";
                }
                else if (strOcorrencia == "IU")
                {
                    descrOcorrencia = "IU - Valor da receita bruta acumulada inválido";
                }
                else if (strOcorrencia == "IV")
                {
                    descrOcorrencia = "IV - Número do documento origem/referência inválido";
                }
                else if (strOcorrencia == "IX")
                {
                    descrOcorrencia = "IX - Código do produto inválido";
                }
                else if (strOcorrencia == "LA")
                {
                    descrOcorrencia = "LA - Data de pagamento de um lote alterada";
                }
                else if (strOcorrencia == "LC")
                {
                    descrOcorrencia = "LC - Lote de pagamentos cancelado";
                }
                else if (strOcorrencia == "NA")
                {
                    descrOcorrencia = "NA - Pagamento cancelado por falta de autorização";
                }
                else if (strOcorrencia == "NB")
                {
                    descrOcorrencia = "NB - Identificação do tributo inválida";
                }
                else if (strOcorrencia == "NC")
                {
                    descrOcorrencia = "NC - Exercício (ano base) inválido";
                }
                else if (strOcorrencia == "ND")
                {
                    descrOcorrencia = "ND - Código do RENAVAM não encontrado/inválido";
                }
                else if (strOcorrencia == "NE")
                {
                    descrOcorrencia = "NE - UF inválida";
                }
                else if (strOcorrencia == "NF")
                {
                    descrOcorrencia = "NF - Código do município inválido";
                }
                else if (strOcorrencia == "NG")
                {
                    descrOcorrencia = "NG - Placa inválida";
                }
                else if (strOcorrencia == "NH")
                {
                    descrOcorrencia = "NH - Opção/Parcela de pagamento inválida";
                }
                else if (strOcorrencia == "NI")
                {
                    descrOcorrencia = "NI - Tributo já foi pago ou está vencido";
                }
                else if (strOcorrencia == "NR")
                {
                    descrOcorrencia = "NR - Operação não realizada";
                }
                else if (strOcorrencia == "RJ")
                {
                    descrOcorrencia = "RJ - Registro rejeitado";
                }
                else if (strOcorrencia == "SS")
                {
                    descrOcorrencia = "SS - Pagamento cancelado por insuficiência de saldo/limite diário de pagamento";
                }
                else if (strOcorrencia == "TA")
                {
                    descrOcorrencia = "TA - Lote não aceito - Totais do lote com diferença";
                }
                else if (strOcorrencia == "TI")
                {
                    descrOcorrencia = "TI - Titularidade inválida";
                }
                else if (strOcorrencia == "X1")
                {
                    descrOcorrencia = "X1 - Forma incompatível com layout 010";
                }
                else if (strOcorrencia == "X2")
                {
                    descrOcorrencia = "X2 - Número da nota fiscal inválido";
                }
                else if (strOcorrencia == "X3")
                {
                    descrOcorrencia = "X3 - Identificador de NF/CNPJ inválido";
                }
                else if (strOcorrencia == "X4")
                {
                    descrOcorrencia = "X4 - Forma 32 inválida";
                }
                else
                {
                    descrOcorrencia = strOcorrencia;
                }
                #endregion
                // An unknown code is reported as the bare code.
                if (retOcorrencias == "") { retOcorrencias = descrOcorrencia; }
                else
                {
                    // Later descriptions are joined with "|" in the same order as the codes appear
                    // in the input.
                    retOcorrencias = retOcorrencias + "|" + descrOcorrencia;
                }
                // Drops the chunk just handled; the loop ends once the remaining text trims to
                // empty.
                ocorrencias = ocorrencias.Remove(0, 2);
            }

            // Inserir_Linha stores this text in Descricao_Ocorrencia.
            return retOcorrencias;
        }
        #endregion Retorno de Cobrança

        #region Remessa Cobrança por PIX QR Code

        /// <summary>
        /// Resets the shared remittance state, writes the header, one detail per receipt of this
        /// header sorted by recibo, and then the trailer. It returns the same builder that is
        /// stored in _oRemessaCobranca. Movimento is kept by reference, so any later changes to its
        /// tables affect the same DataSet.
        /// </summary>
        public StringBuilder Gerar_Remessa_PIX_QRCode(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                // Reset here; Header_PIX_QRCode then sets the counter to 1 for the header record.
                _SequencialCobranca = 0;
                _idRemessa = id_Remessa;
                // Indexing [0] throws IndexOutOfRangeException when no header row has this id.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];

                // The header has to be written first because it sets the sequence that the detail
                // records continue.
                Header_PIX_QRCode();

                // Only receipts linked to this header are written, in recibo order.
                foreach (DataRow dRecs in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString(), "recibo"))
                {
                    Detalhe_PIX_QRCode(dRecs);
                }

                Trailler_PIX_QRCode();

                // "headers" resolves to the Headers table because DataTableCollection falls back
                // to a case-insensitive match; AcceptChanges commits that table's pending row
                // changes.
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();

                // The caller gets the filled builder; the shared fields keep pointing at it until
                // the next call.
                return _oRemessaCobranca;
            }
            catch (GoException exGo)
            {
                throw new GoException(exGo.Message);
            }
            catch (GoExceptionOperacional exGoOp)
            {
                throw new GoExceptionOperacional(exGoOp.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the header record using data from _drCobranca. When every value fits its width
        /// the record is 750 characters long, but PadLeft and PadRight do not cut values that are
        /// too long.
        /// </summary>
        private void Header_PIX_QRCode()
        {
            try
            {
                string hhmmss;

                // The header is always record 1, and the details continue from 2.
                _SequencialCobranca = 1;

                hhmmss = DateTime.Now.Hour.ToString().PadLeft(2, '0') +
                         DateTime.Now.Minute.ToString().PadLeft(2, '0') +
                         DateTime.Now.Second.ToString().PadLeft(2, '0');

                // Taken as stored; the prefix below depends only on the key type.
                string chave_pix = _drCobranca["chave_pix"].ToString();
                // The type is padded before the comparison, so both "1" and "01" get the "+"
                // prefix.
                if (_drCobranca["tipo_chave_pix"].ToString().PadLeft(2, '0') == "01")
                    chave_pix = "+" + chave_pix;

                // Tipo de Registro
                _oRemessaCobranca.Append("0");
                
                // Tipo de Operação
                _oRemessaCobranca.Append("1");
                
                // Identificação por Extenso do Tipo de Operação
                _oRemessaCobranca.Append("REMESSA");
                
                // Código do Serviço
                _oRemessaCobranca.Append("02");
                
                // Identificação por Extenso do Tipo de Serviço
                _oRemessaCobranca.Append("PIX".PadRight(15, ' '));
                
                // Código ISPB do banco do recebedor    
                _oRemessaCobranca.Append(_drCobranca["ISPB_recebedor"].ToString().Trim().PadRight(8, ' ')); 
                
                // Tipo de Inscrição do Cedente
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim().PadLeft(2, '0'));
                
                // Número de Inscrição do Cedente
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0'));
                
                // Agência do Cedente
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(4, '0'));
                
                // Número da Conta do Cedente
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(20, '0'));
                
                // Tipo de Conta do Cedente
                _oRemessaCobranca.Append("CACC");

                // Chave PIX
                _oRemessaCobranca.Append(chave_pix.Trim().PadRight(77, ' '));

                // Data de Emissão do Arquivo
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("yyyyMMdd"));
               
                // Nome da Empresa (Cedente)
                _oRemessaCobranca.Append("".PadRight(30, ' '));
                
                // Nome do Banco (Banco do cedente)
                _oRemessaCobranca.Append("".PadRight(20, ' '));

                // Branco
                _oRemessaCobranca.Append("".PadRight(528, ' '));

                // Id do Aplicativo
                _oRemessaCobranca.Append("001");
               
                // Número Sequencial do Registro
                // Sequencial: Neste arquivo, é informada a identificação do registro. Se o maior sequencial no arquivo é o de número 3, 
                // o Header tem sequencial 1, o primeiro Detalhe sequencial 2, o segundo sequencial 3.
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (Exception ex)
            {
                // Any failure while building the header surfaces as a plain Exception that carries
                // only the message.
                throw new Exception(ex.Message);
            }
        }

        #endregion Remessa Cobrança por PIX QR Code
    }
}
