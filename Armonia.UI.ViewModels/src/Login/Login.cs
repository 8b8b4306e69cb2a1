/*
 * A login screen that passes credentials to the host's access manager and reads its access-control
 * and login state back directly. Exit asks a localized yes/no question through the injected
 * message box callback and closes only on Yes. The constructor rejects a null host, management
 * service or callback.
 */
using System;
using Armonia.Common.Services;
using Armonia.UI.ViewModels.Localization;
using Armonia.UI.Login;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Security;
using System.Windows;
using DalroVio.Windows.Globalization;

namespace Armonia.UI.ViewModels.Login
{
    public class Login : LocalizableScreen, ILogin, ILoginBox
    {
        /// <summary>
        /// The creator supplies this callback, so dialogs are shown without the view model touching
        /// a window.
        /// </summary>
        private readonly ShowMessageBox m_showMessageBox;

        #region Properties
        /// <summary>
        /// Read straight from the host on each access, never cached here.
        /// </summary>
        public bool IsAccessControlEnabled
        {
            get { return Host.AccessManager.IsAccessControlEnabled; }
        }

        public bool IsLoggedIn
        {
            get { return Host.AccessManager.IsLoggedIn; }
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public IAccessManagerHost Host { get; private set; }

        protected IAudioSystemManagementService ManagementService { get; private set; }
        #endregion Properties

        #region Constructors
        public Login(IAccessManagerHost host, IAudioSystemManagementService managementService, ShowMessageBox showMessageBoxCallback)
        {
            if (host == null)
                throw new ArgumentNullException("host");
            if (showMessageBoxCallback == null)
                throw new ArgumentNullException("showMessageBoxCallback");
            if (managementService == null)
                throw new ArgumentNullException("managementService");

            Host = host;
            ManagementService = managementService;
            m_showMessageBox = showMessageBoxCallback;
        }
        #endregion Constructors

        /// <summary>
        /// The credentials are kept on the view model and then handed to the access manager; the
        /// login outcome is read back through IsLoggedIn.
        /// </summary>
        public void DoLogin(string username, string password)
        {
            Username = username;
            Password = password;
            Host.AccessManager.Login(username, password);
        }

        /// <summary>
        /// No is the default answer, and any exception from the resource lookup or the dialog is
        /// swallowed, which leaves the screen open.
        /// </summary>
        public void Exit()
        {
            try
            {
                string message = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ExitArmoniaNoSaveMsg);
                string title = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ExitArmoniaTitle);
                var result = ShowMessageBox(message, title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);

                if (result == MessageBoxResult.Yes)
                {
                    TryClose();
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A fixed display name, unlike CheckLicense, which takes its title from localized
        /// resources.
        /// </summary>
        protected override string GetDisplayName()
        {
            return "Login";
        }

        /// <summary>
        /// With only a message, this shows an OK button with an asterisk icon and OK as the default
        /// result.
        /// </summary>
        protected MessageBoxResult ShowMessageBox(string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK
                                                , MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            return m_showMessageBox(message, title, buttons, image, defaultResult);
        }
    }
}
