/*
 * Token response shape whose snake_case property names match the JSON fields, so no attributes are
 * needed.
 */
namespace ObteRa.JALDATIX_MODEL
{
    public class Token
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public int refresh_expires_in { get; set; }
        public string token_type { get; set; }
        public string scope { get; set; }
    }
}
