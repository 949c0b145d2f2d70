using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Net.Http.Headers;
using static System.Net.Mime.MediaTypeNames;

namespace BancosTelmerix
{
    /// <summary>
    /// Classe de manipulação relacionada a Bancos
    /// </summary>
    public class Bancos
    {
        /// <summary>
        /// Holds the implementation chosen by the last InstanciaBancos call. Unknown codes leave it
        /// null. Every method casts it to IBancos, IRemessaCobranca, ICobrancaOnline or
        /// ICobrancaPixQRCode, so it must match the interface the caller needs.
        /// </summary>
        private object oBancos = null;

        /// <summary>
        /// Variável de código do banco
        /// </summary>
        protected internal int _Codigo_Banco = 0;

        /// <summary>
        /// Variável de código do nome do Banco
        /// </summary>
        protected internal string _Nome_Banco = string.Empty;

        /// <summary>
        /// Propriedade que retorna ou define o código do banco.
        /// </summary>
        public int Codigo_Banco
        {
            get { return _Codigo_Banco; }
            set { _Codigo_Banco = value; }
        }

        /// <summary>
        /// Variável da data do arquivo de retorno
        /// </summary>
        protected internal DateTime _Data_Arquivo;

        /// <summary>
        /// Variável da data de crédito do lote do arquivo de retorno
        /// </summary>
        protected internal DateTime _Data_Credito;

        /// <summary>
        /// Propriedade que retorna ou define a data do arquivo
        /// </summary>
        public DateTime Data_Arquivo
        {
            get { return _Data_Arquivo; }
            set { _Data_Arquivo = value; }
        }

        /// <summary>
        /// Propriedade que retorna ou define a data de crédito
        /// </summary>
        public DateTime Data_Credito
        {
            get { return _Data_Credito; }
            set { _Data_Credito = value; }
        }

        /// <summary>
        /// Variável do tamanho da linha do arquivo de retorno
        /// </summary>
        protected internal int _Tamanho_Linha = 0;

        /// <summary>
        /// Propriedade que retorna ou define o tamanho da linha do arquivo
        /// </summary>
        public int Tamanho_Linha
        {
            get { return _Tamanho_Linha; }
            set { _Tamanho_Linha = value; }
        }

        /// <summary>
        /// Variável do tipo de arquivo de retorno
        /// </summary>
        protected internal int _Tipo_Arquivo_Retorno = 0;

        /// <summary>
        /// Propriedade que retorna ou define o tipo do arquivo de retorno
        /// </summary>
        public int Tipo_Arquivo_Retorno
        {
            get { return _Tipo_Arquivo_Retorno; }
            set { _Tipo_Arquivo_Retorno = value; }
        }

        /// <summary>
        /// Variável que retorna o erro na validação do arquivo de retorno, caso exista
        /// </summary>
        protected internal string _ErroValidacaoRetorno = string.Empty;

        /// <summary>
        /// Propriedade que retorna a mensagem de erro na validação do arquivo de retorno, caso exista
        /// </summary>
        public string ErroValidacaoRetorno { get { return _ErroValidacaoRetorno; } }

        /// <summary>
        /// Propriedade que retorna o nome do banco
        /// </summary>
        public string Nome_Banco { get { return _Nome_Banco; } }

        /// <summary>
        /// Variável do dicionário de tipos de cobrança
        /// </summary>
        protected internal Dictionary<string, string> _Tipos_Cobranca;


        #region DEBITO AUTOMATICO - PORTAL


        /// <summary>
        /// Le o arquivo de retorno
        /// </summary>
        /// <param name="Arquivo">Arquivo de costno a ser lido</param>
        /// <returns></returns>
        public DataSet LerArquivo_DebitoCC(System.IO.Stream Arquivo)
        {
            StreamReader oReader = null;
            try
            {
                oReader = new StreamReader(Arquivo);

                string linha = oReader.ReadLine();
                // A 240-position first line carries the bank code in its first three characters.
                // Any other length is read as the 150-position layout, where the code sits at
                // positions 42 to 44.
                if (linha.Length == 240)
                    InstanciaBancos(Convert.ToInt32(linha.Substring(0, 3)));
                else
                    InstanciaBancos(Convert.ToInt32(linha.Substring(42, 3)));

                return ((IBancos)oBancos).LerArquivo_DebitoCC(Arquivo);
            }
            catch (Exception Ex)
            {
                // Only the message is carried over, so the original exception type and stack trace
                // are not passed to the caller.
                throw new Exception(Ex.Message);
            }
            finally
            {
                oReader.Close();
                oReader.Dispose();
            }
        }
        #endregion

        #region CONCILIACAO BANCARIA

        /// <summary>
        /// Valida um arquivo de conciliação bancária
        /// </summary>
        /// <param name="oArquivo">Arquivo de conciliação bancária</param>
        /// <returns>Se o arquivo é válido para conciliação</returns>
        public bool ValidaArquivo_Conciliacao(System.IO.Stream oArquivo)
        {
            // Rewinds the stream so the header is read from the start even if the caller has
            // already read from it.
            oArquivo.Position = 0;
            StreamReader oReader = new StreamReader(oArquivo);
            try
            {
                if (oReader.EndOfStream)
                {
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária.";
                    return false;
                }

                // Only the first line (the header) is used to identify the bank and the line size
                // of the whole file.
                string linha = oReader.ReadLine();
                _Tamanho_Linha = linha.Length;

                // A blank first line gives size 0, which matches no layout, so it is rejected
                // before any Substring call.
                if (_Tamanho_Linha == 0)
                {
                    _ErroValidacaoRetorno = "O arquivo informado não é válido para conciliação bancária.";
                    return false;
                }

                //Pega o código do banco
                LerBancoRet_Conciliacao(linha);

                //Verifica se o banco existe
                VerificaBancosValidos(_Codigo_Banco);

                // VerificaBancosValidos sets the code to 0 when it is not in its list. This check
                // therefore rejects both unreadable and unsupported banks.
                if (_Codigo_Banco == 0)
                {
                    _ErroValidacaoRetorno = "Arquivo de conciliação bancária não é válido. Não foi possível obter o código do banco";
                    return false;
                }

                // The bank object is created only after the code is known to be valid. The line
                // size is copied to it because its own validation depends on the layout.
                InstanciaBancos(_Codigo_Banco);
                ((IBancos)oBancos).Tamanho_Linha = this._Tamanho_Linha;
                _Nome_Banco = ((IBancos)oBancos).Nome_Banco;

                //Verifica se a o banco implementado suporta o arquivo de retorno
                if (!((IBancos)oBancos).ValidaArquivo_Conciliacao(oArquivo))
                {
                    _ErroValidacaoRetorno = ((IBancos)oBancos).ErroValidacaoRetorno;
                    return false;
                }

                // The file date is taken from the header only for the two known sizes. Other sizes
                // keep whatever Data_Arquivo held before.
                if (linha.Length == 200)
                {
                    // In a 200-position header the date is DDMMYY at positions 94 to 99, and the
                    // century is fixed to 20. For example "150324" becomes "15/03/2024".
                    // Convert.ToDateTime reads it with the current culture, so day-before-month
                    // relies on that culture.
                    Data_Arquivo = Convert.ToDateTime(linha.Substring(94, 2) + "/" + linha.Substring(96, 2) + "/20" + linha.Substring(98, 2));
                }
                else if (linha.Length == 240)
                {
                    // In a 240-position header the date is DDMMYYYY at positions 143 to 150. For
                    // example "15032024" becomes "15/03/2024".
                    Data_Arquivo = Convert.ToDateTime(linha.Substring(143, 2) + "/" + linha.Substring(145, 2) + "/" + linha.Substring(147, 4));
                }

                return true;
            }
            catch (GoException Ex)
            {
                // Each custom exception type is rethrown as the same type with only its message,
                // so callers can still tell operational errors from others.
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                oReader.Close();
                oReader.Dispose();
            }
        }

        /// <summary>
        /// Le os dados do arquivo de conciliação bancária
        /// </summary>
        /// <param name="Arquivo">Arquivo de conciliação bancária</param>
        /// <returns>DataSet com os dados do arquivo</returns>
        public DataSet LerArquivo_Conciliacao(System.IO.Stream Arquivo, int Tam_Reg)
        {
            try
            {
                // Relies on _Codigo_Banco having been set by an earlier ValidaArquivo_Conciliacao
                // call on this instance.
                InstanciaBancos(_Codigo_Banco);

                // Unknown or unset codes leave no implementation, so this is reported as an
                // operational error instead of failing on the cast.
                if (oBancos == null)
                    throw new GoExceptionOperacional("Não foi possível identificar o código do banco");

                _Nome_Banco = ((IBancos)oBancos).Nome_Banco;

                return ((IBancos)oBancos).LerArquivo_Conciliacao(Arquivo, Tam_Reg);
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Lê os dados do header do arquivo de retorno
        /// </summary>
        /// <param name="linha">Linha do registro header</param>
        protected void LerBancoRet_Conciliacao(string linha)
        {
            string codbanco = string.Empty;

            // A 200-position header carries the bank code at positions 76 to 78. Every other
            // length reads it from the first three characters.
            codbanco = (linha.Length == 200) ? linha.Substring(76, 3) : linha.Substring(0, 3);

            int cod = 0;
            // When parsing fails, cod stays 0, which callers treat as "bank not identified".
            Int32.TryParse(codbanco, out cod);
            _Codigo_Banco = cod;
        }
      

        /// <summary>
        /// Retorna um dicionário com os tipos de cobrança
        /// </summary>      
        public Dictionary<string,string> Tipos_Cobranca()
        {
            // The list is built once per instance and reused afterwards. Keys are the display
            // texts and values are the type codes. The codes are not contiguous: 69 and 72 are
            // absent, and 99 means undefined.
            if (_Tipos_Cobranca == null)
            {
                _Tipos_Cobranca = new Dictionary<string, string>();
                this._Tipos_Cobranca.Add("0 - Em carteira", "0");
                this._Tipos_Cobranca.Add("1 - Bradesco(C.E.B) Carteira 9", "1");
                this._Tipos_Cobranca.Add("2 - Itaú", "2");
                this._Tipos_Cobranca.Add("3 - Safra", "3");
                this._Tipos_Cobranca.Add("4 - Santander", "4");
                this._Tipos_Cobranca.Add("5 - Banco Nacional", "5");
                this._Tipos_Cobranca.Add("6 - Boa Vista", "6");
                this._Tipos_Cobranca.Add("7 - HSBC", "7");
                this._Tipos_Cobranca.Add("8 - B.C.N.", "8");
                this._Tipos_Cobranca.Add("9 - Banco do Brasil(carteira 18)", "9");
                this._Tipos_Cobranca.Add("10 - Noroeste", "10");
                this._Tipos_Cobranca.Add("11 - Unibanco", "11");
                this._Tipos_Cobranca.Add("12 - Banco Mercantil de Descontos", "12");
                this._Tipos_Cobranca.Add("13 - Banco Real", "13");
                this._Tipos_Cobranca.Add("14 - Banco Bandeirantes", "14");
                this._Tipos_Cobranca.Add("15 - Bradesco (Tele Receb) Carteira 6", "15");
                this._Tipos_Cobranca.Add("16 - Banco Itamarati", "16");
                this._Tipos_Cobranca.Add("17 - Econômico/Excel", "17");
                this._Tipos_Cobranca.Add("18 - Banco Cidade", "18");
                this._Tipos_Cobranca.Add("19 - Unibanco", "19");
                this._Tipos_Cobranca.Add("20 - Banco Fenícia", "20");
                this._Tipos_Cobranca.Add("21 - Sudameris", "21");
                this._Tipos_Cobranca.Add("22 - Banco ItauBank - sem registro", "22");
                this._Tipos_Cobranca.Add("23 - Santader(Banco Geral)", "23");
                this._Tipos_Cobranca.Add("24 - B.F.B.", "24");
                this._Tipos_Cobranca.Add("25 - América do Sul", "25");
                this._Tipos_Cobranca.Add("26 - Mercantil do Brasil", "26");
                this._Tipos_Cobranca.Add("27 - Banestado", "27");
                this._Tipos_Cobranca.Add("28 - Banco das Nações", "28");
                this._Tipos_Cobranca.Add("29 - C.E.F.", "29");
                this._Tipos_Cobranca.Add("30 - Nossa Caixa", "30");
                this._Tipos_Cobranca.Add("31 - Banespa", "31");
                this._Tipos_Cobranca.Add("32 - Finasa", "32");
                this._Tipos_Cobranca.Add("33 - Bradesco Carteira 7", "33");
                this._Tipos_Cobranca.Add("34 - Banco de Brasília", "34");
                this._Tipos_Cobranca.Add("35 - Citibank", "35");
                this._Tipos_Cobranca.Add("36 - Banco do Brasil(carteira 17)", "36");
                this._Tipos_Cobranca.Add("37 - Mercantil SP - Finasa(Cart. 27)", "37");
                this._Tipos_Cobranca.Add("38 - Mercantil SP - Finasa(Cart. 01)", "38");
                this._Tipos_Cobranca.Add("39 - BCN(Cart. 1 - Reg)", "39");
                this._Tipos_Cobranca.Add("40 - Banespa - Cobrança Registrada", "40");
                this._Tipos_Cobranca.Add("41 - Itaú - Cob. Registrada - Cart. 109", "41");
                this._Tipos_Cobranca.Add("42 - Banco do Brasil(carteira 11)", "42");
                this._Tipos_Cobranca.Add("43 - Banco Alfa(carteira 2)", "43");
                this._Tipos_Cobranca.Add("44 - Banco Santander Meridional", "44");
                this._Tipos_Cobranca.Add("45 - Banco Real - Registrada", "45");
                this._Tipos_Cobranca.Add("46 - ItaúBank - Cobrança rápida", "46");
                this._Tipos_Cobranca.Add("47 - Santader(carteira 3)", "47");
                this._Tipos_Cobranca.Add("48 - Banco Indusval", "48");
                this._Tipos_Cobranca.Add("49 - BESC", "49");
                this._Tipos_Cobranca.Add("50 - Banco do Noroeste", "50");
                this._Tipos_Cobranca.Add("51 - Sudameris(Banco Real)", "51");
                this._Tipos_Cobranca.Add("52 - Safra(Carteira 01 - Registrada)", "52");
                this._Tipos_Cobranca.Add("53 - Banestes", "53");
                this._Tipos_Cobranca.Add("54 - Banrisul", "54");
                this._Tipos_Cobranca.Add("55 - Bradesco - Carteira 02", "55");
                this._Tipos_Cobranca.Add("56 - Banese", "56");
                this._Tipos_Cobranca.Add("57 - Banif - Carteira 07", "57");
                this._Tipos_Cobranca.Add("58 - Santander Banespa(Carteira 102)", "58");
                this._Tipos_Cobranca.Add("59 - Banco ABC", "59");
                this._Tipos_Cobranca.Add("60 - Bancoob(Carteira 1)", "60");
                this._Tipos_Cobranca.Add("61 - Nossa Caixa - Carteira 06", "61");
                this._Tipos_Cobranca.Add("62 - SICREDI - Carteira 1", "62");
                this._Tipos_Cobranca.Add("63 - BicBanco - Carteira 9", "63");
                this._Tipos_Cobranca.Add("64 - Luso Brasileiro - Carteira 3", "64");
                this._Tipos_Cobranca.Add("65 - IXBEVIK -  Carteiras 1 e 18", "65");
                this._Tipos_Cobranca.Add("66 - Rendimento - Carteira 4", "66");
                this._Tipos_Cobranca.Add("67 - UNICRED - Carteira 06", "67");
                this._Tipos_Cobranca.Add("68 - Bank of America - Carteira 06", "68");
                this._Tipos_Cobranca.Add("70 - Unicred Cooperativa", "70");
                this._Tipos_Cobranca.Add("71 - Crefisa - Carteira 110", "71");
                this._Tipos_Cobranca.Add("73 - PJBank", "73");
                this._Tipos_Cobranca.Add("74 - Safra(Carteira 02 - Registrada)", "74");
                this._Tipos_Cobranca.Add("99 - Não definido", "99");

            }
            return this._Tipos_Cobranca;
        }
        #endregion


        #region RETORNO COBRANCA


        /// <summary>
        /// Valida um arquivo de retorno com registros de 240 ou 400 posições. Arquivos de retorno CNAB240 de PIX QrCode devem ser validados no método Valida_Retorno_PIX_QRCode.
        /// </summary>
        /// <param name="arquivo">String contendo o conteúdo do arquivo de retorno a ser validado</param>
        /// <returns>Se o arquivo é válido ou não</returns>
        public bool ValidaRetornoCobranca(string arquivo)
        {
            // Encoding.Default is the system ANSI code page. Text passed through here is turned
            // into bytes with that page and decoded again by the StreamReader below.
            System.IO.Stream stream = new System.IO.MemoryStream(System.Text.Encoding.Default.GetBytes(arquivo));
            return ValidaRetornoCobranca(stream);
        }

        /// <summary>
        /// Valida um arquivo de retorno com registros de 240 ou 400 posições (débito automático e cobrança). Arquivos de retorno CNAB240 de PIX QrCode devem ser validados no método Valida_Retorno_PIX_QRCode.
        /// </summary>
        /// <param name="oArquivo">Stream do arquivo de retorno a ser validado</param>
        /// <returns>Se o arquivo é válido ou não</returns>
        public bool ValidaRetornoCobranca(System.IO.Stream oArquivo)
        {
            // Rewinds so that both this header read and the bank's own validation start from the
            // beginning of the stream.
            oArquivo.Position = 0;
            StreamReader oReader = new StreamReader(oArquivo);
            try
            {
                if (oReader.EndOfStream)
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é um arquivo de retorno de cobrança válido.";
                    return false;
                }

                string linha = oReader.ReadLine();
                _Tamanho_Linha = linha.Length;

                // Rejects a blank first line before Pega_Banco, which would otherwise find no
                // layout and return 0 anyway.
                if (_Tamanho_Linha == 0)
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é um arquivo de retorno de cobrança válido.";
                    return false;
                }

                //Pega o código do banco
                Pega_Banco(linha);

                // Pega_Banco has already called InstanciaBancos. A non-zero code that no bank
                // class handles still leaves oBancos null.
                if (_Codigo_Banco == 0 || oBancos == null)
                {
                    _ErroValidacaoRetorno = "Arquivo de retorno de cobrança não é válido ou não está implementado. Não foi possível obter o código do banco";
                    return false;
                }

                //Verifica se a o banco implementado suporta o arquivo de retorno
                ((IBancos)oBancos).Tamanho_Linha = this._Tamanho_Linha;
                // The bank implementation re-reads the stream to check that every record fits its
                // layout. Its error text is copied out when it rejects the file.
                if (!((IBancos)oBancos).Valida_Arq_Retorno(oArquivo))
                {
                    _ErroValidacaoRetorno = ((IBancos)oBancos).ErroValidacaoRetorno;
                    return false;
                }

                // .Value throws when the bank cannot read a date from the header, and that
                // exception is rethrown as a plain Exception.
                _Data_Arquivo = ((IBancos)oBancos).Pega_Data_Arquivo(linha).Value;

                // The credit date is optional. When the bank finds none, the value from an earlier
                // file stays in _Data_Credito.
                DateTime? datacredito = ((IBancos)oBancos).Pega_Data_Credito(oArquivo);
                if (datacredito.HasValue)
                    _Data_Credito = datacredito.Value;

                _Nome_Banco = ((IBancos)oBancos).Nome_Banco;

                return true;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                oReader.Close();
                oReader.Dispose();
            }
        }

        /// <summary>
        /// Pega o código do banco, válido para arquivos de retorno com registros de 240 ou 400 posições (débito automático e cobrança). Leitura de arquivos de PIX QrCode (Itaú) deve usar o método Pega_Banco_PIX_QRCode
        /// </summary>
        /// <param name="linha"></param>
        protected void Pega_Banco(string linha)
        {
            string valor = string.Empty;

            // Only sizes 400 and 240 are recognised. Any other size leaves valor empty, which
            // parses to 0.
            if (_Tamanho_Linha == 400)
                valor = linha.Substring(76, 3);
            else if (_Tamanho_Linha == 240)
            {
                // In a 240-position header the bank code is the first field.
                valor = linha.Substring(0, 3);             
            }

            int banco = 0;
            Int32.TryParse(valor, out banco);
            _Codigo_Banco = banco;
           
            // The bank instance is created here, so callers can use oBancos right after this call.
            InstanciaBancos(banco);
        }


        /// <summary>
        /// Le os dados de um arquivo de retorno, não se aplica ao arquivo CNAB240 do Itaú de PIX QrCode
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno em formato de string</param>
        /// <returns>DataSet com os registros informados no arquivo de retorno</returns>
        public DataSet LerRetornoCobranca(string Arquivo)
        {
            StringBuilder sArquivo = new StringBuilder(Arquivo);
            return LerRetornoCobranca(sArquivo);
        }

        /// <summary>
        /// Le os dados em um arquivo em formato Stream, válido para arquivos de retorno com registros de 240 ou 400 posições. Não se aplica ao arquivo CNAB240 do Itaú de PIX QrCode
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno em formato Stream</param>
        /// <returns>DataSet com os registros informados no arquivo de retorno</returns>
        public DataSet LerRetornoCobranca(System.IO.Stream Arquivo)
        {
            // Reads from the stream's current position without rewinding it. The reader is not
            // closed here.
            StringBuilder sArquivo = new StringBuilder((new StreamReader(Arquivo)).ReadToEnd());
            return LerRetornoCobranca(sArquivo);
        }

        /// <summary>
        /// Processa as transações informadas para geração de baixa. Válido para arquivos de retorno com registros de 240 ou 400 posições. Não se aplica ao arquivo CNAB240 do Itaú de PIX QrCode
        /// </summary>
        /// <param name="TransacoesRetorno">Transações extraídas do arquivo de retorno</param>
        /// <returns>DataSet com os registros de baixa</returns>
        public DataSet LerRetornoCobranca(DataRow[] TransacoesRetorno)
        {
            DataSet ds = null;
            try
            {
                // Uses the code, dates and line size left by an earlier successful
                // ValidaRetornoCobranca on this same instance. The dataset is new on every call,
                // so results from earlier files do not mix.
                InstanciaBancos(_Codigo_Banco);

                ((IBancos)oBancos).Data_Arquivo = this.Data_Arquivo;
                ((IBancos)oBancos).Data_Credito = this.Data_Credito;
                ((IBancos)oBancos).Tamanho_Linha = this.Tamanho_Linha;
                ((IBancos)oBancos).odsBaixa = Cria_DataSet_Cobranca();
                ds = ((IBancos)oBancos).LerRetornoCobranca(TransacoesRetorno);

                return ds;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                // The returned DataSet is disposed before the caller uses it. Its tables and rows
                // remain readable, because disposing a DataSet does not clear them.
                if (ds != null)
                    ds.Dispose();
            }
        }

        /// <summary>
        /// Método privado que le os dados e processa as transações registradas em arquivo de retorno.
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno em formato de string</param>      
        /// <returns>DataSet com os registros informados no arquivo de retorno</returns>
        private DataSet LerRetornoCobranca(StringBuilder Arquivo)
        {
            DataSet ds = null;
            try
            {
                InstanciaBancos(_Codigo_Banco);

                ((IBancos)oBancos).Data_Arquivo = this.Data_Arquivo;
                ((IBancos)oBancos).Data_Credito = this.Data_Credito;
                ((IBancos)oBancos).Tamanho_Linha = this.Tamanho_Linha;
                ((IBancos)oBancos).odsBaixa = Cria_DataSet_Cobranca();
                // The bank fills the odsBaixa dataset created just above and returns it.
                ds = ((IBancos)oBancos).LerRetornoCobranca(Arquivo);

                return ds;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                if (ds != null)
                    ds.Dispose();
            }
        }
     
        /// <summary>
        /// Método construtor do DataSet de baixas. Válido para arquivos de retorno com registros de 240 ou 400 posições. Não se aplica ao arquivo CNAB240 do Itaú de PIX QrCode
        /// </summary>
        /// <returns>DataSet com os registros de baixa</returns>
        private DataSet Cria_DataSet_Cobranca()
        {
            // The table names and column names below form the contract the bank implementations
            // write to. Renaming any of them affects every bank.
            DataSet ds = new DataSet();
            //Cria a tabela de transações
            DataTable tbRetorno = new DataTable();
            tbRetorno.TableName = "transacao";
            tbRetorno.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("idArquivos_Retorno", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("Tipo_Ficha", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("Titulo", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("Valor", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Desconto", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Abatimento", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Multa", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Tarifa", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Data_Pagto", System.Type.GetType("System.DateTime"));
            tbRetorno.Columns.Add("Data_Credito", System.Type.GetType("System.DateTime"));
            tbRetorno.Columns.Add("Conta_Corrente", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Codigo_Cedente", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Agencia_CC", System.Type.GetType("System.String"));
            // Id numbers start at 1 and go up by 1 per row added to this table.
            tbRetorno.Columns[0].AutoIncrement = true;
            tbRetorno.Columns[0].AutoIncrementStep = 1;
            tbRetorno.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbRetorno);
            //Cria a tabela de resumo
            DataTable tbResumo = new DataTable();
            tbResumo.TableName = "Resumo";
            tbResumo.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("idArquivos_Retorno", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Data_Arquivo", System.Type.GetType("System.DateTime"));
            tbResumo.Columns.Add("Data_Credito", System.Type.GetType("System.DateTime"));
            tbResumo.Columns.Add("Transacoes", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Qtde_Entradas", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Valor_Entradas", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Qtde_Liquidacoes", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Valor_Liquidacoes", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Qtde_Rejeicoes", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Tarifa", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Banco", System.Type.GetType("System.String"));
            // The _17 columns are kept as separate totals next to the general liquidation totals.
            tbResumo.Columns.Add("Qtde_Liquidacoes_17", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Valor_Liquidacoes_17", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Eliminados", System.Type.GetType("System.Int32"));
            tbResumo.Columns[0].AutoIncrement = true;
            tbResumo.Columns[0].AutoIncrementStep = 1;
            tbResumo.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbResumo);
            //Cria a tabela de registros rejeitados
            DataTable tbRegRejeitados = new DataTable();
            tbRegRejeitados.TableName = "Registros_Rejeitados";
            tbRegRejeitados.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRegRejeitados.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbRegRejeitados.Columns.Add("Tipo_Ocorrencia", System.Type.GetType("System.String"));
            tbRegRejeitados.Columns.Add("Ocorrencia", System.Type.GetType("System.String"));
            tbRegRejeitados.Columns[0].AutoIncrement = true;
            tbRegRejeitados.Columns[0].AutoIncrementStep = 1;
            tbRegRejeitados.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbRegRejeitados);
            //Cria a tabela de Titulos
            DataTable tbTitulos = new DataTable();
            tbTitulos.TableName = "Titulos";
            tbTitulos.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbTitulos.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbTitulos.Columns.Add("Titulo", System.Type.GetType("System.String"));
            tbTitulos.Columns.Add("Tipo_Ficha", System.Type.GetType("System.Int32"));
            tbTitulos.Columns[0].AutoIncrement = true;
            tbTitulos.Columns[0].AutoIncrementStep = 1;
            tbTitulos.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbTitulos);
            // Cria quantidade de ocorrencias
            DataTable tbOcorrencias = new DataTable();
            tbOcorrencias.TableName = "Ocorrencias";
            // In this table codigo is numeric. In the direct debit table below it is text, because
            // those codes may not be numeric.
            tbOcorrencias.Columns.Add("codigo", System.Type.GetType("System.Int32"));
            tbOcorrencias.Columns.Add("ocorrencia", System.Type.GetType("System.String"));
            tbOcorrencias.Columns.Add("qtde", System.Type.GetType("System.Int32"));
            tbOcorrencias.Columns.Add("Valor", System.Type.GetType("System.Decimal"));
            ds.Tables.Add(tbOcorrencias);
            // Cria quantidade de ocorrencias
            DataTable tbOcorrenciasDA = new DataTable();
            tbOcorrenciasDA.TableName = "OcorrenciasDebAutomatico";
            tbOcorrenciasDA.Columns.Add("codigo", System.Type.GetType("System.String"));
            tbOcorrenciasDA.Columns.Add("ocorrencia", System.Type.GetType("System.String"));
            tbOcorrenciasDA.Columns.Add("qtde", System.Type.GetType("System.Int32"));
            tbOcorrenciasDA.Columns.Add("Valor", System.Type.GetType("System.Decimal"));
            ds.Tables.Add(tbOcorrenciasDA);
            //Cria a tabela de Recibos
            DataTable tbRecibos = new DataTable();
            tbRecibos.TableName = "Recibos";
            tbRecibos.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRecibos.Columns.Add("Lancto", System.Type.GetType("System.Int32"));
            tbRecibos.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbRecibos.Columns.Add("Valor", System.Type.GetType("System.Decimal"));
            tbRecibos.Columns.Add("Data_Pagto", System.Type.GetType("System.DateTime"));
            tbRecibos.Columns.Add("ocorrencia", System.Type.GetType("System.String"));
            tbRecibos.Columns.Add("Auxiliar", System.Type.GetType("System.Int32"));
            ds.Tables.Add(tbRecibos);
            //Cria a tabela de registros rejeitados
            DataTable tbRegBaixasRejeitadas = new DataTable();
            tbRegBaixasRejeitadas.TableName = "Baixas_Rejeitadas";
            tbRegBaixasRejeitadas.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRegBaixasRejeitadas.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbRegBaixasRejeitadas.Columns.Add("Tipo_Ocorrencia", System.Type.GetType("System.String"));
            tbRegBaixasRejeitadas.Columns.Add("Ocorrencia", System.Type.GetType("System.String"));
            tbRegBaixasRejeitadas.Columns[0].AutoIncrement = true;
            tbRegBaixasRejeitadas.Columns[0].AutoIncrementStep = 1;
            tbRegBaixasRejeitadas.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbRegBaixasRejeitadas);
            //Cria a tabela de EntradaConfirmadaAnalitica
            DataTable tbEntradaConfirmadaAnalitica = new DataTable();
            tbEntradaConfirmadaAnalitica.TableName = "EntradaConfirmadaAnalitica";
            tbEntradaConfirmadaAnalitica.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbEntradaConfirmadaAnalitica.Columns.Add("valor", System.Type.GetType("System.Decimal"));
            tbEntradaConfirmadaAnalitica.Columns.Add("Tipo_Ocorrencia", System.Type.GetType("System.String"));
            ds.Tables.Add(tbEntradaConfirmadaAnalitica);        

            return ds;
        }

        #endregion

        #region REMESSA DE COBRANCA

        /// <summary>
        /// Gera um arquivo de remessa de cobrança com registros de 240 ou 400 posições. Geração de remessa de pagamento PIX QrCode (Itaú) deve usar o método Montar_Arquivo_Remessa_PIX_QRCode
        /// </summary>
        /// <param name="Movimento">DataSet com os dados do movimento</param>
        /// <returns>Lista com os arquivos de remessa gerados (DataSet passado por referência na variável Movimento)</returns>
        public List<System.Text.StringBuilder> Montar_Arquivo_Cobranca(DataSet Movimento)
        {
            // The result holds one remessa per header that has at least one billable receipt.
            // Headers with none add nothing, so the list can be empty.
            StringBuilder sRemessa;
            List<System.Text.StringBuilder> sRemessas = new List<StringBuilder>();
            int id_Header = 0;
            // Selects only non-exempt receipts. ISNULL treats a missing debito_automatico flag as
            // 0, so receipts with no flag are included.
            string sql_filtro = "id_Header = {0} AND isento = 0 AND ISNULL(debito_automatico, 0) = 0";

            try
            {

                foreach (DataRow oHeader in Movimento.Tables["Headers"].Rows)
                {
                    id_Header = Convert.ToInt32(oHeader["id"]);

                    // This count only decides whether the header gets a file. Which receipts go
                    // into it is decided by the bank implementation.
                    if (Movimento.Tables["Recibos"].Select(String.Format(sql_filtro, id_Header)).Length > 0)
                    {
                        //Instancia a classe do banco
                        _Codigo_Banco = Convert.ToInt32(oHeader["codigo_banco"]);
                        InstanciaBancos(_Codigo_Banco);

                        // Movimento is passed by reference, and the bank implementation may update
                        // its rows while building the file.
                        sRemessa = ((IRemessaCobranca)oBancos).Gerar_Remessa_Cobranca(ref Movimento, id_Header);
                        sRemessas.Add(sRemessa);
                        // Cleared after each header so that the next header always gets a fresh
                        // instance of its own bank.
                        oBancos = null;
                    }
                }

                return sRemessas;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }


        /// <summary>
        /// Gera um dicionário para os bancos que possuem implementação para remessa de cobrança
        /// </summary>
        /// <returns>Dictionary com chave string = nome do banco e valor string = código do banco</returns>
        public Dictionary<string, string> BcosRemessaCobranca()
        {
            return BcosRemessaCobrancaImpl(false);
        }

        public Dictionary<string, string> BcosRemessaCobrancaOpc()
        {
            return BcosRemessaCobrancaImpl(true);
        }

        private Dictionary<string, string> BcosRemessaCobrancaImpl(bool OpcaoTodos)
        {
            Dictionary<string, string> bancos = new Dictionary<string, string>();

            if (OpcaoTodos)
                bancos.Add("Todos", "0");

            // Values keep the leading zeros as shown ("001"). Convert them to int before passing
            // them to methods that take a code.
            bancos.Add("001 - Banco do Brasil", "001");
            bancos.Add("021 - Banestes", "021");
            bancos.Add("033 - Santander", "033");
            bancos.Add("041 - Banrisul", "041");
            bancos.Add("047 - Banese", "047");
            bancos.Add("069 - Crefisa", "069");
            bancos.Add("070 - Brasília", "070");
            bancos.Add("085 - Ixbevik", "085");
            bancos.Add("087 - Unicred", "087");
            bancos.Add("104 - Caixa", "104");
            bancos.Add("136 - Unicred Cooperativa", "136");
            bancos.Add("218 - BS2", "218");
            bancos.Add("237 - Bradesco", "237");
            bancos.Add("301 - PJBank", "301");
            bancos.Add("341 - Itaú", "341");
            bancos.Add("389 - Mercantil", "389");
            bancos.Add("399 - HSBC", "399");
            bancos.Add("422 - Safra", "422");
            bancos.Add("481 - SUPERLÓGICA SCD S.A.", "481");
            bancos.Add("707 - Daycoval", "707");
            bancos.Add("748 - Sicredi", "748");
            bancos.Add("755 - Bank of America", "755");
            bancos.Add("756 - Sicoob", "756");
            bancos.Add("5250 - Fitbank", "5250");
            bancos.Add("5251 - Zemobank", "5251");
            return bancos;
        }

        /// <summary>
        /// Gera um dicionário para as carteiras do banco que possuem implementação para geração de arquivo de cobrança (remessa)
        /// </summary>
        /// <returns>Dictionary com chave string = nome da carteira e valor string = código da carteira</returns>
        public Dictionary<string, string> CarteirasRemessaCobrancaImpl(string banco)
        {
            // "001" becomes 1. Non-numeric text throws a FormatException. A bank with no entry
            // below returns an empty dictionary.
            int codBanco = Convert.ToInt32(banco);

            Dictionary<string, string> carteiras = new Dictionary<string, string>();

            if (codBanco == 1)
            {
                carteiras.Add("17", "17");
            }
            else if (codBanco == 21)
            {
                carteiras.Add("011", "011");
            }
            else if (codBanco == 33)
            {
                // "Todas" with code "0" is offered only for banks that have more than one wallet.
                carteiras.Add("Todas", "0");
                carteiras.Add("101", "101");
                carteiras.Add("102 (impr. banco)", "102");
            }
            else if (codBanco == 41)
            {
                carteiras.Add("1", "1");
            }
            else if (codBanco == 47)
            {
                carteiras.Add("2", "2");
            }
            else if (codBanco == 69)
            {
                carteiras.Add("110", "110");
            }
            else if (codBanco == 70)
            {
                // This bank has a single entry whose key and value are both the empty string.
                carteiras.Add("", "");
            }
            else if (codBanco == 85)
            {
                carteiras.Add("Todas", "0");
                carteiras.Add("1", "1");
                carteiras.Add("18", "18");
            }
            else if (codBanco == 87)
            {
                carteiras.Add("09", "09");
            }
            else if (codBanco == 104)
            {
                carteiras.Add("Todas", "0");
                carteiras.Add("CR", "CR");
                carteiras.Add("RG", "RG");
            }
            else if (codBanco == 136)
            {
                carteiras.Add("021", "021");
            }
            else if (codBanco == 218)
            {
                carteiras.Add("21", "21");
            }
            else if (codBanco == 237)
            {
                carteiras.Add("Todas", "0");
                carteiras.Add("02", "02");
                carteiras.Add("09", "09");
                carteiras.Add("19", "19");
            }
            else if (codBanco == 341)
            {
                carteiras.Add("Todas", "0");
                carteiras.Add("109", "109");
                carteiras.Add("112", "112");
            }
            else if (codBanco == 389)
            {
                carteiras.Add("01", "01");
            }
            else if (codBanco == 399)
            {
                carteiras.Add("CE", "CE");
                carteiras.Add("CSB", "CSB");
            }
            else if (codBanco == 422)
            {
                carteiras.Add("1", "1");
            }
            else if (codBanco == 748)
            {
                carteiras.Add("1", "1");
            }
            else if (codBanco == 755)
            {
                carteiras.Add("Todas", "0");
                carteiras.Add("02", "02");
                carteiras.Add("06", "06");
            }
            else if (codBanco == 756)
            {
                carteiras.Add("1", "1");
            }
            else if (codBanco == 5250)
            {
                carteiras.Add("01", "01");
            }
            else if (codBanco == 5251)
            {
                carteiras.Add("500", "500");
            }


            return carteiras;
        }

        /// <summary>
        /// Retorna os recibos remetidos em um arquivo de remessa de cobrança. Válido para arquivos com registros de 240 ou 400 posições. Geração de arquivo de PIX QrCode (Itaú) deve usar o método Recibos_PIX_QRCode
        /// </summary>
        /// <param name="arq_remessa">Arquivo de remessa em formato de string</param>
        /// <returns>Objeto contendo os recibos remetidos</returns>
        public object Recibos_Remetidos(string arq_remessa)
        {
            // When the text has no lines, this plain object is returned and no bank is
            // instantiated.
            object retorno = new object();

            string linha = null;
            StringReader sr = new StringReader(arq_remessa);
            linha = sr.ReadLine();
            if (linha != null)
            {
                int tamanho = linha.Length;
                // 400-position files carry the bank code at positions 76 to 78. TryParse writes 0
                // into the field when it fails.
                if (tamanho == 400)
                    Int32.TryParse(linha.Substring(76, 3), out _Codigo_Banco);
                else if (tamanho == 240)
                {
                    Int32.TryParse(linha.Substring(0, 3), out _Codigo_Banco);
                    // A 240-position file whose header shows code 001 but has "IXBEVIK" at
                    // positions 102 to 107 is handled by the Ixbevik class (85).
                    if (_Codigo_Banco == 1 && linha.Substring(102, 6) == "IXBEVIK")
                        _Codigo_Banco = 85;
                }
                else if (tamanho == 39)
                    _Codigo_Banco = 0070;
                else
                    throw new Exception("Arquivo de remessa inválido");
                
                InstanciaBancos(_Codigo_Banco);
                retorno = ((IRemessaCobranca)oBancos).Recibos_Remetidos(arq_remessa);
            }

            return retorno;
        }
        #endregion

        #region COBRANÇA ONLINE
        /// <summary>
        /// Gera uma ficha de compensação a partir dos dados passados como parâmetro
        /// </summary>
        /// <param name="conta">DataRow com os dados da conta corrente para geração do título</param>
        /// <param name="boleto">DataRow com os dados do boleto a ser gerado</param>
        public void CobrancaOnline(System.Data.DataRow conta, System.Data.DataRow boleto)
        {
            try
            {
                // The bank is chosen from the account row, so each call may use a different bank.
                _Codigo_Banco = Convert.ToInt32(conta["banco"]);

                InstanciaBancos(_Codigo_Banco);

                ((ICobrancaOnline)oBancos).CobrancaOnline(conta, boleto);

                // The error code and description are copied out before the instance is dropped.
                // They stay available through CO_Cod_Erro and CO_Descr_Erro until the next call.
                _co_cod_erro = ((ICobrancaOnline)oBancos).CO_Cod_Erro();
                _co_descr_erro = ((ICobrancaOnline)oBancos).CO_Descr_Erro();

                // Cleared so that no later call reuses this bank instance by accident.
                oBancos = null;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// These hold the result of the most recent CobrancaOnline call only.
        /// </summary>
        private string _co_cod_erro = string.Empty;
        private string _co_descr_erro = string.Empty;

        /// <summary>
        /// Código de erro da cobrança online
        /// </summary>
        public string CO_Cod_Erro() { return _co_cod_erro; }

        /// <summary>
        /// Descrição de erro da cobrança online
        /// </summary>
        public string CO_Descr_Erro() { return _co_descr_erro; }




        #region REMESSA de Boletos PIX QrCode

        /// <summary>
        /// Gera um arquivo de remessa no formato CNAB240 de pagamentos PIX QrCode (Itaú) 
        /// </summary>
        /// <param name="Movimento">DataSet com os dados do movimento</param>
        /// <returns>Lista com os arquivos de remessa gerados (DataSet passado por referência na variável Movimento)</returns>
        public List<StringBuilder> Montar_Arquivo_Remessa_PIX_QRCode(DataSet Movimento)
        {
            StringBuilder sRemessa;
            List<System.Text.StringBuilder> sRemessas = new List<StringBuilder>();
            int id_Header = 0;
            // Unlike the billing remessa, every receipt of the header counts here, including
            // exempt and direct-debit ones.
            string sql_filtro = "id_Header = {0}";

            try
            {

                foreach (DataRow oHeader in Movimento.Tables["Headers"].Rows)
                {
                    id_Header = Convert.ToInt32(oHeader["id"]);

                    // Headers without receipts produce no file.
                    if (Movimento.Tables["Recibos"].Select(String.Format(sql_filtro, id_Header)).Length > 0)
                    {
                        //Instancia a classe do banco
                        _Codigo_Banco = Convert.ToInt32(oHeader["codigo_banco"]);
                        InstanciaBancos(_Codigo_Banco);

                        // The bank implementation may update Movimento while building the PIX
                        // remessa.
                        sRemessa = ((ICobrancaPixQRCode)oBancos).Gerar_Remessa_PIX_QRCode(ref Movimento, id_Header);
                        sRemessas.Add(sRemessa);
                        oBancos = null;
                    }
                }

                return sRemessas;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Gera um dicionário para os bancos que possuem implementação para remessa de pagamentos PIX QrCode no formato CNAB240
        /// </summary>
        /// <returns>Dictionary com chave string = nome do banco e valor string = código do banco</returns>
        public Dictionary<string, string> Bcos_Remessa_PIX_QRCode()
        {
            return Bcos_Remessa_PIX_QRCode_Impl(false);
        }

        public Dictionary<string, string> Bcos_Remessa_PIX_QRCode_Opc()
        {
            return Bcos_Remessa_PIX_QRCode_Impl(true);
        }

        private Dictionary<string, string> Bcos_Remessa_PIX_QRCode_Impl(bool OpcaoTodos)
        {
            Dictionary<string, string> bancos = new Dictionary<string, string>();

            if (OpcaoTodos)
                bancos.Add("Todos", "0");

            // Only code 341 is listed here.
            bancos.Add("341 - Itaú", "341");
            return bancos;
        }

        /// <summary>
        /// Retorna os recibos remetidos em um arquivo PIX QrCode no formato CNAB240
        /// </summary>
        /// <param name="arq_remessa">Arquivo de remessa em formato de string</param>
        /// <returns>Objeto contendo os recibos remetidos</returns>
        public object Recibos_PIX_QRCode(string arq_remessa)
        {
            object retorno = new object();

            string linha = null;
            StringReader sr = new StringReader(arq_remessa);
            linha = sr.ReadLine();
            if (linha != null)
            {
                int tamanho = linha.Length;
                // Only 750-position files are accepted, and they are always handled as bank 341.
                if (tamanho == 750)
                    _Codigo_Banco = 341;
                else
                    throw new Exception("Arquivo de remessa inválido");

                InstanciaBancos(_Codigo_Banco);
                retorno = ((ICobrancaPixQRCode)oBancos).Recibos_PIX_QRCode(arq_remessa);
            }

            return retorno;
        }

        #endregion


        #region RETORNO de PIX QrCode

        /// <summary>
        /// Valida um arquivo de retorno de PIX QrCode no formato CNAB240
        /// </summary>
        /// <param name="arquivo">Conteúdo do arquivo que se deseja validar</param>
        /// <returns>Se o arquivo é válido ou não</returns>
        public bool Valida_Retorno_PIX_QRCode(string arquivo)
        {
            // Encoding.Default is the system ANSI code page, used for both the encoding here and
            // the decoding below.
            System.IO.Stream stream = new System.IO.MemoryStream(System.Text.Encoding.Default.GetBytes(arquivo));
            return Valida_Retorno_PIX_QRCode(stream);
        }

        /// <summary>
        /// Valida um arquivo de retorno de PIX QrCode no formato CNAB240
        /// </summary>
        /// <param name="oArquivo">Stream do arquivo de retorno a ser validado</param>
        /// <returns>Se o arquivo é válido ou não</returns>
        public bool Valida_Retorno_PIX_QRCode(System.IO.Stream oArquivo)
        {
            oArquivo.Position = 0;
            StreamReader oReader = new StreamReader(oArquivo);
            try
            {
                if (oReader.EndOfStream)
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é um arquivo de retorno de cobrança PIX válido.";
                    return false;
                }

                string linha = oReader.ReadLine();
                _Tamanho_Linha = linha.Length;

                //Pega o código do banco
                if (_Tamanho_Linha == 750) _Codigo_Banco = 341; 

                if (_Codigo_Banco == 0)
                {
                    _ErroValidacaoRetorno = "Arquivo de retorno de cobrança não é válido ou não está implementado. Não foi possível obter o código do banco";
                    return false;
                }

                InstanciaBancos(_Codigo_Banco);

                //Verifica se a o banco implementado suporta o arquivo de retorno
                ((IBancos)oBancos).Tamanho_Linha = this._Tamanho_Linha;
                // The bank checks the PIX layout of the whole stream. Its error text is copied out
                // when it rejects the file.
                if (!((IBancos)oBancos).Valida_Arq_Retorno_PIX(oArquivo))
                {
                    _ErroValidacaoRetorno = ((IBancos)oBancos).ErroValidacaoRetorno;
                    return false;
                }

                // .Value throws when the bank cannot read the date from the header.
                _Data_Arquivo = ((IBancos)oBancos).Pega_Data_ArqRetorno_PIX(linha).Value;
                _Nome_Banco = ((IBancos)oBancos).Nome_Banco;

                return true;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                oReader.Close();
                oReader.Dispose();
            }
        }

        /// <summary>
        /// Le os dados de um arquivo de retorno de PIX QrCode em formato CNAB240
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno em formato de string</param>
        /// <returns>DataSet com os registros informados no arquivo de retorno</returns>
        public DataSet LerRetorno_PIX_QRCode(string Arquivo)
        {
            StringBuilder sArquivo = new StringBuilder(Arquivo);
            return LerRetorno_PIX_QRCode(sArquivo);
        }

        /// <summary>
        /// Le os dados em um arquivo em formato Stream de PIX QrCode (CNAB240)
        /// Leitura de arquivos de outros bancos tem que fazer a leitura no método LerRetornoCobranca
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno em formato Stream</param>
        /// <returns>DataSet com os registros informados no arquivo de retorno</returns>
        public DataSet LerRetorno_PIX_QRCode(System.IO.Stream Arquivo)
        {
            StringBuilder sArquivo = new StringBuilder((new StreamReader(Arquivo)).ReadToEnd());
            return LerRetorno_PIX_QRCode(sArquivo);
        }

        /// <summary>
        /// Método privado que le os dados e processa as transações registradas em arquivo de retorno de PIX QrCode.
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno em formato de string</param>      
        /// <returns>DataSet com os registros informados no arquivo de retorno</returns>
        private DataSet LerRetorno_PIX_QRCode(StringBuilder Arquivo)
        {
            try
            {
                // Depends on Valida_Retorno_PIX_QRCode having set the code and date on this
                // instance. Unlike the billing path, no credit date is passed on.
                InstanciaBancos(_Codigo_Banco);

                ((IBancos)oBancos).Data_Arquivo = this.Data_Arquivo;
                ((IBancos)oBancos).Tamanho_Linha = this.Tamanho_Linha;
                ((IBancos)oBancos).odsBaixa = Cria_DataSet_PIX_QRCode();

                return ((IBancos)oBancos).LeituraRetorno_PIX_QRCode(Arquivo);
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Builds the dataset that the PIX return reader fills. It has separate tables for
        /// liquidations, confirmed, rejected and cancelled issues, plus a summary.
        /// </summary>
        private DataSet Cria_DataSet_PIX_QRCode()
        {
            DataSet ds = new DataSet();

            //Cria a tabela de transações
            DataTable tbRetorno = new DataTable();
            tbRetorno.TableName = "Liquidacoes";
            // Id numbers in every table here start at 1 and go up by 1.
            tbRetorno.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("idArquivos_Retorno", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("Tipo_Ficha", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("Titulo", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbRetorno.Columns.Add("Valor", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Desconto", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Abatimento", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Multa", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Juros", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Tarifa", System.Type.GetType("System.Decimal"));
            tbRetorno.Columns.Add("Data_Pagto", System.Type.GetType("System.DateTime"));
            tbRetorno.Columns.Add("Data_Credito", System.Type.GetType("System.DateTime"));
            tbRetorno.Columns.Add("Conta_Corrente", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Codigo_Cedente", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Agencia_CC", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Cod_Ocorrencia", System.Type.GetType("System.String"));
            tbRetorno.Columns.Add("Desc_Ocorrencia", System.Type.GetType("System.String"));
            tbRetorno.Columns[0].AutoIncrement = true;
            tbRetorno.Columns[0].AutoIncrementStep = 1;
            tbRetorno.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbRetorno);

            //Cria a tabela de registros confirmados
            DataTable tbRegEmissoesConfirmadas = new DataTable();
            tbRegEmissoesConfirmadas.TableName = "Emissoes_Confirmadas";
            tbRegEmissoesConfirmadas.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRegEmissoesConfirmadas.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            // Link_Pix is present only for confirmed issues.
            tbRegEmissoesConfirmadas.Columns.Add("Link_Pix", System.Type.GetType("System.String"));
            tbRegEmissoesConfirmadas.Columns.Add("Cod_Ocorrencia", System.Type.GetType("System.String"));
            tbRegEmissoesConfirmadas.Columns.Add("Desc_Ocorrencia", System.Type.GetType("System.String"));
            tbRegEmissoesConfirmadas.Columns[0].AutoIncrement = true;
            tbRegEmissoesConfirmadas.Columns[0].AutoIncrementStep = 1;
            tbRegEmissoesConfirmadas.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbRegEmissoesConfirmadas);

            //Cria a tabela de registros rejeitados
            DataTable tbRegEmissoesRejeitadas = new DataTable();
            tbRegEmissoesRejeitadas.TableName = "Emissoes_Rejeitadas";
            tbRegEmissoesRejeitadas.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRegEmissoesRejeitadas.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbRegEmissoesRejeitadas.Columns.Add("Cod_Ocorrencia", System.Type.GetType("System.String"));
            tbRegEmissoesRejeitadas.Columns.Add("Desc_Ocorrencia", System.Type.GetType("System.String"));
            tbRegEmissoesRejeitadas.Columns[0].AutoIncrement = true;
            tbRegEmissoesRejeitadas.Columns[0].AutoIncrementStep = 1;
            tbRegEmissoesRejeitadas.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbRegEmissoesRejeitadas);

            //Cria a tabela de registros cancelados
            DataTable tbRegEmissoesCanceladas = new DataTable();
            tbRegEmissoesCanceladas.TableName = "Emissoes_Canceladas";
            tbRegEmissoesCanceladas.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbRegEmissoesCanceladas.Columns.Add("Recibo", System.Type.GetType("System.Int32"));
            tbRegEmissoesCanceladas.Columns.Add("Cod_Ocorrencia", System.Type.GetType("System.String"));
            tbRegEmissoesCanceladas.Columns.Add("Desc_Ocorrencia", System.Type.GetType("System.String"));
            tbRegEmissoesCanceladas.Columns[0].AutoIncrement = true;
            tbRegEmissoesCanceladas.Columns[0].AutoIncrementStep = 1;
            tbRegEmissoesCanceladas.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbRegEmissoesCanceladas);

            //Cria a tabela de resumo
            DataTable tbResumo = new DataTable();
            tbResumo.TableName = "Resumo";
            tbResumo.Columns.Add("Id", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Banco", System.Type.GetType("System.String"));
            tbResumo.Columns.Add("Data_Arquivo", System.Type.GetType("System.DateTime"));            
            tbResumo.Columns.Add("Qtde_Transacoes", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Qtde_Confirmacao", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Valor_Confirmacao", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Qtde_Liquidacoes", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Valor_Liquidacoes", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Qtde_Rejeicoes", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Valor_Rejeicoes", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Qtde_Cancelamento", System.Type.GetType("System.Int32"));
            tbResumo.Columns.Add("Valor_Cancelamento", System.Type.GetType("System.Decimal"));
            tbResumo.Columns.Add("Tarifa", System.Type.GetType("System.Decimal"));           
            tbResumo.Columns[0].AutoIncrement = true;
            tbResumo.Columns[0].AutoIncrementStep = 1;
            tbResumo.Columns[0].AutoIncrementSeed = 1;
            ds.Tables.Add(tbResumo);

            return ds;
        }
        #endregion


        #region DÉBITO AUTOMÁTICO

        /// <summary>
        /// Le os dados de um arquivo de retorno de débito automático
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno em formato de string</param>
        /// <returns>DataSet com os registros informados no arquivo de retorno</returns>
        public DataSet LerDebitoAutomatico(string Arquivo)
        {
            DataSet ds = null;
            try
            {
                StringBuilder sArquivo = new StringBuilder(Arquivo);

                // Relies on _Codigo_Banco, the dates and the line size set earlier on this
                // instance, for example by ValidaLeituraDebitoAutomatico.
                InstanciaBancos(_Codigo_Banco);

                ((IBancos)oBancos).Data_Arquivo = this.Data_Arquivo;
                ((IBancos)oBancos).Data_Credito = this.Data_Credito;
                ((IBancos)oBancos).Tamanho_Linha = this.Tamanho_Linha;
                ((IBancos)oBancos).odsBaixa = Cria_DataSet_Cobranca();
                ds = ((IBancos)oBancos).LerDebitoAutomatico(sArquivo);

                return ds;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                // The returned DataSet is disposed before the caller uses it. Its tables remain
                // readable.
                if (ds != null)
                    ds.Dispose();
            }
        }

        /// <summary>
        /// Reads the header of a direct debit return file and returns one row with the bank, name,
        /// line size, file date, remessa number and agreement code. It throws
        /// GoExceptionOperacional when the header does not match a supported layout. The reader is
        /// closed when the method ends.
        /// </summary>
        public DataTable ValidaLeituraDebitoAutomatico(StreamReader oReader)
        {
            DataTable ret = new DataTable();
            try
            {
                // An empty stream only sets the message and carries on. The ReadLine below then
                // returns null, and .Length fails.
                if (oReader.EndOfStream)
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é um arquivo de retorno de débito automático válido.";
                }

                ret.Columns.Add("banco", typeof(int));
                ret.Columns.Add("nome", typeof(string));
                ret.Columns.Add("tamanho_linha", typeof(int));
                ret.Columns.Add("data", typeof(DateTime));
                ret.Columns.Add("remessa", typeof(int));
                ret.Columns.Add("conv_deb_aut", typeof(string));

                string linha = oReader.ReadLine();
                _Tamanho_Linha = linha.Length;

                string sCodBanco = string.Empty;

                // In the 150-position layout the bank code is at positions 42 to 44. A
                // 240-position file is recognised only when it starts with "341".
                if (_Tamanho_Linha == 150)
                    sCodBanco = linha.Substring(42, 3);
                else if (_Tamanho_Linha == 240 && linha.Substring(0, 3) == "341")
                    sCodBanco = linha.Substring(0, 3);

                // Codes "008" and "353" are both handled as Santander ("033").
                if (sCodBanco == "008" || sCodBanco == "353") sCodBanco = "033";

                int banco = 0;
                Int32.TryParse(sCodBanco, out banco);
                _Codigo_Banco = banco;

                // Must run before the checks below, because the row later asks oBancos for the
                // bank name.
                InstanciaBancos(banco);


                if (_Tamanho_Linha == 150)
                {
                    // A 150-position header must carry "DEBITO AUTOMATICO" at positions 81 to 97
                    // and "2" at position 1. Otherwise it is not a return file.
                    if (linha.Substring(81, 17) != "DEBITO AUTOMATICO" || linha.Substring(1,1) != "2")
                        throw new GoExceptionOperacional("O arquivo selecionado não é um arquivo de retorno.");
                }

                if (_Tamanho_Linha == 240 && sCodBanco=="341")
                {
                    // A 240-position Itaú header must have record type "0" at position 7 and "2"
                    // at position 142.
                    if (linha.Substring(7, 1) != "0" ||linha.Substring(142, 1) != "2") 
                        throw new GoExceptionOperacional("O arquivo selecionado não é um arquivo de retorno.");
                }

                // Any size other than 150 is accepted only for 341.
                if (_Tamanho_Linha != 150 && sCodBanco != "341" ) 
                    throw new GoExceptionOperacional("O arquivo informado não corresponde ao layout de 150 posições implementado.");

                // For 341, only sizes 150 and 240 pass.
                if (_Tamanho_Linha != 150 && _Tamanho_Linha != 240 && sCodBanco == "341")
                    throw new GoExceptionOperacional("O arquivo informado não corresponde ao layout de 150 ou 240 posições implementado.");

                // Catches 150-position files whose bank field did not parse.
                if (_Codigo_Banco == 0)
                {
                    throw new GoExceptionOperacional("Arquivo de retorno de cobrança não é válido ou não está implementado. Não foi possível obter o código do banco.");
                }


                DataRow newrow = ret.NewRow();

                newrow["tamanho_linha"] = linha.Length;
                // The text code is stored in an int column. The DataRow converts it, so "033" is
                // stored as 33.
                newrow["banco"] = sCodBanco;
                newrow["nome"] = ((IBancos)oBancos).Nome_Banco;


                if (_Tamanho_Linha == 240 && linha.Substring(0, 3) == "341")
                {
                    // In the Itaú 240 layout the date is DDMMYYYY at positions 143 to 150, the
                    // remessa number is at 157 to 162, and the agreement code is at 32 to 44.
                    newrow["data"] = Convert.ToDateTime(linha.Substring(143, 2) + "/" + linha.Substring(145, 2) + "/" + linha.Substring(147, 4));
                    // Leading zeros are removed before storing the number, so "000123" becomes
                    // 123.
                    newrow["remessa"] = linha.Substring(157, 6).TrimStart(new char[] { '0' });
                    newrow["conv_deb_aut"] = linha.Substring(32, 13).ToString().Trim();
                }
                else
                {
                    // In the 150 layout the date is YYYYMMDD at positions 65 to 72. For example
                    // "20240315" becomes "15/03/2024". The remessa number is at 73 to 78.
                    newrow["data"] = Convert.ToDateTime(linha.Substring(71, 2) + "/" + linha.Substring(69, 2) + "/" + linha.Substring(65, 4));
                    newrow["remessa"] = linha.Substring(73, 6).TrimStart(new char[] { '0' });

                    if (sCodBanco == "033")
                        newrow["conv_deb_aut"] = linha.Substring(9, 13).ToString();
                    else
                        newrow["conv_deb_aut"] = linha.Substring(2, 13).ToString();
                }

                ret.Rows.Add(newrow);

                return ret;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                oReader.Close();
                oReader.Dispose();
            }
        }

        #endregion


        #region PAGAMENTO ELETRONICO

        /// <summary>
        /// Monta um arquivo de remessa de pagamento eletrônico
        /// </summary>
        /// <param name="oDs">DataSet contendo HEADER, PAGAMENTOS e TRAILLER</param>
        /// <returns>Conteúdo do arquivo de remessa</returns>
        public System.Text.StringBuilder Montar_Arquivo_Pagto_Eletronico(DataSet oDs)
        {
            try
            {
                // Uses the code set on this instance before the call, which
                // Montar_Arquivo_Pagto_Eletronico does not take as a parameter.
                InstanciaBancos(this._Codigo_Banco);
                return ((IBancos)oBancos).Montar_Arquivo_Pagto_Eletronico(oDs);
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Retorna algumas referências de uma remessa de pagamento eletrônico
        /// </summary>
        /// <param name="Arquivo">Stream do arquivo de remessa</param>
        /// <param name="tipo">Tipo do arquivo de remessa</param>
        /// <returns></returns>
        public System.Collections.Generic.List<string> LerArquivo_Rem_Pagto_Eletronico(System.IO.Stream Arquivo, int tipo)
        {
            try
            {
                // Also relies on _Codigo_Banco having been set earlier.
                InstanciaBancos(this._Codigo_Banco);
                return ((IBancos)oBancos).LerArquivo_Rem_Pagto_Eletronico(Arquivo, tipo);
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }


        public bool ValidaRetornoPagtoEletronico(System.IO.Stream oArquivo)
        {
            // Rewinds so the header and the bank's own validation both read from the start.
            oArquivo.Position = 0;
            StreamReader oReader = new StreamReader(oArquivo);
            try
            {
                if (oReader.EndOfStream)
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é um arquivo de retorno de pagamento eletrônico válido.";
                    return false;
                }

                string linha = oReader.ReadLine();
                _Tamanho_Linha = linha.Length;

                if (_Tamanho_Linha == 0)
                {
                    _ErroValidacaoRetorno = "Arquivo informado não é um arquivo de retorno de pagamento eletrônico válido.";
                    return false;
                }

                //Pega o código do banco
                LerBancoRetPagtoEletronico(linha);

                //Verifica se o banco existe
                VerificaBancosValidos(_Codigo_Banco);

                if (_Codigo_Banco == 0)
                {
                    _ErroValidacaoRetorno = "Arquivo de retorno de pagamento eletrônico não é válido. Não foi possível obter o código do banco";
                    return false;
                }


                // The line size is passed on before validation, because the bank chooses its
                // layout from it.
                InstanciaBancos(_Codigo_Banco);
                ((IBancos)oBancos).Tamanho_Linha = this._Tamanho_Linha;
                _Nome_Banco = ((IBancos)oBancos).Nome_Banco;

                //Verifica se a o banco implementado suporta o arquivo de retorno
                if (!((IBancos)oBancos).Valida_Ret_Pagto_Eletronico(oArquivo))
                {
                    _ErroValidacaoRetorno = ((IBancos)oBancos).ErroValidacaoRetorno;
                    return false;
                }

                // The date comes from the bank's own header parser, which also refreshes
                // Nome_Banco.
                this.Data_Arquivo = Retorna_DataArquivo_Arq_Retorno(linha);

                return true;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                oReader.Close();
                oReader.Dispose();
            }
        }

        /// <summary>
        /// Retorna a data do arquivo de retorno
        /// </summary>
        /// <param name="linhaHeader">Linha do header do arquivo de retorno</param>
        /// <returns></returns>
        public DateTime Retorna_DataArquivo_Arq_Retorno(string linhaHeader)
        {
            try
            {
                InstanciaBancos(_Codigo_Banco);
                _Nome_Banco = ((IBancos)oBancos).Nome_Banco;
                return ((IBancos)oBancos).Retorna_DataArquivo_Arq_Retorno(linhaHeader);
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Retorna os dados detalhamento do arquivo (retorno) em tabela
        /// </summary>
        /// <param name="Arquivo">Arquivo de retorno a ser lido</param>
        /// <param name="id_Arquivo_Retorno">Identificador do arquivo na IMPORTA_ARQR do sistema do client</param>
        /// <returns>DataTable com os dados do detalhe do arquivo</returns>
        public DataTable LeDetalhes_Arq_Retorno(System.IO.Stream Arquivo, int id_Arquivo_Retorno)
        {
            try
            {
                InstanciaBancos(_Codigo_Banco);
                return ((IBancos)oBancos).LeDetalhes_Arq_Retorno(Arquivo, id_Arquivo_Retorno);
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Retorna a descrição das ocorrências dos pagamentos do arquivo de retorno
        /// </summary>
        /// <param name="ocorrencias">Código da ocorrência</param>
        /// <returns></returns>
        public string Descricao_Ocorrencias_Arq_Retorno(string ocorrencias)
        {
            try
            {
                InstanciaBancos(_Codigo_Banco);
                return ((IBancos)oBancos).Descricao_Ocorrencias_Arq_Retorno(ocorrencias);
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }



        /// <summary>
        /// Lê os dados do header do arquivo de retorno
        /// </summary>
        /// <param name="linha">Linha do registro header</param>
        protected void LerBancoRetPagtoEletronico(string linha)
        {
            string sBanco = string.Empty;

            // Safra's supplier-payment and collection headers are tested first, because both would
            // otherwise fall through to the first-three-characters rule. The length guards keep
            // Substring inside the line.
            if (linha.Length >= 79 && linha.Substring(76, 3) == "422" && linha.Substring(11, 15) == "PAGTOS FORNECED")
            {
                sBanco = "422";
            }
            else if (linha.Length >= 76 && linha.Substring(73, 3) == "422" && linha.Substring(18, 11) == "ARRECADACAO")
            {
                sBanco = "422";
            }
            else if (linha.Length == 500 && linha.Substring(0, 1) == "0" && linha.Substring(105, 1) != " ")
            {
                sBanco = "237";
            }
            else if (linha.Length == 1000 && linha.Substring(0, 1) == "0" && (linha.Substring(78, 1) == "1" || linha.Substring(78, 1) == "2" || linha.Substring(78, 1) == "3"))//Header cob bradesco
            {
                sBanco = "237";
            }
            else if (linha.Length == 400 && linha.Substring(76, 3) == "021" && linha.Substring(11, 15).Trim() == "Pagamentos" )
            {
                sBanco = "021";//Banestes
            }
            else if(linha.Length >= 3)
            {
                sBanco = linha.Substring(0, 3);
            }


            int cod = 0;
            Int32.TryParse(sBanco, out cod);

            _Codigo_Banco = cod;
        }
        #endregion

        /// <summary>
        /// Gera arquivos de débito em CC
        /// </summary>
        /// <param name="oDs">Dset com os dados de débito</param>
        /// <param name="dataremessa">Data do remessa</param>
        /// <param name="convenio">Código do convênio</param>
        /// <returns></returns>
        public System.Text.StringBuilder Montar_Arquivo_DebitoCC(DataSet oDs, DateTime dataremessa, string convenio, int tipo_debito, int codigo_banco)
        {
            try
            {
                // The bank is given directly by the caller, not read from a file.
                _Codigo_Banco = codigo_banco;
                InstanciaBancos(_Codigo_Banco);

                return ((IBancos)oBancos).Montar_Arquivo_DebitoCC(oDs, dataremessa, convenio, tipo_debito);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        #region FUNCOES PRIVATE

        /// <summary>
        /// Instancia o banco passado por parâmetro
        /// </summary>
        /// <param name="cod_banco">Código do banco a ser instanciado</param>
        private void InstanciaBancos(int cod_banco)
        {
            // Maps a bank code to its implementation. Codes with no branch leave oBancos null. The
            // same class serves 633 and 755.
            if (cod_banco == 1)
            {
                oBancos = new BancoDoBrasil();
            }
            else if (cod_banco == 21)
            {
                oBancos = new Banestes();
            }
            else if (cod_banco == 33)
            {
                oBancos = new Santander();
            }
            else if (cod_banco == 41)
            {
                oBancos = new Banrisul();
            }
            else if (cod_banco == 47)
            {
                oBancos = new Banese();
            }            
            else if (cod_banco == 69)
            {
                oBancos = new Crefisa();
            }
            else if (cod_banco == 70)
            {
                oBancos = new Brasilia();
            }
            else if (cod_banco == 85)
            {
                oBancos = new Ixbevik();
            }
            else if (cod_banco == 87)
            {
                oBancos = new Unicred();
            }
            else if (cod_banco == 104)
            {
                oBancos = new Caixa();
            }
            else if (cod_banco == 136)
            {
                oBancos = new UnicredCoop();
            }
            else if (cod_banco == 218)
            {
                oBancos = new BS2();
            }
            else if (cod_banco == 237)
            {
                oBancos = new Bradesco();
            }
            else if (cod_banco == 275)
            {
                oBancos = new BancoReal();
            }
            else if (cod_banco == 341)
            {
                oBancos = new Itau();
            }
            else if (cod_banco == 389)
            {
                oBancos = new Mercantil();
            }
            else if (cod_banco == 399)
            {
                oBancos = new Hsbc();
            }
            else if (cod_banco == 409)
            {
                oBancos = new Unibanco();
            }
            else if (cod_banco == 422)
            {
                oBancos = new Safra();
            }
            else if (cod_banco == 633)
            {
                oBancos = new Bank_of_America();
            }
            else if (cod_banco == 707)
            {
                oBancos = new Daycoval();
            }
            else if (cod_banco == 748)
            {
                oBancos = new Sicredi();
            }
            else if (cod_banco == 755)
            {
                oBancos = new Bank_of_America();
            }
            else if (cod_banco == 756)
            {
                oBancos = new Sicob();
            }
            else
            {
                oBancos = null;
            }
        }

        /// <summary>
        /// Verifica se o banco é válido
        /// </summary>
        /// <param name="cod_banco">Código do banco</param>
        private void VerificaBancosValidos(int cod_banco)
        {
            // Whitelist of codes accepted for conciliation and electronic payment files. Any other
            // code resets _Codigo_Banco to 0. The list mirrors the branches in InstanciaBancos, so
            // a bank added there must also be added here.
            switch (cod_banco)
            {
                case 1:
                    _Codigo_Banco = cod_banco;
                    break;
                case 21:
                    _Codigo_Banco = cod_banco;
                    break;
                case 33:
                    _Codigo_Banco = cod_banco;
                    break;
                case 41:
                    _Codigo_Banco = cod_banco;
                    break;
                case 47:
                    _Codigo_Banco = cod_banco;
                    break;
                case 69:
                    _Codigo_Banco = cod_banco;
                    break;
                case 70:
                    _Codigo_Banco = cod_banco;
                    break;
                case 85:
                    _Codigo_Banco = cod_banco;
                    break;
                case 87:
                    _Codigo_Banco = cod_banco;
                    break;
                case 104:
                    _Codigo_Banco = cod_banco;
                    break;
                case 136:
                    _Codigo_Banco = cod_banco;
                    break;
                case 218:
                    _Codigo_Banco = cod_banco;
                    break;
                case 237:
                    _Codigo_Banco = cod_banco;
                    break;
                case 275:
                    _Codigo_Banco = cod_banco;
                    break;
                case 341:
                    _Codigo_Banco = cod_banco;
                    break;
                case 389:
                    _Codigo_Banco = cod_banco;
                    break;
                case 399:
                    _Codigo_Banco = cod_banco;
                    break;
                case 409:
                    _Codigo_Banco = cod_banco;
                    break;
                case 422:
                    _Codigo_Banco = cod_banco;
                    break;
                case 633:
                    _Codigo_Banco = cod_banco;
                    break;
                case 707:
                    _Codigo_Banco = cod_banco;
                    break;
                case 748:
                    _Codigo_Banco = cod_banco;
                    break;
                case 755:
                    _Codigo_Banco = cod_banco;
                    break;
                case 756:
                    _Codigo_Banco = cod_banco;
                    break;
                default:
                    _Codigo_Banco = 0;
                    break;
            }
        }

        #endregion
    }
}
