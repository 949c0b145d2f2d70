using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace BancosTelmerix.Tests
{
    /// <summary>
    /// Builds the DataSets the jobs read: a row is given as name/value pairs and each missing column
    /// is added with the value's type. Dates are read day-first by the library, so the tests run
    /// under pt-BR, as the product does.
    /// </summary>
    internal static class Dados
    {
        public static void Cultura()
        {
            CultureInfo pt = new CultureInfo("pt-BR");
            CultureInfo.DefaultThreadCurrentCulture = pt;
            Thread.CurrentThread.CurrentCulture = pt;
        }

        public static DataTable Tabela(this DataSet ds, string nome)
        {
            return ds.Tables.Contains(nome) ? ds.Tables[nome] : ds.Tables.Add(nome);
        }

        public static DataRow Linha(this DataTable t, params object[] pares)
        {
            for (int i = 0; i < pares.Length; i += 2)
            {
                string col = (string)pares[i];
                object val = pares[i + 1];
                if (!t.Columns.Contains(col))
                    t.Columns.Add(col, val == null || val == DBNull.Value ? typeof(string) : val.GetType());
            }
            DataRow r = t.NewRow();
            for (int i = 0; i < pares.Length; i += 2)
                r[(string)pares[i]] = pares[i + 1] ?? DBNull.Value;
            t.Rows.Add(r);
            return r;
        }

        public static string[] Linhas(string arquivo)
        {
            return arquivo.Replace("\r\n", "\n").Split('\n').Where(l => l.Length > 0).ToArray();
        }

        /// <summary>Field at 1-based positions de..ate, as the layouts number them.</summary>
        public static string Campo(this string linha, int de, int ate)
        {
            return linha.Substring(de - 1, ate - de + 1);
        }

        public static Stream Fluxo(string texto)
        {
            return new MemoryStream(Encoding.Default.GetBytes(texto));
        }
            /// <summary>
        /// A fixed-width record of the given size, blank-filled, with each value written at its
        /// 1-based starting position: Registro(400, 1, "0", 2, "RETORNO").
        /// </summary>
        public static string Registro(int tamanho, params object[] posValores)
        {
            char[] l = new string(' ', tamanho).ToCharArray();
            for (int i = 0; i < posValores.Length; i += 2)
            {
                string v = posValores[i + 1].ToString();
                v.CopyTo(0, l, (int)posValores[i] - 1, v.Length);
            }
            return new string(l);
        }

        public static string Arquivo(params string[] linhas)
        {
            return string.Join("\r\n", linhas) + "\r\n";
        }
    }
}
