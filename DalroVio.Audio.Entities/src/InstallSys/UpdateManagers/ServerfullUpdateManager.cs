/*
 * Keeps local audio entities in step with a deployed installation server over a WebSocket push
 * channel. Start indexes the system's zones, sub zones, sources, speakers and deployable devices
 * by id. It then runs a background loop that connects, reads whole text frames, splits each into a
 * protocol prefix and a body, and hands the body to every handler registered for that prefix. The
 * built-in handlers deserialize the body into WSMessage or WSConfigMessage and copy gains, mutes,
 * filters, scenes and names onto indexed entities, skipping ids that have no entry. Stop cancels
 * the loop and clears the indexes, and a change of deployed server runs Stop then Start.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using DalroVio.Audio.Entities.Scenes;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Entities.Zones.SubZones;
using DalroVio.Plugins;
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Entities.InstallSys.Enums;
using DalroVio.Mathematics;
using Project4221.Proto.Server;
using DalroVio.Entities;
using DalroVio.Audio.Common.InstallSys.Commands;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Entities.Speakers;
using DalroVio.Audio.Common.Zones;
using DalroVio.Audio.Common.Interfaces;
using System.ComponentModel;

namespace DalroVio.Audio.Entities.InstallSys.UpdateManagers
{
	internal class ServerfullUpdateManager : BaseUpdateManager
	{
		/// <summary>
		/// Size in bytes of the receive buffer; a frame longer than this is assembled from several
		/// ReceiveAsync reads until EndOfMessage is set.
		/// </summary>
		private const int CHUNK_SIZE = 1024;

		/// <summary>
		/// Devices whose InitializationSucceeded event Start hooked, keyed by DeviceId so Stop and
		/// the next Start can unhook each one.
		/// </summary>
		private readonly   ThreadSafeDictionary<UInt32, IInstSysDeployableDevice>				m_devices;
		/// <summary>
		/// Lookup tables filled by Start from AudioSystem.Entities and cleared by Stop; incoming
		/// messages address entities by these numeric ids.
		/// </summary>
		private readonly ThreadSafeDictionary<UInt32, ISourceEntity>							m_sources;
		private readonly ThreadSafeDictionary<UInt32, ISpeaker>									m_speakers;
		private readonly ThreadSafeDictionary<UInt32, ISubZone>									m_subZones;
		private readonly ThreadSafeDictionary<UInt32, IZone>									m_zones;
		private CancellationToken																m_cancellationToken;
		private CancellationTokenSource															m_cancellationTokenSource;
		/// <summary>
		/// Handlers keyed by the Description text of a WebSocketProtocol value; the keys also
		/// become the protocols query parameters of the connection URL.
		/// </summary>
		private readonly Dictionary<String, List<Action<String>>>								m_protocolsActions;
		/// <summary>
		/// Makes Start and Stop return early when repeated, and keeps the receive loop running
		/// while true.
		/// </summary>
		private Boolean																			m_started;
		/// <summary>
		/// Current connection; the receive loop opens a new one whenever this is null or not open.
		/// </summary>
		private WebSocket																		m_webSocket;

		public ServerfullUpdateManager(AudioSystem audioSystem, InstallationSystemManager installSysManager)
				: base(audioSystem, installSysManager)
		{
			m_protocolsActions = new Dictionary<String, List<Action<String>>>();
			m_zones = new ThreadSafeDictionary<UInt32, IZone>();
			m_subZones = new ThreadSafeDictionary<UInt32, ISubZone>();
			m_sources = new ThreadSafeDictionary<UInt32, ISourceEntity>();
			m_speakers = new ThreadSafeDictionary<UInt32, ISpeaker>();
			m_devices = new ThreadSafeDictionary<UInt32, IInstSysDeployableDevice>();

			// Removed again in DisposeManagedResources through Manager.
			installSysManager.PropertyChanged += InstallSysManager_PropertyChanged;

			// Built-in handlers are registered before plugin handlers, so for a shared protocol
			// they run first on each message.
			RegisterWebsocketProtocolHandler(WebSocketProtocol.StateUpdate, manageJSON);
			RegisterWebsocketProtocolHandler(WebSocketProtocol.ConfigUpdate, manageConfigJSON);

			foreach (IInstSysPlugin plugin in PluginManager.ActivePlugins.OfType<IInstSysPlugin>())
			{
				// Plugin protocols join the same table, so they are also requested in the
				// connection URL and dispatched by the receive loop.
				foreach ((WebSocketProtocol protocol, Action<String> action) in plugin.GetWsProtocols())
				{
					RegisterWebsocketProtocolHandler(protocol, action);
				}
			}
		}

		private void InstallSysManager_PropertyChanged(Object sender, PropertyChangedEventArgs e) {
			// A new deployed server means a new endpoint, so the loop is stopped and a fresh one
			// started, which also rebuilds the entity tables.
			if (e.PropertyName == nameof(InstallationSystemManager.DeployedServer))
			{
				Stop();
				Start(null);
			}
		}

		private void deviceOnInitializationSucceeded(Object sender, InitializationSucceededEventArgs e)
		{
			// The cast requires the arguments to be RemoteableEntityEventArgs; any other type
			// throws here.
			RemoteableEntity entity = ((RemoteableEntityEventArgs) e).Entity;

			// Only deployable devices are handled, and an initialization reported as
			// desynchronized is skipped.
			if (!(entity is IInstSysDeployableDevice device) || e.WasDesynchronized)
			{
				return;
			}

			// Runs off the event thread; any failure, including a failed scene query, is logged as
			// a warning instead of reaching the event raiser.
			Task.Factory.StartNew(async () => {
				try
				{
					SceneStatus sceneStatus = await InstallationSystemCommandsHelper.GetServerActiveScene(Manager.DeployedServer);
				
					if (device is IRequireInternalSpeakerSceneUpdate spkUpd) {
						// Only statuses the device accepts are applied; for a speaker in the table
						// that belongs to at least one zone, the status also goes to
						// TrySetInstallSceneStatus.
						foreach (SpeakerSceneStatus SpkSceneStatus in sceneStatus.Speakers.Where(speakerStatus => spkUpd.IsValidSpeakerSceneStatus(speakerStatus))) {
							spkUpd?.UpdateSpeakerSceneStatus(SpkSceneStatus);
							if (m_speakers.TryGetValue(SpkSceneStatus.SpeakerId, out ISpeaker spk)) {
								if (spk.Zones.Count > 0) {
									TrySetInstallSceneStatus(spk, SpkSceneStatus);
								}
							}
						}
					}

					// Zone statuses are applied before sub zone statuses, each filtered by the
					// device's own validity check.
					if (device is IRequireInternalZoneSceneUpdate upd) {
						foreach (ZoneSceneStatus zone in sceneStatus.Zones.Where(zone => upd.IsValidZoneSceneStatus(zone))) {
							upd.UpdateZoneSceneStatus(zone);
						}

						foreach (SubZoneSceneStatus subZone in sceneStatus.SubZones.Where(subZone => upd.IsValidSubZoneSceneStatus(subZone))) {
							upd.UpdateSubZoneSceneStatus(subZone);
						}
					}
				}
				catch (Exception ex)
				{
					LogManager.WriteWarning(ex.GetLogMessage());
				}
			});
		}

		private void manageConfigJSON(String json)
		{
			// A null result, as from the JSON text null, ends handling with nothing changed.
			WSConfigMessage wsConfigMessage = JsonConvert.DeserializeObject<WSConfigMessage>(json);

			if (wsConfigMessage == null)
			{
				return;
			}

			// Only Updated and List change entities; Added and Removed are accepted and ignored.
			if (wsConfigMessage.SubZones != null) {
				foreach (pbSubZone subZone in wsConfigMessage.SubZones.SubZones) {
					switch (wsConfigMessage.SubZones.Type) {
						case WSConfigMessage.SubZonesUpdateTypeEnum.Updated:
						case WSConfigMessage.SubZonesUpdateTypeEnum.List:
							if (m_subZones.TryGetValue(subZone.Id, out ISubZone s)) {
								s.Name = subZone.Name;
								// Limits arrive as linear gain and are converted to dB before
								// being stored.
								s.MaxGainLimit.EditableState = ConversionHelper.LinearToDB(subZone.MaxGainLimit);
								s.MinGainLimit.EditableState = ConversionHelper.LinearToDB(subZone.MinGainLimit);
								// The OR means a true from the server enables the limits, but a
								// false never turns off limits already enabled locally.
								s.GainLimitsEnable.EditableState = s.GainLimitsEnable.EditableState || subZone.GainLimitsEnable;
							}
							break;

						case WSConfigMessage.SubZonesUpdateTypeEnum.Added:
						case WSConfigMessage.SubZonesUpdateTypeEnum.Removed:
							break;
					}
				}
			}
			// Zones follow the same rules as sub zones.
			if (wsConfigMessage.Zones != null) {
				foreach (pbZone zone in wsConfigMessage.Zones.Zones) {
					switch (wsConfigMessage.Zones.Type) {
						case WSConfigMessage.ZonesUpdateTypeEnum.Updated:
						case WSConfigMessage.ZonesUpdateTypeEnum.List:
							if (m_zones.TryGetValue(zone.Id, out IZone z)) {
								z.Name = zone.Name;
								z.MaxGainLimit.EditableState = ConversionHelper.LinearToDB(zone.MaxGainLimit);
								z.MinGainLimit.EditableState = ConversionHelper.LinearToDB(zone.MinGainLimit);
								z.GainLimitsEnable.EditableState = z.GainLimitsEnable.EditableState || zone.GainLimitsEnable;
							}
							break;

						case WSConfigMessage.ZonesUpdateTypeEnum.Added:
						case WSConfigMessage.ZonesUpdateTypeEnum.Removed:
							break;
					}
				}
			}
		}

		private void manageJSON(String json)
		{
			WSMessage result = JsonConvert.DeserializeObject<WSMessage>(json);
			
			if (result == null)
			{
				return;
			}
			// Each top-level section is optional and applied only when present.
			if (result.Scene != null) {
				if (result.Scene.Scenes != null)
				{
					foreach (WSMessage.WSScene.WSSceneInfo scene in result.Scene.Scenes)
					{
						// A listed scene that is not known locally is fetched from the server; the
						// call blocks the receive loop until it returns.
						Scene s = Manager.Scenes.FirstOrDefault(s => s.SceneId == scene.Id);

						if (s == null)
						{
							SceneStatus sceneSatus =  InstallationSystemCommandsHelper.GetServerScene(scene.Id).GetAwaiter().GetResult();

							// When the server returns no status for that id, a local scene with
							// only the id and listed name is built instead.
							if (sceneSatus == null)
							{
								sceneSatus = new Scene(scene.Id, null){Name = scene.Name}.GetInstallSysStatus();
							}

							Manager.AddScene(sceneSatus.Id, sceneSatus, false);
						}
						else
						{
							s.Name = scene.Name;
						}
					}

					// Local scenes whose id is missing from the server list are removed, e.g.
					// local 1, 2, 3 against server 1, 3 removes scene 2; ToList snapshots the
					// sequence so RemoveScene does not alter what is being enumerated.
					foreach (Scene scene in Manager.Scenes.Where(e => result.Scene.Scenes.All(y => y.Id != e.SceneId)).ToList())
					{
						scene.IsActivating = false;
						Manager.RemoveScene(scene);
					}
				}

				if (result.Scene.Current != null)
				{
					// Runs after the list is reconciled, so a current id added just above is
					// already found; an unknown id is ignored.
					Scene scene = Manager.Scenes.FirstOrDefault(s => s.SceneId == result.Scene.Current.Id);

					if (scene != null)
					{
						Manager.SetActiveScene(scene);
						Manager.IsActiveSceneModified = result.Scene.Current.IsModified;
					}
				}
			}

			if (result.Power != null)
			{
				InstallationSystemManager.Instance.IsSystemStandbyTriggered = result.Power.ForcedStandby;
			}

			if (result.Zones != null)
			{
				foreach (WSMessage.WSZone zone in result.Zones)
				{
					if (m_zones.TryGetValue(zone.Id, out IZone z))
					{
						// All updates for one zone are applied together inside
						// TryExecuteSynchronizingAction.
						TryExecuteSynchronizingAction(z, x =>
						{
							x.ProvideGain.EditableState = ConversionHelper.LinearToDB(zone.Gain);
							x.ProvideMute.EditableState = zone.Mute;

							// Walks priorities from last to first, setting each slot by index; an
							// id with no source in the table sets that slot to null. Example: [7,
							// 3] sets slot 1 to source 3, then slot 0 to source 7.
							for (Int32 i = zone.ActiveSourceByPriority.Count - 1; i >= 0; i--)
							{
								UInt32 sourceId = zone.ActiveSourceByPriority[i];
								ISourceEntity source = m_sources.TryGetValue(sourceId, out ISourceEntity src) ? src : null;

								x.SetActiveSourceByPriority(source, i);
							}

							if (zone.Filters != null)
							{
								foreach (WSMessage.WSFilter filter in zone.Filters) {
									// Only the first equalizer layer is searched, and a filter is
									// matched by its Id against the message's Index; unmatched
									// indexes are dropped. Filter gain is stored as sent, without
									// the linear-to-dB conversion used for zone gain.
									IParametricFilter f = x.Equalizer.Layers[0].Filters.OfType<IParametricFilter>().FirstOrDefault(f => f.Id == filter.Index);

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
				foreach (WSMessage.WSSubZone subzone in result.SubZones)
				{
					if (m_subZones.TryGetValue(subzone.Id, out ISubZone s))
					{
						// This overload also receives a selector returning the sub zone's
						// RootEntity; only the gain is updated.
						TryExecuteSynchronizingAction(s, x => x.RootEntity, x => x.ProvideGain.EditableState = ConversionHelper.LinearToDB(subzone.Gain));
					}
				}
			}

			if (result.Sources != null)
			{
				foreach (WSMessage.WSSource source in result.Sources)
				{
					if (m_sources.TryGetValue(source.Id, out ISourceEntity e))
					{
						TryExecuteSynchronizingAction(e, x =>
						{
							x.Gain.EditableState = ConversionHelper.LinearToDB(source.Gain);
							x.Mute.EditableState = source.Mute;


							if (source.Filters != null)
							{
								foreach (WSMessage.WSFilter filter in source.Filters) {
									// Same filter matching as for zones.
									IParametricFilter f = x.Equalizer.Layers[0].Filters.OfType<IParametricFilter>().FirstOrDefault(f => f.Id == filter.Index);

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
				foreach (WSMessage.WSSpeaker speaker in result.Speakers)
				{
					if (m_speakers.TryGetValue(speaker.Id, out ISpeaker s))
					{
						TryExecuteSynchronizingAction(s, x =>
						{
							x.ProvideGain.EditableState = ConversionHelper.LinearToDB(speaker.Gain);
							x.ProvideMute.EditableState = speaker.Mute;
							// Delay and polarity are stored as received; only gain is converted
							// from linear to dB.
							x.ProvideDelay.EditableState = speaker.Delay;
							x.Polarity.EditableState = speaker.Polarity;
						});
					}
				}
			}
		}

		protected override void DisposeManagedResources()
		{
			// Unhooks the handler added in the constructor so a server change no longer restarts
			// this instance.
			Manager.PropertyChanged -= InstallSysManager_PropertyChanged;
			
			base.DisposeManagedResources();
		}

		protected void RegisterWebsocketProtocolHandler(WebSocketProtocol protocol, Action<String> action) {
			// The key is the enum value's Description text, which the URL sends and incoming
			// prefixes are matched against.
			String protocolName = protocol.GetAttributeOfType<DescriptionAttribute>().Description;

			// Registering the same action twice makes it run twice per message, in registration
			// order.
			if (m_protocolsActions.TryGetValue(protocolName, out List<Action<String>> actions))
			{
				actions.Add(action);
			}
			else
			{
				m_protocolsActions.Add(protocolName, new List<Action<String>> { action });
			}
		}

		public override void Start(TotalConfigurationStatus config)
		{
			// A second Start while running returns at once, so Stop must come first to rebuild the
			// tables.
			if (m_started)
			{
				return;
			}

			m_started =  true;

			m_zones.Clear();
			m_subZones.Clear();
			m_sources.Clear();
			m_speakers.Clear();

			foreach (KeyValuePair<UInt32, IInstSysDeployableDevice> d in m_devices)
			{
				// Unhooks the previous run's devices before clearing, so no device keeps a stale
				// subscription.
				d.Value.InitializationSucceeded -= deviceOnInitializationSucceeded;
			}

			m_devices.Clear();

			// ToList snapshots the entity collection. Sub zones are reached only through their
			// zone, and an entity matching several interfaces lands only in the first matching
			// case.
			foreach (IEntity entity in AudioSystem.Entities.ToList())
			{
				switch (entity)
				{
					case IZone zone:
						m_zones[zone.ZoneId] = zone;

						foreach (ISubZone subZone in zone.SubZones)
						{
							m_subZones[subZone.SubZoneId] = subZone;
						}

						break;
					case ISourceEntity source:
						m_sources[source.SourceId] = source;
					break;

					case ISpeaker speaker:
						m_speakers[speaker.SpeakerId] = speaker;
					break;
					case IInstSysDeployableDevice device:
						// Removing before adding leaves the handler attached exactly once even if
						// it already was.
						device.InitializationSucceeded -= deviceOnInitializationSucceeded;	// Just to be sure
						device.InitializationSucceeded += deviceOnInitializationSucceeded;

						m_devices[device.DeviceId] = device;
					break;
				}
			}

			m_cancellationTokenSource = new CancellationTokenSource();
			m_cancellationToken = m_cancellationTokenSource.Token;

			// The loop captures this local token, so a later Start that replaces the field does
			// not affect a loop from an earlier run.
			CancellationToken token = m_cancellationToken;

			Task.Factory.StartNew(async () => {
				while (m_started && !token.IsCancellationRequested)
				{
					try
					{
						if (m_webSocket == null || m_webSocket.State != WebSocketState.Open)
						{
							StringBuilder sb = new StringBuilder();

							sb.Append($"ws://{Manager.DeployedServer.CommunicationAddress.Address}:{Manager.DeployedServer.InstSysWebSocketServerPort}");

							sb.Append($"?clientId={PIoC.Get<IProvideSessionId>().SessionId}");

							foreach (String protocol in m_protocolsActions.Keys)
							{
								sb.Append($"&protocols={protocol}");
							}
							
							m_webSocket =  await WebSocketFactory.ConnectAsync(new Uri(sb.ToString()), Manager.DeployedServer.GetLocalCommunicationAddress(), token);
						}

						Byte[] buffer = new Byte[CHUNK_SIZE];

						// Each pass assembles one complete message; reading continues until the
						// socket leaves Open.
						while (m_webSocket.State == WebSocketState.Open) {
							StringBuilder jsonResult = new StringBuilder();
							WebSocketReceiveResult result;

							do {
								result = await m_webSocket.ReceiveAsync(new ArraySegment<Byte>(buffer), token);

								// A Close frame is acknowledged and turned into an exception, so
								// the catch below drops the socket and the outer loop reconnects.
								if (result.MessageType == WebSocketMessageType.Close)
								{
									await m_webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None);

									throw new WebSocketException("Remote connection is closed, retry");
								}

								String json = Encoding.UTF8.GetString(buffer, 0, result.Count);

								jsonResult.Append(json);

							} while (!result.EndOfMessage);

							// Text before the first slash is the protocol name and the rest is
							// passed on unchanged, so "ABC/{"x":"a/b"}" yields "ABC" and the JSON
							// with its inner slash kept. Text without a slash is dropped.
							String[] messages = jsonResult.ToString().Split('/', 2);

							if (messages.Length >= 2)
							{
								// The prefix is upper-cased before lookup, so it matches only keys
								// stored in upper case.
								String type = messages[0].ToUpperInvariant();
								String message = messages[1];

								if (m_protocolsActions.TryGetValue(type, out List<Action<String>> actions))
								{
									foreach (Action<String> action in actions)
									{
										action(message);
									}
								}
							}
						}
					}
					catch (Exception)
					{
						// Any failure drops the socket so the next pass reconnects; after
						// cancellation the socket is left for Stop to close.
						if (m_webSocket != null && !token.IsCancellationRequested)
						{
							m_webSocket.Dispose();
							m_webSocket = null;
						}
					}

					// Waits one second between passes, which spaces out retries while the server
					// is unreachable.
					if (m_started)
					{
						await Task.Delay(1000);
					}
				}
			});
		}

		public override void Stop() {
			if (!m_started)
			{
				return;
			}

			m_started = false;

			// Cancelling ends pending connect and receive calls in the loop and stops it.
			m_cancellationTokenSource.Cancel();

			foreach (KeyValuePair<UInt32, IInstSysDeployableDevice> d in m_devices)
			{
				d.Value.InitializationSucceeded -= deviceOnInitializationSucceeded;
			}
			
			m_devices.Clear();

			
			// Close and dispose errors, including when no socket exists, are ignored so the tables
			// below are still cleared.
			try
			{
				m_webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None).RunSynchronously();
				m_webSocket.Dispose();
			}
			catch
			{
				//Ignore
			}

			
			m_subZones.Clear();
			m_zones.Clear();
			m_speakers.Clear();
			m_sources.Clear();
		}
		
		/// <summary>
		/// Body of a config update: each part carries an update type and the affected items.
		/// </summary>
		internal class WSConfigMessage
		{
			public WSConfigSceneUpdate Scenes { get; set; }
			public WSConfigZoneUpdate Zones { get; set; }
			public WSConfigSubZonesUpdate SubZones { get; set; }

			internal class WSConfigSceneUpdate
			{
				public ScenesUpdateTypeEnum Type { get; set; }
				public List<Pbcurrent> Scenes { get; set; }
			}

			internal class WSConfigSubZonesUpdate
			{
				public SubZonesUpdateTypeEnum Type { get; set; }
				public List<pbSubZone> SubZones { get; set; }
			}

			internal class WSConfigZoneUpdate
			{
				public ZonesUpdateTypeEnum Type { get; set; }
				public List<pbZone> Zones { get; set; }
			}

			internal enum ScenesUpdateTypeEnum
			{
				Added,
				Removed,
				Updated,
				List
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
		}

		/// <summary>
		/// Body of a state update; a section absent from the JSON stays null and is skipped by
		/// manageJSON.
		/// </summary>
		internal class WSMessage
		{
			public WSScene Scene { get; set; }
			public WSPower Power { get; set; }
			public List<WSZone> Zones { get; set; }
			public List<WSSource> Sources { get; set; }
			public List<WSSpeaker> Speakers { get; set; }
			public List<WSSubZone> SubZones { get; set; }

			internal class WSFilter
			{
				public ParametricFilterType Type { get; set; }
				public Double Frequency { get; set; }
				public Double Q { get; set; }
				public Double Gain { get; set; }
				public Double Slope { get; set; }
				public Boolean Enable { get; set; }
				/// <summary>
				/// Matched against a parametric filter's Id in the first equalizer layer.
				/// </summary>
				public Int32 Index { get; set; }
			}

			internal class WSPower
			{
				public Boolean Power { get; set; }
				public Boolean ForcedStandby { get; set; }
			}

			internal class WSScene
			{
				public WSCurrent Current { get; set; }
				public List<WSSceneInfo> Scenes { get; set; }

				internal class WSCurrent
				{
					public UInt32 Id { get; set; }
					public Boolean IsModified { get; set; }
				}

				internal class WSSceneInfo
				{
					public UInt32 Id { get; set; }
					public String Name { get; set; }
				}
			}

			internal class WSSource
			{
				public UInt32 Id { get; set; }
				public Double Gain { get; set; }
				public Boolean Mute { get; set; }

				public List<WSFilter> Filters { get; set; }
			}

			internal class WSSpeaker
			{
				public UInt32 Id { get; set; }
				[JsonProperty("gain")]
				public Double Gain { get; set; }
				[JsonProperty("mute")]
				public Boolean Mute { get; set; }
				[JsonProperty("delay")]
				public Double Delay { get; set; }
				[JsonProperty("polarity")]
				public Boolean Polarity { get; set; }
			}

			internal class WSSubZone
			{
				public UInt32 Id { get; set; }
				public Double Gain { get; set; }
			}

			internal class WSZone
			{
				public UInt32 Id { get; set; }
				/// <summary>
				/// Linear gain; manageJSON converts it to dB.
				/// </summary>
				public Double Gain { get; set; }
				public Boolean Mute { get; set; }
				public UInt32 ActiveSource { get; set; }

				/// <summary>
				/// Source ids in priority order, applied by position starting from the last.
				/// </summary>
				public List<UInt32> ActiveSourceByPriority { get; set; }

				public List<WSFilter> Filters { get; set; }
			}
		}
	}
}
