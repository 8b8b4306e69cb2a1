using System.Threading.Tasks;

namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    /// <summary>
    /// Checks a web user's credentials and hands back the token response.
    /// </summary>
    public interface IUserService
    {
        Task<UserAuthResponse> Authenticate(string username, string password);
    }
}
