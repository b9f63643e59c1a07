using ixbenex.Filters;
using ixbenex.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Net.Http.Headers;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace lorbetec_api.Tests
{
    public class AuthorizeProxyTests
    {
        [Fact]
        public async Task ProxyActionWithoutItsHeadersAnswers401()
        {
            using (ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE))
            {
                HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Get,
                    "api/Alias/doGetAliasesAction_Alias", new Dictionary<string, string>() { { "ACCESS-TOKEN-RP", "token" } }));
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            }

            using (ApiFactory api = new ApiFactory(AppParams.APP_MODE.SAAS))
            {
                HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Get,
                    "api/PerimetreBuilder/doGetStartupInfosAction_PerimeterBuilder",
                    new Dictionary<string, string>() { { "XSRF-RP", "xsrf" }, { "ACCESS-TOKEN-RP", "token" }, { "TARGETIDENTIFIER", "T1" } }));
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                Assert.Equal(AppParams.APP_MODE.SAAS, AppParams.D_MODE);

                //Un REMOTE-CLOUD-API absent de RemoteCloudApiUrls : rien n'est mandaté
                Dictionary<string, string> headers = await api.SignIn("alice", "alice-secret");
                headers["REMOTE-CLOUD-API"] = ApiFactory.UnlistedRemoteUrl;
                response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Get, "api/Alias/doGetAliasesAction_Alias", headers));
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            }
        }

        [Fact]
        public async Task AuthorizationWithoutItsTokenAnswers401()
        {
            using (ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE))
            {
                DefaultHttpContext httpContext = new DefaultHttpContext() { RequestServices = api.Services };
                httpContext.Request.Headers[HeaderNames.Authorization] = "Bearer";
                AuthorizationFilterContext context = new AuthorizationFilterContext(new ActionContext(httpContext, new RouteData(), new ActionDescriptor()), new List<IFilterMetadata>());
                await new AuthorizeAttribute().OnAuthorizationAsync(context);
                Assert.Equal(StatusCodes.Status401Unauthorized, ((JsonResult)context.Result).StatusCode);
            }
        }
    }
}
