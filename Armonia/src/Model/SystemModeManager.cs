/*
 * Coordinates the application's system mode (Offline, Emulation, Deployed) and its project mode
 * through one shared instance reached by Instance. TrySetSystemMode is the entry point for every
 * mode change. It blocks overlapping switches and checks the layout with CanGoDeployed. It queries
 * devices that already run this project and decides whether to read their configuration or
 * overwrite it. It then deactivates the old mode and activates the new one, returning to the old
 * mode if activation fails. Init must run once: it starts in Offline and then follows the
 * installation system's IsDeployed property so SystemMode stays in line with it.
 */
namespace Armonia.Model;
using Armonia.Localization;
using Armonia.UI.ViewModels.SysMode;
using Caliburn.Micro;
using DalroVio.Audio.Windows.InstallSys.Commands;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.InstallSys.Enums;
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;
using DalroVio.Interfaces;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.CardedMessageBox;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Network.Abstraction;
using DalroVio.Plugins;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using IProvideSystemMode = DalroVio.Audio.Entities.Interfaces.IProvideSystemMode;
using IProvideProjectMode = DalroVio.Audio.Entities.Interfaces.IProvideProjectMode;

public class SystemModeManager : PropertyChangedBase, IProvideSystemMode, IProvideProjectMode
    {
        #region Fields

        /// <summary>
        /// Action identifiers carried by the Receive and Send cards of the carded message box.
        /// TrySetSystemMode compares CardedMessageBoxResult.Result with them to choose between
        /// reading the deployed configuration and overwriting it. READ_ACTION is also used as a
        /// synthetic result when no dialog is needed.
        /// </summary>
        private const string READ_ACTION = "Read";
        private const string SEND_ACTION = "Send";

        /// <summary>
        /// the only instance of this class.
        /// </summary>
        private static SystemModeManager m_instance;

        /// <summary>
        /// Backing field of ProjectMode, written only by its setter after the ProjectModeChanging
        /// handlers have accepted the new value.
        /// </summary>
        private ProjectMode m_projectMode;

        /// <summary>
        /// Backing field of SystemMode, changed only through the private setter, which
        /// ActivateSystemMode calls after a mode's entry steps have succeeded.
        /// </summary>
        private SystemMode m_systemMode;
        /// <summary>
        /// Set by the first Init call, so a second call throws instead of initialising and
        /// subscribing twice.
        /// </summary>
        private bool m_initialized;

        /// <summary>
        /// Target mode of the switch TrySetSystemMode is currently running, or null when idle. It
        /// acts as a reentrance guard: any call made while it is non-null returns false at once.
        /// The finally block of TrySetSystemMode clears it on every exit path, exceptions included,
        /// and WhatIsChangingTo exposes it.
        /// </summary>
        private SystemMode? m_isChangingSysMode = null;

        #endregion


        #region Events

        /// <summary>
        /// Raised by riseSystemModeChanged with the new mode, after SystemMode has been assigned.
        /// </summary>
        public event EventHandler<DalroVio.Events.EventArgsWrapper<SystemMode>> SystemModeChanged;
        public event EventHandler<DalroVio.Events.EventArgsWrapper<ProjectMode>> ProjectModeChanged;
        /// <summary>
        /// Raised before ProjectMode changes; a handler that sets Cancel on the arguments keeps the
        /// old mode, and then neither ProjectModeChanged nor PropertyChanged fires.
        /// </summary>
        public event EventHandler<CancellableEventArgsWrapper<ProjectMode>> ProjectModeChanging;

        #endregion


        #region Properties

        /// <summary>
        /// Mode of the project, kept apart from SystemMode; outside code may set it, subject to
        /// veto by ProjectModeChanging handlers.
        /// </summary>
        public ProjectMode ProjectMode
        {
            get => m_projectMode;
            set
            {
                // Assigning the current value is a no-op: no handler is asked for approval and no
                // event fires.
                if (m_projectMode == value)
                {
                    return;
                }

                // Handlers can veto before the field changes; on veto the setter returns silently
                // and the old value stays.
                if (!RiseProjectModeChanging(value))
                {
                    return;
                }

                m_projectMode = value;

                // The field is updated before ProjectModeChanged and then PropertyChanged fire, so
                // handlers that read ProjectMode see the new value.
                RiseProjectModeChanged(value);

                NotifyOfPropertyChange(nameof(ProjectMode));
            }
        }

        /// <summary>
        /// Current system mode. It is read-only from outside and changes only when
        /// ActivateSystemMode completes a mode's entry steps, so it never names a mode whose
        /// activation failed.
        /// </summary>
        public SystemMode SystemMode
        {
            get => m_systemMode;
            private set
            {
                // Equal values skip PropertyChanged. SystemModeChanged is raised separately by
                // ActivateSystemMode, and it also fires when the value did not change, for example
                // when a fallback re-activates the current mode.
                if (m_systemMode == value)
                {
                    return;
                }

                m_systemMode = value;
                NotifyOfPropertyChange(nameof(SystemMode));
            }
        }

        public bool SyncOnStartup { get; set; }

        /// <summary>
        /// Gets the instance of this class.<para></para>
        /// The instance is created and initialized using the appropriate constructor only the first time.
        /// </summary>
        public static SystemModeManager Instance => m_instance ??= new SystemModeManager();

        #endregion


        #region Constructors

        /// <summary>
        /// Private, so the only instance is the one Instance creates.
        /// </summary>
        private SystemModeManager()
        {
        }
        #endregion


        /// <summary>
        /// Keeps SystemMode in line with the installation system's IsDeployed flag whenever that
        /// property changes. Becoming deployed moves the manager to Deployed. Losing deployment
        /// while in Deployed moves it to Emulation. Other property names are ignored.
        /// TrySetSystemMode refuses to start while another switch runs, so a change arriving during
        /// a transition is not acted on. Init subscribes this handler only after the initial
        /// Offline activation.
        /// </summary>
        private async void InstallationSystemManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InstallationSystemManager.IsDeployed))
            {
                //if is deployed but the system is not deployed
                if (InstallationSystemManager.Instance.IsDeployed)
                {
                    if (SystemMode != SystemMode.Deployed)
                    {
                        LogManager.WriteInformation($"The system is deployed but SystemMode is set to {SystemMode}. Trying to set it to deployed.");
                        // The boolean result of TrySetSystemMode is not inspected here, in either
                        // branch.
                        await TrySetSystemMode(SystemMode.Deployed);
                    }
                }
                else
                {
                    //if is not deployed but  is in deployed system mode
                    if (SystemMode == SystemMode.Deployed)
                    {
                        LogManager.WriteInformation("The system is not deployed but SystemMode is set to Deployed. Trying to set it to emulation.");
                        await TrySetSystemMode(SystemMode.Emulation);
                    }
                }
            }

        }

        /// <summary>
        /// Subscribed to the audio system's EntityAdded only while Offline is active:
        /// ActivateSystemMode adds it and DeactivateSystemMode removes it. Remoteable entities
        /// created during Offline have their communication link paused at once, like the ones
        /// pauseAllEntities paused on entry. The SystemMode check also skips the pause if the event
        /// arrives while SystemMode names another mode.
        /// </summary>
        private void audio_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (SystemMode == SystemMode.Offline)
            {
                if (e.Entity is RemoteableEntity remoteable)
                {
                    //it has been created
                    remoteable.PauseCommunicationLink();
                }
            }
        }

        /// <summary>
        /// Asks every source entity to re-establish its shared channel patching. The entity list is
        /// copied with ToList before the loop runs. Called by TrySetSystemMode only after
        /// successfully leaving Deployed.
        /// </summary>
        private void ensureSourcesSharing()
        {
            var audio = IoC.Get<IAudioPluginHost>().AudioSystem;

            foreach (var source in audio.Entities.OfType<ISourceEntity>().ToList())
            {
                source.EnsureSharedChannelsPatching();
            }
        }

        /// <summary>
        /// Resets the runtime state of every zone while keeping its scene values. First, each
        /// zone's install-system scene status is captured. Then its priority slots, equalizer, gain
        /// and mute are reset, and active source patches are removed from every zoneable entity.
        /// Finally, the captured statuses are written back. The capture must come before the reset,
        /// or the restored status would be the reset one. Used after leaving Deployed and after a
        /// failed attempt to enter it.
        /// </summary>
        private void ensureZonesParameters()
        {
            var audio = IoC.Get<IAudioPluginHost>().AudioSystem;
            var allZones = audio.Entities.OfType<IZone>().ToList();
            var zonesStatus = new Dictionary<IZone, DalroVio.Audio.Common.InstallSys.Statuses.ZoneSceneStatus>();
        foreach (var zone in allZones)
        {
            // Captured before any reset, so the values restored at the end are the ones the zone
            // had on entry.
            var oldStatus = zone.GetInstallSysSceneStatus();
            zonesStatus[zone] = oldStatus;

            // reset alcune proprietà
            for (var i = 0; i < zone.ActiveSourceByPriority.Count; i++)
            {
                zone.SetActiveSourceByPriority(null, i);
            }

            zone.Equalizer.Reset();
            // A gain of -60 with mute on is the baseline applied to each zone before its captured
            // status is restored.
            zone.ProvideGain.EditableState = -60;
            zone.ProvideMute.EditableState = true;
        }

        // elimina le patch sui canali
        foreach (var zoneable in audio.Entities.OfType<DalroVio.Audio.Common.Windows.Zones.IZoneableEntity>().ToList())
        {
            zoneable.ClearActiveSourcesPatching();
        }

        // ripristina i valori di volume/priorità e altro
        foreach (var kvp in zonesStatus)
        {
            kvp.Key.SetInstallSysSceneStatus(kvp.Value);
        }
        }


        /// <summary>
        /// Neutralises, in a scene status, the values the configuration's event handlers can
        /// change, before two scenes are compared with IsEqual. It modifies the passed object in
        /// place and returns the same reference, or null for a null scene. Each action's
        /// StaticParams are read as ids, compared through ToString, of the subzones, zones or
        /// sources it targets. Ids with no matching entry are skipped, and action types not listed
        /// in the switch leave the scene untouched.
        /// </summary>
        private SceneStatus ignoreHandledValues(SceneStatus original, ConfigurationStatus configuration)
        {
            if (original == null)
            {
                return null;
            }

            // The scene index is forced to 0, so scenes that differ only by index compare as
            // equal.
            original.Index = 0;
            foreach (var handler in configuration.Handlers)
            {
                foreach (var action in handler.Actions)
                {
                    switch (action.Type)
                    {
                        // MuteSubZone: each targeted subzone has its Gain set to 0.
                        case EventHandlerStatus.EventActionStatus.ActionType.MuteSubZone:
                            foreach (var param in action.StaticParams)
                            {
                                var subZoneStatus =
                                    original.SubZones.FirstOrDefault(x => x.SubZoneId.ToString() == param);
                                if (subZoneStatus != null)
                                {
                                    subZoneStatus.Gain = 0;
                                }
                            }
                            break;
                        case EventHandlerStatus.EventActionStatus.ActionType.MuteZone:
                        case EventHandlerStatus.EventActionStatus.ActionType.UnmuteZone:
                        case EventHandlerStatus.EventActionStatus.ActionType.TogglemuteZone:
                            foreach (var param in action.StaticParams)
                            {
                                var zoneStatus = original.Zones.FirstOrDefault(x => x.ZoneId.ToString() == param);
                                if (zoneStatus != null)
                                {
                                    switch (action.Type)
                                    {
                                        // MuteZone clears priority slot 0 and recomputes
                                        // ActiveSource as the last non-zero priority entry, or 0
                                        // when all are zero. Example: priorities [2, 5, 0] become
                                        // [0, 5, 0] and ActiveSource becomes 5. Without a priority
                                        // list, ActiveSource is set to 0 directly.
                                        case EventHandlerStatus.EventActionStatus.ActionType.MuteZone:
                                            if (zoneStatus.ActiveSourceByPriority != null)
                                            {
                                                zoneStatus.ActiveSourceByPriority[0] = 0;
                                                zoneStatus.ActiveSource =
                                                    zoneStatus.ActiveSourceByPriority.LastOrDefault(x => x != 0);
                                            }
                                            else
                                            {
                                                zoneStatus.ActiveSource = 0;
                                            }

                                            break;
                                        case EventHandlerStatus.EventActionStatus.ActionType.UnmuteZone:
                                            zoneStatus.Gain = 0;
                                            break;
                                        case EventHandlerStatus.EventActionStatus.ActionType.TogglemuteZone:
                                            zoneStatus.Mute = false;
                                            break;
                                    }
                                }
                            }
                            break;
                        // The last static parameter is the priority index and all earlier ones are
                        // zone ids. Example: params ["3", "7", "1"] give count 2 and number 1, so
                        // zones 3 and 7 have slot 1 zeroed; priorities [4, 6, 0] become [4, 0, 0]
                        // and ActiveSource becomes 4. A single parameter targets no zones, and a
                        // last parameter that is not an integer makes int.Parse throw.
                        case EventHandlerStatus.EventActionStatus.ActionType.SetZoneSourcePriorityAbsolute:
                            var count = action.StaticParams.Count - 1;
                            var number = int.Parse(action.StaticParams[count]);
                            foreach (var param in action.StaticParams.Take(count))
                            {
                                var zoneStatus = original.Zones.FirstOrDefault(x => x.ZoneId.ToString() == param);
                                if (zoneStatus != null)
                                {
                                    zoneStatus.ActiveSourceByPriority[number] = 0;
                                    zoneStatus.ActiveSource =
                                        zoneStatus.ActiveSourceByPriority.LastOrDefault(x => x != 0);
                                }
                            }
                            break;
                        case EventHandlerStatus.EventActionStatus.ActionType.UnmuteSource:
                        case EventHandlerStatus.EventActionStatus.ActionType.TogglemuteSource:
                            foreach (var param in action.StaticParams)
                            {
                                var sourceStatus = original.Sources.FirstOrDefault(x => x.SourceId.ToString() == param);
                                if (sourceStatus != null)
                                {
                                    switch (action.Type)
                                    {
                                        case EventHandlerStatus.EventActionStatus.ActionType.UnmuteSource:
                                            sourceStatus.Gain = 0;
                                            break;
                                        case EventHandlerStatus.EventActionStatus.ActionType.TogglemuteSource:
                                            sourceStatus.Mute = false;
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            return original;
        }


        /// <summary>
        /// Asks each active install-system plugin whether its data matches what the found devices
        /// hold, and folds the answers into one severity. Plugins are awaited one after another.
        /// NeedWriteMandatory from any plugin is returned at once without asking the rest. NeedRead
        /// is remembered and returned unless a later plugin demands a write. None and unlisted
        /// values leave the running result as it is. Example: None, NeedRead, None gives NeedRead;
        /// None, NeedRead, NeedWriteMandatory gives NeedWriteMandatory; no plugins gives None.
        /// </summary>
        private async Task<InstSysDesyncSeverity> pluginsDataMatch(List<InstSysRemoteDevice> found)
        {
            var plugins = PluginManager.ActivePlugins.OfType<IInstSysPlugin>().ToList();

            var severity = InstSysDesyncSeverity.None;

            foreach (var plugin in plugins)
            {
                var pluginDataMatches = await plugin.DataMatchesReadConfig(found);
                switch (pluginDataMatches)
                {
                    case InstSysDesyncSeverity.None:
                        continue;
                    case InstSysDesyncSeverity.NeedRead:
                        severity = InstSysDesyncSeverity.NeedRead;
                        break;
                    case InstSysDesyncSeverity.NeedWriteMandatory:
                        return InstSysDesyncSeverity.NeedWriteMandatory;
                }
            }

            return severity;
        }
        

        /// <summary>
        /// Recomputes InstallationSystemManager.IsActiveSceneModified. It compares the active scene
        /// of GetTotalConfiguration with the status of the layout's active scene object. Both are
        /// first passed through ignoreHandledValues with the total configuration's handlers. When
        /// no scene is active, the method returns early and the flag keeps its previous value.
        /// </summary>
        private void reEvaluateActiveSceneModified()
        {
            var activeSceneWindowsRef = InstallationSystemManager.Instance.ActiveScene;

            if (activeSceneWindowsRef == null)
            {
                return;
            }

            var totalConfig = InstallationSystemManager.Instance.GetTotalConfiguration();

            var activeSceneFromDeployed = ignoreHandledValues(totalConfig.ActiveScene, totalConfig.Config);
            var activeSceneFromLayout = ignoreHandledValues(activeSceneWindowsRef.GetInstallSysStatus(), totalConfig.Config);
            // The flag becomes true when the two neutralised scenes are not equal.
            InstallationSystemManager.Instance.IsActiveSceneModified = !activeSceneFromDeployed.IsEqual(activeSceneFromLayout);
        }
        

        /// <summary>
        /// Raises SystemModeChanged with the value SystemMode holds at call time;
        /// ActivateSystemMode calls it right after assigning the property.
        /// </summary>
        private void riseSystemModeChanged()
        {
            //here the system mode is already changed so we can use it directly
            SystemModeChanged?.Invoke(this, new DalroVio.Events.EventArgsWrapper<SystemMode>(SystemMode));
        }

        /// <summary>
        /// For comparing parameters of the layout of VM and WM when VM is in Response status.
        /// VM must have the same manual gain limits (both  and max) and alarms enabled (or disabled) for each zone.
        /// </summary>
        /// <returns></returns>
        protected static bool EditableConfigParamEquals(ConfigurationStatus localConfig, LayoutConfig remoteLayoutConfig)
        {
            // Layouts merged from amplifiers are accepted without comparison; only a configuration
            // read from a server is checked field by field below.
            if (!remoteLayoutConfig.IsServerConfig)
            {
                //we are comparing to our config, no way to mismatch
                return true;
            }

            var remoteConfig = remoteLayoutConfig.Config;

            // Every local zone needs a remote zone with the same Id, since First throws when none
            // matches. Two zones differ when their gain-limit enable flags differ or either limit
            // differs by more than 1e-4. For example, a gap of 0.00005 is tolerated while 0.001 is
            // a mismatch.
            foreach (var localZone in localConfig.Zones)
            {
                var remoteZone = remoteConfig.Zones.First(x => x.Id == localZone.Id);
                if (remoteZone.GainLimitsEnable != localZone.GainLimitsEnable ||
                    Math.Abs(remoteZone.MinGainLimit - localZone.MinGainLimit) > 1e-4d ||
                    Math.Abs(remoteZone.MaxGainLimit - localZone.MaxGainLimit) > 1e-4d)
                {
                    return false;
                }
            }


            // Subzones follow the same rules as zones, including the requirement that every local
            // id exists remotely; the first mismatch returns false.
            foreach (var localSubZone in localConfig.SubZones)
            {
                var remoteSubZone = remoteConfig.SubZones.First(x => x.Id == localSubZone.Id);
                if (remoteSubZone.GainLimitsEnable != localSubZone.GainLimitsEnable ||
                    Math.Abs(remoteSubZone.MinGainLimit - localSubZone.MinGainLimit) > 1e-4d ||
                    Math.Abs(remoteSubZone.MaxGainLimit - localSubZone.MaxGainLimit) > 1e-4d)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Performs a mode's entry steps and, only if they succeed, stores the mode in SystemMode
        /// and raises SystemModeChanged. Offline pauses every remote entity and starts pausing
        /// newly added ones. Emulation has no entry steps. Deployed warns about devices needing a
        /// Dante firmware update and then requires TryDeploy to succeed. A failed deploy returns
        /// false with SystemMode unchanged, and an unknown mode throws ArgumentOutOfRangeException.
        /// DeactivateSystemMode undoes these steps for the same mode.
        /// </summary>
        protected async Task<bool> ActivateSystemMode(SystemMode mode)
        {
            var audio = IoC.Get<IAudioPluginHost>().AudioSystem;

            switch (mode)
            {
                case SystemMode.Offline:
                    {
                        //pause all entities to be sure new one are paused from beginning (some were paused but new one at the beginning are not)
                        pauseAllEntities();

                        // DeactivateSystemMode removes this handler again when Offline is left.
                        audio.EntityAdded += audio_EntityAdded;
                        break;
                    }
                case SystemMode.Emulation:
                    {
                        break;
                    }
                case SystemMode.Deployed:
                    {
                        // Collects the devices whose Dante firmware should be updated. When there
                        // are any, their names are listed one per line in a warning, and
                        // activation continues afterwards whatever the user does.
                        var danteEnabled = audio.Entities.OfType<IProvideDanteInfo>().Where(x => x.ShouldUpdateDanteFw()).ToList();

                        if (danteEnabled.Count > 0)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null, string.Format(LocalizationManager.GetResource<string>(TextKeysArmonia.ForcedChangeDanteMsgFormat), string.Join("\n", danteEnabled.Select(x => ((IEntity)x).Name))),
                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.Warning), MessageBoxButton.OK, MessageBoxImage.Warning);
                        }

                        //is impossible to go deployed if is not possible to deploy or if plugins are not in status to be applied
                        if (!await InstallationSystemManager.Instance.TryDeploy())
                        {
                            // Resets the desync handling mode to Undefined, replacing the
                            // DeployDesynch value TrySetSystemMode may have set before activation.
                            IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.Undefined;
                            return false;
                        }
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }


            // Reached only after the entry steps succeeded. The private setter raises
            // PropertyChanged only on a real change, while riseSystemModeChanged fires every time.
            SystemMode = mode;
            riseSystemModeChanged();
            return true;
        }

        /// <summary>
        /// Undoes the entry steps of the mode being left; TrySetSystemMode calls it before
        /// activating the next mode. Leaving Offline resumes every remoteable entity's
        /// communication link and stops pausing newly added ones. Leaving Emulation does nothing.
        /// Leaving Deployed asks InstallationSystemManager to undeploy. An unknown mode throws.
        /// </summary>
        protected async Task DeactivateSystemMode(SystemMode mode)
        {
            switch (mode)
            {
                case SystemMode.Offline:
                    {
                        var audio = IoC.Get<IAudioPluginHost>().AudioSystem;

                        foreach (var entity in audio.Entities.OfType<RemoteableEntity>())
                        {
                            //a unpaused entities will wait for reconnection so ignore this
                            entity.IgnoreNextDesynchronization = false;
                            entity.ResumeCommunicationLink(false, true);
                        }

                        audio.EntityAdded -= audio_EntityAdded;

                        break;
                    }
                case SystemMode.Emulation:
                    {
                        break;
                    }
                case SystemMode.Deployed:
                    {
                        // The result of TryUnDeploy is not checked, so leaving Deployed always
                        // completes.
                        await InstallationSystemManager.Instance.TryUnDeploy(false);
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Raises ProjectModeChanged with the mode just stored; the ProjectMode setter calls it
        /// after updating the field.
        /// </summary>
        protected void RiseProjectModeChanged(ProjectMode mode)
        {
            ProjectModeChanged?.Invoke(this, new EventArgsWrapper<ProjectMode>(mode));
        }

        /// <summary>
        /// Returns true when nothing is subscribed to ProjectModeChanging. Otherwise every
        /// subscriber receives the same arguments object, and the change is accepted only if Cancel
        /// is false once all handlers have run.
        /// </summary>
        protected bool RiseProjectModeChanging(ProjectMode mode)
        {
            if (ProjectModeChanging == null)
            {
                //accepted
                return true;
            }

            var eventArgs = new CancellableEventArgsWrapper<ProjectMode>(mode);
            ProjectModeChanging(this, eventArgs);
            //the event is accepted if is unhandled or if handlers don't want to cancel it
            return !eventArgs.Cancel;
        }


        /// <summary>Check if it is possible to go deployed.See if the system does not contains offline entities, there are not source unconfigured, zones unassigned, etc.</summary>
        public bool CanGoDeployed(bool showMessageBox)
        {
            var audio = IoC.Get<IAudioPluginHost>().AudioSystem;
            var entities = audio.Entities.ToList();
            var containsEntitiesToBeDeployed = false;
            var containsZones = false;
            // Maps each concrete Ethernet link manager type to the first manager of that type met
            // during the scan; later entities using that type are checked against it.
            var ethManagers = new Dictionary<Type, IEthernetLinkManager>();

            // Entities are checked in list order, and the first failing rule returns false, so at
            // most one error box appears per call. showMessageBox controls only whether that box
            // is shown, not the result.
            foreach (var entity in entities)
            {
                if (entity is IRemoteableEntity remoteable)
                {
                    if (!remoteable.IsLinked)
                    {
                        //not linked
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorEntitiesNotLinked),
                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                    .Error), MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        return false;
                    }

                    // At least one linked entity reporting ShouldBeDeployed is required; this is
                    // checked after the loop.
                    if (entity is IInstSysDeployableDevice deployableDevice && deployableDevice.ShouldBeDeployed())
                    {
                        containsEntitiesToBeDeployed = true;
                    }

                    // A linked entity must also appear among the audio system's remote entities as
                    // connected and valid for the current system, with the same LinkId; otherwise
                    // it counts as offline.
                    var wrapper = audio.RemoteEntities.FirstOrDefault(x =>
                        x.IsConnected && x.IsValidForTheCurrentSystem && x.LinkId == remoteable.LinkId);
                    if (wrapper == null)
                    {
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorEntitiesOffline),
                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                    .Error), MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        return false;
                    }
                    else
                    {
                        // The network checks apply only when the communication manager resolves
                        // both the remote entity and its link, and that link's manager is an
                        // IEthernetLinkManager; other link kinds pass this step.
                        if (audio.CommunicationManager.GetRemoteEntity(wrapper.UniqueId, out var remoteEntity) &&
                            audio.CommunicationManager.TryGetEntityLink(remoteEntity, out var link))
                        {
                            var manager = link.Manager;
                            var ethManager = manager as IEthernetLinkManager;
                            if (ethManager != null)
                            {
                                var type = ethManager.GetType();

                                if (!ethManagers.TryGetValue(type, out var mainInterface))
                                {
                                    ethManagers[type] = ethManager;
                                    mainInterface = ethManager;
                                }

                                // An entity fails when the communication manager does not already
                                // know its address and at least one of three things holds. Its
                                // manager is not the first recorded manager of that type, or that
                                // first manager cannot reach the entity's IP, or the recorded
                                // managers do not all share this manager's local endpoint address.
                                // Example: an unknown address reached through a second manager of
                                // an already recorded type is rejected.
                                if (!audio.CommunicationManager.KnownAddresses.Contains(remoteEntity.CommunicationAddress.Address) &&
                                    (mainInterface != ethManager ||
                                     !mainInterface.IsIPReachable((IPAddress)remoteEntity.CommunicationAddress.Address) ||
                                     !ethManagers.Values.All(x => Equals(x.LocalEndPoint.Address, ethManager.LocalEndPoint.Address))))
                                {
                                    
                                    //if the current found IP address is not known in other manners then we need to want that the selected interface has an ip on same sub net of remote
                                    //or same interface of main entities.

                                    //entity manager is not same sub net of
                                    if (showMessageBox)
                                    {
                                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                            LocalizationManager.GetResource<string>(TextKeysArmonia
                                                .SystemDeployErrorEntitiesNotSameSubNetOrInterface),
                                            LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                                .Error), MessageBoxButton.OK, MessageBoxImage.Error);
                                    }

                                    return false;
                                }
                            }
                        }
                    }
                }

                // Touch panels are checked only when they are also remoteable. zonesOrNot records
                // whether the panel's settings require controlled zones, and groupsOrNot whether
                // they require controlled subzones.
                if (entity is IRemoteableEntity && entity is ITouchPanelEntity touchPanel)
                {
                    bool zonesOrNot, groupsOrNot;
                    // With level control on, controlling subzones makes subzones required, and
                    // zones are then required only if source or mute control is on. Without
                    // subzones, zones are required. With level control off, zones are required
                    // only when source or mute control is on, and subzones never are.
                    if (touchPanel.Level.EditableState)
                    {
                        //level control master -> can select zones or subzones
                        var controllingSubZones = touchPanel.ControlledSubZones.Count > 0;

                        if (controllingSubZones)
                        {
                            groupsOrNot = true;
                            zonesOrNot = touchPanel.Source.EditableState || touchPanel.Mute.EditableState;
                        }
                        else
                        {
                            groupsOrNot = false;
                            //only zone are controlled by gpi
                            zonesOrNot = true;
                        }
                    }
                    else
                    {
                        //no level control, we need to have zones if we want to set/remove source, mute 
                        groupsOrNot = false;
                        zonesOrNot = touchPanel.Source.EditableState || touchPanel.Mute.EditableState;
                    }

                    // A panel is configured when at least one of level, mute, source, scenes or
                    // power is enabled and every required list is non-empty. Example: level on,
                    // two controlled subzones, source and mute off gives groupsOrNot true and
                    // zonesOrNot false, so the panel passes without zones. A panel with only
                    // source enabled and no controlled zones fails.
                    if (!((touchPanel.Level.EditableState || touchPanel.Mute.EditableState ||
                         touchPanel.Source.EditableState || touchPanel.Scenes.EditableState ||
                         touchPanel.Power.EditableState) &&
                        //not zones or w contain zones
                (!zonesOrNot || touchPanel.ControlledZones.Count  != 0) && (!groupsOrNot || touchPanel.ControlledSubZones.Count != 0)))
                    {
                        //touch is unconfigured
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorWMTouchNotConfigured),
                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                    .Error), MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        return false;
                    }
                }

                // Every speaker must be assigned.
                if (entity is ISpeaker speaker && !speaker.IsAssigned)
                {
                    //speaker unassigned
                    if (showMessageBox)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                            LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorSpeakerNotLinked),
                            LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                .Error), MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    return false;
                }

                // A source counts as unconfigured when its channel type or format has no value,
                // its channel quantity is zero or negative, or its state is Free.
                if (entity is ISourceEntity source && (!source.SourceChannelsType.EditableState.HasValue ||
                                                       !source.SourceFormat.EditableState.HasValue ||
                                                       source.ChannelQuantity.EditableState <= 0 ||
                                                       source.State == DalroVio.Entities.Enums.SourceState.Free))
                {
                    //source unconfigured
                    if (showMessageBox)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                            LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorSourceNotConfigured),
                            LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                .Error), MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    return false;
                }

                // Any zone sets containsZones, which is required after the loop. Each zone also
                // needs at least one source and one speaker among its zoned entities.
                if (entity is IZone zone)
                {
                    containsZones = true;

                    if (!zone.Zoned.OfType<ISourceEntity>().Any() || !zone.Zoned.OfType<ISpeaker>().Any())
                    {
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorZonesNotAssigned),
                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                    .Error), MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        return false;
                    }

                    // Fails when CountGreaterThan(1) holds for the level entities controlling this
                    // zone; the message is formatted with the zone name.
                    if (entities.OfType<ILevelEntity>().Where(x => x.ControlledZones.Contains(zone)).CountGreaterThan(1))
                    {
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                string.Format(TextKeysArmonia
                                    .SystemDeployErrorZoneAssignedToManyGPIFormat.GetString(), zone.Name),
                                DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                    .Error.GetString(), MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        return false;
                    }

                    // Each subzone must be assigned and passes the same controller-count check as
                    // its zone, with its own name in the message.
                    foreach (var subZone in zone.SubZones)
                    {
                        if (!subZone.IsAssigned)
                        {
                            if (showMessageBox)
                            {
                                IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                    LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorSubZonesNotAssigned),
                                    LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.Error),
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                            }

                            return false;
                        }

                        if (entities.OfType<ILevelEntity>().Where(x => x.ControlledSubZones.Contains(subZone))
                            .CountGreaterThan(1))
                        {
                            if (showMessageBox)
                            {
                                IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                    string.Format(TextKeysArmonia
                                        .SystemDeployErrorSubZoneAssignedToManyGPIFormat.GetString(), subZone.Name),
                                    DalroVio.Audio.Common.Localization
                                        .AudioCommonTextKeys.Error.GetString(), MessageBoxButton.OK, MessageBoxImage.Error);
                            }

                            return false;
                        }
                    }
                }

                // Every physical entity needs an assigned GPI.
                if (entity is IPhysicalEntity physicalEntity && physicalEntity.AssignedGpi == null)
                {
                    if (showMessageBox)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                            LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorControlsNotAssigned),
                            LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.Error), MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    return false;
                }
            }

            //there is not zone at all.
            if (!containsZones)
            {
                if (showMessageBox)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                        LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorNoZones),
                        LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.Error), MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }

            //no entities to deploy (no amps, no cards) / is offline or virtual + server
            if (!containsEntitiesToBeDeployed)
            {
                if (showMessageBox)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                        LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployErrorNoEntities),
                        LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.Error), MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }

            // Only active install-system plugins that report something to deploy are asked, in
            // order. The first refusal returns false. Each receives showMessageBox, so it decides
            // about its own message.
            foreach (var plugin in PluginManager.ActivePlugins.OfType<IInstSysPlugin>().Where(x => x.HasSomethingToDeploy()))
            {
                if (!plugin.CanBeDeployed(showMessageBox))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Pauses the communication link of every remoteable entity; ActivateSystemMode calls it
        /// when entering Offline.
        /// </summary>
        private void pauseAllEntities()
        {
            var audio = IoC.Get<IAudioPluginHost>().AudioSystem;

            foreach (var entity in audio.Entities.OfType<IRemoteableEntity>())
            {
                entity.PauseCommunicationLink();
            }
        }

        private void resumeAllEntities()
        {
            var audio = IoC.Get<IAudioPluginHost>().AudioSystem;

            foreach (var entity in audio.Entities.OfType<IRemoteableEntity>())
            {
                entity.ResumeCommunicationLink(false, true);
            }
        }

        /// <summary>
        /// Reads the active scene from the devices in found. If any of them is a server PC, only
        /// the first server is asked and its answer is returned as is. Otherwise every device is
        /// asked in order, and a single missing answer makes the whole result null. The collected
        /// scenes are merged with SceneStatus.ToMergedScene. An empty list returns null.
        /// </summary>
        public async Task<SceneStatus> GetCurrentScene(List<InstSysRemoteDevice> found)
        {
            var servers = found
                .Where(x => x.Type.HasFlag(DeviceType.ServerPc)).ToList();


            if (servers.Count > 0)
            {
                // When found comes from IsCurrentSystemDeployed, this is the first server in the
                // order set by its CompareServerFirst sort.
                var firstServer = servers.First();

                LogManager.WriteTrace(
                    "SystemModeManager: Asking first server ({0}_{1}) for active scene",
                    firstServer.MacAddress,
                    firstServer.CommunicationAddress);

                var scene =
                    await InstallationSystemCommandsHelper.GetServerActiveScene(firstServer);

                return scene;
            }
            else
            {
                LogManager.WriteTrace("SystemModeManager: Asking amplifiers for active scenes");
                var scenes = new List<SceneStatus>();

                foreach (var device in found)
                {
                    var scene =
                        await InstallationSystemCommandsHelper.GetAmplifierActiveScene(device);

                    if (scene != null)
                    {
                        scenes.Add(scene);
                    }
                    else
                    {
                        LogManager.WriteWarning(
                            "SystemModeManager: Can't get active scene from amplifier {0}",
                            device.UniqueId);

                        return null;
                    }
                }

                return scenes.Count == 0 ? null : SceneStatus.ToMergedScene(scenes);
            }
        }

        /// <summary>
        /// Follows the same server-first strategy as GetCurrentScene, but for the deployed
        /// configuration. A server's configuration is wrapped as a server LayoutConfig with no
        /// SourceConfigs. Amplifier configurations are merged into one and also kept individually
        /// as SourceConfigs for the per-device check in LayoutEquals. An amplifier that does not
        /// answer, or an empty device list, gives null.
        /// </summary>
        public static async Task<LayoutConfig> GetLayoutConfig(List<InstSysRemoteDevice> found)
        {
            var servers = found.Where(x => x.Type.HasFlag(DeviceType.ServerPc)).ToList();

            if (servers.Count > 0)
            {
                var firstServer = servers.First();

                LogManager.WriteTrace(
                    "SystemModeManager: Asking first server ({0}_{1}) for deployed config",
                    firstServer.MacAddress,
                    firstServer.CommunicationAddress);

                var config =
                    await InstallationSystemCommandsHelper.GetServerConfig(firstServer);

                return new LayoutConfig(true, config);
            }
            else
            {
                LogManager.WriteTrace(
                    "SystemModeManager: Asking amplifiers for deployed config");
                var configs = new List<ConfigurationStatus>();

                foreach (var device in found)
                {
                    var config =
                        await InstallationSystemCommandsHelper.GetAmplifierConfig(device);

                    if (config != null)
                    {
                        configs.Add(config);
                    }
                    else
                    {
                        LogManager.WriteWarning(
                            "SystemModeManager: Can't get config from amplifier {0}", device.UniqueId);

                        return null;
                    }
                }

                return configs.Count == 0
                    ? null
                    : new LayoutConfig(false, ConfigurationStatus.ToMergedConfiguration(configs), configs);
            }
        }

        /// <summary>
        /// One-time startup: throws if called again, initialises InstallationSystemManager,
        /// activates Offline, and only then subscribes to its PropertyChanged. The flag is set
        /// before the first await, so a second call during activation also throws. As an async void
        /// method it cannot be awaited, and its exceptions do not reach the caller.
        /// </summary>
        public async void Init()
        {
            if (m_initialized)
            {
                throw new Exception("already initialized");
            }

            m_initialized = true;

            InstallationSystemManager.Instance.Init();
            // Called directly rather than through TrySetSystemMode, so no deactivation step or
            // reentrance guard is involved.
            await ActivateSystemMode(SystemMode.Offline);
            InstallationSystemManager.Instance.PropertyChanged += InstallationSystemManager_PropertyChanged;
        }

        /// <summary>
        /// Returns true when discovery knows at least one device with a valid project id equal to
        /// the open project's id. found receives those devices sorted with
        /// InstSysRemoteDevice.CompareServerFirst, and is empty, not null, when nothing matches.
        /// </summary>
        public bool IsCurrentSystemDeployed(out List<InstSysRemoteDevice> found)
        {
            var currentProjectId = IoC.Get<IProvideProjectInfos>().ProjectId;

            found = new List<InstSysRemoteDevice>();

            foreach (var device in InstSysDiscoveryManager.Instance.GetAllDevices())
            {
                if (device.IsProjectIdValid && device.ProjectId == currentProjectId)
                {
                    found.Add(device);
                }
            }

            found.Sort(InstSysRemoteDevice.CompareServerFirst);

            return found.Count > 0;
        }

        /// <summary>
        /// Compares the local total configuration with one read from devices, leaving scenes out.
        /// The merged configurations are compared first, with all three flags set to
        /// IsServerConfig, and for a server that alone decides. For amplifiers, SourceConfigs must
        /// be present and non-empty. The local configuration split for each local device must then
        /// layout-equal at least one entry. Example: three local devices need three splits, each
        /// matching some amplifier configuration.
        /// </summary>
        public static bool LayoutEquals(
            TotalConfigurationStatus currentConfig, LayoutConfig riddenLayoutConfig)
        {
            //we exclude from the comparison the scenes since we want a particular behaviour (if just the scene is different we should not ask anything, the write should be enough)
            if (!currentConfig.Config.LayoutEquals(riddenLayoutConfig.Config,
                riddenLayoutConfig.IsServerConfig,
                riddenLayoutConfig.IsServerConfig,
                riddenLayoutConfig.IsServerConfig))
            {
                return false;
            }

            if (riddenLayoutConfig.IsServerConfig)
            {
                return true;
            }

            if (riddenLayoutConfig.SourceConfigs == null || riddenLayoutConfig.SourceConfigs.Count == 0)
            {
                return false;
            }

            foreach (var device in currentConfig.Config.Devices)
            {
                var splitted = currentConfig.Config.ToSplittedConfiguration(device.Id);

                if (!riddenLayoutConfig.SourceConfigs.Any(x => x.LayoutEquals(splitted, true, true, true)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Switches to mode and returns whether the manager ended in it; asking for the current
        /// mode returns true. Going to Deployed first requires CanGoDeployed, with error boxes, and
        /// a decision on unsaved changes. Transition-specific work runs next. The old mode is then
        /// deactivated, the DeployStarted hook is set, and the new mode is activated. On activation
        /// failure the old mode is re-activated and false is returned. An exception is logged and
        /// also gives false.
        /// </summary>
        public async Task<bool> TrySetSystemMode(SystemMode mode)
        {
            //double switch not permitted
            if (m_isChangingSysMode != null)
            {
                return false;
            }

            m_isChangingSysMode = mode;

            try
            {
                var actualSysMode = SystemMode;

                // The guard is already set here, so even this early return passes through finally,
                // which clears it.
                if (actualSysMode == mode)
                {
                    return true;
                }

                //if we are going to deployed try to save a modified project
                if (mode == SystemMode.Deployed)
                {
                    //I want deployed and I can deploy
                    if (!CanGoDeployed(true))
                    {
                        return false;
                    }

                    //and project is modified
                    if (IoC.Get<IModificationManager>().IsModified)
                    {
                        //here we ask to the user to save
                        var systemManagement = IoC.Get<IAudioSystemManagementService>();

                        MessageBoxButton buttons;
                        MessageBoxResult defaultResult;

                        if (string.IsNullOrEmpty(systemManagement.CurrentPath))
                        {
                            buttons = MessageBoxButton.YesNo;
                            defaultResult = MessageBoxResult.OK;
                        }
                        else
                        {
                            buttons = MessageBoxButton.YesNoCancel;
                            defaultResult = MessageBoxResult.Yes;
                        }

                        var messageBoxResult = IoC.Get<IWindowManagerEx>().ShowMessageBox(null, LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.DeploySaveMessage), LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.
                            AudioCommonTextKeys.
                            Warning), buttons, MessageBoxImage.Question, defaultResult: defaultResult);

                        bool save;

                        if (messageBoxResult == MessageBoxResult.Yes || messageBoxResult == MessageBoxResult.OK)
                        {
                            save = true;
                        }
                        else
                        {
                            save = false;
                        }

                        if (save)
                        {
                            if (!systemManagement.SaveAudioSystemStatusOverCurrent())
                            {
                                LogManager.WriteError("SystemModeManager: save failed");
                                return false;
                            }
                        }
                        else if (messageBoxResult == MessageBoxResult.Cancel)
                        {
                            LogManager.WriteError("SystemModeManager: operation cancelled");
                            return false;
                        }
                    }
                }

                bool showDeployPopup = false;

                //if we are offline and we want to go to emulation
                if (actualSysMode == SystemMode.Offline && mode == SystemMode.Emulation)
                {
                    LogManager.WriteTrace(
                        "SystemModeManager: Managing Offline -> Emulation transition");

                    //first check if the system is deployed
                    if (IsCurrentSystemDeployed(out var found))
                    {
                        LogManager.WriteTrace(
                            "SystemModeManager: System is deployed, ask user to continue");

                        //if yes ask the user to overwrite
                        var result = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(
                            LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                .Emulating),
                            LocalizationManager.GetResource<string>(TextKeysArmonia
                                .SystemDeployedForceEmulationQuestion),
                            null, null,
                            LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                                .Emulate), null, null);


                        // Only a non-cancelled result equal to "Confirmed" proceeds; any other
                        // answer returns false.
                        if (!result.Canceled && result.Result == "Confirmed")
                        {
                            LogManager.WriteTrace(
                                "SystemModeManager: Undeploying current system");
                            //if yes then undeploy
                            var servers = found
                                .Where(x => x.Type.HasFlag(DeviceType.ServerPc)).ToList();

                            // Undeploy is sent to the servers when there are any, otherwise to
                            // every found device.
                            if (servers.Count == 0)
                            {
                                servers = found;
                            }

                            await InstallationSystemManager.Instance.ForceUndeploy(servers);

                            // A forced discovery and a fixed 6000 ms pause complete before the
                            // Emulation activation starts.
                            InstSysDiscoveryManager.Instance.ForceDiscovery();

                            //and wait 6s to be sure everybody are updated
                            await Task.Delay(6000);
                        }
                        else
                        {
                            LogManager.WriteTrace("SystemModeManager: operation canceled by the user");
                            return false;
                        }
                    }
                }
                //if we are offline, not emulation, and we want to go deployed
                else if (actualSysMode == SystemMode.Offline && mode == SystemMode.Deployed)
                {
                    LogManager.WriteTrace("SystemModeManager: Managing Offline -> Deployed transition");

                    //first check if the system is deployed
                    if (IsCurrentSystemDeployed(out var found))
                    {
                        LogManager.WriteTrace(
                            "SystemModeManager: System is deployed, checking deployed config");

                        TotalConfigurationStatus currentConfig = null;
                        CardedMessageBoxResult result;

                        var matchesArmonia = false;
                        // If no config can be read, or the layout does not match (including a
                        // plugin demanding a mandatory write), only Send is offered. If the layout
                        // matches, plugins report None, editable parameters are equal and the
                        // neutralised active scenes match, the configuration is read without
                        // asking. Any other matching case lets the user choose Receive or Send.
                        var layoutConfig = await GetLayoutConfig(found);
                        if (layoutConfig != null)
                        {
                            currentConfig = InstallationSystemManager.Instance.GetTotalConfiguration();
                            //we ignore micBank (since it is not synched) and nulls (calculated in deploy, not in device)
                            matchesArmonia = LayoutEquals(currentConfig, layoutConfig);

                            var pluginsDataMismatch = InstSysDesyncSeverity.None;
                            if (matchesArmonia)
                            {
                                pluginsDataMismatch = await pluginsDataMatch(found);
                                // NeedRead still counts as a layout match; only NeedWriteMandatory
                                // turns it into a mismatch.
                                matchesArmonia = pluginsDataMismatch != InstSysDesyncSeverity.NeedWriteMandatory;
                            }

                            if (matchesArmonia)
                            {
                                LogManager.WriteTrace(
                                    "SystemModeManager: Layout and plugins params equals armonia ones");

                                // Reading without a dialog needs plugins to report None, so
                                // NeedRead always leads to the dialog, and it needs the server's
                                // editable gain limits to match.
                                if (pluginsDataMismatch == InstSysDesyncSeverity.None &&
                                    EditableConfigParamEquals(currentConfig.Config, layoutConfig))
                                {
                                    LogManager.WriteTrace(
                                        "SystemModeManager: Editable config params equals armonia ones");
                                    // Each scene goes through ignoreHandledValues with its own
                                    // configuration's handlers: the deployed scene with the read
                                    // layout, the local one with the local configuration. A
                                    // deployed scene that could not be read (null) counts as
                                    // different.
                                    var fromDeployed = ignoreHandledValues(await GetCurrentScene(found), layoutConfig.Config);
                                    var fromLayout = ignoreHandledValues(currentConfig.ActiveScene.Clone(), currentConfig.Config);
                                    if (fromDeployed != null && fromDeployed.IsEqual(fromLayout))
                                    {
                                        LogManager.WriteTrace(
                                            "SystemModeManager: Active scene equals armonia scene");

                                        //nothing changed so no need to ask
                                        result = new CardedMessageBoxResult(false, READ_ACTION);
                                    }
                                    else
                                    {
                                        LogManager.WriteTrace(
                                            "SystemModeManager: Active scene is invalid or different from the armonia one, ask user to read or send");

                                        //ask to the user
                                        result = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(
                                            LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.RunningSystem),
                                            LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedReadWriteQuestion),
                                            null,
                                            new List<CardedMessageBoxCard>
                                            {
                                                new CardedMessageBoxCard(
                                                    LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization
                                                        .AudioCommonTextKeys.Receive), ImagesLibrary.DeployReceive,
                                                    LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedReceiveDescription),
                                                    READ_ACTION, ImagesLibrary.DeployReceiveSize),
                                                new CardedMessageBoxCard(
                                                    LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization
                                                        .AudioCommonTextKeys.Send), ImagesLibrary.DeploySend,
                                                    LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedSendDescription),
                                                    SEND_ACTION, ImagesLibrary.DeploySendSize)
                                            }, LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization
                                                .AudioCommonTextKeys.YesContinue));
                                    }
                                }
                                else
                                {
                                    LogManager.WriteTrace(
                                        "SystemModeManager: Editable config params are invalid or different from the armonia one, ask user to read or send");

                                    //ask to the user
                                    result = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(
                                        LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.RunningSystem),
                                        LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedReadWriteQuestion),
                                        null,
                                        new List<CardedMessageBoxCard>
                                        {
                                            new CardedMessageBoxCard(
                                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization
                                                    .AudioCommonTextKeys.Receive), ImagesLibrary.DeployReceive,
                                                LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedReceiveDescription),
                                                READ_ACTION, ImagesLibrary.DeployReceiveSize),
                                            new CardedMessageBoxCard(
                                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization
                                                    .AudioCommonTextKeys.Send), ImagesLibrary.DeploySend,
                                                LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedSendDescription),
                                                SEND_ACTION, ImagesLibrary.DeploySendSize)
                                        }, LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization
                                            .AudioCommonTextKeys.YesContinue));
                                }
                            }
                            else
                            {
                                LogManager.WriteTrace(
                                    "SystemModeManager: Layout config mismatch, ask user to overwrite deploy or cancel");

                                //ask to the user
                                result = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(
                                    LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.RunningSystem),
                                    LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedWriteQuestion),
                                    null, null, LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.
                                        YesContinue), SEND_ACTION);
                            }
                        }
                        else
                        {
                            LogManager.WriteWarning(
                                "SystemModeManager: Can't get layout config from deployed, ask user to overwrite deploy or cancel");
                            //ask to the user
                            result = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(
                                LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.RunningSystem),
                                LocalizationManager.GetResource<string>(TextKeysArmonia.SystemDeployedWriteQuestion),
                                null, null, LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.
                                    YesContinue), SEND_ACTION);
                        }


                        // READ loads what the devices hold, passing the local total configuration
                        // along; a failed read aborts the switch.
                        if (!result.Canceled && result.Result == READ_ACTION)
                        {
                            LogManager.WriteTrace("SystemModeManager: reading deploy from remote");
                            //if yes then read it
                            if (!await InstallationSystemManager.Instance.ReadDeployed(found, currentConfig))
                            {
                                LogManager.WriteError("SystemModeManager: deploy read failed, operation aborted");
                                return false;
                            }
                        }
                        else if (!result.Canceled && result.Result == SEND_ACTION)
                        {
                            LogManager.WriteTrace(
                                "SystemModeManager: Undeploying current system then force deploy of ours");

                            var servers = found
                                .Where(x => x.Type.HasFlag(DeviceType.ServerPc)).ToList();

                            if (servers.Count == 0)
                            {
                                servers = found;
                            }

                            await InstallationSystemManager.Instance.ForceUndeploy(servers);

                            // DeployDesynch is set before each transition into Deployed that
                            // performs a new deploy; a failed TryDeploy in ActivateSystemMode
                            // resets it to Undefined.
                            IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.DeployDesynch;

                            showDeployPopup = true;
                        }
                        else
                        {
                            LogManager.WriteTrace("SystemModeManager: operation canceled by the user");
                            return false;
                        }
                    }
                    else
                    {
                        IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.DeployDesynch;

                        showDeployPopup = true;
                    }
                }
                //if we going offline from deployed
                else if (actualSysMode == SystemMode.Deployed && mode == SystemMode.Offline)
                {
                    LogManager.WriteTrace("SystemModeManager: Managing Deployed -> Offline transition");

                    InstallationSystemManager.Instance.IgnoreDeployed();
                }
                //from emulation we want deployed
                else if (actualSysMode == SystemMode.Emulation && mode == SystemMode.Deployed)
                {
                    IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.DeployDesynch;

                    showDeployPopup = true;
                }

                LogManager.WriteTrace(
                    "SystemModeManager: Deactivating system mode {0}", actualSysMode);
                // The old mode is always deactivated before the new one is activated; SystemMode
                // keeps the old value until ActivateSystemMode succeeds.
                await DeactivateSystemMode(actualSysMode);

                LogManager.WriteTrace(
                    "SystemModeManager: Activating system mode {0}", mode);

                // Removing the handler first leaves at most one subscription whatever a previous
                // switch left behind; it is added again only when this switch asked for the
                // running-system view.
                InstallationSystemManager.Instance.DeployStarted -= Instance_DeployStarted;

                if (showDeployPopup)
                {
                    InstallationSystemManager.Instance.DeployStarted += Instance_DeployStarted;
                }

                // For Deployed this is where TryDeploy runs; with the hook set,
                // Instance_DeployStarted shows the running-system view once the deploy starts.
                var activated = await ActivateSystemMode(mode);

                if (activated)
                {
                    // Leaving Deployed restores source sharing and zone parameters and recomputes
                    // whether the active scene differs.
                    if (actualSysMode == SystemMode.Deployed)
                    {
                        ensureSourcesSharing();
                        ensureZonesParameters();
                        reEvaluateActiveSceneModified();
                    }

                    return true;
                }

                LogManager.WriteError("SystemModeManager: Activation of system mode {0} failed! Fallback to {1}",
                    mode,
                    actualSysMode);

                //fallout
                if(!await ActivateSystemMode(actualSysMode))
                {
                    LogManager.WriteError("SystemModeManager: Fallback activation of system mode {0} failed! This is bad...",
                        actualSysMode);
                }

                // A failed attempt to enter Deployed gets the same zone restoration and scene
                // re-evaluation as leaving Deployed, without the source-sharing step.
                if (mode == SystemMode.Deployed)
                {
                    //try to recover from this issue (when deploy fails the setParams are setted on entities)
                    ensureZonesParameters();
                    reEvaluateActiveSceneModified();
                }

                return false;
            }
            catch (Exception e)
            {
                // Any exception thrown in the try block ends here, such as an unknown mode or
                // int.Parse in ignoreHandledValues; the method returns false and finally still
                // clears the guard.
                LogManager.WriteError(e.GetLogMessage("SystemModeManager: Can't set system mode"));
                return false;
            }
            finally
            {
                m_isChangingSysMode = null;
            }
        }

        /// <summary>
        /// Handles the DeployStarted event only while a switch has subscribed it. It creates a
        /// SystemRunningViewModel and shows its view on the next UI cycle. The handler removes
        /// itself in the callback passed to ShowViewFromViewModel.
        /// </summary>
        private void Instance_DeployStarted(object sender, System.EventArgs e)
        {
            var vm = new SystemRunningViewModel();

            Task.Factory.StartOnNextUiCycle(() =>
                {
                    IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, vm, o =>
                    {
                        InstallationSystemManager.Instance.DeployStarted -= Instance_DeployStarted;
                    });
                });
        }

        /// <summary>
        /// Returns the mode TrySetSystemMode is switching to, or null when no switch is running.
        /// </summary>
        public SystemMode? WhatIsChangingTo()
        {
            return m_isChangingSysMode;
        }

        /// <summary>
        /// Configuration read from deployed devices. IsServerConfig tells whether Config came from
        /// a server PC. For amplifiers, Config is their merged configuration and SourceConfigs
        /// holds the individual ones checked by LayoutEquals. SourceConfigs stays null for server
        /// layouts.
        /// </summary>
        public class LayoutConfig
        {
            public bool IsServerConfig { get; }
            public ConfigurationStatus Config { get; }
            public IReadOnlyList<ConfigurationStatus> SourceConfigs { get; }

            public LayoutConfig(bool isServerConfig, ConfigurationStatus config, IReadOnlyList<ConfigurationStatus> sourceConfigs = null)
            {
                IsServerConfig = isServerConfig;
                Config = config;
                SourceConfigs = sourceConfigs;
            }
        }
    }
