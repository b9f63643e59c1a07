/*
 * Built per request in Program from the AppTokens connection string.
 */
using ixbenex.Data.Dao;

namespace ixbenex.Data.UnitOfWork
{
    public interface IUnitOfWork
    {
        AppTokenDao AppTokenDao { get; }
        string ConnectionString { get; }
    }
}
