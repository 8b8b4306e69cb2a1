/*
 * Presents and edits the general status of one amplifier model: firmware version, LAN address and
 * web link, Wi-Fi settings, standby and latency compensation mode, plus a log download and a
 * debug-only command. OnModelAssigned copies the model's current values into the view-model
 * properties, then subscribes to the model components' PropertyChanged events so that later remote
 * changes flow back into those properties. DisposeManagedResources removes the same subscriptions.
 * The Standby and LatencyKStyle setters also write to the model, and the equality guard in every
 * setter stops the write-back and the change event from feeding each other forever. DownloadBtn
 * fetches two log files over HTTP from the LAN address and zips them, while TestCommand runs
 * developer tools chosen by the keys held down when it is invoked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Resources;
using DalroVio.Audio.Common.Windows.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Protocols.Flexa;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.CloudProjects;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows.ActiveSpeakers;
using DalroVio.Entities.Windows.Interfaces;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.Network.Abstraction;
using DalroVio.Security;
using DalroVio.Versioning;
using DalroVio.Windows;
using DalroVio.Windows.Dialogs;
using Directory = DalroVio.IO.Directory;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// Exported through MEF, so other parts can import it by its concrete type.
    /// </summary>
    [Export]
    public class SystemInfoGeneralViewModel : EntityViewModelBase
    {
        public static string Description = "General";


        /// <summary>
        /// Backing fields for the notifying properties below. Each setter compares against its
        /// field and returns early on an equal value, so assigning the same value raises no
        /// PropertyChanged and, for Standby and LatencyKStyle, sends nothing to the model.
        /// </summary>
        private string m_FwVersion;
        private string m_lanIpAddress;
        private bool m_latencyKStyle;
        private int m_selectedItem;
        private bool m_StandBy;
        private string m_wifiChannel;
        private WifiFrequency m_wifiSelectedFrequency;
        private string m_wifiSsid;
        private bool m_downloading;


        public SystemInfoGeneralViewModel()
        {
            // The link exists from construction, before any address is known. LanIpAddress later
            // rewrites its Url in place rather than replacing the object, so this property never
            // changes after the constructor and needs no notification.
            WebAppLink = new WebLink(string.Empty);
        }

        public WebLink WebAppLink { get; private set; }

        /// <summary>
        /// Text shown for the firmware; setFwVersion fills it with the model's version string, or
        /// "-" when the model reports none.
        /// </summary>
        public string FwVersion
        {
            get { return m_FwVersion; }
            set
            {
                if (m_FwVersion == value) return;

                m_FwVersion = value;
                NotifyOfPropertyChange(() => FwVersion);
            }
        }

        public string LanIpAddress
        {
            get { return m_lanIpAddress; }
            set
            {
                if (m_lanIpAddress != value)
                {
                    m_lanIpAddress = value;
                    WebAppLink.Url = $"http://{value}";
                    NotifyOfPropertyChange(() => LanIpAddress);
                }
            }
        }

        /// <summary>
        /// True while DownloadBtn runs between the accepted save dialog and the finished zip;
        /// DownloadBtn refuses to start a second download while it is set.
        /// </summary>
        public bool Downloading
        {
            get
            {
                return m_downloading;
            }
            set
            {
                if (value != m_downloading)
                {
                    m_downloading = value;
                    NotifyOfPropertyChange(() => Downloading);
                }
            }
        }


        /// <summary>
        /// Plain auto-property without change notification; OnModelAssigned assigns it a fixed
        /// address once.
        /// </summary>
        public string WifiIpAddress { get; set; }

        /// <summary>
        /// Mirrors the model's Wi-Fi frequency RemoteState. Only OnModelAssigned and
        /// WifiFrequency_PropertyChanged assign it, so nothing here writes a frequency back to the
        /// device.
        /// </summary>
        public WifiFrequency WifiSelectedFrequency
        {
            get { return m_wifiSelectedFrequency; }
            set
            {
                if (value != m_wifiSelectedFrequency)
                {
                    m_wifiSelectedFrequency = value;
                    NotifyOfPropertyChange(() => WifiSelectedFrequency);
                }
            }
        }

        /// <summary>
        /// Like WifiChannel below, this mirrors a remote value one way, from device to screen; the
        /// channel is kept as text because its model value is converted with ToString.
        /// </summary>
        public string WifiSSID
        {
            get { return m_wifiSsid; }
            set
            {
                if (m_wifiSsid != value)
                {
                    m_wifiSsid = value;
                    NotifyOfPropertyChange(() => WifiSSID);
                }
            }
        }

        public string WifiChannel
        {
            get { return m_wifiChannel; }
            set
            {
                if (m_wifiChannel != value)
                {
                    m_wifiChannel = value;
                    NotifyOfPropertyChange(() => WifiChannel);
                }
            }
        }

        public string WifiFrequency { get; set; }

        /// <summary>
        /// Unlike the Wi-Fi properties, this one goes both ways: a change from the UI writes
        /// DecodedEditableState on the model, and Standby_PropertyChanged copies the model's value
        /// back. The echo carries the same value, the guard stops it, and the cycle ends after one
        /// round.
        /// </summary>
        public bool Standby
        {
            get
            {
                return m_StandBy;
            }
            set
            {
                if (value != m_StandBy)
                {
                    m_StandBy = value;
                    // send the value to the amplifier
                    Model.General.Activation.DecodedEditableState = value;
                    NotifyOfPropertyChange(() => Standby);
                }
            }
        }

        /// <summary>
        /// Shows the latency compensation enum as a bool: true means Kstyle and false means
        /// Standard. Any other enum value the model might hold also reads as false.
        /// </summary>
        public bool LatencyKStyle
        {
            get
            {
                return m_latencyKStyle;
            }
            set
            {
                if (m_latencyKStyle != value)
                {
                    m_latencyKStyle = value;
                    // Writing the model raises its EditableState change, and
                    // LatencyKStyle_PropertyChanged assigns the same bool back, which the guard
                    // above ignores.
                    Model.General.LatencyCompensationType.EditableState = (m_latencyKStyle ? LatencyCompensationEnum.Kstyle : LatencyCompensationEnum.Standard);
                    NotifyOfPropertyChange(() => LatencyKStyle);
                }
            }
        }

        /// <summary>
        /// Evaluated through the access manager on every read with the arguments shown; nothing is
        /// cached, so a change in access rights shows up the next time a binding reads it.
        /// </summary>
        public bool EnableLatencyKStyle => AccessManager.Instance.Check("ARMONIA.DEVICES.XSERIES.LATENCY", 2, "");

        public int SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if (m_selectedItem != value)
                {
                    m_selectedItem = value;
                    NotifyOfPropertyChange(nameof(SelectedItem));
                }
            }
        }

        public bool? DialogResult { get; set; }


        /// <summary>
        /// Each handler below reacts only when the named member changes. nameof yields just the
        /// final identifier, e.g. "RemoteState", so any other property change on the same component
        /// is ignored.
        /// </summary>
        private void WifiFrequency_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.Networking.WifiFrequency.RemoteState))
                WifiSelectedFrequency = Model.Networking.WifiFrequency.RemoteState;
        }

        private void WifiChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.Networking.WifiChannel.RemoteState))
                WifiChannel = Model.Networking.WifiChannel.RemoteState.ToString();
        }

        private void WifiSsid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.Networking.WifiSsid.RemoteState))
                WifiSSID = Model.Networking.WifiSsid.RemoteState;
        }



        /// <summary>
        /// Converts the model's enum back to the bool form; the LatencyKStyle setter then pushes it
        /// to the model only if it differs from the current field.
        /// </summary>
        private void LatencyKStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.General.LatencyCompensationType.EditableState))
                LatencyKStyle = Model.General.LatencyCompensationType.EditableState == LatencyCompensationEnum.Kstyle;
        }

        /// <summary>
        /// Listens for EditableState but reads DecodedEditableState, so the decoded value is
        /// refreshed whenever the raw editable state changes.
        /// </summary>
        private void Standby_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.General.Activation.EditableState))
                Standby = Model.General.Activation.DecodedEditableState;
        }


        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // CommunicationId and FirmwareVersion changes refresh the derived address and version
            // text. The base handler still runs afterwards for every property, these two included.
            if (e.PropertyName == nameof(Model.CommunicationId)) setIpAddress();
            else if (e.PropertyName == nameof(Model.FirmwareVersion)) setFwVersion();

            base.OnEntityPropertyChanged(sender, e);
        }

        private void setFwVersion()
        {
            // A null firmware version becomes "-", so the screen always has text to show.
            FwVersion = Model.FirmwareVersion != null ? Model.FirmwareVersion.ToString() : "-";
        }

        private void setIpAddress()
        {
            // Both Model and CommunicationId may be null when this runs from activation or a
            // property change, so each is checked before splitting.
            if (Model != null)
            {
                if (Model.CommunicationId != null)
                {
                    var splitEntityId = Model.CommunicationId.Split('_', ':');
                    if (splitEntityId.Length == 4)
                    {
                        LanIpAddress = splitEntityId[2];
                    }
                }
            }
        }


        /// <summary>
        /// Undoes every subscription made in OnModelAssigned. A handler left attached would keep
        /// this view model referenced by the model components and keep updating it after disposal.
        /// When no model was assigned, the cast yields null and only the base cleanup runs.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            var m = (Flexa)Model;

            if (m != null)
            {
                var networking = m.Networking;
                if (networking != null)
                {
                    // Each removal must match an addition in OnModelAssigned; adding a new
                    // subscription there means adding its removal here.
                    networking.WifiChannel.PropertyChanged -= WifiChannel_PropertyChanged;
                    networking.WifiFrequency.PropertyChanged -= this.WifiFrequency_PropertyChanged;
                    networking.WifiSsid.PropertyChanged -= this.WifiSsid_PropertyChanged;                    
                }

                var general = m.General;
                if (general != null)
                {
                    general.LatencyCompensationType.PropertyChanged -= this.LatencyKStyle_PropertyChanged;
                    general.Activation.PropertyChanged -= this.Standby_PropertyChanged;
                }
            }

            // Base cleanup runs last, after all handlers are detached.
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Activation refreshes the firmware and address text from the model, after the base
        /// activation has run.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            setFwVersion();
            setIpAddress();
        }

        /// <summary>
        /// Order matters here. Current values are read first, so the screen starts populated, and
        /// the handlers are attached afterwards to pick up later changes. Standby and LatencyKStyle
        /// are assigned through their setters, which write the same value back to the model when it
        /// differs from the field's initial false.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            setFwVersion();
            setIpAddress();

            // RemoteState holds what the device last reported; the channel is converted to text
            // for display.
            WifiChannel = Model.Networking.WifiChannel.RemoteState.ToString();
            WifiSSID = Model.Networking.WifiSsid.RemoteState;
            WifiSelectedFrequency = Model.Networking.WifiFrequency.RemoteState;

            // The Wi-Fi address is a fixed text, not read from the model.
            WifiIpAddress = "192.168.0.1";

            Model.Networking.WifiChannel.PropertyChanged += WifiChannel_PropertyChanged;
            Model.Networking.WifiFrequency.PropertyChanged += this.WifiFrequency_PropertyChanged;
            Model.Networking.WifiSsid.PropertyChanged += this.WifiSsid_PropertyChanged;
            Standby = Model.General.Activation.DecodedEditableState;
            LatencyKStyle = Model.General.LatencyCompensationType.EditableState == LatencyCompensationEnum.Kstyle;
            Model.General.LatencyCompensationType.PropertyChanged += this.LatencyKStyle_PropertyChanged;
            Model.General.Activation.PropertyChanged += this.Standby_PropertyChanged;            
        }

        /// <summary>
        /// Returns false without doing anything when a download is already running, no LAN address
        /// is known, or the user cancels the save dialog; otherwise it returns true once the zip is
        /// written. The two downloads fail independently: a failed one deletes its partial file,
        /// and the zip holds whatever succeeded, possibly nothing.
        /// </summary>
        public async Task<bool> DownloadBtn()
        {
            if (Downloading || m_lanIpAddress == null) return false;

            var dialog = new SaveFileDialog { Filter = "Zip Files|*.zip" };
            // The default file name comes from the current time: underscores are stripped and only
            // the first 12 characters are kept. Remove throws if the stripped text is shorter than
            // 12.
            string n = DateTime.Now.ToFileNameString();
            n = n.Replace("_", string.Empty);
            n = n.Remove(12);
            dialog.FileName = n;
            bool? res = dialog.ShowDialog();
            if (!res.HasValue || !res.Value) return false;
            Downloading = true;
            // A fresh temp folder per call keeps the two downloads apart from any other files,
            // since the whole folder is zipped afterwards.
            string tempFolder = TempManager.GetUniqueTempFolder();
            string tempLogZip = Path.Combine(tempFolder, n + ".log");
            string tempErrZip = Path.Combine(tempFolder, n + ".err");
            // One WebClient serves both downloads in turn; the second starts only after the first
            // has finished or failed.
            using (var client = new WebClient())
            {
                try
                {
                    await client.DownloadFileTaskAsync("http://" + m_lanIpAddress + "/log", tempLogZip);
                }
                catch
                {
                    // The catch swallows any failure, and deleting the partial file keeps a broken
                    // download out of the zip. File.Delete does not throw when the file is
                    // missing.
                    File.Delete(tempLogZip);
                }
                try
                {
                    await client.DownloadFileTaskAsync("http://" + m_lanIpAddress + "/logfault", tempErrZip);
                }
                catch
                {
                    File.Delete(tempErrZip);
                }
            }

            // The zip is built only after both downloads have finished.
            FastZip fastZip = new FastZip();
            // With recurse off and an empty filter, every file directly in the temp folder goes
            // into the zip at the path chosen in the dialog.
            fastZip.CreateZip(dialog.FileName, tempFolder, false, string.Empty);
            Downloading = false;
            // Downloading is cleared before the temp folder and its contents are removed.
            Directory.TryDelete(tempFolder, true);
            return true;
        }

        #region testCommands

        //debug data generator
        public void TestCommand()
        {
            // Developer tool that does nothing outside debug builds or without a model. Each key
            // held down when it is invoked switches on one action, several keys combine, and the
            // actions run in the fixed order of the blocks below. Output files go to a fixed
            // folder under the user's Documents.
            if (!VersionHandler.IsDebug) return;
            Flexa flexaModel = this.Model;
            if (flexaModel == null) return;
            // Per-device output files are prefixed with this unique id, so repeated runs for the
            // same device overwrite earlier files.
            string tmpUniqueId = flexaModel.Model.UniqueId;
            string destinationPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), @"ArmoniaTest");
            Directory.Ensure(destinationPath);

            // Keys are sampled once, here, so releasing them while the actions run changes
            // nothing.
            var keyPressedDumpEntityInFpspk = Keyboard.IsKeyDown(Key.F);
            var keyPressedDumpEntityInCsv = Keyboard.IsKeyDown(Key.S);
            var keyPressedCreateLibrary = Keyboard.IsKeyDown(Key.L);
            // U only counts together with L; it extends the library build with an upload and a
            // reboot.
            var keyPressedAlsoUpdateCommandMatrix = keyPressedCreateLibrary && Keyboard.IsKeyDown(Key.U);
            var keyPressedDisableExceptionIntercept = Keyboard.IsKeyDown(Key.E);
            var keyPressedCreateComponentsReport = Keyboard.IsKeyDown(Key.C);
            var keyPressedDisplayNotification = Keyboard.IsKeyDown(Key.M);
            var keyPressedRemoveRoutingLayoutZoneSettings = Keyboard.IsKeyDown(Key.N);
            var keyPressedExportDocumentation = Keyboard.IsKeyDown(Key.D);
            var keyPressedForceS4ChangesAtOnce = Keyboard.IsKeyDown(Key.K);
            var keyPressedSpeakerPresetStats = Keyboard.IsKeyDown(Key.P);
            var keyPressedDumpEntityInfo = Keyboard.IsKeyDown(Key.H);

            // K asks the cloud projects manager to run its desync test with true.
            if (keyPressedForceS4ChangesAtOnce)
                CloudProjectsManager.Istance.TestDesync(true);

            if (keyPressedRemoveRoutingLayoutZoneSettings)
            {
                // With N held, O decides the last argument of the notification call; the title and
                // message text are fixed.
                var remote = Keyboard.IsKeyDown(Key.O);
                IoC.Get<INotificationProvider>().ShowNotification("Zone settings removed", "The imported device was part of a different system, matrix settings managed by the previous system have been cleared", NotificationType.Info, remote);
            }
            // Writes three lists of component paths, each with duplicates removed by Distinct.
            // Remote and editable components exclude remoteable ones, so a remoteable component
            // appears only in the third list.
            if (keyPressedCreateComponentsReport)
            {
                var AllComponents = flexaModel.FindComponents<IComponent>().Distinct().Select(x => x.GetComponentPath()).AsList();

                var RemoteComponents = flexaModel.FindComponents<IRemoteComponent>().Distinct().Where(x => (x is IRemoteableComponent) == false).Select(x => x.GetComponentPath()).AsList();

                var EditableComponents = flexaModel.FindComponents<IEditableComponent>().Distinct().Where(x => (x is IRemoteableComponent) == false).Select(x => x.GetComponentPath()).AsList();

                var Remoteablecomponents = flexaModel.FindComponents<IRemoteableComponent>().Distinct().Select(x => x.GetComponentPath()).AsList();

                // File.CreateText replaces any earlier report for the same device. Each section
                // header carries the list's count, followed by one path per line and three blank
                // lines as a separator.
                using (StreamWriter file = File.CreateText(Path.Combine(destinationPath, tmpUniqueId + "_components.report")))
                {
                    file.WriteLine("====================  REMOTE COMPONENTS       |   COUNT:{0}   ====================", RemoteComponents.Count);
                    foreach (var comp in RemoteComponents)
                    {
                        file.WriteLine(comp);
                    }
                    file.WriteLine();
                    file.WriteLine();
                    file.WriteLine();

                    file.WriteLine("====================  EDITABLE COMPONENTS     |   COUNT:{0}   ====================", EditableComponents.Count);

                    foreach (var comp in EditableComponents)
                    {
                        file.WriteLine(comp);
                    }
                    file.WriteLine();
                    file.WriteLine();
                    file.WriteLine();

                    file.WriteLine("====================  REMOTEABLE COMPONENTS   |   COUNT:{0}   ====================", Remoteablecomponents.Count);

                    foreach (var comp in Remoteablecomponents)
                    {
                        file.WriteLine(comp);
                    }
                }



            }

            // F writes the entity through FaspkHelper.CreateFaspk into a file named after the
            // unique id.
            if (keyPressedDumpEntityInFpspk)
            {
                string pathName = System.IO.Path.Combine(destinationPath, tmpUniqueId + "_test.fpspk");
                FaspkHelper.CreateFaspk(flexaModel, pathName);
            }

            // S asks the entity for a CSV snapshot; the Try form leaves any failure to that
            // method.
            if (keyPressedDumpEntityInCsv)
            {
                string fileName = System.IO.Path.Combine(destinationPath, tmpUniqueId + "_test.csv");
                flexaModel.TryGenerateSnapshot(fileName);
            }

            // L fills a content folder and zips it to zipPath with the arguments shown.
            if (keyPressedCreateLibrary)
            {
                string zipPath = Path.Combine(destinationPath, tmpUniqueId + ".zip");
                string content = Path.Combine(destinationPath, tmpUniqueId + "Library");
                Directory.Ensure(content);

                // Upload and reboot happen only when the build returns true and U was also held;
                // with L alone, only the zip is produced.
                if (FaspkHelper.CreateLotoLibraryUpdate(flexaModel, content, 7, zipPath) && keyPressedAlsoUpdateCommandMatrix) //Force update command matrix        
                {
                    FaspkHelper.UploadFpspkLibraryUpdate(flexaModel, zipPath);
                    HttpHelper.HttpReboot(flexaModel, 10);
                }
            }

            // M shows a two-card message box with fixed texts; which card is chosen is not used.
            if (keyPressedDisplayNotification)
            {
                var buttons = new List<CardedMessageBoxCard> {
                    new CardedMessageBoxCard("Refresh",Images.Refresh, "fa un refresh", "Refresh"),
                    new CardedMessageBoxCard("Select",Images.Select, "fa un Select", "Select"),
                };

                var title = "Test";
                var message = "questa è una prova";


                IoC.Get<IWindowManagerEx>()
                        .ShowCardedMessageBox(
                            title,
                            message,
                            buttons
                            );
            }

            // D writes one JSON document per Flexa-based model, describing every remoteable
            // parameter as a tree keyed by path segments.
            if (keyPressedExportDocumentation)
            {
                // Models come from the plugin host's model manager, not from this view model's
                // entity, so one run covers every Flexa-based model that is known.
                IoC.Get<IAudioPluginHost>().AudioSystem.ModelManager.GetModels().OfType<FlexaBasedModel>().ForEach(newModel =>
                {
                    Flexa docEntity;
                    try
                    {
                        // A fresh entity is created for each model so its components and defaults
                        // can be inspected.
                        docEntity = (Flexa)newModel.CreateEntity(null);
                    }
                    catch (Exception)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "Cannot create doc for " + newModel.UniqueId, "Doc Export", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null, null);
                        // A model whose entity cannot be created is reported and skipped; return
                        // leaves only this lambda, so ForEach continues with the next model.
                        return;
                    }

                    var parameters = new Dictionary<string, object>();
                    // First pass over the input EQs: a filter path is recorded together with its
                    // filter capacity, so the tree can mark that node as repeated.
                    var inputEqs = docEntity.FindBlocks(b => b is InputEQ).OfType<InputEQ>();
                    var repeats = new Dictionary<string, int>();
                    foreach (var inputEq in inputEqs)
                    {
                        var layers = inputEq.Layers.OfType<Layer>().ToList();
                        // Capacity is summed over all layers; e.g. two layers with
                        // MaxFiltersNumber 8 and 4 give a repeat count of 12, and a total of 0
                        // records nothing.
                        int filtersCount = layers.Sum(l => l.MaxFiltersNumber);
                        if (filtersCount > 0)
                        {
                            // One Custom filter is added to the first layer, and its block path,
                            // converted by ProtocolHelperV1.ToX8, becomes the repeat key.
                            // Dictionary.Add throws if two input EQs give the same path.
                            var filter = layers.First().Add(DualRaisedCosineShelfType.Custom);
                            repeats.Add(ProtocolHelperV1.ToX8(filter.GetBlockPath()), filtersCount);
                        }
                    }

                    // Second pass: every remoteable component whose path converts to a non-null
                    // value becomes one parameter entry; a null converted path skips the
                    // component.
                    foreach (var component in docEntity.FindComponents<IRemoteableComponent>().ToList())
                    {
                        var stateDetails = component.StateDetails;
                        string componentPath = component.GetComponentPath();
                        string parameterPath = ProtocolHelperV1.ToX8(componentPath);
                        if (parameterPath != null)
                        {
                            string typeName = "unknown";
                            // Each description starts from the raw default, the "unknown" type and
                            // decoding on; the branches below may replace any of these.
                            object defaultValue = stateDetails.Default;
                            bool decode = true;
                            object minimum = null;
                            object maximum = null;
                            object minimumFormula = null;
                            object maximumFormula = null;
                            Dictionary<string, object> values = null;

                            if (stateDetails.Default != null)
                            {
                                // The type name follows the runtime type of the default. Float and
                                // double both map to FLOAT, the list types map to the array names
                                // and any enum maps to ENUM. A null default leaves "unknown", and
                                // an unmatched type is written as UNKNOWN followed by its type
                                // name.
                                var valueType = stateDetails.Default.GetType();
                                if (valueType == typeof(float) || valueType == typeof(double))
                                    typeName = "FLOAT";
                                else if (valueType == typeof(int))
                                    typeName = "INT";
                                else if (valueType == typeof(uint))
                                    typeName = "UINT";
                                else if (valueType == typeof(string))
                                    typeName = "STRING";
                                else if (valueType == typeof(bool))
                                    typeName = "BOOL";
                                else if (valueType == typeof(List<double>) || valueType == typeof(List<float>))
                                    typeName = "FLOAT[]";
                                else if (valueType == typeof(List<int>))
                                    typeName = "INT[]";
                                else if (valueType == typeof(List<uint>))
                                    typeName = "UINT[]";
                                else if (valueType == typeof(List<string>))
                                    typeName = "STRING[]";
                                else if (valueType.IsEnum)
                                    typeName = "ENUM";
                                else if (stateDetails.Default is ISignalSource)
                                {
                                    // A signal-source default is described as an enum of the
                                    // entity's input sources. The default becomes 0, and decoding
                                    // is switched off because the values are absolute ids rather
                                    // than encoded numbers.
                                    typeName = "ENUM";
                                    defaultValue = 0;
                                    decode = false;
                                    values = new Dictionary<string, object>();
                                    foreach (ISignalSourceGroup sourceGroup in docEntity.InputSource.SourceGroups)
                                    {
                                        foreach (GenericSignalSource source in sourceGroup.Sources)
                                        {
                                            // Each label is the group description, a space and the
                                            // source's user-facing index; e.g. group G with index
                                            // 3 gives "G 3", mapped to the source's AbsoluteId. A
                                            // repeated label makes Add throw.
                                            values.Add(sourceGroup.Description + " " + source.GlobalIndexForUser.ToString(), source.AbsoluteId);
                                        }
                                    }
                                }
                                else
                                    typeName = "UNKNOWN " + valueType;
                            }

                            // Ranged details supply raw bounds. Otherwise the bounds stay null and
                            // are left out of the JSON, because the serializer ignores nulls.
                            if (stateDetails is IRangedStateDetails rangedDetails)
                            {
                                minimum = rangedDetails.Minimum;
                                maximum = rangedDetails.Maximum;
                            }

                            // Values are decoded only for encodable components, and never for the
                            // signal-source case.
                            if (decode && component is IEncodableEditableComponent encodable)
                            {
                                if (encodable is IEncodableComponent<double> doubleEncodable)
                                {
                                    // For double encoders whose decoder is not DefaultDecodeValue,
                                    // formulas are built from the decoder's method name and the
                                    // still-raw bounds; e.g. a decoder named Foo with minimum 0
                                    // gives "Foo(0)". They must be formatted before the bounds are
                                    // decoded below.
                                    string decoderName = doubleEncodable.DecodeValue.Method.Name;
                                    if (decoderName != "DefaultDecodeValue")
                                    {
                                        minimumFormula = string.Format("{0}({1})", decoderName, minimum);
                                        maximumFormula = string.Format("{0}({1})", decoderName, maximum);
                                    }
                                }
                                // Default, minimum and maximum are each passed through the
                                // component's DecodeValue, but only when present.
                                if (defaultValue != null)
                                    defaultValue = encodable.DecodeValue(defaultValue);
                                if (minimum != null)
                                    minimum = encodable.DecodeValue(minimum);
                                if (maximum != null)
                                    maximum = encodable.DecodeValue(maximum);
                            }

                            // Plain enums without a prebuilt map get one built from the enum type:
                            // each name is paired by index with its value. The signal-source case
                            // already filled values and is skipped.
                            if (typeName == "ENUM" && values == null)
                            {
                                var enumType = stateDetails.Default.GetType();
                                string[] enumNames = Enum.GetNames(enumType);
                                Array enumValues = Enum.GetValues(enumType);
                                values = new Dictionary<string, object>();
                                for (int n = 0; n < enumNames.Length; n++)
                                {
                                    values.Add(enumNames[n], enumValues.GetValue(n));
                                }
                            }

                            // Float arrays are summarised by their size; e.g. a default list of 16
                            // values becomes "FLOAT[16]".
                            if (typeName == "FLOAT[]")
                                defaultValue = "FLOAT[" + (defaultValue as IList).Count.ToString() + "]";

                            // Entries are anonymous objects keyed by converted path, so a later
                            // component with the same path replaces the earlier one. Name drops
                            // the two known prefixes and turns slashes into spaces; e.g.
                            // /Device/Config/Net/Mode becomes "Net Mode".
                            parameters[parameterPath] = new
                            {
                                ComponentPath = componentPath,
                                Path = parameterPath,
                                Name = parameterPath.Replace("/Device/Audio/Presets/Live/", "").Replace("/Device/Config/", "").Replace("/", " "),
                                Type = typeName,
                                Default = defaultValue,
                                Min = minimum,
                                MinFormula = minimumFormula,
                                MaxFormula = maximumFormula,
                                Max = maximum,
                                Values = values
                            };
                        }
                    }

                    // Builds a nested dictionary from the path segments. Empty segments, such as
                    // the one before a leading slash, are skipped; the last segment holds the
                    // parameter entry, and every earlier segment becomes a child dictionary
                    // created on first use.
                    var tree = new Dictionary<string, object>();
                    foreach (string key in parameters.Keys)
                    {
                        string[] parts = key.Split('/');
                        var node = tree;
                        string partialPath = "";
                        foreach (string part in parts)
                        {
                            // partialPath keeps every segment, empty ones included, each followed
                            // by a slash; for /A/B/C it grows as /, /A/, /A/B/ and so on. This is
                            // the form compared with the repeat keys.
                            partialPath = partialPath + part + "/";
                            if (string.IsNullOrWhiteSpace(part))
                                continue;

                            // The final segment is matched by value; it receives the parameter
                            // entry and ends the walk for this key.
                            if (part == parts.Last())
                            {
                                node[part] = parameters[key];
                                break;
                            }

                            if (!node.ContainsKey(part))
                            {
                                var child = new Dictionary<string, object>();
                                // A node whose accumulated path matches a recorded input EQ filter
                                // path gets a $$repeat entry holding the filter capacity. This
                                // only happens when the node is first created.
                                if (repeats.ContainsKey(partialPath))
                                    child.Add("$$repeat", repeats[partialPath]);
                                node[part] = child;
                            }
                            // The walk then descends into the child that was just created or
                            // already existed.
                            node = (Dictionary<string, object>)node[part];
                        }
                    }

                    // Output goes to a fixed absolute path named after the model. Any failure
                    // while creating or writing the file is reported for that model, and the
                    // export goes on with the next one.
                    try
                    {
                        using (StreamWriter file = File.CreateText("C:\\projects\\powersoftdocumentation\\XSeries\\blocks-" + newModel.Name + ".json"))
                        {
                            // Null fields, such as missing bounds or formulas, are dropped from
                            // the JSON, and the output is indented.
                            new JsonSerializer { NullValueHandling = NullValueHandling.Ignore, Formatting = Formatting.Indented }.Serialize(file, tree);
                        }
                    }
                    catch (Exception)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "Cannot create doc for " + newModel.UniqueId, "Doc Export", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null, null);
                    }
                });
            }

            // H classifies every known model and formats one initializer-style line per model into
            // the StringBuilder x.
            if (keyPressedDumpEntityInfo)
            {

                IEnumerable<IEntityModel> allEntities = IoC.Get<IAudioPluginHost>().AudioSystem.ModelManager.GetModels();

                StringBuilder x = new StringBuilder();
                foreach (var entity in allEntities)
                {
                    // The checks run in this order and the first match wins, so a model
                    // implementing several interfaces gets the earliest label. FlexaBasedModel is
                    // tried near the end, and anything left over is labelled Amplifier.
                    string type = string.Empty;
                    if (entity is ITouchPanelModel)
                        type = "WMT";
                    else if (entity is ILevelModel)
                        type = "WMPLevel";
                    else if (entity is ISourceSelectorModel)
                        type = "WMPSource";
                    else if (entity is ISceneSelectorModel)
                        type = "WMPScene";
                    else if (entity is ISysStandbyGpiModel)
                        type = "WMPStandBy";
                    else if (entity is IViewHostStandaloneModel)
                        type = "ViewsHost";
                    else if (entity is IRackModel)
                        type = "Rack";
                    else if (entity is ISourceModel)
                        type = "Source";
                    else if (entity is IGroupModel)
                        type = "Group";
                    else if (entity is IZoneModel)
                        type = "Zone";
                    else if (entity is ISpeakerModel)
                        type = "Speaker";
                    else if (entity is IActiveSpeakerModel)
                        type = "ActiveSpeaker";
                    else if (entity is IImageModel)
                        type = "Image";
                    else if (entity is INoteModel)
                        type = "Note";
                    else if (entity is IVersoModel)
                        type = "Verso";
                    else if (entity is FlexaBasedModel)
                        type = "FlexaAmplifier";
                    else
                        type = "Amplifier";

                    // Both maxInA and channels fall back to the text null when the model does not
                    // provide the information.
                    string maxInA = "null";
                    IProvideStateDetails stateDetails = entity as IProvideStateDetails;

                    if (stateDetails != null)
                    {
                        // The maximum mains current is the default of the state details registered
                        // for MaxMainsCurrentStateDescriptor, if the model provides them.
                        if (stateDetails.TryGetStateDetails(MaxMainsCurrentStateDescriptor.Instance, out NumericalChangeableStateDetails mainsLoad))
                        {
                            var val = mainsLoad.Default;
                            maxInA = val.ToString();
                        }
                    }

                    string channels = "null";
                    var provideNumberOfChannels = entity as IProvideNumberOfOutputChannels;
                    if (provideNumberOfChannels != null)
                    {
                        var haveLineOutWays = entity as IHaveLineOutWays;

                        if (haveLineOutWays != null)
                        {
                            // For example, 8 output channels with 2 line-out way indexes give 6.
                            var v = provideNumberOfChannels.NumberOfOutputChannels - haveLineOutWays.LineOutWaysIndexes.Count;  //remove lineout from ouput ways
                            channels = v.ToString();
                        }
                        else
                        {

                            var v = provideNumberOfChannels.NumberOfOutputChannels;
                            channels = v.ToString();
                        }


                    }

                    // Each line has the form {"id", new EntityInfo {...} }, followed by a comma
                    // and a newline; the id, manufacturer, category and name are inserted as
                    // given.
                    x.Append("{\"" + entity.UniqueId + "\", new EntityInfo {EntityType = EntityType." + type + ", Brand = \"" + entity.Manufacturer + "\", Series = \"" + entity.Category + "\", ModelName = \"" + entity.Name + "\", MaxCurrentDraw = " + maxInA + ", NumberOfOutputChannels = " + channels + " } },\n");
                }
            }


            // P writes one CSV row per preset in the speaker preset library, separated by
            // semicolons, under three header lines that name sections, subsections and columns.
            if (keyPressedSpeakerPresetStats)
            {



                // Preset rows come from the status library of the IProvideSpeakerPresetLibrary
                // resolved through IoC.
                var current = IoC.Get<DalroVio.Audio.Windows.Interfaces.IProvideSpeakerPresetLibrary>().StatusLibrary.Select();

                using (StreamWriter file = System.IO.File.CreateText(Path.Combine(destinationPath, "SpeakerPresetStats.csv")))
                {

                    // Header cells must line up with the fields appended per row below. Adding or
                    // moving a column means editing both the header strings and the append
                    // sequence, including the empty cells used as section spacers.
                    file.WriteLine(";Preset details;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;Manufacturer EQ;;;;Speaker EQ;;;;;;EQ;;;;;;;Limiters;;;;;;;;;;;;;;;;;;;;;;Live Impedance;;Diagnostic;;;");
                    file.WriteLine(";;;;;;;;;;HiZ capable;;Way 1;;Way 2;;Way 3;;Way 4;;Way 5;;Way 6;;Way 7;;Way 8;;;Image;;Category A;Category B;Category C;;Custom FIR;HPF;Bi-Quads;LPF;;;Custom FIR;HPF;Bi-Quads;;LPF;;;RMS Limiter;;;;;Peak limiter;;;;;Clip Limiter;;;True Power;;;Current;;;Damping;;;Preset Curve;;Pilot Tone Generator;Pilot Tone Voltage Monitor;Pilot Tone Load Monitor;Nominal Impedance Detection");
                    file.WriteLine($"Filename;Brand;Family;Model;Application;Preset notes;#Ways;Ways layout;pPreset type;Mezzo compatible;HiZ capable;HiZ Hi-Pass (Hz);" +
                        $"Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);" +
                        $"Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);Rated power (W);Rated imp. (Ohm);" +
                        $"Speaker Type;Image;;Used (*);Used (*);Used (*);;Enabled;Enabled;#enabled filters;Enabled;Locking;;Enabled on how many ways?;Enabled on how many ways?;" +
                        $"#enabled filters (min);#enabled filters (max);Enabled on how many ways?;Locking;;Enabled on 1 way at least?;Soft-knee enabled on 1 way at least?;Freq-shaping enabled on 1 way at least?(*);" +
                        $"Locking;;Enabled on 1 way at least?;Soft-knee enabled on 1 way at least?;Freq-shaping enabled on 1 way at least?(*);" +
                        $"Locking;;Enabled on 1 way at least?;Locking;;Enabled on 1 way at least?;Locking;;Enabled on 1 way at least?;Locking;;Enabled on 1 way at least?;Locking;;Included in 1 way at least? (*);" +
                        $";Enable (*);Enable (*);Enable (*);Enable (*)");

                    // Rows with a negative PresetType are skipped. A missing or non-int PresetType
                    // gives null, the comparison with 0 is then false, and the row is kept.
                    foreach (DataRow row in current)
                    {
                        //PresetType -2	User
                        //PresetType -1	User
                        //PresetType 0	Community
                        //PresetType 1	Official
                        //PresetType 2	Garsalin
                        if ((row["PresetType"] as int?) < 0)
                            continue;

                        // Only rows whose Data is a speaker configuration are exported, and a row
                        // whose Path gives no file name is skipped.
                        if ((row["Data"] as DalroVio.Audio.Windows.RoutingLayout.SpeakerConfiguration) is var speaker && speaker != null)
                        {
                            var filename = Path.GetFileName(row["Path"] as string);
                            if (filename == null) continue;

                            // The preset flags below are read from dict by dotted key and compared
                            // against texts such as "1" or "2".
                            var dict = speaker.SpeakerPreset;

                            StringBuilder builder = new StringBuilder();
                            builder.Append(filename);                                   //FileName
                            builder.Append(';');
                            builder.Append(AddQuote(speaker.BrandName));                      //Brand
                            builder.Append(';');
                            builder.Append(AddQuote(speaker.FamilyName));                       //Family
                            builder.Append(';');
                            builder.Append(AddQuote(speaker.ModelName));                        //Model
                            builder.Append(';');
                            builder.Append(AddQuote(speaker.ApplicationName));                  //Application
                            builder.Append(';');
                            builder.Append(AddQuote(speaker.Description));                      //Preset notes
                            builder.Append(';');
                            // Way count, then the image's division, as the ways layout column.
                            builder.Append(speaker.Ways.Count);                         //#Ways
                            builder.Append(';');
                            builder.Append(speaker.Image.Division.ToString());          //Ways layout
                            builder.Append(';');
                            // speaker.PresetType is a string, so the codes are matched as text,
                            // and any other text prints Unknown.
                            switch (speaker.PresetType)             //Preset Type
                            {
                                case "-2": builder.Append("User"); break;
                                case "-1":
                                    {
                                        builder.Append("User");
                                    }
                                    break;
                                case "0": builder.Append("Community"); break;
                                case "1": builder.Append("Official"); break;
                                case "2": builder.Append("Garsalin"); break;
                                default: builder.Append("Unknown"); break;
                            }
                            builder.Append(';');
                            builder.Append(speaker.MezzoCompatible);            //Mezzo
                            builder.Append(';');
                            builder.Append(speaker.HiZCapable);                 //HiZ Compatible
                            builder.Append(';');
                            // The high-pass value is printed only for HiZ-capable presets;
                            // otherwise N/A keeps the column count fixed.
                            if (speaker.HiZCapable)
                            {
                                builder.Append(speaker.HPFilter);               //HiZ hp
                            }
                            else
                            {
                                builder.Append("N/A");
                            }
                            builder.Append(';');
                            // There are always eight power/impedance pairs: a 3-way preset prints
                            // three real pairs and five N/A pairs, which keeps the later columns
                            // aligned.
                            for (int i = 0; i < 8; i++)                         //RatedPowerExtended
                            {
                                if (i < speaker.Ways.Count)
                                {
                                    var way = speaker.Ways[i];
                                    builder.Append(way.RatedPower.Power);
                                    builder.Append(';');
                                    builder.Append(way.RatedPower.Impedance);
                                    builder.Append(';');
                                }
                                else
                                {
                                    builder.Append("N/A");
                                    builder.Append(';');
                                    builder.Append("N/A");
                                    builder.Append(';');
                                }

                            }
                            builder.Append(speaker.SpeakerType.ToString()); //Speaker type
                            builder.Append(';');
                            // A preset counts as a custom image when its image has a temp file
                            // path.
                            builder.Append(string.IsNullOrEmpty(speaker.Image.TempFilePath) ? "Standard" : "Custom"); //Image
                            builder.Append(';');
                            builder.Append(';');
                            // Each category column is True when that category lists at least one
                            // curve file.
                            builder.Append(speaker.CategoryA.CurvesFiles.Count > 0);
                            builder.Append(';');
                            builder.Append(speaker.CategoryB.CurvesFiles.Count > 0);
                            builder.Append(';');
                            builder.Append(speaker.CategoryC.CurvesFiles.Count > 0);
                            builder.Append(';');
                            builder.Append(';');
                            // The manufacturer EQ columns come from the pre-output line: the
                            // enable flags of filters 0 and 1, then how many of filters 2 to 9 are
                            // enabled (0 to 8), then filter 10, then whether the line's locking
                            // value equals "2".
                            builder.Append(dict.IsValue("speaker.0.PreOut.lines.0.eq.layers.0.filters.0.enable", "1"));
                            builder.Append(';');
                            builder.Append(dict.IsValue("speaker.0.PreOut.lines.0.eq.layers.0.filters.1.enable", "1"));
                            builder.Append(';');
                            {
                                int cnt = 0;
                                for (int i = 2; i <= 9; i++)
                                {
                                    if (dict.IsValue($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{i}.enable", "1"))
                                        cnt++;
                                }
                                builder.Append(cnt);
                            }
                            builder.Append(';');
                            builder.Append(dict.IsValue("speaker.0.PreOut.lines.0.eq.layers.0.filters.10.enable", "1"));
                            builder.Append(';');
                            builder.Append(dict.IsValue("speaker.0.PreOut.lines.0.eq.lockingstateLocking", "2"));
                            builder.Append(';');
                            builder.Append(';');
                            // Per-way aggregates: counters count the ways where a flag holds,
                            // booleans become true if any way has the flag, and the biquad columns
                            // give the fewest and most enabled filters among 2 to 17 across the
                            // ways.
                            int countFilter = 0;
                            int countHpf = 0;
                            int countBiQuad = 0;
                            // The minimum starts at int.MaxValue so the first way always lowers
                            // it; e.g. ways with 3, 7 and 5 enabled biquads give a minimum of 3
                            // and a maximum of 7.
                            int countBiQuadMin = int.MaxValue;
                            int countBiQuadMax = 0;
                            int countBiQuadFullRange = 0;
                            int countBiQuadLock = 0;
                            bool enableRmsLimiter = false;
                            bool enableRmsSoftKnee = false;
                            bool enableRmsFilter = false;
                            int countRmsLock = 0;
                            bool enablePeakLimiter = false;
                            bool enablePeakSoftKnee = false;
                            bool enablePeakFilter = false;
                            int countPeakLock = 0;
                            bool enableClipLimiter = false;
                            int countClipLock = 0;
                            bool enablePowerLimiter = false;
                            int countPowerLock = 0;
                            bool enableCurrentLimiter = false;
                            int countCurrentLock = 0;
                            bool enableDamping = false;
                            int countDampingLock = 0;
                            bool enableFirCurve = false;
                            bool enablePilotGenerator = false;
                            bool enablePilotTone = false;
                            bool enableLoadMonitor = false;
                            bool enableLoadDetect = false;
                            for (int i = 0; i < speaker.Ways.Count; i++)
                            {
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.eq.layers.0.filters.0.enable", "1"))
                                {
                                    countFilter++;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.eq.layers.0.filters.1.enable", "1"))
                                {
                                    countHpf++;
                                }
                                // Reset for each way, because countBiQuad holds only the current
                                // way's total before it updates the minimum and maximum.
                                countBiQuad = 0;
                                for (int k = 2; k <= 17; k++)
                                {
                                    if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.eq.layers.0.filters.{k}.enable", "1"))
                                    {
                                        countBiQuad++;
                                    }
                                }

                                if (countBiQuad < countBiQuadMin)
                                {
                                    countBiQuadMin = countBiQuad;
                                }
                                if (countBiQuad > countBiQuadMax)
                                {
                                    countBiQuadMax = countBiQuad;
                                }

                                // Filter 18 is counted separately from the 2 to 17 range, once per
                                // way where it is enabled.
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.eq.layers.0.filters.18.enable", "1"))
                                {
                                    countBiQuadFullRange++;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.eq.lockingstateLocking", "2"))
                                {
                                    countBiQuadLock++;
                                }



                                // The limiter, damping and monitoring blocks share one pattern. An
                                // enable of "1" on any way sets the boolean, and a locking value
                                // of "2" adds one to that block's count; a limiter's filter flag
                                // is set when either of its first two EQ filters is enabled.
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.enable", "1"))
                                {
                                    enableRmsLimiter = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.softknee.enable", "1"))
                                {
                                    enableRmsSoftKnee = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.eq.layers.0.filters.0.enable", "1") || dict.IsValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.eq.layers.0.filters.1.enable", "1"))
                                {
                                    enableRmsFilter = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.voltagelimiter.lockingstateLocking", "2"))
                                {
                                    countRmsLock++;
                                }

                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.enable", "1"))
                                {
                                    enablePeakLimiter = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.softknee.enable", "1"))
                                {
                                    enablePeakSoftKnee = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.eq.layers.0.filters.0.enable", "1") || dict.IsValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.eq.layers.0.filters.1.enable", "1"))
                                {
                                    enablePeakFilter = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.peaklimiter.lockingstateLocking", "2"))
                                {
                                    countPeakLock++;
                                }

                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.cliplimiter.enable", "1"))
                                {
                                    enableClipLimiter = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.cliplimiter.lockingstateLocking", "2"))
                                {
                                    countClipLock++;
                                }

                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.powerlimiter.enable", "1"))
                                {
                                    enablePowerLimiter = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.powerlimiter.lockingstateLocking", "2"))
                                {
                                    countPowerLock++;
                                }

                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.currentlimiter.enable", "1"))
                                {
                                    enableCurrentLimiter = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.currentlimiter.lockingstateLocking", "2"))
                                {
                                    countCurrentLock++;
                                }

                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.dampingcontrol.enable", "1"))
                                {
                                    enableDamping = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.dampingcontrol.lockingstateLocking", "2"))
                                {
                                    countDampingLock++;
                                }

                                // The reference magnitude is read as space-separated text, and the
                                // curve counts as present when any entry is not "-1"; e.g. "-1 -1
                                // 4.2" gives True and "-1 -1" gives False. A missing key leaves
                                // the flag unchanged.
                                if (dict.TryGetValue($"speaker.0.WaysStauses.ways.{i}.liveimpedance.RefMagnitude", out var refCurveRaw))
                                {
                                    if (refCurveRaw.Split(' ').Any(x => x != "-1"))
                                    {
                                        enableFirCurve = true;
                                    }
                                }

                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.pilottonegenerator.enable", "1"))
                                {
                                    enablePilotGenerator = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.pilottone.enable", "1"))
                                {
                                    enablePilotTone = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.loadmonitor.enable", "1"))
                                {
                                    enableLoadMonitor = true;
                                }
                                if (dict.IsValue($"speaker.0.WaysStauses.ways.{i}.loaddetect.enable", "1"))
                                {
                                    enableLoadDetect = true;
                                }


                            }
                            // Aggregates are appended in the header's column order, with an extra
                            // empty cell wherever the header starts a new section.
                            builder.Append(countFilter);    //enable filters way at least
                            builder.Append(';');
                            builder.Append(countHpf);
                            builder.Append(';');
                            builder.Append(countBiQuadMin);
                            builder.Append(';');
                            builder.Append(countBiQuadMax);
                            builder.Append(';');
                            builder.Append(countBiQuadFullRange);
                            builder.Append(';');
                            builder.Append(countBiQuadLock);
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enableRmsLimiter);
                            builder.Append(';');
                            builder.Append(enableRmsSoftKnee);
                            builder.Append(';');
                            builder.Append(enableRmsFilter);
                            builder.Append(';');
                            builder.Append(countRmsLock);
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enablePeakLimiter);
                            builder.Append(';');
                            builder.Append(enablePeakSoftKnee);
                            builder.Append(';');
                            builder.Append(enablePeakFilter);
                            builder.Append(';');
                            builder.Append(countPeakLock);
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enableClipLimiter);
                            builder.Append(';');
                            builder.Append(countClipLock);
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enablePowerLimiter);
                            builder.Append(';');
                            builder.Append(countPowerLock);
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enableCurrentLimiter);
                            builder.Append(';');
                            builder.Append(countCurrentLock);
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enableDamping);
                            builder.Append(';');
                            builder.Append(countDampingLock);
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enableFirCurve);   //Preset Curve
                            builder.Append(';');
                            builder.Append(';');
                            builder.Append(enablePilotGenerator);
                            builder.Append(';');
                            builder.Append(enablePilotTone);
                            builder.Append(';');
                            builder.Append(enableLoadMonitor);
                            builder.Append(';');
                            builder.Append(enableLoadDetect);
                            builder.Append(';');


                            // Every row ends with a trailing separator and is written as one line.
                            file.WriteLine(builder.ToString());
                        }
                    }
                }
            }

            // Quotes text fields for the CSV. Null passes through, and StringBuilder.Append writes
            // nothing for it. Text is trimmed, inner quotes are doubled, and the value is wrapped
            // in quotes when it holds a comma, newline, apostrophe, backslash, semicolon or quote;
            // e.g. Say "hi"; ok becomes "Say ""hi""; ok".
            string AddQuote(string val)
            {
                if (val == null)
                    return val;

                //Enforce trim 
                val = val.Trim();

                // Doubling happens before the wrap test, and the doubled quotes then always cause
                // wrapping.
                if (val.Contains("\""))
                    val = val.Replace("\"", "\"\"");

                if (val.Contains(",") || val.Contains("\n") || val.Contains("'") || val.Contains("\\") || val.Contains(";") || val.Contains("\""))
                    return "\"" + val + "\"";

                return val;
            }

            // E is handled last, so every other selected action finishes before the exception
            // leaves the method.
            if (keyPressedDisableExceptionIntercept)
            {
                throw new Exception("Test armonia exception");
            }
        }
        /// <summary>
        /// Applies the same quoting rules as the local AddQuote in TestCommand: a b,c comes back as
        /// "a b,c", while text without any of the listed characters is only trimmed, and null comes
        /// back as null.
        /// </summary>
        internal static string oo(string val)
        {
            if (val == null)
                return val;

            //Enforce trim 
            val = val.Trim();

            if (val.Contains("\""))
                val = val.Replace("\"", "\"\"");

            if (val.Contains(",") || val.Contains("\n") || val.Contains("'") || val.Contains("\\") || val.Contains(";") || val.Contains("\""))
                return "\"" + val + "\"";

            return val;
        }

        #endregion

    }
}
