/*
 * Keeps the local zones, subzones, sources, speakers and scenes in step with the deployed server
 * by holding a WebSocket open to it and applying the JSON messages it pushes. Start indexes the
 * audio system's entities by their numeric ids and hooks deployable devices, then runs a
 * background loop that connects, reads whole messages, splits each at its first '/' into a
 * protocol tag and a JSON body, and calls each handler registered for that tag. The constructor
 * registers the state and config handlers plus plugin-supplied ones. Stop cancels the loop,
 * unhooks devices and clears the indexes, and a change of deployed server runs Stop then Start.
 */
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Windows.InstallSys.Commands;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Entities.InstallSys.Enums;
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Mathematics;
using DalroVio.Plugins;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.Audio.Windows.InstallSys.UpdateManagers
{
    /// <summary>
    /// Registered handlers run one message at a time on the receive loop, in the order they were
    /// registered for a tag, so a slow handler delays every later message.
    /// </summary>
    internal class ServerfullUpdateManager : BaseUpdateManager
    {
        #region SubClasses

        /// <summary>
        /// Body of a config-update message, read by manageConfigJSON; each part is optional, and
        /// its Type applies to every item in its list.
        /// </summary>
        internal class WSConfigMessage
        {
            #region Enumerations

            internal enum ScenesUpdateTypeEnum
            {
                Added,
                Removed,
                Updated,
                List,
            }

            internal enum SubZonesUpdateTypeEnum
            {
                Added,
                Removed,
                Updated,
                List
            }

            internal enum ZonesUpdateTypeEnum
            {
                Added,
                Removed,
                Updated,
                List
            }

            #endregion Enumerations

            #region SubClasses

            /// <summary>
            /// Deserialized along with the other parts; manageConfigJSON reads only the SubZones
            /// and Zones parts.
            /// </summary>
            internal class WSConfigSceneUpdate
            {
                #region Properties

                public ScenesUpdateTypeEnum Type { get; set; }
                public List<Project4221.Proto.Server.Pbcurrent> Scenes { get; set; }

                #endregion Properties
            }

            internal class WSConfigSubZonesUpdate
            {
                #region Properties

                public SubZonesUpdateTypeEnum Type { get; set; }
                public List<Project4221.Proto.Server.pbSubZone> SubZones { get; set; }

                #endregion Properties
            }

            internal class WSConfigZoneUpdate
            {
                #region Properties

                public ZonesUpdateTypeEnum Type { get; set; }
                public List<Project4221.Proto.Server.pbZone> Zones { get; set; }

                #endregion Properties
            }

            #endregion SubClasses

            #region Properties

            public WSConfigSceneUpdate Scenes { get; set; }
            public WSConfigZoneUpdate Zones { get; set; }
            public WSConfigSubZonesUpdate SubZones { get; set; }

            #endregion Properties
        }

        /// <summary>
        /// Body of a state-update message, read by manageJSON; a section missing from the JSON
        /// stays null and is skipped, so the server can send only what changed.
        /// </summary>
        internal class WSMessage
        {
            #region SubClasses

            /// <summary>
            /// Index is matched against the Id of a parametric filter in the first equalizer layer;
            /// all values are applied as received, with no dB conversion.
            /// </summary>
            internal class WSFilter
            {
                #region Properties

                public ParametricFilterType Type { get; set; }
                public double Frequency { get; set; }
                public double Q { get; set; }
                public double Gain { get; set; }
                public double Slope { get; set; }
                public bool Enable { get; set; }
                public int Index { get; set; }

                #endregion Properties
            }

            internal class WSPower
            {
                #region Properties

                public bool Power { get; set; }
                /// <summary>
                /// Only this flag is read, and it is copied to the system-wide standby trigger.
                /// </summary>
                public bool ForcedStandby { get; set; }

                #endregion Properties
            }

            internal class WSScene
            {
                #region SubClasses

                /// <summary>
                /// Id names the active scene; IsModified is copied to the manager's modified flag
                /// when that scene is known locally.
                /// </summary>
                internal class WSCurrent
                {
                    #region Properties

                    public uint Id { get; set; }
                    public bool IsModified { get; set; }

                    #endregion Properties
                }

                /// <summary>
                /// The list is treated as the complete scene set: unknown ids are added locally and
                /// local scenes whose id is missing are removed.
                /// </summary>
                internal class WSSceneInfo
                {
                    #region Properties

                    public uint Id { get; set; }
                    public String Name { get; set; }

                    #endregion Properties
                }

                #endregion SubClasses

                #region Properties

                public WSCurrent Current { get; set; }
                public List<WSSceneInfo> Scenes { get; set; }

                #endregion Properties
            }

            internal class WSSource
            {
                #region Properties

                public uint Id { get; set; }
                public double Gain { get; set; }
                public bool Mute { get; set; }
                public List<WSFilter> Filters { get; set; }

                #endregion Properties
            }

            /// <summary>
            /// The explicit lower-case names only pin the keys, since Newtonsoft's default matching
            /// on deserialize already ignores case, as it does for the other classes here.
            /// </summary>
            internal class WSSpeaker
            {
                #region Properties

                public uint Id { get; set; }
                [JsonProperty("gain")]
                public double Gain { get; set; }
                [JsonProperty("mute")]
                public bool Mute { get; set; }
                [JsonProperty("delay")]
                public double Delay { get; set; }
                [JsonProperty("polarity")]
                public bool Polarity { get; set; }

                #endregion Properties
            }

            internal class WSSubZone
            {
                #region Properties

                public uint Id { get; set; }
                public double Gain { get; set; }

                #endregion Properties
            }

            internal class WSZone
            {
                #region Properties

                public uint Id { get; set; }
                public double Gain { get; set; }
                public bool Mute { get; set; }
                public uint ActiveSource { get; set; }
                /// <summary>
                /// The list index is the priority passed to SetActiveSourceByPriority; manageJSON
                /// reads its Count without a null check, so a zone entry is expected to carry it.
                /// </summary>
                public List<uint> ActiveSourceByPriority { get; set; }
                public List<WSFilter> Filters { get; set; }

                #endregion Properties
            }

            #endregion SubClasses

            #region Properties

            public WSScene Scene { get; set; }
            public WSPower Power { get; set; }
            public List<WSZone> Zones { get; set; }
            public List<WSSource> Sources { get; set; }
            public List<WSSpeaker> Speakers { get; set; }
            public List<WSSubZone> SubZones { get; set; }

            #endregion Properties
        }

        #endregion SubClasses

        #region Fields

        /// <summary>
        /// Receive buffer size in bytes; a longer message is assembled from several reads until
        /// EndOfMessage, e.g. 2500 bytes arrive as 1024, 1024 and 452.
        /// </summary>
        private const int CHUNK_SIZE = 1024;

        /// <summary>
        /// Id indexes that turn ids in server messages into local entities; Start fills them and
        /// both Start and Stop clear them, so ids not present at Start are ignored.
        /// </summary>
        private readonly ThreadSafeDictionary<uint, IInstSysDeployableDevice> m_devices;
        private readonly ThreadSafeDictionary<uint, ISourceEntity> m_sources;
        private readonly ThreadSafeDictionary<uint, ISpeaker> m_speakers;
        private readonly ThreadSafeDictionary<uint, ISubZone> m_subZones;
        private readonly ThreadSafeDictionary<uint, IZone> m_zones;

        /// <summary>
        /// Token of the current run; Start creates a new source each time, so a loop from an
        /// earlier run keeps seeing its own cancelled token.
        /// </summary>
        private CancellationToken m_cancellationToken;
        private CancellationTokenSource m_cancellationTokenSource;
        /// <summary>
        /// Key is the protocol's Description text; the value holds that protocol's handlers in
        /// order. Received tags are upper-cased before lookup, so only upper-case keys can ever
        /// match.
        /// </summary>
        private readonly Dictionary<string, List<Action<string>>> m_protocolsActions;
        /// <summary>
        /// Guards against a second Start or Stop and keeps the receive loop running while true.
        /// </summary>
        private bool m_started;
        /// <summary>
        /// Shared by the loop, its catch block and Stop; the loop replaces it whenever it is null
        /// or not Open.
        /// </summary>
        private ClientWebSocket m_webSocket;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Handlers must be registered here, before Start, because Start builds the connection URL
        /// from the registered keys.
        /// </summary>
        public ServerfullUpdateManager(AudioSystem audioSystem, InstallationSystemManager installSysManager) : base(audioSystem, installSysManager)
        {
            m_protocolsActions = new Dictionary<string, List<Action<string>>>();
            m_zones = new ThreadSafeDictionary<uint, IZone>();
            m_subZones = new ThreadSafeDictionary<uint, ISubZone>();
            m_sources = new ThreadSafeDictionary<uint, ISourceEntity>();
            m_speakers = new ThreadSafeDictionary<uint, ISpeaker>();
            m_devices = new ThreadSafeDictionary<uint, IInstSysDeployableDevice>();
            installSysManager.PropertyChanged += InstallSysManager_PropertyChanged;
            // Built-in handlers are registered before plugin ones, so for a shared protocol they
            // run first.
            RegisterWebsocketProtocolHandler(WebSocketProtocol.StateUpdate, manageJSON);
            RegisterWebsocketProtocolHandler(WebSocketProtocol.ConfigUpdate, manageConfigJSON);
            // Each active plugin implementing IInstSysPlugin adds its protocol and handler pairs;
            // a protocol already registered gets the handler appended rather than replaced.
            foreach (IInstSysPlugin plugin in PluginManager.ActivePlugins.OfType<IInstSysPlugin>())
            {
                foreach ((WebSocketProtocol protocol, Action<String> action) in plugin.GetWsProtocols())
                {
                    RegisterWebsocketProtocolHandler(protocol, action);
                }
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Restarts the connection when the deployed server changes, since the socket URL and ids
        /// belong to the old server; Start reads nothing from its argument, so null is passed.
        /// </summary>
        private void InstallSysManager_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Manager.DeployedServer))
            {
                // Server has changed, need to re-initialize
                Stop();
                Start(null);
            }
        }

        /// <summary>
        /// When a deployable device finishes initializing, fetches the server's active scene and
        /// pushes the per-speaker, zone and subzone scene state into that device. Other entities
        /// and desynchronized initializations are skipped.
        /// </summary>
        private void deviceOnInitializationSucceeded(Object sender, InitializationSucceededEventArgs e)
        {
            RemoteableEntity remoteableEntity = e.Entity;
            if (!(remoteableEntity is IInstSysDeployableDevice device) || e.WasDesynchronized)
            {
                return;
            }
            // Runs off the event thread; StartNew with an async lambda returns a Task that is not
            // awaited, so failures are caught inside and only logged as warnings.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    SceneStatus sceneStatus = await InstallationSystemCommandsHelper.GetServerActiveScene(Manager.DeployedServer);

                    if (device is IRequireInternalSpeakerSceneUpdate spkUpd)
                    {
                        // Only statuses the device accepts are applied; each is also copied to the
                        // local speaker when that speaker is indexed and belongs to at least one
                        // zone.
                        foreach (SpeakerSceneStatus speakerStatus in sceneStatus.Speakers.Where(speakerStatus => spkUpd.IsValidSpeakerSceneStatus(speakerStatus)))
                        {
                            spkUpd?.UpdateSpeakerSceneStatus(speakerStatus);
                            if (m_speakers.TryGetValue(speakerStatus.SpeakerId, out var speaker) && speaker.Zones.Count > 0)
                            {
                                TrySetInstallSceneStatus(speaker, speakerStatus);
                            }
                        }
                    }
                    // A device may implement both update interfaces, in which case both blocks
                    // run.
                    if (device is IRequireInternalZoneSceneUpdate upd)
                    {
                        foreach (ZoneSceneStatus zoneStatus in sceneStatus.Zones.Where(zone => upd.IsValidZoneSceneStatus(zone)))
                        {
                            upd.UpdateZoneSceneStatus(zoneStatus);
                        }
                        foreach (SubZoneSceneStatus subZoneStatus in sceneStatus.SubZones.Where(subZone => upd.IsValidSubZoneSceneStatus(subZone)))
                        {
                            upd.UpdateSubZoneSceneStatus(subZoneStatus);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogManager.WriteWarning(ex.GetLogMessage());
                }
            });
        }

        /// <summary>
        /// Applies config updates; only Updated and List change anything, and each touches only
        /// entities already indexed by id, so unknown ids are ignored.
        /// </summary>
        private void manageConfigJSON(String json)
        {
            WSConfigMessage result = JsonConvert.DeserializeObject<WSConfigMessage>(json);
            if (result == null)
            {
                return;
            }
            if (result.SubZones != null)
            {
                // The part's Type is chosen once and applied to every subzone in the list.
                foreach (var subZoneMessage in result.SubZones.SubZones)
                {
                    switch (result.SubZones.Type)
                    {
                        case WSConfigMessage.SubZonesUpdateTypeEnum.Updated:
                        case WSConfigMessage.SubZonesUpdateTypeEnum.List:
                            if (m_subZones.TryGetValue(subZoneMessage.Id, out var subZone))
                            {
                                // NOTE: Only following properties are allowed to be changed
                                subZone.Name = subZoneMessage.Name;
                                // Limits arrive linear and are cast to double before conversion to
                                // dB, e.g. a linear 1.0 becomes 0 dB.
                                subZone.MaxGainLimit.EditableState = ((double)subZoneMessage.MaxGainLimit).LinearToDB();
                                subZone.MinGainLimit.EditableState = ((double)subZoneMessage.MinGainLimit).LinearToDB();
                                // Because of |=, a message can set the enable flag but never clear
                                // it.
                                subZone.GainLimitsEnable.EditableState |= subZoneMessage.GainLimitsEnable;
                            }
                            break;

                        case WSConfigMessage.SubZonesUpdateTypeEnum.Added:
                            break;

                        case WSConfigMessage.SubZonesUpdateTypeEnum.Removed:
                            break;
                    }
                }
            }
            // Same rules as subzones: only name, gain limits and the enable flag change, and only
            // for known zone ids.
            if (result.Zones != null)
            {
                foreach (var zoneMessage in result.Zones.Zones)
                {
                    switch (result.Zones.Type)
                    {
                        case WSConfigMessage.ZonesUpdateTypeEnum.Updated:
                        case WSConfigMessage.ZonesUpdateTypeEnum.List:
                            if (m_zones.TryGetValue(zoneMessage.Id, out var zone))
                            {
                                // NOTE: Only following properties are allowed to be changed
                                zone.Name = zoneMessage.Name;
                                zone.MaxGainLimit.EditableState = ((double)zoneMessage.MaxGainLimit).LinearToDB();
                                zone.MinGainLimit.EditableState = ((double)zoneMessage.MinGainLimit).LinearToDB();
                                zone.GainLimitsEnable.EditableState |= zoneMessage.GainLimitsEnable;
                            }
                            break;

                        case WSConfigMessage.ZonesUpdateTypeEnum.Added:
                            break;

                        case WSConfigMessage.ZonesUpdateTypeEnum.Removed:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a state update in a fixed order: scenes, power, zones, subzones, sources,
        /// speakers. Each section is optional, and entries with unknown ids are skipped.
        /// </summary>
        private void manageJSON(String json)
        {
            WSMessage result = JsonConvert.DeserializeObject<WSMessage>(json);
            if (result == null)
            {
                return;
            }

            if (result.Scene != null)
            {
                if (result.Scene.Scenes != null)
                {
                    // A known scene is only renamed; an unknown one is fetched from the server,
                    // and that call blocks the receive loop until it answers.
                    foreach (WSMessage.WSScene.WSSceneInfo? scene in result.Scene.Scenes)
                    {
                        Scene s = Manager.Scenes.FirstOrDefault(s => s.SceneId == scene.Id);
                        // New scenes are not sent, I have to request them
                        if (s == null)
                        {
                            // NOTE: first of all try to find scene status in list of scenes previously saved in database
                            SceneStatus? status = InstallationSystemCommandsHelper.GetServerScene(scene.Id).GetAwaiter().GetResult();
                            // If the server has no stored status, a new Scene built from just the
                            // id and name supplies one.
                            if (status == null)
                            {
                                Scene ns = new Scene(scene.Id, null) { Name = scene.Name };
                                status = ns.GetInstallSysStatus();
                            }
                            Manager.AddScene(status.Id, status, false);
                        }
                        else
                        {
                            s.Name = scene.Name;
                        }
                    }
                    // ToList takes a snapshot because RemoveScene changes Manager.Scenes during
                    // the loop. Example: local ids {1,2,3} and server list {1,3} remove scene 2.
                    foreach (Scene scene in Manager.Scenes.Where(scene => result.Scene.Scenes.All(sceneMessage => sceneMessage.Id != scene.SceneId)).ToList())
                    {
                        scene.IsActivating = false;
                        Manager.RemoveScene(scene);
                    }
                }
                // Runs after the list is reconciled, so a scene added in this same message can
                // become active; an unknown id leaves the active scene unchanged.
                if (result.Scene.Current != null)
                {
                    Scene current = Manager.Scenes.FirstOrDefault(scene => scene.SceneId == result.Scene.Current.Id);
                    if (current != null)
                    {
                        Manager.SetActiveScene(current);
                        Manager.IsActiveSceneModified = result.Scene.Current.IsModified;
                    }
                }
            }

            if (result.Power != null)
            {
                // Written through the singleton Instance rather than Manager.
                InstallationSystemManager.Instance.IsSystemStandbyTriggered = result.Power.ForcedStandby;
            }
            if (result.Zones != null)
            {
                foreach (WSMessage.WSZone? zone in result.Zones)
                {
                    if (m_zones.TryGetValue(zone.Id, out var z))
                    {
                        // The change goes through the base class's TryExecuteSynchronizingAction;
                        // its result is discarded.
                        _ = TryExecuteSynchronizingAction(z, x =>
                          {
                              x.ProvideGain.EditableState = zone.Gain.LinearToDB();
                              x.ProvideMute.EditableState = zone.Mute;
                              // Walks from the highest index down to priority 0; an id with no
                              // indexed source passes null. Example: [5, 9] sets priority 1 to
                              // source 9, then priority 0 to source 5.
                              for (Int32 priority = zone.ActiveSourceByPriority.Count - 1; priority >= 0; priority--)
                              {
                                  UInt32 id = zone.ActiveSourceByPriority[priority];
                                  ISourceEntity? source = m_sources.TryGetValue(id, out var sourceVal) ? sourceVal : null;
                                  x.SetActiveSourceByPriority(source, priority);
                              }
                              if (zone.Filters != null)
                              {
                                  foreach (WSMessage.WSFilter? filter in zone.Filters)
                                  {
                                      // Only parametric filters in the first layer are searched; a
                                      // filter whose Index matches no Id is skipped.
                                      IParametricFilter? f = x.Equalizer.Layers[0].Filters.OfType<IParametricFilter>().FirstOrDefault(x => x.Id == filter.Index);
                                      if (f != null)
                                      {
                                          f.Enable.EditableState = filter.Enable;
                                          f.Gain.EditableState = filter.Gain;
                                          f.Frequency.EditableState = filter.Frequency;
                                          f.Q.EditableState = filter.Q;
                                          f.Slope.EditableState = filter.Slope;
                                      }
                                  }
                              }
                          });
                    }
                }
            }
            if (result.SubZones != null)
            {
                foreach (WSMessage.WSSubZone? subzone in result.SubZones)
                {
                    if (m_subZones.TryGetValue(subzone.Id, out var sub))
                    {
                        // This overload also takes a selector that gives the subzone's RootEntity;
                        // only the gain is set, converted to dB.
                        _ = TryExecuteSynchronizingAction(sub, x => x.RootEntity, x => x.ProvideGain.EditableState = subzone.Gain.LinearToDB());
                    }
                }
            }
            if (result.Sources != null)
            {
                foreach (WSMessage.WSSource? source in result.Sources)
                {
                    if (m_sources.TryGetValue(source.Id, out var s))
                    {
                        // Source gain is converted to dB like zone gain; filters follow the same
                        // rules as for zones.
                        _ = TryExecuteSynchronizingAction(s, x =>
                          {
                              x.Gain.EditableState = source.Gain.LinearToDB();
                              x.Mute.EditableState = source.Mute;
                              if (source.Filters != null)
                              {
                                  foreach (WSMessage.WSFilter? filter in source.Filters)
                                  {
                                      IParametricFilter? f = x.Equalizer.Layers[0].Filters.OfType<IParametricFilter>().FirstOrDefault(x => x.Id == filter.Index);
                                      if (f != null)
                                      {
                                          f.Enable.EditableState = filter.Enable;
                                          f.Gain.EditableState = filter.Gain;
                                          f.Frequency.EditableState = filter.Frequency;
                                          f.Q.EditableState = filter.Q;
                                          f.Slope.EditableState = filter.Slope;
                                      }
                                  }
                              }
                          });
                    }
                }
            }
            if (result.Speakers != null)
            {
                foreach (WSMessage.WSSpeaker? speaker in result.Speakers)
                {
                    if (m_speakers.TryGetValue(speaker.Id, out var s))
                    {
                        // Gain is converted to dB; mute, delay and polarity are copied as
                        // received.
                        _ = TryExecuteSynchronizingAction(s, x =>
                          {
                              x.ProvideGain.EditableState = speaker.Gain.LinearToDB();
                              x.ProvideMute.EditableState = speaker.Mute;
                              x.ProvideDelay.EditableState = speaker.Delay;
                              x.Polarity.EditableState = speaker.Polarity;
                          });
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks the server-change handler so a disposed manager is not restarted.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            Manager.PropertyChanged -= InstallSysManager_PropertyChanged;
            base.DisposeManagedResources();
        }

        /// <summary>
        /// The key is the text of the enum value's DescriptionAttribute; a second handler for the
        /// same protocol is appended, so both run in registration order.
        /// </summary>
        protected void RegisterWebsocketProtocolHandler(WebSocketProtocol protocol, Action<String> action)
        {
            String protocolString = protocol.GetAttributeOfType<DescriptionAttribute>().Description.ToString();
            if (m_protocolsActions.TryGetValue(protocolString, out List<Action<String>> list))
            {
                list.Add(action);
                return;
            }
            m_protocolsActions.Add(protocolString, new List<Action<String>>() { action });
        }

        #endregion Methods

        #region IUpdateManager Implementation

        /// <summary>
        /// A second call does nothing until Stop runs. Rebuilds the id indexes from a snapshot of
        /// the audio system's entities, then starts the connect-and-receive loop.
        /// </summary>
        public override void Start(TotalConfigurationStatus config)
        {
            if (m_started)
            {
                return;
            }
            m_started = true;

            m_zones.Clear();
            m_subZones.Clear();
            m_sources.Clear();
            m_speakers.Clear();
            // Unhooks devices from a previous run before clearing, so no device keeps a stale
            // subscription.
            foreach (var device in m_devices)
            {
                device.Value.InitializationSucceeded -= deviceOnInitializationSucceeded;
            }
            m_devices.Clear();

            // Types are tested in order, so an entity matching more than one interface is indexed
            // only under the first match; subzones are indexed only through their zone.
            foreach (IEntity? entity in AudioSystem.Entities.ToList())
            {
                if (entity is IZone zone)
                {
                    m_zones[zone.ZoneId] = zone;
                    foreach (ISubZone subZone in zone.SubZones)
                    {
                        m_subZones[subZone.SubZoneId] = subZone;
                    }
                }
                else if (entity is ISourceEntity source)
                {
                    m_sources[source.SourceId] = source;
                }
                else if (entity is ISpeaker speaker)
                {
                    m_speakers[speaker.SpeakerId] = speaker;
                }
                else if (entity is IInstSysDeployableDevice device)
                {
                    // Removing before adding keeps at most one subscription per device even if it
                    // was already hooked.
                    device.InitializationSucceeded -= deviceOnInitializationSucceeded;
                    device.InitializationSucceeded += deviceOnInitializationSucceeded;
                    m_devices[device.DeviceId] = device;
                }
            }
            // A new source per run; the token is copied to a local so this loop keeps its own
            // token even after a restart replaces the fields.
            m_cancellationTokenSource = new CancellationTokenSource();
            m_cancellationToken = m_cancellationTokenSource.Token;
            CancellationToken token = m_cancellationToken;
            Task.Factory.StartNew(async () =>
            {
                // Ends once Stop clears m_started or cancels the token; otherwise any failure
                // leads to a reconnect attempt.
                while (m_started && !token.IsCancellationRequested)
                {
                    try
                    {
                        // Connects when there is no socket or the last one left the Open state.
                        if (m_webSocket == null || m_webSocket.State != WebSocketState.Open)
                        {
                            m_webSocket = new ClientWebSocket();
                            StringBuilder sb = new StringBuilder();
                            sb.Append($"ws://{Manager.DeployedServer.CommunicationAddress.Address}:{Manager.DeployedServer.InstSysWebSocketServerPort}");
                            sb.Append($"?clientId={PIoC.Get<IProvideSessionId>().SessionId}");
                            foreach (String protocol in m_protocolsActions.Keys)
                            {
                                sb.Append($"&protocols={protocol}");
                            }
                            await m_webSocket.ConnectAsync(new Uri(sb.ToString()), token);
                        }
                        Byte[] buffer = new Byte[CHUNK_SIZE];
                        while (m_webSocket.State == WebSocketState.Open)
                        {
                            StringBuilder jsonResult = new StringBuilder();
                            WebSocketReceiveResult result;
                            do
                            {
                                result = await m_webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                                // A Close frame is answered with a normal close, and the throw
                                // sends control to the catch block, which drops the socket so the
                                // next pass reconnects.
                                if (result.MessageType == WebSocketMessageType.Close)
                                {
                                    await m_webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None);
                                    throw new WebSocketException("Remote connection is closed, retry");
                                }
                                else
                                {
                                    String message = Encoding.UTF8.GetString(buffer, 0, result.Count);
                                    jsonResult.Append(message);
                                }
                            }
                            while (!result.EndOfMessage);
                            // Splitting at the first '/' only keeps slashes inside the JSON, e.g.
                            // STATE/{"a":"x/y"} gives STATE and {"a":"x/y"}. Messages with no '/'
                            // or an unregistered tag are ignored.
                            String[] msgSplitted = jsonResult.ToString().Split('/', 2);
                            if (msgSplitted.Length >= 2)
                            {
                                String protocol = msgSplitted[0].ToUpperInvariant();
                                String json = msgSplitted[1];
                                if (m_protocolsActions.TryGetValue(protocol, out List<Action<String>> value))
                                {
                                    foreach (Action<String> action in value)
                                    {
                                        // A handler exception leaves this loop for the catch
                                        // block, which drops the connection and reconnects after
                                        // the delay.
                                        action(json);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A cancelled loop leaves the socket alone: Stop disposes it, and the
                        // field may already hold the socket of the next start.
                        if (m_webSocket != null && !token.IsCancellationRequested)
                        {
                            m_webSocket.Dispose();
                            m_webSocket = null;
                        }
                    }
                    // Waits one second before the next pass, whether the socket closed or an error
                    // occurred; the wait does not watch the token.
                    if (m_started)
                    {
                        await Task.Delay(1000);
                    }
                }
            });
        }

        /// <summary>
        /// Does nothing if not started. Cancels the token before anything else, so the loop stops
        /// waiting and its catch block leaves the socket alone.
        /// </summary>
        public override void Stop()
        {
            if (!m_started)
            {
                return;
            }
            m_started = false;
            m_cancellationTokenSource.Cancel();

            foreach (var device in m_devices)
            {
                device.Value.InitializationSucceeded -= deviceOnInitializationSucceeded;
            }
            m_devices.Clear();

            // Errors from closing or disposing, including when no socket exists, are swallowed so
            // that Stop always goes on to clear the indexes.
            try
            {
                m_webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None).RunSynchronously();
                m_webSocket.Dispose();
            }
            catch { }
            // Clearing the indexes means a message still being handled after Stop finds no
            // entities for its ids.
            m_subZones.Clear();
            m_zones.Clear();
            m_speakers.Clear();
            m_sources.Clear();
        }

        #endregion IUpdateManager Implementation
    }
}
