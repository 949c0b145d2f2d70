/*
 * Result shape pairing an integer situacao code with a msg text.
 */
namespace ObteRa.JALDATIX_MODEL
{
    public class CancelamentoReservaRetorno
    {
        public int situacao { get; set; }
        public string msg { get; set; }
    }
}
