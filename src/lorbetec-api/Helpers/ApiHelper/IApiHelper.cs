/*
 * In on-premise mode, the Alias and Auth services call TalsaFenApiUrl.
 */
namespace ixbenex.Helpers.ApiHelper
{
    public interface IApiHelper
    {
        string RemoteApiUrl { get; }
        string TalsaFenApiUrl { get; }
    }
}
