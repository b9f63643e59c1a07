// Stand-in (stubs/remote) for the servers that can't be had here: the auth API (hub), the TalsaFen cloud API and
// the SQL Server of the app tokens (TdsServer). Every HTTP path is served at the root and under /QualeVik.
// Ports: remotesettings.json (HttpPort, TdsPort), or --HttpPort=… --TdsPort=… on the command line.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualeVik.Entities;
using QualeVik.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace stubs_remote
{
    public class RemoteStandIn
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions() { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Configuration.AddJsonFile("remotesettings.json", optional: true).AddCommandLine(args);
            builder.WebHost.UseUrls("http://localhost:" + builder.Configuration.GetValue("HttpPort", 5081));
            RemoteStore store = new RemoteStore(Path.Combine(AppContext.BaseDirectory, "users.json"));
            builder.Services.AddSingleton(store);
            builder.Services.AddHostedService(_ => new TdsServer(store, builder.Configuration.GetValue("TdsPort", 14330)));

            WebApplication app = builder.Build();
            app.UsePathBase("/QualeVik");

            #region TALSAFEN : CONNEXION
            app.MapPost("/api/auth/doAuthenticateAction_Auth", async (HttpRequest request) =>
            {
                JObject credentials = await ReadBody<JObject>(request);
                JObject user = store.GetUser((string)credentials["UserName"]);
                if (user == null || (string)user["PASSWORD"] != (string)credentials["Password"])
                {
                    return Results.Unauthorized();
                }
                (string accessToken, string refreshToken, string xsrfAppTokenId) = store.doSignIn((string)user["USERNAME"]);
                return Json(new { USERNAME = (string)user["USERNAME"], access_token = accessToken, refresh_token = refreshToken, XSRF_APP_TOKEN_ID = xsrfAppTokenId });
            });
            #endregion

            #region API D'AUTHENTIFICATION (HUB)
            app.MapGet("/api/authapi/doGetAppTokenAction_AuthApi/{applicationId:int}", (int applicationId) => Json(store.doCreateAppToken()));

            app.MapPost("/api/authapi/doRefreshAuthenticationTokenAction_AuthApi", async (HttpRequest request) =>
            {
                JObject access = await ReadBody<JObject>(request);
                var renewed = store.IsAppToken(request.Headers["APP-TOKEN"]) ? store.doRefresh((string)access["access_token"], (string)access["refresh_token"]) : null;
                return renewed == null ? Results.Unauthorized() : Json(new { access_token = renewed.Value.AccessToken, refresh_token = renewed.Value.RefreshToken });
            });

            app.MapGet("/api/authapi/doGetUserByTokenAction_AuthApi", (HttpRequest request) =>
            {
                RemoteSession session = store.IsAppToken(request.Headers["APP-TOKEN"]) ? store.GetSession(BearerToken(request)) : null;
                return session == null ? Results.Unauthorized() : Json(new { session.USERNAME });
            });
            #endregion

            #region TALSAFEN : APPELS MANDATÉS (bearer vivant et XSRF-CH de son utilisateur, sinon 401)
            app.MapGet("/api/alias/doGetAliasesAction_Alias", (HttpRequest request) =>
            {
                RemoteSession session = Authorize(store, request);
                return session == null ? Results.Unauthorized() : Json(store.GetUser(session.USERNAME)["ALIASES"]);
            });

            foreach ((string path, string name) in new[] { ("mouvementsgcom", "MouvementsGcom"), ("situationgcom", "SituationGcom"), ("mouvementscpta", "MouvementsCpta"), ("situationcpta", "SituationCpta") })
            {
                app.MapGet(string.Format("/api/{0}/doGetStartupInfos_{1}", path, name), (HttpRequest request) =>
                    Authorize(store, request) == null ? Results.Unauthorized() : Json(StartupInfos(path)));

                app.MapPost(string.Format("/api/{0}/doSavePerimetreAction_{1}", path, name), async (HttpRequest request) =>
                {
                    RemoteSession session = Authorize(store, request);
                    return session == null ? Results.Unauthorized() : Json(store.doSavePerimetre(await ReadBody<DbmPerimetreAnalyse>(request), session.USERNAME));
                });
            }
            #endregion

            return app;
        }

        private static RemoteSession Authorize(RemoteStore _store, HttpRequest _request)
        {
            RemoteSession session = _store.GetSession(BearerToken(_request));
            return session != null && session.XsrfAppToken == _request.Headers["XSRF-CH"] ? session : null;
        }

        #region STARTUP INFOS (construites à partir des valeurs par défaut et des énumérations des modèles)
        private static object StartupInfos(string _path)
        {
            List<AbsDataOptionItem> gcomPeriodes = Options<MOUVEMENTSGCOM_PERIODE_CIBLEE>(), cptaPeriodes = Options<MOUVEMENTSCPTA_PERIODE_CIBLEE>(),
                gcomTiers = Options<SITUATIONGCOM_TYPE_TIERS>(), gcomEcheances = Options<SITUATIONGCOM_TYPE_ECHEANCE>(), cptaTiers = Options<SITUATIONCPTA_TYPE_TIERS>();
            DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_GENERAL grandLivreGeneral = RemoteStore.Defaults<DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_GENERAL>();
            switch (_path)
            {
                case "mouvementsgcom":
                    return new StartupInfos_MouvementsGcom()
                    {
                        mStartupInfos_DS_VENTE = DataSet<StartupInfos_MouvementsGcom_DS_VENTE, DbmPerimetreAnalyse_Gcom_DS_VENTE>(
                            ("mPERIODES_CIBLEES", gcomPeriodes), ("mTYPES_DOCUMENTS", Options(RemoteStore.Defaults<DbmPerimetreAnalyse_Gcom_DS_VENTE>().TYPES_DOCUMENTS))),
                        mStartupInfos_DS_ACHAT = DataSet<StartupInfos_MouvementsGcom_DS_ACHAT, DbmPerimetreAnalyse_Gcom_DS_ACHAT>(
                            ("mPERIODES_CIBLEES", gcomPeriodes), ("mTYPES_DOCUMENTS", Options(RemoteStore.Defaults<DbmPerimetreAnalyse_Gcom_DS_ACHAT>().TYPES_DOCUMENTS))),
                        mStartupInfos_DS_STOCK_MVTS = DataSet<StartupInfos_MouvementsGcom_DS_STOCK_MVTS, DbmPerimetreAnalyse_Gcom_DS_STOCK_MVTS>(
                            ("mPERIODES_CIBLEES", gcomPeriodes), ("mTYPES_DOCUMENTS", Options(RemoteStore.Defaults<DbmPerimetreAnalyse_Gcom_DS_STOCK_MVTS>().TYPES_DOCUMENTS)))
                    };
                case "situationgcom":
                    return new StartupInfos_SituationGcom()
                    {
                        mStartupInfos_DS_SITUATION_DOCUMENTS = DataSet<StartupInfos_SituationGcom_DS_SITUATION_DOCUMENTS, DbmPerimetreAnalyse_SituationGcom_DS_SITUATION_DOCUMENTS>(
                            ("mTYPES_ECHEANCES", gcomEcheances), ("mTYPES_TIERS", gcomTiers)),
                        mStartupInfos_DS_BALANCE_AGEE = DataSet<StartupInfos_SituationGcom_DS_BALANCE_AGEE, DbmPerimetreAnalyse_SituationGcom_DS_BALANCE_AGEE>(
                            ("mTYPES_ECHEANCES", gcomEcheances), ("mTYPES_TIERS", gcomTiers)),
                        mStartupInfos_DS_EXTRAIT_COMPTE = DataSet<StartupInfos_SituationGcom_DS_EXTRAIT_COMPTE, DbmPerimetreAnalyse_SituationGcom_DS_EXTRAIT_COMPTE>(("mTYPES_TIERS", gcomTiers)),
                        mStartupInfos_DS_LISTE_REGLEMENTS = DataSet<StartupInfos_SituationGcom_DS_LISTE_REGLEMENTS, DbmPerimetreAnalyse_SituationGcom_DS_LISTE_REGLEMENTS>(("mTYPES_TIERS", gcomTiers))
                    };
                case "mouvementscpta":
                    return new StartupInfos_MouvementsCpta()
                    {
                        mStartupInfos_DS_GRAND_LIVRE_GENERAL = DataSet<StartupInfos_MouvementsCpta_DS_GRAND_LIVRE_GENERAL, DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_GENERAL>(
                            ("mNATURES_COMPTES", Options(grandLivreGeneral.NATURES_COMPTES)), ("mPERIODES_CIBLEES", cptaPeriodes),
                            ("mTYPES_JOURNAUX", Options(grandLivreGeneral.TYPES_JOURNAUX)), ("mTYPES_LETTRAGES", Options<MOUVEMENTSCPTA_TYPE_LETTRAGE>())),
                        mStartupInfos_DS_GRAND_LIVRE_ANALYTIQUE = DataSet<StartupInfos_MouvementsCpta_DS_GRAND_LIVRE_ANALYTIQUE, DbmPerimetreAnalyse_MouvementsCpta_DS_GRAND_LIVRE_ANALYTIQUE>(
                            ("mPERIODES_CIBLEES", cptaPeriodes))
                    };
                default:
                    return new StartupInfos_SituationCpta()
                    {
                        mStartupInfos_DS_JUSTIFICATIF_SOLDE_TIERS = DataSet<StartupInfos_SituationCpta_DS_JUSTIFICATIF_SOLDE_TIERS, DbmPerimetreAnalyse_SituationCpta_DS_JUSTIFICATIF_SOLDE_TIERS>(("mTYPES_TIERS", cptaTiers)),
                        mStartupInfos_DS_GRAND_LIVRE_TIERS = DataSet<StartupInfos_SituationCpta_DS_GRAND_LIVRE_TIERS, DbmPerimetreAnalyse_SituationCpta_DS_GRAND_LIVRE_TIERS>(("mTYPES_TIERS", cptaTiers)),
                        mStartupInfos_DS_BALANCE_AGEE_TIERS = DataSet<StartupInfos_SituationCpta_DS_BALANCE_AGEE_TIERS, DbmPerimetreAnalyse_SituationCpta_DS_BALANCE_AGEE_TIERS>(("mTYPES_TIERS", cptaTiers))
                    };
            }
        }

        //Colonnes d'une requête, tirées de ses valeurs par défaut, et ses listes d'options
        private static TInfos DataSet<TInfos, TDefaults>(params (string Property, List<AbsDataOptionItem> Items)[] _options) where TInfos : new() where TDefaults : new()
        {
            dynamic dataSet = new TInfos(), defaults = RemoteStore.Defaults<TDefaults>();
            List<string> dimensions = defaults.COLONNES_DIMENSIONS;
            dataSet.mCOLONNES = Columns(defaults.COLONNES, dimensions);
            dataSet.mCOLONNES_DIMENSIONS = Columns(dimensions, dimensions);
            dataSet.mCOLONNES_VALEURS = Columns(defaults.COLONNES_VALEURS, dimensions);
            foreach ((string property, List<AbsDataOptionItem> items) in _options)
            {
                typeof(TInfos).GetProperty(property).SetValue(dataSet, items);
            }
            return dataSet;
        }

        private static List<AbsColumn> Columns(List<string> _names, List<string> _dimensions)
        {
            return _names.Select((name, index) => new AbsColumn()
            {
                mDatasource = name,
                mTitle = name,
                mType = _dimensions.Contains(name) ? TYPE_COLONNE.DIMENSION : TYPE_COLONNE.VALEUR,
                mVisible = true,
                mOrderIndex = index
            }).ToList();
        }

        private static List<AbsDataOptionItem> Options<TEnum>() where TEnum : struct, Enum
        {
            return Enum.GetValues<TEnum>().Select(v => new AbsDataOptionItem() { mVALUE_MEMBER = Convert.ToInt32(v).ToString(), mDISPLAY_MEMBER = v.ToString() }).ToList();
        }

        private static List<AbsDataOptionItem> Options(List<string> _values)
        {
            return _values.Select(v => new AbsDataOptionItem() { mVALUE_MEMBER = v, mDISPLAY_MEMBER = v }).ToList();
        }
        #endregion

        private static string BearerToken(HttpRequest _request)
        {
            string authorization = _request.Headers.Authorization;
            return authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
        }

        private static async Task<T> ReadBody<T>(HttpRequest _request)
        {
            using StreamReader reader = new StreamReader(_request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }

        private static IResult Json(object _value)
        {
            return Results.Content(JsonConvert.SerializeObject(_value), "application/json");
        }
    }
}
