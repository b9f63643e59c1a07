using ixbenex.Models;
using ixbenex.StartupInfos;
using norsatec_common_lib.Common.Models;
using QualeVik.Models;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace lorbetec_api.Tests
{
    public class PerimeterBuilderTests
    {
        private const string StartupInfosUrl = "api/PerimetreBuilder/doGetStartupInfosAction_PerimeterBuilder";
        private const string SaveUrl = "api/PerimetreBuilder/doSavePerimetreAction_PerimeterBuilder";

        //Un nouveau périmètre GCOM dont le client a choisi ses colonnes et ses filtres
        private static DbmPerimetreAnalyse NewGcomPerimetre(string _denomination = "Ventes du mois")
        {
            DbmPerimetreAnalyse_Gcom_DS_VENTE vente = new DbmPerimetreAnalyse_Gcom_DS_VENTE();
            DbmPerimetreAnalyse_Gcom_DS_ACHAT achat = new DbmPerimetreAnalyse_Gcom_DS_ACHAT();
            DbmPerimetreAnalyse_Gcom_DS_STOCK_MVTS stock = new DbmPerimetreAnalyse_Gcom_DS_STOCK_MVTS();
            vente.doInitWithDefaults();
            achat.doInitWithDefaults();
            stock.doInitWithDefaults();
            vente.COLONNES = new List<string>() { "AR_REF", "QTE_VENDUE" };
            vente.FILTRES = new Dictionary<string, List<string>>() { { "AR_REF", new List<string>() { "A1", "A2" } } };
            achat.TYPES_DOCUMENTS = new List<string>() { "17" };
            return new DbmPerimetreAnalyse()
            {
                DENOMINATION = _denomination,
                CONTEXT_ID = TALSAFEN_CONTEXT.GCOM_MOUVEMENTS,
                PERIMETRE_GCOM = new DbmPerimetreAnalyse_Gcom() { DS_NAME = "DS_VENTE", DS_VENTE = vente, DS_ACHAT = achat, DS_STOCK_MVTS = stock }
            };
        }

        [Fact]
        public async Task AliasesAreThoseOfTheSignedInUser()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE);
            HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Get,
                "api/Alias/doGetAliasesAction_Alias", await api.SignIn("alice", "alice-secret")));
            List<Model_Alias> aliases = await ApiFactory.Read<List<Model_Alias>>(response);
            Assert.Equal(new[] { "BIJOU", "ATELIER" }, aliases.Select(a => a.ID));
        }

        [Fact]
        public async Task StartupInfosInSaasHaveTheFourContexts()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.SAAS);
            StartupInfos_PerimeterBuilder infos = await ApiFactory.Read<StartupInfos_PerimeterBuilder>(await api.CreateClient().SendAsync(
                ApiFactory.Request(HttpMethod.Get, StartupInfosUrl, await api.SignIn("alice", "alice-secret"))));
            Assert.Equal(new[] { "AR_REF", "AR_DESIGN", "QTE_VENDUE", "C_AFFAIREHT" }, infos.GCOM_MOUVEMENTS.mStartupInfos_DS_VENTE.mCOLONNES.Select(c => c.mDatasource));
            Assert.Equal(4, infos.GCOM_SITUATION.mStartupInfos_DS_SITUATION_DOCUMENTS.mTYPES_ECHEANCES.Count);
            Assert.Equal(3, infos.CPTA_MOUVEMENTS.mStartupInfos_DS_GRAND_LIVRE_GENERAL.mCOLONNES_VALEURS.Count);
            Assert.Equal(2, infos.CPTA_SITUATION.mStartupInfos_DS_BALANCE_AGEE_TIERS.mTYPES_TIERS.Count);
        }

        [Fact]
        public async Task SavingANewPerimeterInSaasGivesItAnIdAndKeepsTheClientsFilters()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.SAAS);
            DbmPerimetreAnalyse sent = NewGcomPerimetre();
            HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Post, SaveUrl,
                await api.SignIn("alice", "alice-secret"), ApiFactory.Json(sent)));
            DbmPerimetreAnalyse saved = await ApiFactory.Read<DbmPerimetreAnalyse>(response);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.NotEqual(0, saved.ID);
            Assert.Equal("alice", saved.USERNAME);
            Assert.Equal(sent.PERIMETRE_GCOM.DS_VENTE.COLONNES, saved.PERIMETRE_GCOM.DS_VENTE.COLONNES);
            Assert.Equal(sent.PERIMETRE_GCOM.DS_VENTE.FILTRES, saved.PERIMETRE_GCOM.DS_VENTE.FILTRES);
            Assert.Equal(sent.PERIMETRE_GCOM.DS_ACHAT.TYPES_DOCUMENTS, saved.PERIMETRE_GCOM.DS_ACHAT.TYPES_DOCUMENTS);
        }

        [Fact]
        public async Task OnPremiseTheRefusedLicenceEmptiesStartupInfosAndRefusesTheSave()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE);
            Dictionary<string, string> headers = await api.SignIn("alice", "alice-secret");
            StartupInfos_PerimeterBuilder infos = await ApiFactory.Read<StartupInfos_PerimeterBuilder>(await api.CreateClient().SendAsync(
                ApiFactory.Request(HttpMethod.Get, StartupInfosUrl, headers)));
            Assert.Null(infos.GCOM_MOUVEMENTS);
            Assert.Null(infos.GCOM_SITUATION);
            Assert.Null(infos.CPTA_MOUVEMENTS);
            Assert.Null(infos.CPTA_SITUATION);

            HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Post, SaveUrl, headers, ApiFactory.Json(NewGcomPerimetre())));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Contains("Le domaine sélectionné n'est pas inclus dans votre licence.", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ADenominationOver90CharactersAnswers400()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.SAAS);
            HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Post, SaveUrl,
                await api.SignIn("alice", "alice-secret"), ApiFactory.Json(NewGcomPerimetre(new string('x', 91)))));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Contains("La dénomination ne peut excéder 90 caractères", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task AnAccessTokenThatTheRemoteRefusesAnswers400()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.SAAS);
            Dictionary<string, string> headers = await api.SignIn("alice", "alice-secret");
            headers["ACCESS-TOKEN-RP"] = "not-a-live-token";
            HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Get, StartupInfosUrl, headers));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }
    }
}
