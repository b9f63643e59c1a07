/*
 * Scoped per request in Program; both methods map string to string.
 */
namespace ixbenex.Helpers.AppTokenHelper
{
    public interface IAppTokenHelper
    {
        string doGetAppTokenFromId(string _appTokenId);
        string doGetAppTokenIdFromJwtAppToken(string _jwtAppToken);
    }
}
