/*
 * Authentication contract for a device: current account and authenticated flag, login by username
 * and password, synchronous logout, and events for failed or succeeded authentication and logout.
 */
using DalroVio.Security;

namespace DalroVio.Entities
{
  public interface IAuthenticatedDevice
  {
    string CurrentAccount { get; set; }
    bool IsAuthenticated { get; set; }

    // User management
    event AuthenticationFailedEventDelegate OnAuthenticationFailed;
    event AuthenticationSucceededEventDelegate OnAuthenticationSucceeded;
    event LoggedoutEventDelegate OnLogout;

    void Login(string username, string password);
    void LogoutSynchronous();
  }
}
