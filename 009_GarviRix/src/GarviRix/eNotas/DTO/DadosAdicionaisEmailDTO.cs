/*
 * Holds one string of extra e-mail recipients, nested as NFeDTO.DadosAdicionaisEmail.
 */
namespace GarviRix.eNotas.DTO
{
    public class DadosAdicionaisEmailDTO
    {
        public string OutrosDestinatarios { get; set; }
    }
}
