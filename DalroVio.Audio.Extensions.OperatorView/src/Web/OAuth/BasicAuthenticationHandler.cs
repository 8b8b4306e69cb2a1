/*
 * Authenticates operator view web API requests from the Authorization header and builds a claims
 * principal for ASP.NET Core. Endpoints marked AllowAnonymous are skipped, and a request without
 * the header fails. With access control on, the token must be registered in
 * OperatorViewSessionManager and pass signature and lifetime checks, and its "id" claim must match
 * a row in the access manager's users table. With access control off, any request carrying the
 * header succeeds as a fixed placeholder user.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

using DalroVio.Security;

using JwtSecurityTokenHandler = System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler;

namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    public class BasicAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        public const string DEFAULT_SCHEME = "BasicAuthentication";

        private readonly IUserService m_userService;

        public BasicAuthenticationHandler(
            IOptionsMonitor<AuthenticationSchemeOptions> options,
            ILoggerFactory logger,
            UrlEncoder encoder,
            ISystemClock clock,
            IUserService userService)
            : base(options, logger, encoder, clock)
        {
            m_userService = userService;
        }

        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            // bypass Web Api authentication for endpoints with [AllowAnonymous] attribute
            var endpoint = Context.GetEndpoint();
            // NoResult leaves the request unauthenticated without failing it, so anonymous
            // endpoints run even without a header.
            if (endpoint?.Metadata?.GetMetadata<IAllowAnonymous>() != null)
                return AuthenticateResult.NoResult();

            if (!Request.Headers.ContainsKey("Authorization"))
                return AuthenticateResult.Fail("Missing Authorization Header");

            string userId;
            string userName;

            if (AccessManager.Instance.IsAccessControlEnabled)
            {
                try
                {
                    var authHeader = AuthenticationHeaderValue.Parse(Request.Headers["Authorization"]);
                    // Parameter is the text after the scheme word, so "Bearer abc" yields "abc". A
                    // header with only a scheme, or with the literal "no-token", is rejected here.
                    if (authHeader.Parameter == null || authHeader.Parameter == "no-token") return AuthenticateResult.Fail("Invalid Authorization Header");

                    // The registry check runs before signature validation. A token whose session
                    // was removed, by token, by user or by clearing all sessions, is refused even
                    // while it is still signed and unexpired.
                    if (!OperatorViewSessionManager.GetIstance().IsTokenRegistered(authHeader.Parameter)) return AuthenticateResult.Fail("Token expired");

                    var tokenHandler = new JwtSecurityTokenHandler();
                    var key = Encoding.ASCII.GetBytes("<WEB_APP_SECRET>");
                    // ValidateToken throws on a bad signature or an expired token, and the catch
                    // turns that into a failure. Issuer and audience are not checked, and a zero
                    // clock skew drops the library's default expiry tolerance.
                    tokenHandler.ValidateToken(authHeader.Parameter, new TokenValidationParameters
                    {
                        ValidateIssuerSigningKey = true,
                        IssuerSigningKey = new SymmetricSecurityKey(key),
                        ValidateIssuer = false,
                        ValidateAudience = false,
                        ClockSkew = TimeSpan.Zero
                    }, out var validatedToken);

                    var jwtToken = (System.IdentityModel.Tokens.Jwt.JwtSecurityToken)validatedToken;

                    userId = jwtToken.Claims.FirstOrDefault(x => x.Type == "id")?.Value;

                    if (userId == null) return AuthenticateResult.Fail("Invalid Username or Password");

                    // A missing users table or row gives null and fails. An Id value that is not a
                    // string makes the cast throw, which lands in the catch.
                    userName = AccessManager.Instance.Data.Tables["users"]?.AsEnumerable().FirstOrDefault(x => (string)x["Id"] == userId)?["Name"] as string;
                    if (userName == null) return AuthenticateResult.Fail("Invalid Username or Password");
                }
                catch
                {
                    // Every exception in the block, from header parsing to the user lookup, ends
                    // here with the same message.
                    return AuthenticateResult.Fail("Invalid Authorization Header");
                }
            }
            else
            {
                // No token is checked in this branch, so the identity gets an empty id and a fixed
                // name.
                userId = "";
                userName = "AccessManager-Disabled";
            }

            var claims = new[] {
                new Claim(ClaimTypes.NameIdentifier, userId),
                new Claim(ClaimTypes.Name, userName)
            };
            var identity = new ClaimsIdentity(claims, Scheme.Name);
            var principal = new ClaimsPrincipal(identity);
            var ticket = new AuthenticationTicket(principal, Scheme.Name);

            return AuthenticateResult.Success(ticket);
        }
    }
}
