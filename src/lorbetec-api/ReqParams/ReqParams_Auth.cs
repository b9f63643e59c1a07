/*
 * AuthService serializes this as the JSON credentials body it posts to TalsaFen.
 */
namespace ixbenex.ReqParams
{
    public class ReqParams_Auth
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
