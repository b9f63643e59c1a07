/*
 * Calls the perimeter endpoints over HTTP through ApiFactory, which is built for a chosen app mode
 * and whose SignIn headers go with each request. In on-premise mode, the startup action must
 * answer 200 with all four perimeter lists empty. In SAAS mode, building a perimeter must answer
 * 400 with a licence message naming the option that matches the perimeter's context.
 */
using ixbenex.Models;
using ixbenex.StartupInfos;
using QualeVik.Models;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace lorbetec_api.Tests
{
    public class PerimetreTests
    {
        [Fact]
        public async Task StartupInfosBehindTheRefusedLicenceHaveFourEmptyLists()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.ONPREMISE);
            // Signs in and sends the GET with the returned headers.
            HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Get,
                "api/Perimetre/doGetStartupInfosAction_Perimetre", await api.SignIn("alice", "alice-secret")));
            StartupInfos_Perimetre infos = await ApiFactory.Read<StartupInfos_Perimetre>(response);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Empty(infos.mGcomMouvementsPerimetres);
            Assert.Empty(infos.mGcomSituationPerimetres);
            Assert.Empty(infos.mCptaMouvementsPerimetres);
            Assert.Empty(infos.mCptaSituationPerimetres);
        }

        [Fact]
        public async Task BuildingAPerimeterAnswersTheLicenceErrorOfItsDomain()
        {
            using ApiFactory api = new ApiFactory(AppParams.APP_MODE.SAAS);
            Dictionary<string, string> headers = await api.SignIn("alice", "alice-secret");
            // Each pair links a context to the option word expected in its message, for example
            // GCOM_SITUATION to "Gescom"; both posts reuse the headers from one sign-in.
            foreach ((TALSAFEN_CONTEXT context, string option) in new[] { (TALSAFEN_CONTEXT.GCOM_SITUATION, "Gescom"), (TALSAFEN_CONTEXT.CPTA_MOUVEMENTS, "Comptabilité") })
            {
                HttpResponseMessage response = await api.CreateClient().SendAsync(ApiFactory.Request(HttpMethod.Post,
                    "api/Perimetre/doBuildPerimetreAction_Perimetre", headers, ApiFactory.Json(new DbmPerimetreAnalyse() { ID = 1, CONTEXT_ID = context })));
                Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
                // The message is searched in the raw body text, so it passes whichever JSON field
                // carries it.
                Assert.Contains("Erreur lors de la création du périmètre. L'option " + option + " n'est pas incluse dans votre licence.", await response.Content.ReadAsStringAsync());
            }
        }
    }
}
