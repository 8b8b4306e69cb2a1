/*
 * Models a touch-panel device entity: a set of editable state components (level, mute, passcode,
 * logo and others), a network configuration, and the zones and subzones it controls, kept in step
 * with the device through commands and registered operation handlers. The constructor assigns a
 * physical id, builds the components, registers handlers for network-info and logo operations, and
 * subscribes to NetworkConfig changes and the shared available-logo list. DisposeComponents
 * removes those subscriptions. Saving and loading go through GetStatus and InnerSetStatus, which
 * store the logo only by id. A logo id not yet in the available list is parked in m_waitingLogo
 * until that list's CollectionChanged event delivers it. Changes to NetworkConfig's addressing
 * rebuild AvailablePortProtocols, which holds a single SyncOverTCP entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Armonia.UI.Workspace;
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.WMT;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.WMT;
using DalroVio.Audio.Common.WMT;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Helpers;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.PhysicalEntities.Enums;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Models.PhysicalControls.Blocks;
using DalroVio.Collections.ObjectModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.Extensions.LinqSafe;
using DalroVio.Utilities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.PhysicalEntities;
using ICanControlZones = DalroVio.Audio.Common.Windows.PhysicalEntities.ICanControlZones;
using ICanControlSubZones = DalroVio.Audio.Common.Windows.PhysicalEntities.ICanControlSubZones;
using IComponent = DalroVio.Entities.Components.IComponent;
using TouchPanelLogo = DalroVio.Audio.Common.PhysicalEntities.TouchPanelLogo;
using TouchPanelLogoType = DalroVio.Audio.Common.Enums.TouchPanelLogoType;

namespace DalroVio.Audio.Models.PhysicalControls
{
    /// <summary>
    /// Zone and subzone control is delegated entirely to two helper objects, which also contribute
    /// to and read from the status registry.
    /// </summary>
    public class TouchPanelEntity : BaseInstSysSyncEntity.ServerPortProvider, ITouchPanelEntity, IInstSysStatusAware<TouchPanelStatus>, ICanControlZones, ICanControlSubZones, IProvideNetworkConfig
    {
        private readonly CanControlSubZonesEntityHelper m_controlSubZonesHelper;

        private readonly CanControlZonesEntityHelper m_controlZonesHelper;

        /// <summary>
        /// Starts as an empty dictionary so readers see a non-null value before
        /// UpdateAvailablePortProtocols has filled it.
        /// </summary>
        private IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> m_availablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();

        private IPAddress m_hypotheticalIP;

        private bool m_isApplyingNetwork;

        /// <summary>
        /// Holds the string form of a logo id that loaded status asked for but the available-logo
        /// list did not yet contain; null means nothing is pending. It is resolved in
        /// availableLogosOnCollectionChanged.
        /// </summary>
        private string m_waitingLogo;

        /// <inheritdoc />
        public IEditableComponent<bool> Excluded { get; }

        /// <inheritdoc />
        public IEditableComponent<bool> Preferred { get; }

        /// <inheritdoc />
        public IReadOnlyObservableList<ISubZone> ControlledSubZones => this.m_controlSubZonesHelper.ControlledSubZones;

        /// <inheritdoc />
        public IReadOnlyObservableList<IZone> ControlledZones => this.m_controlZonesHelper.ControlledZones;
        
        public bool IsApplyingNetwork
        {
            get => this.m_isApplyingNetwork;
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same flag twice
                // notifies listeners once.
                if (this.m_isApplyingNetwork == value)
                {
                    return;
                }

                this.m_isApplyingNetwork = value;
                this.OnPropertyChanged(nameof(this.IsApplyingNetwork));
            }
        }
        public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
        {
            get => this.m_availablePortProtocols;
            private set
            {
                // Every value assigned here is a new Dictionary, which compares by reference, so
                // each rebuild raises PropertyChanged even when the content is identical.
                if (Equals(this.m_availablePortProtocols, value))
                {
                    return;
                }

                this.m_availablePortProtocols = value;
                this.OnPropertyChanged(nameof(this.AvailablePortProtocols));
            }
        }

        /// <summary>
        /// Gets or sets a hypothetical IP used only during the
        /// reconfiguration to allow the operations to reconnect after
        /// changed to a hypothetical new address.
        /// </summary>
        public IPAddress HypotheticalIP
        {
            get => this.m_hypotheticalIP;
            set
            {
                // IPAddress compares by address value, so assigning an equal but distinct instance
                // raises no notification.
                if (Equals(this.m_hypotheticalIP, value))
                {
                    return;
                }

                this.m_hypotheticalIP = value;
                this.OnPropertyChanged(nameof(this.HypotheticalIP));
            }
        }

        /// <inheritdoc />
        public event EventHandler<DalroVio.Events.Interfaces.GarsalinEvent> RaiseEvent;

        /// <inheritdoc />
        public DalroVio.Events.Enums.EventType EventType => DalroVio.Events.Enums.EventType.Device;

        public bool UsesPortsInsteadOfProtocols => false;

        /// <inheritdoc />
        public uint PhysicalEntityId { get; private set; }

        /// <inheritdoc />
        public override bool AlwaysProbe => true;

        /// <summary> Gets the IsPasscodeActive State. </summary>
        public IEditableComponent<bool> IsPasscodeActive { get; }

        /// <summary> Gets the Level State. </summary>
        public IEditableComponent<bool> Level { get; }

        /// <summary> Gets the Logo State. </summary>
        public IRemoteableComponent<TouchPanelLogo> Logo { get; }

        /// <summary> Gets the Mute State. </summary>
        public IEditableComponent<bool> Mute { get; }

        /// <summary> Gets the Passcode State. </summary>
        public IEditableComponent<string> Passcode { get; }

        /// <summary> Gets the Power State. </summary>
        public IEditableComponent<bool> Power { get; }

        /// <summary> Gets the Scenes State. </summary>
        public IEditableComponent<bool> Scenes { get; }

        /// <summary> Gets the ScreenLockTimer State. </summary>
        public IEditableComponent<uint> ScreenLockTimer { get; }

        /// <summary> Gets the Source State. </summary>
        public IEditableComponent<bool> Source { get; }
        
        /// <summary>
        /// Gets the Network configuration.
        /// </summary>
        public NetworkConfig NetworkConfig { get; }

        #region Constructor

        /// <summary>
        /// Construction order matters. NetworkConfig must exist before the PropertyChanged
        /// subscription and UpdateAvailablePortProtocols read it. All components must exist before
        /// InitializeComponents runs.
        /// </summary>
        public TouchPanelEntity(IComponentAwareEntityModel model, Guid? guid = null, IEntityModel ownerModel = null)
            : base(model, guid, ownerModel)
        {
            // Get the ids of existing physical controls
            var ids = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IProvidePhysicalEntityId>().Select(x => x.PhysicalEntityId).ToList();
            this.m_controlZonesHelper = new CanControlZonesEntityHelper(null);
            this.m_controlSubZonesHelper = new CanControlSubZonesEntityHelper(null);
            // The new id is one above the largest id among entities that provide one, then checked
            // by EnsureUniquePhysicalControlId. For example, existing ids 3 and 7 give a candidate
            // of 8, and an empty system gives 1.
            this.PhysicalEntityId = InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(ids.Count > 0 ? ids.Max() + 1 : 1);
            this.NetworkConfig = new NetworkConfig(this);
#pragma warning disable IDE0037
            this.Level = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.Level), };
            this.Mute = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.Mute), };
            this.Source = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.Source), };
            this.Scenes = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.Scenes), };
            this.Power = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.Power), };
            // Passcode starts as an empty string; the other components start as false or 0.
            this.Passcode = new EditableComponent<string>(this, new StateDetails<string>(String.Empty)) { Name = nameof(this.Passcode), };
            this.IsPasscodeActive = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.IsPasscodeActive), };
            this.Preferred = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.Preferred), };
            this.Excluded = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(this.Excluded), };
            this.ScreenLockTimer = new EditableComponent<uint>(this, new StateDetails<uint>(0)) { Name = nameof(this.ScreenLockTimer) };
#pragma warning restore IDE0037
            // Setup the physical control specials... mostly the logo
            this.Logo = new StandardComponentWithCommand<TouchPanelLogo>(this, new StateDetails<TouchPanelLogo>(TouchPanelLogo.DefaultLogo), value => this.InvokeCommand(getSetLogoCommand(value)), () => !this.IsInitializing, nameof(this.Logo), true);

            // Logo is built just above with a command callback. Each edit sends getSetLogoCommand
            // to the device, but only while IsInitializing is false.
            this.InitializeComponents();
            this.RegisterOperations();
            this.NetworkConfig.PropertyChanged += this.networkConfig_PropertyChanged;
            // Fills AvailablePortProtocols once from the initial NetworkConfig, since the handler
            // above only fires on later changes.
            this.UpdateAvailablePortProtocols();
            this.m_waitingLogo = null;
            // Subscribes to the shared logo list so a pending logo can be resolved and a removed
            // custom logo can be replaced. DisposeComponents removes this handler.
            PIoC.Get<IManageRemoteLogo>().AvailableTouchPanelsScreenLogos
                .CollectionChanged += this.availableLogosOnCollectionChanged;
        }

        #endregion

        #region Events

        private void availableLogosOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Pending ids are compared as strings because m_waitingLogo holds the string read from
            // the status registry. Once the logo arrives it is applied and the pending id is
            // cleared.
            if (this.m_waitingLogo != null && e.NewItems != null)
            {
                var newLogo = e.NewItems.OfType<TouchPanelLogo>().FirstOrDefaultSafe(l => l.Id.ToString() == this.m_waitingLogo);
                if (newLogo != null)
                {
                    this.Logo.EditableState = newLogo;
                    this.m_waitingLogo = null;
                }
            }

            // Runs only when no logo is pending. If the current logo is Custom and its id appears
            // among the removed items, the panel falls back to the default logo.
            if (this.m_waitingLogo == null && e.OldItems != null && this.Logo.EditableState.Type == TouchPanelLogoType.Custom && e.OldItems.OfType<TouchPanelLogo>().FirstOrDefaultSafe(l => l.Id == this.Logo.EditableState.Id) != null)
            {
                this.Logo.EditableState = TouchPanelLogo.DefaultLogo;
            }
        }

        private void networkConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These are the only four NetworkConfig values that UpdateAvailablePortProtocols
            // copies into its NetInterfaceSettings, so other property changes are ignored.
            if (e.PropertyName is nameof(this.NetworkConfig.IP) or nameof(this.NetworkConfig.NetworkMode) or nameof(this.NetworkConfig.Subnet) or nameof(this.NetworkConfig.Gateway))
            {
                this.UpdateAvailablePortProtocols();
            }
        }

        #endregion

        #region Helpers

        private static Command createNetworkApplyCommand(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
        {
            // Only SyncOverTCP produces a device command; every other protocol yields null to
            // EntityNetworkHelper.ApplyNetwork.
            if (protocol != PortProtocol.SyncOverTCP)
            {
                return null;
            }

            var ip = netInterfaceSettings.Ip;
            var maskIP = netInterfaceSettings.SubnetMask;
            var gwIP = netInterfaceSettings.Gateway;
            return new SetNetworkInfo(netInterfaceSettings.AddressingConfiguration, ip, maskIP, gwIP, null);
        }

        /// <summary>
        /// Gets the set logo command.
        /// </summary>
        private static SetLogoCommand getSetLogoCommand(TouchPanelLogo value)
        {
            // Convert the byte array to an base64string if TouchPanelLogo is ready to ship.
            string base64ImageRepresentation = null;
            // Standard and Custom logos read the image file at ImageSource and send it as base64.
            // Any other type leaves the image null, so only the type and name are sent.
            switch (value.Type)
            {
                case TouchPanelLogoType.Standard:
                case TouchPanelLogoType.Custom:
                    // A failed read is logged, and the command is still built with a null image
                    // rather than being dropped.
                    try
                    {
                        base64ImageRepresentation = Convert.ToBase64String(File.ReadAllBytes(value.ImageSource));
                    }
                    catch (Exception exception)
                    {
                        LogManager.WriteError(exception.GetLogMessage($"Can't get base64 logo for {value.Name} ({value.Type}) from {value.ImageSource}"));
                    }

                    break;
            }

            // The logo type is sent as the integer value of the TouchPanelLogoType enum.
            return new SetLogoCommand
            {
                Logo = new WMTImage
                {
                    Type = (int)value.Type, Logo = base64ImageRepresentation, LogoName = value.Name
                }
            };
        }

        private bool OnUpdateLogo(DalroVio.Entities.Operation operation)
        {
            // The cast depends on RegisterOperations mapping only GetLogoOperation to this
            // handler.
            var op = (GetLogoOperation)operation;
            // The logo reported by the device updates the component's remote state, leaving the
            // locally edited state untouched.
            this.Logo.UpdateRemoteState(PIoC.Get<IManageRemoteLogo>().GetLogoFromOperation(op));
            return true;
        }

        /// <summary>
        /// Parsing of the device's network reply is left to NetworkConfig, whose resulting property
        /// changes then rebuild AvailablePortProtocols.
        /// </summary>
        private bool OnUpdateNetworkInfo(DalroVio.Entities.Operation operation) => this.NetworkConfig.OnUpdateNetworkInfo((UpdateNetworkInfo)operation);

        #endregion

        #region Protected & Private Methods

        /// <inheritdoc />
        protected override void DisposeComponents()
        {
            // Both subscriptions made in the constructor are removed first; otherwise the shared
            // logo list would keep calling into a disposed entity.
            this.NetworkConfig.PropertyChanged -= this.networkConfig_PropertyChanged;
            PIoC.Get<IManageRemoteLogo>().AvailableTouchPanelsScreenLogos
                .CollectionChanged -= this.availableLogosOnCollectionChanged;
            
            base.DisposeComponents();
            // The zone helpers are disposed after base disposal has finished with the components.
            this.m_controlZonesHelper.Dispose();
            this.m_controlSubZonesHelper.Dispose();
        }

        /// <inheritdoc />
        protected override IEnumerable<IComponent> GetComponents()
        {
            // Own components come first, with Logo last, followed by everything the base class
            // supplies.
            yield return this.Level;
            yield return this.Mute;
            yield return this.Source;
            yield return this.Scenes;
            yield return this.Power;
            yield return this.Passcode;
            yield return this.IsPasscodeActive;
            yield return this.Preferred;
            yield return this.Excluded;
            yield return this.ScreenLockTimer;
            yield return this.Logo;
            foreach (var component in base.GetComponents())
            {
                yield return component;
            }
        }

        /// <inheritdoc />
        protected override string GetContainerName() => "wm";

        /// <inheritdoc />
        protected override IEnumerable<Command> GetInitializationSubCommands()
        {
            // Base initialization commands run first. The panel then reads its network settings
            // and current logo from the device.
            foreach (var command in base.GetInitializationSubCommands())
            {
                yield return command;
            }

            yield return new GetNetworkInfo();
            yield return new GetLogoCommand();
        }

        /// <inheritdoc />
        protected override IEnumerable<Command> GetRealignSubCommands()
        {
            foreach (var command in base.GetRealignSubCommands())
            {
                yield return command;
            }

            // Realignment pushes the locally edited logo to the device instead of reading it back.
            yield return getSetLogoCommand(this.Logo.EditableState);
        }

        /// <inheritdoc />
        protected override void RegisterOperations()
        {
            // The base handlers are registered first, then the two panel-specific operations, each
            // routed to its handler above.
            base.RegisterOperations();
            this.Register(typeof(UpdateNetworkInfo), this.OnUpdateNetworkInfo);
            this.Register(typeof(GetLogoOperation), this.OnUpdateLogo);
        }

        #endregion

        #region IEntity Methods

        /// <inheritdoc />
        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            // This entity yields no alarm sentries.
            yield break;
        }

        #endregion

        #region IHaveNetworkSettings Methods

        public void UpdateAvailablePortProtocols()
        {
            // The dictionary is rebuilt from NetworkConfig's current mode, IP, subnet and gateway
            // inside the work passed to StartNewRecursive under RecursiveInvokeContextKey.
            // AvailablePortProtocols can therefore change after this method returns.
            Task.Factory.StartNewRecursive(() =>
            {
                this.AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>()
                {
                    {
                        PortProtocol.SyncOverTCP,
                        new PortProtocolFeatures(new NetInterfaceSettings(this.NetworkConfig.NetworkMode, this.NetworkConfig.IP, this.NetworkConfig.Subnet, this.NetworkConfig.Gateway, null), false, true)
                    },
                };
                return;
            }, RecursiveInvokeContextKey);
        }

        /// <inheritdoc />
        public void RefreshNetworkingInfos()
        {
            // Sends the request synchronously and discards the result object.
            var command = new GetNetworkInfo();
            this.InvokeCommandSynchronous(command, out _);
        }

        /// <inheritdoc />
        public bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings) => EntityNetworkHelper.ApplyNetwork(this, protocol, netInterfaceSettings, createNetworkApplyCommand);

        #endregion

        #region ICanControlSubZones Methods

        /// <inheritdoc />
        public bool AddControlledSubZone(ISubZone subZone) => this.m_controlSubZonesHelper.AddControlledSubZone(subZone);

        /// <inheritdoc />
        public bool AddControlledSubZone(IEnumerable<ISubZone> subZones) => this.m_controlSubZonesHelper.AddControlledSubZone(subZones);

        /// <inheritdoc />
        public bool CanControlSubZone(ISubZone subZone) => this.m_controlSubZonesHelper.CanControlSubZone(subZone);

        /// <inheritdoc />
        public void ClearControlledSubZones() => this.m_controlSubZonesHelper.ClearControlledSubZones();

        /// <inheritdoc />
        public void RemoveControlledSubZone(ISubZone subZone) => this.m_controlSubZonesHelper.RemoveControlledSubZone(subZone);

        #endregion

        #region ICanControlZones Methods

        /// <inheritdoc />
        public bool AddControlledZone(IZone zone) => this.m_controlZonesHelper.AddControlledZone(zone);

        /// <inheritdoc />
        public bool AddControlledZone(IEnumerable<IZone> zones) => this.m_controlZonesHelper.AddControlledZone(zones);

        /// <inheritdoc />
        public bool CanControlZone(IZone zone) => this.m_controlZonesHelper.CanControlZone(zone);

        /// <inheritdoc />
        public void ClearControlledZones() => this.m_controlZonesHelper.ClearControlledZones();

        /// <inheritdoc />
        public void RemoveControlledZone(IZone zone) => this.m_controlZonesHelper.RemoveControlledZone(zone);

        #endregion

        #region IInstSysStatusAware Methods

        /// <inheritdoc />
        /// <remarks>
        /// Must be in the main thread for load engine update view.
        /// </remarks>
        public TouchPanelStatus GetInstallSysStatus()
        {
            // Only a linked entity looks up its remote wrapper by LinkId. A non-empty EasySwapId
            // on that wrapper replaces Serial in the reported status; for example, an EasySwapId
            // of "X1" is reported instead of the panel's own serial.
            var wrapper = this.IsLinked ? PIoC.Get<IAudioPluginHost>().AudioSystem.RemoteEntities.FirstOrDefault(x => x.LinkId == this.LinkId) : null;

            return new TouchPanelStatus
            {
                Id = this.PhysicalEntityId,
                Name = this.Name,
                Model = this.Model.UniqueId,
                SerialNumber = string.IsNullOrEmpty(wrapper?.EasySwapId) ? this.Serial : wrapper.EasySwapId,
                ViewId = this.PhysicalEntityId,
                MinFirmwareVersion = (this.Model as IProvideFirmwareReferences)?.ReferenceFwVersion.ReferenceFirmwareVersion.ToString(),
            };
        }

        /// <inheritdoc />
        public bool SetInstallSysStatus(TouchPanelStatus status) => throw new NotSupportedException();

        #endregion

        #region IStatusAware Methods

        /// <inheritdoc />
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Full)
        {
            // Starts from the base status, then lets both helpers add their controlled zones and
            // subzones to it.
            var status = base.GetStatus(operation);
            this.m_controlZonesHelper.FillStatus(status);
            this.m_controlSubZonesHelper.FillStatus(status);

            // Physical id can change
            if (operation is StatusOperation.Configuration or StatusOperation.Clone or StatusOperation.UnClone)
            {
                // The physical id is written only for Configuration, Clone and UnClone, because
                // those are the operations where it can change.
                status.Registry[nameof(this.PhysicalEntityId)] = this.PhysicalEntityId;
            }

            // Removes any logo entry stored under the container path and keeps only LogoId.
            // InnerSetStatus then resolves that id against the available-logo list.
            status.Registry.Remove(this.GetContainerPath() + "_Logo");
            status.Registry["LogoId"] = this.Logo.EditableState.Id;
            return status;
        }

        /// <inheritdoc />
        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Full)
        {
            // Configuration takes the stored id as is. UnClone passes it through
            // EnsureUniquePhysicalControlId so the copy does not clash with the source. Clone does
            // not read it here.
            if (operation is StatusOperation.Configuration or StatusOperation.UnClone)
            {
                if (status.Registry.TryGetValue(nameof(this.PhysicalEntityId), out var newPhysicalId))
                {
                    // The stored value is converted to text and parsed, so any representation of a
                    // number works. A null or unparseable value leaves the current id unchanged.
                    if (newPhysicalId != null && uint.TryParse(newPhysicalId.ToString(), out uint physicalId))
                    {
                        this.PhysicalEntityId = operation == StatusOperation.UnClone ? InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(physicalId) : physicalId;
                    }
                }
            }

            // Runs after the id is set and before Mute, zones and logo are applied on top of what
            // base restores.
            base.InnerSetStatus(status, operation);

            // When the status has a Level entry but no Mute entry, Mute takes Level's value.
            if (!status.Registry.ContainsKey(((IComponentContainer)this).ContainerName + "_" + nameof(this.Mute)) && status.Registry.ContainsKey(((IComponentContainer)this).ContainerName + "_" + nameof(this.Level)))
            {
                this.Mute.EditableState = this.Level.EditableState;
            }

            this.m_controlZonesHelper.SetStatus(status);
            this.m_controlSubZonesHelper.SetStatus(status);

            // Retrieve logo infos from status if any
            if (status.Registry.TryGetValue("LogoId", out var logoId))
            {
                // Matching is by the string form of the id, the same way
                // availableLogosOnCollectionChanged matches it later.
                string logoName = logoId.ToString();
                var newLogo = PIoC.Get<IManageRemoteLogo>().AvailableTouchPanelsScreenLogos.FirstOrDefaultSafe(l => l.Id.ToString() == logoName);
                if (newLogo == null)
                {
                    // An id that is not available yet is parked and the method returns early, so
                    // the logo is not reset to the default. It is applied once the logo list adds
                    // it.
                    this.m_waitingLogo = logoName;
                    return;
                }

                this.Logo.EditableState = newLogo;
                this.m_waitingLogo = null;
                return;
            }

            // A status without a LogoId entry resets the logo to the default; any pending id is
            // left as it was.
            this.Logo.EditableState = TouchPanelLogo.DefaultLogo;
        }

        #endregion

        #region ISupportReset Methods

        /// <inheritdoc />
        public virtual void Reset()
        {
            // Clears all zone and subzone assignments and restores the default logo; the other
            // components keep their values.
            this.ClearControlledZones();
            this.ClearControlledSubZones();
            this.Logo.EditableState = TouchPanelLogo.DefaultLogo;
        }

        #endregion

        /// <inheritdoc />
        public RedundancyPriorityStatus GetRedundancyPriorityStatus() => new RedundancyPriorityStatus
        {
            Id = this.PhysicalEntityId,
            Type = RedundancyServerType.DigitalVolumeViewController,
        };
    }
}
