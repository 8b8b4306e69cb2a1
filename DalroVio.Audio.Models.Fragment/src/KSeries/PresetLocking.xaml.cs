/*
 * Lets the user lock an amplifier's general preset with a code or verify a code against an
 * existing lock. IsGeneralLocked is read once from the first DataContext, and keyboard focus
 * follows it: the verification password box gets focus when locked, the lock entry box otherwise.
 * A correct code clears IsGeneralLocked locally and moves focus to the lock box. Buttons and the
 * Enter or Execute keys route to the same lock and verify actions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common;
using DalroVio.Entities.Components.Generic;
using DalroVio.Protection;
using DalroVio.Protection.Generic;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.KSeries
{
    public partial class PresetLocking : UserControl
    {
        /// <summary>
        /// The private key keeps IsGeneralLocked settable only from this class. It stays false
        /// until a KAmplifier DataContext supplies the real state.
        /// </summary>
        private static readonly DependencyPropertyKey IsGeneralLockedPropertyKey = DependencyProperty.RegisterReadOnly("IsGeneralLocked",
                                                                                                                       typeof(bool),
                                                                                                                       typeof(PresetLocking),
                                                                                                                       new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsGeneralLockedProperty = IsGeneralLockedPropertyKey.DependencyProperty;

        public bool IsGeneralLocked
        {
            get { return (bool)GetValue(IsGeneralLockedProperty); }
            private set { SetValue(IsGeneralLockedPropertyKey, value); }
        }

        public PresetLocking()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetFocus();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler detaches itself on the first call, so only the first DataContext value
            // sets the lock state. If that value is not a KAmplifier, IsGeneralLocked stays false,
            // and later DataContext changes never refresh it.
            DataContextChanged -= OnDataContextChanged;
            SetLockingState(e.NewValue as KAmplifier);
        }

        private void SetLockingState(KAmplifier amplifier)
        {
            if (null != amplifier)
            {
                IsGeneralLocked = amplifier.IsGeneralPresetLocked;
                SetFocus();
            }
        }

        /// <summary>
        /// Both OnLoaded and SetLockingState call this, so focus matches the state read from the
        /// amplifier.
        /// </summary>
        private void SetFocus()
        {
            if (IsGeneralLocked)
            {
                passwordBoxGeneralVerify.Focus();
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
        /// The action depends on the locker's state and the password. An empty or null password
        /// unlocks with the current EditableState whether or not the locker is locked. Otherwise a
        /// locked locker is relocked with the new code, and an unlocked one is locked with it. The
        /// cast requires the locker to also implement IEditableComponent&lt;T&gt;.
        /// </summary>
        private void SetLockCode<T>(ILockerComponent<T> locker, string password)
        {
            if (locker.IsLocked)
            {
                if (string.IsNullOrEmpty(password))
                {
                    locker.Unlock(((IEditableComponent<T>)locker).EditableState);
                }
                else
                {
                    locker.ReLock(((IEditableComponent<T>)locker).EditableState, DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(password));
                }
            }
            else
            {
                if (string.IsNullOrEmpty(password))
                {
                    locker.Unlock(((IEditableComponent<T>)locker).EditableState);
                }
                else
                {
                    locker.Lock(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(password));
                }
            }
        }

        private void textBoxGeneralLock_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Execute in the lock box has the same effect as the lock button.
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                ApplyGeneralLock();
            }
        }

        private void buttonGeneralUnlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyGeneralLock();
        }

        /// <summary>
        /// A matching code hides the warning, clears IsGeneralLocked and moves focus to the lock
        /// box, while a mismatch shows the warning. The password box is emptied in every case, even
        /// when DataContext is not a KAmplifier.
        /// </summary>
        private void VerifyGeneralLock()
        {
            KAmplifier amplifier = DataContext as KAmplifier;

            if (null != amplifier)
            {
                if (amplifier.CheckGeneralLockCode(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBoxGeneralVerify.Password)))
                {
                    textBlockGeneralWarning.Visibility = Visibility.Collapsed;
                    IsGeneralLocked = false;
                    textBoxGeneralLock.Focus();
                }
                else
                {
                    textBlockGeneralWarning.Visibility = Visibility.Visible;
                }
            }

            passwordBoxGeneralVerify.Password = string.Empty;
        }

        private void passwordBoxGeneralVerify_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Execute in the password box has the same effect as the unlock button.
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                VerifyGeneralLock();
            }
        }
    }
}
