/*
 * Holds one connection string and hands out an AppTokenDao built from it, created on first access
 * and reused on later reads of the property.
 */
using ixbenex.Data.Dao;

namespace ixbenex.Data.UnitOfWork
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly string mConnectionString;

        public UnitOfWork(string _connectionString)
        {
            mConnectionString = _connectionString;
        }

        //DAO
        private AppTokenDao _appTokenDao;
        public AppTokenDao AppTokenDao
        {
            get
            {
                if (_appTokenDao == null) { _appTokenDao = new AppTokenDao(mConnectionString); }
                return _appTokenDao;
            }
        }
        public string ConnectionString => mConnectionString;
    }
}
