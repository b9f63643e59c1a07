/*
 * Forwards perimeter-builder requests from the current HTTP request to a remote API and returns
 * its JSON answers as typed objects. Both public methods read the same caller headers: the XSRF
 * token, the access token, the target identifier and, in SAAS mode, the remote cloud API base URL.
 * They turn these into an XSRF-CH, Bearer Authorization and TargetIdentifier header set, pick an
 * endpoint path from the analysis context, and send the call through a new cclHttpUtils built on
 * the injected client factory. Licence checks decide which contexts are fetched or saved, and SAAS
 * mode allows every context. Saving a new perimeter posts it, copies the caller's dataset settings
 * onto the returned object, fills null collections with empty ones, then posts that object again.
 */
using ixbenex.Helpers;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Models;
using norsatec_common_lib.Common.Exceptions;
using norsatec_common_lib.Common.Libs.NorsatecCoreLib;
using norsatec_common_lib.Common.Models;
using norsatec_common_lib.Common.Utils.HttpUtils;
using norsatec_keygen_lib.Models;
using QualeVik.Entities;
using QualeVik.Models;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ixbenex.Services.PerimeterBuilderServices
{
    /// <summary>
    /// Holds only the four injected dependencies, all set once in the constructor; each public call
    /// reads its headers again through the context accessor rather than keeping per-request data in
    /// fields.
    /// </summary>
    public class PerimeterBuilderServices : IPerimeterBuilderServices
    {
        #region CTOR
        /// <summary>
        /// Source of the HttpClient instances; a fresh cclHttpUtils wrapper is built around it for
        /// every outgoing call.
        /// </summary>
        private readonly IHttpClientFactory mClientFactory;
        /// <summary>
        /// Supplies TalsaFenApiUrl, the base address used outside SAAS mode, which is also checked
        /// for localhost to decide whether the /QualeVik path prefix is added.
        /// </summary>
        private readonly IApiHelper mApiHelper;
        /// <summary>
        /// Gives access to the incoming request, whose headers carry the tokens, target and remote
        /// address forwarded to the remote API.
        /// </summary>
        private readonly IHttpContextAccessor mHttpContextAccessor;
        /// <summary>
        /// Reads the licence data that decides, outside SAAS mode, which connector domains may be
        /// fetched or saved.
        /// </summary>
        private readonly IcclNorsatecCoreLib mNorsatecCoreLib;

        /// <summary>
        /// Only stores the dependencies; nothing is called or checked here.
        /// </summary>
        public PerimeterBuilderServices(IHttpClientFactory _clientFactory, IApiHelper _apiHelper, IHttpContextAccessor httpContextAccessor, IcclNorsatecCoreLib norsatecCoreLib)
        {
            this.mClientFactory = _clientFactory;
            this.mApiHelper = _apiHelper;
            this.mHttpContextAccessor = httpContextAccessor;
            this.mNorsatecCoreLib = norsatecCoreLib;
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// True when the licence lists the GESCOM connector; SAAS mode skips the licence lookup and
        /// always allows it. The licence is fetched again with the analytics application id on
        /// every call, so each check in a request queries the core library once more.
        /// </summary>
        private bool _licenceHasGescomOption()
        {
            if (AppParams.D_MODE == AppParams.APP_MODE.SAAS)
                return true;

            ClientLicenceDatas licenceDatasDL = mNorsatecCoreLib.doGetLicenceAction_cclNorsatecLicenceUtils(NORSATEC_APPLICATION_ID.NORSATEC_ANALYTICS);
            return licenceDatasDL.CONNECTEUR_IDS.Contains(Enum_Connecteur.GESCOM);
        }

        /// <summary>
        /// Same rule as the GESCOM check, applied to the COMPTA connector: SAAS always passes,
        /// otherwise the analytics licence must list COMPTA among its connector ids.
        /// </summary>
        private bool _licenceHasComptaOption()
        {
            if (AppParams.D_MODE == AppParams.APP_MODE.SAAS)
                return true;

            ClientLicenceDatas licenceDatasDL = mNorsatecCoreLib.doGetLicenceAction_cclNorsatecLicenceUtils(NORSATEC_APPLICATION_ID.NORSATEC_ANALYTICS);
            return licenceDatasDL.CONNECTEUR_IDS.Contains(Enum_Connecteur.COMPTA);
        }

        #endregion

        #region GET InfosLoad

        /// <summary>
        /// Builds the startup data for the perimeter builder screen by fetching, one after another,
        /// the startup infos of each context the licence allows. Contexts whose domain is not
        /// licensed are never requested, so their properties keep the value a new
        /// StartupInfos_PerimeterBuilder starts with. For example, an on-premise licence listing
        /// only COMPTA yields a result with CPTA_MOUVEMENTS and CPTA_SITUATION set, and no remote
        /// call is made for the two GCOM contexts.
        /// </summary>
        public async Task<StartupInfos.StartupInfos_PerimeterBuilder> doGetStartupInfosAction_PerimeterBuilder()
        {
            // The user handed to the HTTP helper is null in this method; the caller's credentials
            // are forwarded only through the headers built later.
            TalsaFenUser user = null;
            // Each header is read at index 0, so the request is expected to carry XSRF-RP,
            // ACCESS-TOKEN-RP and TARGETIDENTIFIER. REMOTE-CLOUD-API is read only in SAAS mode and
            // stays null on-premise, where the configured API URL is used instead.
            string xsrf = mHttpContextAccessor.HttpContext.Request.Headers["XSRF-RP"][0],
                accessTokenRP = mHttpContextAccessor.HttpContext.Request.Headers["ACCESS-TOKEN-RP"][0],
                targetidentifier = mHttpContextAccessor.HttpContext.Request.Headers["TARGETIDENTIFIER"][0],
                remoteCloudApi = AppParams.D_MODE == AppParams.APP_MODE.SAAS ? mHttpContextAccessor.HttpContext.Request.Headers["REMOTE-CLOUD-API"][0] : null;


            StartupInfos.StartupInfos_PerimeterBuilder startupInfos = new StartupInfos.StartupInfos_PerimeterBuilder();

            // The two calls inside run in sequence, movements before situation, and each awaits a
            // full round trip before the next one starts.
            if (_licenceHasGescomOption())
            {
                startupInfos.GCOM_MOUVEMENTS = await _doGetStartupInfosGcomMouvementsAction_PerimeterBuilder(user, xsrf, accessTokenRP, targetidentifier, remoteCloudApi);
                startupInfos.GCOM_SITUATION = await _doGetStartupInfosGcomSituationAction_PerimeterBuilder(user, xsrf, accessTokenRP, targetidentifier, remoteCloudApi);
            }

            // Checked independently of the GESCOM branch. A licence with both connectors gets all
            // four contexts filled, in the order GCOM movements, GCOM situation, CPTA movements,
            // CPTA situation.
            if (_licenceHasComptaOption())
            {
                startupInfos.CPTA_MOUVEMENTS = await _doGetStartupInfosCptaMouvementsAction_PerimeterBuilder(user, xsrf, accessTokenRP, targetidentifier, remoteCloudApi);
                startupInfos.CPTA_SITUATION = await _doGetStartupInfosCptaSituationAction_PerimeterBuilder(user, xsrf, accessTokenRP, targetidentifier, remoteCloudApi);
            }

            return startupInfos;
        }

        /// <summary>
        /// The four typed wrappers differ only in context and target type. Each one asks the shared
        /// GET helper for the raw JSON of its context and deserializes it with Newtonsoft into the
        /// matching entity.
        /// </summary>
        private async Task<QualeVik.Entities.StartupInfos_MouvementsGcom> _doGetStartupInfosGcomMouvementsAction_PerimeterBuilder(TalsaFenUser _user, string _xsrfRpToken, string _accessTokenRP, string _targetIdentifier
            , string _remoteCloudApi = null)
        {
            return JsonConvert.DeserializeObject<QualeVik.Entities.StartupInfos_MouvementsGcom>(
                    await _doGetStartupInfosAction_PerimeterBuilder(_user, QualeVik.Models.TALSAFEN_CONTEXT.GCOM_MOUVEMENTS
                    , _xsrfRpToken, _accessTokenRP, _targetIdentifier, _remoteCloudApi)
                );
        }

        /// <summary>
        /// GCOM situation variant: passes GCOM_SITUATION so the helper selects the situationgcom
        /// endpoint.
        /// </summary>
        private async Task<QualeVik.Entities.StartupInfos_SituationGcom> _doGetStartupInfosGcomSituationAction_PerimeterBuilder(TalsaFenUser _user, string _xsrfRpToken, string _accessTokenRP, string _targetIdentifier
            , string _remoteCloudApi = null)
        {
            return JsonConvert.DeserializeObject<QualeVik.Entities.StartupInfos_SituationGcom>(
                    await _doGetStartupInfosAction_PerimeterBuilder(_user, QualeVik.Models.TALSAFEN_CONTEXT.GCOM_SITUATION
                    , _xsrfRpToken, _accessTokenRP, _targetIdentifier, _remoteCloudApi)
                );
        }

        /// <summary>
        /// CPTA movements variant: passes CPTA_MOUVEMENTS so the helper selects the mouvementscpta
        /// endpoint.
        /// </summary>
        private async Task<QualeVik.Entities.StartupInfos_MouvementsCpta> _doGetStartupInfosCptaMouvementsAction_PerimeterBuilder(TalsaFenUser _user, string _xsrfRpToken, string _accessTokenRP, string _targetIdentifier
            , string _remoteCloudApi = null)
        {
            return JsonConvert.DeserializeObject<QualeVik.Entities.StartupInfos_MouvementsCpta>(
                    await _doGetStartupInfosAction_PerimeterBuilder(_user, QualeVik.Models.TALSAFEN_CONTEXT.CPTA_MOUVEMENTS
                    , _xsrfRpToken, _accessTokenRP, _targetIdentifier, _remoteCloudApi)
                );
        }

        /// <summary>
        /// CPTA situation variant: passes CPTA_SITUATION so the helper selects the situationcpta
        /// endpoint.
        /// </summary>
        private async Task<QualeVik.Entities.StartupInfos_SituationCpta> _doGetStartupInfosCptaSituationAction_PerimeterBuilder(TalsaFenUser _user, string _xsrfRpToken, string _accessTokenRP, string _targetIdentifier
            , string _remoteCloudApi = null)
        {
            return JsonConvert.DeserializeObject<QualeVik.Entities.StartupInfos_SituationCpta>(
                    await _doGetStartupInfosAction_PerimeterBuilder(_user, QualeVik.Models.TALSAFEN_CONTEXT.CPTA_SITUATION
                    , _xsrfRpToken, _accessTokenRP, _targetIdentifier, _remoteCloudApi)
                );
        }

        /// <summary>
        /// Performs the GET for one context and returns the response body as a string, leaving
        /// deserialization to the typed wrappers. It assembles the forwarded headers, maps the
        /// context to its endpoint path, adds a prefix to the path for a local on-premise install,
        /// and picks the base address by mode before calling GetRequestToTalsaFen.
        /// </summary>
        private async Task<string> _doGetStartupInfosAction_PerimeterBuilder(TalsaFenUser _user, QualeVik.Models.TALSAFEN_CONTEXT _context, string _xsrfRpToken, string _accessTokenRP, string _targetIdentifier
            , string _remoteCloudApi = null)
        {
            /*****************GESTION DU CACHING******************/
            Dictionary<string, string> dicCaching = new Dictionary<string, string>();

            /******************GESTION DES Headers Params*****************/
            Dictionary<string, string> dicCustomHeader = new Dictionary<string, string>();
            // The incoming XSRF-RP value is sent under the name XSRF-CH, and the access token is
            // wrapped as a Bearer Authorization header; for example, a token abc becomes "Bearer
            // abc".
            dicCustomHeader.Add("XSRF-CH", _xsrfRpToken);
            dicCustomHeader.Add("Authorization", "Bearer " + _accessTokenRP);
            dicCustomHeader.Add("TargetIdentifier", _targetIdentifier);


            // Stays null for any context other than the four handled below; the default branch
            // leaves it unchanged.
            string apiUrl = null;
            switch (_context)
            {
                case QualeVik.Models.TALSAFEN_CONTEXT.GCOM_MOUVEMENTS:
                    apiUrl = "/api/mouvementsgcom/doGetStartupInfos_MouvementsGcom";
                    break;
                case QualeVik.Models.TALSAFEN_CONTEXT.GCOM_SITUATION:
                    apiUrl = "/api/situationgcom/doGetStartupInfos_SituationGcom";
                    break;
                case QualeVik.Models.TALSAFEN_CONTEXT.CPTA_MOUVEMENTS:
                    apiUrl = "/api/mouvementscpta/doGetStartupInfos_MouvementsCpta";
                    break;
                case QualeVik.Models.TALSAFEN_CONTEXT.CPTA_SITUATION:
                    apiUrl = "/api/situationcpta/doGetStartupInfos_SituationCpta";
                    break;
                default:
                    break;
            }

            #region REDIR QualeVik ON-PREMISE
            // Only on-premise installs whose configured API URL contains localhost get the
            // /QualeVik prefix. For example, /api/situationcpta/doGetStartupInfos_SituationCpta
            // becomes /QualeVik/api/situationcpta/doGetStartupInfos_SituationCpta. SAAS and
            // non-local on-premise URLs keep the plain path. A null path formats to just
            // /QualeVik.
            if (AppParams.D_MODE == AppParams.APP_MODE.ONPREMISE && mApiHelper.TalsaFenApiUrl.Contains("localhost"))
            {
                apiUrl = string.Format("/QualeVik{0}", apiUrl);
            }
            #endregion

            // The base address is the REMOTE-CLOUD-API header in SAAS mode and the configured
            // TalsaFenApiUrl otherwise; the caching dictionary is passed empty.
            return await new cclHttpUtils(
                mClientFactory,
                AppParams.D_MODE == AppParams.APP_MODE.SAAS ? _remoteCloudApi : mApiHelper.TalsaFenApiUrl
            ).GetRequestToTalsaFen(_user, apiUrl, dicCaching, dicCustomHeader);
        }
        #endregion

        #region SAVE Perimetre
        /// <summary>
        /// Saves a perimeter through the remote API of its context and returns the saved object. A
        /// perimeter with ID 0 is treated as new: after the first POST, its dataset settings are
        /// copied onto the returned object, that object is posted again, and the result of this
        /// second save is returned. A perimeter with a non-zero ID is posted once and the response
        /// is returned as is.
        /// </summary>
        public async Task<DbmPerimetreAnalyse> doSavePerimetreAction_PerimeterBuilder(DbmPerimetreAnalyse _perimetre)
        {
            // As in the startup method, the user is null and the caller's credentials come only
            // from the request headers, with REMOTE-CLOUD-API read only in SAAS mode.
            TalsaFenUser user = null;
            string xsrf = mHttpContextAccessor.HttpContext.Request.Headers["XSRF-RP"][0],
                accessTokenRP = mHttpContextAccessor.HttpContext.Request.Headers["ACCESS-TOKEN-RP"][0],
                targetidentifier = mHttpContextAccessor.HttpContext.Request.Headers["TARGETIDENTIFIER"][0],
                remoteCloudApi = AppParams.D_MODE == AppParams.APP_MODE.SAAS ? mHttpContextAccessor.HttpContext.Request.Headers["REMOTE-CLOUD-API"][0] : null;

            // && binds tighter than ||, so this reads as (GCOM context without the GESCOM option)
            // or (CPTA context without the COMPTA option). Short-circuiting means each licence
            // check runs only when its context matches. In SAAS mode both checks return true and
            // nothing is rejected.
            if ((_perimetre.CONTEXT_ID == TALSAFEN_CONTEXT.GCOM_MOUVEMENTS || _perimetre.CONTEXT_ID == TALSAFEN_CONTEXT.GCOM_SITUATION) && !_licenceHasGescomOption()
                || (_perimetre.CONTEXT_ID == TALSAFEN_CONTEXT.CPTA_MOUVEMENTS || _perimetre.CONTEXT_ID == TALSAFEN_CONTEXT.CPTA_SITUATION) && !_licenceHasComptaOption())
            {
                // Rejected before any header is built or request sent, so an unlicensed domain
                // never reaches the remote API. The error carries code -1 and the current stack
                // trace as text.
                throw new CustomInternalException(-1, "Erreur lors de la création du périmètre. Le domaine sélectionné n'est pas inclus dans votre licence.", new StackTrace().ToString());
            }

            /******************GESTION DES Headers Params*****************/
            Dictionary<string, string> dicCustomHeader = new Dictionary<string, string>();
            // Same three forwarded headers as the GET helper; no caching dictionary is built for
            // the POST.
            dicCustomHeader.Add("XSRF-CH", xsrf);
            dicCustomHeader.Add("Authorization", "Bearer " + accessTokenRP);
            dicCustomHeader.Add("TargetIdentifier", targetidentifier);

            // The path per context mirrors the startup switch but targets the save actions; an
            // unknown context leaves the path null.
            string apiUrl = null;
            switch (_perimetre.CONTEXT_ID)
            {
                case TALSAFEN_CONTEXT.GCOM_MOUVEMENTS:
                    apiUrl = "/api/mouvementsgcom/doSavePerimetreAction_MouvementsGcom";
                    break;
                case TALSAFEN_CONTEXT.GCOM_SITUATION:
                    apiUrl = "/api/situationgcom/doSavePerimetreAction_SituationGcom";
                    break;
                case TALSAFEN_CONTEXT.CPTA_MOUVEMENTS:
                    apiUrl = "/api/mouvementscpta/doSavePerimetreAction_MouvementsCpta";
                    break;
                case TALSAFEN_CONTEXT.CPTA_SITUATION:
                    apiUrl = "/api/situationcpta/doSavePerimetreAction_SituationCpta";
                    break;
                default:
                    break;
            }

            #region REDIR QualeVik ON-PREMISE
            // Same localhost rule as for startup calls; for example,
            // /api/mouvementsgcom/doSavePerimetreAction_MouvementsGcom becomes
            // /QualeVik/api/mouvementsgcom/doSavePerimetreAction_MouvementsGcom.
            if (AppParams.D_MODE == AppParams.APP_MODE.ONPREMISE && mApiHelper.TalsaFenApiUrl.Contains("localhost"))
            {
                apiUrl = string.Format("/QualeVik{0}", apiUrl);
            }
            #endregion

            // The whole incoming perimeter is serialized as UTF-8 JSON and posted. The response
            // body is deserialized back into a DbmPerimetreAnalyse, which is either returned
            // directly or filled and saved again below.
            DbmPerimetreAnalyse retPerim = JsonConvert.DeserializeObject<DbmPerimetreAnalyse>(
                    await new cclHttpUtils(
                            mClientFactory,
                            AppParams.D_MODE == AppParams.APP_MODE.SAAS ? remoteCloudApi : mApiHelper.TalsaFenApiUrl
                        ).PostRequestToTalsaFen(user, apiUrl,
                        new StringContent(JsonConvert.SerializeObject(_perimetre), Encoding.UTF8, "application/json"),
                        dicCustomHeader
                    ));

            // The branch is chosen from the input's ID, not the response's, and ID 0 marks a
            // creation. The recursive call below re-enters this method with retPerim, so it
            // reaches the else branch only when the response carries a non-zero ID. The licence
            // check, the context switch and the POST all run again on that second pass.
            if (_perimetre.ID == 0)
            {
                #region Init Filtres
                // Each case reads the sub-perimeter of its context on both objects, so the input
                // and the response are expected to have that sub-object and its datasets set. The
                // sub-perimeters of other contexts are not touched.
                switch (_perimetre.CONTEXT_ID)
                {
                    case TALSAFEN_CONTEXT.GCOM_MOUVEMENTS:
                        // GCOM movements: the dataset name is copied, and for the sales, purchase
                        // and stock-movement datasets the period, bounds, document types, columns,
                        // complements, filters and sorted columns from the caller's input replace
                        // what the first save returned.
                        retPerim.PERIMETRE_GCOM.DS_NAME = _perimetre.PERIMETRE_GCOM.DS_NAME;
                        //DS_VENTE
                        retPerim.PERIMETRE_GCOM.DS_VENTE.PERIODE_CIBLEE = _perimetre.PERIMETRE_GCOM.DS_VENTE.PERIODE_CIBLEE;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.BORNE_INF = _perimetre.PERIMETRE_GCOM.DS_VENTE.BORNE_INF;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.BORNE_SUP = _perimetre.PERIMETRE_GCOM.DS_VENTE.BORNE_SUP;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.TYPES_DOCUMENTS = _perimetre.PERIMETRE_GCOM.DS_VENTE.TYPES_DOCUMENTS;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.COLONNES = _perimetre.PERIMETRE_GCOM.DS_VENTE.COLONNES;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.COLONNES_DIMENSIONS = _perimetre.PERIMETRE_GCOM.DS_VENTE.COLONNES_DIMENSIONS;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.COLONNES_VALEURS = _perimetre.PERIMETRE_GCOM.DS_VENTE.COLONNES_VALEURS;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.COMPLEMENTS = _perimetre.PERIMETRE_GCOM.DS_VENTE.COMPLEMENTS;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.FILTRES = _perimetre.PERIMETRE_GCOM.DS_VENTE.FILTRES;
                        retPerim.PERIMETRE_GCOM.DS_VENTE.SORTED_COLUMNS = _perimetre.PERIMETRE_GCOM.DS_VENTE.SORTED_COLUMNS;
                        // After copying, null sorted columns, complements and filters become empty
                        // collections, so the second POST always carries them; for example, an
                        // input with FILTRES null is re-posted with an empty dictionary.
                        if (retPerim.PERIMETRE_GCOM.DS_VENTE.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_GCOM.DS_VENTE.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_GCOM.DS_VENTE.COMPLEMENTS == null)
                            retPerim.PERIMETRE_GCOM.DS_VENTE.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_GCOM.DS_VENTE.FILTRES == null)
                            retPerim.PERIMETRE_GCOM.DS_VENTE.FILTRES = new Dictionary<string, List<string>>();

                        //DS_ACHAT
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.PERIODE_CIBLEE = _perimetre.PERIMETRE_GCOM.DS_ACHAT.PERIODE_CIBLEE;
                        // DS_ACHAT follows the same copy-then-default pattern as DS_VENTE, with
                        // the same set of fields.
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.BORNE_INF = _perimetre.PERIMETRE_GCOM.DS_ACHAT.BORNE_INF;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.BORNE_SUP = _perimetre.PERIMETRE_GCOM.DS_ACHAT.BORNE_SUP;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.TYPES_DOCUMENTS = _perimetre.PERIMETRE_GCOM.DS_ACHAT.TYPES_DOCUMENTS;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.COLONNES = _perimetre.PERIMETRE_GCOM.DS_ACHAT.COLONNES;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.COLONNES_DIMENSIONS = _perimetre.PERIMETRE_GCOM.DS_ACHAT.COLONNES_DIMENSIONS;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.COLONNES_VALEURS = _perimetre.PERIMETRE_GCOM.DS_ACHAT.COLONNES_VALEURS;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.COMPLEMENTS = _perimetre.PERIMETRE_GCOM.DS_ACHAT.COMPLEMENTS;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.FILTRES = _perimetre.PERIMETRE_GCOM.DS_ACHAT.FILTRES;
                        retPerim.PERIMETRE_GCOM.DS_ACHAT.SORTED_COLUMNS = _perimetre.PERIMETRE_GCOM.DS_ACHAT.SORTED_COLUMNS;
                        // Same defaults as for DS_VENTE; TYPES_DOCUMENTS is left as copied, even
                        // when null.
                        if (retPerim.PERIMETRE_GCOM.DS_ACHAT.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_GCOM.DS_ACHAT.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_GCOM.DS_ACHAT.COMPLEMENTS == null)
                            retPerim.PERIMETRE_GCOM.DS_ACHAT.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_GCOM.DS_ACHAT.FILTRES == null)
                            retPerim.PERIMETRE_GCOM.DS_ACHAT.FILTRES = new Dictionary<string, List<string>>();

                        //DS_STOCK_MOUVEMENTS
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.PERIODE_CIBLEE = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.PERIODE_CIBLEE;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.BORNE_INF = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.BORNE_INF;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.BORNE_SUP = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.BORNE_SUP;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.TYPES_DOCUMENTS = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.TYPES_DOCUMENTS;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.COLONNES = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.COLONNES;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.COLONNES_DIMENSIONS = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.COLONNES_DIMENSIONS;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.COLONNES_VALEURS = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.COLONNES_VALEURS;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.COMPLEMENTS = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.COMPLEMENTS;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.FILTRES = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.FILTRES;
                        retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.SORTED_COLUMNS = _perimetre.PERIMETRE_GCOM.DS_STOCK_MVTS.SORTED_COLUMNS;
                        if (retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.COMPLEMENTS == null)
                            retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.FILTRES == null)
                            retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.FILTRES = new Dictionary<string, List<string>>();
                        // Only the stock-movement dataset also turns a null document-type list
                        // into an empty one.
                        if (retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.TYPES_DOCUMENTS == null)
                            retPerim.PERIMETRE_GCOM.DS_STOCK_MVTS.TYPES_DOCUMENTS = new List<string>();

                        break;
                    case TALSAFEN_CONTEXT.GCOM_SITUATION:
                        // GCOM situation datasets have no PERIODE_CIBLEE to copy.
                        // DS_SITUATION_DOCUMENTS copies its columns, BORNES_ALL with BORNE_INF and
                        // BORNE_SUP, the _ECH bound trio, TYPE_TIERS, TYPE_ECHEANCE and ECART.
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_NAME = _perimetre.PERIMETRE_SITUATIONGCOM.DS_NAME;

                        //DS_SITUATION_DOCUMENTS
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COLONNES = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COLONNES;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COLONNES_DIMENSIONS = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COLONNES_DIMENSIONS;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COLONNES_VALEURS = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COLONNES_VALEURS;

                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNES_ALL = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNES_ALL;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_INF = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_INF;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_SUP = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_SUP;

                        // The _ECH trio is copied separately from the plain bounds, so both sets
                        // of bounds from the input survive the second save.
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNES_ECH_ALL = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNES_ECH_ALL;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_INF_ECH = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_INF_ECH;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_SUP_ECH = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.BORNE_SUP_ECH;

                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.TYPE_TIERS = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.TYPE_TIERS;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.TYPE_ECHEANCE = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.TYPE_ECHEANCE;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.ECART = _perimetre.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.ECART;

                        // Unlike the movement datasets, SORTED_COLUMNS, COMPLEMENTS and FILTRES
                        // are not copied from the input here. The values returned by the first
                        // save are kept, and only null ones are replaced by empty collections.
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COMPLEMENTS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.FILTRES == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.FILTRES = new Dictionary<string, List<string>>();

                        //DS_BALANCE_AGEE
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.BORNES_ALL = _perimetre.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.BORNES_ALL;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.BORNE_INF = _perimetre.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.BORNE_INF;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.BORNE_SUP = _perimetre.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.BORNE_SUP;

                        retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.TYPE_TIERS = _perimetre.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.TYPE_TIERS;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.TYPE_ECHEANCE = _perimetre.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.TYPE_ECHEANCE;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.ECART = _perimetre.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.ECART;

                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.COMPLEMENTS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.FILTRES == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.FILTRES = new Dictionary<string, List<string>>();

                        //DS_EXTRAIT_COMPTE
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.BORNES_ALL = _perimetre.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.BORNES_ALL;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.BORNE_INF = _perimetre.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.BORNE_INF;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.BORNE_SUP = _perimetre.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.BORNE_SUP;

                        retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.TYPE_TIERS = _perimetre.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.TYPE_TIERS;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.ECART = _perimetre.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.ECART;

                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.COMPLEMENTS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.FILTRES == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.FILTRES = new Dictionary<string, List<string>>();

                        //DS_LISTE_REGLEMENTS
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.BORNES_ALL = _perimetre.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.BORNES_ALL;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.BORNE_INF = _perimetre.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.BORNE_INF;
                        retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.BORNE_SUP = _perimetre.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.BORNE_SUP;

                        retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.TYPE_TIERS = _perimetre.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.TYPE_TIERS;

                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.COMPLEMENTS == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.FILTRES == null)
                            retPerim.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.FILTRES = new Dictionary<string, List<string>>();

                        break;
                    case TALSAFEN_CONTEXT.CPTA_MOUVEMENTS:
                        // CPTA movements: besides the name, DS_GRAND_LIVRE_GENERAL copies period,
                        // bounds, NATURES_COMPTES, TYPES_JOURNAUX and TYPE_LETTRAGE. Its sorted
                        // columns, complements and filters keep the response values, or become
                        // empty when null.
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_NAME = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_NAME;

                        //DS_GRAND_LIVRE_GENERAL
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.PERIODE_CIBLEE = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.PERIODE_CIBLEE;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.BORNES_ALL = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.BORNES_ALL;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.BORNE_INF = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.BORNE_INF;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.BORNE_SUP = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.BORNE_SUP;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.NATURES_COMPTES = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.NATURES_COMPTES;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.TYPES_JOURNAUX = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.TYPES_JOURNAUX;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.TYPE_LETTRAGE = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.TYPE_LETTRAGE;
                        if (retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.COMPLEMENTS == null)
                            retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.FILTRES == null)
                            retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.FILTRES = new Dictionary<string, List<string>>();

                        //DS_GRAND_LIVRE_ANALYTIQUE
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.PERIODE_CIBLEE = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.PERIODE_CIBLEE;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.BORNES_ALL = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.BORNES_ALL;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.BORNE_INF = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.BORNE_INF;
                        retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.BORNE_SUP = _perimetre.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.BORNE_SUP;
                        if (retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.COMPLEMENTS == null)
                            retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.FILTRES == null)
                            retPerim.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.FILTRES = new Dictionary<string, List<string>>();

                        break;
                    case TALSAFEN_CONTEXT.CPTA_SITUATION:
                        // CPTA situation: all three datasets copy BORNES_ALL, BORNE_INF, BORNE_SUP
                        // and TYPE_TIERS, and leave sorted columns, complements and filters to the
                        // response, defaulted to empty when null.
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_NAME = _perimetre.PERIMETRE_SITUATIONCPTA.DS_NAME;

                        //DS_JUSTIFICATIF_SOLDE_TIERS
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.BORNES_ALL = _perimetre.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.BORNES_ALL;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.BORNE_INF = _perimetre.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.BORNE_INF;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.BORNE_SUP = _perimetre.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.BORNE_SUP;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.TYPE_TIERS = _perimetre.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.TYPE_TIERS;
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.COMPLEMENTS == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.FILTRES == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.FILTRES = new Dictionary<string, List<string>>();

                        //DS_GRAND_LIVRE_TIERS
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.BORNES_ALL = _perimetre.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.BORNES_ALL;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.BORNE_INF = _perimetre.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.BORNE_INF;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.BORNE_SUP = _perimetre.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.BORNE_SUP;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.TYPE_TIERS = _perimetre.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.TYPE_TIERS;
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.COMPLEMENTS == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.FILTRES == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.FILTRES = new Dictionary<string, List<string>>();

                        //DS_BALANCE_AGEE_TIERS
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.BORNES_ALL = _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.BORNES_ALL;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.BORNE_INF = _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.BORNE_INF;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.BORNE_SUP = _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.BORNE_SUP;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.TYPE_TIERS = _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.TYPE_TIERS;
                        // DS_BALANCE_AGEE_TIERS also takes P1, P2 and P3 from the input.
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.P1 = _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.P1;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.P2 = _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.P2;
                        retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.P3 = _perimetre.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.P3;
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.SORTED_COLUMNS == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.SORTED_COLUMNS = new List<QualeVik.Models.AbsColumn>();
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.COMPLEMENTS == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.COMPLEMENTS = new Dictionary<string, List<string>>();
                        if (retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.FILTRES == null)
                            retPerim.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.FILTRES = new Dictionary<string, List<string>>();
                        break;
                    // An unknown context copies nothing, yet the second save below still runs.
                    default:
                        break;
                }
                #endregion

                // The second save goes through the whole method again, including the licence check
                // and another POST, and its result is what the caller receives instead of
                // retPerim.
                return await doSavePerimetreAction_PerimeterBuilder(retPerim);
            }
            else
            {
                // An existing perimeter is returned exactly as the remote API answered; no input
                // settings are merged back.
                return retPerim;
            }
        }

        #endregion
    }
}
