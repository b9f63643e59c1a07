/*
 * Fetches the alias list from TalsaFen on behalf of the current caller. It forwards the caller's
 * XSRF-RP value as the XSRF-CH header and its ACCESS-TOKEN-RP value as a Bearer Authorization
 * header. The base URL is the caller's REMOTE-CLOUD-API header in SAAS mode, or the configured
 * TalsaFenApiUrl otherwise. The path gets a /QualeVik prefix on-premise when that URL contains
 * "localhost". The response body is deserialized into a List<Model_Alias>.
 */
using ixbenex.Helpers;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Models;
using norsatec_common_lib.Common.Models;
using norsatec_common_lib.Common.Utils.HttpUtils;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ixbenex.Services.AliasService
{
    public class AliasService : IAliasService
    {
        #region CTOR
        private readonly IHttpClientFactory mClientFactory;
        private readonly IApiHelper mApiHelper;
        private readonly IHttpContextAccessor mHttpContextAccessor;

        public AliasService(IHttpClientFactory _clientFactory, IApiHelper _apiHelper, IHttpContextAccessor _httpContextAccessor)
        {
            mClientFactory = _clientFactory;
            mApiHelper = _apiHelper;
            mHttpContextAccessor = _httpContextAccessor;
        }
        #endregion

        #region GET Aliases
        public async Task<List<Model_Alias>> doGetAliasesAction_Alias()
        {
            // Each header is read by its first value, so a missing header makes [0] throw.
            // REMOTE-CLOUD-API is read only in SAAS mode and stays null otherwise.
            string xsrf = mHttpContextAccessor.HttpContext.Request.Headers["XSRF-RP"][0],
                accessTokenRP = mHttpContextAccessor.HttpContext.Request.Headers["ACCESS-TOKEN-RP"][0],
                remoteCloudApi = AppParams.D_MODE == AppParams.APP_MODE.SAAS ? mHttpContextAccessor.HttpContext.Request.Headers["REMOTE-CLOUD-API"][0] : null;

            /******************GESTION DES Headers Params*****************/
            Dictionary<string, string> dicCustomHeader = new Dictionary<string, string>();
            dicCustomHeader.Add("XSRF-CH", xsrf);
            dicCustomHeader.Add("Authorization", "Bearer " + accessTokenRP);

            string apiUrl = "/api/alias/doGetAliasesAction_Alias";

            #region REDIR QualeVik ON-PREMISE
            // Contains is case-sensitive. For example, a TalsaFenApiUrl containing "localhost"
            // gives the path /QualeVik/api/alias/doGetAliasesAction_Alias, while "LOCALHOST"
            // leaves the path unprefixed.
            if (AppParams.D_MODE == AppParams.APP_MODE.ONPREMISE && mApiHelper.TalsaFenApiUrl.Contains("localhost"))
            {
                apiUrl = string.Format("/QualeVik{0}", apiUrl);
            }
            #endregion

            // The extension ignores its user argument, so null is passed; the query dictionary is
            // empty, and a JSON null body gives a null list.
            return JsonConvert.DeserializeObject<List<Model_Alias>>(
                await new cclHttpUtils(
                    mClientFactory,
                    AppParams.D_MODE == AppParams.APP_MODE.SAAS ? remoteCloudApi : mApiHelper.TalsaFenApiUrl
                ).GetRequestToTalsaFen(null, apiUrl, new Dictionary<string, string>(), dicCustomHeader));
        }
        #endregion
    }
}
