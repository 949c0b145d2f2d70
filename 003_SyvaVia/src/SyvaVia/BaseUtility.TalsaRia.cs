using System.IO;

namespace SyvaVia
{
    /// <summary>
    /// Membros de BaseUtility usados pelo TalsaRia (006).
    /// </summary>
    public static partial class BaseUtility
    {
        /// <summary>
        /// O conteúdo do arquivo informado.
        /// </summary>
        public static byte[] ArquivoParaByte(string Arquivo)
        {
            return File.ReadAllBytes(Arquivo);
        }
    }
}
