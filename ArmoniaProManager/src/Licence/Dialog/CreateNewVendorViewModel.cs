/*
 * Dialog view-model that produces an OemLicense in one of two ways: by checking the entered vendor
 * code, user name and password through ProManLicenceManager (Ok), or by importing a licence file
 * the user picks (Import). Result starts as Cancel and becomes OK only when Vendor is set and the
 * dialog closes, so the caller reads Vendor and Result after it closes. Errors appear as modal
 * message boxes with localized texts, and all labels are localized in the constructor.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using Microsoft.Win32;
using DalroVio.ArmoniaProMan.Common.Licence;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using Caliburn.Micro;
using DalroVio.PrivateSecurity.OemLicense;
using DalroVio.PrivateSecurity.OemLicense.Exceptions;
using DalroVio.Windows.Globalization;
using ArmoniaProManager.Localization;
using System.Windows.Controls;

namespace ArmoniaProManager.Licence.Dialog
{
    public class CreateNewVendorViewModel : LocalizableScreen
    {
        /// <summary>
        /// Null until a code check or a confirmed import succeeds; set back to null when the user
        /// declines an imported licence.
        /// </summary>
        private OemLicense _vendor;
        private string _vendorCode;
        private string _vendorPassword;
        private string _vendorUserName;

        public string OkText { get; set; }
        public string CancelText { get; set; }
        public string ImportText { get; set; }

        public string Message { get; set; }
        public string NameMessage { get; set; }
        public string PwdMessage { get; set; }


        public OemLicense Vendor
        {
            get { return _vendor; }
            private set { _vendor = value; }
        }

        public string VendorCode
        {
            get { return _vendorCode; }
            set { if (_vendorCode != value) { _vendorCode = value; NotifyOfPropertyChange(() => VendorCode); } }
        }

        public string VendorPassword
        {
            get { return _vendorPassword; }
            set { if (_vendorPassword != value) { _vendorPassword = value; NotifyOfPropertyChange(() => VendorPassword); } }
        }
        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be data-bound, so this
        /// handler copies it on each change; the event source must be a PasswordBox or the cast
        /// throws.
        /// </summary>
        public void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            VendorPassword = (((PasswordBox)e.Source).Password);
        }

        public string VendorUserName
        {
            get { return _vendorUserName; }
            set { if (_vendorUserName != value) { _vendorUserName = value; NotifyOfPropertyChange(() => VendorUserName); } }
        }

        public MessageBoxResult Result { get; set; }

        public void Import()
        {
            OpenFileDialog dialog = new OpenFileDialog();

            OemLicense license;

            // ShowDialog returns a nullable bool, so both false and null count as a cancelled file
            // choice.
            if (dialog.ShowDialog() == true)
            {
                // A failed import shows the invalid-file error; an import that succeeds with a
                // null licence shows nothing and leaves the dialog open.
                if (LicenceManager.Instance.TryImportLicenseFile(dialog.FileName, out license))
                {
                    Vendor = license;

                    if (Vendor != null)
                    {
                        var vendorMessage = string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.WelcomeMessageFormat), Vendor.VendorName);
                        var vendorMessageTitle = string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.WelcomeMessageTitleFormat), Vendor.VendorName);

                        var welcomeMessage = MessageBox.Show(vendorMessage, vendorMessageTitle, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                        // Yes accepts the licence and closes with OK; No discards it and keeps the
                        // dialog open for another try.
                        if (welcomeMessage == MessageBoxResult.Yes)
                        {
                            Result = MessageBoxResult.OK;
                            TryClose();
                        }
                        else
                        {
                            Vendor = null;
                        }
                    }
                }
                else
                {
                    this.ShowError(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.InvalidLicenseFileError));
                }
            }
        }


        public CreateNewVendorViewModel()
        {
            // Starting at Cancel means any close other than Ok or a confirmed import reports
            // Cancel.
            Result = MessageBoxResult.Cancel;

            this.SetLocalized(x => x.OkText, Helper.LocalizationSource, TextKeys.ButtonOk);
            this.SetLocalized(x => x.CancelText, Helper.LocalizationSource, TextKeys.ButtonCancel);
            this.SetLocalized(x => x.ImportText, Helper.LocalizationSource, TextKeys.ButtonImport);
            this.SetLocalized(x => x.Message, Helper.LocalizationSource, TextKeys.LicenceDialogMessage);
            this.SetLocalized(x => x.NameMessage, Helper.LocalizationSource, TextKeys.LicenceDialogUsername);
            this.SetLocalized(x => x.PwdMessage, Helper.LocalizationSource, TextKeys.LicenceDialogPassword);
        }

        public void Ok()
        {
            CreateNewVendor();

            // CreateNewVendor has already shown an error when Vendor is null, so the dialog simply
            // stays open.
            if (Vendor != null)
            {
                Result = MessageBoxResult.OK;
                TryClose();
            }
        }

        public void CreateNewVendor()
        {
            try
            {
                // A null result and the invalid or unverified vendor exceptions all show the same
                // invalid-code message; a missing network connection gets its own message, and any
                // other exception propagates to the caller.
                Vendor = ProManLicenceManager.Instance.CheckVendorCode(VendorCode,VendorUserName, VendorPassword);

                if (Vendor != null) return;

                ShowError(LocalizationManager.GetResource<string>(Helper.LocalizationSource, "LICENCE_Error_InvalidVendorCode"));
            }
            catch (InvalidVendorCodeException)
            {
                ShowError(LocalizationManager.GetResource<string>(Helper.LocalizationSource, "LICENCE_Error_InvalidVendorCode"));
            }
            catch (NotVerifiedVendorException)
            {
                ShowError(LocalizationManager.GetResource<string>(Helper.LocalizationSource, "LICENCE_Error_InvalidVendorCode"));
            }
            catch (NoNetworkConnectionException)
            {
                ShowError(LocalizationManager.GetResource<string>(Helper.LocalizationSource, "LICENCE_Error_NoNetworkConnection"));
            }
        }

        private void ShowError(string message = null)
        {
            // A null message falls back to the generic cannot-verify text.
            if (message == null)
                message = LocalizationManager.GetResource<string>(Helper.LocalizationSource, "LICENCE_Error_CannotVerifyLicence");

            MessageBox.Show(message, LocalizationManager.GetResource<string>(Helper.LocalizationSource, "COMMON_Error_Caption"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void Cancel()
        {
            Result = MessageBoxResult.Cancel;
            TryClose();
        }

        #region OVERRIDE

        protected override bool SetParent(object value)
        {
            // Only an IViewAware parent is accepted; a null parent fails the check too and throws.
            if (!(value is IViewAware)) throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IViewAware)));
            return base.SetParent(value);
        }

        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);
        }
        #endregion
    }
}
