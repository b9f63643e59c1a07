using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;

namespace ixbenex.Helpers
{
    public static class HttpContextExtension
    {
        //URL de l'API d'authentification (paramètre RemoteApiUrl)
        public static string GetHostAddress(this HttpContext _context)
        {
            // Returns null when the key is missing, with no check here.
            return _context.RequestServices.GetRequiredService<IConfiguration>()["RemoteApiUrl"];
        }

        //URL de l'API TalsaFen (paramètre TalsaFenApiUrl)
        public static string GetTalsaFenHostAddress(this HttpContext _context)
        {
            return _context.RequestServices.GetRequiredService<IConfiguration>()["TalsaFenApiUrl"];
        }

        //L'URL de l'en-tête REMOTE-CLOUD-API (SAAS) est-elle une des API TalsaFen autorisées (paramètre RemoteCloudApiUrls) ?
        public static bool IsAllowedRemoteCloudApi(this HttpContext _context)
        {
            string remoteCloudApi = _context.Request.Headers["REMOTE-CLOUD-API"].ToString().TrimEnd('/');
            // With no RemoteCloudApiUrls section, nothing is allowed.
            return (_context.RequestServices.GetRequiredService<IConfiguration>().GetSection("RemoteCloudApiUrls").Get<string[]>() ?? new string[0])
                .Any(url => string.Equals(url.TrimEnd('/'), remoteCloudApi, StringComparison.OrdinalIgnoreCase));
        }
    }
}
