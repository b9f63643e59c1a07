/*
 * Handles login and token refresh for clients. Login takes an RSA-encrypted user name and password
 * and decrypts them. It authenticates through the auth service, resolves the XSRF app token by the
 * id returned with the user, and packs the user, access token and XSRF token into one response.
 * RefreshToken first obtains an app token for NORSATEC_HUB from the remote auth API, then asks the
 * same API to refresh the caller's access token with its refresh token. Both actions map
 * CustomInternalException to 400 (or 401 for a login error coded 401) and any other exception to
 * 501 with code -1.
 */
using ixbenex.Exceptions;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Helpers.AppTokenHelper;
using ixbenex.ReqParams;
using ixbenex.Services.AuthService;
using norsatec_common_lib.Common.Api.AuthApiUtils;
using norsatec_common_lib.Common.Exceptions;
using norsatec_common_lib.Common.Models;
using com.fenvaren.helpers.RSAHelper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ixbenex.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AuthController : ControllerBase
    {
        private readonly IHttpClientFactory mClientFactory;
        private readonly IRSAHelper mRsaHelper;
        private readonly IApiHelper mApiHelper;
        private readonly IAuthService mAuthService;
        private readonly IAppTokenHelper mAppTokenHelper;

        public AuthController(IHttpClientFactory _clientFactory, IRSAHelper _rsaHelper, IApiHelper _apiHelper, IAuthService _authService, IAppTokenHelper _appTokenHelper)
        {
            mClientFactory = _clientFactory;
            mRsaHelper = _rsaHelper;
            mApiHelper = _apiHelper;
            mAuthService = _authService;
            mAppTokenHelper = _appTokenHelper;
        }

        [HttpPost("Login")]
        public async Task<Models.AppAuthenticatedToken> Login([FromBody] ReqParams_Auth _reqParams)
        {
            try
            {
                // Both credentials arrive RSA-encrypted and are decrypted before the auth service
                // sees them, so whatever the decryption throws is mapped by the catch clauses
                // below.
                string username = mRsaHelper.Decrypt(_reqParams.UserName);
                string password = mRsaHelper.Decrypt(_reqParams.Password);
                Models.TalsaFenUser talsaFenUser = await mAuthService.doAuthenticateToTalsaFenAction_AuthService(username, password);
                // The XSRF token is looked up by the id the auth service put on the user. If no
                // row matches, AppTokenHelper throws CustomInternalException and the login ends as
                // 400.
                string xsrfToken = mAppTokenHelper.doGetAppTokenFromId(talsaFenUser.XSRF_APP_TOKEN_ID);
                // The decrypted user name is written back onto the user object so the response
                // carries it.
                talsaFenUser.USERNAME = username;
                return new Models.AppAuthenticatedToken()
                {
                    User = talsaFenUser,
                    AccessTokenRP = talsaFenUser.access_token,
                    XsrfRPToken = xsrfToken
                };
            }
            catch (CustomInternalException e)
            {
                // An internal 401 is kept as 401, with a generic "incorrect credentials" message
                // in place of the internal description. Any other internal code becomes 400.
                if (e.ErrorCode == StatusCodes.Status401Unauthorized)
                {
                    throw new CustomApiException(HttpStatusCode.Unauthorized, e.ErrorCode, "Identifiants incorrects !", e.ReasonPhrase, e.ErrorStackTrace);
                }
                throw new CustomApiException(HttpStatusCode.BadRequest, e.ErrorCode, e.ErrorDescription, e.ReasonPhrase, e.ErrorStackTrace);
            }
            catch (Exception e)
            {
                throw new CustomApiException(HttpStatusCode.NotImplemented, -1, e.Message, "Une erreur inconnue est survenue lors du traitement.", e.StackTrace);
            }
        }

        [HttpPost("RefreshToken")]
        public async Task<Model_AuthenticatedAccess> RefreshToken([FromBody] ReqParams_RefreshToken _reqParams)
        {
            try
            {
                // A new cclAuthApiUtils is built on each call against RemoteApiUrl, which
                // ApiHelper took from the current request's host. The app token must be fetched
                // first because the refresh call takes it as its first argument.
                IcclAuthApiUtils authApiUtils = new cclAuthApiUtils(mClientFactory, mApiHelper.RemoteApiUrl);
                string appToken = await authApiUtils.doGetAppTokenAction_cclAuthApiUtils(NORSATEC_APPLICATION_ID.NORSATEC_HUB);
                return await authApiUtils.doRefreshAuthenticationTokenAction_cclAuthApiUtils(appToken, _reqParams.AccessToken, _reqParams.RefreshToken);
            }
            catch (CustomInternalException e)
            {
                throw new CustomApiException(HttpStatusCode.BadRequest, e.ErrorCode, e.ErrorDescription, e.ReasonPhrase, e.ErrorStackTrace);
            }
            catch (Exception e)
            {
                throw new CustomApiException(HttpStatusCode.NotImplemented, -1, e.Message, "Une erreur inconnue est survenue lors du traitement.", e.StackTrace);
            }
        }
    }
}
