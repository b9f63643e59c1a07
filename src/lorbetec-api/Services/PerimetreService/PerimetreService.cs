/*
 * Gathers the analysis perimetres a client may use and builds a perimetre grid by forwarding
 * requests to a remote HTTP API. Both public methods start the same way: they read tokens from the
 * incoming request headers and fetch the application licence, which decides which connectors
 * (Gescom, Compta) may be queried. The startup method calls the private GET helper once per
 * licensed context and fills a StartupInfos_Perimetre. The build method checks the licence against
 * the requested context, replaces null collections in that context's datasets with empty ones,
 * serializes the dataset group as JSON and POSTs it. In SAAS mode the base URL comes from a
 * request header; in other modes it comes from the API helper.
 */
using norsatec_common_lib.Common.Exceptions;
using norsatec_common_lib.Common.Libs.NorsatecCoreLib;
using norsatec_common_lib.Common.Models;
using norsatec_common_lib.Common.Utils.HttpUtils;
using norsatec_keygen_lib.Models;
using ixbenex.Helpers;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Models;
using ixbenex.StartupInfos;
using QualeVik.Models;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ixbenex.Services.PerimetreService
{
    /// <summary>
    /// Stateless apart from its injected dependencies, so each call rebuilds its headers, URL and
    /// HTTP wrapper from the current request.
    /// </summary>
    public class PerimetreService : IPerimetreService
    {
        #region ATTRIBUTS
        /// <summary>
        /// Passed to every new cclHttpUtils instance; each outgoing call creates its own wrapper
        /// from this factory.
        /// </summary>
        private readonly IHttpClientFactory mClientFactory;
        /// <summary>
        /// Supplies TalsaFenApiUrl, which is the base URL outside SAAS mode and is also checked for
        /// "localhost" to decide on the path prefix.
        /// </summary>
        private readonly IApiHelper mApiHelper;
        /// <summary>
        /// Gives access to the current HTTP request, whose headers carry the tokens forwarded to
        /// the remote API; it needs an active request.
        /// </summary>
        private readonly IHttpContextAccessor mHttpContextAccessor;
        /// <summary>
        /// Source of the licence data whose CONNECTEUR_IDS gate both the startup lookups and the
        /// build.
        /// </summary>
        private readonly IcclNorsatecCoreLib mNorsatecCoreLib;
        #endregion

        #region CTOR
        /// <summary>
        /// Dependencies are stored as given; none of them is checked for null here.
        /// </summary>
        public PerimetreService(
            IHttpClientFactory _clientFactory,
            IApiHelper _apiHelper,
            IHttpContextAccessor httpContextAccessor,
            IcclNorsatecCoreLib norsatecCoreLib)
        {
            this.mClientFactory = _clientFactory;
            this.mApiHelper = _apiHelper;
            this.mHttpContextAccessor = httpContextAccessor;
            this.mNorsatecCoreLib = norsatecCoreLib;
        }
        #endregion

        #region METHODES PUBLIQUES
        /// <summary>
        /// Returns the perimetres for each licensed context. With only GESCOM licensed, the two
        /// Gescom lists are filled by two GET calls and the Compta fields are left unassigned; with
        /// neither connector, no remote call is made at all.
        /// </summary>
        public async Task<StartupInfos_Perimetre> doGetStartupInfosAction_Perimetre()
        {
            // 0 - Récupération de l'utilisateur en cours
            TalsaFenUser user = null;
            // The first value of each header is taken, so the request must carry XSRF-RP,
            // ACCESS-TOKEN-RP and TARGETIDENTIFIER.
            string xsrfRpToken = mHttpContextAccessor.HttpContext.Request.Headers["XSRF-RP"][0];
            string accessTokenRP = mHttpContextAccessor.HttpContext.Request.Headers["ACCESS-TOKEN-RP"][0];
            string targetidentifier = mHttpContextAccessor.HttpContext.Request.Headers["TARGETIDENTIFIER"][0];
            // REMOTE-CLOUD-API is read only in SAAS mode, because only then is it used as the base
            // URL; in other modes it stays null and the helper's URL is used instead.
            string remoteCloudApi = (AppParams.D_MODE == AppParams.APP_MODE.SAAS)
                ? mHttpContextAccessor.HttpContext.Request.Headers["REMOTE-CLOUD-API"][0]
                : null;

            // 1 - Récupération de la licence applicative courante
            ClientLicenceDatas licenceInfos = mNorsatecCoreLib.doGetLicenceAction_cclNorsatecLicenceUtils(NORSATEC_APPLICATION_ID.TALSAFEN);

            // 2 - Récupération des informations liées au startup
            StartupInfos_Perimetre startupInfos = new StartupInfos_Perimetre();
            // Perimetres are requested only for connectors in the licence, so an unlicensed
            // context never triggers a remote call.
            if (licenceInfos.CONNECTEUR_IDS.Contains(Enum_Connecteur.GESCOM))
            {
                // The calls are awaited one after another, so the mouvements list is fetched
                // before the situation list and a failure in the first stops the rest.
                startupInfos.mGcomMouvementsPerimetres = await _GetPerimetresAction_Perimetre(user, TALSAFEN_CONTEXT.GCOM_MOUVEMENTS, xsrfRpToken, accessTokenRP, targetidentifier, remoteCloudApi);
                startupInfos.mGcomSituationPerimetres = await _GetPerimetresAction_Perimetre(user, TALSAFEN_CONTEXT.GCOM_SITUATION, xsrfRpToken, accessTokenRP, targetidentifier, remoteCloudApi);
            }
            // Independent of the Gescom test: with both connectors licensed, all four lists are
            // fetched, four GET requests in total.
            if (licenceInfos.CONNECTEUR_IDS.Contains(Enum_Connecteur.COMPTA))
            {
                startupInfos.mCptaMouvementsPerimetres = await _GetPerimetresAction_Perimetre(user, TALSAFEN_CONTEXT.CPTA_MOUVEMENTS, xsrfRpToken, accessTokenRP, targetidentifier, remoteCloudApi);
                startupInfos.mCptaSituationPerimetres = await _GetPerimetresAction_Perimetre(user, TALSAFEN_CONTEXT.CPTA_SITUATION, xsrfRpToken, accessTokenRP, targetidentifier, remoteCloudApi);
            }

            return startupInfos;
        }

        /// <summary>
        /// Builds the grid for one perimetre. The input object is changed in place: null
        /// collections in the datasets of its context are replaced by empty ones before it is
        /// serialized.
        /// </summary>
        public async Task<AbsGrid> doBuildPerimetreAction_Perimetre(DbmPerimetreAnalyse _perimetreAnalyse)
        {
            // 0 - Récupération de l'utilisateur en cours
            TalsaFenUser user = null;
            // Unlike the startup method, TARGETIDENTIFIER is not read here; the target sent on is
            // taken from BRANCH_ID of the perimetre instead.
            string xsrfRpToken = mHttpContextAccessor.HttpContext.Request.Headers["XSRF-RP"][0];
            string accessTokenRP = mHttpContextAccessor.HttpContext.Request.Headers["ACCESS-TOKEN-RP"][0];
            // Same rule as at startup: the remote base URL header is only read, and only needed,
            // in SAAS mode.
            string remoteCloudApi = (AppParams.D_MODE == AppParams.APP_MODE.SAAS)
                ? mHttpContextAccessor.HttpContext.Request.Headers["REMOTE-CLOUD-API"][0]
                : null;

            // 1 - Récupération de la licence applicative courante
            ClientLicenceDatas licenceInfos = mNorsatecCoreLib.doGetLicenceAction_cclNorsatecLicenceUtils(NORSATEC_APPLICATION_ID.TALSAFEN);
            // The licence checks come before any payload work, so an unlicensed request throws
            // without touching the input object or making a remote call.
            if (
                (_perimetreAnalyse.CONTEXT_ID == TALSAFEN_CONTEXT.GCOM_MOUVEMENTS || _perimetreAnalyse.CONTEXT_ID == TALSAFEN_CONTEXT.GCOM_SITUATION)
                && !licenceInfos.CONNECTEUR_IDS.Contains(Enum_Connecteur.GESCOM))
            {
                // Raised with code -1 and the current stack trace as text; the message names the
                // missing Gescom option.
                throw new CustomInternalException(-1, "Erreur lors de la création du périmètre. L'option Gescom n'est pas incluse dans votre licence.", new StackTrace().ToString());
            }
            if (
                (_perimetreAnalyse.CONTEXT_ID == TALSAFEN_CONTEXT.CPTA_MOUVEMENTS || _perimetreAnalyse.CONTEXT_ID == TALSAFEN_CONTEXT.CPTA_SITUATION)
                && !licenceInfos.CONNECTEUR_IDS.Contains(Enum_Connecteur.COMPTA))
            {
                // Same check for the Compta contexts; a Gescom context with only Compta licensed
                // fails at the first test instead.
                throw new CustomInternalException(-1, "Erreur lors de la création du périmètre. L'option Comptabilité n'est pas incluse dans votre licence.", new StackTrace().ToString());
            }

            // 2 - Appel du service cloudapi de génération du périmètre
            string payload = null;
            // Built once for the single POST; these headers go to the remote API alongside the
            // body.
            Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
            // The incoming XSRF-RP token is forwarded under the name XSRF-CH.
            requestHeaders.Add("XSRF-CH", xsrfRpToken);
            // The access token becomes a bearer token: a header value "abc" is sent as "Bearer
            // abc".
            requestHeaders.Add("Authorization", "Bearer " + accessTokenRP);
            // Uses the branch chosen in the perimetre, so one user request can target a branch
            // other than the one in its own headers.
            requestHeaders.Add("TargetIdentifier", _perimetreAnalyse.BRANCH_ID);
            string apiUrl = null;
            // Each of the four contexts picks its endpoint and serializes only its own dataset
            // group; any other context value leaves apiUrl and payload null.
            switch (_perimetreAnalyse.CONTEXT_ID)
            {
                case TALSAFEN_CONTEXT.GCOM_MOUVEMENTS:
                    apiUrl = "/api/mouvementsgcom/doBuildGridItemsAction_MouvementsGcom";
                    #region EXTENSION GCOM VENTE
                    // PERIMETRE_GCOM and its DS_VENTE, DS_ACHAT and DS_STOCK_MVTS datasets are
                    // dereferenced without checks, so they must be set for this context. Replacing
                    // null with empty collections makes Newtonsoft write [] or {} rather than null
                    // in the JSON.
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_VENTE.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_VENTE.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_VENTE.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_VENTE.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_VENTE.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_VENTE.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION GCOM ACHAT
                    // Same null-to-empty rule for the purchase dataset; existing non-null
                    // collections are kept as they are.
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_ACHAT.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_ACHAT.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_ACHAT.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_ACHAT.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_ACHAT.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_ACHAT.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION GCOM STOCK MVTS
                    // The stock movements dataset gets the same three collections plus
                    // TYPES_DOCUMENTS, the only extra list among all datasets here.
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.FILTRES = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.TYPES_DOCUMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_GCOM.DS_STOCK_MVTS.TYPES_DOCUMENTS = new List<string>();
                    }
                    #endregion
                    // Only the Gescom dataset group is sent, not the whole perimetre object, so
                    // fields such as CONTEXT_ID and BRANCH_ID are not in the body.
                    payload = JsonConvert.SerializeObject(_perimetreAnalyse.PERIMETRE_GCOM);
                    break;
                // The situation context uses PERIMETRE_SITUATIONGCOM instead of PERIMETRE_GCOM;
                // that object and its four datasets must be set.
                case TALSAFEN_CONTEXT.GCOM_SITUATION:
                    apiUrl = "/api/situationgcom/doBuildGridItemsAction_SituationGcom";
                    #region EXTENSION GCOM SITUATION DOCUMENTS
                    // Sorted columns, complements and filters are made non-null for each of the
                    // four situation datasets, in the same way as for mouvements.
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_SITUATION_DOCUMENTS.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION GCOM ECART BALANCE AGEE
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_BALANCE_AGEE.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION GCOM ECART EXTRAIT COMPTE
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_EXTRAIT_COMPTE.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION GCOM LISTE REGLEMENTS
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONGCOM.DS_LISTE_REGLEMENTS.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    // Serializes the situation group only, after all four datasets have been
                    // completed.
                    payload = JsonConvert.SerializeObject(_perimetreAnalyse.PERIMETRE_SITUATIONGCOM);
                    break;
                // Compta mouvements read PERIMETRE_MOUVEMENTSCPTA, whose general and analytical
                // ledger datasets must both exist.
                case TALSAFEN_CONTEXT.CPTA_MOUVEMENTS:
                    apiUrl = "/api/mouvementscpta/doBuildGridItemsAction_MouvementsCpta";
                    #region EXTENSION CPTA GLG
                    if (_perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_GENERAL.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION CPTA GLA
                    if (_perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA.DS_GRAND_LIVRE_ANALYTIQUE.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    // The body holds the two ledger datasets with their collections now non-null.
                    payload = JsonConvert.SerializeObject(_perimetreAnalyse.PERIMETRE_MOUVEMENTSCPTA);
                    break;
                // Compta situation reads PERIMETRE_SITUATIONCPTA and completes its three tiers
                // datasets before sending.
                case TALSAFEN_CONTEXT.CPTA_SITUATION:
                    apiUrl = "/api/situationcpta/doBuildGridItemsAction_SituationCpta";
                    #region EXTENSION CPTA SITUATION JUSTIFICATIF DE SOLDE DES TIERS
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_JUSTIFICATIF_SOLDE_TIERS.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION CPTA SITUATION GRAND LIVRE TIERS
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_GRAND_LIVRE_TIERS.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    #region EXTENSION CPTA SITUATION BALANCE AGEE TIERS
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.SORTED_COLUMNS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.SORTED_COLUMNS = new List<AbsColumn>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.COMPLEMENTS == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.COMPLEMENTS = new Dictionary<string, List<string>>();
                    }
                    if (_perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.FILTRES == null)
                    {
                        _perimetreAnalyse.PERIMETRE_SITUATIONCPTA.DS_BALANCE_AGEE_TIERS.FILTRES = new Dictionary<string, List<string>>();
                    }
                    #endregion
                    // Serializes the Compta situation group with its three completed datasets.
                    payload = JsonConvert.SerializeObject(_perimetreAnalyse.PERIMETRE_SITUATIONCPTA);
                    break;
            }
            // Only in ONPREMISE mode with a local API URL is the path prefixed; SAAS calls and
            // remote on-premise hosts keep the plain path.
            if (AppParams.D_MODE == AppParams.APP_MODE.ONPREMISE && mApiHelper.TalsaFenApiUrl.Contains("localhost"))
            {
                // For example "/api/mouvementsgcom/doBuildGridItemsAction_MouvementsGcom" becomes
                // "/QualeVik/api/mouvementsgcom/doBuildGridItemsAction_MouvementsGcom". The result
                // is then POSTed as UTF-8 JSON to the header URL in SAAS mode, or to
                // TalsaFenApiUrl otherwise, and the response text is deserialized into an AbsGrid.
                apiUrl = string.Format("/QualeVik{0}", apiUrl);
            }

            // 3 - Renvoi du résultat
            return JsonConvert.DeserializeObject<AbsGrid>(await cclHttpUtilsExtension.PostRequestToTalsaFen(
                new cclHttpUtils(mClientFactory, AppParams.D_MODE == AppParams.APP_MODE.SAAS
                    ? remoteCloudApi
                    : mApiHelper.TalsaFenApiUrl),
                user,
                apiUrl,
                new StringContent(payload, Encoding.UTF8, "application/json"),
                requestHeaders));
        }
        #endregion

        #region METHODES PRIVEES
        /// <summary>
        /// Fetches the saved perimetres of one context with a GET request and deserializes the
        /// response text into a list. _remoteCloudApi defaults to null and is only used in SAAS
        /// mode.
        /// </summary>
        private async Task<List<DbmPerimetreAnalyse>> _GetPerimetresAction_Perimetre(TalsaFenUser _user, TALSAFEN_CONTEXT _context, string _xsrfRpToken, string _accessTokenRP, string _targetIdentifier, string _remoteCloudApi = null)
        {
            // Stays empty: the context is carried by the endpoint path and the target by the
            // headers, not by query parameters.
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
            // Same header mapping as the build call: XSRF-RP sent as XSRF-CH and the access token
            // as a bearer Authorization value.
            requestHeaders.Add("XSRF-CH", _xsrfRpToken);
            requestHeaders.Add("Authorization", "Bearer " + _accessTokenRP);
            // Here the target is the TARGETIDENTIFIER request header passed in by the caller, not
            // a branch from a perimetre.
            requestHeaders.Add("TargetIdentifier", _targetIdentifier);
            string apiUrl = null;
            // Maps each context to its doGetPerimetresAction endpoint; a context outside these
            // four leaves apiUrl null.
            switch (_context)
            {
                case TALSAFEN_CONTEXT.GCOM_MOUVEMENTS:
                    apiUrl = "/api/mouvementsgcom/doGetPerimetresAction_MouvementsGcom";
                    break;
                case TALSAFEN_CONTEXT.GCOM_SITUATION:
                    apiUrl = "/api/situationgcom/doGetPerimetresAction_SituationGcom";
                    break;
                case TALSAFEN_CONTEXT.CPTA_MOUVEMENTS:
                    apiUrl = "/api/mouvementscpta/doGetPerimetresAction_MouvementsCpta";
                    break;
                case TALSAFEN_CONTEXT.CPTA_SITUATION:
                    apiUrl = "/api/situationcpta/doGetPerimetresAction_SituationCpta";
                    break;
            }
            // Same local on-premise rule as the build call, so
            // "/api/situationcpta/doGetPerimetresAction_SituationCpta" becomes
            // "/QualeVik/api/situationcpta/doGetPerimetresAction_SituationCpta".
            if (AppParams.D_MODE == AppParams.APP_MODE.ONPREMISE && mApiHelper.TalsaFenApiUrl.Contains("localhost"))
            {
                apiUrl = string.Format("/QualeVik{0}", apiUrl);
            }

            // The base URL follows the same choice as the build call: the forwarded header in SAAS
            // mode, the helper's URL otherwise.
            return JsonConvert.DeserializeObject<List<DbmPerimetreAnalyse>>(await cclHttpUtilsExtension.GetRequestToTalsaFen(
                new cclHttpUtils(mClientFactory, AppParams.D_MODE == AppParams.APP_MODE.SAAS
                    ? _remoteCloudApi
                    : mApiHelper.TalsaFenApiUrl),
                _user,
                apiUrl,
                queryParams,
                requestHeaders));
        }
        #endregion
    }
}
