namespace SyvaVia
{
    /// <summary>
    /// Membros do BaseUtility usados pela exportação de NFS-e (009 GarviRix).
    /// </summary>
    public static partial class BaseUtility
    {
        /// <summary>
        /// Mantém somente os dígitos do texto ("17.19" retorna "1719").
        /// </summary>
        public static string SoNumeros(string texto)
        {
            System.Text.StringBuilder numeros = new System.Text.StringBuilder();
            foreach (char c in texto ?? string.Empty)
            {
                if (c >= '0' && c <= '9')
                    numeros.Append(c);
            }
            return numeros.ToString();
        }
    }
}
