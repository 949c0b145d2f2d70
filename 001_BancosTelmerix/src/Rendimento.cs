/*
 * Reads a Banco Rendimento cobrança return file in the 400-column layout and fills tables of a
 * DataSet the caller supplies; the class's other IBancos members throw. The caller first sets
 * Tamanho_Linha to 400, sets odsBaixa to a DataSet that holds tables named "transacao", "Resumo"
 * and "Registros_Rejeitados", and sets Data_Arquivo and Data_Credito. Valida_Arq_Retorno,
 * Pega_Data_Arquivo and Pega_Data_Credito can then check the header and derive dates.
 * LerRetornoCobranca then passes the text to LeituraRetornoCobranca, which adds one row per paid
 * or rejected detail line and one summary row. Ocorrencias_Registro turns occurrence and reason
 * code pairs into readable text for the rejection rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;

namespace BancosTelmerix
{
    /// <summary>
    /// Fields carry state from one call to the next (line length, dates, the target DataSet and the
    /// last validation message), so the setters must run before the reading methods that depend on
    /// them.
    /// </summary>
    class Rendimento : IBancos
    {
        #region "Propriedades Privadas da Classe"

        /// <summary>
        /// Set to 633 by the constructor and never changed; it goes into the bank text of the
        /// summary row.
        /// </summary>
        private int _Codigo_Banco;
        private string _Nome_Banco = string.Empty;
        /// <summary>
        /// Written unchanged into the third column of the summary row.
        /// </summary>
        private DateTime _Data_Arquivo;
        /// <summary>
        /// Chooses the layout; 400 is the only value that LerRetornoCobranca, Pega_Data_Arquivo and
        /// Valida_Arq_Retorno act on.
        /// </summary>
        private int _Tamanho_Linha;
        /// <summary>
        /// Written only when Valida_Arq_Retorno returns false and never cleared, so after a later
        /// successful validation it still holds the earlier message.
        /// </summary>
        private string _ErroValidacaoRetorno = string.Empty;
        private int _Tipo_Arquivo_Retorno;
        /// <summary>
        /// Used as the payment date when a paid line has "000000" in its payment date columns, and
        /// returned by Pega_Data_Credito when no paid line is found; it is also copied into the
        /// summary row.
        /// </summary>
        private DateTime _Data_Credito;
        /// <summary>
        /// The caller's DataSet, filled in place by LeituraRetornoCobranca; it must be set before
        /// LerRetornoCobranca runs.
        /// </summary>
        private DataSet _odsBaixa;

        #endregion

        #region "Propriedades Publicas da Classe"
        public Rendimento()
        {
            // These two values are joined as "633 - Banco Rendimento" in the summary row built at
            // the end of LeituraRetornoCobranca.
            _Codigo_Banco = 633;
            _Nome_Banco = "Banco Rendimento";
        }

        public int Codigo_Banco
        {
            get { return _Codigo_Banco; }
        }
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

        public int Tamanho_Linha
        {
            get
            {
                return _Tamanho_Linha;
            }
            set
            {
                _Tamanho_Linha = value;
            }
        }

        public string Nome_Banco
        {
            get { return _Nome_Banco; }
        }

        public string ErroValidacaoRetorno
        {
            get { return _ErroValidacaoRetorno; }
        }

        /// <summary>
        /// Write-only; both LerRetornoCobranca overloads return this same object.
        /// </summary>
        public DataSet odsBaixa
        {
            set { _odsBaixa = value; }
        }

        public int Tipo_Arquivo_Retorno
        {
            get
            {
                return _Tipo_Arquivo_Retorno;
            }
            set
            {
                _Tipo_Arquivo_Retorno = value;
            }
        }
        #endregion
        /// <summary>
        /// This member and the other members below that throw NotImplementedException are not
        /// supported for this bank; a call through IBancos fails at once.
        /// </summary>
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
        {
            throw new NotImplementedException();

        }

        public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
        {
            throw new NotImplementedException();
        }

        public DataTable LerArquivo(Stream Arquivo)
        {
            throw new NotImplementedException();
        }

        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            throw new NotImplementedException();
        }

        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            throw new NotImplementedException();
        }

        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            throw new NotImplementedException();
        }

        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            throw new NotImplementedException();
        }

        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
        {
            throw new NotImplementedException();
        }

        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Parses the return text into _odsBaixa and returns that same DataSet. If Tamanho_Linha is
        /// not 400, nothing is read and the DataSet comes back as it was set.
        /// </summary>
        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                if (_Tamanho_Linha == 400)
                    LeituraRetornoCobranca400(oArquivo, ref _odsBaixa);
                return _odsBaixa;
            }
            catch (GoException eGo)
            {
                // Each catch throws a new exception of the same type that carries only the
                // message; the inner exception and the first stack trace are not passed on.
                throw new GoException(eGo.Message);
            }
            catch (GoExceptionOperacional geo)
            {
                throw new GoExceptionOperacional(geo.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // The finally block runs after the return value has been taken, so the caller
                // receives the DataSet object on which Dispose has been called.
                if (_odsBaixa != null)
                    _odsBaixa.Dispose();
            }
        }

        /// <summary>
        /// Ignores its argument and returns the DataSet given through odsBaixa.
        /// </summary>
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            return _odsBaixa;
        }

        /// <summary>
        /// Reads each line of the return text and sorts detail lines by their occurrence code at
        /// columns 109 to 110. Paid lines ("06", "08") may add rows to "transacao"; rejected lines
        /// ("03", "15", "16") add one row per reason to "Registros_Rejeitados"; "02" lines only
        /// feed counters. Totals go into a single "Resumo" row once the loop ends. The DataSet is
        /// changed in place, and the ref is not reassigned.
        /// </summary>
        private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {
            string strNossoNumero = string.Empty;
            string strOcorrencia = string.Empty;
            string strMotivoDevolucao = string.Empty;
            string strMotivoDevolucao_2 = string.Empty;
            string strMotivoDevolucao_2_Ret = string.Empty;
            decimal decValor = 0;
            decimal decValorVencimento = 0;
            decimal decValorJuros = 0;
            decimal decValorAbatimento = 0;
            decimal decValorDesconto = 0;
            decimal decValorTitulo = 0;
            int numero_processado = 0;
            int tit_recebidos = 0;
            int tit_rejeitados = 0;
            int vl_super_recebimentos = 0;
            int bxa_super_recebimentos = 0;
            int NossoNumero = 0;
            decimal decVlTotalProcessado = 0;
            decimal decCustoCobrancaBanco = 0;
            decimal decSuperRecebimentos = 0;
            string strLinha;
            // Works on the text of the StringBuilder as it stands when the call begins.
            StringReader lstitulo = new StringReader(oArquivo.ToString());

            // Tables are found by name; a missing table gives null here and fails only at its
            // first Rows.Add. These lines run before the try block, so a null DataSet fails
            // without the line count that the catch below adds.
            DataTable odtTransacao = oDs.Tables["transacao"];
            DataTable odtResumo = oDs.Tables["Resumo"];
            DataTable odtRejeitados = oDs.Tables["Registros_Rejeitados"];
            DataTable odtCustas = oDs.Tables["Titulos"];

            // This code goes unchanged into the third column of every "transacao" row.
            int iCodHistPadrao = 66;

            try
            {
                DateTime datVencto;
                DateTime DatPagto;

                string strSacado;

                while ((strLinha = lstitulo.ReadLine()) != null)
                {

                    // Counts every line read, header and skipped lines included, before any
                    // checks. An exception while handling the fifth line therefore reports 5 in
                    // the catch below.
                    numero_processado++;  
                    // The first line shorter than 400 characters, such as a blank line, stops the
                    // reading; no lines after it are looked at.
                    if (strLinha.Length < 400)
                        break;
                        
                    // Only lines whose first character is "1" count as detail lines; any other
                    // line is passed over without being counted as received.
                    if (strLinha.Substring(0,1) != "1")
                        continue;

                    // Reset for each line; both are overwritten by the TryParse calls below, which
                    // set 0 when the text is not numeric.
                    decValor = 0;
                    decValorDesconto = 0;
                    // Every detail line counts as received, whatever its occurrence, so rejected
                    // lines are counted here too.
                    tit_recebidos++;
                    // The two-character occurrence code at 0-based offset 108 decides which branch
                    // below handles the line.
                    strOcorrencia = strLinha.Substring(108, 2);



                    // Amounts are 13 digits in cents: "0000000012345" parses to 12345, and the
                    // division by 100 gives 123.45.
                    decimal.TryParse(strLinha.Substring(152, 13), out decValor);
                    decimal.TryParse(strLinha.Substring(175, 13), out decValorDesconto);
                    // The field at offset 175 is added to the cost total for every detail line,
                    // whichever branch handles it.
                    decCustoCobrancaBanco += (decValorDesconto / 100);

                    // Lines with occurrence "02" only add one to a counter and their amount at
                    // offset 152 to a total; no row is written for them.
                    if (strOcorrencia == "02")
                    {
                        vl_super_recebimentos++;
                        decSuperRecebimentos += decValor / 100;
                    }
                    else if ((strOcorrencia == "03" || strOcorrencia == "15") || strOcorrencia == "16")     // Rejeições ( Entrada da cobrança rejeitada )
                    {
                        // NossoNumero comes from the 8 digits at offset 116 and becomes 0 if they
                        // are not numeric.
                        int.TryParse(strLinha.Substring(116, 8), out NossoNumero);
                        tit_rejeitados++;

                        strMotivoDevolucao = strLinha.Substring(377, 8);     // Aqui vai o motivo da rejeição do título.

                        int.TryParse(strLinha.Substring(116, 8), out NossoNumero);
                        // The 8 characters at offset 377 hold up to four 2-character reason codes.
                        // "03040000" gives two rows, for "03" and "04"; each "00" pair is skipped.
                        for (int Cont = 0; Cont < 8; Cont += 2)
                        {
                            strMotivoDevolucao_2_Ret = strMotivoDevolucao.Substring(Cont, 2);
                            if (strMotivoDevolucao_2_Ret != "00")
                            {
                                // The occurrence code picks which table of descriptions is used,
                                // so the same reason code can produce different text under "03",
                                // "15" or "16".
                                strMotivoDevolucao_2 = Ocorrencias_Registro(strOcorrencia, strMotivoDevolucao_2_Ret);
                                odtRejeitados.Rows.Add(null, NossoNumero, "Cobrança - Rejeições ( Entrada da cobrança rejeitada )", strMotivoDevolucao_2);
                            }
                        }
                        
                    }
                    else if (strOcorrencia == "06" || strOcorrencia == "08")
                    {
                        // Reset so that a value from an earlier paid line cannot remain in this
                        // line's row.
                        decValorVencimento = 0;
                        decValorJuros = 0;
                        decValorTitulo = 0;
                        NossoNumero = 0;
                        // Text kept as read from offset 39, next to the numeric NossoNumero from
                        // offset 116; both go into the row.
                        strNossoNumero = strLinha.Substring(39, 10);
                        int.TryParse(strLinha.Substring(116, 8), out NossoNumero);
                        // All six fields are 13-digit amounts in cents at the offsets shown;
                        // decValorAbatimento decides below whether a row is written, but it is not
                        // stored in the row.
                        decimal.TryParse(strLinha.Substring(152, 13), out decValor);
                        decimal.TryParse(strLinha.Substring(240, 13), out decValorVencimento);
                        decimal.TryParse(strLinha.Substring(227, 13), out decValorTitulo);
                        decimal.TryParse(strLinha.Substring(266, 13), out decValorJuros);
                        decimal.TryParse(strLinha.Substring(175, 13), out decValorDesconto);
                        decimal.TryParse(strLinha.Substring(253, 13), out decValorAbatimento);

                        // Captura Data de Vencimento
                        datVencto = Convert.ToDateTime(strLinha.Substring(110, 2) + "/" + strLinha.Substring(112, 2) + "/20" + strLinha.Substring(114, 2));

                        // Captura Data de Pagamento
                        if (strLinha.Substring(385, 6) != "000000")
                            DatPagto = Convert.ToDateTime(strLinha.Substring(385, 2) + "/" + strLinha.Substring(387, 2) + "/20" + strLinha.Substring(389, 2));
                        else
                            DatPagto = Data_Credito;

                        // The 10 characters at offset 27 are stored as read, with no trimming.
                        strSacado = strLinha.Substring(27, 10);

                        // Only lines with a non-zero paid amount at columns 254 to 266 write an item
                        // row and go into the processed total; a paid line with no paid amount is
                        // counted only among the lines received.
                        if (decValorAbatimento != 0)
                        {
                            // Values are added by position, so their order must match the column
                            // order of the caller's "transacao" table; every amount is divided by
                            // 100 to turn cents into units.
                            odtTransacao.Rows.Add(null, null, iCodHistPadrao, strNossoNumero, NossoNumero, (decValor / 100),
                                                  (decValorTitulo / 100), (decValorVencimento / 100), (decValorJuros / 100),
                                                  (decValorDesconto / 100), datVencto, DatPagto, strSacado, null);
                            // Counts the rows written for paid lines; the summary row reports it.
                            bxa_super_recebimentos++;
                            // The processed total adds the paid amount at columns 254 to 266.
                            decVlTotalProcessado += decValorAbatimento / 100;
                        }
                    }
                }

                // Added only after the whole loop, again by position. If an exception happens
                // earlier, no summary row is added, but rows already added to the other tables
                // stay in the DataSet.
                odtResumo.Rows.Add(null, null, _Data_Arquivo, _Data_Credito, tit_recebidos, vl_super_recebimentos, decSuperRecebimentos,
                    bxa_super_recebimentos, decVlTotalProcessado, tit_rejeitados, decCustoCobrancaBanco, (_Codigo_Banco + " - " + Nome_Banco),
                    null, null, null);
            }
            catch (Exception e)
            {
                // The original exception type and stack trace are lost, and only the message with
                // the count of lines read is kept.
                throw new Exception(e.Message + " Linhas Processadas : " + numero_processado.ToString());
            }
            finally
            {
                // Closes the reader whether parsing ended normally or threw.
                lstitulo.Close();
            }
        }

        /// <summary>
        /// Searches the stream for the first paid line ("06" or "08" at offset 108) and returns the
        /// date from its columns at offset 385, read as day, month and two-digit year. It falls
        /// back to Data_Credito when no such line is found.
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            // The stream must be seekable; it is read from the start no matter where a caller left
            // it.
            oArquivo.Position = 0;

            StreamReader Sr = new StreamReader(oArquivo);
            // The first line is read and discarded, so the header is never tested as a detail
            // line.
            string strLinha = Sr.ReadLine();
            while (!Sr.EndOfStream)
            {
                strLinha = Sr.ReadLine();
                // When the line just read was the last one in the stream, the loop ends before
                // that line is tested, so the final line never gives the date.
                if (Sr.EndOfStream) break;

                // Any line shorter than 110 characters throws ArgumentOutOfRangeException here,
                // and none of it is caught in this method.
                if (strLinha.Substring(108, 2) == "06" || strLinha.Substring(108, 2) == "08")
                {
                    // The text is built as "DD/MM/20YY" and parsed with Convert.ToDateTime, so how
                    // the parts are read depends on the current culture.
                    return Convert.ToDateTime(strLinha.Substring(385, 2) + "/" + strLinha.Substring(387, 2) + "/20" + strLinha.Substring(389, 2));
                }
            }

            return _Data_Credito;
        }

        /// <summary>
        /// Takes the file date from the header columns at offsets 94, 96 and 98 as day, month and
        /// two-digit year, giving "DD/MM/20YY". Returns null for any line length other than 400.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? dtgeracao = null; ;

            if (_Tamanho_Linha == 400)
                dtgeracao = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));

            return dtgeracao;
        }

        /// <summary>
        /// Reads only the first line of the stream and checks that it is a cobrança return header.
        /// It returns false and sets ErroValidacaoRetorno on a mismatch or an unsupported line
        /// length.
        /// </summary>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            bool bValorRetorno = true;

            try
            {
                string Header = "";

                // Resets the stream so that the header is read even if the stream was read before;
                // the stream must be seekable.
                oArquivo.Position = 0;

                StreamReader Sr = new StreamReader(oArquivo);
                Header = Sr.ReadLine();

                if (_Tamanho_Linha == 400)
                {
                    // The header must hold "RETORNO" at offsets 2 to 8 and "01" at offsets 9 to
                    // 10. A header shorter than 11 characters, or an empty stream, throws instead
                    // of returning false.
                    if (Header.Substring(2, 7) != "RETORNO" ||
                        Header.Substring(9, 2) != "01")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }
                else
                {
                    // This check is always true inside the else branch, so any length other than
                    // 400 is rejected with this message.
                    if (_Tamanho_Linha != 400)
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não corresponde ao layout de 400 posições implementado";
                        return false;

                    }

                }
                // On success ErroValidacaoRetorno is left as it was.
                return bValorRetorno;

            }
            catch (Exception e)
            {
                // Only the message is passed on; the original exception type is lost.
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Turns an occurrence code and a two-character reason code into "code - description" text,
        /// as in ("15", "05") giving "05 - Solicitação de baixa para título já baixado ou
        /// liquidado". A reason not listed for its occurrence, or any occurrence other than "03",
        /// "15" or "16", gives back the reason code alone.
        /// </summary>
        private string Ocorrencias_Registro(string Ocorrencia, string Motivo)
        {
            #region "Ocorrencias 03"

            // Reason codes for occurrence "03" include letter pairs such as "AA" or "G1", so the
            // comparison is on text and not on numbers.
            if (Ocorrencia == "03")
            {
                if (Motivo == "03")
                {
                    return (Motivo + " - CEP inválido - Não temos cobrador - Cobrador não Localizado");
                }
                else if (Motivo == "04")
                {
                    return (Motivo + " - Sigla do Estado inválida");
                }
                else if (Motivo == "05")
                {
                    return (Motivo + " - Data de Vencimento inválida ou fora do prazo mínimo");
                }
                else if (Motivo == "06")
                {
                    return (Motivo + " - Código do Banco inválido");
                }
                else if (Motivo == "08")
                {
                    return (Motivo + " - Nome do sacado não informado");
                }
                else if (Motivo == "10")
                {
                    return (Motivo + " - Logradouro não informado");
                }
                else if (Motivo == "14")
                {
                    return (Motivo + " - Registro em duplicidade");
                }
                else if (Motivo == "19")
                {
                    return (Motivo + " - Data de desconto inválida ou maior que a data de vencimento");
                }
                else if (Motivo == "20")
                {
                    return (Motivo + " - Valor de IOF não numérico");
                }
                else if (Motivo == "21")
                {
                    return (Motivo + " - Movimento para título não cadastrado no sistema");
                }
                else if (Motivo == "22")
                {
                    return (Motivo + " - Valor de desconto + abatimento maior que o valor do título");
                }
                else if (Motivo == "25")
                {
                    return (Motivo + " - CNPJ ou CPF do sacado inválido (aceito com restrições)");
                }
                else if (Motivo == "26")
                {
                    return (Motivo + " - Espécie de documento inválida");
                }
                else if (Motivo == "27")
                {
                    return (Motivo + " - Data de emissão do título inválida");
                }
                else if (Motivo == "28")
                {
                    return (Motivo + " - Seu número não informado");
                }
                else if (Motivo == "29")
                {
                    return (Motivo + " - CEP é igual a espaço ou zeros; ou não numérico");
                }
                else if (Motivo == "30")
                {
                    return (Motivo + " - Valor do título não numérico ou inválido");
                }
                else if (Motivo == "36")
                {
                    return (Motivo + " - Valor de permanência (mora) não numérico");
                }
                else if (Motivo == "37")
                {
                    return (Motivo + " - Valor de permanência inconsistente, pois, dentro de um mês, será maior que o valor do título");
                }
                else if (Motivo == "38")
                {
                    return (Motivo + " - Valor de desconto/abatimento não numérico ou inválido");
                }
                else if (Motivo == "39")
                {
                    return (Motivo + " - Valor de abatimento não numérico");
                }
                else if (Motivo == "42")
                {
                    return (Motivo + " - Título já existente em nossos registros. Nosso número não aceito");
                }
                else if (Motivo == "43")
                {
                    return (Motivo + " - Título enviado em duplicidade nesse movimento");
                }
                else if (Motivo == "44")
                {
                    return (Motivo + " - Título zerado ou em branco; ou não numérico na remessa");
                }
                else if (Motivo == "46")
                {
                    return (Motivo + " - Título enviado fora da faixa de Nosso Número, estipulada para o cliente.");
                }
                else if (Motivo == "51")
                {
                    return (Motivo + " - Tipo/Número de Inscrição Sacador/Avalista Inválido");
                }
                else if (Motivo == "52")
                {
                    return (Motivo + " - Sacador/Avalista não informado");
                }
                else if (Motivo == "53")
                {
                    return (Motivo + " - Prazo de vencimento do título excede ao da contratação");
                }
                else if (Motivo == "54")
                {
                    return (Motivo + " - Banco informado não é nosso correspondente 140-142");
                }
                else if (Motivo == "55")
                {
                    return (Motivo + " - Banco correspondente informado não cobra este CEP ou não possui faixas de CEP cadastradas");
                }
                else if (Motivo == "56")
                {
                    return (Motivo + " - Nosso número no correspondente não foi informado");
                }
                else if (Motivo == "57")
                {
                    return (Motivo + " - Remessa contendo duas instruções incompatíveis - não protestar e dias de protesto ou prazo para protesto inválido.");
                }
                else if (Motivo == "58")
                {
                    return (Motivo + " - Entradas Rejeitadas - Reprovado no Represamento para Análise");
                }
                else if (Motivo == "60")
                {
                    return (Motivo + " - CNPJ/CPF do sacado inválido - título recusado");
                }
                else if (Motivo == "87")
                {
                    return (Motivo + " - Excede Prazo máximo entre emissão e vencimento");
                }
                else if (Motivo == "AA")
                {
                    return (Motivo + " - Serviço de cobrança inválido");
                }
                else if (Motivo == "AB")
                {
                    return (Motivo + " - Serviço de '0' ou '5' e banco cobrador <> zeros");
                }
                else if (Motivo == "AE")
                {
                    return (Motivo + " - Título não possui abatimento");
                }
                else if (Motivo == "AI")
                {
                    return (Motivo + " - Nossa carteira inválida");
                }
                else if (Motivo == "AJ")
                {
                    return (Motivo + " - Modalidade com bancos correspondentes inválida");
                }
                else if (Motivo == "AL")
                {
                    return (Motivo + " - Sacado impedido de entrar nesta cobrança");
                }
                else if (Motivo == "AU")
                {
                    return (Motivo + " - Data da ocorrência inválida");
                }
                else if (Motivo == "AV")
                {
                    return (Motivo + " - Valor da tarifa de cobrança inválida");
                }
                else if (Motivo == "AX")
                {
                    return (Motivo + " - Título em pagamento parcial");
                }
                else if (Motivo == "BC")
                {
                    return (Motivo + " - Análise gerencial-sacado inválido p/operação crédito");
                }
                else if (Motivo == "BD")
                {
                    return (Motivo + " - Análise gerencial-sacado inadimplente");
                }
                else if (Motivo == "BE")
                {
                    return (Motivo + " - Análise gerencial-sacado difere do exigido");
                }
                else if (Motivo == "BF")
                {
                    return (Motivo + " - Análise gerencial-vencto excede vencto da operação de crédito");
                }
                else if (Motivo == "BG")
                {
                    return (Motivo + " - Análise gerencial-sacado com baixa liquidez");
                }
                else if (Motivo == "BH")
                {
                    return (Motivo + " - Análise gerencial-sacado excede concentração");
                }
                else if (Motivo == "CC")
                {
                    return (Motivo + " - Valor de iof incompatível com a espécie documento");
                }
                else if (Motivo == "CD")
                {
                    return (Motivo + " - Efetivação de protesto sem agenda válida");
                }
                else if (Motivo == "CE")
                {
                    return (Motivo + " - Título não aceito - pessoa física");
                }
                else if (Motivo == "CF")
                {
                    return (Motivo + " - Excede prazo máximo da entrada ao vencimento");
                }
                else if (Motivo == "CG")
                {
                    return (Motivo + " - Título não aceito - por análise gerencial");
                }
                else if (Motivo == "CH")
                {
                    return (Motivo + " - Título em espera - em análise pelo banco");
                }
                else if (Motivo == "CJ")
                {
                    return (Motivo + " - Análise gerencial-vencto do titulo abaixo przcurto");
                }
                else if (Motivo == "CK")
                {
                    return (Motivo + " - Análise gerencial-vencto do titulo abaixo przlongo");
                }
                else if (Motivo == "CS")
                {
                    return (Motivo + " - Título rejeitado pela checagem de duplicatas");
                }
                else if (Motivo == "DA")
                {
                    return (Motivo + " - Análise gerencial - Entrada de Título Descontado com limite cancelado");
                }
                else if (Motivo == "DB")
                {
                    return (Motivo + " - Análise gerencial - Entrada de Título Descontado com limite vencido");
                }
                else if (Motivo == "DC")
                {
                    return (Motivo + " - Análise gerencial - cedente com limite cancelado");
                }
                else if (Motivo == "DD")
                {
                    return (Motivo + " - Análise gerencial - cedente é sacado e teve seu limite cancelado");
                }
                else if (Motivo == "DE")
                {
                    return (Motivo + " - Análise gerencial - apontamento no Serasa");
                }
                else if (Motivo == "DG")
                {
                    return (Motivo + " - Endereço sacador/avalista não informado");
                }
                else if (Motivo == "DH")
                {
                    return (Motivo + " - Cep do sacador/avalista não informado");
                }
                else if (Motivo == "DI")
                {
                    return (Motivo + " - Cidade do sacador/avalista não informado");
                }
                else if (Motivo == "DJ")
                {
                    return (Motivo + " - Estado do sacador/avalista inválido ou n informado");
                }
                else if (Motivo == "DM")
                {
                    return (Motivo + " - Cliente sem Código de Flash cadastrado no cobrador");
                }
                else if (Motivo == "DN")
                {
                    return (Motivo + " - Título Descontado com Prazo ZERO - Recusado");
                }
                else if (Motivo == "DP")
                {
                    return (Motivo + " - Data de Referência menor que a Data de Emissão do Título");
                }
                else if (Motivo == "DT")
                {
                    return (Motivo + " - Nosso Número do Correspondente não deve ser informado");
                }
                else if (Motivo == "EB")
                {
                    return (Motivo + " - HSBC não aceita endereço de sacado com mais de 38 caracteres");
                }

                else if (Motivo == "G1")
                {
                    return (Motivo + " - Endereço do sacador incompleto ( lei 12.039)");
                }

                else if (Motivo == "G2")
                {
                    return (Motivo + " - Sacador impedido de movimentar");
                }

                else if (Motivo == "G3")
                {
                    return (Motivo + " - Concentração de cep não permitida");
                }

                else if (Motivo == "G4")
                {
                    return (Motivo + " - Valor do título não permitido");
                }
                else
                {
                    // An unlisted reason under "03" gives back the bare code, so the rejection row
                    // still shows which code came in.
                    return Motivo;
                }
            }

            #endregion

            #region "Ocorrencias 15"

            else if (Ocorrencia == "15")
            {
                // Occurrence "15" lists only three reasons; every other reason gives back the bare
                // code.
                if (Motivo == "05")
                {
                    return ((Motivo + " - Solicitação de baixa para título já baixado ou liquidado"));
                }
                else if (Motivo == "06")
                {
                    return ((Motivo + " - Solicitação de baixa para título não registrado no sistema"));
                }
                else if (Motivo == "08")
                {
                    return ((Motivo + " - Solicitação de baixa para título em float"));
                }
                else
                {
                    return (Motivo);
                }

            }
            #endregion

            #region "Ocorrencias 16"

            else if (Ocorrencia == "16")
            {
                // The same codes map to different text here than under "03": "20" and "22", for
                // example, describe other causes.
                if (Motivo == "04")
                {
                    return (Motivo + " - Data de vencimento não numérica ou inválida");
                }
                else if (Motivo == "05")
                {
                    return (Motivo + " - Data de Vencimento inválida ou fora do prazo mínimo");
                }
                else if (Motivo == "14")
                {
                    return (Motivo + " - Registro em duplicidade");
                }
                else if (Motivo == "19")
                {
                    return (Motivo + " - Data de desconto inválida ou maior que a data de vencimento");
                }
                else if (Motivo == "20")
                {
                    return (Motivo + " - Campo livre não informado");
                }
                else if (Motivo == "21")
                {
                    return (Motivo + " - Título não registrado no sistema");
                }
                else if (Motivo == "22")
                {
                    return (Motivo + " - Título baixado ou liquidado");
                }
                else if (Motivo == "26")
                {
                    return (Motivo + " - Espécie de documento inválida");
                }
                else if (Motivo == "27")
                {
                    return (Motivo + " - Instrução não aceita, por não ter sido emitida ordem de protesto ao cartório");
                }
                else if (Motivo == "28")
                {
                    return (Motivo + " - Título tem instrução de cartório ativa");
                }
                else if (Motivo == "29")
                {
                    return (Motivo + " - Título não tem instrução de carteira ativa");
                }
                else if (Motivo == "30")
                {
                    return (Motivo + " - Existe instrução de não protestar, ativa para o título");
                }
                else if (Motivo == "36")
                {
                    return (Motivo + " - Valor de permanência (mora) não numérico");
                }
                else if (Motivo == "37")
                {
                    return (Motivo + " - Título Descontado - Instrução não permitida para a carteira");
                }
                else if (Motivo == "38")
                {
                    return (Motivo + " - Valor do abatimento não numérico ou maior que a soma do valor do título + permanência + multa");
                }
                else if (Motivo == "39")
                {
                    return (Motivo + " - Título em cartório");
                }
                else if (Motivo == "40")
                {
                    return (Motivo + " - Instrução recusada - Reprovado no Represamento para Análise");
                }
                else if (Motivo == "44")
                {
                    return (Motivo + " - Título zerado ou em branco; ou não numérico na remessa");
                }
                else if (Motivo == "51")
                {
                    return (Motivo + " - Tipo/Número de Inscrição Sacador/Avalista Inválido");
                }
                else if (Motivo == "53")
                {
                    return (Motivo + " - Prazo de vencimento do título excede ao da contratação");
                }
                else if (Motivo == "57")
                {
                    return (Motivo + " - Remessa contendo duas instruções incompatíveis - não protestar e dias de protesto ou prazo para protesto inválido.");
                }
                else if (Motivo == "AA")
                {
                    return (Motivo + " - Serviço de cobrança inválido");
                }
                else if (Motivo == "AE")
                {
                    return (Motivo + " - Título não possui abatimento");
                }
                else if (Motivo == "AG")
                {
                    return (Motivo + " - Movimento não permitido - Título à vista ou contra apresentação");
                }
                else if (Motivo == "AH")
                {
                    return (Motivo + " - Cancelamento de valores inválidos");
                }
                else if (Motivo == "AI")
                {
                    return (Motivo + " - Nossa carteira inválida");
                }
                else if (Motivo == "AK")
                {
                    return (Motivo + " - Título pertence a outro cliente");
                }
                else if (Motivo == "AU")
                {
                    return (Motivo + " - Data da ocorrência inválida");
                }
                else if (Motivo == "AY")
                {
                    return (Motivo + " - Título deve estar em aberto e vencido para acatar protesto");
                }
                else if (Motivo == "CB")
                {
                    return (Motivo + " - Título possui protesto efetivado/a efetivar hoje");
                }
                else if (Motivo == "CT")
                {
                    return (Motivo + " - Título já baixado");
                }
                else if (Motivo == "CW")
                {
                    return (Motivo + " - Título já transferido");
                }
                else if (Motivo == "DO")
                {
                    return (Motivo + " - Título em Prejuízo");
                }
                else if (Motivo == "99")
                {
                    return (Motivo + " - Ocorrência desconhecida na remessa");
                }
                else
                {
                    return (Motivo);
                }

            }
            #endregion
            else
                return (Motivo);
        }


        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            throw new NotImplementedException();
        }

        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws a plain Exception with a message instead of NotImplementedException, so a caller
        /// that catches only NotImplementedException does not catch this one.
        /// </summary>
        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }


        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            throw new NotImplementedException();
        }

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            throw new NotImplementedException();
        }

        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Like Valida_Ret_Pagto_Eletronico, it throws a plain Exception, and its message names
        /// electronic payment return rather than automatic debit.
        /// </summary>
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        public bool Valida_Arq_Retorno_PIX(Stream oArquivo)
        {
            throw new NotImplementedException();
        }

        public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
        {
            throw new NotImplementedException();
        }

        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo)
        {
            throw new NotImplementedException();
        }
    }
}
