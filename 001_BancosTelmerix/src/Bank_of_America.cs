/*
 * Builds a fixed-width, 400-column collection submission file from a DataSet, and reads the detail
 * lines of such a file back into string arrays. Every other interface method here throws.
 * Gerar_Remessa_Cobranca picks the header row for one submission id, then calls HeaderCobranca,
 * TransacaoCobranca and TraillerCobranca in that order. Those three share the StringBuilder, the
 * chosen header row, the recording date and a running line counter, all held in fields. They
 * therefore only work after Gerar_Remessa_Cobranca has set that state. Recibos_Remetidos stands
 * apart and slices the text at fixed offsets.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace BancosTelmerix
{
    class Bank_of_America : IBancos, IRemessaCobranca
    {
        /// <summary>
        /// Bank number, fixed at 755 by the constructor; the header writes the same digits as a
        /// literal instead of reading this field.
        /// </summary>
        private int _Codigo_Banco;
        private string _Nome_Banco = string.Empty;
        private DateTime _Data_Arquivo;
        private int _Tamanho_Linha;
        private int _Tipo_Arquivo_Retorno;
        private string _ErroValidacaoRetorno = string.Empty;
        private DateTime _Data_Credito;
        private DataSet _odsBaixa;
        /// <summary>
        /// Working state for one submission run, overwritten at the start of each
        /// Gerar_Remessa_Cobranca call; _SequencialCobranca numbers every written line starting
        /// from 1.
        /// </summary>
        private DataSet _odsRemessaCobranca;
        private StringBuilder _oRemessaCobranca;
        private int _SequencialCobranca;
        private int _idRemessa;
        private DateTime _data_gravacao;
        private DataRow _drCobranca;

        public Bank_of_America()
        {
            _Codigo_Banco = 755;
            _Nome_Banco = "Bank of America Merrill Lynch";
        }
        public int Codigo_Banco
        {
            get { return _Codigo_Banco; }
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
        public string Nome_Banco
        {
            get { return _Nome_Banco; }
        }

        public string ErroValidacaoRetorno
        {
            get { return _ErroValidacaoRetorno; }
        }

        public DataSet odsBaixa { set { _odsBaixa = value; } }

        public int Tipo_Arquivo_Retorno
        {
            get { return _Tipo_Arquivo_Retorno; }
            set { _Tipo_Arquivo_Retorno = value; }
        }
        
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

        public StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            throw new NotImplementedException();
        }

        public List<string> LerArquivo_Rem_Pagto_Eletronico(Stream Arquivo,int tipo)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Throws a plain Exception with a message rather than NotImplementedException, so callers
        /// see it as an ordinary failure.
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

        public DataSet LerRetornoCobranca(StringBuilder oArquivo)
        {
            throw new NotImplementedException();
        }
        public DataSet LerRetornoCobranca(DataRow[] odrRetorno)
        {
            throw new NotImplementedException();
        }
        public DateTime? Pega_Data_Credito(Stream oArquivo)
        {
            throw new NotImplementedException();
        }
        public DateTime? Pega_Data_Arquivo(string linha)
        {
            throw new NotImplementedException();
        }

        public bool Valida_Arq_Retorno(Stream oArquivo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Movimento must hold a Headers table with id, data_gravacao, tam_linha and the columns
        /// the header and detail writers read, plus a Recibos table linked through id_Header. The
        /// ref parameter is never reassigned; the header row is changed in place.
        /// </summary>
        public StringBuilder Gerar_Remessa_Cobranca(ref DataSet Movimento, int id_Remessa)
        {
            try
            {
                _odsRemessaCobranca = Movimento;
                // Resetting the builder and the counter here lets one instance produce several
                // files; without it a second call would append to the first file and continue its
                // numbering.
                _oRemessaCobranca = new StringBuilder();
                _SequencialCobranca = 0;
                _idRemessa = id_Remessa;
                // Select uses a filter such as "id = 12"; if no header row matches, indexing [0]
                // throws and the generic catch below turns that into a plain Exception.
                _drCobranca = _odsRemessaCobranca.Tables["Headers"].Select("id = " + _idRemessa.ToString())[0];
                _data_gravacao = Convert.ToDateTime(_drCobranca["data_gravacao"]);

                // The order matters: the header must take sequence 1, the details follow, and the
                // trailer's number equals the total line count. For example, three receipts with
                // one exempt give header 000001, details 000002 and 000003, and trailer 000004.
                HeaderCobranca();
                TransacaoCobranca();
                TraillerCobranca();
                // Records the file's line width on the header row, and AcceptChanges then stops
                // the edit from showing as a pending change. The lookup uses "headers" in lower
                // case, which DataTableCollection resolves to "Headers" when only one table
                // matches ignoring case.
                _drCobranca["tam_linha"] = 400;
                _odsRemessaCobranca.Tables["headers"].AcceptChanges();
                return _oRemessaCobranca;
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
        /// Writes the header line from fixed literals, the agency padded to 12 digits, the company
        /// name cleaned, upper-cased and cut to 30, and the recording date as ddMMyy. It ends with
        /// the file number padded to 8 and the sequence. The widths add to exactly 400 only while
        /// the agency and file number fit their padding, because PadLeft never truncates.
        /// </summary>
        public void HeaderCobranca()
        {
            _SequencialCobranca++;

            _oRemessaCobranca.Append("0");
            _oRemessaCobranca.Append("1");
            _oRemessaCobranca.Append("REMESSA");
            _oRemessaCobranca.Append("01");
            _oRemessaCobranca.Append("COBRANCA".PadRight(8, ' '));
            _oRemessaCobranca.Append(" ".PadRight(7, ' '));
            _oRemessaCobranca.Append(_drCobranca["agencia_cedente"].ToString().Trim().PadLeft(12, '0'));
            _oRemessaCobranca.Append(" ".PadRight(8, ' '));
            _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(_drCobranca["nome_empresa"].ToString()).Trim().ToUpper().PadRight(30, ' ').Substring(0, 30));
            _oRemessaCobranca.Append("755");
            _oRemessaCobranca.Append(" ".PadRight(15, ' '));
            _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
            _oRemessaCobranca.Append(" ".PadRight(286, ' '));
            _oRemessaCobranca.Append(_drCobranca["numero_arquivo"].ToString().Trim().PadLeft(8, '0'));
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));
        }
        /// <summary>
        /// Writes one detail line for each receipt of the chosen header whose isento column is 0;
        /// exempt receipts are skipped and use no sequence number.
        /// </summary>
        public void TransacaoCobranca()
        {
            try
            {
                DataRow[] drTit = _odsRemessaCobranca.Tables["Recibos"].Select("id_Header = " + _idRemessa.ToString());
                foreach (DataRow drRecibo in drTit)
                {
                    if (Convert.ToInt32(drRecibo["isento"]) == 0)
                    {
                        _SequencialCobranca++;
                        // Interest falls back to the daily fine when vr_juros is zero. For
                        // example, vr_juros 0 and vr_multadiaria 1.50 give 0000000000150 in the
                        // interest field.
                        decimal JuroUnico = Convert.ToDecimal(drRecibo["vr_juros"]);
                        if (JuroUnico == 0)
                            JuroUnico = Convert.ToDecimal(drRecibo["vr_multadiaria"]);
                        String dataUnico;
                        // A missing fine date is written as six zeros rather than left blank.
                        if (Convert.IsDBNull(drRecibo["data_multa"]))
                            dataUnico = "000000";
                        else
                            dataUnico = Convert.ToDateTime(drRecibo["data_multa"]).ToString("ddMMyy");
                        
                        String seuNum = "01";//instrução
                        // The instruction code is read from the header row, so a "B" there
                        // switches every detail line of the file to 02.
                        if(_drCobranca["Ocorrencia_Remessa"].ToString() == "B")
                            seuNum = "02";//Instrução Cancelar Boleto

                        _oRemessaCobranca.Append("1");
                        // Several fields here, such as the inscription types, bank number,
                        // portfolio and state, are trimmed but not padded. The line keeps 400
                        // columns only when they arrive at the widths the layout expects, and
                        // Recibos_Remetidos relies on those same fixed offsets.
                        _oRemessaCobranca.Append(_drCobranca["tipo_inscricao_cedente"].ToString().Trim());
                        _oRemessaCobranca.Append(_drCobranca["inscricao_cedente"].ToString().PadLeft(14, '0'));
                        _oRemessaCobranca.Append(_drCobranca["cc_cad"].ToString().Trim().PadLeft(12, '0'));
                        _oRemessaCobranca.Append(" ".PadRight(8, ' '));
                        _oRemessaCobranca.Append(drRecibo["uso_empresa"].ToString().Trim().PadRight(25, ' '));
                        _oRemessaCobranca.Append(drRecibo["nro_bancario"].ToString().Trim());
                        _oRemessaCobranca.Append(" ".PadRight(8, ' '));
                        _oRemessaCobranca.Append("000");
                        _oRemessaCobranca.Append(" ".PadRight(21, ' '));
                        _oRemessaCobranca.Append(drRecibo["carteira"].ToString().Trim());
                        _oRemessaCobranca.Append(seuNum);
                        _oRemessaCobranca.Append(drRecibo["recibo"].ToString().PadLeft(10,'0'));
                        _oRemessaCobranca.Append(Convert.ToDateTime(drRecibo["vencimento"]).ToString("ddMMyy"));
                        // The amount is written with two implied decimals and no separator. For
                        // example, 150,75 becomes 15075 and is padded to 0000000015075, whatever
                        // the current culture.
                        _oRemessaCobranca.Append(Convert.ToDecimal(drRecibo["Vr_titulo"]).ToString("0.00", CultureInfo.InvariantCulture).Replace(".", "").PadLeft(13, '0'));
                        _oRemessaCobranca.Append(" ".PadRight(8, ' '));
                        _oRemessaCobranca.Append("05");
                        _oRemessaCobranca.Append("N");
                        _oRemessaCobranca.Append(_data_gravacao.ToString("ddMMyy"));
                        _oRemessaCobranca.Append("00");
                        _oRemessaCobranca.Append("00");
                        // Uses the same two-implied-decimal rule as the slip amount.
                        _oRemessaCobranca.Append(JuroUnico.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", "").PadLeft(13, '0'));
                        // Without a discount date, both the date and the amount are zero-filled
                        // and Vr_desconto is not read at all.
                        if (!Convert.IsDBNull(drRecibo["data_desconto"]))
                        {
                            _oRemessaCobranca.Append(Convert.ToDateTime(drRecibo["data_desconto"]).ToString("ddMMyy"));
                            _oRemessaCobranca.Append(Convert.ToDecimal(drRecibo["Vr_desconto"]).ToString("0.00", CultureInfo.InvariantCulture).Replace(".", "").PadLeft(13, '0'));
                        }
                        else
                        {
                            _oRemessaCobranca.Append("000000");
                            _oRemessaCobranca.Append("0000000000000");
                        }
                        _oRemessaCobranca.Append(" ".PadRight(13, ' '));
                        _oRemessaCobranca.Append("0000000000000");
                        _oRemessaCobranca.Append(drRecibo["tipo_inscricao_sacado"].ToString().Trim());
                        _oRemessaCobranca.Append(drRecibo["inscricao_sacado"].ToString().PadLeft(14, '0'));
                        // The payer name is padded to 30 but not cut, unlike the address below,
                        // which is cut to exactly 40 columns.
                        _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["nome_sacado"].ToString()).Trim().ToUpper().PadRight(30, ' '));
                        _oRemessaCobranca.Append(" ".PadLeft(10, ' '));
                        _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["endereco_sacado"].ToString()).ToUpper().PadRight(40, ' ').Substring(0, 40));
                        _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["bairro_sacado"].ToString()).ToUpper().PadRight(12, ' '));
                        _oRemessaCobranca.Append(drRecibo["cep_sacado"].ToString().PadLeft(8, '0'));
                        // The city is padded and cut to its 15 columns after special characters
                        // are removed.
                        _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["cidade_sacado"].ToString()).PadRight(15, ' ').Substring(0, 15));
                        _oRemessaCobranca.Append(Utility.RetiraCaracteresEspeciais(drRecibo["estado_sacado"].ToString().Trim()));
                        _oRemessaCobranca.Append(" ".PadLeft(30, ' '));
                        _oRemessaCobranca.Append(" ".PadLeft(4, ' '));
                        _oRemessaCobranca.Append(dataUnico);
                        _oRemessaCobranca.Append("00");
                        _oRemessaCobranca.Append(" ");
                        // The running counter fills the last six columns, and AppendLine adds the
                        // platform newline after it.
                        _oRemessaCobranca.AppendLine( _SequencialCobranca.ToString().PadLeft(6,'0'));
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
        /// Writes the trailer: a 9, then 393 spaces, then the final sequence number, again 400
        /// columns in all.
        /// </summary>
        public void TraillerCobranca()
        {
            _SequencialCobranca++;

            _oRemessaCobranca.Append("9");
            _oRemessaCobranca.Append(" ".PadRight(100, ' '));
            _oRemessaCobranca.Append(" ".PadRight(100, ' '));
            _oRemessaCobranca.Append(" ".PadRight(100, ' '));
            _oRemessaCobranca.Append(" ".PadRight(93, ' '));
            _oRemessaCobranca.AppendLine(_SequencialCobranca.ToString().PadLeft(6, '0'));

        }
        /// <summary>
        /// Reads submission text line by line. For each detail line (first character 1) whose four
        /// characters at offset 50 are not 0000, it adds an array of fixed-offset slices. The
        /// declared return type is object, but the value is a List&lt;string[]&gt;.
        /// </summary>
        public object Recibos_Remetidos(string arq_remessa)
        {
            var item = new List<string[]>();
            var Nosso_número = new List<string>();
            String s = string.Empty;
            // Fixed value placed as text in the fifth element of every returned array.
            int vencimento = 68;
            StringReader reader = new StringReader(arq_remessa);
            while ((s = reader.ReadLine()) != null)
            {
                // Every line must be non-empty, and detail lines at least 264 characters long, or
                // Substring throws.
                if(s.Substring(0,1) == "1")//segmento 1
                {
                    if (s.Substring(50,4) == "0000")
                    {
                        Nosso_número.Add(s.Substring(54, 8));
                    }
                    else
                    {
                        // These offsets match the writer's layout when the trimmed fields have
                        // their expected widths. Offsets 37, 44, 50 and 54 fall inside the
                        // 25-column company-use field, and 62 is where the bank number starts. 120
                        // to 125 hold the due date, rebuilt as dd/MM/20yy; 126 starts the 13-digit
                        // amount, and 234 the 30-column payer name. For example, 150326 at offset
                        // 120 becomes 15/03/2026.
                        item.Add(new string[] {
                            s.Substring(50,4), s.Substring(54,8), s.Substring(62,12),
                            s.Substring(126,13), vencimento.ToString(),
                            s.Substring(234,30),
                            s.Substring(44,2), s.Substring(120,2) +"/"+
                            s.Substring(122,2) +"/20"+s.Substring(124,2), s.Substring(37,6) });
                    }
                }
            }
            return item;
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
    }
}
