/*
 * Holds the invoice customer, nested as NFeDTO.Cliente, along with its own EnderecoDTO address.
 */
namespace GarviRix.eNotas.DTO
{
    public class ClienteDTO
    {
        public string CpfCnpj { get; set; }
        public string Email { get; set; }
        public EnderecoDTO Endereco { get; set; }
        public string InscricaoEstadual { get; set; }
        public string InscricaoMunicipal { get; set; }
        public string Nome { get; set; }
        public string Telefone { get; set; }
        /// <summary>
        /// Newtonsoft writes a char as a one-character JSON string.
        /// </summary>
        public char TipoPessoa { get; set; }
    }
}
