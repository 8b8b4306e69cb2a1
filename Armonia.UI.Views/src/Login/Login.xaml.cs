/*
 * Login window that resolves ILogin from Caliburn's IoC container each time the login command runs
 * and passes it the typed username and password. It closes once IsLoggedIn is true and shows a
 * failure label if DoLogin throws. Enter in the username box moves to the password box, and Enter
 * there runs the login directly. Focusing either box selects its contents, so new typing replaces
 * them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.UI.Login;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;

namespace Armonia.UI.Views.Login
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window
    {
        public Login()
        {
            InitializeComponent();

            // Focus is set after loading, so the username box holds the caret when the window
            // first shows.
            this.Loaded += new RoutedEventHandler(Login_Loaded);
        }

        void Login_Loaded(object sender, RoutedEventArgs e)
        {
            txtUsername.Focus();
        }

        private void LoginCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            // The command can always run, and marking the event handled stops it routing further.
            e.Handled = true;

        }
        private void LoginExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var login = IoC.Get<ILogin>();
                login.DoLogin(txtUsername.Text, txtPassword.Password);
                // If DoLogin returns without throwing but IsLoggedIn is false, the window stays
                // open and the failure label is not shown.
                if (login.IsLoggedIn)
                    Close();
            }
            catch (Exception)
            {
                lblLoginFailedMessage.Visibility = Visibility.Visible;
            }
            finally
            {
                // Focus returns to the password box whatever the outcome, and its GotFocus handler
                // selects the text for retyping.
                txtPassword.Focus();
            }
        }

        private void txtUsername_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                txtPassword.Focus();
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Enter)
            { 
                btnLogin.Focus();
                // Null is passed as the event args, which LoginExecuted does not read.
                LoginExecuted(sender, null);
            }
        }

        private void txtUsername_GotFocus(object sender, RoutedEventArgs e)
        {
            txtUsername.SelectAll();
        }

        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            txtPassword.SelectAll();
        }
    }
}
