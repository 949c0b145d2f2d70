/*
 * Holds one error entry. ThrowIfUnsuccessfulAsync reads an array of these and joins each Mensagem.
 */
namespace GarviRix.eNotas.DTO
{
    public class ErrorDTO
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
    }
}
