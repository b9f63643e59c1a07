/*
 * AuthService deserializes TalsaFen's authentication response straight into this type, matching
 * JSON keys to these names.
 */
namespace ixbenex.Models
{
    public class TalsaFenUser
    {
        public string USERNAME { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string XSRF_APP_TOKEN_ID { get; set; }
    }
}
