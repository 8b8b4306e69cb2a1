/*
 * Checks credentials against the access manager. On success it issues an HMAC-SHA256 signed JWT
 * carrying the user id as an "id" claim and registers that token with the operator view session
 * manager. The blocking check runs on a thread-pool task so the caller can await it.
 */
using Microsoft.IdentityModel.Tokens;
using DalroVio.Security;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;

namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    public class UserService : IUserService
    {
        private string generateJwtToken(string userId)
        {
            // generate token that is valid for 14 days
            var tokenHandler = new JwtSecurityTokenHandler();
            var key = Encoding.ASCII.GetBytes("<WEB_APP_SECRET>");
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[] { new Claim("id", userId) }),
                Expires = DateTime.UtcNow.AddDays(14),
                SigningCredentials = new SigningCredentials(
                    new SymmetricSecurityKey(key),
                    SecurityAlgorithms.HmacSha256
                )
            };
            // CreateToken builds the signed token from the descriptor, and WriteToken turns it
            // into its compact string form.
            var token = tokenHandler.CreateToken(tokenDescriptor);

            return tokenHandler.WriteToken(token);
        }

        public async Task<UserAuthResponse> Authenticate(string username, string password)
        {
            return await Task.Run(() =>
            {
                IAccessManager accessManager = AccessManager.Instance;
                if (accessManager != null)
                {
                    string idUser = "";
                    // With access control disabled, no credential check is made and idUser stays
                    // empty, so the "id" claim is an empty string. Otherwise only
                    // AuthorizationGranted passes, and CheckAuthorization supplies the user id.
                    if (!accessManager.IsAccessControlEnabled
                        || accessManager.CheckAuthorization(username, password, "ARMONIA.PLUGINS.<WEB_APP_SECRET>", 2, out idUser) == Security.enAuthorizationResult.AuthorizationGranted)
                    {
                        var response = new UserAuthResponse
                        {
                            Id = idUser,
                            UserName = username,
                            Token = generateJwtToken(idUser),
                            TokenExpires = DateTime.UtcNow.AddDays(14).ToString(System.Globalization.CultureInfo.InvariantCulture)
                        };

                        // The session is keyed by the token string, so every successful login adds
                        // a new session.
                        OperatorViewSessionManager.GetIstance().AddUserSession(response.Token, idUser);

                        return response;
                    }
                }
                // Reached when there is no access manager instance or authorization is refused,
                // and TokenController turns this into a 400.
                return null; // invalid credentials
            });
        }
    }
}
