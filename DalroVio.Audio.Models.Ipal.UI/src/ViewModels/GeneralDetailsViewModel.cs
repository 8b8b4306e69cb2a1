/*
 * Drives the general details page of an IPAL entity. It exposes child view models from
 * ViewModelManager for the channel's parts and for the lock password, and switches between monitor
 * and advanced view. Advanced view shows only while a local flag is set and IPALLockingManager
 * grants at least AL1 for this device, so unlocking and locking go through that manager. Locking
 * starts from LockDevice or when the lock password component gets a non-empty value, and both
 * paths end in SwitchToMonitorView, which may offer to turn safe mode off.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    public class GeneralDetailsViewModel : BaseEntityViewModel<Models.Ipal.IPAL.IPAL>
    {

        #region Fields

        /// <summary>
        /// Minimum access level that both the IsAdvancedViewEnabled getter and SwitchToAdvancedView
        /// check.
        /// </summary>
        private const IPALLockingManager.AccessLevel MIN_ADV_VIEW_ACCESS_LEVEL = IPALLockingManager.AccessLevel.AL1;

        /// <summary>
        /// Holds only the requested state. The getter combines it with the current access level, so
        /// a lock hides advanced view even while this flag stays true.
        /// </summary>
        private bool m_isAdvancedViewEnabled;

        private bool m_isSafeEnabled;

        #endregion

        #region Properties

        /// <summary>
        /// Each child view model property asks ViewModelManager for the view model of a model part
        /// on every read, so Model must already be assigned.
        /// </summary>
        public Audio.Common.Windows.ViewModels.EqualizerViewModel Equalizer
        {
            get { return ViewModelManager.GetViewModel<EqualizerViewModel>(Model.Channel.Equalizer); }
        }

        public DynamicPressureControlViewModel DynamicPressureControl
        {
            get { return ViewModelManager.GetViewModel<DynamicPressureControlViewModel>(Model.Channel.DynamicPressureControl); }
        }

        public VirtualSpeakerViewModel VirtualSpeaker
        {
            get { return ViewModelManager.GetViewModel<VirtualSpeakerViewModel>(Model.Channel.VirtualSpeaker); }
        }

        public OptionsWindowViewModel OptionsWindow
        {
            get { return ViewModelManager.GetViewModel<OptionsWindowViewModel>(Model); }
        }

        public SafetyAttenuationViewModel SafetyAttenuation
        {
            get { return ViewModelManager.GetViewModel<SafetyAttenuationViewModel>(Model.Channel.SafeMode); }
        }

        public LockingViewModel LockingPassword
        {
            get { return ViewModelManager.GetViewModel<LockingViewModel>(Model.LockPassword); }
        }

        public bool IsAdvancedViewEnabled
        {
            get
            {
                return (m_isAdvancedViewEnabled) && (IPALLockingManager.Istance.CheckAccessLevel(Model, MIN_ADV_VIEW_ACCESS_LEVEL));
            }
            set
            {
                // The comparison uses the raw flag, not the getter. Setting true while the flag is
                // already true does nothing, even if access is currently lacking.
                if (value == m_isAdvancedViewEnabled)
                {
                    return;
                }

                updateIsAdvancedViewEnabled(value);
            }
        }

        public bool IsSafeEnabled
        {
            get { return m_isSafeEnabled; }
            set
            {
                if (value == m_isSafeEnabled)
                {
                    return;
                }

                m_isSafeEnabled = value;
                NotifyOfPropertyChange(() => IsSafeEnabled);
            }
        }

        public bool CanAdvancedView
        {
            // Depends only on the licence, not on the access level. SwitchToAdvancedView returns
            // at once when this is false.
            get { return IPALLockingManager.Istance.HasValidIpalLicence; }
        }

        #endregion

        #region Constructor

        public GeneralDetailsViewModel()
        {
            m_isAdvancedViewEnabled = false;
            m_isSafeEnabled = false;
        }

        #endregion

        #region Protected

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Once subscribed, a newly set non-empty password locks the device.
            // DisposeManagedResources removes this handler.
            Model.LockPassword.PropertyChanged += LockPassword_PropertyChanged;

            // Hands the equalizer view model the view model of the channel's mute component.
            Equalizer.Mute = ViewModelManager.GetViewModel<Audio.Common.Windows.ViewModels.MuteViewModel>(Model.Channel.Mute);
        }

        protected override void DisposeManagedResources()
        {
            Model.LockPassword.PropertyChanged -= LockPassword_PropertyChanged;
            base.DisposeManagedResources();
        }

        #endregion

        #region Private

        private void LockPassword_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.LockPassword.EditableState))
            {
                // Skipped while the locking view model is updating the password, or when the new
                // password is null or empty. Only a finished non-empty password locks the device
                // and returns to monitor view.
                if (!LockingPassword.IsUpdatingPassword && !String.IsNullOrEmpty(Model.LockPassword.EditableState))
                {
                    IPALLockingManager.Istance.Lock(this.Model);
                    SwitchToMonitorView();
                }
            }
        }

        private void updateIsAdvancedViewEnabled(bool value)
        {
            m_isAdvancedViewEnabled = value;
            NotifyOfPropertyChange(() => IsAdvancedViewEnabled);
        }

        #endregion

        #region Comandi

        public void SwitchToMonitorView()
        {
            if (Model.Channel.SafeMode.EditableState)
            {
                string safeModeMessageTitle = LocalizationManager.GetResource<string>(TextKeysIpal.AskForDisableSafeModeTitle);
                string safeModeMessageText = LocalizationManager.GetResource<string>(TextKeysIpal.AskForDisableSafeModeMessage);
                // The message box defaults to No, and safe mode is turned off only on Yes.
                // Advanced view is switched off below whatever the answer.
                if (IoC.Get<IWindowManagerEx>().ShowMessageBox(null, safeModeMessageText, safeModeMessageTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No, (object)null) == MessageBoxResult.Yes)
                {
                    Model.Channel.SafeMode.EditableState = false;
                }
            }
            updateIsAdvancedViewEnabled(false);
        }

        public void LockDevice()
        {
            Action<object> lockCallback = obj =>
            {
                // obj is null only on the direct call below. A non-null obj coming from the dialog
                // with Canceled set stops before locking.
                if (obj != null && LockingPassword.Canceled)
                {
                    return;
                }
                IPALLockingManager.Istance.Lock(this.Model);
                SwitchToMonitorView();
            };

            // With an empty stored password, the dialog opens in change mode so one can be set.
            // The callback then locks the device unless the dialog was canceled.
            if (Model.LockPassword.EditableState.Equals(""))
            {
                LockingPassword.Password = "";
                LockingPassword.ConfirmPassword = "";
                LockingPassword.IsChangePasswordMode = true;
                IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, LockingPassword, lockCallback);
                return;
            }
            lockCallback(null);
        }

        public void SwitchToAdvancedView()
        {
            if (!CanAdvancedView)
            {
                return;
            }

            // Holding exactly Control with no other modifier skips both the access check and the
            // empty-password attempt and goes straight to the password dialog.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                if (IPALLockingManager.Istance.CheckAccessLevel(Model, MIN_ADV_VIEW_ACCESS_LEVEL))
                {
                    updateIsAdvancedViewEnabled(true);
                    return;
                }
                
                // ho bisogno di sbloccare il device, cosa che tento con la password vuota
                if (tryunlockAndEnableAdv(""))
                {
                    return;
                }
            }

            // apro la finestra di accesso al livello avanzato solo se in realtà ho bisogno di impostare una password.
            LockingPassword.Password = "";
            LockingPassword.ConfirmPassword = "";
            // The dialog opens in entry mode rather than change mode, and askForLockingPwdCallback
            // checks the typed password.
            LockingPassword.IsChangePasswordMode = false;
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, LockingPassword, askForLockingPwdCallback);
        }

        private void askForLockingPwdCallback(object obj)
        {
            // A canceled dialog shows nothing. A wrong password shows an error box and leaves
            // advanced view off.
            if (!LockingPassword.Canceled && !tryunlockAndEnableAdv(LockingPassword.Password))
            {
                IoC.Get<IWindowManagerEx>().ShowMessageBox(this, LocalizationManager.GetResource<string>(Audio.Common.Localization.AudioCommonTextKeys.InvalidPassword),
       null, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null, null);
            }
        }

        /// <summary>
        /// On a successful unlock, advanced view is enabled and the options window is told of the
        /// unlock; on failure nothing changes.
        /// </summary>
        private bool tryunlockAndEnableAdv(string password)
        {
            if (!IPALLockingManager.Istance.TryUnlock(Model, password))
            {
                return false;
            }
            updateIsAdvancedViewEnabled(true);
            OptionsWindow.OnPasswordUnlock();
            return true;
        }

        /// <summary>
        /// Opens the locking dialog in change mode with both password fields blanked.
        /// </summary>
        public void ChangeLockingPwd()
        {
            LockingPassword.Password = "";
            LockingPassword.ConfirmPassword = "";
            LockingPassword.IsChangePasswordMode = true;
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, LockingPassword, changeLockingPwdCallback);
        }

        private void changeLockingPwdCallback(object obj)
        {
        }

        public void TestCommand()
        {

        }

        #endregion
    }
}
