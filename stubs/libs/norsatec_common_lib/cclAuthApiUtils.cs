// Stand-in for norsatec_common_lib (Common.Api.AuthApiUtils): the maker's library can't be had here.
// HTTP client of the auth API (hub); its paths are those that stubs/remote serves.
using norsatec_common_lib.Common.Models;
using norsatec_common_lib.Common.Utils.HttpUtils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace norsatec_common_lib.Common.Api.AuthApiUtils
{
    public interface IcclAuthApiUtils
    {
        Task<string> doGetAppTokenAction_cclAuthApiUtils(NORSATEC_APPLICATION_ID _applicationId);
        Task<Model_AuthenticatedAccess> doRefreshAuthenticationTokenAction_cclAuthApiUtils(string _appToken, string _accessToken, string _refreshToken);
        Task<object> doGetUserByTokenAction_cclAuthApiUtils(string _appToken, string _accessToken);
    }

    public class cclAuthApiUtils : IcclAuthApiUtils
    {
        private readonly cclHttpUtils mHttpUtils;

        public cclAuthApiUtils(IHttpClientFactory _clientFactory, string _authApiUrl)
        {
            mHttpUtils = new cclHttpUtils(_clientFactory, _authApiUrl);
        }

        public async Task<string> doGetAppTokenAction_cclAuthApiUtils(NORSATEC_APPLICATION_ID _applicationId)
        {
            return JsonConvert.DeserializeObject<string>(
                await mHttpUtils.GetRequest("/api/authapi/doGetAppTokenAction_AuthApi/" + (int)_applicationId, null, null));
        }

        public async Task<Model_AuthenticatedAccess> doRefreshAuthenticationTokenAction_cclAuthApiUtils(string _appToken, string _accessToken, string _refreshToken)
        {
            string body = JsonConvert.SerializeObject(new Model_AuthenticatedAccess() { access_token = _accessToken, refresh_token = _refreshToken });
            return JsonConvert.DeserializeObject<Model_AuthenticatedAccess>(
                await mHttpUtils.PostRequest("/api/authapi/doRefreshAuthenticationTokenAction_AuthApi",
                    new StringContent(body, Encoding.UTF8, "application/json"),
                    new Dictionary<string, string>() { { "APP-TOKEN", _appToken } }));
        }

        public async Task<object> doGetUserByTokenAction_cclAuthApiUtils(string _appToken, string _accessToken)
        {
            return JsonConvert.DeserializeObject(
                await mHttpUtils.GetRequest("/api/authapi/doGetUserByTokenAction_AuthApi", null,
                    new Dictionary<string, string>() { { "APP-TOKEN", _appToken }, { "Authorization", "Bearer " + _accessToken } }));
        }
    }
}
