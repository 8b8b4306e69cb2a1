using Caliburn.Micro;
using PM = DalroVio.MVVM;
using PMW = DalroVio.MVVM.Windows;
using PSW = DalroVio.Windows;
using System.Windows;
using DalroVio.MVVM.Interfaces;
using System.Collections.Generic;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Globalization;

namespace Armonia.UI
{
    /// <summary>
    /// Delegate shapes that mirror the matching IArmoniaWindowManager methods, so callers can be
    /// given a single box function.
    /// </summary>
    public delegate UI.TemplateBox.TemplateRecentBoxReturn ShowTemplateRecentBox(UI.TemplateBox.TemplateRecentBoxTab tab = UI.TemplateBox.TemplateRecentBoxTab.Recent);
    public delegate UI.AcceptLicenseBox.AcceptLicenseBoxReturn ShowAcceptNewLicenseBox();
    public delegate UI.AutoUpdateBox.AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions);

    /// <summary>
    /// Window manager extended with the application's modal boxes. Each Show method returns the
    /// result of its box.
    /// </summary>
    public interface IArmoniaWindowManager:PMW.Interfaces.IWindowManagerEx,IWindowManager
    {
        /// <summary>
        /// Shows the template recent box
        /// </summary>
        UI.TemplateBox.TemplateRecentBoxReturn ShowTemplateRecentBox(UI.TemplateBox.TemplateRecentBoxTab tab = UI.TemplateBox.TemplateRecentBoxTab.Recent);

        /// <summary>
        /// Shows the project versions box
        /// </summary>
        UI.VersionsBox.ProjectVersionsBoxReturn ShowProjectVersionsBox(bool newVersion = false);

        /// <summary>
        /// Shows access manager deprecated warnings 
        /// </summary>
        UI.AccessManDepre.AccessManagerDeprecatedReturn ShowAccessManagerDeprecatedWarning();

        /// <summary>
        /// Shows the access manager login box. Any result is exposed through the box itself, not
        /// through a return value.
        /// </summary>
        void ShowAccessManagerLoginBox();

        /// <summary>
        /// Shows the new project license message
        /// </summary>
        UI.AcceptLicenseBox.AcceptLicenseBoxReturn ShowAcceptNewLicenseBox();

        /// <summary>
        /// Shows the auto update message box
        /// </summary>
        /// <param name="versions">The versions to be updated</param>
        UI.AutoUpdateBox.AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions);


        /// <summary>
        /// Shows the desync window
        /// </summary>
        /// <param name="rootViewModel">Item to desync representation</param>
        /// <param name="item">The item to desync</param>
        void ShowDesynchWindow(object rootViewModel, object item, string title = null);

        /// <summary>
        /// Shows the login box.
        /// </summary>
        MessageBoxResult ShowLoginBox();

        /// <summary>
        /// Shows the trial/licence check box at start; its result says whether a registered user logged in.
        /// </summary>
        PM.CheckLicenseBoxReturn ShowCheckLicenseBox();

        /// <summary>
        /// Shows the licence box; the unlock code entered, if any, is handed back.
        /// </summary>
        UI.LicenseBox.LicenseBoxReturn ShowLicenseBox(out string unlockCode);

        /// <summary>
        /// Shows the upgrade-to-3.0 prompt for the given releases.
        /// </summary>
        PM.UpgradeTo30MessageBoxResult ShowUpgradeTo30MessageBox(IEnumerable<DalroVio.AutoUpdate.VersionDetails> versions);

        /// <summary>
        /// Shows the desynchronization message box.
        /// </summary>
        DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxResult ShowDesyncMessageBox(object rootViewModel, string message, string title = null, DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton buttons = default(DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton), MessageBoxImage image = MessageBoxImage.Asterisk, DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxResult defaultResult = DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxResult.OK, object context = null);

        /// <summary>
        /// Opens the offline finder on the given tab.
        /// </summary>
        void ShowOfflineObjectsFinder(UI.OfflineObjFinder.OfflineObjFinderMode mode);

        /// <summary>
        /// isMoveToCloud and saveAsync are passed through to ISavingProjectBox.SetStart. Inspect
        /// Canceled before reading SaveSucceeded.
        /// </summary>
        UI.SavingProjBox.SavingProjectBoxReturn ShowSavingProjectBox(bool isMoveToCloud, bool saveAsync = true);

        void ShowGarsalinLoginBox();

        void ShowShareProjectBox();
    }

    /// <summary>
    /// Status bar message delegates. The args are format arguments for the message or the localized
    /// key.
    /// </summary>
    public delegate void ShowStatusMessage(LogMessageType type, string message, params object[] args);

    public delegate void ShowLocalizedStatusMessage(LogMessageType type, LocalizationSource source, string key, params object[] args);

    /// <summary>
    /// The save progress is a double, while the download progress in the next delegate is an int.
    /// Keep the types apart when forwarding values.
    /// </summary>
    public delegate void ShowLocalizedSaveStatusMessage(bool saveInProgress, bool saveIsIndeterminate, double savePercentage, LocalizationSource source, string key, params object[] args);

    public delegate void ShowLocalizedDownloadStatusMessage(bool downloadInProgress, bool downloadIsIndeterminate, int downloadPercentage, LocalizationSource source, string key, params object[] args);

    public delegate void ShowDesynchWindow(object item, string title = null);

    public delegate void ShowCurrentWindowTools(object viewModel);

    public delegate void ShowDesyncBehavior(bool show, LocalizationSource source, string key, params object[] args);

    public delegate DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxResult ShowDesyncMessageBox(string message, string title = null, MessageBoxImage image = MessageBoxImage.Asterisk, DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxResult defaultResult = DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxResult.OK);

    public interface ICloudProjectsDesyncBox
    {
        void Setup(object context);
    }

    /// <summary>
    /// Factory delegates, one for each box, so the window manager can create a fresh box each time
    /// one is shown.
    /// </summary>
    public delegate UI.AccessManagerLogin.IAccessManagerLoginBox CreateAccessManagerLoginBox();
    public delegate UI.AccessManDepre.IAccessManagerDeprecatedBox CreateAccessManagerDeprecatedBox();
    public delegate UI.TemplateBox.ITemplateRecentBox CreateTemplateRecentBox();
    public delegate UI.VersionsBox.IProjectVersionsBox CreateProjectVersionsBox();
    public delegate UI.AcceptLicenseBox.IAcceptLicenseBox CreateAcceptNewLicenseBox();
    public delegate UI.AutoUpdateBox.IAutoUpdateMessageBox CreateAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions);
    public delegate IGarsalinLoginBox CreateGarsalinLoginBox();
    public delegate UI.OfflineObjFinder.IOfflineObjectFinder CreateOfflineObjectFinder();
    public delegate UI.SavingProjBox.ISavingProjectBox CreateSavingProjectBox();
    /// <summary>
    /// Unlike ShowDesynchWindow on the window manager, this takes the items without a root view
    /// model.
    /// </summary>
    public delegate PM.Interfaces.IAdvancedWindow CreateDesynchWindow(object items,string title = null);
    public delegate IShareProjectBox CreateShareProjectBox();
    public interface IShareProjectBox
    {
        void SetStart();
    }
}
