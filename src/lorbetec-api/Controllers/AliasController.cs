/*
 * Exposes one GET endpoint, guarded by AuthorizeProxy, that returns the alias list from the
 * injected alias service and turns any failure into a CustomApiException carrying an HTTP status.
 * A CustomInternalException becomes a 400 response that keeps its code, description, reason phrase
 * and stack trace text. Any other exception becomes a 501 response with code -1.
 */
using ixbenex.Exceptions;
using ixbenex.Filters;
using ixbenex.Helpers.ApiHelper;
using ixbenex.Services.AliasService;
using norsatec_common_lib.Common.Exceptions;
using norsatec_common_lib.Common.Models;
using norsatec_common_lib.Common.Utils.DbnConnectionUtils;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ixbenex.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AliasController : ControllerBase
    {
        private readonly IHttpClientFactory mHttpClientFactory;
        private readonly IApiHelper mApiHelper;
        private readonly IcclDbnConnectionUtils mDbnConnectionUtils;
        private readonly IAliasService mAliasService;

        public AliasController(IHttpClientFactory _httpClientFactory, IApiHelper _apiHelper, IcclDbnConnectionUtils _dbnConnectionUtils, IAliasService _aliasService)
        {
            mHttpClientFactory = _httpClientFactory;
            mApiHelper = _apiHelper;
            mDbnConnectionUtils = _dbnConnectionUtils;
            mAliasService = _aliasService;
        }

        [AuthorizeProxy]
        [HttpGet("doGetAliasesAction_Alias")]
        public async Task<List<Model_Alias>> doGetAliasesAction_Alias()
        {
            // The order of the two catch clauses matters: CustomInternalException must come before
            // the general Exception clause, because C# rejects a more specific catch placed after
            // a more general one.
            try
            {
                return await mAliasService.doGetAliasesAction_Alias();
            }
            catch (CustomInternalException e)
            {
                throw new CustomApiException(HttpStatusCode.BadRequest, e.ErrorCode, e.ErrorDescription, e.ReasonPhrase, e.ErrorStackTrace);
            }
            catch (Exception e)
            {
                // Status 501 with code -1 marks an error that was not raised as
                // CustomInternalException. The exception message becomes the description, and a
                // fixed French reason phrase is attached.
                throw new CustomApiException(HttpStatusCode.NotImplemented, -1, e.Message, "Une erreur inconnue est survenue lors du traitement.", e.StackTrace);
            }
        }
    }
}
