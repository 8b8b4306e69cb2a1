using Caliburn.Micro;
using System.Net.NetworkInformation;

namespace Armonia.UI.AccessManagerLogin
{
    /// <summary>
    /// Login box with session state. DoLogin receives the credentials explicitly, separate from the
    /// bindable Username and Password.
    /// </summary>
    public interface IAccessManagerLogin : IAccessManagerLoginBox
    {
        /// <summary>
        /// IsAccessControlEnabled is a separate flag from IsLoggedIn, so a user can be logged out
        /// while access control is off.
        /// </summary>
        bool IsLoggedIn { get; }

        bool IsAccessControlEnabled { get; }

        /// <summary>
        /// Executes login operation
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        void DoLogin(string username, string password);

        /// <summary>
        /// Closes login window
        /// </summary>
        void Exit();
    }
}
