/*
 * Edits an SmtpSettings object supplied as DataContext without changing it until the user applies
 * the edits. When the DataContext changes, its values are copied into the control's dependency
 * properties and the password box, and any other context resets them to defaults. ApplyChanges
 * copies the edited values back into the same object and hides the surrounding overlay.
 * PerformTest takes a snapshot of the current values, checks them with Mail.CheckMailSettings on a
 * thread-pool thread, and reports the outcome through TestState, which moves from Running to
 * Succeeded or Failed.
 */
using DalroVio.Audio.Features.Events.Notification;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Features.Events
{
    public partial class EmailSetupControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Bound to the Return key, so pressing Enter routes ApplyChanges through the same
        /// CanExecute and Executed handlers as any other invocation.
        /// </summary>
        public static readonly RoutedCommand ApplyChanges = new RoutedCommand("Apply changes", typeof(EmailSetupControl), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Return)}));
        public static readonly RoutedCommand PerformTest = new RoutedCommand("Perform test", typeof(EmailSetupControl));

        public static readonly DependencyProperty HostNameProperty = DependencyProperty.Register("HostName", typeof(string), typeof(EmailSetupControl), new FrameworkPropertyMetadata(string.Empty));
        public static readonly DependencyProperty EnableSSLProperty = DependencyProperty.Register("EnableSSL", typeof(bool), typeof(EmailSetupControl), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty HostPortProperty = DependencyProperty.Register("HostPort", typeof(int), typeof(EmailSetupControl), new FrameworkPropertyMetadata(29));
        public static readonly DependencyProperty UsernameProperty = DependencyProperty.Register("Username", typeof(string), typeof(EmailSetupControl), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Registered read-only, so only this class can change TestState through the private key;
        /// bindings can read it but cannot write it.
        /// </summary>
        private static readonly DependencyPropertyKey TestStatePropertyKey = DependencyProperty.RegisterReadOnly("TestState", typeof(TestState), typeof(EmailSetupControl), new FrameworkPropertyMetadata(TestState.Idle));
        public static readonly DependencyProperty TestStateProperty = TestStatePropertyKey.DependencyProperty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the HostName property. 
        /// </summary>
        public string HostName
        {
            get { return (string)GetValue(HostNameProperty); }
            set { SetValue(HostNameProperty, value); }
        }

        /// <summary>
        /// Sets if SMTP server connection is encrypted via SSL.
        /// </summary>
        public bool EnableSSL
        {
            get { return (bool)GetValue(EnableSSLProperty); }
            set { SetValue(EnableSSLProperty, value); }
        }

        /// <summary>
        /// Gets and sets the HostPort property. 
        /// </summary>
        public int HostPort
        {
            get { return (int)GetValue(HostPortProperty); }
            set { SetValue(HostPortProperty, value); }
        }

        /// <summary>
        /// Gets and sets the Username property. 
        /// </summary>
        public string Username
        {
            get { return (string)GetValue(UsernameProperty); }
            set { SetValue(UsernameProperty, value); }
        }

        /// <summary>
        /// Gets the TestState property. 
        /// </summary>
        public TestState TestState
        {
            get { return (TestState)GetValue(TestStateProperty); }
            private set { SetValue(TestStatePropertyKey, value); }
        }

        #endregion

        public EmailSetupControl()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
        }

        #region Private Methods

        /// <summary>
        /// Copying the values, rather than binding to the settings object, keeps edits local until
        /// ApplyChanges writes them back. The password is set on the password box itself because it
        /// is not held in a dependency property.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SmtpSettings smtpSettings = e.NewValue as SmtpSettings;
            if (smtpSettings != null)
            {
                HostName = smtpSettings.Host;
                HostPort = smtpSettings.Port;
                Username = smtpSettings.Username;
                passwordBoxPassword.Password = smtpSettings.Password;
                EnableSSL = smtpSettings.EnableSSL;
            }
            else
            {
                // Reset values.
                HostName = string.Empty;
                // These reset values match the defaults given when the properties were registered.
                HostPort = 29;
                Username = string.Empty;
                EnableSSL = false;
                passwordBoxPassword.Password = string.Empty;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {

        }

        #region ApplyChanges Command

        private void commandApplyChanges_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !HasErrors();
            // Marking the event handled stops the query from routing further up the element tree.
            e.Handled = true;
        }

        private void commandApplyChanges_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The object is written only when the DataContext is an SmtpSettings; with any other
            // context the command just marks the event handled.
            SmtpSettings smtpSettings = DataContext as SmtpSettings;
            if (smtpSettings != null && !HasErrors())
            {
                smtpSettings.Host = HostName;
                smtpSettings.Port = HostPort;
                smtpSettings.Username = Username;
                smtpSettings.Password = passwordBoxPassword.Password;
                smtpSettings.EnableSSL = EnableSSL;

                // The overlay closes only after the values have been written, so it stays open
                // when there is no settings object.
                DalroVio.Controls.Decorators.Overlay.HideOverlay.Execute(this, this);
            }
            e.Handled = true;
        }

        private bool HasErrors()
        {
            return false;
        }

        #endregion

        #region PerformTest Command

        private void commandPerformTest_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandPerformTest_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The button is disabled and Running is set on the UI thread before the work is
            // queued, so this button cannot start a second test while one is running.
            buttonTest.IsEnabled = false;
            TestState = TestState.Running ;

            // The values are read into locals here because dependency properties and the password
            // box can only be read on the UI thread; the callback uses only these copies.
            string host = HostName;
            int port = HostPort;
            string username = Username;
            string password = passwordBoxPassword.Password;
            bool ssl = EnableSSL;

            WaitCallback waitCallback = (obj) =>
                {
                    bool result = Mail.CheckMailSettings(host, port, ssl, username, password);

                    // BeginInvoke posts the result back to the UI thread without blocking the
                    // worker, and TestState and the button are updated there.
                    Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (result)
                            {
                                TestState = TestState.Succeeded;
                            }
                            else
                            {
                                TestState = TestState.Failed;
                            }
                            buttonTest.IsEnabled = true;
                        }));
                };

                    
            System.Threading.ThreadPool.QueueUserWorkItem(waitCallback);
         }

        #endregion

        #endregion
    }
}
