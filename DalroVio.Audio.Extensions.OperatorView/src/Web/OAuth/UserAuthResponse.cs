/*
 * Plain data holder carrying a user's id, name, token and token expiry, all as strings.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    public class UserAuthResponse
    {
        public string Id { get; set; }

        public string UserName { get; set; }

        public string Token { get; set; }

        public string TokenExpires { get; set; }
    }
}
