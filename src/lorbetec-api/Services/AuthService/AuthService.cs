/*
 * Authenticates a username and password against TalsaFen and returns the TalsaFenUser read from
 * the reply. In SAAS mode, the caller's REMOTE-CLOUD-API header must first match one of the
 * RemoteCloudApiUrls settings, or a CustomInternalException is thrown before any HTTP call; that
 * header then serves as the base URL. On-premise, the configured TalsaFenApiUrl is used, with the
 * same /QualeVik prefix rule as AliasService. The credentials go as a UTF-8 JSON body with no
 * extra headers.
 */
using ixbenex.Helpers;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Models;
using ixbenex.ReqParams;
using norsatec_common_lib.Common.Exceptions;
using norsatec_common_lib.Common.Utils.HttpUtils;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ixbenex.Services.AuthService
{
    public class AuthService : IAuthService
    {
        #region CTOR
        private readonly IHttpClientFactory mClientFactory;
        private readonly IApiHelper mApiHelper;
        private readonly IHttpContextAccessor mHttpContextAccessor;

        public AuthService(IHttpClientFactory _clientFactory, IApiHelper _apiHelper, IHttpContextAccessor _httpContextAccessor)
        {
            mClientFactory = _clientFactory;
            mApiHelper = _apiHelper;
            mHttpContextAccessor = _httpContextAccessor;
        }
        #endregion

        #region AUTHENTIFICATION
        public async Task<TalsaFenUser> doAuthenticateToTalsaFenAction_AuthService(string _username, string _password)
        {
            // A header that differs from a listed URL only by letter case or a trailing slash
            // passes. A missing header reads as an empty string and fails against any non-empty
            // listed URL.
            if (AppParams.D_MODE == AppParams.APP_MODE.SAAS && !mHttpContextAccessor.HttpContext.IsAllowedRemoteCloudApi())
            {
                // Code -1, carrying the stack trace captured at this point; the controller calling
                // this service decides how it maps to an HTTP status.
                throw new CustomInternalException(-1, "L'API TalsaFen demandée n'est pas autorisée.", new StackTrace().ToString());
            }
            // This is read only after the check above, so in SAAS mode a header that is used has
            // already matched an allowed URL.
            string remoteCloudApi = AppParams.D_MODE == AppParams.APP_MODE.SAAS ? mHttpContextAccessor.HttpContext.Request.Headers["REMOTE-CLOUD-API"][0] : null;
            string apiUrl = "/api/auth/doAuthenticateAction_Auth";

            #region REDIR QualeVik ON-PREMISE
            if (AppParams.D_MODE == AppParams.APP_MODE.ONPREMISE && mApiHelper.TalsaFenApiUrl.Contains("localhost"))
            {
                apiUrl = string.Format("/QualeVik{0}", apiUrl);
            }
            #endregion

            // With default settings the body keys are UserName and Password, as the class declares
            // them.
            string credentials = JsonConvert.SerializeObject(new ReqParams_Auth() { UserName = _username, Password = _password });
            return JsonConvert.DeserializeObject<TalsaFenUser>(
                await new cclHttpUtils(
                        mClientFactory,
                        AppParams.D_MODE == AppParams.APP_MODE.SAAS ? remoteCloudApi : mApiHelper.TalsaFenApiUrl
                    ).PostRequestToTalsaFen(null, apiUrl,
                    new StringContent(credentials, Encoding.UTF8, "application/json"),
                    new Dictionary<string, string>()
                ));
        }
        #endregion
    }
}
