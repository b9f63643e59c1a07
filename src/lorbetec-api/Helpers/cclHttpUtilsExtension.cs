using ixbenex.Models;
using norsatec_common_lib.Common.Utils.HttpUtils;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ixbenex.Helpers
{
    /// <summary>
    /// Forwards to cclHttpUtils. _apiUrl is a path such as "/api/alias/...", and callers give the
    /// base URL to the cclHttpUtils constructor.
    /// </summary>
    public static class cclHttpUtilsExtension
    {
        //GET vers l'API TalsaFen, renvoie le corps de la réponse
        public static Task<string> GetRequestToTalsaFen(this cclHttpUtils _httpUtils, TalsaFenUser _user, string _apiUrl, Dictionary<string, string> _queryParams, Dictionary<string, string> _headers)
        {
            return _httpUtils.GetRequest(_apiUrl, _queryParams, _headers);
        }

        //POST vers l'API TalsaFen, renvoie le corps de la réponse
        public static Task<string> PostRequestToTalsaFen(this cclHttpUtils _httpUtils, TalsaFenUser _user, string _apiUrl, HttpContent _content, Dictionary<string, string> _headers)
        {
            return _httpUtils.PostRequest(_apiUrl, _content, _headers);
        }
    }
}
