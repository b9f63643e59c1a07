/*
 * Configures and starts the web host. The operating mode is set first into the static
 * AppParams.D_MODE, which services read on every request, and the connection string and key path
 * are captured. Services are then registered: JSON that keeps C# property names, HTTP client and
 * context access, two singletons, and scoped services that are rebuilt per request. One inline
 * middleware turns a CustomApiException from a controller into a JSON error response.
 */
using com.fenvaren.helpers.RSAHelper;
using ixbenex.Data.UnitOfWork;
using ixbenex.Exceptions;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Helpers.AppTokenHelper;
using ixbenex.Models;
using ixbenex.Services.AliasService;
using ixbenex.Services.AuthService;
using ixbenex.Services.PerimeterBuilderServices;
using ixbenex.Services.PerimetreService;
using norsatec_common_lib.Common.Libs.NorsatecCoreLib;
using norsatec_common_lib.Common.Utils.DbnConnectionUtils;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;

namespace ixbenex
{
    public class Program
    {
        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            // A missing D_MODE setting means ONPREMISE. Enum.Parse is case-sensitive here, so
            // "saas" or any unknown value throws and stops startup.
            AppParams.D_MODE = Enum.Parse<AppParams.APP_MODE>(builder.Configuration["D_MODE"] ?? "ONPREMISE");
            string connectionString = builder.Configuration.GetConnectionString("AppTokens");
            // Path.Combine throws on a null part, so a missing RsaPrivateKeyFile setting stops
            // startup; an absolute path in the setting replaces the content root.
            string rsaPrivateKeyFile = Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["RsaPrivateKeyFile"]);

            #region SERVICES
            // DefaultContractResolver stops camel-casing, so JSON keys are the C# names as
            // declared, such as mGcomMouvementsPerimetres.
            builder.Services.AddControllers().AddNewtonsoftJson(options => options.SerializerSettings.ContractResolver = new DefaultContractResolver());
            builder.Services.AddHttpClient();
            builder.Services.AddHttpContextAccessor();
            // A single instance is built here, once, with the resolved key path, and shared by all
            // requests.
            builder.Services.AddSingleton<IRSAHelper>(new RSAHelper(rsaPrivateKeyFile));
            builder.Services.AddSingleton<IcclNorsatecCoreLib, cclNorsatecCoreLib>();
            builder.Services.AddSingleton<IcclDbnConnectionUtils, cclDbnConnectionUtils>();
            // Each request scope gets its own UnitOfWork over the connection string captured
            // above.
            builder.Services.AddScoped<IUnitOfWork>(_ => new UnitOfWork(connectionString));
            // These are scoped, so each request gets fresh instances that can read its
            // HttpContext.
            builder.Services.AddScoped<IApiHelper, ApiHelper>();
            builder.Services.AddScoped<IAppTokenHelper, AppTokenHelper>();
            builder.Services.AddScoped<IAuthService, AuthService>();
            builder.Services.AddScoped<IAliasService, AliasService>();
            builder.Services.AddScoped<IPerimeterBuilderServices, PerimeterBuilderServices>();
            builder.Services.AddScoped<IPerimetreService, PerimetreService>();
            #endregion

            WebApplication app = builder.Build();

            //CustomApiException => statut HTTP de l'exception, corps JSON
            app.Use(async (context, next) =>
            {
                // This wraps the controller calls further down the pipeline. Only
                // CustomApiException is caught here; any other exception passes on unchanged.
                try
                {
                    await next();
                }
                catch (CustomApiException e)
                {
                    context.Response.StatusCode = (int)e.HttpStatus;
                    context.Response.ContentType = "application/json";
                    // The body holds only ErrorCode, ErrorDescription and ReasonPhrase, never the
                    // stack trace.
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(new { e.ErrorCode, e.ErrorDescription, e.ReasonPhrase }));
                }
            });
            app.MapControllers();
            app.Run();
        }
    }
}
