/*
 * Window that takes an e-mail and password and passes them to an ICheckLicenseBox resolved from
 * Caliburn's IoC container. The Enter button is enabled only while both fields hold text, and
 * pressing Return in a field also calls Login.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.UI.Login;
using DalroVio.MVVM;
using Caliburn.Micro;

namespace Armonia.UI.Views.CheckLicense
{
    /// <summary>
    /// Logica di interazione per CheckLicense.xaml
    /// </summary>
    public partial class CheckLicense : Window
    {
        private readonly ICheckLicenseBox m_checkLicense;

        public CheckLicense()
        {
            m_checkLicense = IoC.Get<ICheckLicenseBox>();
            this.InitializeComponent();
            // The button starts disabled because both fields are empty when the window opens; only
            // OnKeyUp enables it again.
            EnterBtn.IsEnabled = false;
        }

        private void EnterBtn_Click(object sender, RoutedEventArgs e)
        {
            m_checkLicense.Login(MailTb.Text, PasswordTb.Password);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // This is recomputed on every key release, so the button follows typing. For example,
            // a mail of "a@b" with an empty password keeps it disabled.
            EnterBtn.IsEnabled = !string.IsNullOrEmpty(MailTb.Text) && !string.IsNullOrEmpty(PasswordTb.Password);

            if (e.Key != Key.Return)
                return;

            m_checkLicense.Login(MailTb.Text, PasswordTb.Password);
        }
    }
}
