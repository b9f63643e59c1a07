/*
 * Holds an access token and a refresh token as plain strings.
 */
namespace ixbenex.ReqParams
{
    public class ReqParams_RefreshToken
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
