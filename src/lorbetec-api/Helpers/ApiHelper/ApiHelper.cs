/*
 * Captures two host addresses from the current HTTP context once, in the constructor, and exposes
 * them read-only. An instance therefore reflects the request that was current when it was created.
 */
using Microsoft.AspNetCore.Http;

namespace ixbenex.Helpers.ApiHelper
{
    public class ApiHelper : IApiHelper
    {
        private readonly string mRemoteApiUrl;
        private readonly string mRemoteTalsaFenApiUrl;

        public ApiHelper(IHttpContextAccessor _httpContextAccessor)
        {
            mRemoteApiUrl = _httpContextAccessor.HttpContext.GetHostAddress();
            mRemoteTalsaFenApiUrl = _httpContextAccessor.HttpContext.GetTalsaFenHostAddress();
        }

        public string RemoteApiUrl => mRemoteApiUrl;
        public string TalsaFenApiUrl => mRemoteTalsaFenApiUrl;
    }
}
