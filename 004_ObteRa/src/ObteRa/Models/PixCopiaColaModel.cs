/*
 * Holds the fields read from a Pix copy-and-paste code as plain settable properties, alongside the
 * raw payload and a validity flag.
 */
namespace ObteRa.Models
{
    /// <summary>
    /// Campos lidos de um código Pix "copia e cola" (ObteRa.Services.Pix.LerUrlPixCopiaCola).
    /// </summary>
    public class PixCopiaColaModel
    {
        public bool isValid { get; set; }
        public string Payload { get; set; }
        public string Chave { get; set; }
        public string Descricao { get; set; }
        public string CodigoCategoriaComercio { get; set; }
        public string MoedaTransacao { get; set; }
        /// <summary>
        /// The amount stays as the text read from the code, so nothing here parses or rounds it.
        /// </summary>
        public string Valor { get; set; }
        public string CodigoPais { get; set; }
        public string CodigoBeneficiario { get; set; }
        public string NomeBeneficiario { get; set; }
        public string CodigoCidade { get; set; }
        public string NomeCidade { get; set; }
        public string CodigoPostal { get; set; }
        public string DadosAdicionais { get; set; }
        public string Nome { get; set; }
        public string Identificador { get; set; }
    }
}
