// Stand-in (stubs/remote): the in-memory state of the auth API, the TalsaFen cloud API and the SQL store of
// the app tokens. Users and their aliases come from users.json; everything else is made by the requests.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualeVik.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace stubs_remote
{
    /// <summary>
    /// Keeps in memory the users, sessions, app tokens, the two app-token tables and the saved
    /// perimeters that the stub services read and change. Users are loaded once from a JSON array
    /// and keyed by USERNAME; every other collection is read and changed only under mLock. A
    /// sign-in adds the same row dictionary to both tables and files a session under the new access
    /// token. A refresh moves that session to a fresh access token and gives it a new refresh
    /// token. doSelect filters a table's rows on one key column, and a perimeter saved with ID 0
    /// gets the next ID and its context's default requests.
    /// </summary>
    public class RemoteSession
    {
        public string USERNAME { get; set; }
        public string RefreshToken { get; set; }
        public string XsrfAppToken { get; set; }
    }

    public class RemoteStore
    {
        //Colonnes des tables ABS_APPS_TOKENS et CC_APPS_TOKENS
        public static readonly Dictionary<string, Type> AppTokenColumns = new Dictionary<string, Type>()
        {
            { "ID", typeof(string) }, { "APP_TOKEN", typeof(string) }, { "DATE_CREATION", typeof(DateTime) },
            { "DATE_EXPIRATION", typeof(DateTime) }, { "APP_ID", typeof(int) }, { "TARGET_APP_ID", typeof(int) },
            { "TENANT_ID", typeof(string) }, { "APP_TOKEN_PARAMS", typeof(string) }
        };

        private readonly object mLock = new object();
        private readonly Dictionary<string, JObject> mUsers;
        private readonly Dictionary<string, RemoteSession> mSessions = new Dictionary<string, RemoteSession>();
        private readonly HashSet<string> mAppTokens = new HashSet<string>();
        private readonly Dictionary<string, List<Dictionary<string, object>>> mTables = new Dictionary<string, List<Dictionary<string, object>>>()
        {
            { "ABS_APPS_TOKENS", new List<Dictionary<string, object>>() },
            { "CC_APPS_TOKENS", new List<Dictionary<string, object>>() }
        };

        private readonly Dictionary<long, DbmPerimetreAnalyse> mPerimetres = new Dictionary<long, DbmPerimetreAnalyse>();
        private long mLastPerimetreId;

        public RemoteStore(string _usersFile)
        {
            mUsers = JsonConvert.DeserializeObject<List<JObject>>(File.ReadAllText(_usersFile)).ToDictionary(u => (string)u["USERNAME"]);
        }

        public static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        }

        //Une requête initialisée par ses propres valeurs par défaut (doInitWithDefaults)
        public static T Defaults<T>() where T : new()
        {
            T dataSet = new T();
            ((dynamic)dataSet).doInitWithDefaults();
            return dataSet;
        }

        public JObject GetUser(string _username)
        {
            return _username != null && mUsers.TryGetValue(_username, out JObject user) ? user : null;
        }

        //Connexion TalsaFen : nouveaux jetons et nouvelle ligne XSRF dans les tables des app tokens
        public (string AccessToken, string RefreshToken, string XsrfAppTokenId) doSignIn(string _username)
        {
            string accessToken = NewToken(), refreshToken = NewToken(), xsrfAppTokenId = Guid.NewGuid().ToString();
            Dictionary<string, object> row = new Dictionary<string, object>()
            {
                { "ID", xsrfAppTokenId }, { "APP_TOKEN", NewToken() }, { "DATE_CREATION", DateTime.Now },
                { "DATE_EXPIRATION", DateTime.Now.AddDays(1) }, { "APP_ID", 1 }, { "TARGET_APP_ID", 2 },
                { "TENANT_ID", null }, { "APP_TOKEN_PARAMS", null }
            };
            lock (mLock)
            {
                foreach (List<Dictionary<string, object>> table in mTables.Values)
                {
                    table.Add(row);
                }
                mSessions[accessToken] = new RemoteSession() { USERNAME = _username, RefreshToken = refreshToken, XsrfAppToken = (string)row["APP_TOKEN"] };
            }
            return (accessToken, refreshToken, xsrfAppTokenId);
        }

        public RemoteSession GetSession(string _accessToken)
        {
            lock (mLock)
            {
                return _accessToken != null && mSessions.TryGetValue(_accessToken, out RemoteSession session) ? session : null;
            }
        }

        public string doCreateAppToken()
        {
            string appToken = NewToken();
            lock (mLock)
            {
                mAppTokens.Add(appToken);
            }
            return appToken;
        }

        public bool IsAppToken(string _appToken)
        {
            lock (mLock)
            {
                return _appToken != null && mAppTokens.Contains(_appToken);
            }
        }

        //Renouvellement : le refresh token doit être celui de l'access token ; l'ancien access token meurt
        public (string AccessToken, string RefreshToken)? doRefresh(string _accessToken, string _refreshToken)
        {
            lock (mLock)
            {
                if (_accessToken == null || !mSessions.TryGetValue(_accessToken, out RemoteSession session) || session.RefreshToken != _refreshToken)
                {
                    return null;
                }
                mSessions.Remove(_accessToken);
                string accessToken = NewToken();
                session.RefreshToken = NewToken();
                mSessions[accessToken] = session;
                return (accessToken, session.RefreshToken);
            }
        }

        public List<Dictionary<string, object>> doSelect(string _table, string _keyColumn, string _keyValue)
        {
            lock (mLock)
            {
                return mTables.TryGetValue(_table, out List<Dictionary<string, object>> rows)
                    ? rows.Where(r => Equals(r[_keyColumn], _keyValue)).ToList()
                    : new List<Dictionary<string, object>>();
            }
        }

        //Enregistrement : ID 0 => nouveau périmètre (nouvel ID, requêtes par défaut), sinon remplace celui enregistré
        public DbmPerimetreAnalyse doSavePerimetre(DbmPerimetreAnalyse _perimetre, string _username)
        {
            lock (mLock)
            {
                if (_perimetre.ID == 0)
                {
                    _perimetre.ID = ++mLastPerimetreId;
                    _perimetre.USERNAME = _username;
                    _perimetre.DATE_CREATION = DateTime.Now;
                    switch (_perimetre.CONTEXT_ID)
                    {
                        case TALSAFEN_CONTEXT.GCOM_MOUVEMENTS:
                            _perimetre.PERIMETRE_GCOM ??= new DbmPerimetreAnalyse_Gcom();
                            _perimetre.PERIMETRE_GCOM.DS_VENTE = Defaults<DbmPerimetreAnalyse_Gcom_DS_VENTE>();
                            _perimetre.PERIMETRE_GCOM.DS_ACHAT = Defaults<DbmPerimetreAnalyse_Gcom_DS_ACHAT>();
                            _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS = Defaults<DbmPerimetreAnalyse_Gcom_DS_STOCK_MVTS>();
                            break;
                        case TALSAFEN_CONTEXT.GCOM_SITUATION:
                            _perimetre.PERIMETRE_SITUATIONGCOM ??= new DbmPerimetreAnalyse_SituationGcom();
                            _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS = Defaults<DbmPerimetreAnalyse_SituationGcom_DS_SITUATION_DOCUMENTS>();
                            _perimetre.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE = Defaults<DbmPerimetreAnalyse_SituationGcom_DS_BALANCE_AGEE>();
                            _perimetre.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE = Defaults<DbmPerimetreAnalyse_SituationGcom_DS_EXTRAIT_COMPTE>();
                            _perimetre.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS = Defaults<DbmPerimetreAnalyse_SituationGcom_DS_LISTE_REGLEMENTS>();
                            break;
                        case TALSAFEN_CONTEXT.CPTA_MOUVEMENTS:
                            _perimetre.PERIMETRE_MOUVEMENTSCPTA ??= new DbmPerimetreAnalyse_MouvementsCpta();
                            _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL = Defaults<DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_GENERAL>();
                            _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE = Defaults<DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_ANALYTIQUE>();
                            break;
                        case TALSAFEN_CONTEXT.CPTA_SITUATION:
                            _perimetre.PERIMETRE_SITUATIONCPTA ??= new DbmPerimetreAnalyse_SituationCpta();
                            _perimetre.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS = Defaults<DbmPerimetreAnalyse_SituationCpta_DS_JUSTIFICATIF_SOLDE_TIERS>();
                            _perimetre.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS = Defaults<DbmPerimetreAnalyse_SituationCpta_DS_GRAND_LIVRE_TIERS>();
                            _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS = Defaults<DbmPerimetreAnalyse_SituationCpta_DS_BALANCE_AGEE_TIERS>();
                            break;
                    }
                }
                mPerimetres[_perimetre.ID] = _perimetre;
                return _perimetre;
            }
        }
    }
}
