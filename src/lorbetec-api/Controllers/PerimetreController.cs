/*
 * Exposes two perimeter endpoints under api/Perimetre that pass straight to the injected
 * IPerimetreService and only translate its failures. A CustomInternalException becomes a
 * CustomApiException with status 400 that carries the same code, description, reason phrase and
 * stack trace. Any other exception becomes status 501 with code -1, its message as description and
 * a fixed French reason phrase. The middleware in Program then writes the CustomApiException as
 * the JSON response.
 */
using ixbenex.Exceptions;
using ixbenex.Filters;
using ixbenex.Services.PerimetreService;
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
    public class PerimetreController : ControllerBase
    {
        private readonly IPerimetreService mPerimetreService;

        public PerimetreController(IPerimetreService _perimetreService)
        {
            mPerimetreService = _perimetreService;
        }

        [AuthorizeProxy]
        [HttpGet("doGetStartupInfosAction_Perimetre")]
        public async Task<StartupInfos_Perimetre> doGetStartupInfosAction_Perimetre()
        {
            try
            {
                return await mPerimetreService.doGetStartupInfosAction_Perimetre();
            }
            catch (CustomInternalException e)
            {
                // This catch must stay ahead of catch (Exception), since the compiler rejects the
                // reverse order; the stack trace goes into the exception, but the middleware in
                // Program leaves it out of the body.
                throw new CustomApiException(HttpStatusCode.BadRequest, e.ErrorCode, e.ErrorDescription, e.ReasonPhrase, e.ErrorStackTrace);
            }
            catch (Exception e)
            {
                throw new CustomApiException(HttpStatusCode.NotImplemented, -1, e.Message, "Une erreur inconnue est survenue lors du traitement.", e.StackTrace);
            }
        }

        [AuthorizeProxy]
        [HttpPost("doBuildPerimetreAction_Perimetre")]
        public async Task<AbsGrid> doBuildPerimetreAction_Perimetre([FromBody] DbmPerimetreAnalyse _perimetre)
        {
            try
            {
                return await mPerimetreService.doBuildPerimetreAction_Perimetre(_perimetre);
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
