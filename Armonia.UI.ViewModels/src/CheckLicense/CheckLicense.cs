/*
 * A Caliburn.Micro screen, exported through MEF, that gates entry on a license check. On
 * activation it reads the stored license's first-run date, picks a wait of 3, 5 or 10 seconds, and
 * counts it down once a second on a timer; Continue becomes allowed only at zero and closes the
 * screen as a trial. Login runs the remote check on a background task, toggling IsBusy and
 * ShowLoginError, and closes the screen with the mail and user id only when a non-empty id comes
 * back.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.Windows;
using DalroVio.Windows.Globalization;
using Timer = System.Timers.Timer;
using Armonia.Common.CheckLicense;
using System.Threading.Tasks;

namespace Armonia.UI.ViewModels.CheckLicense
{
    /// <summary>
    /// Exported under the interface so the static factory below can resolve it through IoC.Get.
    /// </summary>
    [Export(typeof(ICheckLicenseBox))]
    public class CheckLicense : LocalizableScreen, ICheckLicenseBox
    {
        private Timer m_Timer;
        private ILicenseService m_licenseService;
        private int m_secondToWait;
        private bool m_showLoginForm;
        private bool m_showLoginError;
        private bool m_isBusy;
        #region Construtors

        [ImportingConstructor]
        public CheckLicense(ILicenseService licenseService)
        {
            SetDisplayName(LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.CheckLicenseWindowTitle));
            m_licenseService = licenseService;
        }

        #endregion Construtors

        /// <summary>
        /// Exported as a CreateCheckLicenseBox delegate; it resolves the box from the IoC container
        /// instead of constructing it, so the license service gets injected.
        /// </summary>
        [Export(typeof(CreateCheckLicenseBox))]
        private static ICheckLicenseBox CreateCheckLicenseBox()
        {
            var result = IoC.Get<ICheckLicenseBox>();
            return result;
        }

        /// <summary>
        /// Each activation loads the license and creates and starts a new timer before base
        /// activation runs.
        /// </summary>
        protected override void OnActivate()
        {
            InnerLoadDemoInfo();
            base.OnActivate();
        }

        #region ICheckLicenseBox Members
        /// <summary>
        /// Outcome held when the screen closes: IsTrial from Continue, or mail and user id from a
        /// successful Login.
        /// </summary>
        public CheckLicenseBoxReturn Result { get; private set; }
        /// <summary>
        /// The setter raises change only when the value differs, so repeated writes of the same
        /// count stay silent.
        /// </summary>
        public int SecondToWait
        {
            get { return m_secondToWait; }
            set
            {
                if (m_secondToWait != value)
                {
                    m_secondToWait = value;
                    NotifyOfPropertyChange(() => SecondToWait);
                }
            }
        }

        public bool ShowLoginForm
        {
            get { return m_showLoginForm; }
            set
            {
                if (m_showLoginForm != value)
                {
                    m_showLoginForm = value;
                    NotifyOfPropertyChange(() => ShowLoginForm);
                }
            }
        }

        public bool ShowLoginError
        {
            get { return m_showLoginError; }
            set
            {
                if (m_showLoginError != value)
                {
                    m_showLoginError = value;
                    NotifyOfPropertyChange(() => ShowLoginError);
                }
            }
        }

        public bool IsBusy
        {
            get { return m_isBusy; }
            set
            {
                if (m_isBusy != value)
                {
                    m_isBusy = value;
                    NotifyOfPropertyChange(() => IsBusy);
                }
            }
        }
        #endregion ICheckLicenseBox Members

        #region

        public void ShowLogin()
        {
            ShowLoginForm = true;
        }

        public void HideLogin()
        {
            ShowLoginForm = false;
        }

        /// <summary>
        /// The login form is shown after opening the signup page so the user can sign in once
        /// registered.
        /// </summary>
        public void GoToRegister()
        {
            WebLink.TryOpenLink("http://armonia.example/signup/");
            ShowLogin();
        }

        public void ResetPassword()
        {
            WebLink.TryOpenLink("http://armonia.example/signup/#/reset");
        }

        public void Continue()
        {
            Result = new CheckLicenseBoxReturn
            {
                IsTrial = true
            };
            TryClose();
        }


        /// <summary>
        /// The continuation runs after the background login; an empty Guid leaves the screen open,
        /// with ShowLoginError already set by InnerLogin.
        /// </summary>
        public void Login(string mail, string password)
        {
            InnerLogin(mail, password).ContinueWith(c =>
            {
                if (c.Result == Guid.Empty)
                    return;
                Result = new CheckLicenseBoxReturn
                {
                    IsTrial = false,
                    Mail = mail,
                    UserId = c.Result
                };
                TryClose();
            });
        }

        /// <summary>
        /// Caliburn.Micro guard for Continue; its change is raised only by OnTimedEvent when the
        /// countdown reaches zero, not by the SecondToWait setter.
        /// </summary>
        public bool CanContinue
        {
            get
            {
                return SecondToWait == 0;
            }
        }
        #endregion

        #region Private Methods
        private void InnerLoadDemoInfo()
        {
            LoadDemoFile();
            StartTimer();
        }


        private void LoadDemoFile()
        {
            var license = m_licenseService.LoadLicense();
            DateTime dateFirstRun = license.License.DateTimeFirstRun;
            // Whole days between calendar dates, ignoring time of day: first run on the 1st and
            // today the 31st gives 30 days and a 3 second wait, day 45 gives 5, day 61 gives 10.
            int numberOfDay = (DateTime.Now.Date.Subtract(dateFirstRun.Date)).Days;
            if (numberOfDay <= 30)
            {
                SecondToWait = 3;
            }
            else
            {
                if (numberOfDay <= 60)
                {
                    SecondToWait = 5;
                }
                else
                {
                    SecondToWait = 10;
                }
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread; a 1000 ms interval gives one
        /// tick per second.
        /// </summary>
        private void StartTimer()
        {
            m_Timer = new Timer();
            m_Timer.Elapsed += OnTimedEvent;
            m_Timer.Interval = 1000;
            m_Timer.Enabled = true;
        }

        /// <summary>
        /// The timer is stopped before decrementing so ticks cannot overlap, then restarted while
        /// seconds remain: from 3 it goes to 2 and 1, restarting each time, then to 0, where it
        /// stays stopped and CanContinue is notified.
        /// </summary>
        private void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_Timer.Stop();
            SecondToWait = SecondToWait - 1;
            if (SecondToWait > 0)
            {
                m_Timer.Start();
            }
            else
            {
                NotifyOfPropertyChange(() => CanContinue);
            }
        }

        /// <summary>
        /// Any exception, including one from Guid.Parse, yields Guid.Empty, and the finally block
        /// clears IsBusy on every path.
        /// </summary>
        private Task<Guid> InnerLogin(string mail, string password)
        {
            return Task.Factory.StartNew(() =>
            {
                IsBusy = true;
                try
                {
                    ShowLoginError = false;
                    string userIdString = m_licenseService.RemoteLogin(mail, password);
                    Result = new CheckLicenseBoxReturn();
                    // An empty reply is not null, so it still reaches Guid.Parse, which throws;
                    // the catch then returns Guid.Empty.
                    ShowLoginError = string.IsNullOrEmpty(userIdString);
                    if (userIdString != null)
                    {
                        Guid userId = Guid.Parse(userIdString);
                        return userId;
                    }
                    return Guid.Empty;
                }
                catch
                {
                    return Guid.Empty;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        #endregion
    }
}
