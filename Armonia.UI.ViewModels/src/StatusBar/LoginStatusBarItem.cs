/*
 * Keeps a user name and a login flag as change-notifying properties, and turns each Login call
 * into an OnLoginRequested event whose handlers do the actual login work. Both setters raise a
 * notification only when the value really changes.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar
{
    /// <summary>
    /// Shows the user name and forwards login clicks to subscribers of OnLoginRequested.
    /// </summary>
    public class LoginStatusBarItem : StatusBarItem
    {
        #region Events

        /// <summary>
        /// Raised with this item as sender and empty EventArgs.
        /// </summary>
        public event EventHandler OnLoginRequested;

        #endregion

        #region Members

        private string m_userName;
        private bool m_canLogin;

        #endregion

        #region Properties

        public string UserName
        {
            get { return m_userName; }
            set
            {
                // Strings compare by value here, so assigning an equal name raises no
                // notification.
                if (m_userName != value)
                {
                    m_userName = value;
                    NotifyOfPropertyChange(() => UserName);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when there are no subscribers. CanLogin is not checked here.
        /// </summary>
        public void Login()
        {
            OnLoginRequested?.Invoke(this, new EventArgs());
        }

        #endregion

        #region Constructors

        public LoginStatusBarItem(Guid? guid = null)
            : base(guid)
        { }

        #endregion

        #region Properties

        public bool CanLogin
        {
            get => m_canLogin;
            set
            {
                // With Caliburn.Micro's Can-prefix convention, a bound Login action is enabled by
                // this value, and the notification below makes the binding check it again.
                if (m_canLogin != value)
                {
                    m_canLogin = value;
                    NotifyOfPropertyChange(() => CanLogin);
                }
            }
        }

        #endregion
    }
}
