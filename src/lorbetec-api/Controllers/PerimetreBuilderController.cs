/*
 * Exposes two AuthorizeProxy-guarded endpoints for the perimeter builder: a GET that returns
 * startup information, and a POST that saves a DbmPerimetreAnalyse sent in the body and returns
 * the object the service gives back. Each action forwards to IPerimeterBuilderServices and
 * translates errors. A CustomInternalException becomes a 400 CustomApiException that keeps its
 * code and texts; any other exception becomes 501 with code -1 and the exception message.
 */
using ixbenex.Exceptions;
using ixbenex.Filters;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Helpers.AppTokenHelper;
using ixbenex.Services.PerimeterBuilderServices;
using ixbenex.StartupInfos;
using norsatec_common_lib.Common.Exceptions;
using QualeVik.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net;
using System.Threading.Tasks;

namespace ixbenex.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PerimetreBuilderController : ControllerBase
    {
        private readonly IPerimeterBuilderServices mPerimeterBuilderServices;
        private readonly IAppTokenHelper mAppTokenHelper;

        public PerimetreBuilderController(IPerimeterBuilderServices _perimeterBuilderServices, IApiHelper _apiHelper, IAppTokenHelper _appTokenHelper)
        {
            mPerimeterBuilderServices = _perimeterBuilderServices;
            mAppTokenHelper = _appTokenHelper;
        }

        /// <summary>
        /// AuthorizeProxy runs before this action and answers 401 when the required proxy headers
        /// are missing, so the service never sees such requests.
        /// </summary>
        [AuthorizeProxy]
        [HttpGet("doGetStartupInfosAction_PerimeterBuilder")]
        public async Task<StartupInfos_PerimeterBuilder> doGetStartupInfosAction_PerimeterBuilder()
        {
            try
            {
                return await mPerimeterBuilderServices.doGetStartupInfosAction_PerimeterBuilder();
            }
            catch (CustomInternalException e)
            {
                throw new CustomApiException(HttpStatusCode.BadRequest, e.ErrorCode, e.ErrorDescription, e.ReasonPhrase, e.ErrorStackTrace);
            }
            catch (Exception e)
            {
                throw new CustomApiException(HttpStatusCode.NotImplemented, -1, e.Message, "Une erreur inconnue est survenue lors du traitement.", e.StackTrace);
            }
        }

        [AuthorizeProxy]
        [HttpPost("doSavePerimetreAction_PerimeterBuilder")]
        public async Task<DbmPerimetreAnalyse> doSavePerimetreAction_PerimeterBuilder([FromBody] DbmPerimetreAnalyse _perimetre)
        {
            try
            {
                return await mPerimeterBuilderServices.doSavePerimetreAction_PerimeterBuilder(_perimetre);
            }
            catch (CustomInternalException e)
            {
                throw new CustomApiException(HttpStatusCode.BadRequest, e.ErrorCode, e.ErrorDescription, e.ReasonPhrase, e.ErrorStackTrace);
            }
            catch (Exception e)
            {
                throw new CustomApiException(HttpStatusCode.NotImplemented, -1, e.Message, "Une erreur inconnue est survenue lors du traitement.", e.StackTrace);
            }
        }
    }
}
