/*
 * General helpers with no shared state: Portuguese month names and amounts in words, random digit
 * numbers, directory and file cleanup, image and byte conversions, digit-only normalization,
 * Brazilian CPF/CNPJ check-digit validation, e-mail pattern checks, accent stripping, image
 * resizing, error-text trimming and an HTTP lookup of a client's URL. Validation flows from
 * ValidarCpfCnpj to ValidarCpf or validarCnpj, and both of those first normalize their input
 * through SoNumeros. Extenso_Valor builds its text digit by digit through the private fcn_Numero_*
 * word tables and Right. PegaUrlSAAS takes the client code from the caller's URL through
 * IdentificaCliente before DevolveAPI replaces that URL with the API host it then posts to.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace SyraNor
{
    /// <summary>
    /// Declares no fields, so every instance behaves the same and can be created wherever a helper
    /// is needed; several helpers are static and need no instance.
    /// </summary>
    public class Utility
    {
        #region Armazena nome do mês

        /// <summary>
        /// Returns the Portuguese name for months 1 to 12; any other number, such as 0 or 13, falls
        /// through the switch and yields null rather than throwing.
        /// </summary>
        public string RetornaMes(int mes)
        {
            string strMes = null;

            try
            {
                switch (mes)
                {
                    case 1:
                        strMes = "Janeiro";
                        break;
                    case 2:
                        strMes = "Fevereiro";
                        break;
                    case 3:
                        strMes = "Março";
                        break;
                    case 4:
                        strMes = "Abril";
                        break;
                    case 5:
                        strMes = "Maio";
                        break;
                    case 6:
                        strMes = "Junho";
                        break;
                    case 7:
                        strMes = "Julho";
                        break;
                    case 8:
                        strMes = "Agosto";
                        break;
                    case 9:
                        strMes = "Setembro";
                        break;
                    case 10:
                        strMes = "Outubro";
                        break;
                    case 11:
                        strMes = "Novembro";
                        break;
                    case 12:
                        strMes = "Dezembro";
                        break;
                }

                return strMes;
            }
            catch (Exception err)
            {
                // Rewraps the failure as a plain Exception carrying only the message, so callers
                // see neither the original exception type nor its stack; several methods below
                // repeat this pattern.
                throw new Exception(err.Message.ToString());
            }
        }
        #endregion

        #region Devolve um numero randomico
        /// <summary>
        /// Builds a string of n random decimal digits and converts it to an int, so n bounds the
        /// number of digits in the result but does not guarantee it.
        /// </summary>
        public int NumeroRandom(int n)
        {
            Random _R = new Random();
            string _Dig = "0123456789";
            string _Saida = null;

            try
            {
                for (int j = 0; j < n; j++)
                {
                    // Next(0, 10) excludes its upper bound, so each index 0 to 9 of the digit
                    // string is equally likely.
                    _Saida += _Dig[_R.Next(0, 10)].ToString();
                }

                // Leading zeros vanish in the conversion, e.g. digits "042" give 42; n of 0 leaves
                // the string null, which Convert.ToInt32 turns into 0; ten or more digits can
                // exceed Int32 and throw, surfacing as the rewrapped exception.
                return Convert.ToInt32(_Saida);
            }
            catch (Exception err)
            {
                throw new Exception(err.Message.ToString());
            }
        }
        #endregion

        #region Cria um diretorio
        /// <summary>
        /// Leaves an empty directory at sDir: any existing directory there is deleted with all its
        /// contents before the new one is created.
        /// </summary>
        public void CriaDiretorio(string sDir)
        {
            try
            {
                // Uses the one-argument overload, so a missing directory is not an error; without
                // this call old files would survive inside the directory, since CreateDirectory
                // leaves an existing one as it is.
                RemoveDiretorio(sDir);
                Directory.CreateDirectory(sDir);

            }
            catch (Exception err)
            {
                throw new Exception(err.Message.ToString());
            }
        }
        #endregion

        #region Remove um Diretorio

        /// <summary>
        /// Recursively deletes every immediate subdirectory of sPath whose name matches the search
        /// pattern sDir, which may contain * and ? wildcards; sPath itself is kept.
        /// </summary>
        public void RemoveDiretorio(string sPath, string sDir)
        {
            try
            {
                // GetDirectories throws when sPath does not exist, so unlike the one-argument
                // overload a missing parent is reported as an exception.
                foreach (string p in Directory.GetDirectories(sPath, sDir))
                {
                    if (Directory.Exists(p))
                    {
                        Directory.Delete(p, true);
                    }
                }
            }
            catch (Exception err)
            {
                throw new Exception(err.Message.ToString());
            }
        }

        #endregion

        #region  Remove o Diretorio

        /// <summary>
        /// Deletes sPath and everything under it when it exists; a missing path is accepted
        /// silently.
        /// </summary>
        public void RemoveDiretorio(string sPath)
        {
            try
            {
                if (Directory.Exists(sPath))
                {
                    Directory.Delete(sPath, true);
                }
            }
            catch (Exception err)
            {
                throw new Exception(err.Message.ToString());
            }
        }
        #endregion 

        /// <summary>
        /// Deletes the files directly inside sDir that match the pattern sArq; subdirectories are
        /// not searched.
        /// </summary>
        public void RemoveArquivo(string sDir, string sArq)
        {
            // There is no try/catch here, so IO and access exceptions reach the caller with their
            // original types, unlike the directory helpers.
            foreach (string p in Directory.GetFiles(sDir, sArq))
            {
                if (File.Exists(p))
                {
                    File.Delete(p);
                }
            }
        }

        #region  Remove as Pastas Temporarias Usadas

        /// <summary>
        /// Recursively deletes each subdirectory of PathTemp whose name begins with Usuario, e.g.
        /// Usuario "ab" matches "ab", "ab1" and "ab_temp".
        /// </summary>
        public void RemovePastas(string PathTemp, string Usuario)
        {
            try
            {
                foreach (string p in Directory.GetDirectories(PathTemp, Usuario + "*"))
                {
                    Directory.Delete(p, true);
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message.ToString());
            }
        }

        #endregion

        #region Converte Imagem para Array de Byte
        /// <summary>
        /// Encodes the image into an in-memory stream and returns that stream's internal buffer.
        /// </summary>
        public byte[] ImageParaArrayByte(Image Imagem)
        {
            MemoryStream _MemoryStream = new MemoryStream();

            // Whatever the source format, the bytes are JPEG, so transparency is not kept and the
            // pixels are lossily recompressed.
            Imagem.Save(_MemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);

            byte[] _RetornoImagem = _MemoryStream.GetBuffer();

            _MemoryStream.Close();
            _MemoryStream.Dispose();

            return _RetornoImagem;
        }
        #endregion

        #region Carrega uma Imagem para um objeto do Tipo Image

        /// <summary>
        /// Loads an image from disk; the empty finally adds nothing, so any load exception
        /// propagates unchanged.
        /// </summary>
        public Image CarregaImage(string sPath)
        {
            try
            {
                // Image.FromFile keeps the file open for the image's lifetime, so the caller owns
                // the returned image and must dispose it before the file can be moved or deleted.
                return System.Drawing.Image.FromFile(sPath);
            }
            finally { }
        }

        #endregion

        #region Retorna array de Byte de um Stream

        /// <summary>
        /// Allocates an array the size of the stream's Length, so the stream must support Length;
        /// one Read call fills it starting at the stream's current position rather than at offset
        /// 0.
        /// </summary>
        public byte[] CarregaStreamParaByte(Stream oStream)
        {
            byte[] byteArray = new byte[oStream.Length];
            oStream.Read(byteArray, 0, Convert.ToInt32(oStream.Length));

            return byteArray;
        }
        #endregion

        #region Carrega Array de Byte e joga em disco como Imagem
        /// <summary>
        /// Writes the bytes to Path as they are; nothing checks that they form an image.
        /// </summary>
        public void ImageParaDisco(byte[] Imagem, string Path)
        {
            // FileMode.Create overwrites and truncates an existing file, so no trailing bytes of
            // the old content remain after a shorter array.
            FileStream _Stream = new FileStream(Path, FileMode.Create);

            _Stream.Write(Imagem, 0, Imagem.Length);
            _Stream.Close();
            _Stream.Dispose();
        }
        #endregion

        #region Formata CPF e CGC sem mascara
        /// <summary>
        /// Keeps only the characters 0 to 9 and forces the result to exactly Tamanho characters:
        /// shorter results are left-padded with zeros, longer ones keep their first Tamanho digits.
        /// E.g. ("123.456.789-09", 11) gives "12345678909", ("12-3", 5) gives "00123", and input
        /// with no digits gives Tamanho zeros. A null Origem throws on Trim.
        /// </summary>
        public static string SoNumeros(string Origem, int Tamanho)
        {
            string _Saida = "";

            Origem = Origem.Trim();

            for (int i = 0; i < Origem.Length; i++)
            {
                if ("0123456789".Contains(Origem.Substring(i, 1)))
                {
                    _Saida += Origem.Substring(i, 1);
                }
            }

            if (_Saida.Length < Tamanho)
            {
                return (_Saida).PadLeft(Tamanho, '0');
            }
            else
            {
                return _Saida.Substring(0, Tamanho);
            }

        }

        /// <summary>
        /// Uppercases and trims the input, keeps digits and the letters A to Z, and turns any other
        /// non-space character into a space. A real space is dropped when the last non-space
        /// character before it was replaced, so "A-B" and "A- B" both give "A B" while "A  B" keeps
        /// both spaces.
        /// </summary>
        public string SoNumeros_Letras(string Origem)
        {
            string _Saida = "";
            bool _Ok = true;

            Origem = Origem.ToUpper().Trim();

            for (int i = 0; i < Origem.Length; i++)
            {
                // The string lists all 26 letters, though not in order; accented letters such as Ç
                // are not in it and become spaces.
                if ("0123456789ABCDEFGHIJKLMNOPQRSTUVXZWY".Contains(Origem.Substring(i, 1)))
                {
                    _Saida += Origem.Substring(i, 1);
                    _Ok = true;
                }
                else
                {
                    if (Origem.Substring(i, 1) != " ")
                    {
                        _Saida += " ";
                        _Ok = false;
                    }
                    else if (_Ok == true)
                    {
                        _Saida += Origem.Substring(i, 1);
                    }
                }
            }

            return _Saida;
        }

        #endregion

        #region Função para Validar CPF e CNPJ

        #region ValidarCpfCnpj
        /// <summary>
        /// Tries the value as a CPF first and then as a CNPJ; since each check normalizes to its
        /// own length, a 14-digit value passes if its first eleven digits form a valid CPF or all
        /// fourteen form a valid CNPJ.
        /// </summary>
        public bool ValidarCpfCnpj(string strCpfCnpj)
        {
            if (ValidarCpf(strCpfCnpj))
                return true;
            else
                return validarCnpj(strCpfCnpj);
        }

        /// <summary>
        /// Convert.ToChar accepts only a one-character string, so "F" or "J" work while an empty or
        /// longer string throws instead of returning false.
        /// </summary>
        public bool ValidarCpfCnpj(string strCpfCnpj, string cTipo_Pessoa)
        {
            return ValidarCpfCnpj(strCpfCnpj, Convert.ToChar(cTipo_Pessoa));
        }

        /// <summary>
        /// The comparison is case-sensitive: 'F' selects CPF, 'J' selects CNPJ, and anything else,
        /// including 'f', returns false.
        /// </summary>
        public bool ValidarCpfCnpj(string strCpfCnpj, char cTipo_Pessoa)
        {
            if (cTipo_Pessoa =='F')
                return ValidarCpf(strCpfCnpj);
            else if (cTipo_Pessoa == 'J')
                return validarCnpj(strCpfCnpj);
            else
                return false;
        }

        #endregion

        #region ValidarCpf
        /// <summary>
        /// Checks the two CPF check digits with the modulo-11 rule on the input reduced to eleven
        /// digits, so punctuation is ignored and short input is zero-padded on the left.
        /// </summary>
        public bool ValidarCpf(string strCpf)
        {
            int r, soma, resultado1, resultado2, numero;
            string digitoCpf;
            string cpfTeste = SoNumeros(strCpf,11);

            if (cpfTeste.Length > 11)
            {
                return false;
            }

            soma = r = resultado2 = resultado1 = 0;
            bool multiplicacao = true;
            // Rejects values whose first ten digits are all the same, e.g. 000.000.000-00, which
            // the arithmetic below would accept; an empty or digit-free input, padded to eleven
            // zeros, is rejected here too.
            for (int j = 0; j < cpfTeste.Length - 2; j++)
            {
                if (multiplicacao)
                {
                    if (cpfTeste.Substring(j, 1) != cpfTeste.Substring(j + 1, 1))
                    {
                        multiplicacao = false;
                    }
                }
            }
            if (multiplicacao)
            {
                return false; // Numero invalido  
            }


            // Over the first nine digits, soma uses weights 10 down to 2 for the first check digit
            // and resultado2 uses 11 down to 3 for the second.
            for (int i = 1; i < cpfTeste.Length - 1; i++)
            {
                numero = Convert.ToInt32(cpfTeste.Substring(i - 1, 1));
                soma = soma + ((11 - i) * numero);
                resultado2 = resultado2 + ((12 - i) * numero);
            }

            // A remainder of 0 or 1 gives check digit 0, otherwise 11 minus the remainder, so each
            // digit is 0 to 9 and the concatenation below is always two characters.
            r = soma % 11;

            if (r < 2)
            {
                resultado1 = 0;
            }
            else
            {
                resultado1 = 11 - r;
            }

            // The second check digit also weighs the first one by 2, which is why resultado1 must
            // be known before this line.
            resultado2 = resultado2 + (2 * resultado1);

            r = (resultado2) % 11;

            if (r < 2)
            {
                resultado2 = 0;
            }
            else
            {
                resultado2 = 11 - r;
            }

            digitoCpf = cpfTeste.Substring(cpfTeste.Length - 2, 2);
            string digitogerado = (resultado1.ToString()) + (resultado2.ToString());

            // E.g. base digits 123456789: soma 210 leaves 1, so the first digit is 0; resultado2
            // 255 plus 0 leaves 2, so the second is 9, and only a value ending in 09 is accepted.
            return digitoCpf.Equals(digitogerado);
        }
        #endregion

        #region ValidarCnpj
        /// <summary>
        /// Checks the two CNPJ check digits with the modulo-11 rule on the input reduced to
        /// fourteen digits.
        /// </summary>
        public bool validarCnpj(string sCnpj)
        {
            int soma = 0;
            int Resto, cTotal = 0, i = 0;
            string _Cnpj, Cnpj;

            _Cnpj = Cnpj = SoNumeros(sCnpj, 14);

            bool numerosIguais = true;
            // Rejects values whose first thirteen digits are all equal, including the fourteen
            // zeros a digit-free input becomes.
            for (int j = 0; j < _Cnpj.Length - 2; j++)
            {
                if (numerosIguais)
                {
                    if (_Cnpj.Substring(j, 1) != _Cnpj.Substring(j + 1, 1))
                    {
                        numerosIguais = false;
                    }
                }
            }
            if (numerosIguais)
            {
                return false; // Numero invalido  
            }



            Cnpj = Cnpj.Substring(0, 12);
            char[] CharCnpj = _Cnpj.ToCharArray();
            // Offsets into this weight string give both sequences: from index 1 the weights
            // 5,4,3,2,9,8,7,6,5,4,3,2 for the first check digit, and from index 0 the weights
            // 6,5,4,3,2,9,8,7,6,5,4,3 for the second, whose weight 2 for the first check digit is
            // added after the loop.
            char[] Multiplica = Convert.ToString("6543298765432").ToCharArray();

            for (i = 0; i <= 11; i++)
            {
                // cTotal feeds the first check digit and soma the second; both read only the
                // twelve base digits of _Cnpj.
                cTotal += Convert.ToInt32(CharCnpj[i].ToString()) * Convert.ToInt32(Multiplica[i + 1].ToString());
                soma += Convert.ToInt32(CharCnpj[i].ToString()) * Convert.ToInt32(Multiplica[i].ToString());
            }

            // A result of 10 or 11, i.e. a remainder of 1 or 0, becomes check digit 0.
            Resto = 11 - cTotal % 11;

            if (Resto == 10 || Resto == 11)
                Resto = 0;

            Cnpj += Resto.ToString();
            soma += Resto * 2;

            Resto = 11 - soma % 11;
            if (Resto == 10 || Resto == 11)
                Resto = 0;
            Cnpj += Resto.ToString();

            // The twelve base digits plus the two computed digits must equal the normalized input.
            // E.g. base 112223330001: cTotal 102 leaves 3, giving 8; soma 104 plus 16 is 120,
            // leaving 10, giving 1, so 11222333000181 is accepted.
            return (_Cnpj.Equals(Cnpj));

        }
        #endregion
        #endregion

        #region Valida E-mail
        public bool ValidarEmail(string sEmail)
        {
            return ValidarEmail(sEmail, false);
        }

        /// <summary>
        /// With Varios false the whole string must be one address; with Varios true it is a list
        /// separated by commas or semicolons and every entry must pass.
        /// </summary>
        public bool ValidarEmail(string sEmail, bool Varios)
        {
            if (!Varios)
                return EmailValida(sEmail);
            else
            {
                sEmail = sEmail.Replace(',', ';');

                foreach (string p in sEmail.Split(';'))
                {
                    if (!EmailValida(p))
                        return false;
                }
                return true;
            }
        }

        private bool EmailValida(string sEmail)
        {
            Regex VerEmail = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");

            return VerEmail.IsMatch(sEmail) ? true : false;
        }

        #endregion

        #region Retira Acentos e caracteres especiais

        /// <summary>
        /// Replaces each character of comAcentos with the character at the same index in
        /// semAcentos, so acute, grave and tilde marks and ª and º become spaces and accented
        /// vowels and ç/Ç lose their accent; characters not listed, such as ä or ñ, pass through
        /// unchanged.
        /// </summary>
        public string RetiraCaracteresEspeciais(string valor)
        {
            // Both strings are 41 characters and must stay index-aligned; adding a character to
            // only one shifts every mapping after it.
            string comAcentos = "´`~áéíóúâêîôûãõçàèìòùÁÉÍÓÚÂÊÎÔÛÃÕÇÀÈÌÒÙªº";
            string semAcentos = "   aeiouaeiouaocaeiouAEIOUAEIOUAOCAEIOU  ";

            for (int i = 0; i < comAcentos.Length; i++)
            {
                valor = valor.Replace(comAcentos.Substring(i, 1), semAcentos.Substring(i, 1));
            }

            return valor;
        }

        #endregion

        #region Verifica se possui caracteres Especiais ou Acentos

        /// <summary>
        /// Returns true when any character from index 4 onward is not an ASCII letter or digit, so
        /// a space or hyphen there counts; a value of exactly four characters gives false and a
        /// shorter one throws.
        /// </summary>
        public bool ExisteCaracterEspecial_Acento(string valor)
        {
            Regex rg = new Regex("[^A-Za-z0-9]");

            if (rg.IsMatch(valor.Substring(4)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Its character class also lists letters with a diaeresis, which RetiraCaracteresEspeciais
        /// does not replace, so text can still test true here after passing through that method.
        /// </summary>
        public bool ExisteAcento(string valor)
        {
            // True when any character after the fourth is accented. The first four characters are
            // never checked, and a value shorter than four characters throws.
            Regex rg = new Regex("[áéíóúâêîôûãõçàèìòùäëïöüÁÉÍÓÚÂÊÎÔÛÃÕÇÀÈÌÒÙÄËÏÖÜ]");

            if (rg.IsMatch(valor.Substring(4)))
                return true;
            else
                return false;
        }

        #endregion

        #region Extenso

        /// <summary>
        /// Spells a positive amount up to 9,999,999,999.99 in Portuguese words with Real/Reais and
        /// Centavo/Centavos. The integer part is walked digit by digit from the left, choosing
        /// words by the digit's power-of-ten position, and flags record whether a million or
        /// thousand group had a nonzero digit so its suffix still appears when its units digit is
        /// 0. E.g. 1250 gives "Um Mil, Duzentos e Cinquenta Reais".
        /// </summary>
        public string Extenso_Valor(decimal pdbl_Valor)
        {
            const decimal cnt_Maximo = 9999999999.99M;

            string strExtenso = String.Empty;
            string strValorTemp = "";
            string strValorTemp1 = "";

            decimal _Centavos = 0;
            decimal _Dinheiro = 0;

            bool vMilhoesEscrito = false;
            bool vBilhoesEscrito = false;
            bool vMilEscrito = false;
            bool Passou = false;

            // Zero and negative amounts throw, as do amounts above cnt_Maximo, which keeps the
            // integer part to at most ten digits, the most the position switch handles.
            if ((pdbl_Valor == 0) || (pdbl_Valor <= 0))
            {
                throw new Exception("Verificar se é valor negativo ou nada foi informado");
            }

            if (pdbl_Valor > cnt_Maximo)
            {
                throw new Exception("Valor não suportado pela Função");
            }

            try
            {

                // Truncation to long splits the value, e.g. 1250.50 into _Dinheiro 1250 and
                // _Centavos 0.50; decimal keeps the input's scale, which the cents branches below
                // rely on when they measure the text length.
                _Centavos = (pdbl_Valor - (long)(pdbl_Valor));
                _Dinheiro = (long)(pdbl_Valor);

                if (_Dinheiro > 0)
                {
                    // i counts the digits to the right of the current one, so it is the digit's
                    // power of ten: 9 billions, 8/5/2 hundreds, 7/4/1 tens, 6/3/0 units of each
                    // group.
                    for (int i = _Dinheiro.ToString().Trim().Length - 1; i >= 0; i--)
                    {
                        strValorTemp = _Dinheiro.ToString().Trim().Substring((_Dinheiro.ToString().Trim().Length - i) - 1, 1);

                        switch (i)
                        {
                            // Position 9 is reached only for ten-digit amounts, where it is the
                            // first digit, so assigning rather than appending loses nothing.
                            case 9: //Bilhoes       
                                strExtenso = fcn_Numero_Unidade(strValorTemp) + ((System.Convert.ToInt32(strValorTemp) > 1) ? " Bilhões " : " Bilhão ");
                                vBilhoesEscrito = true;
                                break;
                            // A nonzero hundreds digit after earlier words first ends the text
                            // with a comma, e.g. "Um Mil," before "Duzentos".
                            case 2: //Centenas
                            case 5: //Centenas de Milhar
                            case 8: //Centenas de Milhoes

                                if (Convert.ToInt32(strValorTemp) > 0)
                                {
                                    if (strExtenso != string.Empty)
                                        strExtenso = strExtenso.Trim() + ",";

                                    strValorTemp1 = _Dinheiro.ToString().Trim().Substring((_Dinheiro.ToString().Trim().Length - i) - 1, 3);

                                    // The three-digit group decides between Cem and Cento: 100
                                    // takes Cem from the table, while 101 to 199 write "Cento e"
                                    // and leave the rest to the tens and units positions.
                                    if ((Convert.ToInt32(strValorTemp1) > 100) && (Convert.ToInt32(strValorTemp1) < 200))
                                    {
                                        strExtenso += " Cento e ";
                                    }
                                    else
                                    {
                                        strExtenso += " " + fcn_Numero_Centena(strValorTemp);
                                    }

                                    if (i == 8)
                                    {
                                        vMilhoesEscrito = true;
                                    }
                                    else if (i == 5)
                                    {
                                        vMilEscrito = true;
                                    }
                                }

                                break;
                            case 1: //Dezenas
                            case 4: //Dezenas de Milhar
                            case 7: //Dezenas de Milhoes

                                if (System.Convert.ToInt32(strValorTemp) > 0)
                                {
                                    strValorTemp1 = _Dinheiro.ToString().Trim().Substring((_Dinheiro.ToString().Trim().Length - i) - 1, 2);

                                    // For 11 to 19 the teen word covers both digits, so Passou
                                    // tells the following units position to write nothing; 10 and
                                    // 20 to 99 take the tens word and let the units digit follow.
                                    if (Convert.ToInt32(strValorTemp1) > 10 & Convert.ToInt32(strValorTemp1) < 20)
                                    {
                                        // An " e " joins tens to a preceding hundreds word,
                                        // detected by its ending "entos", e.g. "Duzentos e
                                        // Cinquenta".
                                        strExtenso += ((Right(strExtenso, 5).Trim() == "entos")?" e ":" ") + fcn_Numero_Dezena0(Right(strValorTemp1, 1));
                                        Passou = true;
                                    }
                                    else
                                    {
                                        strExtenso += ((Right(strExtenso, 5).Trim() == "entos")?" e ":" ") + fcn_Numero_Dezena1(strValorTemp1.Substring(0, 1));
                                        Passou = false;
                                    }

                                    if (i == 7)
                                    {
                                        vMilhoesEscrito = true;
                                    }
                                    else if (i == 4)
                                    {
                                        vMilEscrito = true;
                                    }
                                }

                                break;
                            case 0: //Unidades
                            case 3: //Milhar
                            case 6: //Milhoes

                                // A units digit is written unless it is 0 or already covered by a
                                // teen word; " e " joins it after a hundreds word or a tens word
                                // ending in "nte" or "nta", as in "Vinte e Um".
                                if (System.Convert.ToInt32(strValorTemp) > 0 && !Passou)
                                {
                                    if (((Right(strExtenso, 5).Trim() == "entos") || (Right(strExtenso, 3).Trim() == "nte") || (Right(strExtenso, 3).Trim() == "nta")))
                                    {
                                        strExtenso += " e ";
                                    }
                                    else
                                    {
                                        strExtenso += " ";
                                    }

                                    strExtenso += fcn_Numero_Unidade(strValorTemp);
                                }

                                // The million suffix appears when any digit of the millions group
                                // was nonzero; the singular Milhão is used only for a units digit
                                // of 1 that is not part of a teen.
                                if (i == 6)
                                {
                                    if (vMilhoesEscrito || Convert.ToInt32(strValorTemp) > 0)
                                    {
                                        strExtenso += ((System.Convert.ToInt32(strValorTemp) == 1) && (!Passou))? " Milhão " : " Milhões ";
                                        vMilhoesEscrito = true;
                                    }
                                }

                                // Mil follows the thousands group when any of its three digits is
                                // nonzero.
                                if (i == 3)
                                {
                                    if (vMilEscrito || Convert.ToInt32(strValorTemp) > 0)
                                    {
                                        strExtenso += " Mil";
                                    }
                                }

                                // "de" is inserted before the currency word for exact millions or
                                // billions, as in "Dois Milhões de Reais"; only an integer part of
                                // exactly 1 takes the singular Real.
                                if (i == 0)
                                {
                                    if ((vBilhoesEscrito && (_Dinheiro % 1000000000) == 0) || (vMilhoesEscrito && (_Dinheiro % 1000000) == 0))
                                        strExtenso += "de ";

                                    strExtenso += System.Convert.ToInt64(_Dinheiro.ToString()) > 1 ? " Reais" : " Real";
                                }

                                // Passou is cleared after each units position so a teen in one
                                // group does not suppress the units digit of the next.
                                Passou = false;

                                break;
                        }
                    }
                }

                // Cents are chosen by range: below 0.10 a single unit word, strictly between 0.10
                // and 0.20 a teen word, otherwise a tens word followed by an optional unit word.
                if (_Centavos > 0)
                {
                    if (_Centavos < .1M)
                    {
                        // Rounding to two places and taking the last character gives the cents
                        // digit, e.g. 0.05 gives "Cinco Centavos"; only 0.01 takes the singular.
                        strValorTemp = Right(decimal.Round(_Centavos, 2).ToString().Trim(), 1);
                        strExtenso += (_Centavos > 0 ? " e " : " ") +  fcn_Numero_Unidade(strValorTemp) + (System.Convert.ToInt32(strValorTemp) > 1 ? " Centavos " : " Centavo ") ;
                    }
                    else if (_Centavos > .1M && _Centavos < 0.2M)
                    {
                        // Subtracting 0.10 leaves the teen's second digit, e.g. 0.15 becomes 0.05,
                        // whose last digit 5 maps to Quinze.
                        strValorTemp = Right((decimal.Round(_Centavos, 2) - 0.1M).ToString().Trim(), 1);
                        strExtenso += (_Centavos > 0 ? " e " : " ") + fcn_Numero_Dezena0(strValorTemp) + " Centavos ";
                    }
                    else
                    {

                        // A three-character text such as "0.5" (one decimal place) means fifty
                        // cents, so a 0 is appended; otherwise the last two characters are the
                        // cents, e.g. "0.45" gives 45.
                        if (_Centavos.ToString().Trim().Length == 3)
                        {
                            strValorTemp = Right(_Centavos.ToString().Trim(), 1) + "0";
                        }
                        else
                        {
                            strValorTemp = Right(_Centavos.ToString().Trim(), 2);
                        }


                        strExtenso += (System.Convert.ToInt32(strValorTemp) > 0 ? " e " : " ") + fcn_Numero_Dezena1(strValorTemp.Substring(0, 1));

                        // With two or more decimal places the second cents digit, when nonzero, is
                        // appended after the tens word, giving e.g. "Quarenta e Cinco Centavos".
                        if (_Centavos.ToString().Trim().Length > 3)
                        {
                            strValorTemp = Right(decimal.Round(_Centavos, 2).ToString().Trim(), 1);
                            if (System.Convert.ToInt32(strValorTemp) > 0)
                            {
                                if (strExtenso.Trim().Substring(strExtenso.Trim().Length - 2, 1) == "e")
                                    strExtenso += " " + fcn_Numero_Unidade(strValorTemp);
                                else
                                    strExtenso += " e " + fcn_Numero_Unidade(strValorTemp);
                            }
                        }
                        strExtenso += " Centavos ";
                    }
                }

                // With no integer part the text starts with the "e " joiner written before the
                // cents, so the first two characters of the trimmed text are removed, e.g. "e
                // Quarenta e Cinco Centavos" becomes "Quarenta e Cinco Centavos".
                if (_Dinheiro < 1)
                    strExtenso = strExtenso.Trim().Substring(2, (strExtenso.Trim().Length - 2));

                return strExtenso.Trim();

            }
            catch (Exception err)
            {
                throw new Exception(err.Message.ToString());
            }
        }

        /// <summary>
        /// Maps the second digit 1 to 9 of a teen to Onze through Dezenove.
        /// </summary>
        private string fcn_Numero_Dezena0(string pstrDezena0)
        {
            ArrayList strDezenaTemp = new ArrayList() { "Onze", "Doze", "Treze", "Quatorze", "Quinze", "Dezesseis", "Dezessete", "Dezoito", "Dezenove" };
            return strDezenaTemp[System.Convert.ToInt32(pstrDezena0) - 1].ToString();
        }

        /// <summary>
        /// Maps a tens digit 1 to 9 to Dez through Noventa.
        /// </summary>
        private string fcn_Numero_Dezena1(string pstrDezena1)
        {
            ArrayList strDezenaTemp = new ArrayList() { "Dez", "Vinte", "Trinta", "Quarenta", "Cinquenta", "Sessenta", "Setenta", "Oitenta", "Noventa" };
            return strDezenaTemp[System.Convert.ToInt32(pstrDezena1) - 1].ToString();
        }

        /// <summary>
        /// Maps a hundreds digit 1 to 9 to Cem through Novecentos; Extenso_Valor writes "Cento e"
        /// itself for 101 to 199.
        /// </summary>
        private string fcn_Numero_Centena(string pstrCentena)
        {
            ArrayList strCentenaTemp = new ArrayList() { "Cem", "Duzentos", "Trezentos", "Quatrocentos", "Quinhentos", "Seiscentos", "Setecentos", "Oitocentos", "Novecentos" };
            return strCentenaTemp[System.Convert.ToInt32(pstrCentena) - 1].ToString();
        }
        /// <summary>
        /// Maps a units digit 1 to 9 to Um through Nove; like the three tables above it indexes by
        /// digit minus one, so "0" throws ArgumentOutOfRangeException.
        /// </summary>
        private string fcn_Numero_Unidade(string pstrUnidade)
        {
            ArrayList strUnidadeTemp = new ArrayList() { "Um", "Dois", "Três", "Quatro", "Cinco", "Seis", "Sete", "Oito", "Nove" };
            return strUnidadeTemp[(System.Convert.ToInt32(pstrUnidade) - 1)].ToString();
        }

        /// <summary>
        /// Returns the last length characters; an empty string gives empty, but any other string
        /// shorter than length throws.
        /// </summary>
        private string Right(string param, int length)
        {
            if (param == "")
                return "";

            return param.Substring(param.Length - length, length);
        }
        #endregion

        /// <summary>
        /// Maps the fixed numeric codes 82, 85, 87, 88, 89, 90 and 50 to three-letter codes and
        /// returns an empty string for any other value.
        /// </summary>
        public string GetSiglaSistema(int sistema)
        {
            if (sistema == 82)
                return "FOL";
            else if (sistema == 85)
                return "CND";
            else if (sistema == 87)
                return "OFT";
            else if (sistema == 88)
                return "CTB";
            else if (sistema == 89)
                return "NFS";
            else if (sistema == 90)
                return "IMV";
            else if (sistema == 50)
                return "GLB";

            return "";
        }



        /// <summary>
        /// Scales the image to exactly width by height, stretching it when the aspect ratio
        /// differs, and copies the source's DPI; the caller owns and must dispose the returned
        /// Bitmap.
        /// </summary>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes source pixels over the new bitmap instead of blending them,
                // and the high-quality settings select bicubic sampling for the resize.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new System.Drawing.Imaging.ImageAttributes())
                {
                    // TileFlipXY mirrors the image beyond its edges so the filter samples real
                    // pixels there, which keeps a faint border from appearing along the edges.
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }

        /// <summary>
        /// Trims an exception message to its readable part: the text after the first ".exception: "
        /// marker, or failing that after "goexceptionoperacional: ", found without regard to case,
        /// then cut before the first newline followed by a space. E.g. "System.Exception: Bad
        /// input" followed by indented stack lines gives "Bad input". Null, empty or whitespace
        /// input is returned as is.
        /// </summary>
        public static string Erro(string msg_erro)
        {
            if (!string.IsNullOrWhiteSpace(msg_erro))
            {
                string[] antigo = ".exception: |goexceptionoperacional: ".Split('|');
                // Splitting a string with no '|' yields one element, so novo[0] is the
                // two-character sequence of a newline followed by a space.
                string[] novo = "\n ".Split('|');

                // Only the first occurrence of a marker is used, and the first marker takes
                // precedence over the second.
                if (msg_erro.ToLower().Contains(antigo[0]))
                    msg_erro = msg_erro.Substring(msg_erro.ToLower().IndexOf(antigo[0]) + antigo[0].Length);
                else if (msg_erro.ToLower().Contains(antigo[1]))
                    msg_erro = msg_erro.Substring(msg_erro.ToLower().IndexOf(antigo[1]) + antigo[1].Length);

                if (msg_erro.ToLower().Contains(novo[0]))
                    msg_erro = msg_erro.Substring(0, msg_erro.ToLower().IndexOf(novo[0]));
            }

            return msg_erro;
        }


        /// <summary>
        /// Resolves a client's admin URL: the client code is the last path segment of hostWebApi,
        /// the API host comes from DevolveAPI, and a form POST to that host's
        /// cliente/connectioninfo returns JSON whose urladm value is returned. A non-success status
        /// throws with the response's text. The call blocks on .Result.
        /// </summary>
        public static string PegaUrlSAAS(string hostWebApi)
        {
            try
            {
                // The client code must be read before the next line replaces hostWebApi with the
                // API host.
                string cod_cliente = IdentificaCliente(hostWebApi);
                hostWebApi = DevolveAPI(hostWebApi);

                //usando HttpClient
                using (var httpClient = new HttpClient())
                {
                    //HTTP POST
                    using (var content = new StringContent(String.Format("guid=&excluirToken=False&identifCliente={0}", cod_cliente), Encoding.UTF8, "application/x-www-form-urlencoded"))
                    using (var request = new HttpRequestMessage())
                    {
                        request.Method = HttpMethod.Post;
                        // Sends a fixed scheme with no credential parameter as the Authorization
                        // header.
                        request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("GOSOFTINFORMATICA");
                        request.RequestUri = new Uri(String.Format("{0}/cliente/connectioninfo", hostWebApi).Replace("//", "/").Replace(":/", "://"));
                        request.Content = content;

                        var response = httpClient.SendAsync(request).Result;

                        // The body is deserialized as Cliente and only its urladm field is used.
                        if (response.IsSuccessStatusCode)
                            return JsonConvert.DeserializeObject<Cliente>(response.Content.ReadAsStringAsync().Result).urladm;
                        else
                            throw new Exception(response.ToString());

                    }
                }
            }
            catch (GoException ex)
            {
                throw ex;
            }
            catch (GoExceptionOperacional ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// GETs {host}/Api/urlwebapi synchronously and returns the JSON field hostwebapi; unlike
        /// PegaUrlSAAS, the URL is built without slash normalization.
        /// </summary>
        public static string DevolveAPI(string hostWebApi)
        {
            try
            {
                //usando HttpClient
                using (var httpClient = new HttpClient())
                {
                    //HTTP GET
                    using (var request = new HttpRequestMessage())
                    {
                        request.Method = HttpMethod.Get;
                        request.RequestUri = new Uri(String.Format("{0}/Api/urlwebapi", hostWebApi));

                        using (var response = httpClient.SendAsync(request).Result)
                        {
                            // Deserializing without a target type gives a dynamic JSON object, so
                            // hostwebapi is looked up at run time and .Value takes the raw value
                            // out of its JSON token.
                            dynamic objretorno = JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                            return objretorno.hostwebapi.Value;
                        }
                    }
                }
            }
            catch (GoException ex)
            {
                throw ex;
            }
            catch (GoExceptionOperacional ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        public static string IdentificaCliente(string hostWebApi)
        {
            try
            {
                string[] str = hostWebApi.Split('/');

                if (str == null || str.Length == 0)
                    return string.Empty;

                if (!string.IsNullOrEmpty(str[str.Length - 1]))
                    return str[str.Length - 1];

                if (str.Length > 1)
                    return str[str.Length - 2];

                return string.Empty;
            }
            catch (GoException ex)
            {
                throw ex;
            }
            catch (GoExceptionOperacional ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
