/*
 * Code-behind for a panel that lets the user verify and set the general preset lock code of a
 * KAmplifier bound as DataContext. IsGeneralLocked is read from the amplifier once, on the first
 * DataContext change, and it decides which input gets focus: the verification password box while
 * locked, otherwise the new-code text box. A correct code entered for verification clears
 * IsGeneralLocked locally, hides the warning and moves focus to the lock box, while a wrong code
 * shows the warning. Pressing Return or Execute in either box does the same as clicking its
 * button.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common;
using DalroVio.Protection;
using DalroVio.Protection.Generic;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for PresetLocking.xaml
    /// </summary>
    public partial class PresetLocking
    {
        #region dependency properties
        /// <summary>
        /// The value defaults to false, and the private setter means only this class changes it,
        /// while XAML binds through the public identifier.
        /// </summary>
        private static readonly DependencyPropertyKey IsGeneralLockedPropertyKey = DependencyProperty.RegisterReadOnly("IsGeneralLocked", typeof(bool), typeof(PresetLocking), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsGeneralLockedProperty = IsGeneralLockedPropertyKey.DependencyProperty;
        #endregion
        
        #region properties
        public bool IsGeneralLocked 
        { 
            get { return (bool)GetValue(IsGeneralLockedProperty); }
            private set { SetValue(IsGeneralLockedPropertyKey, value); }
        }
        #endregion

        #region constructors
        public PresetLocking()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            // Focus is set on Loaded as well as when the lock state is read, so whichever of the
            // two runs later picks the box.
            this.Loaded += OnLoaded;
        }
        #endregion
        
        #region event handlers
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetFocus();    
        }
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {            
            // The handler unsubscribes itself before reading, so only the first DataContext is
            // ever used; later DataContext changes leave IsGeneralLocked as it was.
            this.DataContextChanged -= new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            SetLockingState(e.NewValue as KAmplifier);
        }
        /// <summary>
        /// A null or non-amplifier DataContext leaves the default unlocked state and does not move
        /// focus here.
        /// </summary>
        private void SetLockingState(KAmplifier amplifier)
        {
            if (amplifier != null)
            {
                this.IsGeneralLocked = amplifier.IsGeneralPresetLocked;
                SetFocus();
            }
        }
        private void SetFocus()
        {            
            //we ask for the general code
            if (this.IsGeneralLocked)
            {
                this.passwordBoxGeneralVerify.Focus();
            }
            else
            {
                textBoxGeneralLock.Focus();
            }
        }        
        private void buttonGeneralLock_Click(object sender, RoutedEventArgs e)
        {
            ApplyGeneralLock();
        }
        /// <summary>
        /// There are four cases. Locked with a password re-locks using the current EditableState
        /// and the code derived from the password, and locked with a null or empty password
        /// unlocks. Unlocked with a password locks with the derived code, and unlocked with no
        /// password calls Unlock with the current EditableState.
        /// </summary>
        private void SetLockCode<T>(DalroVio.Entities.Components.Generic.ILockerComponent<T> locker, string password)
        {
            if (locker.IsLocked)
            {
                if (!string.IsNullOrEmpty(password))
                {
                    locker.ReLock(locker.EditableState, DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(password));
                }
                else
                {
                    locker.Unlock(locker.EditableState);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(password))
                    locker.Lock(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(password));
                else
                    locker.Unlock(locker.EditableState);
            }
        }        
        private void textBoxGeneralLock_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Execute)
            {
                ApplyGeneralLock();
            }
        }
        private void buttonGeneralUnlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyGeneralLock();
        }
        /// <summary>
        /// A successful check changes only this control's IsGeneralLocked; the amplifier's
        /// IsGeneralPresetLocked is not assigned here.
        /// </summary>
        private void VerifyGeneralLock()
        {
            KAmplifier amplifier = this.DataContext as KAmplifier;
            if (amplifier != null)
            {
                if (amplifier.CheckGeneralLockCode(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBoxGeneralVerify.Password)))
                {
                    this.textBlockGeneralWarning.Visibility = Visibility.Collapsed;
                    this.IsGeneralLocked = false;
                    this.textBoxGeneralLock.Focus();
                }
                else
                {
                    this.textBlockGeneralWarning.Visibility = Visibility.Visible;
                }
            }
            // Clearing runs after success, after failure and when DataContext is not a KAmplifier,
            // so an entered code never stays in the box.
            passwordBoxGeneralVerify.Password = string.Empty;
        }        
        private void passwordBoxGeneralVerify_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Execute)
            {
                VerifyGeneralLock();
            }
        }                                               
        #endregion
    }
}
