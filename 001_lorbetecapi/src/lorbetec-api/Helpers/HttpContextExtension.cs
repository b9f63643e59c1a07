using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace ixbenex.Helpers
{
    public static class HttpContextExtension
    {
        //URL de l'API d'authentification (paramètre RemoteApiUrl)
        public static string GetHostAddress(this HttpContext _context)
        {
            return _context.RequestServices.GetRequiredService<IConfiguration>()["RemoteApiUrl"];
        }

        //URL de l'API TalsaFen (paramètre TalsaFenApiUrl)
        public static string GetTalsaFenHostAddress(this HttpContext _context)
        {
            return _context.RequestServices.GetRequiredService<IConfiguration>()["TalsaFenApiUrl"];
        }
    }
}
