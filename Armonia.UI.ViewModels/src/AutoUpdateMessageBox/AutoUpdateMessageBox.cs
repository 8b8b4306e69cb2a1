/*
 * Shows a prompt that a newer application version is available. From a list of version records it
 * picks the highest one and builds a release-notes text from every version newer than the running
 * build. It also fills the window title and a localized line comparing the available version with
 * the installed one. The user's choice is recorded by one of the Signal methods, which store an
 * AutoUpdateMessageBoxResult and close the screen, so callers read Result after the box has
 * closed. OpenLinkCommand opens a details page for the highest version.
 */
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Utilities;
using DalroVio.Versioning;
using DalroVio.Windows;
using DalroVio.Windows.Input;

using Armonia.UI.AutoUpdateBox;

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace Armonia.UI.ViewModels.AutoUpdateMessageBox
{
    public class AutoUpdateMessageBox : LocalizableScreen, IAutoUpdateMessageBox
    {
        #region fields


        /// <summary>
        /// Base address of the details page; openLink appends a version query string to it.
        /// </summary>
        private const string PRESET_DETAILS_BASE_URL = "https://updates.example/0/armoniaupdate/spchlogaplus/";
        private string m_Message;
        private string m_ArmoniaVersionAvailable;
        /// <summary>
        /// Highest version found by getUpdateDescription; the title, the availability line and the
        /// link are all built from it.
        /// </summary>
        private IVersionDetails m_LastVersion;

        #endregion

        #region properties

        /// <summary>
        /// Exported through MEF as a CreateAutoUpdateMessageBox delegate, which works as a factory
        /// that builds a box from a list of versions.
        /// </summary>
        [Export(typeof(CreateAutoUpdateMessageBox))]
        private static IAutoUpdateMessageBox CreateAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions)
        {
            return new AutoUpdateMessageBox(versions);
        }

        public string Message
        {
            get { return m_Message; }
            set { SetMessage(value); }
        }

        public string ArmoniaVersionAvailable
        {
            get { return m_ArmoniaVersionAvailable; }
            set { SetArmoniaVersionAvailable(value); }
        }

        /// <summary>
        /// Hides the base Parent with a typed view; the getter casts whatever the base stores, and
        /// the setter goes through SetParent, which rejects anything that is not an IViewAware.
        /// </summary>
        public new Caliburn.Micro.IViewAware Parent { get { return (Caliburn.Micro.IViewAware)base.GetParent(); } set { SetParent(value); } }

        /// <summary>
        /// Set only by the Signal methods, right before the screen closes.
        /// </summary>
        public AutoUpdateMessageBoxResult Result { get; private set; }

        public CultureInfo Culture => this.GetCurrentCulture();

        public ICommand OpenLinkCommand { get; private set; }

        #endregion

        #region construction

        public AutoUpdateMessageBox(IEnumerable<IVersionDetails> versions)
        {
            // Must run first: it returns the highest version through the out parameter, and the
            // lines below rely on m_LastVersion.
            Message = getUpdateDescription(versions, out IVersionDetails lastVersion);
            m_LastVersion = lastVersion;
            DisplayName = string.Format(LocalizationManager.GetResource< string>(Localization.TextKeysArmoniaVm.NewVersionAvailableTitle), m_LastVersion.Version);

            // The resource gets six arguments: major, minor and build of the available version,
            // then major, minor and build of the running version.
            ArmoniaVersionAvailable = string.Format(LocalizationManager.GetResource<string>(Localization.TextKeysArmoniaVm.ArmoniaIsNowAvailableYouHave),
                                                m_LastVersion.ToVersion()?.Major,
                                                m_LastVersion.ToVersion()?.Minor,
                                                m_LastVersion.ToVersion()?.Build,
                                                VersionHandler.Version.Major,
                                                VersionHandler.Version.Minor,
                                                VersionHandler.Version.Build);

            // The command parameter is ignored.
            OpenLinkCommand = new DelegateCommand<object>(o => openLink(o));
        }

        #endregion

        #region methods
        private void openLink(object nothing)
        {
            // Appends the highest version as a query, e.g. version 2.1.0 yields '?v=2.1.0'.
            LinkOpener.TryOpenLink(PRESET_DETAILS_BASE_URL + $"?v={m_LastVersion.ToVersion()?.Major}.{m_LastVersion.ToVersion()?.Minor}.{m_LastVersion.ToVersion()?.Build}");
        }

        private void SetMessage(string value)
        {
            // Assigning the same text again raises no change notification.
            if (!string.Equals(m_Message, value))
            {
                m_Message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        private void SetArmoniaVersionAvailable(string value)
        {
            if (!string.Equals(m_ArmoniaVersionAvailable, value))
            {
                m_ArmoniaVersionAvailable = value;
                NotifyOfPropertyChange(() => ArmoniaVersionAvailable);
            }
        }

        private void SetResult(AutoUpdateMessageBoxResult result)
        {
            // Result is stored before TryClose so anything that reacts to the close already sees
            // the choice.
            Result = result;
            TryClose();
        }

        public void SignalYes()
        {
            SetResult(AutoUpdateMessageBoxResult.Yes);
        }

        public void SignalNo()
        {
            SetResult(AutoUpdateMessageBoxResult.No);
        }

        public void SignalSkipThisVersion()
        {
            SetResult(AutoUpdateMessageBoxResult.SkipThisVersion);
        }

        public void SignalAskMeNextVersion()
        {
            SetResult(AutoUpdateMessageBoxResult.AskMeNextVersion);
        }

        protected override bool SetParent(object value)
        {
            if (!(value is Caliburn.Micro.IViewAware))
            {
                // A null value also fails this test, so the parent can never be cleared.
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(Caliburn.Micro.IViewAware)));
            }

            return base.SetParent(value);
        }

        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);

            // Culture is read from the current culture on each access, so bindings are told to
            // read it again.
            NotifyOfPropertyChange(() => Culture);
        }

        private static string getUpdateDescription(IEnumerable<IVersionDetails> versions, out IVersionDetails lastVersion)
        {
            var description = string.Empty;
            // Newest first, so the first item becomes lastVersion and the loop can stop at the
            // first version that is not newer than the running one.
            var orderedVersions = versions.OrderByDescending(o => o.ToVersion());
            lastVersion = null;
            foreach (var versionDetails in orderedVersions)
            {
                // Set on the first pass only, so it holds the highest version even when that
                // version is not newer than the running build.
                if (lastVersion == null)
                    lastVersion = versionDetails;

                // Example: running 2.0.0 with versions 2.1.0, 2.0.5 and 1.9.0 collects notes for
                // 2.1.0 and 2.0.5, then stops at 1.9.0.
                if (VersionHandler.Version >= versionDetails.ToVersion())
                    break;

                var desc = versionDetails.Description.Trim();

                // A version with a blank description adds no heading.
                if (desc.Length > 0)
                {
                    description += "Changes Related To Version: " + versionDetails.Version + "\n";
                    description += desc + "\n\n";
                }
            }

            // Removes the blank lines left after the last entry; with no notes at all the result
            // is an empty string.
            return description.TrimEnd();
        }

        #endregion
    }
}
