using ixbenex.Models;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using norsatec_common_lib.Common.Models;
using stubs_remote;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace lorbetec_api.Tests
{
    public class AuthTests
    {
        private static string StoredAppToken(string _table, string _appTokenId)
        {
            return (string)ApiFactory.Remote.Services.GetRequiredService<RemoteStore>().doSelect(_table, "ID", _appTokenId)[0]["APP_TOKEN"];
        }

        [Fact]
        public async Task LoginReturnsTheUserAndTheXsrfTokenOfTheRowItsSignInCreated()
        {
            using (ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE))
            {
                AppAuthenticatedToken token = await ApiFactory.Read<AppAuthenticatedToken>(await api.Login("alice", "alice-secret"));
                Assert.Equal("alice", token.User.USERNAME);
                Assert.Equal(token.User.access_token, token.AccessTokenRP);
                Assert.Equal(StoredAppToken("ABS_APPS_TOKENS", token.User.XSRF_APP_TOKEN_ID), token.XsrfRPToken);
            }

            using (ApiFactory api = new ApiFactory(AppParams.APP_MODE.SAAS))
            {
                AppAuthenticatedToken token = await ApiFactory.Read<AppAuthenticatedToken>(await api.Login("bruno", "bruno-secret"));
                Assert.Equal("bruno", token.User.USERNAME);
                Assert.Equal(StoredAppToken("CC_APPS_TOKENS", token.User.XSRF_APP_TOKEN_ID), token.XsrfRPToken);

                //SAAS : les identifiants ne partent que vers une API TalsaFen de RemoteCloudApiUrls
                HttpResponseMessage response = await api.Login("bruno", "bruno-secret", ApiFactory.UnlistedRemoteUrl);
                Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
                Assert.Equal("L'API TalsaFen demandée n'est pas autorisée.", (string)(await ApiFactory.Read<JObject>(response))["ErrorDescription"]);
            }
        }

        [Fact]
        public async Task LoginWithAWrongPasswordAnswers401()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE);
            HttpResponseMessage response = await api.Login("alice", "bruno-secret");
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal("Identifiants incorrects !", (string)(await ApiFactory.Read<JObject>(response))["ErrorDescription"]);
        }

        [Fact]
        public async Task RefreshTokenReturnsANewPairAndKillsTheOldAccessToken()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE);
            TalsaFenUser user = (await ApiFactory.Read<AppAuthenticatedToken>(await api.Login("alice", "alice-secret"))).User;
            object refresh = new { AccessToken = user.access_token, RefreshToken = user.refresh_token };

            HttpResponseMessage response = await api.CreateClient().PostAsync("api/Auth/RefreshToken", ApiFactory.Json(refresh));
            Model_AuthenticatedAccess access = await ApiFactory.Read<Model_AuthenticatedAccess>(response);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.NotEqual(user.access_token, access.access_token);
            Assert.NotEqual(user.refresh_token, access.refresh_token);

            response = await api.CreateClient().PostAsync("api/Auth/RefreshToken", ApiFactory.Json(refresh));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Fact]
        public async Task RefreshTokenOfAnotherAccessTokenAnswers400()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE);
            TalsaFenUser alice = (await ApiFactory.Read<AppAuthenticatedToken>(await api.Login("alice", "alice-secret"))).User;
            TalsaFenUser bruno = (await ApiFactory.Read<AppAuthenticatedToken>(await api.Login("bruno", "bruno-secret"))).User;

            HttpResponseMessage response = await api.CreateClient().PostAsync("api/Auth/RefreshToken",
                ApiFactory.Json(new { AccessToken = alice.access_token, RefreshToken = bruno.refresh_token }));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }
    }
}
