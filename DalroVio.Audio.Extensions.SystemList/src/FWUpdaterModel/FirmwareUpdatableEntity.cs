/*
 * Tracks one remote device's firmware update state for the system list: whether an update can be
 * started, whether the installed version reaches the latest available one, and a localized status
 * line. The shared wrapper supplies the latest available version and whether the firmware file
 * download has finished. Base-class hooks for version and connection changes recompute the flags,
 * the signal overrides set status text before handing on to the base class, and the progress
 * callbacks rewrite the status during an update. Each property raises a change notification only
 * when its value actually changes.
 */
using DalroVio.Audio.Extensions.SystemList.Localization;
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Entities.Firmware;
using DalroVio.Entities;
using DalroVio.FirmwareUpdate.Model;
using DalroVio.Globalization;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using DalroVio.Versioning;
using System;

namespace DalroVio.Audio.Extensions.SystemList.FWUpdaterModel
{
    public class FirmwareUpdatableEntity : BaseFirmwareUpdateableEntity
    {
        #region members

        private bool m_canBeUpdated;
        /// <summary>
        /// Null means the wrapper has no latest available version yet, so no comparison is
        /// possible.
        /// </summary>
        private bool? m_hasLatestFwVersion;
        private string m_updateStatus;

        #endregion

        #region properties

        public bool CanBeUpdated
        {
            get
            {
                return m_canBeUpdated;
            }
            private set
            {
                if (m_canBeUpdated == value) return;

                m_canBeUpdated = value;
                OnPropertyChanged();
            }
        }

        public bool? HasLatestFwVersion
        {
            get
            {
                return m_hasLatestFwVersion;
            }
            private set
            {
                if (m_hasLatestFwVersion == value) return;

                m_hasLatestFwVersion = value;
                OnPropertyChanged();
            }
        }

        public string UpdateStatus
        {
            get
            {
                return m_updateStatus;
            }
            private set
            {
                if (value == m_updateStatus) return;

                m_updateStatus = value;
                OnPropertyChanged();
            }
        }

        protected SystemListBaseWrapper Wrapper { get; }

        #endregion

        #region ctor

        /// <summary>
        /// The field starts as null, so setting UpdateStatus to an empty string raises one change
        /// notification; CanBeUpdated is already false and raises none.
        /// </summary>
        public FirmwareUpdatableEntity(SystemListBaseWrapper wrapper, RemoteEntity entity, IFirmwareUpdatableModel model)
            : base(entity, model)
        {
            Wrapper = wrapper;
            UpdateStatus = "";
            CanBeUpdated = false;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Evaluate the <see cref="CanBeUpdated"/> based on dynamic data
        /// </summary>
        internal void EvaluateCanBeUpdated()
        {
            // All four must hold: the device is connected; the version handler reports a Minimal
            // or Update type or the installed version differs from the latest; the download is
            // complete; and either the model has no update restriction or the installed version
            // reaches its minimum. Example: installed 1.2, latest 1.3, minimum 1.0 gives true;
            // minimum 1.5 gives false.
            if (Entity.IsConnected
                    &&
                (VersionHandler.IsAny(VersionType.Minimal, VersionType.Update) || FirmwareVersion.Version != Wrapper.LastAvailableFirmwareVersion)
                    &&
                Wrapper.IsFileDownloadCompleted()
                    &&
                (!(Model is ISupportUpdateRestriction rModel) || FirmwareVersion.Version >= rModel.MinFwVersionUpdateable)
                )
            {
                this.CanBeUpdated = true;
            }
            else
            {
                this.CanBeUpdated = false;
            }
        }

        /// <summary>
        /// Try to signal if the <see cref="FirmwareUpdatableEntity"/> is <see cref="SignalFirmwareUpToDate"/> or <see cref="SignalFirmwareNotUpdated"/>
        /// </summary>
        internal void TrySignalFirmwareUpToDateOrNotUpdated()
        {
            // Status is left alone during an update and while no latest version is known.
            if (IsUpdateInProgress) return;

            if (Wrapper.LastAvailableFirmwareVersion == null) return;

            // At or below the latest version the result depends on HasLatestFwVersion as last
            // computed by UpdateHasLatestFwVersion; an installed version newer than the latest is
            // reported as up to date.
            if (FirmwareVersion.Version <= Wrapper.LastAvailableFirmwareVersion)
            {
                if (this.HasLatestFwVersion == true)
                {
                    SignalFirmwareUpToDate();
                }
                else
                {
                    SignalFirmwareNotUpdated();
                }
            }
            else
            {
                SignalFirmwareUpToDate();
            }
        }

        internal void UpdateHasLatestFwVersion()
        {
            if (Wrapper.LastAvailableFirmwareVersion == null)
            {
                this.HasLatestFwVersion = null;
            }
            else
            {
                // Installed 2.0 against latest 2.0 gives true; 1.9 gives false.
                this.HasLatestFwVersion = this.FirmwareVersion.Version >= Wrapper.LastAvailableFirmwareVersion;
            }
        }

        #endregion

        #region Protected functions

        protected override void OnFirmwareVersionChanged()
        {
            base.OnFirmwareVersionChanged();

            // A version change can alter both the comparison with the latest version and the
            // version-difference condition of CanBeUpdated, so both are recomputed.
            this.UpdateHasLatestFwVersion();
            this.EvaluateCanBeUpdated();
        }

        protected override void OnIsConnectedChange()
        {
            base.OnIsConnectedChange();

            // Connection state only feeds CanBeUpdated, so HasLatestFwVersion is not recomputed
            // here.
            this.EvaluateCanBeUpdated();
        }

        protected override void SignalFirmwareNotUpdated()
        {
            if (Wrapper.IsFileDownloadCompleted())
            {
                // Same conditions as EvaluateCanBeUpdated, minus the download check already passed
                // by the enclosing branch.
                if (Entity.IsConnected
                    &&
                    (VersionHandler.IsAny(VersionType.Minimal, VersionType.Update) || FirmwareVersion.Version != Wrapper.LastAvailableFirmwareVersion)
                    &&
                    (!(Model is ISupportUpdateRestriction m) || FirmwareVersion.Version >= m.MinFwVersionUpdateable)
                    )
                {
                    this.CanBeUpdated = true;
                }
                else
                {
                    this.CanBeUpdated = false;
                }

                // download completed
                this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.UpdateReady);
            }
            else
            {
                // download not completed
                this.CanBeUpdated = false;
                // Without a completed download the device can never be updated, whatever its
                // version or connection.
                this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.DownloadNeeded);
            }

            // The status text is set before the base signal runs.
            base.SignalFirmwareNotUpdated();
        }

        protected override void SignalFirmwareUpToDate()
        {
            // A device reported as up to date may still be updatable, for example when the version
            // handler reports a Minimal or Update type, so CanBeUpdated is evaluated again rather
            // than cleared.
            this.EvaluateCanBeUpdated();
            this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.UpToDateFirmwareShort);

            base.SignalFirmwareUpToDate();
        }

        protected override void SignalInstallationFailed(string logMessage)
        {
            this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.InstallationError);
            base.SignalInstallationFailed(logMessage);
        }

        protected override void SignalInstallationSucceeded(string logMessage)
        {
            this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.InstallationSuccess);
            base.SignalInstallationSucceeded(logMessage);
        }

        #endregion

        #region public functions

        public override void OnFirmwareUpdateError(FirmwareUpdatingErrorEventArgs args)
        {
            base.OnFirmwareUpdateError(args);
            
            // Unlike the signal overrides, the progress callbacks set the status after the base
            // call.
            this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.InstallationError);
        }

        public override void OnFirmwareUpdateFinalizing()
        {
            base.OnFirmwareUpdateFinalizing();
            this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.Installing);
        }

        public override void OnFirmwareUpdateProgress(FirmwareUpdatingEventArgs args)
        {
            base.OnFirmwareUpdateProgress(args);
            // Progress is formatted with one decimal in the current culture, e.g. 42.35 becomes
            // "42.4", and placed into the localized uploading template.
            this.UpdateStatus = string.Format(LocalizationManager.GetResource<string>(TextKeysSysList.Uploading), args.Progress.ToString("0.0"));
        }

        public override void OnFirmwareUpdateQueued()
        {
            base.OnFirmwareUpdateQueued();
            this.UpdateStatus = LocalizationManager.GetResource<string>(TextKeysSysList.Initialization);
        }
        #endregion

    }
}
