using System;
using System.Data;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace BancosTelmerix
{
    public class Mercantil : IBancos, IRemessaCobranca
    {
        #region Propriedades

        private string _Nome_Banco = String.Empty;
        private int _Codigo_Banco;
        private DateTime _Data_Arquivo;
        private DateTime _Data_Credito;
        private int _Tamanho_Linha;
        private int _Tipo_Arquivo_Retorno;
        private DataSet _odsBaixa;
        private string _ErroValidacaoRetorno = String.Empty;
        private DataSet _odsRemessaCobranca;
        private StringBuilder _oRemessaCobranca;
        private int _SequencialCobranca;
        private int _idRemessa;
        private DateTime _data_gravacao;
        private DataRow _drCobranca;
        private string _LayoutRemessa = String.Empty;
        #endregion

        #region Propriedades
        public int Codigo_Banco
        {
            get { return _Codigo_Banco; }
        }
        public string Nome_Banco
        {
            get { return _Nome_Banco; }
        }
        public string ErroValidacaoRetorno
        {
            get { return _ErroValidacaoRetorno; }
        }

        public DateTime Data_Arquivo
        {
            get { return _Data_Arquivo; }
            set { _Data_Arquivo = value; }
        }

        public DateTime Data_Credito
        {
            get { return _Data_Credito; }
            set { _Data_Credito = value; }
        }

        public int Tamanho_Linha
        {
            get { return _Tamanho_Linha; }
            set { _Tamanho_Linha = value; }
        }

        public DataSet odsBaixa
        {
            set { _odsBaixa = value; }
        }

        public int Tipo_Arquivo_Retorno
        {
            get { return _Tipo_Arquivo_Retorno; }
            set { _Tipo_Arquivo_Retorno = value; }
        }
        #endregion

        #region Construtores
        public Mercantil()
        {
            this._Codigo_Banco = 389;
            this._Nome_Banco = "BANCO MERCANTIL DO BRASIL";
        }
        #endregion

        #region Metodos Públicos da Interface IBancos
        //Layout Inexistente no momento
        public StringBuilder Montar_Arquivo_GPS(DataSet oDs)
        {
            throw new System.NotImplementedException();
        }
        public StringBuilder Montar_Arquivo_GPS(DataTable oDt)
        {
            throw new System.NotImplementedException();
        }
        public DataTable LerArquivo(Stream Arquivo)
        {
            throw new System.NotImplementedException();
        }

        public List<Arquivos_Gerados> Montar_Arquivo_CredSalario(DataSet oDs)
        {
            throw new System.NotImplementedException();
        }

        public DataSet LerArquivo_CredSalario(Stream Arquivo)
        {
            throw new System.NotImplementedException();
        }

        public Boolean ValidaArquivo_Conciliacao(Stream oArquivo)
        {
            throw new System.NotImplementedException();
        }

        public DataSet LerArquivo_Conciliacao(Stream Arquivo, int Tam_Reg)
        {
            throw new System.NotImplementedException();
        }

        public StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito)
        {
            throw new System.NotImplementedException();
        }

        public DataSet LerArquivo_DebitoCC(Stream Arquivo)
        {
            throw new System.NotImplementedException();
        }

        public DataSet LerRetornoCobranca(StringBuilder Arquivo)
        {
            throw new System.NotImplementedException();
        }

        #region Metodos de Remessa
        //Layout Inexistente no momento
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Metodos de Retorno
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            throw new System.NotImplementedException();
        }

        public DateTime? Pega_Data_Arquivo(string linha)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region Pagto Eletronico

        public Boolean Valida_Arq_Retorno(Stream oArquivo)
        {
            throw new System.NotImplementedException();
        }

        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            throw new System.NotImplementedException();
        }

        public List<String> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo, int tipo)
        {
            throw new System.NotImplementedException();
        }

        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            throw new System.NotImplementedException();
        }

        public DataTable LeDetalhes_Arq_Retorno(Stream Arquivo, int id_Arquivo_Retorno)
        {
            throw new System.NotImplementedException();
        }

        public Boolean Valida_Ret_Pagto_Eletronico(Stream oArquivo)
        {
            throw new System.NotImplementedException();
        }

        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #endregion

        #region Metodos Publicos
        /// <summary>
        /// Builds the whole remittance for one header row. Any "tam_linha" other than 400 takes the
        /// 240-position branch. Both branches share _SequencialCobranca, which is reset here, so
        /// one instance cannot build two files at the same time.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                _oRemessaCobranca = new StringBuilder();
                _SequencialCobranca = 0;
                _idRemessa = id_Remessa;

                // Throws IndexOutOfRangeException when no header has this id. The catch below
                // rethrows it as a plain Exception that keeps only the message.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];

                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);
                _Tamanho_Linha = Convert.ToInt32(_drCobranca["tam_linha"].ToString());
                if (_Tamanho_Linha == 400)
                {
                    HeaderCobranca();
                    TransacaoCobranca();
                    TraillerCobranca();
                    // Writes the layout size actually used back to the header row. AcceptChanges
                    // then marks that write as already saved, so it will not show up as a pending
                    // change.
                    _drCobranca["tam_linha"] = 400;
                }
                else
                {

                    HeaderCobranca240();
                    LoteCobranca240();
                    // Receipts with a non-zero "isento" get no detail records. Each remaining
                    // receipt adds a P record and then a Q record, always in that order.
                    foreach (DataRow dr in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
                    {
                        if (Convert.ToInt32(dr["isento"]) == 0)
                        {
                            TransacaoCobranca240Segmento_P(dr);
                            TransacaoCobranca240Segmento_Q(dr);
                        }
                    }
                    TraillerLoteCobranca240();
                    TraillerCobranca240();
                    _drCobranca["tam_linha"] = 240;
                }
                // DataSet table lookup ignores case when only one table matches, so "headers"
                // finds the "Headers" table used above.
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();
                return _oRemessaCobranca;
            }
            catch (Exception err)
            {
                // Only the message survives; the original exception type and stack trace are lost.
                throw new Exception(err.Message);
            }
        }
        #endregion

        #region Cobrança

        #region Layout de 400 Posições
        /// <summary>
        /// Layout de 400 posições
        /// Obs: Utilização de Linhas completas para ficar conforme manual do banco
        /// </summary>
        public void HeaderCobranca()
        {
            try
            {
                // The header is record 1 of the file. Every later record increments this counter
                // before it is written, so the last six digits of each line run 1, 2, 3 and so on.
                _SequencialCobranca++;

                _oRemessaCobranca.Append("0"); //1 -> Tipo Registro
                _oRemessaCobranca.Append("1"); //2 -> Código Remessa
                _oRemessaCobranca.Append("REMESSA"); //3:9 -> Literal Remessa
                _oRemessaCobranca.Append("01"); //10:11 &->Código do Serviço - cobrança
                _oRemessaCobranca.Append("COBRANCA"); //12:19 -> Literal Serviço - cobrança
                _oRemessaCobranca.Append(" ".PadRight(7, ' ')); //20:26 -> filler
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(4, '0'));
                // Value is not trimmed before padding. Surrounding spaces would be kept and would
                // lengthen the line.
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(15, '0'));
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString().ToUpper()).Trim().PadRight(30, ' ').Substring(0, 30)); //47:76 -> Nome da Empresa
                _oRemessaCobranca.Append("389"); //77:79 -> Número do Banco
                _oRemessaCobranca.Append("BANCANTIL".PadRight(15, ' ')); //80:94 -> Nome do banco
                _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy")); //95:100 -> Data da Gravação
                // Fills the header out to position 391, so the density code lands at 392.
                _oRemessaCobranca.Append(" ".PadRight(281, ' ')); //101:391 -> Filler
                _oRemessaCobranca.Append("01600"); //392:396 -> Densidade
                _oRemessaCobranca.Append("   "); //397:399 -> filer
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(5, '0')); //400 -> Número Sequencial
                // The first record of the file always carries sequence 000001.
                _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0')); //401:<cr> -> Número Sequencial de Registro no Arquivo

            }
            catch (GoException Err)
            {
                throw new GoException(Err.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Writes one 400-position detail record per non-exempt receipt of the current header, in
        /// the order Select returns them.
        /// </summary>
        private void TransacaoCobranca()
        {
            foreach (DataRow dr in _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString()))
            {
                if (Convert.ToInt32(dr["isento"]) == 0)
                {
                    string varCodMulta;
                    string varTipoMulta;
                    string varDataMulta;

                    //Verifica se multa está ativada para enviar código, data e Tipo de Multa
                    if (Convert.ToDecimal(dr["vr_multa"]) == 0)
                    {
                        varCodMulta = "00";
                        varTipoMulta = "0";
                        varDataMulta = "000000";
                    }
                    else
                    {
                        varCodMulta = "09"; //Valores Fixos
                        varTipoMulta = "1"; //Fixo = Valor / Percentual = Percentual 
                        // The fine starts the day after the due date, so a title due on the last
                        // day of a month gets the first day of the next month.
                        varDataMulta = Convert.ToDateTime(dr["vencimento"]).AddDays(1).ToString("ddMMyy");
                    }

                    // This branch is empty on purpose. Interest is sent later as a per-day value
                    // in "Vr_juros".
                    if (Convert.ToDecimal(dr["vr_juros"]) == 0 && Convert.ToDecimal(dr["vr_multadiaria"]) == 0)
                    {
                        //Não Usar, valores de Multa serão calculados baseados no vencimento
                    }

                    string Str_TipoDesconto;
                    //Verifica se desconto está ativado para enviar data do desconto
                    if (Convert.ToDecimal(dr["vr_desconto"]) == 0)
                    {
                        Str_TipoDesconto = "000000"; //sem desconto
                    }
                    else
                    {
                        Str_TipoDesconto = Convert.ToDateTime(dr["data_desconto"]).ToString("ddMMyy");
                    }

                    string varTipoOcorrencia = "01"; //Remessa

                    // The header's "Ocorrencia_Remessa" applies to every receipt in the file. "B"
                    // turns all of them into code 02 (cancellation); any other value gives 01.
                    if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                    {
                        varTipoOcorrencia = "02"; //Ocorrência tipo 02 – Baixa
                    }
                    _SequencialCobranca++;

                    _oRemessaCobranca.Append("1");//1 -> identificação do registro
                    _oRemessaCobranca.Append(varCodMulta);//2:3 -> Código de Multa
                    _oRemessaCobranca.Append(varTipoMulta);//4 -> Tipo de Multa
                    // Only a comma is removed. The amount becomes an integer in cents only when
                    // the current culture writes decimals with a comma: 150,00 becomes 15000 and
                    // is padded to 0000000015000.
                    _oRemessaCobranca.Append(dr["vr_multa"].ToString().Replace(",", "").PadLeft(13, '0'));//5:17 -> Percentual de Multa 
                    _oRemessaCobranca.Append(varDataMulta);//18:23 -> Data da Multa 
                    _oRemessaCobranca.Append(" ".PadRight(5, ' '));//24:28 -> filler 
                    // These fields are appended without padding, so the stored values must already
                    // have the exact width the layout expects, or every later column shifts.
                    _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim());//29:32 -> Agência Beneficiária
                    _oRemessaCobranca.Append(dr["uso_empresa"].ToString().Trim());//33:57 -> Nosso número
                    _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(4, '0'));//58:61 -> Agência Cobradora
                    _oRemessaCobranca.Append(dr["nro_bancario"].ToString().Trim());//62:77 -> Nossso Número
                    _oRemessaCobranca.Append(" ".PadRight(5, ' '));//78:82 -> filler 
                    _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(15, '0'));//83:97 -> CCC 
                    _oRemessaCobranca.Append("0".PadRight(10, '0'));//98:107
                    _oRemessaCobranca.Append("1"); //108 -> Ocorrência tipo 01 – Remessa 
                    _oRemessaCobranca.Append(varTipoOcorrencia);//109:110 -> Código de Ocorrência 
                    _oRemessaCobranca.Append(dr["recibo"].ToString().PadLeft(10, '0'));//111:120 -> Número do Documento de Débito 
                    _oRemessaCobranca.Append(Convert.ToDateTime(dr["vencimento"]).ToString("ddMMyy"));//121:126 -> Data de Vencimento
                    _oRemessaCobranca.Append(dr["Vr_titulo"].ToString().Replace(",", "").PadLeft(13, '0'));//127:139 -> Valor do Título
                    _oRemessaCobranca.Append("389");//140:142 -> Número do Banco
                    _oRemessaCobranca.Append("0".PadRight(5, '0'));//143:147 -> Agência Cobradora
                    // The position comments skip 148 here. The zero-filled field above spans 143
                    // to 147, and this code is placed right after it.
                    _oRemessaCobranca.Append("03");//149:150 -> Espécie de Título - 03=“DM”
                    _oRemessaCobranca.Append("N");//151 -> “A” ou “N”
                    _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));//152:157 -> Data de Emissão do Título
                    _oRemessaCobranca.Append("00");//158:159 -> 1a Instrução/Cód.Protesto
                    _oRemessaCobranca.Append("00");//160:161 -> 2a Instrução/Nro.Dias Prot.
                    _oRemessaCobranca.Append(dr["Vr_juros"].ToString().Replace(",", "").PadLeft(13, '0'));//162:174 -> Valor de Mora por Dia
                    _oRemessaCobranca.Append(Str_TipoDesconto);//175:180 -> Data Limite p/Concessão de Desconto 
                    _oRemessaCobranca.Append(dr["Vr_desconto"].ToString().Replace(",", "").PadLeft(13, '0'));//181:193 -> Valor de Desconto
                    _oRemessaCobranca.Append("0000000000000");//194:206 -> Valor I.O.F.
                    _oRemessaCobranca.Append("0000000000000");//207:219 -> Valor Desc./Abatimento    
                    _oRemessaCobranca.Append(dr["tipo_inscricao_sacado"].ToString().Trim().PadLeft(2,'0'));//220:221 -> 01=CPF; 02=CGC
                    _oRemessaCobranca.Append(dr["inscricao_sacado"].ToString().PadLeft(14, '0'));//222:235 -> CPF/CNPJ do Sacado
                    _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(dr["nome_sacado"].ToString()).ToUpper().PadRight(40, ' '));//236:275 -> Nome do Sacado
                    _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(dr["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40));//276:315 -> Endereço do Sacado
                    // Padding happens after the special characters are removed, so this field keeps
                    // its 12 positions.
                    _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(dr["bairro_sacado"].ToString().ToUpper()).PadRight(12, ' '));//316:327 -> Bairro do Sacado
                    _oRemessaCobranca.Append(dr["cep_sacado"].ToString().PadLeft(8, '0'));//328:335 -> CEP do Sacado
                    _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(dr["cidade_sacado"].ToString().ToUpper()).PadRight(15, ' ').Substring(0, 15));//336:350 -> Cidade
                    // Written as stored, with no padding, so the state must be exactly two
                    // characters.
                    _oRemessaCobranca.Append(dr["estado_sacado"]);//351:352 -> Estado
                    _oRemessaCobranca.Append(" ".PadRight(30, ' '));//353:382 -> Sacador Avalista
                    _oRemessaCobranca.Append(" ".PadRight(12, ' '));//383:394 -> Filler
                    _oRemessaCobranca.Append("1");//395 -> Moeda - Atribuido como Real
                    // The sequence is the record's position in the file. The header is 1, so the
                    // first receipt is 2.
                    _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));//396:400 -> Número Sequencial
                }

            }
        }

        /// <summary>
        /// The trailer holds "9", 393 blanks and a six-digit sequence, which totals 400. The
        /// sequence equals the total number of records written so far.
        /// </summary>
        private void TraillerCobranca()
        {
            _SequencialCobranca++;
            /***************************
            
            *******Layout Banco********
            393 - X(393) - CAMPO NAO USADO
            
            ***************************/
            _oRemessaCobranca.Append("9");                                         //01
            _oRemessaCobranca.Append(" ".PadRight(393, ' '));                      //393
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }
        #endregion
        #region Layout de 240 Posições

        #region Header de Arquivo 240 Posições
        /// <summary>
        /// The 240-position file header. The counter reset below makes the P and Q records number 1
        /// to 2n inside the lot, independent of the file header.
        /// </summary>
        private void HeaderCobranca240()
        {
            try
            {
                _SequencialCobranca = 0;
                // Time is taken from the machine clock at generation, while the date comes from
                // "data_gravacao". The two can refer to different days.
                string varHora = DateTime.Now.Hour.ToString().PadLeft(2, '0') + "" + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0');
                /***************************
                    
                    *******Layout Banco********
                    389 - 003 - 03A - Código do Banco na Compensação
                    0000 - 004:007 - 04N - Lote de Serviço
                    0 - 008 - 08N - Registro Header de Arquivo
                    - 009 - 09A - USO EXCLUSIVO FEBRABAN/CNAB
                    tipo_inscricao_cedente - 010:010 - 10A - Tipo de Inscrição da Empresa
                    inscricao_cedente - 011:025 - 15N - Número de Inscrição da Empresa
                    cod_agencia - 026:029 - 04A - Código da Agincia
                    agencia_cedente - 030:038 - 9A - Número Código de Cedente - Ag+Dig+Cta
                    - 039:045 - 07A - BRANCO
                    cod_agencia - 046:050 - 05N - Número da Agência
                    - 051:051 - 01A - Dígido Verificador da Agência
                    conta_corrente - 052:064 - 13N - Número da Conta Corrente
                    - 065 - 04A - Dígido Verificador da Agência
                    nome_empresa - 066:095 - 30A - Nome da Empresa
                    MERCANTIL DO BRASIL - 096:125 - 30A - Nome do Banco
                    - 126:135 - 10A - BRANCO
                    1 - 136:136 - 01N - Código Remessa / Retorno
                    data_gravacao - 137:144 - Data de Geração do Arquivo
                    varHora - 145:150 - 06N - Hora de Geração do Arquivo
                    numero_arquivo - 151:156 - 06N - Número DSequencial do Arquivo
                    040 - 157:159 - 03N - Número da Versão do Layout do Arquivo
                    01600 - 160:164 - 05N - Densidade de Gravação (BPI)
                    - 165:184 - 20A
                    - 185:204 - 20A
                    - 205:215 - 11A - BRANCO
                    - 216:218 - 03A - BRANCO
                    000 - 219:221 - 03A - Identificação do T do Procimento Operacional
                    - 222:223 - 02A
                    - 224:240 - 17A - 10A BRANCO / 07A 

                ***************************/
                _oRemessaCobranca.Append("389"); //001:003
                _oRemessaCobranca.Append("0000"); //004:007
                _oRemessaCobranca.Append("0"); //008:008
                _oRemessaCobranca.Append(" ".PadRight(9, ' ')); //009:017
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim()); //010:010
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().Trim().PadLeft(14, '0')); //011:025
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(4, '0')); //026:029
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(9, '0')); //030:038
                // The padding character does not apply here, because " " is padded on the left
                // with '0'. This produces "000000" followed by a space, 7 positions in total.
                _oRemessaCobranca.Append(" ".PadLeft(7, '0')); //039:045
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(5, '0')); //046:050
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(13, '0'));
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).ToUpper().PadRight(30, ' ').Substring(0, 30));//026:075
                _oRemessaCobranca.Append("MERCANTIL DO BRASIL".PadRight(30, ' '));
                _oRemessaCobranca.Append(" ".PadRight(10, ' '));
                _oRemessaCobranca.Append("1");//025:025
                // Uses an eight-digit year here, while the 400-position layout uses ddMMyy.
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append(varHora);
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append("040");//157:159 -> Número da Versão do Layout do Arquivo
                _oRemessaCobranca.Append("01600");//Densidade
                _oRemessaCobranca.Append(" ".PadLeft(20, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(20, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(11, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(3, ' '));
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.Append("  ");
                _oRemessaCobranca.Append(" ".PadLeft(10, ' '));
                // Ends the line without a final field. The line length depends on how wide the
                // header columns above actually come out.
                _oRemessaCobranca.AppendLine();//239:240
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #endregion

        #region Lote de Arquivo 240 Posições
        /// <summary>
        /// One lot per file, always numbered 0001. Every detail record and the lot trailer repeat
        /// that number.
        /// </summary>
        private void LoteCobranca240()
        {
            try
            {
                /***************************
                
                *******Layout Banco********
                389 - 001:003 - 003 - Código do Banco
                0001 - 004:007 - 04A - Número do Lote
                1 - 008:008 - 01A - Tipo de Registro
                R - 009:009 - Operação
                01 - 010:011 - 02A - Tipo de Serviço
                00A000 - 012:017 - Versão de Layout do Lote
                - 018 - 1A - BRANCO
                tipo_inscricao_cedente - 019:019 - 01N - Tipo de Inscrição da Empresa
                inscricao_cedente - 020:034 - 15N - Número de Inscrição da Empresa
                cod_agencia - 035:038 - 04A - Código da Agincia
                agencia_cedente - 039:047 - 9A - Número Código de Cedente - Ag+Dig+Cta
                - 048:054 - 07A - BRANCO
                cod_agencia - 055:059 - 05N - Número da Agência
                - 060:060 - 01A - Dígido Verificador da Agência
                conta_corrente - 061:073 - 13N - Número da Conta Corrente
                - 074:074 - 1A - BRANCO
                nome_empresa - 075:104 - 30A - Nome da Empresa
                - 105:144 - 40A - BRANCO
                - 145:184 - 40A - BRANCO
                numero_arquivo - 185:192 - 08N - Número DSequencial do Arquivo
                data_gravacao - 193:200 - Data de Gravação Remessa
                - 201:208 - 08A - BRANCO
                - 209:240 - 33A - BRANCO
            *********Fim do Layout********
            ***************************/
                _oRemessaCobranca.Append("389");
                _oRemessaCobranca.Append("0001");
                _oRemessaCobranca.Append("1");
                _oRemessaCobranca.Append("R");
                _oRemessaCobranca.Append("01");
                // Two blanks followed by "040" fill the lot layout-version area listed in the
                // layout table above.
                _oRemessaCobranca.Append("  ");
                _oRemessaCobranca.Append("040");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                // Not trimmed, unlike in the file header. Here it is padded to 15 instead of 14.
                _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(15, '0'));
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(4, '0'));
                _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(9, '0')); //030:038
                _oRemessaCobranca.Append(" ".PadLeft(7, ' ')); //039:045
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(5, '0')); //046:050
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(13, '0'));
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).ToUpper().PadRight(30, ' ').Substring(0, 30));// 075:104
                _oRemessaCobranca.Append(" ".PadLeft(40, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(40, ' '));
                _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append("00000000");
                _oRemessaCobranca.Append(" ".PadLeft(33, ' '));
                _oRemessaCobranca.AppendLine();

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #endregion

        #region Detalhe de Segmento P

        /// <summary>
        /// Segment P carries the title data. It must be written immediately before its Q, because
        /// readers pair each Q with the P just before it.
        /// </summary>
        private void TransacaoCobranca240Segmento_P(DataRow oRecs)
        {
            _SequencialCobranca++;
            string varTipoOcorrencia = "01"; //Entrada de Título

            if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
            {
                varTipoOcorrencia = "02"; //Baixa
            }

            // Throws before the try if "carteira" is null or not numeric.
            int varCarteira = Convert.ToInt32(oRecs["carteira"]);
            try
            {
                /***************************
            
            *******Layout Banco********
            389 - 001:003 - 003N - Código do Banco
            0001 - 004:007 - 04A - Número do Lote
            3 - 008:008 - 01A - Código do Registro
            SequencialCobranca - 009:013 - 05A - Código do Registro
            P - 014:014 - 01A - Código do Segmento do Registro Detalhe
            - 015 - 01A - Uso Exclusivo do FEBRABAN/CNAB
            varTipoOcorrencia - 016:017 - 02A - Código de Movimento Remessa
            cod_agencia - 018:022 - 05N - Número DSequencial da Agência
            - 023:023 - 01N - Dígito Verificador da Agência
            conta_corrente - 024:036 - 13N - Número da Conta Corrente
            - 037:037 - 01N - Dígito Verificador da Conta
            nro_Bancario - 038:052 - 15A - Nosso Número (Identificação do Título)
            - 053:061 - 9N - Brancos
            varCarteira - 062:062 - 01N - Carteira Varável - Garantida/Caucionada
            0 - 063:063 - 01N - Forma de Cadastramento do Título Zeros valor fixo
            - 064:064 - 01A - TResto da Documentação (Desdobrando)
            0 - 065:065 - 01N - Emissão do Boleto Zeros valor fixo
            - 066:066 - 01A - TResto da Documentação (DM)
            recibo - 067:076 - 10N - Número do Documento de Débito
            - 077:081 - 05A - Brancos
            vencimento - 082:089 - 08N - Vencimento do Título
            Vr_titulo - 090:104 - 15N - Valor do Título
            00000 - 105:109 - 05N - Agência Incumbida da Cobrança
            0 - 110:110 - 01N - Dígitos Verif. Ag. Cobradora
            03 - 111:112 - 02A - Espécie de Título=“DM”
            S - 113:113 - 01A - Identificação
            data_gravacao - 114:121 - 08N - Data da Emissão do Título
            0 - 122:122 - 01N - Código do Juros de Mora
            - 123:130 - 08N - Data do Juros de Mora
            - 131:145 - 15N - Juros de Mora por Dia/Taxa
            0 - 145:146 - 01N - Código do Desconto 1
            - 147:154 - 08N - Data do Desconto 1
            - 155:169 - 15N - Valor / Percentual o Desconto a ser concedido
            000000000000000 - 170:184 - 15N - Valor do IOF a ser recolhido
            000000000000000 - 185:199 - 15Nn - Valor do Abatimento a ser concedido ou valor do PIS-PASEP velor de dedução
            000000000000000 - 200:214 - 15N - Uso da Empresa
            uso_empresa - 215:224 - 10A - Número de Controle
            52 - 225:226 - 02A - Código para Protesto
            00 - 227:228 - 02N - Número de Dias para Protesto
            - 229:231 - 03N - Códito de Baixa/Devolução
            09 - 232:233 - 02A
            0000000000 - 234:243 - 10A - Número do Calculo /Numero do Contrato
            - 244 - 1A - Uso Exclusivo FEBRABAN/CNAB
            *********Fim do Layout********
            ***************************/
                _oRemessaCobranca.Append("389");
                _oRemessaCobranca.Append("0001");// lote de serviço: sempre 0001 no caso do arquivo enviado não ser de arquivamento                   
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("P");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(varTipoOcorrencia);
                _oRemessaCobranca.Append(_drCobranca["cod_agencia"].ToString().Trim().PadLeft(5, '0'));
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(_drCobranca["conta_corrente"].ToString().Trim().PadLeft(13, '0'));
                _oRemessaCobranca.Append(" ");
                // Appended untrimmed-width. The stored bank number must already occupy the 15
                // positions of the layout.
                _oRemessaCobranca.Append(oRecs["nro_Bancario"].ToString().Trim());
                _oRemessaCobranca.Append(" ".PadLeft(9, ' '));
                _oRemessaCobranca.Append(varCarteira.ToString().Trim());
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(oRecs["recibo"].ToString().PadLeft(10, '0'));
                _oRemessaCobranca.Append(" ".PadLeft(5, ' '));
                _oRemessaCobranca.Append(Convert.ToDateTime(oRecs["vencimento"]).ToString("ddMMyyyy"));
                // Same comma stripping as in the 400 layout, padded to 15: 150,00 becomes
                // 000000000015000.
                _oRemessaCobranca.Append(oRecs["Vr_titulo"].ToString().Replace(",", "").PadLeft(15, '0'));
                _oRemessaCobranca.Append("00000");
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("03");
                _oRemessaCobranca.Append("S");
                _oRemessaCobranca.Append(Convert.ToDateTime(_drCobranca["data_gravacao"]).ToString("ddMMyyyy"));
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("00000000");
                _oRemessaCobranca.Append("000000000000000");
                _oRemessaCobranca.Append("0");
                _oRemessaCobranca.Append("00000000");
                _oRemessaCobranca.Append("000000000000000");
                _oRemessaCobranca.Append("000000000000000");
                _oRemessaCobranca.Append("000000000000000");
                // Control number as stored, not padded. Its width shifts the protest and remaining
                // fields.
                _oRemessaCobranca.Append(oRecs["uso_empresa"].ToString().Trim());
                _oRemessaCobranca.Append("52");
                _oRemessaCobranca.Append("00");
                _oRemessaCobranca.Append("   ");
                _oRemessaCobranca.Append("09");
                _oRemessaCobranca.Append("0000000000");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.AppendLine();

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #endregion
        #region Detalhe de Segmento Q
        /// <summary>
        /// Segment Q carries the payer data. It shares the movement code with its P, because both
        /// read the same header flag.
        /// </summary>
        private void TransacaoCobranca240Segmento_Q(DataRow oRecs)
        {
            try
            {
                _SequencialCobranca++;

                string varTipoOcorrencia = "01"; //REMESSA

                if (_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                {
                    varTipoOcorrencia = "02"; //BAIXA
                }

                /****************************************
            
            *******Layout Banco********
            389 - 001:003 - 003A - Código do Banco
            0001 - 004:007 - 04A - Número do Lote
            3 - 008:008 - 01N - Tipo de Registro
            SequencialCobranca - 009:013 - 05A - Número DSequencial do Registro no Lote
            Q - 014:014 - 01A - Código do Segmento do Registro Detalhe
            - 015 - 01A - Uso Exclusivo do FEBRABAN/CNAB
            varTipoOcorrencia - 016:017 - 02A - Número DSequencial do Registro no Lote
            tipo_inscricao_sacado - 018:018 - 01N - Tipo de Inscrição do Sacado
            inscricao_sacado - 019:033 - 015N - Inscrição do Sacado
            nome_sacado - 034:073 - 40A - Nome do Sacado
            endereco_sacado - 074:113 - 40A - Rua do Sacado
            bairro_sacado - 114:128 - 15A - Bairro do Sacado
            cep_sacado - 129:136 - 08N - CEP do Sacado
            cidade_sacado - 137:151 - 15A - Cidade do Sacado
            estado_sacado - 152:153 - 02A - Estado do Sacado
            0 - 154:154 - 01N - Tipo de Inscrição do Sacador Avalista
            000000000000000 - 155:169 - 15N - Inscrição do Sacador Avalista
            - 170:209 - 40A - Nome do Sacador Avalista
            000 - 210:212 - 03N - Banco compensação
            - 213:232 - 20A - Nosso número no Banco Correspondente
            - 233:240 - 08A - Branco

                *******Fim do Layout********
                ****************************************/

                _oRemessaCobranca.Append("389");
                _oRemessaCobranca.Append("0001"); // lote de serviço: sempre 0001 no caso do arquivo enviado não ser de arquivamento                   
                _oRemessaCobranca.Append("3");
                _oRemessaCobranca.Append(_SequencialCobranca.ToString().PadLeft(5, '0'));
                _oRemessaCobranca.Append("Q");
                _oRemessaCobranca.Append(" ");
                _oRemessaCobranca.Append(varTipoOcorrencia);
                // A single character is expected here, unlike the two-digit
                // "tipo_inscricao_sacado" written in the 400 layout.
                _oRemessaCobranca.Append(oRecs["tipo_inscricao_sacado"].ToString().Trim());
                _oRemessaCobranca.Append(oRecs["inscricao_sacado"].ToString().Trim().PadLeft(15, '0'));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["nome_Sacado"].ToString()).Trim().PadRight(40, ' '));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["endereco_Sacado"].ToString()).Trim().PadRight(40, ' ').Substring(0, 40));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["bairro_Sacado"].ToString()).Trim().PadRight(15, ' '));
                _oRemessaCobranca.Append(oRecs["cep_sacado"].ToString().PadLeft(8, '0'));
                _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(oRecs["cidade_Sacado"].ToString()).Trim().PadRight(15, ' ').Substring(0, 15));
                // Written without padding, so the state must be exactly two characters.
                _oRemessaCobranca.Append(oRecs["estado_sacado"].ToString());
                _oRemessaCobranca.Append("0"); //Cedente não é sacador avalista
                _oRemessaCobranca.Append("000000000000000"); //Cedente não é sacador avalista
                _oRemessaCobranca.Append(" ".PadLeft(40, ' '));
                _oRemessaCobranca.Append("000");
                _oRemessaCobranca.Append(" ".PadLeft(20, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(8, ' '));
                _oRemessaCobranca.AppendLine();

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #endregion

        private void TraillerLoteCobranca240()
        {
            try
            {
                // Counts the P and Q records actually written, two per non-exempt receipt of this
                // header. With 10 such receipts the value is 20.
                int QuantidadeRegistros = _SequencialCobranca;
                /***************************
            
                *******Layout Banco********
                389 - 001:003 - 003A - Código do Banco
                0001 - 004:007 - 04A - Número do Lote
                5 - 008:008 - 01N - Tipo de Registro
                - 009:017 - 09A - BRANCO
                varSoma - 018:023 - 06N - Soma da Quantidade de Registro do Lote
                0 - 024:041 - 18N - **LAYOUT NÃO ATUALIZADO**
                SequencialCobranca - 042:047 - 06N - Soma da Quantidade de Registro no Lote
                - 048:083 - 36A - BRANCO
                - 084:240 - 157A - BRANCO
                *********Fim do Layout********
                ***************************/
                _oRemessaCobranca.Append("389");
                _oRemessaCobranca.Append("0001"); // lote de serviço: sempre 0001 no caso do arquivo enviado não ser de arquivamento                   
                _oRemessaCobranca.Append("5");
                _oRemessaCobranca.Append(" ".PadLeft(9, ' '));
                _oRemessaCobranca.Append(QuantidadeRegistros.ToString().PadLeft(6, '0'));
                // Zeros cover the totals area, followed by 8 + 117 blanks to finish the record.
                _oRemessaCobranca.Append("0".PadLeft(92, '0'));
                _oRemessaCobranca.Append(" ".PadLeft(8, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(117, ' '));
                _oRemessaCobranca.AppendLine();

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #region Trailler de Arquivo 240 Posições
        private void TraillerCobranca240()
        {
            try
            {
                // Two records per non-exempt receipt plus 4: file header, lot header, lot trailer
                // and file trailer. With 10 such receipts the total is 24.
                int QuantidadeRegistros = _SequencialCobranca + 4;
                /***************************
            
                *******Layout Banco********
                389 - 001:003 - 003A - Código do Banco
                9999 - 004:007 - 04A - Número do Lote
                9 - 008:008 - 01N - Tipo de Registro
                - 009:017 - 09A - Branco
                000001 - 018:023 - 06N - Número DSequencial do Arquivo
                varSoma - 024:029 - 06N - Quantidade de Registros - Contando o Header e Detalhe do Arquivo
                - 030:240 - 205A - BRANCO
                * 
            *********Fim do Layout********
                * 
                
            ***************************/
                _oRemessaCobranca.Append("389");
                _oRemessaCobranca.Append("9999");
                _oRemessaCobranca.Append("9");
                _oRemessaCobranca.Append(" ".PadLeft(9, ' '));
                // Always declares one lot, which matches the single lot 0001 written by
                // LoteCobranca240.
                _oRemessaCobranca.Append("000001");
                _oRemessaCobranca.Append(QuantidadeRegistros.ToString().PadLeft(6, '0'));
                _oRemessaCobranca.Append(" ".PadLeft(6, ' '));
                _oRemessaCobranca.Append(" ".PadLeft(205, ' '));
                _oRemessaCobranca.AppendLine();

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #endregion

        #endregion
        #endregion

        #region lerArquivoRemessa

        /// <summary>
        /// Picks the reader by the length of the first line: 400 or 240. Returns null for empty
        /// input or any other length. Otherwise it returns either List&lt;string[]&gt; (registered
        /// receipts) or List&lt;string&gt; (cancelled receipt numbers).
        /// </summary>
        public object Recibos_Remetidos(string arq_remessa)
        {
            string linha = null;
            StringReader stringReader = new StringReader(arq_remessa);
            linha = stringReader.ReadLine();
            if (linha != null)
            {
                if (linha.Length == 400)
                {
                    return Recibos_Remetidos_400(arq_remessa);
                }
                if (linha.Length == 240)
                {
                    return Recibos_Remetidos_240(arq_remessa);
                }
            }

            return null;
        }

        /// <summary>
        /// Every substring offset below assumes full-length lines. A detail line shorter than 274
        /// characters throws ArgumentOutOfRangeException.
        /// </summary>
        public object Recibos_Remetidos_400(string arq_remessa)
        {
            List<string[]> arrRecibos = new List<string[]>();
            List<string> arrRecibosBaixa = new List<string>();

            string linha = null;
            // Every returned entry gets this same fixed value in slot 04. It is not a per-line
            // counter.
            int sequencial = 26;
            // primeria linha sempre é o header por isso le um linha antes do laço
            StringReader stringReader = new StringReader(arq_remessa);
            linha = stringReader.ReadLine();
            if (linha != null)
            {
                while ((linha = stringReader.ReadLine()) != null)
                {
                    // Only lines starting with "1" are read, so trailer lines are skipped.
                    if (linha.Substring(0, 1) == "1") // registro de transação
                    {
                        // "0000" in these four positions marks a line as cancellation-only. For
                        // such lines only the receipt number is kept.
                        if (linha.Substring(50, 4) == "0000")
                        {
                            arrRecibosBaixa.Add(linha.Substring(54, 8));
                        }
                        else
                        {
                            arrRecibos.Add(new string[] // segunda, na primeria posição 0,4 é referente a agencia então se for igual a 0000 é de baixa apenas                                             
                                           {
    								        linha.Substring(50, 4),  // 00 - cod_agência                                                       
                                            linha.Substring(54, 8),    // 01 - recibo
                                            linha.Substring(66, 11),   // 02 - numero_bancario       
                                            linha.Substring(126, 13), // 03 - Valor Cobrado
                                            sequencial.ToString(),    // 04 - sequencial                                           
                                            linha.Substring(234, 40),  // 05 - Nome do sacado                                                                                                             
                                            linha.Substring(44, 2),    // 06 - Tipo de impressão  
                                            linha.Substring(120, 2) + "/" + linha.Substring(122, 2) + "/20" + linha.Substring(124, 2), // 07 - data vencimento 
                                            linha.Substring(37, 6) // 08 - Vr_Desconto
                                        }
                            );
                        }
                    }
                }
            }
            // When both kinds of line are present, only the registered list is returned and the
            // cancellation numbers are dropped.
            if (arrRecibos.Count > 0)
            {
                return arrRecibos;
            }
            else
            {
                return arrRecibosBaixa;
            }
        }

        /// <summary>
        /// Reads P and Q records as pairs. State from the last P is carried into the next Q, so a Q
        /// only makes sense right after its P.
        /// </summary>
        public object Recibos_Remetidos_240(string arq_remessa)
        {
            List<string[]> arrRecibos = new List<string[]>();
            List<string> arrRecibosBaixa = new List<string>();

            string linha = null;
            StringReader stringReader = new StringReader(arq_remessa);
            int sequencial = 26;

            String varCodAgencia = string.Empty;
            String varRecibo = string.Empty;
            String varNumeroBancario = string.Empty;
            String varValorCobrado = string.Empty;
            String varSacado = string.Empty;
            String varTipo_Impressao = string.Empty;
            string varDtVenc = string.Empty;
            string varVr_Desconto = string.Empty;
            // Starts false, so a Q that appears before any P is recorded as a cancellation with an
            // empty receipt number.
            bool flagValidaSegP = false;

            linha = stringReader.ReadLine();
            if (linha != null)
            {
                while ((linha = stringReader.ReadLine()) != null)
                {
                    // Detail records are recognised by record type "3" at position 8 and the
                    // segment letter at position 14. The file header and trailer lines fail this
                    // test.
                    if (linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "P")
                    {
                        // A P record with "0000" at this offset is a cancellation. Only its
                        // receipt number is kept, and the flag makes the following Q add that
                        // number to the cancellation list.
                        if (linha.Substring(208, 4) == "0000")
                        {
                            varRecibo = linha.Substring(212, 8);
                            flagValidaSegP = false;
                        }
                        else
                        {
                            varCodAgencia = linha.Substring(208, 4);// 00 - cod_agência                                                       
                            varRecibo = linha.Substring(212, 8);// 01 - recibo                                                     
                            varNumeroBancario = linha.Substring(37, 11);// 02 - numero_bancario 
                            varValorCobrado = linha.Substring(85, 15); // 03 - Valor Cobrado
                            varTipo_Impressao = linha.Substring(202, 2);   // 06 - Tipo de impressão  
                            // The eight-digit date is split into dd/MM/yyyy.
                            varDtVenc = linha.Substring(77, 2) + "/" + linha.Substring(79, 2) + "/" + linha.Substring(81, 4); // 07 - data vencimento 
                            varVr_Desconto = linha.Substring(195, 6); // 08 - Vr_Desconto
                            flagValidaSegP = true;
                        }
                    }
                    // segmento Q
                    if (linha.Substring(7, 1) == "3" && linha.Substring(13, 1) == "Q")
                    {
                        // segunda, na primeria posição 0,4 é referente a agencia então se for igual a 0000 é de baixa apenas                    
                        if (flagValidaSegP == true)
                        {
                            varSacado = linha.Substring(33, 40);// 05 - Nome do sacado

                            arrRecibos.Add(new string[]                                             
                                           {  
    								        varCodAgencia,  // 00 - cod_agência                                                       
                                            varRecibo,    // 01 - recibo
                                            varNumeroBancario,   // 02 - numero_bancario       
                                            varValorCobrado, // 03 - Valor Cobrado
                                            sequencial.ToString(),    // 04 - sequencial                                           
                                            varSacado,  // 05 - Nome do sacado                                                                                                             
                                            varTipo_Impressao,    // 06 - Tipo de impressão  
                                            varDtVenc, // 07 - data vencimento 
                                            varVr_Desconto // 08 - Vr_Desconto
                                        }
                            );
                        }
                        else
                        {
                            arrRecibosBaixa.Add(varRecibo);
                        }

                    }
                }
            }
            // Mixed files return only the registered list, just as in the 400 reader.
            if (arrRecibos.Count > 0)
            {
                return arrRecibos;
            }
            else
            {
                return arrRecibosBaixa;
            }
        }
        #endregion

        #region Debito Automatico e PIX
        public DataSet LerDebitoAutomatico(StringBuilder oArquivo)
        {
            throw new Exception("Retorno de pagamento eletronico não implementado");
        }

        public Boolean Valida_Arq_Retorno_PIX(Stream oArquivo)
        {
            throw new System.NotImplementedException();
        }

        public DateTime? Pega_Data_ArqRetorno_PIX(string linha)
        {
            throw new System.NotImplementedException();
        }

        public DataSet LeituraRetorno_PIX_QRCode(StringBuilder oArquivo)
        {
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
