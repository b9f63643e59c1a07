/*
 * Authorization filter for proxied calls. It requires the XSRF-RP and ACCESS-TOKEN-RP headers to
 * be present; in SAAS mode it also requires REMOTE-CLOUD-API and acceptance by
 * IsAllowedRemoteCloudApi. The first failing check sets a 401 JSON result and returns. When all
 * checks pass, no result is set and the action runs.
 */
using ixbenex.Helpers;
using ixbenex.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Threading.Tasks;

namespace ixbenex.Filters
{
    public class AuthorizeProxyAttribute : System.Attribute, IAsyncAuthorizationFilter
    {
        private string XSRF_RP_HEADER_NAME = "XSRF-RP";
        private string ACCESS_TOKEN_RP_HEADER_NAME = "ACCESS-TOKEN-RP";
        private string REMOTE_CLOUD_API_HEADER_NAME = "REMOTE-CLOUD-API";

        public AuthorizeProxyAttribute()
        {
        }

        public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            if (!context.HttpContext.Request.Headers.ContainsKey(XSRF_RP_HEADER_NAME))
            {
                context.Result = new JsonResult(new ResponseMessage<string>("Unauthorized")) { StatusCode = StatusCodes.Status401Unauthorized };
                return;
            }

            if (!context.HttpContext.Request.Headers.ContainsKey(ACCESS_TOKEN_RP_HEADER_NAME))
            {
                context.Result = new JsonResult(new ResponseMessage<string>("Unauthorized")) { StatusCode = StatusCodes.Status401Unauthorized };
                return;
            }

            // Outside SAAS mode the remote cloud check is skipped entirely.
            if (AppParams.D_MODE == AppParams.APP_MODE.SAAS)
            {
                if (!context.HttpContext.Request.Headers.ContainsKey(REMOTE_CLOUD_API_HEADER_NAME) || !context.HttpContext.IsAllowedRemoteCloudApi())
                {
                    context.Result = new JsonResult(new ResponseMessage<string>("Unauthorized")) { StatusCode = StatusCodes.Status401Unauthorized };
                    return;
                }
            }
        }
    }
}
