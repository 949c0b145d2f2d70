using System;
using System.IO;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Linq;


namespace BancosTelmerix
{
    public class BS2 : IBancos, IRemessaCobranca
    {
        private StringBuilder _Arquivo;
        private int _ContadorLotes = 0, _ContadorDetalhesLotes = 0, _ContadorLinhasLotes = 0, _TotalRegistros = 0;
        private int _Codigo_Banco;
        private string _Nome_Banco = String.Empty;
        private DateTime _Data_Arquivo;
        private int _Tamanho_Linha;
        private int _Tipo_Arquivo_Retorno;
        private DateTime _Data_Credito;

        private DataSet _oDs;
        private DataSet _odsBaixa;
        private StringBuilder _oRemessaCobranca;
        private DataSet _odsRemessaCobranca;
        private int _SequencialCobranca;
        private int _idRemessa;
        private DateTime _data_gravacao;
        private Dictionary<string, string> _oCorr_Cobranca;
        private DataRow _drCobranca;
        private string _ErroValidacaoRetorno = string.Empty;
        private DataTable _dtMensagens;
        private string[] _MsgFrenteBoleto;
        private string[] _MsgVersoBoleto;
        private DataRow _LoteCobranca;

        private SortedList<string, TransacoesRetornoCobranca> _ResProc;

        public BS2()
        {
            _Codigo_Banco = 218;
            _Nome_Banco = "BS2";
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
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            try
            {
                // Only the 400-column layout is supported. Any other Tamanho_Linha throws
                // NotSupportedException.
                if (_Tamanho_Linha == 400)
                    LeituraRetornoCobranca400(oArquivo, ref _odsBaixa);
                else
                    throw new NotSupportedException();

                return _odsBaixa;
            }
            catch (GoException ex)
            {
                // Each catch rethrows the same type with only the message, so the stack trace and
                // inner exception are dropped.
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional exE)
            {
                throw new GoExceptionOperacional(exE.Message);
            }
            catch (Exception exS)
            {
                throw new Exception(exS.Message);
            }
            finally
            {
                // The baixa DataSet that is returned is disposed in finally before the caller gets
                // it. DataSet.Dispose does not clear the tables, so the data can still be read.
                if (_odsBaixa != null)
                    _odsBaixa.Dispose();
            }
        }

        private void LeituraRetornoCobranca400(StringBuilder oArquivo, ref DataSet oDs)
        {
            string vLinha = string.Empty;
            string vNossoNumero = string.Empty;
            string vOcorrencia = string.Empty, sBanco = string.Empty;
            decimal vrTarifa = 0, vrJuros = 0, vrPago = 0;
            DateTime dataPagamento, dtOcorrencia;
            int codDespesa = 72;

            int iLinhasProcessadas = 0;
            int iQtdeTitulosProcessadas = 0;
            int iQtdeOK = 0;
            int iQtdeRejeitados = 0;
            int iQtdeLiquidados = 0;
            decimal vrTotdeTitulos = 0;
            decimal vrTotLiquidado = 0;
            decimal vrTotOK = 0;
            string sRejeicoes = string.Empty;
            string Cod_Rejeicao = string.Empty;

            _ResProc = new SortedList<string, TransacoesRetornoCobranca>();
            DataTable oDtTrans = oDs.Tables["transacao"];
            DataTable oDtRes = oDs.Tables["Resumo"];
            DataTable oDtTitulos = oDs.Tables["Titulos"];
            try
            {
                StringReader reader = new StringReader(oArquivo.ToString());

                while ((vLinha = reader.ReadLine()) != null)
                {
                    iLinhasProcessadas++;

                    // Any line shorter than 400 characters ends the whole read, not just that
                    // line, so a short or trailing line stops processing and only the lines before
                    // it are counted.
                    if (vLinha.Length < 400)
                    {
                        break;
                    }
                    // Only records whose first character is "1" are read as titles; header,
                    // trailer and other record types fall through and add nothing to the totals.
                    if (vLinha.Substring(0, 1) == "1")
                    {
                        iQtdeTitulosProcessadas++;
                        vrPago = 0;
                        vrTarifa = 0;
                        vrJuros = 0;
                        int NossoNum = 0;
                        // The occurrence code is read from 0-based offset 109, two characters:
                        // "02" is confirmed, "03" rejected and "06" settled. Every title record is
                        // totalled under its code, whatever the code is.
                        sBanco = vLinha.Substring(109, 2);
                        // Amounts are 13 digits with two implied decimals and are divided by 100
                        // wherever they are used. For example "0000000012345" becomes 123.45. When
                        // TryParse fails it leaves the value at zero, so no exception is raised.
                        decimal.TryParse(vLinha.Substring(153, 13), out vrJuros);
                        decimal.TryParse(vLinha.Substring(175, 13), out vrPago);
                        vNossoNumero = vLinha.Substring(59, 11);
                        // The 8 digits at offset 51 become the numeric receipt key for title and
                        // rejection rows. If they do not parse, the key is 0.
                        int.TryParse(vLinha.Substring(51, 8), out NossoNum);
                        // Paid value is added to vrTotOK for every title record, whatever its
                        // occurrence code, and it is stored in the summary row after the rejected
                        // count.
                        vrTotOK += (vrPago / 100);

                        if (sBanco == "02")
                        {
                            iQtdeOK++;
                            // Confirmed titles are totalled from the amount at offset 153, the
                            // same field that is read into vrJuros.
                            vrTotdeTitulos += vrJuros / 100;
                            oDtTitulos.Rows.Add(
                                                null,
                                                NossoNum,
                                                vNossoNumero,
                                                codDespesa
                                                );
                        }
                        else if (sBanco == "03")
                        {
                            iQtdeRejeitados++;
                            // The rejection area is 54 characters starting at offset 337, but only
                            // the first 10 characters are scanned. That gives five 2-character
                            // codes, and blank or "00" codes are skipped inside Grava_Rejeicao.
                            sRejeicoes = vLinha.Substring(337, 54);
                            for (int i = 0; i < 10; i += 2)
                            {
                                Cod_Rejeicao = sRejeicoes.Substring(i, 2);
                                Grava_Rejeicao(NossoNum, Cod_Rejeicao);
                            }
                        }
                        else if (sBanco == "06")
                        {
                            // For settled titles, the amount at offset 252 is the one added to the
                            // settled total and to the per-occurrence total, not the paid value.
                            decimal.TryParse(vLinha.Substring(252, 13), out vrTarifa);
                            // The date is built as dd/MM/yyyy and parsed with the current culture,
                            // so a culture that does not read day first will misread it or throw.
                            // The occurrence date is the same as the payment date.
                            dataPagamento = Convert.ToDateTime(
                                                       vLinha.Substring(111, 2) + "/" +
                                                       vLinha.Substring(113, 2) + "/" +
                                                       vLinha.Substring(115, 4)
                                                       );
                            dtOcorrencia = dataPagamento;
                            vOcorrencia = vLinha.Substring(47, 4);
                            oDtTrans.Rows.Add(
                                                null,
                                                null,
                                                codDespesa,
                                                vNossoNumero,
                                                NossoNum,
                                                vrTarifa / 100,
                                                0,
                                                0,
                                                0,
                                                vrPago / 100,
                                                dataPagamento,
                                                dtOcorrencia,
                                                vOcorrencia,
                                                null
                                              );
                            iQtdeLiquidados++;
                            vrTotLiquidado += vrTarifa / 100;
                        }

                        // Code "06" is totalled by the offset-252 amount and every other code by
                        // the offset-153 amount, so the two groups use different amount fields.
                        if (sBanco == "06")
                            Totaliza_Transacoes(sBanco, vrTarifa / 100);
                        else
                            Totaliza_Transacoes(sBanco, vrJuros / 100);
                    }
                }

                // The column order has to match the Resumo table's schema. The file and credit
                // dates come from the properties set before reading, not from this file.
                oDtRes.Rows.Add(
                                null,
                                null,
                                _Data_Arquivo,
                                _Data_Credito,
                                iQtdeTitulosProcessadas,
                                iQtdeOK,
                                vrTotdeTitulos,
                                iQtdeLiquidados,
                                vrTotLiquidado,
                                iQtdeRejeitados,
                                vrTotOK,
                                _Codigo_Banco.ToString() + " - " + Nome_Banco,
                                null,
                                null,
                                null
                               );

                // The per-occurrence rows are written only after every line has been read, and
                // then AcceptChanges marks every added row as unchanged.
                Gravar_Totais_Transacao(ref oDs);
                oDs.AcceptChanges();
            }
            catch (System.Exception exc)
            {
                // Any failure is rethrown as a plain Exception, with the number of lines read so
                // far appended. The original exception type is lost.
                throw new System.Exception(exc.Message + " Linhas Processadas : " + iLinhasProcessadas.ToString());
            }
        }
        /// <summary>
        /// Returns the payment date of the first settled ("06") detail line. If there is none, or
        /// the layout is not 400, it returns the file date from the header.
        /// </summary>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            // The stream is rewound so the header is always the first line read. The StreamReader
            // is left undisposed, which would otherwise close the caller's stream.
            oArquivo.Position = 0;

            StreamReader sr = new StreamReader(oArquivo);
            string vLinha = string.Empty;

            vLinha = sr.ReadLine();
            // The header date at 0-based offset 94 is ddMMyyyy. It is rebuilt as dd/MM/yyyy and
            // parsed in the current culture.
            DateTime vDtGravacao = Convert.ToDateTime(
                                           vLinha.Substring(94, 2) + "/" +
                                           vLinha.Substring(96, 2) + "/" +
                                           vLinha.Substring(98, 4)
                                           );
            if (_Tamanho_Linha == 400)
            {
                vLinha = sr.ReadLine();

                while (vLinha != null)
                {
                    // In this scan the occurrence code is taken at offset 109 and the date at
                    // offset 111, as LeituraRetornoCobranca400 does. Both places
                    // read the same file.
                    if (vLinha.Substring(109, 2) == "06")
                        return Convert.ToDateTime(
                                                vLinha.Substring(111, 2) + "/" +
                                                vLinha.Substring(113, 2) + "/" +
                                                vLinha.Substring(115, 4)
                                                );
                    vLinha = sr.ReadLine();
                }
            }
            return vDtGravacao;
        }
        /// <summary>
        /// Returns null when the layout is not 400. Otherwise it parses ddMMyyyy at offset 94 of
        /// the header line given.
        /// </summary>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            DateTime? dtData_Arquivo = null;
            try
            {

                if (_Tamanho_Linha == 400)
                    dtData_Arquivo = Convert.ToDateTime(
                                            linha.Substring(94, 2) + "/" +
                                            linha.Substring(96, 2) + "/" +
                                            linha.Substring(98, 4)
                                               );

                return dtData_Arquivo;
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional exE)
            {
                throw new GoExceptionOperacional(exE.Message);
            }
            catch (Exception exS)
            {
                throw new Exception(exS.Message);
            }
        }
        /// <summary>
        /// The file is accepted only for the 400 layout when the header has "RETORNO" at offset 2
        /// and "COBRANCA" at offset 11. Each rejection sets ErroValidacaoRetorno before returning
        /// false.
        /// </summary>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            try
            {
                string vLinha = string.Empty;
                oArquivo.Position = 0;
                // An empty stream makes ReadLine return null, and the Substring call then throws
                // instead of returning false.
                StreamReader sr = new StreamReader(oArquivo);

                vLinha = sr.ReadLine();

                if (_Tamanho_Linha == 400)
                {
                    if (vLinha.Substring(2, 7) != "RETORNO" || vLinha.Substring(11, 8) != "COBRANCA")
                    {
                        _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                        return false;
                    }
                }
                else
                {
                    _ErroValidacaoRetorno = "O arquivo informado não é do tipo retorno de cobrança";
                    return false;
                }
                return true;
            }
            catch (Exception exC)
            {
                throw new Exception(exC.Message);
            }
        }
        /// <summary>
        /// Each occurrence code gets one entry holding a count and a running sum. The first time a
        /// code is seen it starts with a count of 1 and that line's value.
        /// </summary>
        private void Totaliza_Transacoes(string Ocorrencia, decimal vr)
        {
            if (_ResProc.ContainsKey(Ocorrencia))
            {
                // The entry is a reference type updated in place, so the SortedList does not need
                // to be written back to.
                TransacoesRetornoCobranca Tr = (TransacoesRetornoCobranca)_ResProc[Ocorrencia];
                Tr.Qtde = Tr.Qtde + 1;
                Tr.Valor = Tr.Valor + vr;
            }
            else
                _ResProc.Add(Ocorrencia, new TransacoesRetornoCobranca(1, vr));
        }
        /// <summary>
        /// Adds one Ocorrencias row per code in the SortedList's ordinal key order. A code with no
        /// known description gets an empty string.
        /// </summary>
        private void Gravar_Totais_Transacao(ref DataSet oDs)
        {
            Dictionary<string, string> oDesc = OcorrenciasProcessamento();
            string Ocorrencia = string.Empty, Descricao = string.Empty;
            int Qtde = 0;
            decimal Valor = 0;

            foreach (KeyValuePair<string, TransacoesRetornoCobranca> pair in _ResProc)
            {
                Ocorrencia = pair.Key;
                if (oDesc.ContainsKey(Ocorrencia))                
                    Descricao = oDesc[Ocorrencia];                
                else
                    Descricao = string.Empty;
                
                Qtde = ((TransacoesRetornoCobranca)(pair.Value)).Qtde;
                Valor = ((TransacoesRetornoCobranca)(pair.Value)).Valor;

                oDs.Tables["Ocorrencias"].Rows.Add(
                                                    Ocorrencia,
                                                    Descricao,
                                                    Qtde,
                                                    Valor
                                                   );
            }
        }

        /// <summary>
        /// Descriptions exist only for the 400 layout. Any other length returns an empty
        /// dictionary, so every description ends up blank.
        /// </summary>
        public Dictionary<string, string> OcorrenciasProcessamento()
        {
            Dictionary<string, string> oDesc = new Dictionary<string, string>();
            if (_Tamanho_Linha == 400)
            {
                oDesc["02"] = "Entrada confirmada";
                oDesc["03"] = "Entrada Rejeitada";
                oDesc["06"] = "Título Liquidado(pago pelo Sacado na rede bancária)";
                oDesc["09"] = "Título Baixado / Cancelado a pedido do cliente";
                oDesc["10"] = "Título Baixado / Cancelado por tempo de vencido ou instrução automática do cliente / CIP.";
                oDesc["99"] = "Instrução rejeitada";
            }
            return oDesc;
        }

        /// <summary>
        /// Writes one rejected-record row per code. Codes missing from the table are still
        /// recorded, with a message to check with the bank.
        /// </summary>
        private void Grava_Rejeicao(int Recibo, string Cod_Rejeicao)
        {
            // A blank or "00" slot in the rejection area means there is no rejection there, so no
            // row is written.
            if (String.IsNullOrWhiteSpace(Cod_Rejeicao) || Cod_Rejeicao == "00")
                return;

            Dictionary<string, string> oDescRej = oCorrencias_Cobranca();
            string Desc_Rejeicoes = string.Empty;

            if (oDescRej.TryGetValue(Cod_Rejeicao, out Desc_Rejeicoes))
                Desc_Rejeicoes = Cod_Rejeicao + " - " + Desc_Rejeicoes;
            else
                Desc_Rejeicoes = Cod_Rejeicao + " - Ocorrência não identificada para este código - Verifique junto ao banco ";

            _odsBaixa.Tables["Registros_Rejeitados"].Rows.Add(
                                                            null,
                                                            Recibo,
                                                            "Cobrança - Rejeições ( Entrada da cobrança rejeitada )",
                                                            Desc_Rejeicoes
                                                            );
        }

        /// <summary>
        /// The table is built once per instance and cached. Add would throw if the same code
        /// appeared twice.
        /// </summary>
        private Dictionary<string, string> oCorrencias_Cobranca()
        {
            if (_oCorr_Cobranca == null)
            {
                _oCorr_Cobranca = new Dictionary<string, string>();

                _oCorr_Cobranca.Add("02", "Nosso número deve ser vazio ou entre 9000000001 a 9999999999");
                _oCorr_Cobranca.Add("03", "Nosso número com dígito verificador inválido");
                _oCorr_Cobranca.Add("04", "Nosso número inválido.");
                _oCorr_Cobranca.Add("05", "Tipo Inscrição do Sacador / Avalista inválido");
                _oCorr_Cobranca.Add("06", "Código de carteira deve ter valor igual a '21'");
                _oCorr_Cobranca.Add("07", "Código de serviço de transação inválido");
                _oCorr_Cobranca.Add("08", "Aceite deve ter valor igual a 'N'");
                _oCorr_Cobranca.Add("09", "Campo deve ser informado '0'");
                _oCorr_Cobranca.Add("10", "Espécie do documento deve ter valor igual a '9'");
                _oCorr_Cobranca.Add("11", "Data de desconto deve ser menor ou igual ou maior que a data de emissão");
                _oCorr_Cobranca.Add("12", "Data emissão inválida");
                _oCorr_Cobranca.Add("13", "Nome sacado deve ser preenchido");
                _oCorr_Cobranca.Add("14", "Endereço do sacado deve ser preenchido");
                _oCorr_Cobranca.Add("15", "Cidade do sacado deve ser preenchido");
                _oCorr_Cobranca.Add("16", "Estado / UF do sacado deve ser preenchido");
                _oCorr_Cobranca.Add("17", "CPF / CNPJ não preenchido");
                _oCorr_Cobranca.Add("18", "CEP do sacado ínvalido");
                _oCorr_Cobranca.Add("19", "Código da moeda deve ter valor igual a '0'");
                _oCorr_Cobranca.Add("20", "Numero de sequencial de transação inválido");
                _oCorr_Cobranca.Add("21", "Valor do boleto invalida");
                _oCorr_Cobranca.Add("22", "Data vencimento invalida");
                _oCorr_Cobranca.Add("23", "Tamanho da linha deve ter 400 caracteres");
                _oCorr_Cobranca.Add("25", "E - mail do cliente está inválido");
                _oCorr_Cobranca.Add("26", "Tipo de inscrição do sacado divergente da relação com CNPJ ou CPF enviado");
                _oCorr_Cobranca.Add("27", "CNPJ do Sacado inválido");
                _oCorr_Cobranca.Add("28", "CPF do sacado inválido");
                _oCorr_Cobranca.Add("30", "Nosso número já utilizado - Não é possível incluir boleto com nosso número já utilizado anteriormente");
                _oCorr_Cobranca.Add("32", "Código de remessa do header deve ser igual a '1'");
                _oCorr_Cobranca.Add("33", "Literal da remessa deve ter valor igual a 'REMESSA'(header)");
                _oCorr_Cobranca.Add("34", "Código de serviço de header inválido");
                _oCorr_Cobranca.Add("35", "Literal de serviço deve ter valor igual a 'COBRANCA'(header)");
                _oCorr_Cobranca.Add("36", "Código do banco deve ter valor igual a '218'");
                _oCorr_Cobranca.Add("37", "Nome do banco deve ter valor igual a 'BS2'");
                _oCorr_Cobranca.Add("38", "Número sequencial do registro de header deve ser igual a '000001'");
                _oCorr_Cobranca.Add("39", "Data de vencimento deve ser maior ou igual a data de hoje.");
                _oCorr_Cobranca.Add("40", "Data de vencimento superior ao permitido (máximo de 5 anos da data de emissão)");
                _oCorr_Cobranca.Add("42", "Valor do boleto superior a R$ 500.000,00");
                _oCorr_Cobranca.Add("43", "Valor do boleto inferior a R$ 5,00");
                _oCorr_Cobranca.Add("44", "Data de desconto deve ser menor ou igual a data de vencimento");
                _oCorr_Cobranca.Add("47", "Não é permitido juros de multa e mora maior que 20% do valor do boleto");
                _oCorr_Cobranca.Add("48", "Não é possível gerar boletos no final de semana, com vencimento para o próprio final de semana");
                _oCorr_Cobranca.Add("54", "Desconto a ser concedido está em branco(a data limite de desconto informada, sem o valor)");
                _oCorr_Cobranca.Add("56", "Data limite de desconto não informada(e o valor do desconto foi informado)");
                _oCorr_Cobranca.Add("57", "Valor do desconto não pode ser maior ou igual ao valor do boleto.");
                _oCorr_Cobranca.Add("58", "Boleto não pode ser cadastrado.Já existe um boleto com os seguintes valores(Vencimento, Valor, SeuNumero).");
                _oCorr_Cobranca.Add("66", "Bairro do Sacado não informado.");
            }

            return _oCorr_Cobranca;
        }


        /// <summary>
        /// The output is made of a header, then the detail and message records, then the trailer.
        /// The shared _SequencialCobranca numbers every record, starting at 1.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                _SequencialCobranca = 0;
                _idRemessa = id_Remessa;
                // The Headers row is looked up by id. If none matches, indexing [0] throws, and
                // that is rethrown as a plain Exception.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);

                HeaderCobranca();
                RegistrosTransacaoCobranca();
                TraillerCobranca();

                // tam_linha is set and AcceptChanges is called only after the whole file has been
                // built, so a failure part way leaves the header row unchanged.
                _drCobranca["tam_linha"] = 400;
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();

                return _oRemessaCobranca;
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional exE)
            {
                throw new GoExceptionOperacional(exE.Message);
            }
            catch (Exception exS)
            {
                throw new Exception(exS.Message);
            }
        }
        public void HeaderCobranca()
        {
            try
            {
                // The header always takes sequence 1, because Gerar_Remessa_Cobranca resets the
                // counter just before this call.
                _SequencialCobranca++;
                //001 A 001 = 1
                //Identificação do registro header
                //Numérico - Conteúdo: 0
                _oRemessaCobranca.Append(("0"));

                //002 A 002 = 1
                //Código do tipo de remessa
                //Numérico - Conteúdo: 1
                _oRemessaCobranca.Append(("1"));

                //003 A 009 = 7
                //Literal de remessa.
                //Alfanumérico - Conteúdo: REMESSA
                _oRemessaCobranca.Append(("REMESSA"));

                //010 A 011 = 2
                //Código do serviço
                //Numérico - Conteúdo: 01
                _oRemessaCobranca.Append(("01"));

                //012 A 026 = 15
                //Literal do serviço
                //Alfanumérico - Conteúdo: COBRANCA
                _oRemessaCobranca.Append(("COBRANCA").PadRight(15, ' '));
                //027 A 040 14 Código de inscrição da empresa na Febraban 
                //Conteúdo: 0 + CNPJ completo da empresa 
                /*
                O campo “001 A 001” será a constante “0”(zero), 
                positivo e o campo “002 A 014” será informado o número 
                do cedente, tipo de inscrição cadastrada 01-CPF ou 02-CNPJ 
                seguido do número e zeros à esquerda se necessário, o campo 
                “015 A 026” será preenchido com o digito verificador do campo 
                anterior normalmente conforme o número de CNPJ ou CPF, nos casos
                de CPF o 15 e 16 serão preenchidos com zeros. Sendo assim obrigatoriamente 
                o arquivo de remessa deverá vir completo com o tipo de inscrição do 
                cedente no campo “002 A 003”, o número de inscrição normal no compo 
                “004 A 014”, o digito verificador é gerado automaticamente pelo sistema 
                da BS2 e preenchido na inscrição do cedente nos campos “015 A 016” 
                e “017 A 026”. 
                */
                _oRemessaCobranca.Append(_drCobranca["Inscricao_cedente"].ToString().PadLeft(14, '0'));
//        037 A 042 6 Uso exclusivo BS2 
                //Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(6, ' '));

                //043 A 072 30 Nome da empresa
                //Conteúdo: Nome a razão social da empresa
                /*
                Para o campo “043 A 046” é preenchido por o código de transmissão, código variável 
                obtido com gerador exclusivo da BS2 de forma segura, este campo é de 
                preenchimento obrigatório no arquivo de remessa. no mesmo arquivo de remessa 
                muitas vezes utilizamos o código de transmissão como instrução seja para cancelamento, 
                alteração, inclusão de multa, juros ou qualquer outra informação. De forma que no 
                retorno do banco para a empresa possa conter informação de que como a instrução 
                que foi solicitada não foi realizada como solicitado na remessa obtendo assim um 
                controle de gerenciamento.
                */
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString().ToUpper())
                                                .Trim()
                                                .PadRight(30, ' ')
                                                .Substring(0, 30));

                //Para o campo “047 A 077” será preenchido com o nome da empresa a ser cedida ou emissora 
                //do boleto, sendo ela cedente no caso o nome da empresa cedente e emissora no caso o 
                //nome da empresa emissora. 

                //071 A 073 3 Número do banco
                //Conteúdo: 218
                _oRemessaCobranca.Append("218");

                //074 A 088 15 Nome do banco
                //Conteúdo: BS2
                _oRemessaCobranca.Append("BS2".PadRight(15, ' '));

                //089 A 096 8 Data de geração arquivo
                //Conteúdo: Data do sistema
                _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyyyy"));

                //097 A 105 9 Zeros
                //Conteúdo: 0
                _oRemessaCobranca.Append("0".PadRight(9, '0'));

                //106 A 113 8 Brancos
                //Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(8, ' '));

                //114 A 116 3 Densidade de gravação
                //Conteúdo: 0
                _oRemessaCobranca.Append("0".PadRight(3, '0'));
//        117 A 280 164 Uso exclusivo BS2 
                //Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(164, ' '));

                //281 A 283 3 Código da carteira
                //Conteúdo: 001
                _oRemessaCobranca.Append("001");

//        290 A 389 100 Uso exclusivo BS2 
                //Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(100, ' '));

                //390 A 394 5 Número da remessa
                //Conteúdo: Controle de arquivos enviados para o BS2
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(5, '0'));

                //395 A 400 6 Número sequencial do registro
                //Conteúdo: Numérico sequencial
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional exE)
            {
                throw new GoExceptionOperacional(exE.Message);
            }
            catch (Exception exS)
            {
                throw new Exception(exS.Message);
            }
        }

        private void RegistrosTransacaoCobranca()
        {
            try
            {
                // The trailer count is reset here and goes up once per non-exempt receipt, even
                // when Ocorrencia_Remessa is not "R" and no detail record is written.
                _TotalRegistros = 0;
                int id_conta = Convert.ToInt32(_drCobranca["conta_bancaria"]);
                // Single quotes in carteira are doubled to keep the DataTable filter expression
                // valid.
                string sFiltro = "conta_bancaria = " + Convert.ToInt32(_drCobranca["conta_bancaria"]).ToString() +
                                 " and carteira = '" + _drCobranca["carteira"].ToString().Replace("'", "''") + "'";

                DataRow[] oRLote = _odsRemessaCobranca.Tables["Lotes"].Select(sFiltro);

                foreach (DataRow RLt in oRLote)
                {
                    _LoteCobranca = RLt;
                    int id_conta_cond = Convert.ToInt32(_LoteCobranca["conta_bancaria_condo"]);
                    // Exempt receipts and receipts on automatic debit (null counts as 0) are left
                    // out of the file.
                    string sFiltra_rec = "id_Header = " + _idRemessa.ToString() + " and conta_bancaria_condo = " +
                                         id_conta_cond.ToString() + " and isento = 0 and isnull(debito_automatico,0) = 0";

                    // Receipts are written in receipt order within each batch.
                    DataRow[] oDr = _odsRemessaCobranca.Tables["Recibos"].Select(sFiltra_rec, "recibo");
                    foreach (DataRow RRec in oDr)
                    {
                        // This repeats the isento = 0 filter, so every selected row passes.
                        if (Convert.ToInt32(RRec["isento"]) == 0)
                        {
                            if (_drCobranca["Ocorrencia_Remessa"].ToString() == "R")
                            {
                                TransacaoCobranca(RRec);
                                // When impr_banco is true, each detail record is followed directly
                                // by its message record, and that record takes the next sequence
                                // number.
                                if (Convert.ToBoolean(_drCobranca["impr_banco"]))
                                    TransacoesMensagens(RRec);
                            }
                            _TotalRegistros++;
                        }
                    }
                }
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional exE)
            {
                throw new GoExceptionOperacional(exE.Message);
            }
            catch (Exception exS)
            {
                throw new Exception(exS.Message);
            }
        }  
        private void TransacaoCobranca(DataRow oRecs)
        {
            try
            {
                // The sequence number is taken at the start and written at the end of the record,
                // so a failure part way leaves a gap in the numbering.
                _SequencialCobranca++;

                decimal percent_desc = 0;
                decimal percent_de_multa_dia = 0;

                // The discount date defaults to eight zeros. The offer date and amount are used
                // only when no discount value has been set, either because there is no discount
                // date or because the discount is zero.
                string data_desconto = "00000000";
                if (!Convert.IsDBNull(oRecs["data_desconto"]))
                {
                    data_desconto = Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyyyy");
                    percent_desc = Convert.ToDecimal(oRecs["vr_desconto"]);
                }

                if (!Convert.IsDBNull(oRecs["data_limite_oferta"]) && percent_desc == 0)
                {
                    data_desconto = Convert.ToDateTime(oRecs["data_limite_oferta"]).ToString("ddMMyyyy");
                    percent_desc = Convert.ToDecimal(oRecs["vr_oferta_seguro"]);
                }

                if (!Convert.IsDBNull(oRecs["vr_multadiaria"]))
                    percent_de_multa_dia = Convert.ToDecimal(oRecs["vr_multadiaria"]);
                    

                //001 A 001 001 Identificação do registro Transação 
                //Numérico - Conteúdo: 1
                _oRemessaCobranca.Append("1");

                //002 A 011 010 Zero 
                //Numérico - Conteúdo: 0
                _oRemessaCobranca.Append("0".PadRight(10, '0'));

                //012 A 016 005 Brancos 
                //Alfanumérico - Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(5, ' '));

                //017 A 017 001 Tipo inscrição do sacador avalista 
                //Numérico - Conteúdo: 1 para Cpf e 2 Cnpj
                _oRemessaCobranca.Append(_LoteCobranca["Tipo_Insc_cedente_Condo"].ToString());

                //018 A 031 014 Código inscrição do cedente 
                //Numérico - Conteúdo:0+CNPJ completo da empresa

                /*
                O campo “001 A 001” será a constante “0”(zero), positivo e o campo “002 A 014” 
                será informado o número do cedente, tipo de inscrição cadastrada 01-CPF ou 02-CNPJ 
                seguido do número e zeros à esquerda se necessário, o campo “015 A 026” será preenchido 
                com o digito verificador do campo anterior normalmente conforme o número de CNPJ ou CPF, 
                nos casos de CPF o 15 e 16 serão preenchidos com zeros. Sendo assim obrigatoriamente o 
                arquivo de remessa deverá vir completo com o tipo de inscrição do cedente no campo “002 A 003”, 
                o número de inscrição normal no compo “004 A 014”, o digito verificador é gerado automaticamente 
                pelo sistema da BS2 e preenchido na inscrição do cedente nos campos “015 A 016” e “017 A 026”.
                */
                _oRemessaCobranca.Append(_LoteCobranca["inscricao_cedente_condo"].ToString().PadLeft(14, '0'));

                //032 A 034 3 Uso exclusivo banco 
                //Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(3, ' '));

                //035 A 059 25 Uso exclusivo da empresa 
                //Alfanumérico - Conteúdo: Campo para uso exclusivo da empresa. Se informado será impresso como seu número
                _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString().PadRight(25, ' '));

                //060 A 070 11 Nosso número 
                //Alfanumérico - Conteúdo: Número do controle do banco
                _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().PadRight(11, ' '));

                //071 A 080 10 Zeros 
                //Alfanumérico - Conteúdo: Zeros
                _oRemessaCobranca.Append("0".PadRight(10, '0'));

                //081 A 107 27 Brancos 
                //Alfanumérico - Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadLeft(27, ' '));

                //109 A 110 2 Carteira de cobrança 
                //Alfanumérico - Conteúdo: Carteira que será utilizada, onde o número 21 representa que o título será REGISTRADO.
                _oRemessaCobranca.Append("21");

                //111 A 112 2 Código da transação 
                //Numérico - Conteúdo: 01 cobrança-normal, 31 cobrança-alteração de dados, 04 cobrança-concessão de abatimento, 05 cobrança-cancelamento de abatimento, 02 cobrança-cancelamento da instrução
                _oRemessaCobranca.Append("01");

                //113 A 122 10 Número do documento (identificação) 
                //Alfanumérico - Conteúdo: Número do controle do cliente
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(10, '0'));

                //123 A 130 8 Data de vencimento 
                //Alfanumérico - Conteúdo:Dados de vencimento formato DDMMAAAA 
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy"));

                //131 A 143 13 Valor do título 
                //Numérico - Conteúdo: Valor do título
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));

                //144 A 148 5 Banco correspondente 
                //Alfanumérico - Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(5, ' '));

                //149 A 149 1 Indicativo de cobrança para desconto 
                //Numérico - Conteúdo: Conteúdo automático por driver
                _oRemessaCobranca.Append("0");

                //150 A 150 1 Espécie do título (documento) 
                //Numérico - Conteúdo: 9 - Nota Seguro 
                _oRemessaCobranca.Append("9");

                //151 A 151 1 Aceite do título 
                //Alfanumérico - Conteúdo: N
                _oRemessaCobranca.Append("N");

                //152 A 159 8 Data de emissão do documento 
                //Numérico - Conteúdo: Data do sistema
                _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyyyy"));

                //160 A 161 2 Brancos 
                //Alfanumérico - Conteúdo: Brancos
                _oRemessaCobranca.Append(" ".PadRight(2, ' '));

                //162 A 162 1 Plano pagamento 
                //Numérico - Conteúdo: 0
                _oRemessaCobranca.Append("0");

                //163 A 174 12 Juros de 1 dia 
                //Numérico - Conteúdo: 0
                _oRemessaCobranca.Append("0".PadLeft(12, '0'));

                //175 A 182 8 Data do vencimento do desconto 
                //Alfanumérico - Conteúdo:Dados de vencimento formato DDMMAAAA
                _oRemessaCobranca.Append(data_desconto);

                //Valor do desconto 
                //Numérico - Conteúdo: Valor do desconto
                _oRemessaCobranca.Append(percent_desc.ToString().Replace(",", "").PadLeft(13, '0'));

                //Percentual de multa por dia de atraso 
                //Numérico - Conteúdo: Percentual de multa por dia de atraso
                _oRemessaCobranca.Append(percent_de_multa_dia.ToString().Replace(",", "").PadLeft(11, '0'));

                //Data limite para o perdão 
                //Numérico - Conteúdo: Data do vencimento do título formato(ddmmaaaa)
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["limite_pagto"]).ToString("ddMMyyyy"));

                //Número dias após o vencimento 
                //Numérico - Conteúdo: Número de dias
                _oRemessaCobranca.Append("0".PadRight(5, '0'));

                //Tipo de inscrição 
                //Numérico - Conteúdo:01-CPF, 02-CNPJ 
                _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().PadLeft(2, '0'));

                //Inscrição número 
                //Numérico - Conteúdo:CNPJ/CPF do sacado
                _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(14, '0'));

                //Nome do sacado 
                //Alfanumérico - Conteúdo:Cliente do sacado
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString())
                                                 .Trim()
                                                 .ToUpper()
                                                 .PadRight(40, ' ')
                                                 .Substring(0, 40));

                //Endereço sacado 
                //Alfanumérico - Conteúdo:Endereço do sacado
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString())
                                                .Trim()
                                                .ToUpper()
                                                .PadRight(40, ' ')
                                                .Substring(0, 40));

                //Bairro 
                //Alfanumérico - Conteúdo:Bairro do sacado
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString())
                                                .Trim()
                                                .ToUpper()
                                                .PadRight(12, ' ')
                                                .Substring(0, 12));

                //Cep do sacado 
                //Alfanumérico - Conteúdo: Cep do sacado
                _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));
                //Cidade 
//Alfanumérico - Conteúdo: Cidade do sacado
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString())
                                                .Trim().ToUpper()
                                                .PadRight(15, ' ')
                                                .Substring(0, 15));

                //Estado 
                //Alfanumérico - Conteúdo:Código estado com 2 posições (SP, RJ, MG...)
                _oRemessaCobranca.Append(oRecs["estado_sacado"].ToString().ToUpper());

                //Nome do sacador avalista 
                //Alfanumérico - Conteúdo:Nome da empresa
                _oRemessaCobranca.Append((Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).Trim().ToUpper().PadRight(40, ' ').Substring(0, 40)));
//        Uso exclusivo BS2 
                //Numérico - Conteúdo: Zeros
                _oRemessaCobranca.Append("0".PadRight(2, '0'));

                //Código da moeda 
                //Conteúdo: 0
                _oRemessaCobranca.Append(("0"));

                //395 A 400 6 Número sequencial do registro 
                //Conteúdo: Numérico sequencial

                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional exE)
            {
                throw new GoExceptionOperacional(exE.Message);
            }
            catch (Exception exS)
            {
                throw new Exception(exS.Message);
            }
        }
        /// <summary>
        /// Up to three messages, taken in nro_item order, go into three 80-column slots. Extra
        /// messages are ignored and missing ones are left blank. If the receipt has no messages, no
        /// record and no sequence number are written.
        /// </summary>
        public void TransacoesMensagens(DataRow oRecs)
        {
            //Até três parágrafos de mensagem são impressos na frente do boleto.

            int id_recibo = Convert.ToInt32(oRecs["Recibo"]);

            DataRow[] oRmsg = _odsRemessaCobranca.Tables["Mensagens"].Select(("recibo = " + id_recibo.ToString()), "nro_item");
            if (oRmsg.Length == 0)
                return;

            string[] msg = new string[3] { "", "", "" };

            int i = 0;
            foreach (DataRow oRw in oRmsg)
            {
                msg[i] = oRw["msg"].ToString();
                i++;

                if (i >= 3)
                    break;
            }

            _SequencialCobranca++;
            //001 A 001 1 Identificador do registro 
            //Numérico - Conteúdo: 2
            _oRemessaCobranca.Append("2");
            
            //002 A 081 80 Frente de boleto 
            //Alfanumérico - Conteúdo: Mensagem do título a ser impressa a nível de instrução na frente do boleto, memo para o layout 400 posições
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msg[0].ToUpper()).PadRight(80, ' ').Substring(0, 80));

            //082 A 161 80 Frente de boleto 
            //Alfanumérico - Conteúdo: Mensagem do título a ser impressa a nível de instrução na frente do boleto, memo para o layout 400 posições
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msg[1].ToUpper()).PadRight(80, ' ').Substring(0, 80));

            //162 A 241 80 Frente de boleto 
            //Alfanumérico - Conteúdo: Mensagem do título a ser impressa a nível de instrução na frente do boleto, memo para o layout 400 posições
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(msg[2].ToUpper()).PadRight(80, ' ').Substring(0, 80));

            //Email para o registro de negativação

            //242 A 394 153 E-mail da unidade 
            //Alfanumérico - Conteúdo: E-mail da unidade
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["email_unidade"].ToString()).ToUpper().PadRight(153, ' '));

            //395 A 400 6 Número sequencial do registro 
            //Numérico - Conteúdo: Número sequencial dos registros

            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));

            _oRemessaCobranca.AppendLine();
        }
        private void TraillerCobranca()
        {
            // The trailer takes the last sequence number, which equals the total number of records
            // in the file.
            _SequencialCobranca++;
            
            //001 A 001 1 Identificação do registro trailler 
            //Numérico - Conteúdo: 9
            _oRemessaCobranca.Append("9");

            //002 A 006 5 Número de registros *transação 
            //Numérico - Conteúdo: Número de registros tipo 1
            _oRemessaCobranca.Append(_TotalRegistros.ToString().PadLeft(5, '0'));

            //007 A 394 388 Brancos 
            //Alfanumérico - Conteúdo: Espaço
            _oRemessaCobranca.Append(" ".PadRight(388, ' '));

            //395 A 400 6 Número sequencial do registro 
            //Numérico - Conteúdo: Número sequencial dos registros
            _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(6, '0'));

            _oRemessaCobranca.AppendLine();
        }

        /// <summary>
        /// Skips the first line, which is the header, and takes one array per line starting with
        /// "1". Every such line must be long enough for offset 274.
        /// </summary>
        public object Recibos_Remetidos(string arq_remessa)
        {
            List<string[]> oRetorno = new List<string[]>();
            List<string> oRetorno_Erro = new List<string>();
            string linha = null;
            int codDespesa = 72;

            StringReader reader = new StringReader(arq_remessa);

            if ((linha = reader.ReadLine()) != null)
            {
                while ((linha = reader.ReadLine()) != null)
                {
                    if (linha.Substring(0, 1) == "1")
                    {
                        oRetorno.Add(new string[9] { 
                            linha.Substring(47, 4), 
                            linha.Substring(51, 8),
                            linha.Substring(59, 11),
                            linha.Substring(129, 13),
                            codDespesa.ToString(),
                            linha.Substring(234, 40),
                            linha.Substring(40, 3), 
                            linha.Substring(121, 2) + "/" + 
                                linha.Substring(123, 2) + "/" + 
                                    linha.Substring(125, 4), 
                            linha.Substring(34, 6)});
                    }
                }
            }

            // An empty list of strings is returned when no detail lines were found, so callers
            // have to check the runtime type.
            if (oRetorno.Count > 0)
                return oRetorno;
            else
                return oRetorno_Erro;
        }
        #region Membros não suportados
        // Layouts this bank has no implementation of here: every such member of the interface
        // throws NotSupportedException (the library's convention, see Somapay).
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias) => throw new NotSupportedException();

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno) => throw new NotSupportedException();

        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo) => throw new NotSupportedException();

        public DataTable LerArquivo(Stream Arquivo) => throw new NotSupportedException();

        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg) => throw new NotSupportedException();

        public DataSet LerArquivo_CredSalario(Stream Arquivo) => throw new NotSupportedException();

        public DataSet LerArquivo_DebitoCC(Stream Arquivo) => throw new NotSupportedException();

        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo) => throw new NotSupportedException();

        public DataSet LerRetornoCobranca(DataRow[] odrRetorno) => throw new NotSupportedException();

        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_GPS(DataSet oDs) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_GPS(DataTable oDt) => throw new NotSupportedException();

        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs) => throw new NotSupportedException();

        public DateTime? Pega_Data_ArqRetorno_PIX(string linha) => throw new NotSupportedException();

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader) => throw new NotSupportedException();

        public bool ValidaArquivo_Conciliacao(Stream oArquivo) => throw new NotSupportedException();

        public bool Valida_Arq_Retorno_PIX(Stream oArquivo) => throw new NotSupportedException();

        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo) => throw new NotSupportedException();
        #endregion
    }
}
