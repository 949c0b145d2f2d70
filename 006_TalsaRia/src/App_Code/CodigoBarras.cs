/*
 * Turns text read from a scanned document into a payment. A QR Code text is kept as a PIX payload
 * when the object is built. A bar code goes through Validacao_CodBarra, which brings 44, 47 or 48
 * digits down to the 44-digit code and, by its first digit, checks it as a bank slip or a
 * collection code. Each check verifies the general check digit with the Modulo helpers and then
 * fills the code, typed line, value and payment type on the same instance.
 */
using System;
using System.Globalization;
using System.Linq;

namespace TalsaRia.App_Code
{
    /// <summary>
    /// Leitura de um código lido de um documento digitalizado: código de barras (boleto bancário ou
    /// arrecadação/concessionária, 44 dígitos, ou a linha digitável de 47/48 dígitos) ou QR Code (PIX).
    /// </summary>
    public class CodigoBarras
    {
        #region Propriedades
        /// <summary>
        /// Text as received; the constructor never leaves it null.
        /// </summary>
        public string _Texto { get; set; }
        public bool _IsBarra { get; set; }
        public bool _IsQr { get; set; }
        public bool _Valido { get; set; }
        /// <summary>
        /// The 44-digit code, set only once a check succeeds.
        /// </summary>
        public string _CodBarras { get; set; }
        /// <summary>
        /// Typed line: 47 digits for a bank slip, 48 for a collection code.
        /// </summary>
        public string _LinhaDig { get; set; }
        public decimal _Valor { get; set; }
        /// <summary>
        /// Keeps its default when the factor is zero or the code is a collection code.
        /// </summary>
        public DateTime _Vencto { get; set; }
        public long _Inscricao { get; set; }
        public string _Tp_Inscricao { get; set; }
        public long _Inscricao_Fornecedor { get; set; }
        /// <summary>
        /// Set by this class to "Q" for a QR Code, "1" for a bank slip and "8" for a collection
        /// code.
        /// </summary>
        public string _Tp_Pagto { get; set; }
        public string _CodFornec { get; set; }
        public string _NomeFornec { get; set; }
        public string _NroDocto { get; set; }
        public string _CodigoReceita { get; set; }
        public string _LinkPix { get; set; }
        #endregion

        #region Construtor
        public CodigoBarras(string texto, bool isBarra, bool isQr)
        {
            // Null becomes empty so the digit filter and Trim below never see null.
            _Texto = texto ?? string.Empty;
            _IsBarra = isBarra;
            _IsQr = isQr;

            if (isQr)
            {
                // QR Code: PIX copia e cola
                _LinkPix = _Texto.Trim();
                _Tp_Pagto = "Q";
            }
        }
        #endregion

        #region Validação
        /// <summary>
        /// Valida o código (dígito verificador geral) e preenche código de barras, linha digitável,
        /// valor, vencimento e, na arrecadação, o código da empresa.
        /// </summary>
        public bool Validacao_CodBarra()
        {
            // Reset first so an earlier success does not survive a failed call.
            _Valido = false;
            if (!_IsBarra) return false;

            // Only digits count, so the dots and spaces of a typed line are ignored.
            string numeros = new string(_Texto.Where(char.IsDigit).ToArray());
            string codigo;

            // A 47-digit slip line is rebuilt from bank and currency (0-3), general check digit
            // (32), factor and value (33-46) and the three fields without their own digits at 9,
            // 20 and 31. A 48-digit collection line keeps the first 11 digits of each 12-digit
            // block. Both give 44 digits.
            if (numeros.Length == 44)
                codigo = numeros;
            else if (numeros.Length == 47 && numeros[0] != '8')
                codigo = numeros.Substring(0, 4) + numeros.Substring(32, 1) + numeros.Substring(33, 14)
                    + numeros.Substring(4, 5) + numeros.Substring(10, 10) + numeros.Substring(21, 10);
            else if (numeros.Length == 48 && numeros[0] == '8')
                codigo = numeros.Substring(0, 11) + numeros.Substring(12, 11) + numeros.Substring(24, 11) + numeros.Substring(36, 11);
            else
                return false;

            // The first digit picks the rule: 8 marks a collection code, any other digit a bank
            // slip.
            if (codigo[0] == '8')
                _Valido = Arrecadacao(codigo);
            else
                _Valido = Boleto(codigo);

            return _Valido;
        }

        private bool Boleto(string codigo)
        {
            // The general check digit at position 4 is computed over the other 43 digits.
            if (Modulo11Boleto(codigo.Remove(4, 1)) != codigo[4] - '0') return false;

            // Free field: the last 25 digits.
            string livre = codigo.Substring(19, 25);
            string campo1 = codigo.Substring(0, 4) + livre.Substring(0, 5);
            string campo2 = livre.Substring(5, 10);
            string campo3 = livre.Substring(15, 10);
            _CodBarras = codigo;
            // Each field gets its own modulo-10 digit, then the general digit, factor and value
            // follow: 10 + 11 + 11 + 1 + 14 = 47 digits.
            _LinhaDig = campo1 + Modulo10(campo1) + campo2 + Modulo10(campo2) + campo3 + Modulo10(campo3)
                + codigo.Substring(4, 1) + codigo.Substring(5, 14);
            // Positions 9 to 18 hold cents; for example, 0000012345 gives 123.45.
            _Valor = decimal.Parse(codigo.Substring(9, 10), CultureInfo.InvariantCulture) / 100m;

            // A factor of 0 means there is no due date.
            int fator = int.Parse(codigo.Substring(5, 4));
            if (fator > 0)
            {
                // The date is the base date plus the factor in days. When it falls before the
                // restart date, the factor is below 9000 and today is past the day before the
                // restart, the factor counts from the restart date instead. So factor 1000 gives
                // the restart date itself, and 1001 gives the next day.
                DateTime vencto = new DateTime(1997, 10, 7).AddDays(fator);
                // o fator recomeça em 1000 a partir de 22/02/2025
                if (vencto < new DateTime(2025, 2, 22) && fator < 9000 && DateTime.Today > new DateTime(2025, 2, 21))
                    vencto = new DateTime(2025, 2, 22).AddDays(fator - 1000);
                _Vencto = vencto;
            }
            _Tp_Pagto = "1";
            return true;
        }

        private bool Arrecadacao(string codigo)
        {
            // The third digit sets the check rule: 6 or 7 use modulo 10, and 8 or 9 use modulo 11.
            // Any other digit rejects the code.
            char identValor = codigo[2];
            bool mod10 = identValor == '6' || identValor == '7';
            if (!mod10 && identValor != '8' && identValor != '9') return false;

            // The check digit sits at position 3 and is computed over the other 43 digits.
            string semDv = codigo.Remove(3, 1);
            int dv = mod10 ? Modulo10(semDv) : Modulo11Arrecadacao(semDv);
            if (dv != codigo[3] - '0') return false;

            _CodBarras = codigo;
            _LinhaDig = string.Empty;
            // Four 11-digit blocks, each followed by its own digit under the same modulus, give
            // the 48-digit line.
            for (int i = 0; i < 4; i++)
            {
                string bloco = codigo.Substring(i * 11, 11);
                _LinhaDig += bloco + (mod10 ? Modulo10(bloco) : Modulo11Arrecadacao(bloco));
            }
            // valor efetivo (6 e 8); 7 e 9 trazem valor de referência
            if (identValor == '6' || identValor == '8')
                _Valor = decimal.Parse(codigo.Substring(4, 11), CultureInfo.InvariantCulture) / 100m;
            // _Valor is left untouched for 7 or 9. Positions 15 to 18 hold the company code.
            _CodFornec = codigo.Substring(15, 4);
            _Tp_Pagto = "8";
            return true;
        }
        #endregion

        #region Dígitos
        /// <summary>
        /// Weights 2 and 1 alternate from the rightmost digit, and the digits of each product are
        /// added, so 7×2 = 14 counts as 5. For "12" the sum is 2×2 + 1×1 = 5, which gives 10 − 5 =
        /// 5.
        /// </summary>
        private static int Modulo10(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                int parcial = (numero[i] - '0') * peso;
                soma += parcial / 10 + parcial % 10;
                peso = peso == 2 ? 1 : 2;
            }
            int resto = soma % 10;
            return resto == 0 ? 0 : 10 - resto;
        }

        /// <summary>
        /// Weights 2 to 9 repeat from the rightmost digit; for example, "123" gives 3×2 + 2×3 + 1×4
        /// = 16.
        /// </summary>
        private static int Soma11(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                soma += (numero[i] - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }
            return soma;
        }

        /// <summary>
        /// 11 minus the remainder, with 10 and 11 turned into 1. For "123" this is 11 − 16 % 11 =
        /// 6.
        /// </summary>
        private static int Modulo11Boleto(string numero)
        {
            int dv = 11 - Soma11(numero) % 11;
            return dv == 0 || dv == 10 || dv == 11 ? 1 : dv;
        }

        /// <summary>
        /// Remainders 0 and 1 give 0, and 10 gives 1; any other remainder gives 11 minus it. "123"
        /// leaves 5 and gives 6.
        /// </summary>
        private static int Modulo11Arrecadacao(string numero)
        {
            int resto = Soma11(numero) % 11;
            return resto == 0 || resto == 1 ? 0 : (resto == 10 ? 1 : 11 - resto);
        }
        #endregion
    }
}
