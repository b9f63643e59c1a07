/*
 * Authorization filter that requires a two-part Authorization header and validates its token
 * against the remote auth API. On success it stores the returned user in HttpContext.Items under
 * "User" for later code in the same request. A missing header or an unknown user is answered with
 * a 401 JSON ResponseMessage, and the action does not run.
 */
using ixbenex.Helpers;
using norsatec_common_lib.Common.Api.AuthApiUtils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;
using System.Net.Http;
using System.Threading.Tasks;
using AppParams = ixbenex.Models.AppParams;

namespace ixbenex.Filters
{
    public class AuthorizeAttribute : System.Attribute, IAsyncAuthorizationFilter
    {
        private readonly string mHeaderNorsatecToken = "NORSATEC-TOKEN";
        public AuthorizeAttribute()
        {
        }

        public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            // Checking that the split yields at least two parts guarantees that index 1 exists
            // below. For example, a header holding only "Bearer" splits into one part and is
            // rejected.
            if (!context.HttpContext.Request.Headers.ContainsKey(HeaderNames.Authorization) || context.HttpContext.Request.Headers[HeaderNames.Authorization].ToString().Split(' ').Length < 2)
            {
                context.Result = new JsonResult(new ResponseMessage<string>("Unauthorized")) { StatusCode = StatusCodes.Status401Unauthorized };
                return;
            }

            //Vérification du token d'api via AuthApi
            IHttpClientFactory httpClientFactory = context.HttpContext.RequestServices.GetService<IHttpClientFactory>();
            string remoteApiUrl = context.HttpContext.GetHostAddress();
            string accessToken = context.HttpContext.Request.Headers[HeaderNames.Authorization].ToString().Split(' ')[1];
            var authApiUtils = new cclAuthApiUtils(httpClientFactory, remoteApiUrl);
            // An app token for NORSATEC_HUB is fetched first because the user lookup takes it
            // along with the caller's access token. The auth API address is the current request's
            // host.
            string appToken = await authApiUtils.doGetAppTokenAction_cclAuthApiUtils(norsatec_common_lib.Common.Models.NORSATEC_APPLICATION_ID.NORSATEC_HUB);
            var user = await authApiUtils.doGetUserByTokenAction_cclAuthApiUtils(appToken, accessToken);
            if (user == null)
            {
                context.Result = new JsonResult(new ResponseMessage<string>("Unauthorized")) { StatusCode = StatusCodes.Status401Unauthorized };
                return;
            }
            
            //Ajout de l'utilisateur authentifié au context HTTP de la requête pour utilisation dans la logique du contrôleur
            context.HttpContext.Items["User"] = user;
        }
    }
}
