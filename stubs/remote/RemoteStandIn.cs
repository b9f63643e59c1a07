// Stand-in (stubs/remote) for the servers that can't be had here: the auth API (hub), the TalsaFen cloud API and
// the SQL Server of the app tokens (TdsServer). Every HTTP path is served at the root and under /QualeVik.
// Ports: remotesettings.json (HttpPort, TdsPort), or --HttpPort=… --TdsPort=… on the command line.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading.Tasks;

namespace stubs_remote
{
    public class RemoteStandIn
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions() { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Configuration.AddJsonFile("remotesettings.json", optional: true).AddCommandLine(args);
            builder.WebHost.UseUrls("http://localhost:" + builder.Configuration.GetValue("HttpPort", 5081));
            RemoteStore store = new RemoteStore(Path.Combine(AppContext.BaseDirectory, "users.json"));
            builder.Services.AddSingleton(store);
            builder.Services.AddHostedService(_ => new TdsServer(store, builder.Configuration.GetValue("TdsPort", 14330)));

            WebApplication app = builder.Build();
            app.UsePathBase("/QualeVik");

            #region TALSAFEN : CONNEXION
            app.MapPost("/api/auth/doAuthenticateAction_Auth", async (HttpRequest request) =>
            {
                JObject credentials = await ReadBody<JObject>(request);
                JObject user = store.GetUser((string)credentials["UserName"]);
                if (user == null || (string)user["PASSWORD"] != (string)credentials["Password"])
                {
                    return Results.Unauthorized();
                }
                (string accessToken, string refreshToken, string xsrfAppTokenId) = store.doSignIn((string)user["USERNAME"]);
                return Json(new { USERNAME = (string)user["USERNAME"], access_token = accessToken, refresh_token = refreshToken, XSRF_APP_TOKEN_ID = xsrfAppTokenId });
            });
            #endregion

            #region API D'AUTHENTIFICATION (HUB)
            app.MapGet("/api/authapi/doGetAppTokenAction_AuthApi/{applicationId:int}", (int applicationId) => Json(store.doCreateAppToken()));

            app.MapPost("/api/authapi/doRefreshAuthenticationTokenAction_AuthApi", async (HttpRequest request) =>
            {
                JObject access = await ReadBody<JObject>(request);
                var renewed = store.IsAppToken(request.Headers["APP-TOKEN"]) ? store.doRefresh((string)access["access_token"], (string)access["refresh_token"]) : null;
                return renewed == null ? Results.Unauthorized() : Json(new { access_token = renewed.Value.AccessToken, refresh_token = renewed.Value.RefreshToken });
            });

            app.MapGet("/api/authapi/doGetUserByTokenAction_AuthApi", (HttpRequest request) =>
            {
                RemoteSession session = store.IsAppToken(request.Headers["APP-TOKEN"]) ? store.GetSession(BearerToken(request)) : null;
                return session == null ? Results.Unauthorized() : Json(new { session.USERNAME });
            });
            #endregion

            return app;
        }

        private static string BearerToken(HttpRequest _request)
        {
            string authorization = _request.Headers.Authorization;
            return authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
        }

        private static async Task<T> ReadBody<T>(HttpRequest _request)
        {
            using StreamReader reader = new StreamReader(_request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }

        private static IResult Json(object _value)
        {
            return Results.Content(JsonConvert.SerializeObject(_value), "application/json");
        }
    }
}
