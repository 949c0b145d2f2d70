/*
 * Two single-field reply shapes: a billingId and an error reason.
 */
namespace ObteRa.JALDATIX_MODEL
{
    public class BoletoInfo
    {
        public string billingId { get; set; }
    }
    public class BoletoErro
    { 
        public string reason { get; set; }
    }
}
