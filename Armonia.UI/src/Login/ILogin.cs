/*
 * Login contract extending ILoginBox: accepts credentials, reports logged-in and access-control
 * state, and can exit.
 */
using DalroVio.MVVM;

namespace Armonia.UI.Login
{
    public interface ILogin : ILoginBox
    {
        void DoLogin(string username, string password);

        bool IsLoggedIn { get; }

        void Exit();

        bool IsAccessControlEnabled { get; }
    }
}
