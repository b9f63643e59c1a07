/*
 * Reads and writes app token rows with plain ADO.NET, choosing the table from the deployment mode
 * once, at construction. Reading fetches one row by id; when both the stored parameter blob and a
 * key are present, it decrypts that blob with StringCipherHelper and deserializes it from JSON.
 * Creating serializes the whole AppTokenParams object to JSON, encrypts it with the same helper
 * and inserts it next to the plain token fields. The same key must therefore be passed to both
 * methods for the round trip to work. Each call opens and disposes its own connection.
 */
using ixbenex.Helpers;
using ixbenex.Models;
using norsatec_common_lib.Common.Models;
using norsatec_common_lib.Utils;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace ixbenex.Data.Dao
{
    public class AppTokenDao 
    {
        private readonly string mConnectionString;
        private readonly StringCipherHelper mStringTokenCipher;
        private readonly string mTableName;

        public AppTokenDao(string _connectionString)
        {
            mConnectionString = _connectionString;
            mStringTokenCipher = new StringCipherHelper();
            // SAAS mode uses CC_APPS_TOKENS and every other mode uses ABS_APPS_TOKENS. The name is
            // inserted into the SQL text with string.Format because a table name cannot be passed
            // as an SQL parameter.
            mTableName = AppParams.D_MODE == AppParams.APP_MODE.SAAS ? "CC_APPS_TOKENS" : "ABS_APPS_TOKENS";
        }

        //GET
        public Model_AppToken runQuery_doGetAppTokenAction_AppToken(string _appTokenId, string _commonEncryptionKey)
        {
            Model_AppToken appToken = null;
            using var connection = new SqlConnection(mConnectionString);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = string.Format(@"SELECT [ID]
						                          ,[APP_TOKEN]
						                          ,[DATE_CREATION]
						                          ,[DATE_EXPIRATION]
						                          ,[APP_ID]
						                          ,[TARGET_APP_ID]
						                          ,[TENANT_ID]
						                          ,[APP_TOKEN_PARAMS]
                                            FROM [{0}]
                                            WHERE [ID] = @APP_TOKEN_ID", mTableName);
            // The id is bound as a parameter rather than formatted into the text; only the table
            // name is formatted in.
            command.Parameters.Add(new SqlParameter("APP_TOKEN_ID", _appTokenId));

            command.SafetyExecute(() =>
            {
                using var reader = command.ExecuteReader();
                // Only the first row is read. When nothing matches, appToken stays null and the
                // caller receives null.
                if (reader.Read())
                {
                    appToken = new Model_AppToken();
                    appToken.ID = reader.getSafeString("ID");
                    appToken.APP_TOKEN = reader.getSafeString("APP_TOKEN");
                    // Both dates are unwrapped with .Value, so these columns are expected to hold
                    // a value in every row read.
                    appToken.DATE_CREATION = reader.getSafeDateTime("DATE_CREATION").Value;
                    appToken.DATE_EXPIRATION = reader.getSafeDateTime("DATE_EXPIRATION").Value;
                    appToken.APP_ID = (NORSATEC_APPLICATION_ID)reader.getSafeInt("APP_ID");
                    appToken.TARGET_APP_ID = (NORSATEC_APPLICATION_ID)reader.getSafeInt("TARGET_APP_ID");
                    appToken.TENANT_ID = reader.getSafeString("TENANT_ID");
                    var strParams = reader.getSafeString("APP_TOKEN_PARAMS");
                    // Without a stored blob or without a key, APP_TOKEN_PARAMS is simply left
                    // unset. With both present, a wrong key can make the decryption or the JSON
                    // step throw.
                    if (!string.IsNullOrEmpty(strParams) && !string.IsNullOrEmpty(_commonEncryptionKey))
                        appToken.APP_TOKEN_PARAMS = JsonConvert.DeserializeObject<Model_AppTokenParams>(mStringTokenCipher.Decrypt(strParams, _commonEncryptionKey));
                }
            });
            return appToken;
        }

        public string runQuery_doCreateAppTokenAction(AppTokenParams _tokenParams, string _commonEncryptionKey)
        {
            using var connection = new SqlConnection(mConnectionString);
            
            connection.Open();
            using var command = connection.CreateCommand();
            // DATE_CREATION comes from the database server's clock through GETDATE(), while the
            // expiration comes from the caller. TENANT_ID is not among the inserted columns.
            command.CommandText = string.Format(@"INSERT INTO [{0}] (
                                                [ID],
                                                [APP_TOKEN],
                                                [DATE_CREATION],
                                                [DATE_EXPIRATION],
                                                [APP_ID],
                                                [TARGET_APP_ID],
                                                [APP_TOKEN_PARAMS]
                                            ) VALUES (
                                                @ID,
                                                @APP_TOKEN,
                                                GETDATE(),
                                                @DATE_EXPIRATION,
                                                @APP_ID,
                                                @TARGET_APP_ID,
                                                @APP_TOKEN_PARAMS
                                            );", mTableName);
            command.Parameters.Add(new SqlParameter("ID", _tokenParams.GUID_TOKEN));
            command.Parameters.Add(new SqlParameter("APP_TOKEN", _tokenParams.APP_TOKEN));
            command.Parameters.Add(new SqlParameter("DATE_EXPIRATION", _tokenParams.DATE_EXPIRATION));
            command.Parameters.Add(new SqlParameter("APP_ID", _tokenParams.APP_ID));
            // The TARGET_APP_ID column receives the FROM_APP value of the parameters.
            command.Parameters.Add(new SqlParameter("TARGET_APP_ID", _tokenParams.FROM_APP));
            // The encrypted blob holds the full serialized AppTokenParams. Each call uses a fresh
            // random salt and IV, so inserting the same parameters twice stores different text.
            command.Parameters.Add(new SqlParameter("APP_TOKEN_PARAMS", mStringTokenCipher.Encrypt(JsonConvert.SerializeObject(_tokenParams), _commonEncryptionKey)));

            command.SafetyExecute(() =>
            {
                command.ExecuteNonQuery();
            });

            // Returns the id the caller supplied in GUID_TOKEN; no id is generated here.
            return _tokenParams.GUID_TOKEN;
        }
    }
}
