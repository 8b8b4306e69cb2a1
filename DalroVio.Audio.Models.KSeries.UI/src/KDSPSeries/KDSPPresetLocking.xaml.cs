/*
 * A WPF user control that shows the preset lock state of the amplifier given as its DataContext
 * and takes codes to unlock or set five locks: a global lock, the general and common presets, and
 * two channels. The first DataContext change copies the amplifier's lock flags into read-only
 * dependency properties, and SetFocus then picks which input gets the keyboard. The verify methods
 * check a typed code against the amplifier, clear the matching flag, show or hide a warning and
 * always empty the password box. Every change to a lock flag runs one shared callback that
 * re-derives CanLockGlobally from the four section flags.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Protection;
using DalroVio.Protection.Generic;
using DalroVio.Entities;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Commands;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for KDSPPresetLocking.xaml
    /// </summary>
    public partial class KDSPPresetLocking : UserControl
    {
        /// <summary>
        /// Registered without a change callback because its value is derived:
        /// OnDependencyPropertyChanged writes it whenever any of the five lock flags changes.
        /// </summary>
        private static readonly DependencyPropertyKey CanLockGloballyPropertyKey = DependencyProperty.RegisterReadOnly("CanLockGlobally", typeof(bool), typeof(KDSPPresetLocking), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty CanLockGloballyProperty = CanLockGloballyPropertyKey.DependencyProperty;

        /// <summary>
        /// IsGloballyLocked also uses the shared callback, but the callback reads only the four
        /// section flags, so changing this flag alone re-derives CanLockGlobally from unchanged
        /// inputs.
        /// </summary>
        private static readonly DependencyPropertyKey IsGloballyLockedPropertyKey = DependencyProperty.RegisterReadOnly("IsGloballyLocked", typeof(bool), typeof(KDSPPresetLocking), new FrameworkPropertyMetadata(false, OnDependencyPropertyChanged));
        public static readonly DependencyProperty IsGloballyLockedProperty = IsGloballyLockedPropertyKey.DependencyProperty;

        /// <summary>
        /// The four section flags below all use the shared callback, so every write to one of them
        /// recomputes CanLockGlobally.
        /// </summary>
        private static readonly DependencyPropertyKey IsGeneralLockedPropertyKey = DependencyProperty.RegisterReadOnly("IsGeneralLocked", typeof(bool), typeof(KDSPPresetLocking), new FrameworkPropertyMetadata(false, OnDependencyPropertyChanged));
        public static readonly DependencyProperty IsGeneralLockedProperty = IsGeneralLockedPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsCommonLockedPropertyKey = DependencyProperty.RegisterReadOnly("IsCommonLocked", typeof(bool), typeof(KDSPPresetLocking), new FrameworkPropertyMetadata(false, OnDependencyPropertyChanged));
        public static readonly DependencyProperty IsCommonLockedProperty = IsCommonLockedPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsChannel1LockedPropertyKey = DependencyProperty.RegisterReadOnly("IsChannel1Locked", typeof(bool), typeof(KDSPPresetLocking), new FrameworkPropertyMetadata(false, OnDependencyPropertyChanged));
        public static readonly DependencyProperty IsChannel1LockedProperty = IsChannel1LockedPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsChannel2LockedPropertyKey = DependencyProperty.RegisterReadOnly("IsChannel2Locked", typeof(bool), typeof(KDSPPresetLocking), new FrameworkPropertyMetadata(false, OnDependencyPropertyChanged));
        public static readonly DependencyProperty IsChannel2LockedProperty = IsChannel2LockedPropertyKey.DependencyProperty;

        /// <summary>
        /// Each property pairs a public getter with a private setter on the property key, so XAML
        /// and outside code can read or bind the value but only this control can write it.
        /// </summary>
        public bool CanLockGlobally
        {
            get { return (bool)GetValue(CanLockGloballyProperty); }
            private set { SetValue(CanLockGloballyPropertyKey, value); }
        }

        public bool IsGloballyLocked
        {
            get { return (bool)GetValue(IsGloballyLockedProperty); }
            private set { SetValue(IsGloballyLockedPropertyKey, value); }
        }

        public bool IsGeneralLocked
        {
            get { return (bool)GetValue(IsGeneralLockedProperty); }
            private set { SetValue(IsGeneralLockedPropertyKey, value); }
        }

        public bool IsCommonLocked
        {
            get { return (bool)GetValue(IsCommonLockedProperty); }
            private set { SetValue(IsCommonLockedPropertyKey, value); }
        }

        public bool IsChannel1Locked
        {
            get { return (bool)GetValue(IsChannel1LockedProperty); }
            private set { SetValue(IsChannel1LockedPropertyKey, value); }
        }

        public bool IsChannel2Locked
        {
            get { return (bool)GetValue(IsChannel2LockedProperty); }
            private set { SetValue(IsChannel2LockedPropertyKey, value); }
        }

        public KDSPPresetLocking()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged; ;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetFocus();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing here means only the first DataContext is read into the lock flags; a
            // later DataContext does not refresh them, although the verify methods read
            // DataContext again on each call.
            DataContextChanged -= OnDataContextChanged;
            // If the new DataContext is not a KDSPAmplifier, the `as` cast yields null and
            // SetLockingState leaves every flag at its current value.
            SetLockingState(e.NewValue as KDSPAmplifier);
            
        }

        private void SetLockingState(KDSPAmplifier amplifier)
        {
            if (amplifier != null)
            {
                // The amplifier's first module is expected to have at least two channels of type
                // KDSPChannel; fewer channels make the index throw, and another channel type makes
                // the cast throw.
                bool allLocked = amplifier.IsGeneralPresetLocked && amplifier.IsCommonPresetLocked && ((KDSPChannel)amplifier.Modules[0].Channels[0]).IsChannelPresetLocked && ((KDSPChannel)amplifier.Modules[0].Channels[1]).IsChannelPresetLocked;
                IEditableComponent<ushort> generalLockCode = amplifier.GeneralLockCode;
                // Each lock code's EditableState is compared with the general code's. For example,
                // if all four sections are locked but channel 2 has a different code, this is
                // false and the else branch shows each section's own lock.
                bool allLockCodeSame = (generalLockCode.EditableState == amplifier.CommonLockCode.EditableState) && (generalLockCode.EditableState == ((KDSPChannel)amplifier.Modules[0].Channels[0]).ChannelLockCode.EditableState) && (generalLockCode.EditableState == ((KDSPChannel)amplifier.Modules[0].Channels[1]).ChannelLockCode.EditableState);

                // When every section is locked under one shared code, the control shows a single
                // global lock instead of four separate ones.
                if (allLocked && allLockCodeSame)
                {
                    // The four section flags are cleared in global mode, so once the global code
                    // is verified every section appears unlocked and CanLockGlobally is already
                    // true.
                    IsGloballyLocked = true;
                    passwordBoxGlobalVerify.Focus();
                    IsGeneralLocked = false;
                    IsCommonLocked = false;
                    IsChannel1Locked = false;
                    IsChannel2Locked = false;
                    CanLockGlobally = true;
                }
                else
                {
                    // Each assignment runs the shared callback, so CanLockGlobally is updated
                    // several times along the way; the line below sets the same final value
                    // directly.
                    IsChannel2Locked = ((KDSPChannel)amplifier.Modules[0].Channels[1]).IsChannelPresetLocked;
                    IsChannel1Locked = ((KDSPChannel)amplifier.Modules[0].Channels[0]).IsChannelPresetLocked;
                    IsCommonLocked = amplifier.IsCommonPresetLocked;
                    IsGeneralLocked = amplifier.IsGeneralPresetLocked;
                    CanLockGlobally = !IsGeneralLocked && !IsCommonLocked && !IsChannel1Locked && !IsChannel2Locked;
                }

                SetFocus();
            }
        }


        /// <summary>
        /// Focus goes to the first verify box whose flag is set, checked in the order global,
        /// general, common, channel 1, channel 2. If no section is locked, it goes to a lock-code
        /// box instead.
        /// </summary>
        private void SetFocus()
        {
            if (IsGloballyLocked)
            {
                passwordBoxGlobalVerify.Focus();
            }
            else if (IsGeneralLocked)
            {
                passwordBoxGeneralVerify.Focus();
            }
            else if (IsCommonLocked)
            {
                passwordBoxCommonVerify.Focus();
            }
            else if (IsChannel1Locked)
            {
                passwordBoxChannel1Verify.Focus();
            }
            else if (IsChannel2Locked)
            {
                passwordBoxChannel2Verify.Focus();
            }
            else 
            {
                // Before any amplifier has been read, CanLockGlobally keeps its default of false
                // even though no flag is set, so the general lock box is focused instead of the
                // global one.
                if (CanLockGlobally)
                {
                    textBoxGlobalLock.Focus();
                }
                else if (!IsGeneralLocked)
                {
                    textBoxGeneralLock.Focus();
                }
                else if (!IsCommonLocked)
                {
                    textBoxCommonLock.Focus();
                }
                else if (!IsChannel1Locked)
                {
                    textBoxChannel1Lock.Focus();
                }
                else if (!IsChannel2Locked)
                {
                    textBoxChannel2Lock.Focus();
                }
                else
                {
                    FocusManager.SetFocusedElement(this, null);
                }
            }
        }

        #region Set locking code

        /// <summary>
        /// Each button click and each Enter key press in a lock text box calls the same Apply
        /// method for its section, so both routes act the same way.
        /// </summary>
        private void buttonGlobalLock_Click(object sender, RoutedEventArgs e)
        {
            ApplyGlobalLock();
        }

        private void buttonGeneralLock_Click(object sender, RoutedEventArgs e)
        {
            ApplyGeneralLock();
        }

        private void buttonCommonLock_Click(object sender, RoutedEventArgs e)
        {
            ApplyCommonLock();
        }

        private void buttonChannel1Lock_Click(object sender, RoutedEventArgs e)
        {
            ApplyChannel1Lock();
        }

        private void buttonChannel2Lock_Click(object sender, RoutedEventArgs e)
        {
            ApplyChannel2Lock();
        }

        private void textBoxGlobalLock_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Execute is treated like Enter, so either key submits the code.
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                ApplyGlobalLock();
            }
        }

        private void textBoxGeneralLock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                ApplyGeneralLock();
            }
        }

        private void textBoxCommonLock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                ApplyCommonLock();
            }
        }

        private void textBoxChannel1Lock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                ApplyChannel1Lock(); 
            }
        }

        private void textBoxChannel2Lock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                ApplyChannel2Lock(); 
            }
        }

        #endregion

        #region Verify locking code

        private void buttonGlobalUnlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyGlobalUnlock();
        }

        /// <summary>
        /// Global verification checks against the general lock code. Global mode is only entered
        /// when every lock code equals the general one, so one check covers all four sections.
        /// </summary>
        private void VerifyGlobalUnlock()
        {
            // DataContext is read again here rather than cached, so a null or non-amplifier
            // context skips the check and only empties the password box.
            KDSPAmplifier amplifier = DataContext as KDSPAmplifier;
            if (amplifier != null)
            {
                // The typed text goes through ExtractCodeFromPassword, the same conversion used
                // when a code is set, so CheckGeneralLockCode receives a value in the same form.
                if (amplifier.CheckGeneralLockCode(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBoxGlobalVerify.Password)))
                {
                    textBlockGlobalWarning.Visibility = Visibility.Collapsed;
                    // The section flags were already cleared when global mode was entered, so the
                    // shared callback leaves CanLockGlobally true after this.
                    IsGloballyLocked = false;
                    if (CanLockGlobally)
                    {
                        textBoxGlobalLock.Focus();
                    }
                    else
                    {
                        // With CanLockGlobally false, SetFocus moves focus by its usual order of
                        // priority instead of going to the global lock box.
                        SetFocus();
                    }
                }
                else
                {
                    textBlockGlobalWarning.Visibility = Visibility.Visible;
                }
            }
            // The password is emptied after every outcome, even a wrong code or a missing
            // amplifier, so each attempt starts from an empty box.
            passwordBoxGlobalVerify.Password = string.Empty;
        }

        private void buttonGeneralUnlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyGeneralUnlock();
        }

        /// <summary>
        /// The general section is checked with CheckGeneralLockCode, the same check the global
        /// unlock uses.
        /// </summary>
        private void VerifyGeneralUnlock()
        {
            KDSPAmplifier amplifier = DataContext as KDSPAmplifier;
            if (amplifier != null)
            {
                if (amplifier.CheckGeneralLockCode(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBoxGeneralVerify.Password)))
                {
                    textBlockGeneralWarning.Visibility = Visibility.Collapsed;
                    // Clearing this flag runs the shared callback. For example, if general and
                    // common were both locked, unlocking general leaves CanLockGlobally false
                    // until common is unlocked too.
                    IsGeneralLocked = false;
                    // Focus moves straight to this section's lock box rather than through
                    // SetFocus, so it stays on this section even if another section is still
                    // locked.
                    textBoxGeneralLock.Focus();
                }
                else
                {
                    textBlockGeneralWarning.Visibility = Visibility.Visible;
                }
            }
            passwordBoxGeneralVerify.Password = string.Empty;
        }

        private void buttonCommonUnlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyCommonUnlock();
        }

        private void VerifyCommonUnlock()
        {
            KDSPAmplifier amplifier = DataContext as KDSPAmplifier;
            if (amplifier != null)
            {
                // The common section has its own code check, separate from the general code.
                if (amplifier.CheckCommonLockCode(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBoxCommonVerify.Password)))
                {
                    textBlockCommonWarning.Visibility = Visibility.Collapsed;
                    IsCommonLocked = false;
                    textBoxCommonLock.Focus();
                }
                else
                {
                    textBlockCommonWarning.Visibility = Visibility.Visible;
                }
            }
            passwordBoxCommonVerify.Password = string.Empty;
        }

        private void buttonChannel1Unlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyChannel1Unlock();
        }

        private void VerifyChannel1Unlock()
        {
            KDSPAmplifier amplifier = DataContext as KDSPAmplifier;
            if (amplifier != null)
            {
                // Channel 1's code is checked by the first channel object itself, cast to
                // KDSPChannel just as in SetLockingState.
                if (((KDSPChannel)amplifier.Modules[0].Channels[0]).CheckChannelLockCode(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBoxChannel1Verify.Password)))
                {
                    textBlockChannel1Warning.Visibility = Visibility.Collapsed;
                    IsChannel1Locked = false;
                    textBoxChannel1Lock.Focus();
                }
                else
                {
                    textBlockChannel1Warning.Visibility = Visibility.Visible;
                }
            }
            passwordBoxChannel1Verify.Password = string.Empty;
        }

        private void buttonChannel2Unlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyChannel2Unlock();
        }

        private void VerifyChannel2Unlock()
        {
            KDSPAmplifier amplifier = DataContext as KDSPAmplifier;
            if (amplifier != null)
            {
                // Channel 2 uses the second channel of the first module, the same index that
                // SetLockingState reads.
                if (((KDSPChannel)amplifier.Modules[0].Channels[1]).CheckChannelLockCode(DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBoxChannel2Verify.Password)))
                {
                    textBlockChannel2Warning.Visibility = Visibility.Collapsed;
                    IsChannel2Locked = false;
                    textBoxChannel2Lock.Focus();
                }
                else
                {
                    textBlockChannel2Warning.Visibility = Visibility.Visible;
                }
            }
            passwordBoxChannel2Verify.Password = string.Empty;
        }

        /// <summary>
        /// Enter or Execute in a verify box has the same effect as pressing that section's unlock
        /// button.
        /// </summary>
        private void passwordBoxGlobalVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                VerifyGlobalUnlock();
            }
        }

        private void passwordBoxGeneralVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                VerifyGeneralUnlock();
            }
        }

        private void passwordBoxCommonVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                VerifyCommonUnlock();
            }
        }

        private void passwordBoxChannel1Verify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                VerifyChannel1Unlock();
            }
        }

        private void passwordBoxChannel2Verify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                VerifyChannel2Unlock();
            }
        }
        #endregion

        /// <summary>
        /// A shared static callback registered for all five lock flags; the sender is cast back to
        /// this control to reach its instance properties.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            KDSPPresetLocking me = (KDSPPresetLocking)obj;
            // The global lock can be set only when no section is locked. For example, if only
            // channel 1 is locked this gives false, and it becomes true once channel 1 is
            // unlocked.
            me.CanLockGlobally = !me.IsGeneralLocked && !me.IsCommonLocked && !me.IsChannel1Locked && !me.IsChannel2Locked;
        }

        /// <summary>
        /// Chooses a lock action from the current lock state and the password. An empty or null
        /// password always calls Unlock with the current EditableState. A non-empty password calls
        /// ReLock with the current state and the new code if already locked, or Lock with the new
        /// code if not. The locker is cast to IEditableComponent&lt;T&gt;, so a locker that does
        /// not implement that interface makes the cast throw.
        /// </summary>
        private static void SetLockCode<T>(ILockerComponent<T> locker, string password)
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
    }
}
