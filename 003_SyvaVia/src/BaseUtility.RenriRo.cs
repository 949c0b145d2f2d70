using System;

namespace SyvaVia
{
    /// <summary>
    /// Membros de BaseUtility usados pelo RenriRo (EFD-Reinf): conexão do banco do eSocial/Reinf e número aleatório do id dos eventos.
    /// </summary>
    public static partial class BaseUtility
    {
        #region RenriRo

        public static string Retorna_StringConexao_eSocial()
        {
            return Recupera_StringConexao_eSocial(Retorna_StringConexao());
        }

        /// <summary>
        /// Conexão do banco do eSocial/Reinf de uma conexão de aplicação: ConnectionStrings StringConexao_eSocial,
        /// senão o banco &lt;catálogo&gt;_eSocial no mesmo servidor, senão a própria conexão.
        /// </summary>
        public static string Recupera_StringConexao_eSocial(string stringConexao)
        {
            return Recupera_StringConexao_Banco(stringConexao, "StringConexao_eSocial", "_eSocial");
        }

        private static readonly Random _Random = new Random();

        /// <summary>Número de n dígitos aleatórios (os zeros à esquerda se perdem).</summary>
        public static int NumeroRandom(int n)
        {
            string saida = "0";
            lock (_Random)
            {
                for (int i = 0; i < n; i++)
                    saida += _Random.Next(0, 10).ToString();
            }
            return Convert.ToInt32(saida);
        }

        #endregion
    }
}
