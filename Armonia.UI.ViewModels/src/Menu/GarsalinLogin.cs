/*
 * Menu item whose ShowLoginMenu asks the shell, resolved from the Caliburn.Micro IoC container, to
 * open the login window; it also exposes a logged-user provider and an online/offline provider.
 */
using System;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.WebSDK.OEM.Interfaces;
using ILoggedUserProvider = DalroVio.Controls.Interfaces.ILoggedUserProvider;

namespace Armonia.UI.ViewModels.Menu
{
    public class GarsalinLogin : MenuItem
    {
        public ILoggedUserProvider LoggedUserProvider { get; private set; }
        public IOnlineOfflineProvider OnlineOfflineProvider { get; private set; }

        public GarsalinLogin(
            Guid? guid = null,
            IOnlineOfflineProvider onlineOfflineProvider = null)
            : base(guid)
        {
            // The user provider is always resolved from the container, while OnlineOfflineProvider
            // comes only from the argument and stays null when the caller omits it.
            LoggedUserProvider = IoC.Get<ILoggedUserProvider>();
            OnlineOfflineProvider = onlineOfflineProvider;
        }

        /// <summary>
        /// Shows the login menu.
        /// </summary>
        public void ShowLoginMenu()
        {
            IShell shell = IoC.Get<IShell>();
            shell.ShowGarsalinLoginWindow();
            return;
        }
    }
}
