/*
 * Holds an address, shared by ClienteDTO and EmpresaDTO.
 */
namespace GarviRix.eNotas.DTO
{
    public class EnderecoDTO
    {
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string Cidade { get; set; }
        /// <summary>
        /// These int codes are not nullable, so an unset code is always sent as 0.
        /// </summary>
        public int CodigoIbgeCidade { get; set; }
        public int CodigoIbgeUf { get; set; }
        public string Complemento { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Pais { get; set; }
        public string Uf { get; set; }
    }
}
