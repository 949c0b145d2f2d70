/*
 * Pairs an integer email_id with its email address string.
 */
namespace ObteRa.JALDATIX_MODEL
{
    public class Contato
    {
        public int email_id { get; set; }
        public string email { get; set; }
    }
}
