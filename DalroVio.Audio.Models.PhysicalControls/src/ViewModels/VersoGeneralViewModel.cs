/*
 * Presents a device entity's summary for the UI: a general status derived from link state and four
 * fault flags, display-ready firmware version and serial, and a command that fetches the device's
 * log archive over HTTP into a user-chosen zip. When a model is assigned, all three values are
 * computed once and handlers are attached to the four fault components. After that, model property
 * changes and fault RemoteState changes recompute only the affected value, and DisposeComponents
 * detaches the same four handlers.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.PhysicalControls.ViewModels.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Entities.Firmware;
using DalroVio.Windows.Dialogs;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading.Tasks;
using static DalroVio.Audio.Models.PhysicalControls.ViewModels.VersoGeneralViewModel;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels
{
    [Export]
    public class VersoGeneralViewModel
        : BaseViewModel<VersoEntity>
    {
        /// <summary>
        /// Set true for the duration of a download; DownloadBtn checks it to refuse a second
        /// concurrent download.
        /// </summary>
        private bool m_downloading;
        private string m_firmware;
        private VersoStatus m_generalStatus;
        private string m_serial;

        public bool Downloading
        {
            get { return m_downloading; }
            private set
            {
                if (value != m_downloading)
                {
                    m_downloading = value;
                    OnPropertyChanged();
                }

            }
        }

        public string FirmwareVersion
        {
            get { return m_firmware; }
            private set
            {
                if (m_firmware == value)
                    return;

                m_firmware = value;
                OnPropertyChanged();
            }
        }



        public VersoStatus GeneralStatus
        {
            get { return m_generalStatus; }
            private set
            {
                if (value == m_generalStatus)
                    return;

                m_generalStatus = value;
                OnPropertyChanged();
            }
        }

        public string Serial
        {
            get { return m_serial; }
            private set
            {
                if (m_serial == value)
                    return;

                m_serial = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Placeholders shown before a model is assigned: Virtual status and "-" for firmware and
        /// serial.
        /// </summary>
        public VersoGeneralViewModel()
        {
            GeneralStatus = VersoStatus.Virtual;
            FirmwareVersion = "-";
            Serial = "-";
        }

        /// <summary>
        /// Shared by all four fault components; only a RemoteState change matters, since that is
        /// the value updateGeneralStatus reads.
        /// </summary>
        void GenericFaultOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<bool>.RemoteState))
                updateGeneralStatus();
        }

        /// <summary>
        /// IsLinkActive and IsLinked both feed the status, so either one triggers a full recompute;
        /// every name, handled or not, is still passed on to the base handler.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(VersoEntity.IsLinkActive):
                case nameof(VersoEntity.IsLinked):
                    updateGeneralStatus();
                    break;

                case nameof(VersoEntity.FirmwareVersion):
                    updateFirmwareVersion();
                    break;

                case nameof(VersoEntity.Serial):
                    updateSerial();
                    break;
            }
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Shows "-" when there is no model or the version does not parse or equals FirmwareVersion.Empty.
        /// </summary>
        void updateFirmwareVersion()
        {
            var model = Model;

            FirmwareVersion = model is not null && DalroVio.Entities.Firmware.FirmwareVersion.TryParse(model.FirmwareVersion, out var version)
                                                && version != DalroVio.Entities.Firmware.FirmwareVersion.Empty
                ? version.ToString()
                : "-";
        }

        /// <summary>
        /// Picks the first matching case in a fixed priority order: not linked, link inactive,
        /// hardware fault, high temperature, power redundancy warning, backup fault, else Ready.
        /// For example, a linked, active device with both HighTemperature and BackupFault set shows
        /// HighTemperature. With no model the current status is left unchanged.
        /// </summary>
        void updateGeneralStatus()
        {
            var model = Model;

            if (model == null)
                return;

            VersoStatus generalStatus;
            if (!model.IsLinked)
                generalStatus = VersoStatus.Virtual;
            else if (!model.IsLinkActive)
                generalStatus = VersoStatus.Disconnected;
            else if (model.HardwareFault.RemoteState)
                generalStatus = VersoStatus.Alarm;
            else if (model.HighTemperature.RemoteState)
                generalStatus = VersoStatus.HighTemperature;
            else if (model.PowerRedundancyWarning.RemoteState)
                generalStatus = VersoStatus.PowerRedundancyWarning;
            else if (model.BackupFault.RemoteState)
                generalStatus = VersoStatus.BackupFault;
            else
                generalStatus = VersoStatus.Ready;

            GeneralStatus = generalStatus;
        }

        void updateSerial()
        {
            var model = Model;
            // Blank or whitespace-only serials display as "-", the same as a missing model.
            Serial = model == null || string.IsNullOrWhiteSpace(model.Serial)
                ? "-"
                : model.Serial;
        }

        /// <summary>
        /// Undoes the subscriptions made in OnModelAssigned; with no model nothing was attached and
        /// the base call is skipped too.
        /// </summary>
        protected override void DisposeComponents()
        {
            var model = Model;
            if (model == null)
                return;

            model.HardwareFault.PropertyChanged -= GenericFaultOnPropertyChanged;
            model.HighTemperature.PropertyChanged -= GenericFaultOnPropertyChanged;
            model.PowerRedundancyWarning.PropertyChanged -= GenericFaultOnPropertyChanged;
            model.BackupFault.PropertyChanged -= GenericFaultOnPropertyChanged;

            base.DisposeComponents();
        }

        /// <summary>
        /// Values are computed before handlers are attached, so the UI gets a full snapshot at
        /// once; with no model neither happens and the base call is skipped.
        /// </summary>
        protected override void OnModelAssigned()
        {
            var model = Model;
            if (model == null)
                return;

            updateGeneralStatus();
            updateFirmwareVersion();
            updateSerial();
            model.HardwareFault.PropertyChanged += GenericFaultOnPropertyChanged;
            model.HighTemperature.PropertyChanged += GenericFaultOnPropertyChanged;
            model.PowerRedundancyWarning.PropertyChanged += GenericFaultOnPropertyChanged;
            model.BackupFault.PropertyChanged += GenericFaultOnPropertyChanged;
            base.OnModelAssigned();
        }

        /// <summary>
        /// Returns false if a download is already running, the device has no communication address,
        /// or the user cancels the save dialog. Otherwise it downloads into a fresh temporary
        /// folder and zips that folder to the chosen file only when the download succeeded. It then
        /// clears Downloading, deletes the temporary folder and returns true.
        /// </summary>
        public async Task<bool> DownloadBtn()
        {
            if (Downloading || Model.CommunicationAddress == null)
                return false;

            var dialog = new SaveFileDialog
            {
                Filter = "Zip Files|*.zip",
                FileName = DateTime.Now.ToFileNameString()
            };
            if (dialog.ShowDialog() != true)
                return false;
            Downloading = true;
            var tempFolder = IO.TempManager.GetUniqueTempFolder();
            bool result;

            using (var client = new HttpClient())
            {
                // The log archive is requested from the device's communication address over plain
                // HTTP.
                string uri = $"http://{(Model.CommunicationAddress)}/cgi-bin/logarchive";
                result = await DownloadFile(client, uri, tempFolder);
            }
            if (result)
                SharpZipLibHelper.CompressFolder(tempFolder, dialog.FileName, false);

            Downloading = false;
            IO.Directory.TryDelete(tempFolder, true);
            return true;
        }

        /// <summary>
        /// Downloads a single response into directory and returns whether a file was written. A
        /// non-success status code returns false without creating anything. Any exception also
        /// returns false after trying to delete the file named so far, so no partial file is left
        /// behind.
        /// </summary>
        internal static async Task<bool> DownloadFile(HttpClient client, string uri, string directory)
        {
            string fileName = null;
            try
            {
                using var response = await client.BeginDownload(uri);
                if (!response.IsSuccessStatusCode)
                    return false;

                response.TryGetFileInfos(out fileName, out var contentType);
                // With no name from the response, a unique name is generated in directory, with
                // extension ".log" for text/plain content and none otherwise; a supplied name is
                // passed through EnsureValidFileName before being combined with directory.
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    var extension = contentType == "text/plain" ? ".log" : "";
                    fileName = IO.Path.GetUniqueFileName(directory, extension);
                }
                else
                {
                    fileName = System.IO.Path.Combine(directory, IO.Path.EnsureValidFileName(fileName));
                }

                if (await response.DownloadFile(fileName, null, null))
                    return true;

                // A failed transfer removes the target file before reporting false.
                System.IO.File.Delete(fileName);
                return false;
            }
            catch (Exception)
            {
                if (!string.IsNullOrEmpty(fileName))
                    IO.File.TryDelete(fileName);
                return false;
            }
        }
    }
}
