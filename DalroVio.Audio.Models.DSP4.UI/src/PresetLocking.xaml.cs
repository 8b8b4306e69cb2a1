/*
 * Shows and drives the lock state of a DSP4 amplifier's three lock areas (source, output eq and
 * channel), plus a global lock that covers all three. When the data context becomes a DSP4,
 * SetLockingState copies the device's lock flags into read-only dependency properties. It treats
 * all three areas locked with matching codes as one global lock. SetFocus then moves keyboard
 * focus to the box the user needs next. Lock buttons and Enter in the lock text boxes call the
 * Apply methods, while unlock buttons and Enter in the password boxes call the Verify methods,
 * which check the typed code against the amplifier and clear the matching flag on success.
 */
using Armonia.Common;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Protection;
using DalroVio.Windows;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for PresetLocking.xaml
    /// </summary>
    public partial class PresetLocking : UserControl
    {
        #region dependency properties

        /// <summary>
        /// Registered read-only with a private key, so only this control can change the value while
        /// bindings can still read it through the public property.
        /// </summary>
        private static readonly DependencyPropertyKey CanLockGloballyPropertyKey = DependencyProperty.RegisterReadOnly
            (
                "CanLockGlobally",
                typeof(bool),
                typeof(PresetLocking),
                new FrameworkPropertyMetadata
                    (
                        false
                    )
            );

        public static readonly DependencyProperty CanLockGloballyProperty = CanLockGloballyPropertyKey.DependencyProperty;

        /// <summary>
        /// Determines if it is possible to lock the whole preset in one single iteration
        /// The button for a global lock is available only if all sub lockers are unlocked.
        /// </summary>
        public bool CanLockGlobally
        {
            get => (bool)GetValue(CanLockGloballyProperty);
            // The setter must go through the key; calling SetValue with the public read-only
            // property would throw.
            private set => SetValue(CanLockGloballyPropertyKey, value);
        }

        /// <summary>
        /// Unlike the other flags, this one registers OnDependencyPropertyChanged, so each change
        /// of IsGloballyLocked recomputes CanLockGlobally from the three sub flags as they stand at
        /// that moment.
        /// </summary>
        private static readonly DependencyPropertyKey IsGloballyLockedPropertyKey = DependencyProperty.RegisterReadOnly
            (
                "IsGloballyLocked",
                typeof(bool),
                typeof(PresetLocking),
                new FrameworkPropertyMetadata
                ( 
                    false,
                    OnDependencyPropertyChanged
                )
            );

        public static readonly DependencyProperty IsGloballyLockedProperty = IsGloballyLockedPropertyKey.DependencyProperty;

        /// <summary>
        /// Determines if the whole preset is locked. This dependency is set when the data context changes
        /// and it checks that all the lock code are equal: this state can be reached only with the global lock, and only with this msg is possible to 
        /// reach this state.
        /// </summary>
        public bool IsGloballyLocked
        {
            get => (bool)GetValue(IsGloballyLockedProperty);
            private set => SetValue(IsGloballyLockedPropertyKey, value);
        }

        private static readonly DependencyPropertyKey IsSourceLockedPropertyKey = DependencyProperty.RegisterReadOnly
            (
                "IsSourceLocked",
                typeof(bool),
                typeof(PresetLocking),
                new FrameworkPropertyMetadata
                    (
                        false
                    )
            );

        public static readonly DependencyProperty IsSourceLockedProperty = IsSourceLockedPropertyKey.DependencyProperty;

        /// <summary>
        /// Determines if the source settings of the preset are locked and need a code to be accessed.
        /// </summary>
        public bool IsSourceLocked
        {
            get => (bool)GetValue(IsSourceLockedProperty);
            private set => SetValue(IsSourceLockedPropertyKey, value);
        }

        private static readonly DependencyPropertyKey IsOutputEqLockedPropertyKey = DependencyProperty.RegisterReadOnly
            (
                "IsOutputEqLocked",
                typeof(bool),
                typeof(PresetLocking),
                new FrameworkPropertyMetadata
                    (
                        false
                    )
            );

        public static readonly DependencyProperty IsOutputEqLockedProperty = IsOutputEqLockedPropertyKey.DependencyProperty;

        /// <summary>
        /// Determines if the output eq settings of the preset are locked and need a code to be accessed.
        /// </summary>
        public bool IsOutputEqLocked
        {
            get => (bool)GetValue(IsOutputEqLockedProperty);
            private set => SetValue(IsOutputEqLockedPropertyKey, value);
        }

        private static readonly DependencyPropertyKey IsChannelLockedPropertyKey = DependencyProperty.RegisterReadOnly
            (
                "IsChannelLocked",
                typeof(bool),
                typeof(PresetLocking),
                new FrameworkPropertyMetadata
                    (
                        false
                    )
            );

        public static readonly DependencyProperty IsChannelLockedProperty = IsChannelLockedPropertyKey.DependencyProperty;

        /// <summary>
        /// Determines if the channel settings of the preset are locked and need a code to be accessed.
        /// </summary>
        public bool IsChannelLocked
        {
            get => (bool)GetValue(IsChannelLockedProperty);
            private set => SetValue(IsChannelLockedPropertyKey, value);
        }

        #endregion

        public PresetLocking()
        {
            InitializeComponent();
            // The handlers are attached after InitializeComponent, so the named password and text
            // boxes exist before SetLockingState or SetFocus touch them.
            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focus is chosen again on Loaded, because a focus request made before the control is
            // in the visual tree may not take effect.
            SetFocus();
        }


        /// <summary>
        /// WPF raises this only when the effective value actually changes, so assigning
        /// IsGloballyLocked its current value leaves CanLockGlobally untouched. For example, with
        /// source locked and the other two areas unlocked, it gives false.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var self = (PresetLocking)obj;
            self.CanLockGlobally = !self.IsSourceLocked && !self.IsOutputEqLocked && !self.IsChannelLocked;
        }

        /// <summary>
        /// Inits the content of it's associated data context. The control contains 3 tabs that repsents 3 different managers,
        /// each one with it's own lock code.
        /// To lock globally all the 3 managers need to have the same code, and even having them all in a lock situation, it could be possible
        /// that one manager is in a different (non compliant) state, hence, the controller need to analyze the state of the single lockers.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any context that is not a DSP4, including null, becomes null here, and
            // SetLockingState then leaves every flag as it was.
            SetLockingState(e.NewValue as DSP4);
        }

        private void SetLockingState(DSP4 amplifier)
        {
            if (amplifier != null)
            {
                // All three areas must be locked to count as a global lock; a single unlocked area
                // sends the code to the per-area branch.
                bool isGloballyLocked = amplifier.IsSourceLocked && amplifier.IsOutputEqLocked && amplifier.IsChannelLocked;
                IEditableComponent<ushort> lockCode = amplifier.SourceLockCode;
                // The output eq and channel codes must also hold the same editable state as the
                // source code; three locks with differing codes are shown area by area instead of
                // as one global lock.
                bool isValidLockCode = lockCode.EditableState == amplifier.SourceLockCode.EditableState && lockCode.EditableState == amplifier.OutputEqLockCode.EditableState && lockCode.EditableState == amplifier.ChannelLockCode.EditableState;

                if (isGloballyLocked && isValidLockCode)
                {
                    // IsGloballyLocked is set first, and its change callback computes
                    // CanLockGlobally from the old sub flags. That is why CanLockGlobally is
                    // forced to true at the end of this branch, after the sub flags are cleared.
                    IsGloballyLocked = true;
                    passwordBoxGlobalVerify.Focus();
                    // The sub flags are cleared so that only the global password box is offered,
                    // and a successful global verify then leaves nothing else to unlock.
                    IsSourceLocked = false;
                    IsOutputEqLocked = false;
                    IsChannelLocked = false;
                    CanLockGlobally = true;
                }
                else
                {
                    // Here the sub flags mirror the device, and CanLockGlobally is recomputed
                    // last, overriding whatever the IsGloballyLocked callback produced. For
                    // example, with only the channel locked, IsChannelLocked is true and
                    // CanLockGlobally is false.
                    IsGloballyLocked = false;
                    IsChannelLocked = amplifier.IsChannelLocked;
                    IsOutputEqLocked = amplifier.IsOutputEqLocked;
                    IsSourceLocked = amplifier.IsSourceLocked;
                    CanLockGlobally = !IsSourceLocked && !IsOutputEqLocked && !IsChannelLocked;
                }

                // SetFocus reads the flags just written, so it must run after both branches have
                // set them.
                SetFocus();
            }
        }

        /// <summary>
        /// set the focus to the box lock where the user should enter a code. Global lock only applicable when
        /// each manager is not locked
        /// </summary>
        private void SetFocus()
        {
            // Checks run in priority order: a pending unlock (global, then source, output eq,
            // channel) wins over entering a new lock code. With nothing locked and a global lock
            // allowed, the global lock text box gets focus. If no branch matches, the focused
            // element of this control is set to null.
            if (IsGloballyLocked) { passwordBoxGlobalVerify.Focus(); }
            else if (IsSourceLocked) { passwordBoxSourceVerify.Focus(); }
            else if (IsOutputEqLocked) { passwordBoxOutputEqVerify.Focus(); }
            else if (IsChannelLocked) { passwordBoxChannelVerify.Focus(); }
            else if (CanLockGlobally) { textBoxGlobalLock.Focus(); }
            else if(!IsSourceLocked) { textBoxSourceLock.Focus(); }
            else if (!IsOutputEqLocked) { textBoxOutputEqLock.Focus(); }
            else if (!IsChannelLocked) { textBoxChannelLock.Focus(); }
            else
            {
                FocusManager.SetFocusedElement(this, null);
            }    
        }

        #region lock handling

        /// <summary>
        /// A button and Enter in the matching text box lead to the same Apply method, so both
        /// routes behave alike.
        /// </summary>
        private void buttonGlobalLock_Click(object sender, RoutedEventArgs e) => ApplyGlobalLock();
        private void buttonSourceLock_Click(object sender, RoutedEventArgs e) => ApplySourceLock();
        private void buttonOutputEqLock_Click(object sender, RoutedEventArgs e) => ApplyOutputEqLock();
        private void buttonChannelLock_Click(object sender, RoutedEventArgs e) => ApplyChannelLock();

        private void textBoxGlobalLock_KeyDown(object sender, KeyEventArgs e)
        {
            // The event is not marked handled, so other keys reach the box as normal typing.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ApplyGlobalLock();
            }
        }

        private void textBoxSourceLock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ApplySourceLock();
            }
        }

        private void textBoxOutputEqLock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ApplyOutputEqLock();
            }
        }

        private void textBoxChannelLock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ApplyChannelLock();
            }
        }

        /// <summary>
        /// Applies a typed code to one locker. An empty or null password unlocks in both states,
        /// passing the locker's current editable state. A non-empty one is turned into a code by
        /// ExtractCodeFromPassword; it relocks an already locked locker with that code or locks an
        /// unlocked one. The locker must also implement IEditableComponent&lt;T&gt;, or the casts
        /// throw InvalidCastException.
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
                    // ReLock is used instead of Lock for a locker that is already locked, passing
                    // its current editable state together with the new code.
                    locker.ReLock(((IEditableComponent<T>)locker).EditableState, password.ExtractCodeFromPassword());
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
                    locker.Lock(password.ExtractCodeFromPassword());
                }
            }
        }
        #endregion

        #region unlock verification

        /// <summary>
        /// The unlock buttons mirror Enter in the password boxes; both routes reach the same Verify
        /// method.
        /// </summary>
        private void buttonGlobalUnlock_Click(object sender, RoutedEventArgs e) => VerifyGlobalUnlock();
        private void buttonSourceUnlock_Click(object sender, RoutedEventArgs e) => VerifySourceUnlock();
        private void buttonOutputEqUnlock_Click(object sender, RoutedEventArgs e) => VerifyOutputEqUnlock();
        private void buttonChannelUnlock_Click(object sender, RoutedEventArgs e) => VerifyChannelUnlock();

        private void passwordBoxGlobalVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                VerifyGlobalUnlock();
            }
        }

        private void passwordBoxSourceVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                VerifySourceUnlock();
            }
        }

        private void passwordBoxOutputEqVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                VerifyOutputEqUnlock();
            }
        }

        private void passwordBoxChannelVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                VerifyChannelUnlock();
            }
        }

        private void VerifyGlobalUnlock()
        {
            if (DataContext is DSP4 amplifier)
            {
                // Only the source code is checked, because a global lock is recognised only when
                // all three codes share the same editable state, so the source code stands for all
                // of them.
                if (amplifier.CheckSourceLockCode(passwordBoxGlobalVerify.Password.ExtractCodeFromPassword()))
                {
                    textBlockGlobalWarning.Visibility = Visibility.Hidden;
                    // Clearing IsGloballyLocked fires its callback, which recomputes
                    // CanLockGlobally. After the global branch of SetLockingState the sub flags
                    // are all false, so this gives true and focus goes to the global lock box.
                    IsGloballyLocked = false;
                    if (CanLockGlobally)
                    {
                        textBoxGlobalLock.Focus();
                    }
                    else
                    {
                        SetFocus();
                    }
                }
                else
                {
                    // A wrong code shows the warning and leaves IsGloballyLocked true.
                    textBlockGlobalWarning.Visibility = Visibility.Visible;
                }
            }
            // The typed password is cleared after every attempt, successful or not, and also when
            // the data context is not a DSP4.
            passwordBoxGlobalVerify.Password = string.Empty;
        }

        private void VerifySourceUnlock()
        {
            if (DataContext is DSP4 amplifier)
            {
                if (amplifier.CheckSourceLockCode(passwordBoxSourceVerify.Password.ExtractCodeFromPassword()))
                {
                    textBlockSourceWarning.Visibility = Visibility.Hidden;
                    // Only this control's flag is cleared in the shown steps; CanLockGlobally is
                    // then recomputed, so the global lock becomes available once the last locked
                    // area is verified. For example, with source and channel locked, verifying
                    // source leaves CanLockGlobally false until channel is verified too.
                    IsSourceLocked = false;
                    CanLockGlobally = !IsSourceLocked && !IsOutputEqLocked && !IsChannelLocked;
                    textBoxSourceLock.Focus();
                }
                else
                {
                    // A wrong code shows the warning and keeps IsSourceLocked true.
                    textBlockSourceWarning.Visibility = Visibility.Visible;
                }
            }
            passwordBoxSourceVerify.Password = string.Empty;
        }

        private void VerifyOutputEqUnlock()
        {
            if (DataContext is DSP4 amplifier)
            {
                if (amplifier.CheckOutputEqLockCode(passwordBoxOutputEqVerify.Password.ExtractCodeFromPassword()))
                {
                    textBlockOutputEqWarning.Visibility = Visibility.Hidden;
                    // Same pattern as the source area: clear the flag, recompute CanLockGlobally,
                    // then focus this area's lock box for a new code.
                    IsOutputEqLocked = false;
                    CanLockGlobally = !IsSourceLocked && !IsOutputEqLocked && !IsChannelLocked;
                    textBoxOutputEqLock.Focus();
                }
                else
                {
                    textBlockOutputEqWarning.Visibility = Visibility.Visible;
                }
            }
            passwordBoxOutputEqVerify.Password = string.Empty;
        }

        private void VerifyChannelUnlock()
        {
            if (DataContext is DSP4 amplifier)
            {
                if (amplifier.CheckChannelLockCode(passwordBoxChannelVerify.Password.ExtractCodeFromPassword()))
                {
                    textBlockChannelWarning.Visibility = Visibility.Hidden;
                    // Verifying the last locked area here makes CanLockGlobally true when source
                    // and output eq are already unlocked.
                    IsChannelLocked = false;
                    CanLockGlobally = !IsSourceLocked && !IsOutputEqLocked && !IsChannelLocked;
                    textBoxChannelLock.Focus();
                }
                else
                {
                    textBlockChannelWarning.Visibility = Visibility.Visible;
                }
            }
            // Cleared on every path so a rejected code never stays in the box.
            passwordBoxChannelVerify.Password = string.Empty;
        }
        #endregion
    }
}
