/*
 * Resolves app tokens in two ways: by id, through AppTokenDao with a secret chosen by deployment
 * mode, and from a JWT app token validated with that same secret. The secret is both the key for
 * the DAO's encrypted parameter blob and the symmetric signing key for JWT validation.
 */
using ixbenex.Data.UnitOfWork;
using ixbenex.Models;
using norsatec_common_lib.Common.Exceptions;
using norsatec_common_lib.Common.Models;
using norsatec_common_lib.Common.Utils.AppTokenUtils;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;

namespace ixbenex.Helpers.AppTokenHelper
{
    public class AppTokenHelper : IAppTokenHelper
    {
        private readonly IUnitOfWork mUnitOfWork;
        private readonly IcclAppTokenUtils mCclAppTokenUtils;
        private readonly string mAppTokenSecret;

        public AppTokenHelper(IUnitOfWork _unitOfWork)
        {
            mUnitOfWork = _unitOfWork;
            mCclAppTokenUtils = new cclAppTokenUtils(mUnitOfWork.ConnectionString);
            // SAAS and on-premise modes use different secrets, and the choice is fixed for the
            // life of the instance.
            mAppTokenSecret = AppParams.D_MODE == AppParams.APP_MODE.SAAS ? "<APP_TOKEN_SECRET_SAAS>" : "<APP_TOKEN_SECRET_ON_PREMISE>";
        }

        public string doGetAppTokenFromId(string _appTokenId)
        {
            Model_AppToken appToken = mUnitOfWork.AppTokenDao.runQuery_doGetAppTokenAction_AppToken(_appTokenId, mAppTokenSecret);
            // A missing row is turned into a CustomInternalException with code -1, which the
            // controllers map to a 400 response.
            if (appToken == null)
            {
                throw new CustomInternalException(-1, "Récupération du Token impossible.", new StackTrace().ToString());
            }
            return appToken.APP_TOKEN;
        }

        /// <summary>
        ///     Permet de récupérer l'identifiant du token à partir de l'AppToken JWT
        /// </summary>
        /// <param name="_jwtAppToken"></param>
        /// <returns></returns>
        public string doGetAppTokenIdFromJwtAppToken(string _jwtAppToken)
        {
            // Returns null rather than throwing when the JWT fails validation or carries no
            // TOKEN_ID claim, so callers must check for null.
            ClaimsPrincipal principal = _GetPrincipalFromAppToken(_jwtAppToken);
            if (principal == null)
            {
                return null;
            }

            // If several TOKEN_ID claims are present, only the first is used.
            Claim appTokenClaims = principal.Claims.Where(x => x.Type == "TOKEN_ID").FirstOrDefault();
            if (appTokenClaims == null)
            {
                return null;
            }

            return appTokenClaims.Value;
        }

        //Private Methods
        private ClaimsPrincipal _GetPrincipalFromAppToken(string _jwtAppToken)
        {
            try
            {
                var tokenValidationParameters = new TokenValidationParameters
                {
                    ValidateAudience = false,
                    ValidateIssuer = false,
                    ValidateIssuerSigningKey = false,
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(mAppTokenSecret)),
                    ValidateLifetime = true
                };
                var tokenHandler = new JwtSecurityTokenHandler();
                // ValidateToken throws on a bad signature or, because ValidateLifetime is true, on
                // an expired token. These exceptions reach the catch below and yield null.
                var principal = tokenHandler.ValidateToken(_jwtAppToken, tokenValidationParameters, out var securityToken);
                var jwtSecurityToken = securityToken as JwtSecurityToken;
                // Only JWTs whose header algorithm is HS256, compared case-insensitively, are
                // accepted. Any other algorithm is rejected by throwing into the catch.
                if (jwtSecurityToken == null || !jwtSecurityToken.Header.Alg.Equals("HS256", StringComparison.InvariantCultureIgnoreCase))
                    throw new SecurityTokenException();
                return principal;
            }
            catch (Exception)
            {
                // Every exception, including one from malformed input, is mapped to null.
                return null;
            }
        }
    }
}
