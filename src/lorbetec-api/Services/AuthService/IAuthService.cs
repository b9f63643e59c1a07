/*
 * Exchanges a username and password for a TalsaFenUser; AuthService implements it.
 */
using ixbenex.Models;
using System.Threading.Tasks;

namespace ixbenex.Services.AuthService
{
    public interface IAuthService
    {
        Task<TalsaFenUser> doAuthenticateToTalsaFenAction_AuthService(string _username, string _password);
    }
}
