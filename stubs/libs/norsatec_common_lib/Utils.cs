// Stand-in for norsatec_common_lib (Common.Utils.DbnConnectionUtils, Common.Utils.AppTokenUtils, Utils):
// the maker's library can't be had here. Only what lorbetec-api calls.
using norsatec_common_lib.Common.Exceptions;
using System;
using System.Data;
using System.Data.Common;

namespace norsatec_common_lib.Common.Utils.DbnConnectionUtils
{
    public interface IcclDbnConnectionUtils
    {
    }

    public class cclDbnConnectionUtils : IcclDbnConnectionUtils
    {
    }
}

namespace norsatec_common_lib.Common.Utils.AppTokenUtils
{
    public interface IcclAppTokenUtils
    {
    }

    public class cclAppTokenUtils : IcclAppTokenUtils
    {
        private readonly string mConnectionString;

        public cclAppTokenUtils(string _connectionString)
        {
            mConnectionString = _connectionString;
        }
    }
}

namespace norsatec_common_lib.Utils
{
    public static class DbUtils
    {
        public static void SafetyExecute(this IDbCommand _command, Action _action)
        {
            try
            {
                _action();
            }
            catch (DbException e)
            {
                throw new CustomInternalException(-1, e.Message, e.StackTrace);
            }
        }

        public static string getSafeString(this IDataRecord _reader, string _column)
        {
            int index = _reader.GetOrdinal(_column);
            return _reader.IsDBNull(index) ? null : _reader.GetString(index);
        }

        public static DateTime? getSafeDateTime(this IDataRecord _reader, string _column)
        {
            int index = _reader.GetOrdinal(_column);
            return _reader.IsDBNull(index) ? null : _reader.GetDateTime(index);
        }

        public static int getSafeInt(this IDataRecord _reader, string _column)
        {
            int index = _reader.GetOrdinal(_column);
            return _reader.IsDBNull(index) ? 0 : _reader.GetInt32(index);
        }
    }
}
