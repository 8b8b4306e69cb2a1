/*
 * Backs a password dialog for a string component. It either takes a lock password or, in
 * change-password mode, sets a new one. The window title follows the mode. Canceled is set to true
 * on every activation and becomes false only through Ok. Apply writes the CryptLockPassword form
 * of the new password into the model and unlocks with it when both entries match. Otherwise it
 * shows a mismatch error and leaves the dialog open.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.MVVM.Windows;
using System;
using DalroVio.Audio.Common.Localization;
using DalroVio.MVVM.Windows.Interfaces;
using Caliburn.Micro;
using DalroVio.Globalization;
using DalroVio.Windows;
using DalroVio.MVVM.Windows.MessageBoxes;
using System.Windows;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
   public class LockingViewModel : BaseLocalizableScreenViewModel<StringComponent>, IViewModelCanApply
   {
      #region Fieds
      private string m_password;
      private string m_confirmPassword;
      private bool m_isChangePassword; 
      #endregion

      #region Properties
      public string Password
      {
         get
         {
            return m_password;
         }

         set
         {
            if (m_password == value)
               return; 

            m_password = value; 
            NotifyOfPropertyChange(() => Password); 
         }
      }
      public string ConfirmPassword
      {
         get
         {
            return m_confirmPassword;
         }
         set
         {
            if (m_confirmPassword == value)
               return; 

            m_confirmPassword = value;
            NotifyOfPropertyChange(() => ConfirmPassword); 
         }
      }
      public bool IsChangePasswordMode
      {
         get
         {
            return m_isChangePassword;
         }
      
         set
         {
            if (m_isChangePassword == value)
               return; 

            m_isChangePassword = value;
            NotifyOfPropertyChange(() => IsChangePasswordMode); 
         }
      } 
      /// <summary>
      /// Picks the change-password title in change mode and the enter-password title otherwise.
      /// </summary>
      protected override string GetDisplayName()
      {
         if (!IsChangePasswordMode)
         {
            return LocalizationManager.GetResource(TextKeysIpal.InsterPwdTitle); 
         }

         return LocalizationManager.GetResource(TextKeysIpal.ChangePwdTitle); 
      }
      public bool Canceled { get; private set; }
      public bool IsUpdatingPassword { get; private set; } 
      #endregion

      #region Methods
      /// <summary>
      /// Canceled is reset on each activation, so a window closed without Ok, for example by its
      /// close button, reports cancellation.
      /// </summary>
      protected override void OnActivate()
      {
         Canceled = true;
         base.OnActivate();
      }
      #endregion

      /// <summary>
      /// Both entries start as empty strings rather than null; Apply calls Password.Equals on them.
      /// </summary>
      public LockingViewModel()
      {
         m_password = "";
         m_confirmPassword = "";
      }

      public void Ok()
      {
         Canceled = false;
         this.TryClose();
      }

      /// <summary>
      /// Always reports that there is nothing to apply.
      /// </summary>
      public bool ShouldApply()
      {
         return false;
      }
      public void Apply()
      {
         // Ordinal, case-sensitive comparison: "abc" and "ABC" count as a mismatch.
         if (Password.Equals(ConfirmPassword))
         {
            // IsUpdatingPassword is true only while the model is written and the unlock is
            // attempted.
            IsUpdatingPassword = true;
            // The model receives the CryptLockPassword form, and TryUnlock is then called on that
            // model with the plain entry.
            Model.EditableState = IPAL.IPALLockingManager.CryptLockPassword(Password); 
            IPAL.IPALLockingManager.Istance.TryUnlock(Model, Password);
            IsUpdatingPassword = false;
             
            IoC.Get<IWindowManagerEx>().ShowMessageBox(this,
                    LocalizationManager.GetResource(AudioCommonTextKeys.PasswordChanged),
                    null,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK, (object)null);

            // After the confirmation box, Ok clears Canceled and closes the dialog.
            Ok(); 
         }
         else
         {
            IoC.Get<IWindowManagerEx>().ShowMessageBox(this,
                    LocalizationManager.GetResource(AudioCommonTextKeys.PasswordMismatch),
                    null,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK, (object)null);
         }
      }

      public void Cancel()
      {
         Canceled = true;
         this.TryClose();
      }

      /// <summary>
      /// Replaces the base reaction to model assignment with no action.
      /// </summary>
      protected override void OnModelAssigned()
      {
      }
   }
}
