/*
 * Backs the general system-information page of a Flexa device. It copies the remote state of the
 * device's Harmonica block, power supply, firmware and energy-save modules into notifying
 * properties, and it offers actions such as log download, PTE export, reboot, Harmonica update, a
 * SpeakerMate firmware broadcast and debug-only test tools. OnModelAssigned reads the current
 * remote values, subscribes to component PropertyChanged events and builds the helper and child
 * view models; DisposeManagedResources undoes this. The LAN IP parsed from CommunicationId feeds
 * the web-app link and the URL of every HTTP call here, and those calls share one lazily created
 * HttpClient.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Extensions;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Network.Extensions;
using DalroVio.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SelectPathDialog = DalroVio.MVVM.SelectPathDialog;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// MEF export, so the view model is obtained through composition rather than constructed
    /// directly. Model is the Flexa entity held by EntityViewModelBase. Many members dereference
    /// Model, Model.General or Model.PowerSupply without null checks, so they assume
    /// OnModelAssigned has already run with a fully built entity.
    /// </summary>
    [Export]
    public class SystemInfoGeneralViewModel : EntityViewModelBase
    {
        /// <summary>
        /// Created on first use by httpClient() and reused by the log download, the Harmonica
        /// update and the discovery toggle; disposed in DisposeManagedResources.
        /// </summary>
        private HttpClient m_httpClient;
        private bool m_canReboot;
        private bool m_downloading;
        private string m_fwVersion;
        private string m_harmonicaAvailableVersion;
        private string m_harmonicaCurrentVersion;
        private int m_harmonicaUpdatePercent;
        private bool m_isFirmwareUpdated;
        private bool m_isHarmonicaDiscoveryEnabled;
        private bool m_isHarmonicaEnabled;
        private bool m_isHarmonicaPresent;
        private bool m_isHarmonicaUpdateEnabled;
        private bool m_isMainsWarning;
        /// <summary>
        /// Re-entrancy guard for UpdateHarmonica. It is set before the PUT request and cleared in
        /// finally, so a second call made while the first is still sending returns early.
        /// </summary>
        private bool m_isSendingHarmonicaUpdate;
        /// <summary>
        /// Guard shared between the calling thread and Reboot's worker task. UpdateCanReboot reads
        /// it, so CanReboot stays false for as long as a reboot is being sent and the link is being
        /// watched.
        /// </summary>
        private bool m_isSendingReboot;
        private string m_lanIpAddress;
        private bool m_latencyKStyle;
        private string m_mainsStatusDescription;
        private StandbyViewModelHelper m_standbyHelper;
        private AmplifierStatusHelper m_statusHelper;
        private bool m_supportsHarmonica;

        /// <summary>
        /// Only UpdateCanReboot writes this, so the value is always "link active and no reboot in
        /// flight" as of the last link or reboot change.
        /// </summary>
        public bool CanReboot
        {
            get { return this.m_canReboot; }
            private set
            {
                if (value != m_canReboot)
                {
                    m_canReboot = value;
                    NotifyOfPropertyChange(() => this.CanReboot);
                }
            }
        }
        /// <summary>
        /// Derived, with no backing field. Each setter of an input raises a change notification for
        /// this property. Example: enabled, not updating, current "1.2" and available "1.3" gives
        /// true; the same two strings, or either one empty, gives false. The comparison is an
        /// ordinal string match, so "1.2" and "1.2.0" count as different versions.
        /// </summary>
        public bool CanUpdateHarmonica {
            get {
                return IsHarmonicaEnabled && 
                    !IsHarmonicaUpdateEnabled && 
                    !string.IsNullOrEmpty(m_harmonicaCurrentVersion) && !string.IsNullOrEmpty(m_harmonicaAvailableVersion) && !string.Equals(m_harmonicaCurrentVersion, m_harmonicaAvailableVersion);
            }
        }
        public bool? DialogResult { get; set; }
        /// <summary>
        /// Resolved again on each read through ViewModelManager, keyed by the component. It is null
        /// when Model, General or DisplayMode is missing, so bindings must tolerate null.
        /// </summary>
        public EnableViewModel DisplayMode
        {
            get
            {
                RestrictedEnable resource = base.Model?.General?.DisplayMode;
                return resource == null ? null : ViewModelManager.GetViewModel<EnableViewModel>(resource);
            }
        }
        /// <summary>
        /// Set by DownloadBtn around the transfer and checked at its start, so a second click
        /// during a download returns false instead of starting another archive.
        /// </summary>
        public bool Downloading
        {
            get { return this.m_downloading; }
            set
            {
                if (value != m_downloading)
                {
                    m_downloading = value;
                    NotifyOfPropertyChange(() => this.Downloading);
                }
            }
        }
        /// <summary>
        /// Same lookup pattern as DisplayMode but for the EcoModeEnable component; null whenever
        /// the chain to that component is broken.
        /// </summary>
        public EnableViewModel EcoMode {
            get {
                Common.Components.Enable resource = base.Model?.General?.EcoModeEnable;
                return resource == null ? null : ViewModelManager.GetViewModel<EnableViewModel>(resource);
            }
        }
        /// <summary>
        /// True only when all three hold: the entity is a Flexa, its model implements
        /// ISupportEcoMode, and the General block actually carries an EcoModeEnable component.
        /// </summary>
        public bool EcoModeAvailable {
            get {
                if (Model is Flexa flexa && flexa.Model is Interfaces.ISupportEcoMode && flexa.General is Blocks.General general) {
                    return general.EcoModeEnable != null;
                }
                return false;
            }
        }
        /// <summary>
        /// Evaluated on every read by AccessManager with a fixed key and level 2. No change
        /// notification is raised for it, so a binding sees a new value only when it reads again.
        /// </summary>
        public bool EnableLatencyKStyle {
            get { return AccessManager.Instance.Check("ARMONIA.DEVICES.XSERIES.LATENCY", 2); }
        }
        /// <summary>
        /// Filled by setFwVersion. Null means either no firmware version or the value equal to
        /// FirmwareVersion.Empty.
        /// </summary>
        public string FwVersion
        {
            get { return this.m_fwVersion; }
            set
            {
                if (m_fwVersion == value)
                {
                    return;
                }
                m_fwVersion = value;
                NotifyOfPropertyChange(() => this.FwVersion);
            }
        }
        /// <summary>
        /// Also raises CanUpdateHarmonica, because that property compares this value with the
        /// current version.
        /// </summary>
        public string HarmonicaAvailableVersion {
            get { return m_harmonicaAvailableVersion; }
            private set {
                if (m_harmonicaAvailableVersion == value) {
                    return;
                }
                m_harmonicaAvailableVersion = value;
                NotifyOfPropertyChange(nameof(HarmonicaAvailableVersion));
                NotifyOfPropertyChange(nameof(CanUpdateHarmonica));
            }
        }
        /// <summary>
        /// Raises both dependent properties, because CanUpdateHarmonica and ShowHarmonicaVersionRow
        /// each read the current version.
        /// </summary>
        public string HarmonicaCurrentVersion {
            get { return m_harmonicaCurrentVersion; }
            private set {
                if (m_harmonicaCurrentVersion == value) {
                    return;
                }
                m_harmonicaCurrentVersion = value;
                NotifyOfPropertyChange(nameof(HarmonicaCurrentVersion));
                NotifyOfPropertyChange(nameof(CanUpdateHarmonica));
                NotifyOfPropertyChange(nameof(ShowHarmonicaVersionRow));
            }
        }
        /// <summary>
        /// Uses the SetPropertyValueWithPropertyEvents extension rather than the explicit
        /// compare-and-notify pattern of the neighbouring properties.
        /// </summary>
        public int HarmonicaUpdatePercent {
            get { return m_harmonicaUpdatePercent; }
            private set {
                this.SetPropertyValueWithPropertyEvents(value, ref m_harmonicaUpdatePercent);
            }
        }
        public bool IsFirmwareUpdated
        {
            get { return this.m_isFirmwareUpdated; }
            set
            {
                if (m_isFirmwareUpdated == value)
                {
                    return;
                }
                m_isFirmwareUpdated = value;
                NotifyOfPropertyChange(() => this.IsFirmwareUpdated);
            }
        }
        /// <summary>
        /// Written by the view and by harmonicaIsDiscoveryEnabled_PropertyChanged. An HTTP request
        /// goes out only when the new value differs from the block's RemoteState. An echo from the
        /// device therefore matches and sends nothing, while a user toggle sends one request
        /// through setHarmonicaDiscoveryEnable.
        /// </summary>
        public bool IsHarmonicaDiscoveryEnabled {
            get { return m_isHarmonicaDiscoveryEnabled; }
            set {
                if (m_isHarmonicaDiscoveryEnabled == value) {
                    return;
                }
                m_isHarmonicaDiscoveryEnabled = value;
                NotifyOfPropertyChange(() => this.IsHarmonicaDiscoveryEnabled);
                // With no Harmonica block the left side is null, which never equals a bool, so a
                // request would be attempted. The else branch of OnModelAssigned writes the field
                // directly for that reason.
                if (Model.Harmonica?.IsDiscoveryEnabled.RemoteState != value) {
                    setHarmonicaDiscoveryEnable(value);
                }
            }
        }
        /// <summary>
        /// Gate for both derived Harmonica properties, which is why all three change notifications
        /// are raised together.
        /// </summary>
        public bool IsHarmonicaEnabled {
            get { return m_isHarmonicaEnabled; }
            private set {
                if (m_isHarmonicaEnabled == value) {
                    return;
                }
                m_isHarmonicaEnabled = value;
                NotifyOfPropertyChange(nameof(IsHarmonicaEnabled));
                NotifyOfPropertyChange(nameof(CanUpdateHarmonica));
                NotifyOfPropertyChange(nameof(ShowHarmonicaVersionRow));
            }
        }
        /// <summary>
        /// Mirrors the block's IsPresent component. Nothing else in this class reads it; it exists
        /// for binding.
        /// </summary>
        public bool IsHarmonicaPresent {
            get { return m_isHarmonicaPresent; }
            private set {
                this.SetPropertyValueWithPropertyEvents(value, ref m_isHarmonicaPresent);
            }
        }
        /// <summary>
        /// While true, CanUpdateHarmonica is false, and the version row is shown even if the
        /// current version is still empty.
        /// </summary>
        public bool IsHarmonicaUpdateEnabled {
            get { return m_isHarmonicaUpdateEnabled; }
            private set {
                if (m_isHarmonicaUpdateEnabled == value) {
                    return;
                }
                m_isHarmonicaUpdateEnabled = value;
                NotifyOfPropertyChange(nameof(IsHarmonicaUpdateEnabled));
                NotifyOfPropertyChange(nameof(CanUpdateHarmonica));
                NotifyOfPropertyChange(nameof(ShowHarmonicaVersionRow));
            }
        }
        public bool IsMainsWarning {
            get { return m_isMainsWarning; }
            private set {
                if (m_isMainsWarning == value) {
                    return;
                }
                m_isMainsWarning = value;
                NotifyOfPropertyChange(nameof(IsMainsWarning));
            }
        }
        public string LanIpAddress
        {
            get { return this.m_lanIpAddress; }
            set
            {
                if (m_lanIpAddress != value)
                {
                    m_lanIpAddress = value;
                    WebAppLink.Url = "http://" + value;
                    NotifyOfPropertyChange(() => this.LanIpAddress);
                }
            }
        }
        /// <summary>
        /// Writing here changes the device component's EditableState to KStyle or Default. That
        /// raises LatencyKStyle_PropertyChanged, which assigns the same bool back; the equality
        /// check stops the loop after one round. Model.General must be non-null.
        /// </summary>
        public bool LatencyKStyle {
            get { return this.m_latencyKStyle; }
            set {
                if (m_latencyKStyle != value) {
                    m_latencyKStyle = value;
                    Model.General.LatencyCompensationType.EditableState = m_latencyKStyle ? Common.Flexa.LatencyCompensationEnum.KStyle : Common.Flexa.LatencyCompensationEnum.Default;
                    NotifyOfPropertyChange(() => this.LatencyKStyle);
                }
            }
        }
        public string MainsStatusDescription {
            get { return m_mainsStatusDescription; }
            private set {
                if (m_mainsStatusDescription == value) {
                    return;
                }
                m_mainsStatusDescription = value;
                NotifyOfPropertyChange(nameof(MainsStatusDescription));
            }
        }
        /// <summary>
        /// Resolved through ViewModelManager on each read; null when the model has no
        /// MaxCurrentDraw component.
        /// </summary>
        public StandardComponentViewModel<MaxCurrentDraw, double> MaxCurrentDraw {
            get {
                MaxCurrentDraw resource = base.Model?.MaxCurrentDraw;
                return resource == null ? null : ViewModelManager.GetViewModel<StandardComponentViewModel<MaxCurrentDraw, double>>(resource);
            }
        }
        /// <summary>
        /// True only for a Flexa whose model implements ISupportMaxCurrentDraw and whose
        /// MaxCurrentDraw component exists and is not restricted.
        /// </summary>
        public bool MaxCurrentDrawAvailable
        {
            get
            {
                if (Model is Flexa flexaBasedModel && flexaBasedModel.Model is DalroVio.Entities.ISupportMaxCurrentDraw) {
                    return flexaBasedModel.MaxCurrentDraw is MaxCurrentDraw maxCurrentDraw && !maxCurrentDraw.Restricted;
                }
                return false;
            }
        }
        /// <summary>
        /// Reads the fields directly. Example: enabled, update running, empty version gives true;
        /// enabled, no update, empty version gives false; not enabled gives false whatever the
        /// version.
        /// </summary>
        public bool ShowHarmonicaVersionRow {
            get { return m_isHarmonicaEnabled && (m_isHarmonicaUpdateEnabled || !string.IsNullOrEmpty(m_harmonicaCurrentVersion)); }
        }
        /// <summary>
        /// Replacing the helper disposes the old instance first. The ReferenceEquals test keeps a
        /// reassignment of the same object from disposing the helper that stays in use.
        /// </summary>
        public StandbyViewModelHelper StandbyHelper
        {
            get { return this.m_standbyHelper; }
            private set
            {
                if (ReferenceEquals(m_standbyHelper, value))
                {
                    return;
                }
                m_standbyHelper?.Dispose();
                m_standbyHelper = value;
                NotifyOfPropertyChange(() => StandbyHelper);
            }
        }
        /// <summary>
        /// Same replace-and-dispose rule as StandbyHelper. OnModelAssigned creates a new
        /// AmplifierStatusHelper on each model assignment, and this setter disposes the previous
        /// one.
        /// </summary>
        public AmplifierStatusHelper StatusHelper
        {
            get { return this.m_statusHelper; }
            private set
            {
                if (ReferenceEquals(m_statusHelper, value))
                {
                    return;
                }
                m_statusHelper?.Dispose();
                m_statusHelper = value;
                NotifyOfPropertyChange(() => StatusHelper);
            }
        }
        /// <summary>
        /// Mirrors the block's Restricted flag inverted. It is false when the model has no
        /// Harmonica block at all.
        /// </summary>
        public bool SupportsHarmonica
        {
            get { return this.m_supportsHarmonica; }
            private set
            {
                if (m_supportsHarmonica == value) {
                    return;
                }
                m_supportsHarmonica = value;
                NotifyOfPropertyChange(nameof(SupportsHarmonica));
            }
        }
        /// <summary>
        /// Get-only, so bindings keep one instance; only its Url is changed, by the LanIpAddress
        /// setter.
        /// </summary>
        public DalroVio.Windows.WebLink WebAppLink { get; }
        public SystemInfoGeneralViewModel()
        {
            WebAppLink = new DalroVio.Windows.WebLink(string.Empty);
        }
        /// <summary>
        /// Returns false without side effects when a download is running, no IP is known, or the
        /// save dialog is cancelled. Otherwise it collects the device logs into a unique temp
        /// folder, zips that folder to the chosen path, removes the folder and returns true. A
        /// failure of a single endpoint does not abort the remaining ones.
        /// </summary>
        public async Task<bool> DownloadBtn()
        {
            if (Downloading || m_lanIpAddress == null) {
                return false;
            }
            // Time-based default name. It is also used as the prefix of every file saved into the
            // temp folder, so the archive entries share the name the user saw.
            string fileName = DateTime.Now.ToFileNameString();
            SelectPathDialog.SelectedPathDialogResult result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.Save) {
                FileName = fileName,
                Filter = "Zip Files|*.zip"
            });
            if (result.WasCanceled) {
                return false;
            }
            Downloading = true;
            // A fresh folder per run, so the zip contains exactly the files fetched in this call
            // and nothing left from an earlier one.
            string tempFolder = IO.TempManager.GetUniqueTempFolder();
            string logFile = Path.Combine(tempFolder, fileName + ".log");
            string errFile = Path.Combine(tempFolder, fileName + ".err");
            HttpClient client = httpClient();
            // Both archive endpoints are tried in turn. download never throws and its bool result
            // is ignored here, so whichever endpoint answers with a file contributes to the
            // archive.
            await download(client, "http://" + m_lanIpAddress + "/cgi-bin/logarchive", tempFolder, fileName);
            await download(client, "http://" + m_lanIpAddress + "/logarchive", tempFolder, fileName);
            // The plain log goes to a fixed ".log" name. If the transfer throws, the partial file
            // is removed so an empty or truncated file is not zipped.
            try {
                await client.Download("http://" + m_lanIpAddress + "/log", logFile);
            } catch {
                IO.File.TryDelete(logFile);
            }
            // Same handling for the fault log, saved with the ".err" extension.
            try {
                await client.Download("http://" + m_lanIpAddress + "/logfault", errFile);
            } catch {
                IO.File.TryDelete(errFile);
            }
            // Compression runs before the temp folder is deleted, since the folder is the
            // archive's only source.
            DalroVio.SharpZipLibHelper.CompressFolder(tempFolder, result.SelectedPath, false);
            Downloading = false;
            IO.Directory.TryDelete(tempFolder, true);
            return true;
        }
        /// <summary>
        /// Asks for a CSV path, lets PTEFileHelper write the PTE set values of Model there, and
        /// reports the outcome in a message box.
        /// </summary>
        public void ExportPTE() {
            IWindowManagerEx windowManager = IoC.Get<IWindowManagerEx>();
            SelectPathDialog.SelectedPathDialogResult result = 
                windowManager.ShowSelectPathDialog(this, new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.Save) {
                    Title = "Export PTE Set Values",
                    Filter = "File CSV|*.csv"
                });
            // Guards against a null result, a cancel, or a result with no path before SelectedPath
            // is read.
            if (result == null || result.WasCanceled || result.Paths.Count < 1) {
                return;
            }
            string path = result.SelectedPath;
            if (!PTEFileHelper.ExportPteSetValuesFile(Model, path)) {
                windowManager.ShowMessageBox(null, "Can't export file", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }
            windowManager.ShowMessageBox(null, "Exported!", "SUCCESS", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }
        /// <summary>
        /// Does nothing when IsFirmwareUpdated is true. Otherwise it asks the shell to show the
        /// system status view.
        /// </summary>
        public void OnFirmwareVersionClicked()
        {
            if (IsFirmwareUpdated)
            {
                return;
            }
            IoC.Get<Armonia.UI.Shell.IShell>().ShowSystemStatus(true);
        }
        /// <summary>
        /// Returns at once; the reboot is sent from a Task.Factory.StartNew task. The flag is
        /// checked before starting, and again inside the task because only the task sets it.
        /// </summary>
        public void Reboot()
        {
            Flexa flexa = Model;
            if (flexa == null)
            {
                return;
            }
            if (m_isSendingReboot)
            {
                return;
            }
            Task.Factory.StartNew(() => {
                if (m_isSendingReboot) {
                    return;
                }
                try {
                    m_isSendingReboot = true;
                    UpdateCanReboot();
                    // The command is sent synchronously with a 10000 timeout argument. The loop
                    // then polls IsLinkActive every 100 ms. The condition runs the body at most
                    // 300 times (retries 300 down to 1), about 30 seconds, and ends as soon as the
                    // link drops.
                    flexa.InvokeCommandSynchronous(new Common.Flexa.Commands.RebootCommand(), out DalroVio.Entities.Operation operation, 10000);
                    int retries = 300;
                    while (flexa.IsLinkActive && retries-- > 0) {
                        Thread.Sleep(100);
                    }
                } catch (Exception e) {
                    // A failed send is only logged. Either way finally clears the flag and
                    // recomputes CanReboot, so the button is enabled again.
                    e.LogAsWarning("Could not send reboot");
                } finally {
                    m_isSendingReboot = false;
                    UpdateCanReboot();
                }
            });
        }
        /// <summary>
        /// Runs only when CanUpdateHarmonica holds, no update request is in flight, and an IP is
        /// known. After a Yes on a confirmation box whose default is No, it sends one synchronous
        /// PUT. This view model's update state changes only when the block's remote components
        /// raise RemoteState changes.
        /// </summary>
        public void UpdateHarmonica()
        {
            if (!CanUpdateHarmonica || m_isSendingHarmonicaUpdate || string.IsNullOrEmpty(LanIpAddress)) {
                return;
            }
            // Texts come from localization keys. Any answer other than Yes, including closing the
            // box, cancels.
            if (IoC.Get<IWindowManagerEx>().ShowMessageBox(null, LocalizationManager.GetResource<string>(Localization.TextKeysFlexa.HarmonicaUpdateConfirmMessage), LocalizationManager.GetResource<string>(Localization.TextKeysFlexa.HarmonicaUpdateConfirmTitle), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes) {
                return;
            }
            m_isSendingHarmonicaUpdate = true;
            HttpResponseMessage message = null;
            try {
                using var request = new HttpRequestMessage(HttpMethod.Put, $"http://{LanIpAddress}/cgi-bin/harmonica?action=update");
                // HttpClient.Send blocks the calling thread until the response arrives. The
                // response is only disposed, and its status code is not examined.
                message = httpClient().Send(request);
            } catch (Exception e) {
                e.LogAsError();
            } finally {
                message?.Dispose();
                m_isSendingHarmonicaUpdate = false;
            }
        }
        /// <summary>
        /// Builds the mains text and the warning flag from the link state and the model's power
        /// interfaces. An unlinked or inactive device shows "-" with no warning. The switch tests
        /// ISupportPoE before ISupportBasePowerConfig, so a model implementing both takes the PoE
        /// branch.
        /// </summary>
        public void UpdateMainsStatus()
        {
            string mainsDesc;
            bool isWarn;
            Flexa flexa = Model;
            if (flexa == null || !flexa.IsLinked || !flexa.IsLinkActive) {
                mainsDesc = "-";
                isWarn = false;
            } else {
                switch (flexa.Model) {
                    case Interfaces.ISupportPoE _: {
                        // A missing PowerSupply block counts as mains missing, so the PoE branch
                        // raises the warning in that case.
                        if (flexa.PowerSupply?.VMainsPresence.RemoteState ?? false) {
                            mainsDesc = Common.Localization.AudioCommonTextKeys.MainsOk.GetString();
                            isWarn = false;
                        } else {
                            mainsDesc = Common.Localization.AudioCommonTextKeys.MainsMissing.GetString();
                            isWarn = true;
                        }
                        // The PoE type is appended only when known. Example: mains present with a
                        // known type gives the MainsOk text, then " | ", then that type's
                        // description.
                        Common.Flexa.Enums.PoEType poEType = flexa.PowerSupply?.PoEPresence.RemoteState ?? Common.Flexa.Enums.PoEType.Unknown;
                        if (poEType != Common.Flexa.Enums.PoEType.Unknown) {
                            mainsDesc += " | " + poEType.GetDescription();
                        }
                    } break;
                    case DalroVio.Entities.ISupportBasePowerConfig _: {
                            isWarn = false;
                            // A missing reading becomes -1, which shows as "-". Otherwise the
                            // value is formatted without decimals, so 229.6 shows as "230 Vrms".
                            double volts = flexa.PowerSupply?.VMainsRms.RemoteState ?? -1;
                            mainsDesc = volts < 0 ? "-" : $"{volts:0} Vrms";
                        } break;
                    default: {
                            isWarn = false;
                            mainsDesc = "-";
                        } break;
                }
            }
            // Both results are assigned together after the switch, so each path sets each value
            // exactly once.
            MainsStatusDescription = mainsDesc;
            IsMainsWarning = isWarn;
        }
        /// <summary>
        /// Reverses what OnModelAssigned and initializeEnergySave set up: the shared HttpClient,
        /// the helpers, every component handler and the energy-save view models, then the base
        /// cleanup. VMainsRms is unsubscribed whatever the model, although it is only subscribed
        /// for base-power-config models without PoE.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_httpClient?.Dispose();
            StatusHelper?.Dispose();
            if (Model is Flexa flexa) {
                if (flexa.Harmonica is HarmonicaBlock harmonica) {
                    harmonica.PropertyChanged -= harmonica_PropertyChanged;
                    harmonica.IsEnabled.PropertyChanged -= harmonicaIsEnabled_PropertyChanged;
                    harmonica.IsPresent.PropertyChanged -= harmonicaIsPresent_PropertyChanged;
                    harmonica.IsDiscoveryEnabled.PropertyChanged -= harmonicaIsDiscoveryEnabled_PropertyChanged;
                    harmonica.IsUpdateEnabled.PropertyChanged -= harmonicaIsUpdateEnabled_PropertyChanged;
                    harmonica.UpdatePercent.PropertyChanged -= harmonicaUpdatePercent_PropertyChanged;
                    harmonica.CurrentVersion.PropertyChanged -= harmonicaCurrentVersion_PropertyChanged;
                    harmonica.AvailableVersion.PropertyChanged -= harmonicaAvailableVersion_PropertyChanged;
                }
                if (flexa.General is General general) {
                    general.LatencyCompensationType.PropertyChanged -= LatencyKStyle_PropertyChanged;
                }
                if (flexa.PowerSupply is PowerSupply powerSupply) {
                    powerSupply.VMainsPresence.PropertyChanged -= MainsPresence_PropertyChanged;
                    powerSupply.PoEPresence.PropertyChanged -= POEPresence_PropertyChanged;
                    powerSupply.VMainsRms.PropertyChanged -= VMainsRms_PropertyChanged;
                }
            }
            StandbyHelper?.Dispose();
            disposeEnergySave();
            base.DisposeManagedResources();
        }
        /// <summary>
        /// Firmware version and IP are read again on each activation, besides being refreshed by
        /// OnModelAssigned and OnEntityPropertyChanged.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            setFwVersion();
            setIpAddress();
        }
        /// <summary>
        /// Order matters. The status helper is created first. Harmonica values are copied before
        /// handlers are attached, so the first event is a real change. Initial mains status and
        /// CanReboot are computed last, after every subscription is in place.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            StatusHelper = new AmplifierStatusHelper(Model);
            if (Model.Harmonica is HarmonicaBlock harmonica) {
                SupportsHarmonica = !harmonica.Restricted;
                IsHarmonicaEnabled = harmonica.IsEnabled.RemoteState;
                // Goes through the setter on purpose. The value equals the block's RemoteState, so
                // the setter raises the notification but sends no discovery request.
                IsHarmonicaDiscoveryEnabled = harmonica.IsDiscoveryEnabled.RemoteState;
                IsHarmonicaPresent = harmonica.IsPresent.RemoteState;
                IsHarmonicaUpdateEnabled = harmonica.IsUpdateEnabled.RemoteState;
                HarmonicaUpdatePercent = harmonica.UpdatePercent.RemoteState;
                // A null version becomes an empty string, which CanUpdateHarmonica and
                // ShowHarmonicaVersionRow treat as "unknown".
                HarmonicaCurrentVersion = harmonica.CurrentVersion.RemoteState ?? string.Empty;
                HarmonicaAvailableVersion = harmonica.AvailableVersion.RemoteState ?? string.Empty;
                harmonica.PropertyChanged += harmonica_PropertyChanged;
                harmonica.IsEnabled.PropertyChanged += harmonicaIsEnabled_PropertyChanged;
                harmonica.IsPresent.PropertyChanged += harmonicaIsPresent_PropertyChanged;
                harmonica.IsDiscoveryEnabled.PropertyChanged += harmonicaIsDiscoveryEnabled_PropertyChanged;
                harmonica.IsUpdateEnabled.PropertyChanged += harmonicaIsUpdateEnabled_PropertyChanged;
                harmonica.UpdatePercent.PropertyChanged += harmonicaUpdatePercent_PropertyChanged;
                harmonica.CurrentVersion.PropertyChanged += harmonicaCurrentVersion_PropertyChanged;
                harmonica.AvailableVersion.PropertyChanged += harmonicaAvailableVersion_PropertyChanged;
            } else {
                SupportsHarmonica = false;
                // Writes the field and notifies directly. With no Harmonica block the setter's
                // comparison would never match and it would try an HTTP request.
                m_isHarmonicaDiscoveryEnabled = false;
                NotifyOfPropertyChange(() => this.IsHarmonicaDiscoveryEnabled);
                IsHarmonicaEnabled = false;
                IsHarmonicaPresent = false;
                IsHarmonicaUpdateEnabled = false;
                HarmonicaUpdatePercent = 0;
                HarmonicaCurrentVersion = string.Empty;
                HarmonicaAvailableVersion = string.Empty;
            }
            setFwVersion();
            setIpAddress();
            // Model.General and Model.PowerSupply are dereferenced without checks from here on, so
            // an entity missing either block throws during assignment.
            LatencyKStyle = Model.General.LatencyCompensationType.EditableState == LatencyCompensationEnum.KStyle;
            Model.General.LatencyCompensationType.PropertyChanged += LatencyKStyle_PropertyChanged;
            Model.PowerSupply.VMainsPresence.PropertyChanged += MainsPresence_PropertyChanged;
            Model.PowerSupply.PoEPresence.PropertyChanged += POEPresence_PropertyChanged;
            // RMS voltage is only displayed by the base-power-config branch of UpdateMainsStatus,
            // which PoE models never reach, so only those models subscribe.
            if (Model.Model is DalroVio.Entities.ISupportBasePowerConfig && !(Model.Model is Interfaces.ISupportPoE)) {
                Model.PowerSupply.VMainsRms.PropertyChanged += VMainsRms_PropertyChanged;
            }

            StandbyHelper = new StandbyViewModelHelper(Model);
            initializeEnergySave();
            UpdateMainsStatus();
            UpdateCanReboot();
        }
        /// <summary>
        /// Called from the UI paths and from Reboot's worker task, so the CanReboot notification
        /// can be raised on that worker thread.
        /// </summary>
        protected void UpdateCanReboot() {
            CanReboot = (Model?.IsLinkActive ?? false) && !m_isSendingReboot;
        }
        /// <summary>
        /// Only Restricted is handled. The expression yields false when Model or Harmonica is null,
        /// because the lifted negation stays null and ?? supplies false.
        /// </summary>
        private void harmonica_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(Common.RestrictedBlock.Restricted): {
                    SupportsHarmonica = !Model?.Harmonica?.Restricted ?? false;
                } break;
            }
        }
        /// <summary>
        /// The new value is read from Model instead of from the sender, so a missing model or block
        /// maps to an empty string.
        /// </summary>
        private void harmonicaAvailableVersion_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<string>.RemoteState): {
                    HarmonicaAvailableVersion = Model?.Harmonica?.AvailableVersion.RemoteState ?? string.Empty;
                } break;
            }
        }
        private void harmonicaCurrentVersion_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<string>.RemoteState): {
                    HarmonicaCurrentVersion = Model?.Harmonica?.CurrentVersion.RemoteState ?? string.Empty;
                } break;
            }
        }
        /// <summary>
        /// Assigning the device's own value through the setter matches its RemoteState check, so a
        /// change reported by the device is shown without sending a request back.
        /// </summary>
        private void harmonicaIsDiscoveryEnabled_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState): {
                    IsHarmonicaDiscoveryEnabled = Model?.Harmonica?.IsDiscoveryEnabled.RemoteState ?? false;
                } break;
            }
        }
        private void harmonicaIsEnabled_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState): {
                    IsHarmonicaEnabled = Model?.Harmonica?.IsEnabled.RemoteState ?? false;
                } break;
            }
        }
        private void harmonicaIsPresent_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState): {
                    IsHarmonicaPresent = Model?.Harmonica?.IsPresent.RemoteState ?? false;
                } break;
            }
        }
        private void harmonicaIsUpdateEnabled_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState): {
                    IsHarmonicaUpdateEnabled = Model?.Harmonica?.IsUpdateEnabled.RemoteState ?? false;
                } break;
            }
        }
        /// <summary>
        /// nameof gives "RemoteState" whatever the type argument, so this case still matches the
        /// integer percent component. A missing block resets the percent to 0.
        /// </summary>
        private void harmonicaUpdatePercent_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState): {
                    HarmonicaUpdatePercent = Model?.Harmonica?.UpdatePercent.RemoteState ?? 0;
                } break;
            }
        }
        /// <summary>
        /// Reacts to EditableState, not RemoteState, so the check box follows pending local edits
        /// as well as accepted ones.
        /// </summary>
        private void LatencyKStyle_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.EditableComponent<LatencyCompensationEnum>.EditableState): {
                    LatencyKStyle = Model.General.LatencyCompensationType.EditableState == LatencyCompensationEnum.KStyle;
                } break;
            }
        }
        /// <summary>
        /// The mains text is rebuilt from scratch on every relevant change rather than patched.
        /// </summary>
        private void MainsPresence_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState):
                    UpdateMainsStatus();
                    break;
            }
        }
        /// <summary>
        /// CommunicationId changes refresh the IP, firmware changes refresh the version, and either
        /// link flag refreshes CanReboot and the mains text. The base handler runs after this
        /// class's own updates.
        /// </summary>
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(DalroVio.Entities.RemoteableEntity.CommunicationId): {
                    setIpAddress();
                } break;
                case nameof(DalroVio.Entities.RemoteableEntity.FirmwareVersion): {
                    setFwVersion();
                } break;
                case nameof(DalroVio.Entities.RemoteableEntity.IsLinked):
                case nameof(DalroVio.Entities.RemoteableEntity.IsLinkActive): {
                    UpdateCanReboot();
                    UpdateMainsStatus();
                } break;
            }
            base.OnEntityPropertyChanged(sender, e);
        }
        private void POEPresence_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<Common.Flexa.Enums.PoEType>.RemoteState):
                    UpdateMainsStatus();
                    break;
            }
        }
        /// <summary>
        /// Subscribed only for base-power-config models without PoE; see OnModelAssigned.
        /// </summary>
        private void VMainsRms_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<double>.RemoteState): {
                    UpdateMainsStatus();
                } break;
            }
        }
        /// <summary>
        /// Null and the empty-version text both yield a null FwVersion. IsFirmwareUpdated comes
        /// from the firmware update helper, and OnFirmwareVersionClicked uses it.
        /// </summary>
        private void setFwVersion() {
            FwVersion = Model.FirmwareVersion != null && Model.FirmwareVersion != DalroVio.Entities.Firmware.FirmwareVersion.Empty.ToString() ? Model.FirmwareVersion.ToString() : null;
            IsFirmwareUpdated = FirmwareUpdate.FirmwareUpdateHelper.IsFirmwareUpdated(Model);
        }
        /// <summary>
        /// PUT enables discovery and DELETE disables it, both on the same URL. On a non-success
        /// status the field is set back to the previous value and notified without going through
        /// the setter, so no second request is sent.
        /// </summary>
        private void setHarmonicaDiscoveryEnable(bool value) {
            HttpResponseMessage message = null;
            try {
                using var request = new HttpRequestMessage(value ? HttpMethod.Put : HttpMethod.Delete, $"http://{LanIpAddress}/cgi-bin/harmonica?action=discovery");
                message = httpClient().Send(request);
                if (!message.IsSuccessStatusCode) {
                    m_isHarmonicaDiscoveryEnabled = !value;
                    NotifyOfPropertyChange(nameof(IsHarmonicaDiscoveryEnabled));
                }
            } catch (Exception e) {
                e.LogAsError();
            } finally {
                message?.Dispose();
            }
        }
        private void setIpAddress()
        {
            if (Model != null && Model.CommunicationId != null)
            {
                string[] splittedCommunicationId = Model.CommunicationId.Split(new char[] { '_', ':' });
                if (splittedCommunicationId.Length == 4)
                {
                    this.LanIpAddress = splittedCommunicationId[2];
                }
            }
        }

        /// <summary>
        /// The first call builds the client from the model's local communication address, and later
        /// calls return the same instance, so a later address change does not rebuild it.
        /// </summary>
        private HttpClient httpClient() => m_httpClient ?? (m_httpClient = Utilities.HttpClientFactory.CreatePermissive(Model?.GetLocalCommunicationAddress()));

        #region Energy Save

        /// <summary>
        /// Pairs an output channel index with the energy-save module that serves it. IndexForUser
        /// is one-based, so index 0 shows as 1.
        /// </summary>
        public class EnergySaveChannelStatus {
            public int Index { get; }
            public int IndexForUser => Index + 1;
            public Blocks.EnergySaveModuleStatus Module { get; }
            public EnergySaveChannelStatus(int index, Blocks.EnergySaveModuleStatus module) {
                Index = index;
                Module = module;
            }
        }

        /// <summary>
        /// Created in initializeEnergySave with ScaleFactor 0.001; ActivationTime below gets 60.
        /// </summary>
        public ThresholdScaledViewModel ActivationThreshold { get; private set; }
        public ThresholdScaledViewModel ActivationTime { get; private set; }
        /// <summary>
        /// Null until initializeEnergySave completes. It stays null when Model or the EnergySave
        /// block is missing, and then the aggregates below are never computed.
        /// </summary>
        public IReadOnlyList<EnergySaveChannelStatus> EnergySaveChannels { get; private set; }
        public EnableViewModel EnergySaveEnable { get; private set; }
        private bool m_energySaveIsAnyActive;
        public bool EnergySaveIsAnyActive {
            get { return m_energySaveIsAnyActive; }
            private set {
                if (m_energySaveIsAnyActive == value) {
                    return;
                }
                m_energySaveIsAnyActive = value;
                NotifyOfPropertyChange(nameof(EnergySaveIsAnyActive));
            }
        }
        private bool m_energySaveIsAnyEnabled;
        public bool EnergySaveIsAnyEnabled {
            get { return m_energySaveIsAnyEnabled; }
            private set {
                if (m_energySaveIsAnyEnabled == value) {
                    return;
                }
                m_energySaveIsAnyEnabled = value;
                NotifyOfPropertyChange(nameof(EnergySaveIsAnyEnabled));
            }
        }
        /// <summary>
        /// Set once during initialization and raises no notification, like the Supports flags that
        /// follow.
        /// </summary>
        public string EnergySaveWarning { get; private set; }
        public EnableViewModel FilterEnable { get; private set; }
        public FrequencyViewModel FilterFrequency { get; private set; }
        public bool SupportsEnergySave { get; private set; }
        public bool SupportsDisplayMode { get; private set; }
        public bool SupportsEnergySaveSwEnable { get; private set; }

        /// <summary>
        /// Any module's Active change recomputes the aggregate across all channels.
        /// </summary>
        private void EnergySaveActive_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState): {
                    updateEnergySaveIsActive();
                } break;
            }
        }
        /// <summary>
        /// Any module's Enabled change recomputes the aggregate across all channels.
        /// </summary>
        private void EnergySaveEnabled_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(DalroVio.Entities.Components.Base.RemoteComponent<bool>.RemoteState): {
                    updateEnergySaveIsEnabled();
                } break;
            }
        }
        /// <summary>
        /// Disposes the child view models and detaches the module handlers per channel. Channels
        /// can share a module, but initialization keeps only one subscription per module, so the
        /// repeated removals leave nothing attached.
        /// </summary>
        private void disposeEnergySave() {
            ActivationThreshold?.Dispose();
            ActivationTime?.Dispose();
            FilterEnable?.Dispose();
            FilterFrequency?.Dispose();
            EnergySaveEnable?.Dispose();
            if (EnergySaveChannels != null) {
                foreach (var channel in EnergySaveChannels) {
                    channel.Module.Enabled.PropertyChanged -= EnergySaveEnabled_PropertyChanged;
                    channel.Module.Active.PropertyChanged -= EnergySaveActive_PropertyChanged;
                }
            }
        }
        /// <summary>
        /// The capability flags are set before the EnergySave null check, so they reflect the model
        /// even when the block is absent. The remaining steps build the scaled threshold view
        /// models, the per-channel module list and the warning text, then compute both aggregates
        /// once.
        /// </summary>
        private void initializeEnergySave() {
            Flexa flexa = Model;
            if (flexa == null) {
                return;
            }
            SupportsEnergySave = flexa.Model is DalroVio.Entities.ISupportEnergySave;
            SupportsDisplayMode = flexa.Model is DalroVio.Entities.Interfaces.ISupportDisplayMode;
            SupportsEnergySaveSwEnable = flexa.Model is DalroVio.Entities.Interfaces.ISupportEnergySaveSwEnable;
            Blocks.EnergySave energySave = flexa.General.EnergySave;
            if (energySave == null) {
                return;
            }
            ActivationThreshold = ViewModelManager.GetViewModel<ThresholdScaledViewModel>(energySave.ActivationThreshold);
            ActivationThreshold.ScaleFactor = 0.001;
            ActivationTime = ViewModelManager.GetViewModel<ThresholdScaledViewModel>(energySave.ActivationTime);
            ActivationTime.ScaleFactor = 60;
            FilterEnable = ViewModelManager.GetViewModel<EnableViewModel>(energySave.FilterEnable);
            FilterFrequency = ViewModelManager.GetViewModel<FrequencyViewModel>(energySave.FilterFrequency);
            EnergySaveEnable = ViewModelManager.GetViewModel<EnableViewModel>(energySave.EnergySaveEnable);
            List<EnergySaveChannelStatus> channels = new List<EnergySaveChannelStatus>();
            // Channels map to modules two at a time through i / 2, so channels 0 and 1 use module
            // 0 and channels 2 and 3 use module 1. If no module has that index the first module is
            // used, and an empty module list leaves no channels.
            for (int i = 0; i < flexa.NumberOfOutputChannels; i++) {
                Blocks.EnergySaveModuleStatus module = energySave.ModulesStatus.Find(x => x.GlobalIndex == i / 2)
                                                       ?? energySave.ModulesStatus.FirstOrDefault();
                if (module == null) {
                    continue;
                }
                // Removing before adding keeps exactly one handler per module even though two
                // channels usually share it.
                module.Enabled.PropertyChanged -= EnergySaveEnabled_PropertyChanged;
                module.Enabled.PropertyChanged += EnergySaveEnabled_PropertyChanged;
                module.Active.PropertyChanged -= EnergySaveActive_PropertyChanged;
                module.Active.PropertyChanged += EnergySaveActive_PropertyChanged;
                channels.Add(new EnergySaveChannelStatus(i, module));
            }
            EnergySaveChannels = channels.AsReadOnly();
            // Dip-switch models get a warning built from their switch position. The multi-module
            // text is chosen for ISupportMultiEnergySave, and any other model gets an empty
            // warning.
            if (flexa.Model is DalroVio.Entities.IHaveDipswitches hasDipswitches) {
                string value = Localization.TextKeysFlexa.EnergySaveDipSwitchPosition(hasDipswitches.DipswitchPosition).GetString();
                TextKey key = flexa.Model is DalroVio.Entities.ISupportMultiEnergySave ? Localization.TextKeysFlexa.EnergySaveMultiModuleStatusWarning : Localization.TextKeysFlexa.EnergySaveModuleStatusWarning;
                EnergySaveWarning = string.Format(key.GetString(), value);
            } else {
                EnergySaveWarning = string.Empty;
            }
            updateEnergySaveIsActive();
            updateEnergySaveIsEnabled();
        }
        /// <summary>
        /// True when at least one channel's module reports Active; an empty channel list gives
        /// false.
        /// </summary>
        private void updateEnergySaveIsActive() {
            EnergySaveIsAnyActive = EnergySaveChannels.Any(x => x.Module.Active.RemoteState);
        }
        /// <summary>
        /// True when at least one channel's module reports Enabled; an empty channel list gives
        /// false.
        /// </summary>
        private void updateEnergySaveIsEnabled() {
            EnergySaveIsAnyEnabled = EnergySaveChannels.Any(x => x.Module.Enabled.RemoteState);
        }

        #endregion

        #region DebugFunctionalities

        /// <summary>
        /// Trims the value and doubles any inner quote. The result is wrapped in quotes when it
        /// holds a comma, newline, apostrophe, backslash, semicolon or quote. Example: say "hi"
        /// becomes "say ""hi""" with outer quotes added. Null stays null, and plain text such as "
        /// abc " returns as abc.
        /// </summary>
        private static string AddQuote(string val) {
            if (val == null) {
                return null;
            }
            val = val.Trim();
            if (val.Contains("\"")) {
                val = val.Replace("\"", "\"\"");
            }
            if (val.Contains(",") || val.Contains("\n") || val.Contains("'") || val.Contains("\\") || val.Contains(";") || val.Contains("\"")) {
                return @"""" + val + @"""";
            }
            return val;
        }
        /// <summary>
        /// Flattens a status registry into dotted keys, each mapped to C# source text that builds a
        /// PresetValue. Recursive calls share dic and their own filtered results are discarded.
        /// Only the outermost call returns the filter, which keeps the keys listed in
        /// OTHER_PROPERTIES or HEADER_PROPERTIES.
        /// </summary>
        private static Dictionary<string, string> printDictionary(Dictionary<string, object> values, Dictionary<string, string> dic = null, string parentNamespaces = null) {
            if (dic == null) {
                dic = new Dictionary<string, string>();
            }
            foreach (var (key, value) in values) {
                string name = key;
                var val = value;
                // Keys join with dots and a leading dot is trimmed: parent null and key "gain"
                // give "gain", while parent "speaker" gives "speaker.gain".
                var namespaces = (parentNamespaces + "." + name).TrimStart('.');
                // A nested status recurses instead of producing an entry. Its Id is appended when
                // it differs from the key under which it was stored.
                if (val is DalroVio.Entities.BaseStatus baseStatus && baseStatus.Registry != null) {
                    if (name != baseStatus.Id) {
                        namespaces += "." + baseStatus.Id;
                    }
                    printDictionary(baseStatus.Registry, dic, parentNamespaces: namespaces ?? "");
                    continue;
                }
                if (val is List<DalroVio.Entities.BaseStatus> baseStatusList) {
                    foreach (DalroVio.Entities.BaseStatus baseStatus2 in baseStatusList) {
                        printDictionary(baseStatus2.Registry, dic, $"{namespaces}.{baseStatus2.Id}");
                    }
                    continue;
                }
                string nativeType = "Null";
                string typeValue = $"{val}";
                if (val != null) {
                    nativeType = val.GetType().ToString();
                    // Value encodings: a double list becomes a "new double[] { ... }" literal
                    // built from its JSON text, an enum becomes its numeric byte value, and a
                    // snap-info list becomes space-separated 1/0 flags typed as string.
                    if (val is List<double> dblArray) {
                        nativeType = "DoubleList";
                        typeValue = "new double[] { " + Newtonsoft.Json.JsonConvert.SerializeObject(dblArray).Trim('[', ']').Trim() + " }";
                    }
                    if (val is Enum enm) {
                        typeValue = Convert.ToByte(enm).ToString();
                        nativeType = typeof(byte).ToString();
                    }
                    if (val is List<Audio.Windows.Status.SpeakerSnapInfo> snapInfo) {
                        typeValue = string.Join(' ', snapInfo.Select(i => i.IsSnappableAndEnabled ? 1 : 0));
                        nativeType = typeof(string).ToString();
                    }
                }
                // String-typed values go through AddQuote and are then wrapped in quotes, so the
                // entry reads as a string literal.
                if (nativeType == typeof(string).ToString()) {
                    typeValue = "\"" + AddQuote(typeValue) + "\"";
                }
                dic[namespaces ?? ""] = $"new PresetValue<NativeValueType>(NativeValueType.{nativeType}, {typeValue})";
            }
            Dictionary<string, string> dictionary = new();
            foreach (var (key, value) in dic) {
                if (SpeakerPreset.SpeakerV2Common.OTHER_PROPERTIES.Contains(key) || SpeakerPreset.SpeakerV2Common.HEADER_PROPERTIES.Contains(key)) {
                    dictionary.Add(key, value);
                }
            }
            return dictionary;
        }
        /// <summary>
        /// Opens the GPIO debug window for the current model; the window manager decides how it is
        /// hosted.
        /// </summary>
        public void DebugGpio() {
            IWindowManagerEx windowManager = IoC.Get<IWindowManagerEx>();
            windowManager.ShowViewFromViewModel(null, new GpioDebugViewModel(Model), null, null, true);
        }
        /// <summary>
        /// Runs on a task started with StartNewSingle. It lists the ways that have SpeakerMates,
        /// lets the user pick one way, checks that every SpeakerMate on it is initialized and idle,
        /// then sends one firmware file to them, grouped by amplifier and updated in parallel.
        /// </summary>
        public void UpdateSpeakerMateFirmware() {
            Task.Factory.StartNewSingle(() => {
                // Each entry keeps the way's user index and its SpeakerMates; ways with none are
                // dropped so they get no card.
                var ways = Model.Ways.Select(x => (x.GlobalIndexForUser, x.SpeakerMates.ToList())).Where(x => x.Item2.Count > 0).ToList();
                if (ways.Count == 0) {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "The are no SpeakerMates discovered", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    return;
                }
                var cards = new List<DalroVio.MVVM.Windows.CardedMessageBox.CardedMessageBoxCard>();
                foreach (var (wayId, _) in ways) {
                    // The card's result value is the user index as text, which the lookup below
                    // compares against GlobalIndexForUser.ToString().
                    cards.Add(new DalroVio.MVVM.Windows.CardedMessageBox.CardedMessageBoxCard($"Way {wayId}", Images.ImagesLibrary.Temperature, null, wayId.ToString()));
                }
                var selection = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox("Choose ways", "Choose the ways where the firmware update will be broadcasted.", null, cards);
                if (selection.Canceled) {
                    return;
                }
                var selectedModels = ways.First(x => x.GlobalIndexForUser.ToString() == selection.Result).Item2;
                if (selectedModels.Count == 0) {
                    return;
                }
                if (selectedModels.Any(x => !x.IsInitialized)) {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "Some SpeakerMates are not initialized, wait the initialization end and try again.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    return;
                }
                if (selectedModels.Any(x => x.IsInitializing || x.IsUpdating)) {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "Some SpeakerMates are busy, wait the operation to end and try again.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    return;
                }
                SelectPathDialog.SelectedPathDialogResult result =
                    IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(this, new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.SelectSingle) {
                        Title = "Select SpeakerMate firmware",
                        Filter = "Firmware file|*.bin"
                    });
                if (result.WasCanceled) {
                    return;
                }
                try {
                    string filePath = result.Paths.FirstOrDefault();
                    if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath)) {
                        return;
                    }
                    byte[] fwBytes = System.IO.File.ReadAllBytes(filePath);
                    bool failed = false;
                    // Each amplifier receives only its own SpeakerMates and is awaited through
                    // Result inside the parallel loop. A false from any group sets failed, and
                    // branches only ever write true.
                    Parallel.ForEach(selectedModels.GroupBy(x => x.Amplifier), toUpdate => {
                        if (!toUpdate.Key.UpdateSpeakerMates(toUpdate.ToList(), fwBytes).Result) {
                            failed = true;
                        }
                    });
                    if (failed) {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "Some SpeakerMates failed to update, try again.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    }
                } catch (Exception e) {
                    e.LogAsError();
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "Error during firmware update: " + e.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }
            });
        }
        /// <summary>
        /// Does nothing unless VersionHandler.IsDebug is true. The action is picked from the keys
        /// held down at the moment of the call. Several combinations can match at once and then run
        /// in the order written, and file output goes to a test folder under My Documents.
        /// </summary>
        public void TestCommand()
        {
            if (!DalroVio.Versioning.VersionHandler.IsDebug)
            {
                return;
            }
            Flexa flexa = Model;
            if (flexa == null)
            {
                return;
            }
            string modelId = flexa.Model.UniqueId;
            string testFolder = Path.Combine(DalroVio.Diagnostics.EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArmoniaTest");
            IO.Directory.Ensure(testFolder);

            bool magicExport =
                Keyboard.IsKeyDown(Key.C) && Keyboard.IsKeyDown(Key.F);
            bool magicCreateView =
                Keyboard.IsKeyDown(Key.C) && Keyboard.IsKeyDown(Key.S);
            bool magicCloudProject =
                Keyboard.IsKeyDown(Key.C) && Keyboard.IsKeyDown(Key.L);
            // Upload after building the library update needs C, L and U together; C and L alone
            // only build it.
            bool magicLoadDeviceKeyClicked = magicCloudProject && Keyboard.IsKeyDown(Key.U);
            bool magicComponentsReport =
                Keyboard.IsKeyDown(Key.C) && Keyboard.IsKeyDown(Key.R);
            bool magicToSWVersion =
                Keyboard.IsKeyDown(Key.T) && Keyboard.IsKeyDown(Key.E);
            bool magicLoadView =
                Keyboard.IsKeyDown(Key.T) && Keyboard.IsKeyDown(Key.M);
            bool magicNotification =
                Keyboard.IsKeyDown(Key.T) && Keyboard.IsKeyDown(Key.N);
            bool magicLoadDevice =
                Keyboard.IsKeyDown(Key.G) && Keyboard.IsKeyDown(Key.D);
            bool magicDesync =
                Keyboard.IsKeyDown(Key.T) && Keyboard.IsKeyDown(Key.K);
            bool magicSPStats = Keyboard.IsKeyDown(Key.E) && Keyboard.IsKeyDown(Key.S);
            bool magicDanteLink = Keyboard.IsKeyDown(Key.P) && Keyboard.IsKeyDown(Key.D);
            bool magicEntityInfo = Keyboard.IsKeyDown(Key.M) && Keyboard.IsKeyDown(Key.I);
            bool magicModelsJson = Keyboard.IsKeyDown(Key.M) && Keyboard.IsKeyDown(Key.G);
            bool magicReportClicked =
                Keyboard.IsKeyDown(Key.M) && Keyboard.IsKeyDown(Key.N);
            bool magicSpeakerKeyClicked =
                Keyboard.IsKeyDown(Key.G) && Keyboard.IsKeyDown(Key.S);
            if (magicSpeakerKeyClicked)
            {
                try
                {
                    // Imports a fixed speaker file, builds a Flexa command with fixed parameters
                    // and category A, B and flat C EQ curves, and sends it to one fixed remote
                    // entity. Outcomes go to the console, and any exception is swallowed.
                    Audio.Windows.Status.SpeakerV3Helper.Import(@"C:\Users\testuser\AppData\Roaming\Garsalin\ArmoniaPlus\SpeakersLibrary\SampleBrand\SampleBrand#Model#HP - Sample series.spk3", out var speakerConfig);
                    var command = Common.Flexa.Helpers.SpeakerV3ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(speakerConfig.SpeakerPreset, 2, new bool[] { false, false, false, true }, SpeakerPreset.SpeakerPresetFeatures.Flexa, false, 100.0, new Common.Flexa.Helpers.SpeakerV3ToFlexaCommandHelper.ManufacturerEQInfo {
                        MeqA = speakerConfig.CategoryA.CurvesFiles["03 boxes"].StatusPreset,
                        MeqAName = "03 boxes",
                        MeqB = speakerConfig.CategoryB.CurvesFiles["15 to 30 meters"].StatusPreset,
                        MeqBName = "15 to 30 meters",
                        MeqC = Common.Flexa.Helpers.SpeakerV3ToFlexaCommandHelper.GetFlatManufacturerEQ(),
                        MeqCName = "FLAT"
                    });
                    if (IoC.Get<Audio.Windows.IAudioPluginHost>().AudioSystem.CommunicationManager.GetRemoteEntity("D4|00076666", out var remoteEntity))
                    {
                        if (remoteEntity.ExecuteSyncLoginConditionedCommand(command, out var operation))
                        {
                            Console.WriteLine("Command sent!");
                            if (operation.HasReportReject(out var rejects))
                            {
                                Console.WriteLine($"Some operations have failed for reason: {rejects}");
                            }
                            else
                            {
                                Console.WriteLine("All operation suceeded");
                            }
                        }
                        else
                        {
                            Console.WriteLine("Invoke failed");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Writes a semicolon-separated CSV with a header row and one quoted row per Flexa
            // model: id, name, short name.
            if (magicReportClicked)
            {
                var reportModelNames = new StringBuilder();
                reportModelNames.AppendJoin(';', "Model ID", "Model name", "Model Short name");
                reportModelNames.AppendLine();
                var flexaModels = IoC.Get<Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.GetModels().OfType<FlexaBasedModel>();
                foreach (var flexaModel in flexaModels)
                {
                    reportModelNames.AppendJoin(';', AddQuote(flexaModel.UniqueId), AddQuote(flexaModel.Name), AddQuote(flexaModel.ShortName));
                    reportModelNames.AppendLine();
                }
                System.IO.File.WriteAllText(Path.Combine(testFolder, "ModelNames.csv"), reportModelNames.ToString());
            }
            // Runs only when the native library is loaded, so the call is skipped instead of
            // failing when it is absent.
            if (magicDanteLink && DalroVio.Wrapper.Audinate.DanteApiManager.IsNativeLibraryLoaded)
            {
                DalroVio.Wrapper.Audinate.DanteApiManager.Instance.Link("DEV-WORKSTATION", new DalroVio.Wrapper.Audinate.Models.DanteSubscription[] { new DalroVio.Wrapper.Audinate.Models.DanteSubscription(1u, "1@AMP-92b020") });
            }
            if (magicModelsJson)
            {
                Newtonsoft.Json.JsonConvert.SerializeObject(IoC.Get<Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.GetModels().OfType<FlexaBasedModel>().SelectWhere<FlexaBasedModel, object>(tryGetModelInfo).ToList(), Newtonsoft.Json.Formatting.Indented);
            }
            if (magicDesync) {
                Projects.Cloud.CloudProjectsManager.Istance.TestDesync(true);
            }
            if (magicNotification)
            {
                // Holding O as well sets the notification's final flag to true.
                bool notificationFlag = Keyboard.IsKeyDown(Key.O);
                IoC.Get<DalroVio.Entities.INotificationProvider>().ShowNotification("Zone settings removed", "The imported device was part of a different system, matrix settings managed by the previous system have been cleared", DalroVio.Entities.Enums.NotificationType.Warning, notificationFlag);
            }
            // Remote and editable lists leave out remoteable components, which get their own
            // section. Each section header shows its count.
            if (magicComponentsReport)
            {
                IList<string> remoteComponents = flexa.FindComponents<DalroVio.Entities.Components.IRemoteComponent>().Distinct().Where(x => !(x is DalroVio.Entities.Components.IRemoteableComponent)).Select(x => x.GetComponentPath()).AsList();
                IList<string> editableComponents = flexa.FindComponents<DalroVio.Entities.Components.IEditableComponent>().Distinct().Where(x => !(x is DalroVio.Entities.Components.IRemoteableComponent)).Select(x => x.GetComponentPath()).AsList();
                IList<string> remoteableComponents = flexa.FindComponents<DalroVio.Entities.Components.IRemoteableComponent>().Distinct().Select(x => x.GetComponentPath()).AsList();
                using (StreamWriter reportFile = File.CreateText(Path.Combine(testFolder, modelId + "_components.report")))
                {
                    reportFile.WriteLine("====================  REMOTE COMPONENTS       |   COUNT:{0}   ====================", remoteComponents.Count);
                    foreach (string componentPath in remoteComponents) {
                        reportFile.WriteLine(componentPath);
                    }
                    reportFile.WriteLine();
                    reportFile.WriteLine();
                    reportFile.WriteLine();
                    reportFile.WriteLine("====================  EDITABLE COMPONENTS     |   COUNT:{0}   ====================", editableComponents.Count);
                    foreach (string componentPath in editableComponents) {
                        reportFile.WriteLine(componentPath);
                    }
                    reportFile.WriteLine();
                    reportFile.WriteLine();
                    reportFile.WriteLine();
                    reportFile.WriteLine("====================  REMOTEABLE COMPONENTS   |   COUNT:{0}   ====================", remoteableComponents.Count);
                    foreach (string componentPath in remoteableComponents) {
                        reportFile.WriteLine(componentPath);
                    }
                }
            }
            if (magicExport)
            {
                string exportTest = Path.Combine(testFolder, $"{modelId}_test.fpspk");
                FaspkHelper.CreateFaspk(flexa, exportTest);
            }
            if (magicCreateView)
            {
                string scsvTest = Path.Combine(testFolder, $"{modelId}_test.csv");
                flexa.TryGenerateSnapshot(scsvTest);
            }
            if (magicCloudProject)
            {
                string cloudUpdate = Path.Combine(testFolder, $"{modelId}.zip");
                string libraryFolderPath = Path.Combine(testFolder, $"{modelId}Library");
                IO.Directory.Ensure(libraryFolderPath);
                // The reboot argument 10 and the upload run only when the library update was
                // created and U is also held.
                if (FaspkHelper.CreateLotoLibraryUpdate(flexa, libraryFolderPath, 7, cloudUpdate))
                {
                    if (magicLoadDeviceKeyClicked)
                    {
                        FaspkHelper.UploadFpspkLibraryUpdate(flexa, cloudUpdate);
                        HttpHelper.HttpReboot(flexa, 10);
                    }
                }
            }
            if (magicLoadView)
            {
                var magicStatement = $"Test";
                var magicDefinition = $"questa è una prova";
                var secondCard = new List<DalroVio.MVVM.Windows.CardedMessageBox.CardedMessageBoxCard>() {new DalroVio.MVVM.Windows.CardedMessageBox.CardedMessageBoxCard("Refresh", Images.ImagesLibrary.Refresh, "fa un refresh", "Refresh"), new DalroVio.MVVM.Windows.CardedMessageBox.CardedMessageBoxCard("Select", Images.ImagesLibrary.Select, "fa un Select", "Select") };
                IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(magicStatement, magicDefinition, null, secondCard);
            }
            // For each Flexa model, creates a throwaway entity, describes its remoteable
            // components by encoded path, nests them into a tree and writes one JSON file per
            // model. A model whose entity cannot be built, or whose file cannot be written, gets a
            // message box; the return inside the lambda only skips that model.
            if (magicLoadDevice)
            {
                IoC.Get<Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.GetModels().OfType<FlexaBasedModel>().ForEach(newModel =>
                {
                    Flexa newFlexaObject;
                    try
                    {
                        newFlexaObject = (Flexa)(newModel.CreateEntity());
                    }
                    catch (Exception)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null, $"Cannot create doc for {newModel.UniqueId}", "Doc Export", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null);
                        return;
                    }
                    Dictionary<string, object> repo = new Dictionary<string, object>();
                    var inputEqs = newFlexaObject.FindBlocks((b)=>b is InputEQ).OfType<InputEQ>();
                    Dictionary<string, int> repeats = new Dictionary<string, int>();
                    // Sums the maximum filter counts over the InputEQ layers, for example 4 and 6
                    // give 10. A low-shelf filter is added to the first layer to get a block path,
                    // which is encoded as the key of that repeat count.
                    foreach (InputEQ inputEq in inputEqs) {
                        List<Audio.Common.Equalizers.Layer> toCheck = inputEq.Layers.OfType<Audio.Common.Equalizers.Layer>().ToList();
                        int ba = toCheck.Sum(l=>l.MaxFiltersNumber);
                        if (ba > 0) {
                            var firstElemenet = toCheck.First().Add(Audio.Common.Filters.Enums.DualRaisedCosineShelfType.LowShelf);
                            repeats.Add(Common.Flexa.Helpers.ProtocolHelperV1.ToX8(firstElemenet.GetBlockPath(), out _), ba);
                        }
                    }
                    foreach (var component in newFlexaObject.FindComponents<DalroVio.Entities.Components.IRemoteableComponent>().ToList()) {
                        var aStateDetail = component.StateDetails;
                        var aComponentpath = component.GetComponentPath();
                        // Components whose path cannot be encoded come back null and are left out
                        // of the output.
                        var aencodedPath = Common.Flexa.Helpers.ProtocolHelperV1.ToX8(aComponentpath, out _);
                        if (aencodedPath != null) {
                            string valueType = "unknown";
                            object defaultValue = aStateDetail.Default;
                            bool shouldIncludeMultiValueMaths = true;
                            object min = null;
                            object max = null;
                            object minDecoded = null;
                            object maxDecoded = null;
                            Dictionary<string, object> enumeration = null;
                            // The type label comes from the default value's runtime type. A null
                            // default keeps "unknown".
                            if (aStateDetail.Default != null) {
                                var aType = aStateDetail.Default.GetType();
                                if (aType == typeof(float) || aType == typeof(double)) {
                                    valueType = "FLOAT";
                                } else if (aType == typeof(int)) {
                                    valueType = "INT";
                                } else if (aType == typeof(uint)) {
                                    valueType = "UINT";
                                } else if (aType == typeof(string)) {
                                    valueType = "STRING";
                                } else if (aType == typeof(bool)) {
                                    valueType = "BOOL";
                                } else if (aType == typeof(List<double>) || aType == typeof(List<float>)) {
                                    valueType = "FLOAT[]";
                                } else if (aType == typeof(List<int>)) {
                                    valueType = "INT[]";
                                } else if (aType == typeof(List<uint>)) {
                                    valueType = "UINT[]";
                                } else if (aType == typeof(List<string>)) {
                                    valueType = "STRING[]";
                                } else if (aType.IsEnum) {
                                    valueType = "ENUM";
                                } else if (aStateDetail.Default is Audio.Common.Interfaces.ISignalSource) {
                                    valueType = "ENUM";
                                    defaultValue = 0;
                                    shouldIncludeMultiValueMaths = false;
                                    enumeration = new Dictionary<string, object>();
                                    foreach (var aCurrentGroup in newFlexaObject.InputSource.SourceGroups) {
                                        foreach (var currentSource in aCurrentGroup.Sources) {
                                            enumeration.Add($"{aCurrentGroup.Description} {currentSource.GlobalIndexForUser}", currentSource.AbsoluteId);
                                        }
                                    }
                                } else {
                                    valueType = "UNKNOWN " + aType?.ToString();
                                }
                            }
                            if (aStateDetail is DalroVio.Entities.Components.Generic.IRangedStateDetails aRangedStateDetail) {
                                min = aRangedStateDetail.Minimum;
                                max = aRangedStateDetail.Maximum;
                            }
                            // For double components with a custom decoder, minDecoded and
                            // maxDecoded record the decoder name around the raw bounds as text,
                            // for example a decoder named F and minimum 0 give "F(0)". Default,
                            // min and max are then decoded in place.
                            if (shouldIncludeMultiValueMaths) {
                                if (component is DalroVio.Entities.Components.IEncodableEditableComponent aCodableComponent) {
                                    if (aCodableComponent is DalroVio.Entities.Components.Generic.IEncodableComponent<double> aDoubleComponent) {
                                        var valueDecoderRelative = aDoubleComponent.DecodeValue.Method.Name;
                                        if (valueDecoderRelative != "DefaultDecodeValue") {
                                            minDecoded = $"{valueDecoderRelative}({min})";
                                            maxDecoded = $"{valueDecoderRelative}({max})";
                                        }
                                    }
                                    if (defaultValue != null) {
                                        defaultValue = aCodableComponent.DecodeValue(defaultValue);
                                    }
                                    if (min != null) {
                                        min = aCodableComponent.DecodeValue(min);
                                    }
                                    if (max != null) {
                                        max = aCodableComponent.DecodeValue(max);
                                    }
                                }
                            }
                            // Ordinary enums list every name with its value, read from the default
                            // value's enum type.
                            if (valueType == "ENUM" && enumeration == null) {
                                var uType = aStateDetail.Default.GetType();
                                var uNames = Enum.GetNames(uType);
                                var uValues = Enum.GetValues(uType);
                                enumeration = new Dictionary<string, object>();
                                for (int i = 0; i < uNames.Length; i++) {
                                    enumeration.Add(uNames[i], uValues.GetValue(i));
                                }
                            }
                            // Float arrays store only their length, so an eight-element default
                            // becomes "FLOAT[8]".
                            if (valueType == "FLOAT[]") {
                                var aCount = (defaultValue as System.Collections.IList).Count;
                                defaultValue = "FLOAT[" + aCount + "]";
                            }
                            repo[aencodedPath] = new {
                                name = aComponentpath,
                                path = aencodedPath,
                                description = aencodedPath.Replace("/Device/Audio/Presets/Live/", "").Replace("/Device/Config/", "").Replace("/", " "),
                                type = valueType,
                                defaultValue,
                                min,
                                minDecoded,
                                maxDecoded,
                                max,
                                enumeration,
                            };
                        }
                    }
                    // Walks each encoded path segment by segment, creating nested dictionaries and
                    // placing the component entry at the final segment. aFullPath keeps a trailing
                    // slash, so "/Device/X/" is what gets matched against the repeat keys when
                    // that node is created.
                    Dictionary<string, object> tree = new Dictionary<string, object>();
                    foreach (var toEncode in repo.Keys) {
                        var pathSplitted = toEncode.Split('/');
                        var currentPointer = tree;
                        var aFullPath = "";
                        foreach (var preKey in pathSplitted) {
                            aFullPath += $"{preKey}/";
                            if (string.IsNullOrWhiteSpace(preKey)) {
                                continue;
                            }
                            if (preKey == pathSplitted.Last()) {
                                currentPointer[preKey] = repo[toEncode];
                                break;
                            }
                            if (!currentPointer.ContainsKey(preKey)) {
                                var fastPointer = new Dictionary<string, object>();
                                if (repeats.ContainsKey(aFullPath)) {
                                    fastPointer.Add("$$repeat", repeats[aFullPath]);
                                }
                                currentPointer[preKey] = fastPointer;
                            }
                            currentPointer = (Dictionary<string, object>)currentPointer[preKey];
                        }
                    }

                    try {
                        using (StreamWriter file = File.CreateText(@$"C:\projects\powersoftdocumentation\XSeries\blocks-{newModel.Name}.json")) {
                            // Null fields such as missing bounds or enumeration are omitted, and
                            // the output is indented.
                            Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, Formatting = Newtonsoft.Json.Formatting.Indented };
                            serializer.Serialize(file, tree);
                        }
                    } catch (Exception) {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null, $"Cannot create doc for {newModel.UniqueId}", "Doc Export", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null);
                    }
                });
            }
            if (magicEntityInfo)
            {
                IEnumerable<DalroVio.Entities.IEntityModel> entityModels = IoC.Get<Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.GetModels();
                StringBuilder entityInfos = new StringBuilder();
                foreach (DalroVio.Entities.IEntityModel entityModel in entityModels) {
                    // The first matching case wins, so the more specific model interfaces come
                    // before FlexaBasedModel, and anything unmatched is labelled "Amplifier".
                    string entityType = entityModel switch {
                        Audio.Entities.PhysicalEntities.ITouchPanelModel _ => "WMT",
                        Audio.Entities.PhysicalEntities.ILevelModel _ => "WMPLevel",
                        Audio.Entities.PhysicalEntities.ISourceSelectorModel _ => "WMPSource",
                        Audio.Entities.PhysicalEntities.ISceneSelectorModel _ => "WMPScene",
                        Audio.Entities.PhysicalEntities.ISysStandbyGpiModel _ => "WMPStandBy",
                        Audio.Entities.PhysicalEntities.IPrioritySourceGpiModel _ => "WMPPriorityInput",
                        Audio.Entities.PhysicalEntities.IViewHostStandaloneModel _ => "ViewsHost",
                        DalroVio.Entities.Interfaces.IRackModel _ => "Rack",
                        Audio.Entities.SourceEntities.ISourceModel _ => "Source",
                        DalroVio.Windows.Grouping.IGroupModel _ => "Group",
                        Audio.Entities.Zones.IZoneModel _ => "Zone",
                        DalroVio.Entities.Windows.Speakers.ISpeakerModel _ => "Speaker",
                        DalroVio.Entities.ActiveSpeakers.IActiveSpeakerModel _ => "ActiveSpeaker",
                        DalroVio.Entities.Interfaces.IImageModel _ => "Image",
                        Audio.Common.Windows.Interfaces.INoteModel _ => "Note",
                        Audio.Entities.PhysicalEntities.IVersoModel _ => "Verso",
                        FlexaBasedModel _ => "FlexaAmplifier",
                        _ => "Amplifier"
                    };
                    string maxCurrentDraw = "null";
                    if (entityModel is DalroVio.Entities.IProvideStateDetails stateDetailsProvider && stateDetailsProvider.TryGetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Audio.Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, out var currentDetails)) {
                        maxCurrentDraw = currentDetails.Default.ToString();
                    }
                    string numberOfOutputChannels = "null";
                    if (entityModel is DalroVio.Entities.Interfaces.IProvideNumberOfOutputChannels outputChannelsProvider) {
                        // Line-out ways are subtracted, so 8 outputs with 2 line-out ways report
                        // 6.
                        if (entityModel is Audio.Common.Interfaces.IHaveLineOutWays lineOutWays) {
                            numberOfOutputChannels = (outputChannelsProvider.NumberOfOutputChannels - lineOutWays.LineOutWaysIndexes.Count).ToString();
                        } else {
                            numberOfOutputChannels = outputChannelsProvider.NumberOfOutputChannels.ToString();
                        }
                    }
                    // Each model adds one C# dictionary-initializer entry built from its id, type
                    // label, brand, series, name, current draw and channel count.
                    entityInfos.Append($"{{\"{entityModel.UniqueId}\", new EntityInfo {{EntityType = EntityType.{entityType}, Brand = \"{entityModel.Manufacturer}\", Series = \"{entityModel.Category}\", ModelName = \"{entityModel.Name}\", MaxCurrentDraw = {maxCurrentDraw}, NumberOfOutputChannels = {numberOfOutputChannels} }} }},\n");
                }
            }
            // Writes one semicolon CSV row per speaker preset under three header rows. Rows with a
            // negative PresetType, non-configuration data or no path are skipped. The append order
            // below must follow the header columns, and the bare ';' appends are the empty spacer
            // columns.
            if (magicSPStats) {
                var s = IoC.Get<Audio.Windows.Interfaces.IProvideSpeakerPresetLibrary>().StatusLibrary.Select();
                using (StreamWriter logFile = File.CreateText(Path.Combine(testFolder, "SpeakerPresetStats.csv"))) {
                    logFile.WriteLine(";Preset details;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;Manufacturer EQ;;;;Speaker EQ;;;;;;EQ;;;;;;;Limiters;;;;;;;;;;;;;;;;;;;;;;Live Impedance;;Diagnostic;;;");
                    logFile.WriteLine(";;;;;;;;;;HiZ capable;;Way 1;;Way 2;;Way 3;;Way 4;;Way 5;;Way 6;;Way 7;;Way 8;;;Image;;Category A;Category B;Category C;;Custom FIR;HPF;Bi-Quads;LPF;;;Custom FIR;HPF;Bi-Quads;;LPF;;;RMS Limiter;;;;;Peak limiter;;;;;Clip Limiter;;;True Power;;;Current;;;Damping;;;Preset Curve;;Pilot Tone Generator;Pilot Tone Voltage Monitor;Pilot Tone Load Monitor;Nominal Impedance Detection");
                    logFile.WriteLine("Filename;Brand;Family;Model;Application;Preset notes;#Ways;Ways layout;pPreset type;Mezzo compatible;HiZ capable;HiZ Hi-Pass (Hz);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Speaker Type;Image;;Used (*);Used (*);Used (*);;Enabled;Enabled;#enabled filters;Enabled;Locking;;Enabled on how many ways?;Enabled on how many ways?;#enabled filters (min);#enabled filters (max);Enabled on how many ways?;Locking;;Enabled on 1 way at least?;Soft-knee enabled on 1 way at least?;Freq-shaping enabled on 1 way at least?(*);Locking;;Enabled on 1 way at least?;Soft-knee enabled on 1 way at least?;Freq-shaping enabled on 1 way at least?(*);Locking;;Enabled on 1 way at least?;Locking;;Enabled on 1 way at least?;Locking;;Enabled on 1 way at least?;Locking;;Enabled on 1 way at least?;Locking;;Included in 1 way at least? (*);;Enable (*);Enable (*);Enable (*);Enable (*)");
                    foreach (var row in s) {
                        if (row["PresetType"] is int aInt && aInt < 0) {
                            continue;
                        }
                        if (!(row["Data"] is Audio.Windows.RoutingLayout.SpeakerConfiguration config)) {
                            continue;
                        }
                        var fileName = Path.GetFileName(row["Path"] as string);
                        if (fileName == null) {
                            continue;
                        }
                        var presetDictionary = config.SpeakerPreset;
                        StringBuilder csvBuilder = new StringBuilder();
                        csvBuilder.Append(fileName);
                        csvBuilder.Append(';');
                        csvBuilder.Append(AddQuote(config.BrandName));
                        csvBuilder.Append(';');
                        csvBuilder.Append(AddQuote(config.FamilyName));
                        csvBuilder.Append(';');
                        csvBuilder.Append(AddQuote(config.ModelName));
                        csvBuilder.Append(';');
                        csvBuilder.Append(AddQuote(config.ApplicationName));
                        csvBuilder.Append(';');
                        csvBuilder.Append(AddQuote(config.Description));
                        csvBuilder.Append(';');
                        csvBuilder.Append(config.Ways.Count);
                        csvBuilder.Append(';');
                        csvBuilder.Append(config.Image.Division.ToString());
                        csvBuilder.Append(';');
                        csvBuilder.Append(config.PresetType switch {
                            "-2" => "User",
                            "-1" => "User",
                            "0" => "Community",
                            "1" => "Official",
                            "2" => "Garsalin",
                            _ => "Unknown"
                        });
                        csvBuilder.Append(';');
                        csvBuilder.Append(SpeakerPreset.SpeakerPresetCompatibilityHelper.Supports(config.RequiredFeatures, SpeakerPreset.SpeakerPresetFeatures.Mezzo));
                        csvBuilder.Append(';');
                        csvBuilder.Append(config.HiZCapable);
                        csvBuilder.Append(';');
                        if (config.HiZCapable) {
                            csvBuilder.Append(config.HPFilter);
                        } else {
                            csvBuilder.Append("N/A");
                        }
                        csvBuilder.Append(';');
                        // Always emits eight way slots of two columns each; for example 3 ways
                        // give three real pairs followed by five "N/A" pairs.
                        for (int i = 0; i < 8; i++) {
                            if (i < config.Ways.Count) {
                                var way = config.Ways[i];
                                csvBuilder.Append(way.RatedPower.Power);
                                csvBuilder.Append(';');
                                csvBuilder.Append(way.RatedPower.Impedance);
                                csvBuilder.Append(';');
                            } else {
                                csvBuilder.Append("N/A");
                                csvBuilder.Append(';');
                                csvBuilder.Append("N/A");
                                csvBuilder.Append(';');
                            }
                        }
                        csvBuilder.Append(config.SpeakerType.ToString());
                        csvBuilder.Append(';');
                        csvBuilder.Append(string.IsNullOrEmpty(config.Image.TempFilePath) ? "Standard" : "Custom");
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(config.CategoryA.CurvesFiles.Count > 0);
                        csvBuilder.Append(';');
                        csvBuilder.Append(config.CategoryB.CurvesFiles.Count > 0);
                        csvBuilder.Append(';');
                        csvBuilder.Append(config.CategoryC.CurvesFiles.Count > 0);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        // Pre-out EQ columns: filters 0 and 1 individually, the count of enabled
                        // filters 2 to 9, filter 10, and whether the EQ locking value is "2".
                        csvBuilder.Append(presetDictionary.IsValue("speaker.0.PreOut.lines.0.eq.layers.0.filters.0.enable", "1"));
                        csvBuilder.Append(';');
                        csvBuilder.Append(presetDictionary.IsValue("speaker.0.PreOut.lines.0.eq.layers.0.filters.1.enable", "1"));
                        csvBuilder.Append(';');
                        int totalValues = 0;
                        for (int filterId = 2; filterId <= 9; filterId++) {
                            if (presetDictionary.IsValue($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{filterId}.enable", "1")) {
                                totalValues++;
                            }
                        }
                        csvBuilder.Append(totalValues);
                        csvBuilder.Append(';');
                        csvBuilder.Append(presetDictionary.IsValue("speaker.0.PreOut.lines.0.eq.layers.0.filters.10.enable", "1"));
                        csvBuilder.Append(';');
                        csvBuilder.Append(presetDictionary.IsValue("speaker.0.PreOut.lines.0.eq.lockingstateLocking", "2"));
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        int howManyEnaledFilterMin1 = 0;
                        int howManyEnaledFilterMin2 = 0;
                        int howManyEnaledFilterMinValue = int.MaxValue;
                        int howManyEnaledFilterMaxValue = 0;
                        int howManyLockedFilters = 0;
                        int howManyLockedWaysRMSLimiter = 0;
                        bool RMSLimiteratLeastForAWay = false;
                        bool RMSLimiterSoftkneeatLeastForAWay = false;
                        bool RMSLimiterFreqShapingatLeastForAWay = false;
                        int howManyLockedWaysRMSLimiter2 = 0;
                        bool PeakLimiterAtLeastForAWay = false;
                        bool PeakLimiterSoftkneeatLeastForAWay = false;
                        bool PeakLimiterFreqShapingatLeastForAWay = false;
                        int howManyLockedWaysPeakLimiter = 0;
                        bool ClipLimiterAtLeastForAWay = false;
                        int howManyLockedWaysClipLimiter = 0;
                        bool PowerLimiterAtLeastForAWay = false;
                        int howManyLockedWaysPowerLimiter = 0;
                        bool CurrentLimiterAtLeastForAWay = false;
                        int howManyLockedWaysCurrentLimiter = 0;
                        bool DampingControlAtLeastForAWay = false;
                        int howManyLockedWaysDampingControl = 0;
                        bool LiveImpedanceAtLeastForAWay = false;
                        bool AtLeastForOneWay = false;
                        bool PilotToneAtLeastForAWay = false;
                        bool AnyLoadAtLeastForAWay = false;
                        bool LoadDetectAtLeastForAWay = false;
                        // Per-way checks feed two kinds of columns: counts of ways that match, and
                        // flags that become true once any way matches. Enabled filters 2 to 17
                        // give a minimum and maximum across ways, and with no ways the minimum
                        // stays at int.MaxValue.
                        for (int u = 0; u < config.Ways.Count; u++) {
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.eq.layers.0.filters.0.enable", "1")) {
                                howManyEnaledFilterMin1++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.eq.layers.0.filters.1.enable", "1")) {
                                howManyEnaledFilterMin2++;
                            }
                            totalValues = 0;
                            for (int filterId = 2; filterId <= 17; filterId++) {
                                if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.eq.layers.0.filters.{filterId}.enable", "1")) {
                                    totalValues++;
                                }
                            }
                            if (totalValues < howManyEnaledFilterMinValue) {
                                howManyEnaledFilterMinValue = totalValues;
                            }
                            if (totalValues > howManyEnaledFilterMaxValue) {
                                howManyEnaledFilterMaxValue = totalValues;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.eq.layers.0.filters.18.enable", "1")) {
                                howManyLockedFilters++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.eq.lockingstateLocking", "2")) {
                                howManyLockedWaysRMSLimiter++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.voltagelimiter.enable", "1")) {
                                RMSLimiteratLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.voltagelimiter.softknee.enable", "1")) {
                                RMSLimiterSoftkneeatLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.voltagelimiter.eq.layers.0.filters.0.enable", "1") ||
                                presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.voltagelimiter.eq.layers.0.filters.1.enable", "1")) {
                                RMSLimiterFreqShapingatLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.voltagelimiter.lockingstateLocking", "2")) {
                                howManyLockedWaysRMSLimiter2++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.peaklimiter.enable", "1")) {
                                PeakLimiterAtLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.peaklimiter.softknee.enable", "1")) {
                                PeakLimiterSoftkneeatLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.peaklimiter.eq.layers.0.filters.0.enable", "1") ||
                                presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.peaklimiter.eq.layers.0.filters.1.enable", "1")) {
                                PeakLimiterFreqShapingatLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.peaklimiter.lockingstateLocking", "2")) {
                                howManyLockedWaysPeakLimiter++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.cliplimiter.enable", "1")) {
                                ClipLimiterAtLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.cliplimiter.lockingstateLocking", "2")) {
                                howManyLockedWaysClipLimiter++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.powerlimiter.enable", "1")) {
                                PowerLimiterAtLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.powerlimiter.lockingstateLocking", "2")) {
                                howManyLockedWaysPowerLimiter++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.currentlimiter.enable", "1")) {
                                CurrentLimiterAtLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.currentlimiter.lockingstateLocking", "2")) {
                                howManyLockedWaysCurrentLimiter++;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.dampingcontrol.enable", "1")) {
                                DampingControlAtLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.dampingcontrol.lockingstateLocking", "2")) {
                                howManyLockedWaysDampingControl++;
                            }
                            // The reference magnitude is a space-separated list, and any value
                            // other than "-1" marks live impedance as present.
                            if (presetDictionary.TryGetValue($"speaker.0.WaysStauses.ways.{u}.liveimpedance.RefMagnitude", out string curveValues)) {
                                if (curveValues.Split(' ').Any(x => x != "-1")) {
                                    LiveImpedanceAtLeastForAWay = true;
                                }
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.pilottonegenerator.enable", "1")) {
                                AtLeastForOneWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.pilottone.enable", "1")) {
                                PilotToneAtLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.loadmonitor.enable", "1")) {
                                AnyLoadAtLeastForAWay = true;
                            }
                            if (presetDictionary.IsValue($"speaker.0.WaysStauses.ways.{u}.loaddetect.enable", "1")) {
                                LoadDetectAtLeastForAWay = true;
                            }
                        }
                        csvBuilder.Append(howManyEnaledFilterMin1);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyEnaledFilterMin2);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyEnaledFilterMinValue);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyEnaledFilterMaxValue);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedFilters);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedWaysRMSLimiter);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(RMSLimiteratLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(RMSLimiterSoftkneeatLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(RMSLimiterFreqShapingatLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedWaysRMSLimiter2);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(PeakLimiterAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(PeakLimiterSoftkneeatLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(PeakLimiterFreqShapingatLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedWaysPeakLimiter);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(ClipLimiterAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedWaysClipLimiter);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(PowerLimiterAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedWaysPowerLimiter);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(CurrentLimiterAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedWaysCurrentLimiter);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(DampingControlAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(howManyLockedWaysDampingControl);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(LiveImpedanceAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(';');
                        csvBuilder.Append(AtLeastForOneWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(PilotToneAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(AnyLoadAtLeastForAWay);
                        csvBuilder.Append(';');
                        csvBuilder.Append(LoadDetectAtLeastForAWay);
                        csvBuilder.Append(';');
                        logFile.WriteLine(csvBuilder.ToString());
                    }
                }
            }
            // Runs last, after every other selected action has finished, and throws on purpose.
            if (magicToSWVersion) {
                throw new Exception("Test armonia exception");
            }
        }
        /// <summary>
        /// Returns false for models whose BaseModelId differs from their own id, so only base
        /// models are described. Each capability becomes a bool taken from the interfaces the model
        /// implements. AnalogSources is true unless the model limits analog sources to zero.
        /// </summary>
        private static bool tryGetModelInfo(FlexaBasedModel currentModel, out object result) {
            if (currentModel is DalroVio.Entities.Interfaces.IProvideBaseModelId baseModel && baseModel.BaseModelId != currentModel.UniqueId) {
                result = null;
                return false;
            }
            result = new {
                Id = currentModel.UniqueId,
                Inputs = currentModel.NumberOfInputChannels,
                Outputs = currentModel.NumberOfOutputChannels,
                DanteSource = currentModel is DalroVio.Entities.ISupportDanteSource,
                Aes67Source = currentModel is DalroVio.Entities.Interfaces.ISupportAes67Source,
                Aes3 = currentModel is DalroVio.Entities.ISupportAES3,
                UsbSources = currentModel is DalroVio.Entities.Interfaces.ISupportUSBSources,
                AnalogSources = !(currentModel is DalroVio.Entities.ILimitedAnalogSources limitedAnalog) || limitedAnalog.AnalogAvailableSources > 0,
                DanteRoute = currentModel is DalroVio.Entities.ISupportDanteRoute,
                Aes67Route = currentModel is DalroVio.Entities.Interfaces.ISupportAes67Route
            };
            return true;
        }
        /// <summary>
        /// Never throws: a non-success status, a failed write or any exception all give false, and
        /// a partly written file is deleted. The server's file name, prefixed and sanitized, is
        /// used when present; otherwise a prefix-plus-GUID name is generated.
        /// </summary>
        private static async Task<bool> download(HttpClient client, string uri, string directory, string namePrefix) {
            string fileName = null;
            try {
                HttpResponseMessage response = await client.BeginDownload(uri);
                if (!response.IsSuccessStatusCode) {
                    return false;
                }
                response.TryGetFileInfos(out fileName, out string mediaType);
                if (string.IsNullOrWhiteSpace(fileName)) {
                    // Only text/plain responses get an extension when the server gives no name;
                    // other media types are saved without one.
                    string ext = mediaType == "text/plain" ? ".log" : "";
                    string filePath = IO.Path.FindFreeFilePath(directory, $"{namePrefix}{Guid.NewGuid():N}", ext);
                    // Having no free path throws, and the catch below turns that into false.
                    fileName = filePath ?? throw new Exception("Can't find a free file path");
                } else {
                    fileName = Path.Combine(directory, IO.Path.EnsureValidFileName($"{namePrefix}{fileName}"));
                }
                if (!await response.DownloadFile(fileName)) {
                    File.Delete(fileName);
                    return false;
                }
                return true;
            } catch (Exception) {
                if (!string.IsNullOrEmpty(fileName)) {
                    IO.File.TryDelete(fileName);
                }
                return false;
            }
        }
        #endregion

    }
}
