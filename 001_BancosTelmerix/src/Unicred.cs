using System;
using System.Data;
using System.Text;
using System.IO;

namespace BancosTelmerix
{
    /// <summary>
    /// Banco do sistema financeiro brasileiro
    /// </summary>
    public class Unicred : IBancos, IRemessaCobranca
    {
        #region " V A R I A V E I S "

        int _Codigo_Banco;
        private string _Nome_Banco = string.Empty;

        // Variáveis da remessa de cobrança
        private DataSet _odsRemessaCobranca;
        StringBuilder _oRemessaCobranca;

        private int _SequencialCobranca;
        private int _idRemessa;
        DateTime _data_gravacao;
        DataRow _drCobranca;

        //Variáveis da leitura do retorno da cobrança

        private string _ErroValidacaoRetorno = string.Empty;
        #endregion

        /// <summary>
        /// Criar classe Unicred
        /// </summary>
        public Unicred()
        {
            _Codigo_Banco = 87;
            _Nome_Banco = "Unicred";
        }


        #region " I M P L E M E N T A Ç Ã O   I B A C O S "

        /// <summary>
        /// Retorna a propriedade ErroValidacaoRetorno
        /// </summary>
        public string ErroValidacaoRetorno
        {
            get { return _ErroValidacaoRetorno; }
        }

       
        /// <summary>
        /// Retorna o Código do Banco
        /// </summary>
        public int Codigo_Banco
        {
            get { return _Codigo_Banco; }
        }

        /// <summary>
        /// Retorna o Nome do Banco
        /// </summary>
        public string Nome_Banco
        {
            get { return _Nome_Banco; }
        }


        /// <summary>
        /// Montar String do arquivo de remessa de cobrança
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento,  int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();

                // The sequence restarts on every call, so the header is always 000001 and each
                // later line counts on from there. Each line writes this value in columns 395-400.
                _SequencialCobranca = 0;
                _idRemessa = id_Remessa;

                // Index [0] throws when no header row has this id. The filter is built from an
                // int, so the Select expression always holds a plain number.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);



                // The order matters because each step adds the next line and bumps the shared
                // sequence: header, then details, then trailer.
                this.HeaderCobranca();

                this.TransacaoCobranca();

                this.TraillerCobranca();

                // This is set only after the header, the details and the trailer have all been
                // built without throwing, so the row is left unchanged when a failure occurs.
                _drCobranca["tam_linha"] = 400;

                // The table is looked up here as "headers" but above as "Headers". DataSet lookup
                // falls back to a case-insensitive match when only one table matches.
                // AcceptChanges commits the tam_linha change.
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();

                return (this._oRemessaCobranca);
            }
            catch (GoException GoEx)
            {
                throw new GoException(GoEx.Message);
            }
            catch (GoExceptionOperacional GoExOp)
            {
                throw new GoExceptionOperacional(GoExOp.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }//FIM GERAR_REMESSA_COBRANCA


        public void HeaderCobranca()
        {
            // The value is bumped before the line is written, so the header carries 1.
            this._SequencialCobranca++;

            _oRemessaCobranca.Append("0"); // Tipo de registro 1
            _oRemessaCobranca.Append("1"); // Tipo de operação 2
            _oRemessaCobranca.Append("REMESSA");// Identificação por extenso do tipo de operação 3- 9
            _oRemessaCobranca.Append("01");// Identificação do tipo de serviço 10- 11 
            _oRemessaCobranca.Append("COBRANCA".PadRight(15, ' ')); // Identificação por extenso do tipo de serviço 12- 26
            // PadLeft never cuts text. A value longer than 20 characters shifts every later column
            // of the 400-column line, and the same holds for each padded field below that is not cut.
            _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(20, '0')); //Agência cedente 27- 46
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).Trim().ToUpper().PadRight(30, ' ').Substring(0, 30));// Nome da empresa 47- 76
            _oRemessaCobranca.Append(_drCobranca["banco_cobranca"].ToString().PadLeft(3, '0')); // Código do Banco 77- 79
            _oRemessaCobranca.Append("BRADESCO".PadRight(15, ' ')); // Nome do Banco 80- 94
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy")); //Data de gravação  da remessa 95- 100
            _oRemessaCobranca.Append(" ".PadRight(8, ' ')); // reservado 101- 108
            _oRemessaCobranca.Append("MX"); // Identificação do Sistema 109- 110
            _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(7, '0'));// Número Sequencial da Remessa 111- 117
            
            _oRemessaCobranca.Append(" ".PadRight(100,' ')); // reservado 118- 217
            _oRemessaCobranca.Append(" ".PadRight(100,' ')); // reservado 218- 317
            _oRemessaCobranca.Append(" ".PadRight(77,' ')); // reservado 318- 394

            


            // AppendLine adds Environment.NewLine after the 400 columns, which on .NET Framework
            // for Windows is CR LF.
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0')); //Número Sequencial 395- 400
        }


        public void TransacaoCobranca()
        {
            try
            {
                // Only receipts linked to this header are taken, in the order Select returns them.
                // Exempt receipts are skipped and use no sequence number.
                foreach (DataRow oRecs in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
                {
                    // Convert.ToInt32 throws when "isento" is DBNull, so every receipt needs a
                    // value there.
                    if (Convert.ToInt32(oRecs["isento"]) == 0)
                        this.TransacaoCobrancaDetalhe(oRecs);
                }
            }
            catch (GoException GoEx)
            {
                throw new GoException(GoEx.Message);
            }
            catch (GoExceptionOperacional GoExOp)
            {
                throw new GoExceptionOperacional(GoExOp.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }

        }

        /// <summary>
        /// Montar o registro do Detalhe
        /// </summary>
        /// <param name="oRecs">Recibo a ser incluído na remessa.</param>
        private void TransacaoCobrancaDetalhe(DataRow oRecs)
        {
            string sImpares;


            // "1" is written when the receipt is printed by the bank and "2" when it is not. The
            // value feeds the issuing-condition field.
            if (Convert.ToBoolean(oRecs["impr_banco"]))
            {
                sImpares = "1";
            }
            else
            {
                sImpares = "2";
            }

            TimeSpan tsPrazoProtesto;

            // This is the gap from due date to payment limit, for example 10 days for a due date
            // of 05 and a limit of 15. The value is computed but never written into the line.
            tsPrazoProtesto = Convert.ToDateTime(oRecs["limite_pagto"]).Subtract(Convert.ToDateTime(oRecs["vencimento"]));

 
           
            // Convert.ToInt32 throws when the receipt number is not a whole number within the int
            // range.
            int nro_bancario = Convert.ToInt32(oRecs["Recibo"]);

            // The digits "07050" always sit between the debit agency and the debit account. The
            // fields are trimmed and not padded, so their lengths must already fit the layout.
            string agencia_debito = oRecs["agencia_debito"].ToString().Trim() + "07050" + oRecs["conta_corrente_Debito"].ToString().Trim();

            string datadesconto;
            string vrdesconto;

            // When there is no discount date, the date and the value are both written as zeros of
            // fixed width.
            if (!Convert.IsDBNull(oRecs["data_desconto"]))
            {

                datadesconto = Convert.ToDateTime(oRecs["data_desconto"]).ToString("ddMMyy");
                // Removing the comma turns "12,50" into "1250", which is then padded to
                // "0000000001250". This only gives cents when the current culture prints exactly
                // two decimals with a comma. A value with a dot separator or a thousands separator
                // would come out wrong.
                vrdesconto = oRecs["Vr_desconto"].ToString().Replace(",", "").PadLeft(13, '0');
            }
            else
            {
                datadesconto = "000000";
                vrdesconto = "0000000000000";
            }

            string ocorrencia = "01";

            // Occurrence "02" is used for the whole file when the header's Ocorrencia_Remessa is
            // "B". Any other value sends "01".
            if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                ocorrencia = "02";


            // The sequence is bumped only for receipts that are written, so the numbers have no
            // gaps: 000002, 000003 and on.
            _SequencialCobranca++;



            _oRemessaCobranca.Append("1"); // identificação do Registro - Posição 001 - 001
            _oRemessaCobranca.Append(agencia_debito); //Agência do débito automático
            _oRemessaCobranca.Append("00"); // Zeros

            // Carteira, agency and account are appended trimmed and without padding, so their
            // stored width decides where every later field falls.
            _oRemessaCobranca.Append(oRecs["carteira"].ToString().Trim());//carteira


            _oRemessaCobranca.Append(oRecs["cod_agencia"].ToString().Trim());//agencia
            _oRemessaCobranca.Append(oRecs["conta_corrente"].ToString().Trim());
            _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString().Trim().PadRight(25, ' '));// Uso da empresa
            _oRemessaCobranca.Append(oRecs["Banco_Debito"].ToString().PadLeft(3, '0')); // Código do Banco
            _oRemessaCobranca.Append(oRecs["cad_Multa"].ToString().Trim());// Identificação da Multa
            // This has the same comma removal as the other money fields. For example "2,00"
            // becomes "0200".
            _oRemessaCobranca.Append(oRecs["perc_multa"].ToString().Replace(",", "").PadLeft(4, '0'));// Percentual de multa

            // The Nosso Número field comes from the "nro_bancario" column, while the Seu Nº field
            // below comes from the local number parsed from "Recibo".
            _oRemessaCobranca.Append(oRecs["nro_bancario"].ToString().Trim().PadLeft(12, '0')); //Nosso Número
            _oRemessaCobranca.Append("0000000000"); //Valor do desconto bonificação por dia
            _oRemessaCobranca.Append(sImpares); //Condição para emissão da  Papeleta de Cobrança
            _oRemessaCobranca.Append("N"); //Ident. se emite boleto para débito automático
            _oRemessaCobranca.Append(" ".PadRight(10, ' ')); // Identificação da Operação no Banco
            _oRemessaCobranca.Append(" ");// Indicador Rateio Crédito
            _oRemessaCobranca.Append(oRecs["avisoDebito"].ToString());// Aviso de débito automático
            _oRemessaCobranca.Append("  "); // Brancos
            _oRemessaCobranca.Append(ocorrencia); // Identificação da Ocorrência
             

            _oRemessaCobranca.Append(nro_bancario.ToString().PadLeft(10, '0')); // Seu Nº - Nº do título

            _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyy")); // Data de vencimento do título
            // The title value relies on the same two-decimal, comma-separated culture to come out
            // as cents. Juros at line 263 relies on it too.
            _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0')); // Valor do título
            _oRemessaCobranca.Append("000"); // Zeros
            _oRemessaCobranca.Append("00000"); // Zeros
            _oRemessaCobranca.Append("05"); // Espécie de Título
            _oRemessaCobranca.Append("N"); // Identificação se o título é aceito
            // The file's recording date is used as the issue date for every title in it.
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy")); // Data da emissão do título
             
            _oRemessaCobranca.Append("00"); // 1ª instrução de cobrança
            _oRemessaCobranca.Append("00"); // 2ª instrução de cobrança
            _oRemessaCobranca.Append(oRecs["Vr_juros"].ToString().Replace(",", "").PadLeft(13, '0')); // Valor de juros
            _oRemessaCobranca.Append(datadesconto); // Data limite p/desconto
            _oRemessaCobranca.Append(vrdesconto); // Valor do desconto
            _oRemessaCobranca.Append("0000000000000"); // Valor do IOF
            _oRemessaCobranca.Append("0000000000000"); // Zeros



            _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().Trim().PadLeft(2, '0')); // Tipo Insc. Sacado
            // Unlike most fields, this value is not trimmed before it is padded, so stored spaces
            // count toward its 14 positions.
            _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().PadLeft(14, '0')); // Inscrição Sacado
            // RetiraCaracteresEspeciais is applied before the name is padded to 40. Longer names
            // are not cut and push later fields to the right. The unit data has the same limit;
            // the address is cut to its 40 positions.
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_sacado"].ToString()).ToUpper().PadRight(40, ' ')); //Nome Sacado
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40)); //Endereço Sacado
            _oRemessaCobranca.Append(" ".PadLeft(12, ' ')); // Brancos
            _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0')); // CEP Sacado
           
            _oRemessaCobranca.Append(" ".PadLeft(30, ' ')); // Brancos
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["dados_unidade"].ToString()).ToUpper().PadRight(30, ' ')); // Dados da unidade
                     
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0')); // Número sequencial do registro

        }// FIM TRANSAÇÃO COBRANÇA


        public void TraillerCobranca()
        {
            // The trailer takes the next number after the last detail. With three details written,
            // it carries 000005.
            _SequencialCobranca++;

            // The record is a "9" followed by 393 spaces and a 6-digit sequence, which makes 400
            // columns.
            this._oRemessaCobranca.Append("9");
            this._oRemessaCobranca.Append(" ".PadRight(100, ' '));
            this._oRemessaCobranca.Append(" ".PadRight(100, ' '));
            this._oRemessaCobranca.Append(" ".PadRight(100, ' '));
            this._oRemessaCobranca.Append(" ".PadRight(93, ' '));
            this._oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }/// FIM TRAILLER

        /// <summary>
        /// Recupera os recibos que foram remetidos para o arquivo de remessa
        /// </summary>
        /// <param name="arq_remessa">Conteúdo do arquivo de remessa</param>
        /// <returns>Lista dos recibos remetidos</returns>
        public object Recibos_Remetidos(string arq_remessa)
        {
            System.Collections.Generic.List<string[]> itens = new System.Collections.Generic.List<string[]>();
            System.Collections.Generic.List<string> itens_impressos = new System.Collections.Generic.List<string>();
            string linha = null;
            int nro_linha = 1;

            StringReader leitor = new StringReader(arq_remessa);


            //Header (Tipo de Registro - 0)
            linha = leitor.ReadLine();
            // An empty input gives a null first line, so the loop is skipped and an empty list is
            // returned.
            if (linha != null)
                //Transação (Tipo de Registro - 1) 
                while ((linha = leitor.ReadLine()) != null)
                {
                    nro_linha++;
                    // Only detail lines starting with record type "1" are read, and the header
                    // line has already been consumed, so the trailer starting with "9" is passed
                    // over. A line shorter than the largest offset read, 274 characters, makes
                    // Substring throw.
                    if (linha.Substring(0, 1) == "1")
                    {
                        // When positions 51-54 hold "0000", only the 8 characters at 55-62 are
                        // kept, in a list of strings. Otherwise a nine-field array is kept for the
                        // line.
                        if (linha.Substring(50, 4) == "0000")
                        {
                            itens_impressos.Add(linha.Substring(54, 8));
                        }
                        else
                        {
                            // The fields are cut at fixed zero-based offsets, for example offset
                            // 72 with length 10 covers columns 73-82. The year in the date is
                            // always rebuilt as "20" followed by the two digits at offset 124.
                            itens.Add(new string[] {
                                linha.Substring(50, 4), //Agência
                                linha.Substring(54, 8), //Conta Corrente + DV
                                linha.Substring(72, 10),//Nosso número 
                                linha.Substring(126, 13), //Importância de desconto
                                nro_linha.ToString(), //Número/Seqüência do registro no arquivo
                                linha.Substring(234, 40), //Mensagem para Demonstrativo 1
                                linha.Substring(44, 2), //Mensagem para Demonstrativo 2
                                linha.Substring(120, 2)+"/"+ linha.Substring(122, 2)+"/20"+linha.Substring(124, 2), //Data do desconto
                                linha.Substring(37, 6) //Número do Documento de Cobrança
                            });
                        }
                    } // FIM Transação

                }


            // When at least one line produced an array, that list of arrays is returned and any
            // plain string entries are dropped. Otherwise the list of strings is returned, and it
            // is empty when the file has no detail lines.
            if (itens.Count > 0)
                return itens;
            else
                return itens_impressos;

        }/// FIM Recibos_Remetidos

        #region IBancos Members

        /// <summary>
        /// Retorna ou atribui o Data de Geração do Arquivo Retorno
        /// </summary>
        public DateTime Data_Arquivo
        {
            get
            {
                throw new NotImplementedException("Método não implementado");
            }
            set
            {
                throw new NotImplementedException("Método não implementado");
            }
        }

        /// <summary>
        /// Retorna ou atribui o tamanho da linha do arquivo retorno
        /// </summary>
        public int Tamanho_Linha
        {
            get
            {
                throw new NotImplementedException("Método não implementado");
            }
            set
            {
                throw new NotImplementedException("Método não implementado");
            }
        }

        /// <summary>
        /// Retorna ou atribui o tipo de arquivo de retorno.
        /// 
        /// 0 - SIGCB;
        /// 1 - BRADESCO;
        /// 2 - CNAB.
        /// </summary>
        public int Tipo_Arquivo_Retorno
        {
            get
            {
                throw new NotImplementedException("Método não implementado");
            }
            set
            {
                throw new NotImplementedException("Método não implementado");
            }
        }

        /// <summary>
        /// Retorna ou atribui a data de crédito 
        /// </summary>
        public DateTime Data_Credito
        {
            get
            {
                throw new NotImplementedException("Método não implementado");
            }
            set
            {
                throw new NotImplementedException("Método não implementado");
            }
        }

        /// <summary>
        /// Retorna ou atribui o DataSet utilizado para a baixa de recibos. 
        /// </summary>
        public DataSet odsBaixa
        {
            set
            {
                throw new NotImplementedException("Método não implementado");
            }
        }

        /// <summary>
        /// Montar o arquivo de remessa para  - GPS rotina 2172
        /// </summary>
        /// <param name="oDs">Dataset com as informações utilizadas para montar o arquivo</param>
        /// <returns>Retorna o objeto stringbuilder com o arquivo montado</returns>
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public DataTable LerArquivo(Stream Arquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public System.Collections.Generic.List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        /// <summary>
        /// Valida se o arquivo está formatado conforme o Banco
        /// </summary>
        /// <param name="oArquivo">Arquivo a ser validado</param>
        /// <returns>True => Quando estiver validado</returns>
        public bool ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        /// <summary>
        /// Ler arquivo de retorno de conciliação bancária
        /// </summary>
        /// <param name="Arquivo">Arquivo a ser lido</param>
        /// <param name="Tam_Reg">Determina o tamanho a ser carregado</param>
        /// <returns>DataSet com os registros do arquivo</returns>
        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public DataSet LerRetornoCobranca(StringBuilder Arquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            throw new NotImplementedException("Método não implementado");
        }

        /// <summary>
        /// Recuperar a data de crédito referente a arquivos de cobrança e débito em C/C
        /// </summary>
        /// <param name="oArquivo">Arquivo a ser lido</param>
        /// <returns>Retorna a data encontrada no arquivo</returns>
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        /// <summary>
        /// Recuperar a data de do arquivo de retorno
        /// </summary>
        /// <param name="linha">String com o header do arquivo</param>
        /// <returns>Retorna a data encontrada no arquivo</returns>
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            throw new NotImplementedException("Método não implementado");
        }

        /// <summary>
        /// Validar arquivo de retorno
        /// </summary>
        /// <param name="oArquivo">Arquivo a  ser validado</param>
        /// <returns>True => Validado | False => Não validado</returns>
        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            throw new NotImplementedException("Método não implementado");
        }

         
        public System.Collections.Generic.List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            throw new NotImplementedException("Método não implementado");
        }

        public bool Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            throw new NotImplementedException("Método não implementado");
        }
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            throw new NotImplementedException("Método não implementado");
        }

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

        #endregion

        #endregion
    }
}
