/*
 * Creates a collector for each remote entity that has a known model and is listed as monitored,
 * and drives those collectors with timers for discovery, optional shared polling, data collection
 * and metrics collection. Entities arrive through the communication manager's found and removed
 * events. They are re-checked when models update or when an unmonitored entity's EasySwapId
 * changes. Collectors live in a thread-safe dictionary keyed by entity UniqueId; each timer
 * callback walks it, logs per-collector exceptions without stopping the walk, and hands the batch
 * to the cloud bridge. The timers do nothing until StartCollectingData schedules them, and
 * disposal stops them before every collector is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CloudMonitorGateway.Bridge;
using CloudMonitorGateway.Helpers;
using CloudMonitorGateway.Managers.Collectors;
using CloudMonitorGateway.Model;
using static CloudMonitorGateway.Model.AppSettings;
using CloudMonitorGateway.Model.Data;
using static CloudMonitorGateway.Model.Data.EntityData;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Network.EventArguments;
using DalroVio.Diagnostics.Logging;

namespace CloudMonitorGateway.Managers
{
    public partial class EntityCollectorsManager : ManagerBase
    {
        private readonly CloudBridge                                                     m_cloudBridge;
        /// <summary>
        /// Fallback collection period in milliseconds, used by setCollectionPeriod when the
        /// telemetry period works out below 5000 ms.
        /// </summary>
        private readonly int                                                             m_collectionInterval;
        private readonly Timer                                                           m_collectionTimer;
        private readonly Timer                                                           m_metricsCollectionTimer;
        private readonly CommunicationManager                                            m_communication;
        private readonly DeployManager                                                   m_deployManager;
        /// <summary>
        /// Remembers, per link UniqueId, the public-event socket port that was discarded at the end
        /// of an OpenCloseWhilePolling round, so the next round can reopen the socket on the same
        /// port. It is a plain dictionary and is touched only inside the polling callback.
        /// </summary>
        private readonly Dictionary<string, int>                                         m_discardedPublicEventsPorts;
        private readonly int                                                             m_discoveryInterval;
        private readonly Timer                                                           m_discoveryTimer;
        /// <summary>
        /// Collectors keyed by entity UniqueId; TryGetCollector looks ids up after replacing ':'
        /// with '|'.
        /// </summary>
        private readonly ThreadSafeDictionary<string, BaseEntityCollector>               m_entities;
        private readonly EntityModelsManager                                             m_modelsManager;
        private readonly int                                                             m_pollingInterval;
        private readonly PollStrategy                                                    m_pollingStrategy;
        /// <summary>
        /// Null unless the polling strategy is Default, which is why every use goes through the
        /// null-conditional operator.
        /// </summary>
        private readonly Timer                                                           m_pollingTimer;
        private readonly SystemManager                                                   m_systemManager;
        private readonly EntityCollectorsManagerSettings                                 m_settings;

        /// <summary>
        /// Each flag keeps a callback from starting a new run while its previous run is still
        /// working; it is set on entry and cleared in a finally block, so an exception cannot leave
        /// it stuck.
        /// </summary>
        private bool m_isCollecting;
        private bool m_isCollectingMetrics;
        private bool m_isPolling;

        /// <summary>
        /// Chooses how the shared polling round treats ZMQ public-event data; a value outside the
        /// three handled cases makes every polling round throw, and that exception is logged.
        /// </summary>
        public ZmqPubEventStrategy ZmqPublicEventStrategy { get; set; }

        public EntityCollectorsManager(CommunicationManager     communicationManager,
                                       EntityModelsManager      modelsManager,
                                       CloudBridge              cloudBridge,
                                       SystemManager            systemManager,
                                       DeployManager            deployManager,
                                       EntityCollectorsManagerSettings settings)
        {
            m_communication = communicationManager;
            m_modelsManager = modelsManager;
            m_cloudBridge = cloudBridge;
            m_systemManager = systemManager;
            m_deployManager = deployManager;
            m_settings = settings;

            // polling
            m_pollingStrategy = settings.PollingStrategy;
            // With PerEntity or any other strategy no shared polling timer exists, and collectors
            // get their own interval in startEntityCollector instead.
            if (m_pollingStrategy == PollStrategy.Default)
            {
                m_pollingTimer = new Timer(OnPollingTimeout);
            }
            m_pollingInterval = settings.PollingInterval;

            // collection
            m_collectionTimer = new Timer(OnCollectionTimeout);
            m_collectionInterval = settings.CollectionInterval;
            
            // Like the other timers here, it is built with only a callback and does not fire until
            // Change is called.
            m_metricsCollectionTimer = new Timer(OnMetricsTimeout);

            // discovery
            m_discoveryTimer = new Timer(OnDiscoveryTimeout);
            m_discoveryInterval = settings.DiscoveryInterval;

            // entities
            m_entities = new ThreadSafeDictionary<string, BaseEntityCollector>();
            m_discardedPublicEventsPorts = new Dictionary<string, int>();

            // subscribe to events
            modelsManager.ModelsUpdated += ModelsManager_ModelsUpdated;
            m_communication.RemoteEntityFound += CommunicationManager_RemoteEntityFound;
            m_communication.RemoteEntityRemoved += CommunicationManager_RemoteEntityRemoved;
            m_systemManager.TelemetryPeriodChanged += m_systemManager_TelemetryPeriodChanged;
        }

        private void CommunicationManager_RemoteEntityFound(object? sender, RemoteEntityFoundEventArgs e)
        {
            startEntityCollector(e.Entity);
        }

        private void CommunicationManager_RemoteEntityRemoved(object? sender, RemoteEntityRemovedEventArgs e)
        {
            stopEntityCollector(e.Entity);
        }

        /// <summary>
        /// Attached only to entities that were found but not monitored; a new EasySwapId retries
        /// the start, which may now pass the monitoring check.
        /// </summary>
        private void Entity_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteEntity.EasySwapId))
            {
                if (sender is RemoteEntity entity)
                {
                    startEntityCollector(entity);
                }
            }
        }

        private void m_systemManager_TelemetryPeriodChanged(object? sender, int newTelemetryPeriod)
        {
            setCollectionPeriod(newTelemetryPeriod);
        }

        /// <summary>
        /// Entities without a collector are retried, because an entity with an unknown model was
        /// logged and skipped when it was first found.
        /// </summary>
        private void ModelsManager_ModelsUpdated(object? sender, EventArgs e)
        {
            foreach (var entity in m_communication.RemoteEntities)
            {
                if (!m_entities.ContainsKey(entity.UniqueId))
                {
                    startEntityCollector(entity);
                }
            }
        }

        /// <summary>
        /// Builds one batch of entity data plus the gateway's own data and sends it in a single
        /// call.
        /// </summary>
        private void OnCollectionTimeout(object? state)
        {
            if (m_isCollecting)
            {
                LogManager.WriteTrace("Collection skipped because we are already collecting");
                return;
            }

            m_isCollecting = true;

            LogManager.WriteTrace("Collecting...");
            try
            {
                // With no monitored devices nothing is sent, not even gateway data; the finally
                // block still clears the flag.
                if (m_deployManager.MonitoredDevices.Count == 0)
                {
                    LogManager.WriteWarning("There isn't any device to monitor so we don't send our data neither");
                    return;
                }

                var collectedData = new List<BaseAmpUpdateData>();
                foreach (var (key, collector) in m_entities)
                {
                    try
                    {
                        // A collector returning null contributes nothing, and a throwing collector
                        // is logged while the loop goes on.
                        var data = collector.Collect();
                        if (data != null)
                        {
                            collectedData.Add(data);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsError($"Exception while collecting entity {collector.Entity.GetLogDetails()}");
                    }
                }

                var deviceInfoData = m_systemManager.GetMyDeviceInfoData();
                var deviceFaultsData = m_systemManager.GetMyDeviceFaultsData();

                // gather DMD stuff
                var dmdProjectId = DMDHelper.GetDMDProjectId("127.0.0.1").GetAwaiter().GetResult();
                var dmdActive = dmdProjectId != Guid.Empty;
                var dmdServer = false;
                if (dmdActive)
                {
                    dmdServer = DMDHelper.IsServerDMDMaster("127.0.0.1").GetAwaiter().GetResult();
                }

                var gatewayUpdateData = new GatewayUpdateData(deviceInfoData, deviceFaultsData)
                {
                    DMDActive = dmdActive,
                    DMDServing = dmdServer
                };
                var (ip, mac, gw) = m_systemManager.GetNetworkData();
                // A single interface entry is added, built from the system manager's network data.
                gatewayUpdateData.Network.Interfaces.Add(new NetworkDataInterface { Ip = ip, Mac = mac, Gw = gw });
                m_systemManager.FillGatewayUpdateData(gatewayUpdateData);
                // Gateway data goes last, after every entity's data.
                collectedData.Add(gatewayUpdateData);

                m_cloudBridge.SendEntityData(collectedData);
            }
            catch (Exception ex)
            {
                ex.LogAsError();
            }
            finally
            {
                m_isCollecting = false;
            }
        }
        
        /// <summary>
        /// Collects metrics from each collector on its own timer and sends them in one call when
        /// any exist.
        /// </summary>
        private void OnMetricsTimeout(object? state)
        {
            if (m_isCollectingMetrics)
            {
                LogManager.WriteTrace("Collection metrics skipped because we are already collecting");
                return;
            }

            m_isCollectingMetrics = true;

            LogManager.WriteTrace("Collecting...");
            try
            {
                if (m_deployManager.MonitoredDevices.Count == 0)
                {
                    LogManager.WriteWarning("There isn't any device to monitor so we don't send our data neither");
                    return;
                }

                var metricsDataToSend = new List<DeviceMetricsData>();
                foreach (var (_, collector) in m_entities)
                {
                    try
                    {
                        var data = collector.CollectMetrics();
                        if (data == null)
                        {
                            continue;
                        }

                        metricsDataToSend.Add(data);
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsError($"Exception while collecting metrics entity {collector.Entity.GetLogDetails()}");
                    }
                }
                
                // An empty batch is logged as a warning and no send is made.
                if (metricsDataToSend.Count == 0)
                {
                    LogManager.WriteWarning("No metrics collected in the past interval..");
                }
                else
                {
                    m_cloudBridge.SendMetricsData(metricsDataToSend);
                }
                
            }
            catch (Exception ex)
            {
                ex.LogAsError();
            }
            finally
            {
                m_isCollectingMetrics = false;
            }
        }

        /// <summary>
        /// Unlike the other callbacks this one has no overlap flag, so discovery runs on every
        /// tick.
        /// </summary>
        private void OnDiscoveryTimeout(object? state)
        {
            LogManager.WriteTrace("Discovering...");

            m_communication.Discovery();
        }

        /// <summary>
        /// Runs one shared polling round over all collectors; how ZMQ public-event data is handled
        /// around the round depends on ZmqPublicEventStrategy.
        /// </summary>
        private void OnPollingTimeout(object? state)
        {
            if (m_isPolling)
            {
                LogManager.WriteTrace("Polling skipped because we are already polling");
                return;
            }

            m_isPolling = true;

            LogManager.WriteTrace("Polling...");
            try
            {
                switch (ZmqPublicEventStrategy)
                {
                    case ZmqPubEventStrategy.Default:
                    {
                        // Default only polls each collector and leaves public-event handling
                        // untouched.
                        foreach (var (_, collector) in m_entities)
                        {
                            try
                            {
                                collector.Poll();
                            }
                            catch (Exception ex)
                            {
                                ex.LogAsError($"Exception while polling {collector.Entity.GetLogDetails()}");
                            }
                        }

                        break;
                    }

                    case ZmqPubEventStrategy.IgnoreWhileNotPolling:
                    {
                        // don't care about ZMQ PUB events while not polling
                        var zmqLinkManagers = m_communication.LinkManagers.Values.OfType<ZmqLinkManager>();
                        foreach (var zmqLinkManager in zmqLinkManagers)
                        {
                            zmqLinkManager.IgnorePublicEventSocketData = false;
                        }

                        var start = DateTime.Now;
                        foreach (var (_, collector) in m_entities)
                        {
                            try
                            {
                                collector.Poll();
                            }
                            catch (Exception ex)
                            {
                                ex.LogAsError($"Exception while polling {collector.Entity.GetLogDetails()}");
                            }
                        }

                        // Keeps the window open for at least 1000 ms from the start of polling: if
                        // polling took 300 ms the thread sleeps 700 ms; if it took 1200 ms the
                        // value is -200 and there is no sleep.
                        var spendWaiting = (int)(1000 - (DateTime.Now - start).TotalMilliseconds);
                        if (spendWaiting > 0)
                        {
                            Thread.Sleep(spendWaiting);
                        }

                        // The link managers are queried again, so any that appeared during the
                        // round are also set back to ignoring.
                        zmqLinkManagers = m_communication.LinkManagers.Values.OfType<ZmqLinkManager>();
                        foreach (var zmqLinkManager in zmqLinkManagers)
                        {
                            zmqLinkManager.IgnorePublicEventSocketData = true;
                        }

                        break;
                    }

                    case ZmqPubEventStrategy.OpenCloseWhilePolling:
                    {
                        // we open ZMQ PUB event receiving only while polling
                        var zmqLinks = m_communication.RemoteEntities.SelectWhere<RemoteEntity, DalroVio.Network.Abstraction.Link>(m_communication.TryGetEntityLink).OfType<ZmqLink>();
                        foreach (var zmqLink in zmqLinks)
                        {
                            if (m_discardedPublicEventsPorts.TryGetValue(zmqLink.UniqueId, out var port))
                            {
                                zmqLink.ConfigurePublicEventSocket(port);
                            }
                        }

                        var start = DateTime.Now;
                        foreach (var (_, collector) in m_entities)
                        {
                            try
                            {
                                collector.Poll();
                            }
                            catch (Exception ex)
                            {
                                ex.LogAsError($"Exception while polling {collector.Entity.GetLogDetails()}");
                            }
                        }

                        var spendWaiting = (int)(1000 - (DateTime.Now - start).TotalMilliseconds);
                        if (spendWaiting > 0)
                        {
                            Thread.Sleep(spendWaiting);
                        }

                        // After polling, each ZMQ link's port is recorded before its socket is
                        // discarded, so the next round can reopen it.
                        zmqLinks = m_communication.RemoteEntities.SelectWhere<RemoteEntity, DalroVio.Network.Abstraction.Link>(m_communication.TryGetEntityLink).OfType<ZmqLink>();
                        foreach (var zmqLink in zmqLinks)
                        {
                            m_discardedPublicEventsPorts[zmqLink.UniqueId] = zmqLink.GetConfiguredPublicEventSocketPort();
                            zmqLink.DiscardPublicEventSocket();
                        }

                        break;
                    }

                    default:
                        // Thrown inside the try, so the catch logs it and the finally still clears
                        // m_isPolling.
                        throw new ArgumentOutOfRangeException($"Unknown ZmqPubEventStrategy {ZmqPublicEventStrategy}");
                }
            }
            catch (Exception ex)
            {
                ex.LogAsError();
            }
            finally
            {
                m_isPolling = false;
            }
        }

        /// <summary>
        /// Converts seconds to milliseconds and uses it as both due time and period, so the first
        /// collection comes one period after the change. For example, 30 s gives 30000 ms, while 3
        /// s gives 3000 ms, which is below 5000 and is replaced by m_collectionInterval; zero and
        /// negative values fall back the same way.
        /// </summary>
        private void setCollectionPeriod(int collectionPeriodSeconds)
        {
            var period = collectionPeriodSeconds * 1000;
            if (period < 5000)
            {
                period = m_collectionInterval;
            }

            m_collectionTimer.Change(period, period);
        }

        private void setMetricsPeriod(int periodSeconds)
        {
            // Floors the period at one minute: 30 s becomes 60000 ms, while 120 s stays 120000 ms.
            var period = Math.Max(60000, periodSeconds * 1000);

            m_metricsCollectionTimer.Change(period, period);
        }

        /// <summary>
        /// Registers and initializes a collector only when the model is known, the entity is
        /// monitored and no collector exists yet for its UniqueId; in every other case it logs a
        /// warning.
        /// </summary>
        private void startEntityCollector(RemoteEntity entity)
        {
            if (m_modelsManager.TryGetModelInfo(entity.ModelId, out var modelInfo))
            {
                if(m_deployManager.IsMonitored(entity))
                {
                    // A monitored entity no longer needs the EasySwapId watch.
                    entity.PropertyChanged -= Entity_PropertyChanged;

                    // Repeated found events, model updates or property changes for the same entity
                    // stop here.
                    if (m_entities.ContainsKey(entity.UniqueId))
                    {
                        return;
                    }

                    // Default and unlisted strategies pass -1 while the shared timer drives Poll;
                    // PerEntity passes m_pollingInterval to the collector.
                    var pollingInterval = m_pollingStrategy switch
                    {
                        PollStrategy.Default => -1,
                        PollStrategy.PerEntity => m_pollingInterval,
                        _ => -1
                    };

                    // The model OS type picks the collector class; only the Flexa-family collector
                    // also receives the fast and slow meter intervals, and an unlisted OS type
                    // yields null.
                    BaseEntityCollector? collector = modelInfo.ModelOsType switch
                    {
                        ModelOsType.Flexa or ModelOsType.Mezzo or ModelOsType.Unica or ModelOsType.Nota => new FlexaEntityCollector(this, m_systemManager, entity, m_communication, modelInfo,
                            pollingInterval, m_settings.FastMeterInterval, m_settings.SlowMeterInterval),
                        ModelOsType.WallMountTouch or ModelOsType.ViewsHost => new ViewsHostEntityCollector(this, m_systemManager, entity, m_communication, modelInfo,
                            pollingInterval),
                        _ => null
                    };

                    if (collector != null)
                    {
                        // Add comes before Initialize, so the collector is registered even if
                        // Initialize throws. A second start for the same UniqueId returns before
                        // a collector is created.
                        m_entities.Add(entity.UniqueId, collector);

                        collector.Initialize();
                    }
                    else
                    {
                        LogManager.WriteWarning($"Entity {entity.GetLogDetails()} Model OS '{modelInfo.ModelOsType}' not supported!");
                    }
                }
                else
                {
                    LogManager.WriteWarning($"Entity {entity.GetLogDetails()} found but is not listed for monitoring");
                    // Removing before adding keeps exactly one subscription even when the same
                    // entity is reported several times.
                    entity.PropertyChanged -= Entity_PropertyChanged;
                    entity.PropertyChanged += Entity_PropertyChanged;
                }
            }
            else
            {
                // No handler is attached here; a later ModelsUpdated event is what retries the
                // entity.
                LogManager.WriteWarning($"Entity {entity.GetLogDetails()} not supported!");
            }
        }

        /// <summary>
        /// Lookup, dispose and removal run under the dictionary's write lock as one step; an entity
        /// with no collector only has its handler detached.
        /// </summary>
        private void stopEntityCollector(RemoteEntity entity)
        {
            using (var writeToken = m_entities.Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                if (m_entities.TryGetValue(entity.UniqueId, out var collector))
                {
                    collector.Dispose();
                }

                m_entities.Remove(entity.UniqueId);
            }

            // Detached even when no collector existed, because unmonitored entities carry this
            // handler.
            entity.PropertyChanged -= Entity_PropertyChanged;
        }

        /// <summary>
        /// Timers are stopped first and events unsubscribed next, so no new rounds or collectors
        /// begin while every known entity's collector is being disposed.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // polling
            m_pollingTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            m_pollingTimer?.Dispose();

            // collection
            m_collectionTimer.Change(Timeout.Infinite, Timeout.Infinite);
            m_collectionTimer.Dispose();
            
            // metrics
            m_metricsCollectionTimer.Change(Timeout.Infinite, Timeout.Infinite);
            m_metricsCollectionTimer.Dispose();

            // discovery
            m_discoveryTimer.Change(Timeout.Infinite, Timeout.Infinite);
            m_discoveryTimer.Dispose();

            // unsubscribe from events
            m_modelsManager.ModelsUpdated -= ModelsManager_ModelsUpdated;
            m_communication.RemoteEntityFound -= CommunicationManager_RemoteEntityFound;
            m_communication.RemoteEntityRemoved -= CommunicationManager_RemoteEntityRemoved;

            foreach (var entity in m_communication.RemoteEntities)
            {
                stopEntityCollector(entity);
            }

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Nothing to prepare asynchronously; all setup happens in the constructor and in
        /// StartCollectingData.
        /// </summary>
        protected override Task OnInitialize()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts collectors for the entities already known, runs discovery at once and then every
        /// m_discoveryInterval, starts shared polling after one interval if that timer exists, and
        /// blocks to read the telemetry and metrics periods.
        /// </summary>
        public void StartCollectingData()
        {
            LogManager.WriteInformation("Starting data collection...");

            foreach (var entity in m_communication.RemoteEntities)
            {
                startEntityCollector(entity);
            }

            m_discoveryTimer.Change(0, m_discoveryInterval);
            m_pollingTimer?.Change(m_pollingInterval, m_pollingInterval);

            setCollectionPeriod(m_systemManager.GetTelemetryPeriod().GetAwaiter().GetResult());
            setMetricsPeriod(m_systemManager.GetMetricsPeriod().GetAwaiter().GetResult());
        }

        public bool TryGetCollector(string universoDeviceId, [MaybeNullWhen(false)] out BaseEntityCollector entityCollector)
        {
            // The id is looked up with ':' replaced by '|', so "a:b" is found under the key "a|b".
            return m_entities.TryGetValue(universoDeviceId.Replace(':','|'), out entityCollector);
        }

        /// <summary>
        /// Unlinks the collector, removes its entity from the deployed set and stops the collector,
        /// stopping at the first step that fails. After either failure the collector stays
        /// registered; on success it is disposed and removed.
        /// </summary>
        public bool Unlink(BaseEntityCollector entityCollector)
        {
            if (!entityCollector.Unlink())
            {
                return false;
            }

            if (!m_deployManager.RemoveFromDeployed(entityCollector.Entity))
            {
                return false;
            }

            stopEntityCollector(entityCollector.Entity);
            return true;
        }
    }
}
