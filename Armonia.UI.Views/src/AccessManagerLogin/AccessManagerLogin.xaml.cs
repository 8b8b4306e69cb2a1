using System;
using System.Windows;
using Armonia.UI.AccessManagerLogin;

namespace Armonia.UI.Views.AccessManagerLogin
{
    /// <summary>
    /// Login window of the access manager. Its view model (IAccessManagerLogin) is the DataContext; the
    /// shell brings it to the front whenever the shell is activated.
    /// </summary>
    public partial class AccessManagerLogin : Window
    {
        public AccessManagerLogin()
        {
            InitializeComponent();
            Loaded += (s, e) => Username.Focus();
        }

        /// <summary>
        /// Closes only when the login succeeded; a refused login or an exception shows the failure
        /// label, and focus returns to the password box.
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            var login = DataContext as IAccessManagerLogin;
            if (login == null)
            {
                return;
            }

            try
            {
                login.DoLogin(Username.Text, txtPassword.Password);
                if (login.IsLoggedIn)
                {
                    Close();
                    return;
                }

                lblLoginFailedMessage.Visibility = Visibility.Visible;
            }
            catch (Exception)
            {
                lblLoginFailedMessage.Visibility = Visibility.Visible;
            }

            txtPassword.Focus();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as IAccessManagerLogin)?.Exit();
        }
    }
}
