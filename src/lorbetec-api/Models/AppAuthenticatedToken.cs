/*
 * Pairs a TalsaFenUser with the AccessTokenRP and XsrfRPToken strings.
 */
namespace ixbenex.Models
{
    public class AppAuthenticatedToken
    {
        public TalsaFenUser User { get; set; }
        public string AccessTokenRP { get; set; }
        public string XsrfRPToken { get; set; }
    }
}
