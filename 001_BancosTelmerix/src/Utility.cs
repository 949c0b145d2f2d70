/*
 * Static helpers that clean and reshape strings: they map accented letters to plain ones, strip
 * symbols, filter to digits or letters, zero-pad or cut to a width, add CNPJ or CPF punctuation,
 * wrap text, and build random digit numbers. The class keeps no state apart from _newline.
 * TextoDivide uses _newline both to find line ends and to end each line it emits. The ZeroEsquerda
 * variants run the SoNumeros_Letras filters first, and TextoDivide asks QuebraLinha where to
 * break.
 */
using System;
using System.Text;

namespace BancosTelmerix
{
    class Utility
    {
        protected const string _newline = "\n";

        public static string RetiraCaracteresEspeciais(string valor)
        {
            // The two strings are matched by index, so both must keep the same length. The four
            // marks and ª º become spaces. Every replacement is plain ASCII and never appears in
            // the source list, so the order of replacement does not matter.
            string com_acentos = "´`~¨áéíóúâêîôûãõçàèìòùäëïüñÁÉÍÓÚÂÊÎÔÛÃÕÇÀÈÌÒÙÄËÏÖÜÑªº";
            string sem_acentos = "    aeiouaeiouaocaeiouaeiunAEIOUAEIOUAOCAEIOUAEIOUN  ";

            for (int i = 0; i < com_acentos.Length; i++)
            {
                valor = valor.Replace(com_acentos.Substring(i, 1), sem_acentos.Substring(i, 1));
            }

            return valor;
        }
        public static string RetiraTodosCaracteresEspeciais(string valor)
        {
            // Like RetiraCaracteresEspeciais, but every punctuation character after the letters
            // maps to a space. Word gaps are kept rather than words being merged.
            string com_acentos = "´`~¨áéíóúâêîôûãõçàèìòùäëïüñÁÉÍÓÚÂÊÎÔÛÃÕÇÀÈÌÒÙÄËÏÖÜÑªº'.\"!@#$%¨&*:;=+-_,^~<>|()§°¹²³£¢¬{}[]\\/";
            string sem_acentos = "    aeiouaeiouaocaeiouaeiunAEIOUAEIOUAOCAEIOUAEIOUN                                         ";

            for (int i = 0; i < com_acentos.Length; i++)
            {
                valor = valor.Replace(com_acentos.Substring(i, 1), sem_acentos.Substring(i, 1));
            }

            return valor;
        }
        public static string RemoveCaracteresEspeciais(string valor)
        {
            // These characters are deleted rather than replaced, so the result can be shorter than
            // the input. Accented letters are left as they are.
            string com_acentos = "´`~ªº'.\"!@#$%¨&*:;=+-_,^~<>|()§°¹²³£¢¬{}[]\\/";

            for (int i = 0; i < com_acentos.Length; i++)
            {
                valor = valor.Replace(com_acentos.Substring(i, 1), "");
            }

            return valor;
        }

        public static string SoNumeros(string Origem, int Tamanho)
        {
            string tmp = "";

            Origem = Origem.Trim();

            for (int i = 0; i < Origem.Length; i++)
            {
                if ("0123456789".Contains(Origem.Substring(i, 1)))
                    tmp = tmp + Origem.Substring(i, 1);
            }

            // Keeps the leftmost digits. For example, ("12.345-6", 5) gives "123456", which is cut
            // to "12345". ("7-8", 4) gives "0078".
            if (tmp.Length < Tamanho)
                return tmp.PadLeft(Tamanho, '0');
            else
                return tmp.Substring(0, Tamanho);
        }
        public static string SoNumeros(string Origem)
        {
            string tmp = "";
            int Tamanho = Origem.Length;

            // Uppercasing has no effect here because only digits are kept. Input with no digits
            // returns an empty string.
            Origem = Origem.ToUpper().Trim();

            for (int i = 0; i < Origem.Length; i++)
            {
                if ("0123456789".Contains(Origem.Substring(i, 1)))
                    tmp = tmp + Origem.Substring(i, 1);
            }

            return (tmp);
        }

        public static string SoNumeros_Letras(string Origem)
        {
            string tmp = "";
            int Tamanho = Origem.Length;

            // Uppercasing comes before the filter so lowercase letters survive. Inner spaces are
            // kept and the ends are trimmed. Accented letters are dropped because they are not in
            // the set.
            Origem = Origem.ToUpper().Trim();

            for (int i = 0; i < Origem.Length; i++)
            {
                if ("0123456789ABCDEFGHIJKLMNOPQRSTUVXZWY ".Contains(Origem.Substring(i, 1)))
                    tmp = tmp + Origem.Substring(i, 1);
            }

            return (tmp);
        }

        public static string SoNumeros_Letras_SemBrancos(string Origem)
        {
            string tmp = "";
            int Tamanho = Origem.Length;

            Origem = Origem.ToUpper().Trim();

            for (int i = 0; i < Origem.Length; i++)
            {
                if ("0123456789ABCDEFGHIJKLMNOPQRSTUVXZWY".Contains(Origem.Substring(i, 1)))
                    tmp = tmp + Origem.Substring(i, 1);
            }

            return (tmp);
        }

        public static string SoNumeros_SubstituiLetrasEspacos(string Origem)
        {
            string tmp = "";
            int Tamanho = Origem.Length;

            Origem = Origem.ToUpper().Trim();

            for (int i = 0; i < Origem.Length; i++)
            {
                // Keeps the trimmed length. Each non-digit becomes '0', so "12A 3" gives "12003".
                if ("0123456789".Contains(Origem.Substring(i, 1)))
                    tmp = tmp + Origem.Substring(i, 1);
                else
                    tmp = tmp + '0';
            }

            return (tmp);
        }

        public static string ZeroEsquerda(string Origem, int Tamanho)
        {
            // For example, ("ab-1", 6) is filtered to "AB1" and padded to "000AB1". A value longer
            // than the width keeps its left part.
            Origem = SoNumeros_Letras(Origem.Trim());

            if (Origem.Length < Tamanho)
                return Origem.PadLeft(Tamanho, '0');
            else
                return Origem.Substring(0, Tamanho);
        }

        public static string ZeroEsquerda_SemBrancos(string Origem, int Tamanho)
        {
            Origem = SoNumeros_Letras_SemBrancos(Origem.Trim());
            
            if (Origem.Length < Tamanho)
                return Origem.PadLeft(Tamanho, '0');
            else
                return Origem.Substring(0, Tamanho);
        }

        public enum ConverteCnpjCpfOption
        {
            Cnpj = 1,
            Cpf = 2
        }

        public static string ConverteCnpjCpf(string cpf_cnpj, int? tipo_pessoa)
        {
            // Empty, null and "0" skip formatting and are returned trimmed. A null input stays
            // null.
            if (cpf_cnpj != "" && cpf_cnpj != null && cpf_cnpj != "0")
            {
                if (tipo_pessoa == 1)
                {
                    // Each Insert position counts the marks already added. For example,
                    // "12345678000199" becomes "12.345.678/0001-99".
                    cpf_cnpj = cpf_cnpj.PadLeft(14, '0');
                    cpf_cnpj = cpf_cnpj.Insert(2, ".");
                    cpf_cnpj = cpf_cnpj.Insert(6, ".");
                    cpf_cnpj = cpf_cnpj.Insert(10, "/");
                    cpf_cnpj = cpf_cnpj.Insert(15, "-");
                }
                else if (tipo_pessoa == 2)
                {
                    // For example, "12345678901" becomes "123.456.789-01".
                    cpf_cnpj = cpf_cnpj.PadLeft(11, '0');
                    cpf_cnpj = cpf_cnpj.Insert(3, ".");
                    cpf_cnpj = cpf_cnpj.Insert(7, ".");
                    cpf_cnpj = cpf_cnpj.Insert(11, "-");
                }
                else
                {
                    // With no usable tipo_pessoa, the length decides. More than 11 characters gets
                    // the 14-digit mask, and anything else gets the 11-digit mask.
                    if (cpf_cnpj.Length > 11)
                    {
                        cpf_cnpj = cpf_cnpj.PadLeft(14, '0');
                        cpf_cnpj = cpf_cnpj.Insert(2, ".");
                        cpf_cnpj = cpf_cnpj.Insert(6, ".");
                        cpf_cnpj = cpf_cnpj.Insert(10, "/");
                        cpf_cnpj = cpf_cnpj.Insert(15, "-");
                    }
                    else if (cpf_cnpj.Length <= 11)
                    {
                        cpf_cnpj = cpf_cnpj.PadLeft(11, '0');
                        cpf_cnpj = cpf_cnpj.Insert(3, ".");
                        cpf_cnpj = cpf_cnpj.Insert(7, ".");
                        cpf_cnpj = cpf_cnpj.Insert(11, "-");
                    }
                }
            }
            return cpf_cnpj == null ? null : cpf_cnpj.Trim();
        }

        public static StringBuilder TextoDivide(string text, int width)
        {
            // Normalizing first means only "\n" has to be searched for.
            text = text.Replace("\r\n", "\n").Replace("\r", "\n");
            int pos;
            int next;
            StringBuilder sb = new StringBuilder();
            if (width < 1)
            {
                sb.Append(text);
                return sb;
            }
            // Each source line is handled on its own. An empty line emits just "\n", and a long
            // line is cut into pieces of at most width characters, each followed by "\n".
            for (pos = 0; pos < text.Length; pos = next)
            {
                int eol = text.IndexOf(_newline, pos);
                if (eol == -1)
                {
                    next = eol = text.Length;
                }
                else
                {
                    next = eol + _newline.Length;
                }
                if (eol > pos)
                {
                    do
                    {
                        int len = eol - pos;
                        if (len > width)
                        {
                            len = QuebraLinha(text, pos, width);
                        }
                        sb.Append(text, pos, len);
                        sb.Append(_newline);
                        pos += len;
                        // Whitespace left at a break is skipped so the next piece does not start
                        // with a blank.
                        while (pos < eol && Char.IsWhiteSpace(text[pos]))
                        {
                            pos++;
                        }
                    } while (eol > pos);
                }
                else
                {
                    sb.Append(_newline);
                }
            }
            return sb;
        }

        /// <summary>
        /// Callers must ensure pos+max-1 is inside text. TextoDivide only calls this when the rest
        /// of the line is longer than max.
        /// </summary>
        public static int QuebraLinha(string text, int pos, int max)
        {
            int eol = max - 1;
            // Searches backward for the last whitespace within the window. If there is none, the
            // word is cut hard at max.
            while (eol >= 0 && !Char.IsWhiteSpace(text[pos + eol]))
            {
                eol--;
            }
            if (eol < 0)
            {
                return max;
            }
            // Trailing whitespace before the break is dropped. For example, "abc def", pos 0, max
            // 6 finds the space at index 3 and returns 3, giving "abc".
            while (eol >= 0 && Char.IsWhiteSpace(text[pos + eol]))
            {
                eol--;
            }
            return eol + 1;
        }

        public static int NumeroRandom(int n)
        {
            Random rand = new Random();
            string arr = "0123456789";
            string str = null;
            try
            {
                for (int _i = 0; _i < n; _i++)
                {
                    // Leading zeros vanish in the conversion, so the number can have fewer than n
                    // digits. With n of 0, str stays null and Convert.ToInt32 returns 0.
                    str = str + arr[rand.Next(0, 10)];
                }
                return Convert.ToInt32(str);
            }
            catch (Exception x)
            {
                // Only the message is passed on; the original exception type and stack trace are
                // not.
                throw new Exception(x.Message.ToString());
            }
        }
    }
}
