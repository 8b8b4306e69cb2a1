using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.InstallSys.Commands;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Network.Abstraction;
using DalroVio.Plugins;
using DalroVio.Utilities;
using ProtoBuf;

namespace DalroVio.Audio.Windows.InstallSys
{
    /// <summary>
    /// The deploy side of the installation system manager: the project's installation system (its configuration, its
    /// scenes, the active scene and the data of the installation-system plug-ins) is sent to the server that runs it,
    /// or, when the project needs no server (no touch panel, views host or Verso), each device to deploy gets its own
    /// part of it. The server is the one last seen running the project, else the discovered server of one of the
    /// project's views hosts that are not excluded (the preferred first), else this PC (unless excluded) once the user
    /// confirms it. The deploy is undone by telling the same devices to undeploy; a running system of the project can
    /// also be taken over as it is.
    /// The routes (POST /deploy, /deploy/scene, /deploy/scene/active, /deploy/{plug-in}, /undeploy) are not given by
    /// the sources: they are named after the methods that send them, beside the GET routes the commands helper reads.
    /// </summary>
    public partial class InstallationSystemManager : IDeployManager
    {
        private const string DEPLOY_URL = "/deploy";
        private const string DEPLOY_SCENE_URL = "/deploy/scene";
        private const string DEPLOY_ACTIVE_SCENE_URL = "/deploy/scene/active";
        private const string UNDEPLOY_URL = "/undeploy";

        private bool m_ignoreDeployed;
        private List<InstSysRemoteDevice> m_deployedDevices = new List<InstSysRemoteDevice>();

        /// <summary>Raised when a deploy begins, before anything is sent.</summary>
        public event EventHandler DeployStarted;

        /// <summary>Raised when every part of the installation system was accepted, with what was deployed.</summary>
        public event EventHandler<TotalConfigurationStatus> DeploySucceed;

        /// <summary>Raised when a deploy stops, with the reasons.</summary>
        public event EventHandler<IEnumerable<DeployErrorInfo>> DeployFailed;

        /// <summary>
        /// Raised before this PC is made the server: a handler that sets Cancel refuses it and the deploy fails.
        /// </summary>
        public event EventHandler<CancelEventArgs> DeployConfirmLocalHost;

        IProvideCommunicationAddress IDeployManager.DeployedServer => DeployedServer;

        /// <summary>
        /// Starts looking for the installation-system devices on the network (the servers and devices deploys go to).
        /// </summary>
        public void Init()
        {
            InstSysDiscoveryManager.Instance.StartDiscovery();
        }

        /// <summary>
        /// The Ethernet link managers the audio system talks through; true when they all use one local address (one
        /// interface), whose address a server on this PC is reached at from the other devices.
        /// </summary>
        public static bool GetSingleLinkManager(out List<IEthernetLinkManager> linkManagers)
        {
            linkManagers = PIoC.Get<IAudioPluginHost>().AudioSystem.CommunicationManager.LinkManagers.Values
                .OfType<IEthernetLinkManager>()
                .Where(x => x.LocalEndPoint != null)
                .ToList();

            return linkManagers.Select(x => x.LocalEndPoint.Address).Distinct().Count() == 1;
        }

        /// <summary>
        /// Deploys the open project's installation system. True when it is deployed (also when it already was, or was
        /// taken over by ReadDeployed); false while another deploy runs or when the deploy failed (DeployFailed tells
        /// why).
        /// </summary>
        public async Task<bool> TryDeploy()
        {
            if (IsDeploying)
            {
                return false;
            }

            if (IsDeployed && !m_ignoreDeployed)
            {
                return true;
            }

            m_ignoreDeployed = false;
            IsDeploying = true;
            DeployStarted?.Invoke(this, EventArgs.Empty);

            var errors = new List<DeployErrorInfo>();
            TotalConfigurationStatus configuration = null;
            try
            {
                configuration = GetTotalConfiguration();
                if (configuration == null)
                {
                    errors.Add(new DeployErrorInfo(null, "The project holds nothing for the installation system"));
                }
                else if (configuration.NeedsServerfullDeploy())
                {
                    await deployToServer(configuration, errors);
                }
                else
                {
                    await deployToDevices(configuration, errors);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("InstallationSystemManager: deploy failed"));
                errors.Add(new DeployErrorInfo(null, ex.Message));
            }
            finally
            {
                IsDeploying = false;
            }

            if (errors.Count > 0)
            {
                LogManager.WriteError("InstallationSystemManager: deploy failed: " + string.Join("; ", errors));
                DeployFailed?.Invoke(this, errors);
                return false;
            }

            IsActiveSceneModified = false;
            IsDeployed = true;
            DeploySucceed?.Invoke(this, configuration);
            return true;
        }

        /// <summary>
        /// Undoes the deploy: the devices it went to are told to undeploy, unless the deploy is ignored (the system was
        /// left running, see IgnoreDeployed) and no force is asked. The manager no longer follows a deployed system
        /// afterwards; false when a device did not undeploy.
        /// </summary>
        public async Task<bool> TryUnDeploy(bool force = false)
        {
            if (!IsDeployed && !force)
            {
                return true;
            }

            bool result = true;
            if (!m_ignoreDeployed || force)
            {
                result = await undeploy(DeployedServer != null ? new List<InstSysRemoteDevice> { DeployedServer } : m_deployedDevices.ToList());
            }

            releaseDeployed();
            return result;
        }

        /// <summary>
        /// Tells the given devices to undeploy whatever runs on them (another client's system too). When they are the
        /// ones this project is deployed to, the manager no longer follows it. False when a device did not undeploy.
        /// </summary>
        public async Task<bool> ForceUndeploy(IEnumerable<InstSysRemoteDevice> devices)
        {
            List<InstSysRemoteDevice> targets = devices?.Where(x => x != null).ToList() ?? new List<InstSysRemoteDevice>();
            bool result = await undeploy(targets);

            if (targets.Any(x => ReferenceEquals(x, DeployedServer) || m_deployedDevices.Contains(x)))
            {
                releaseDeployed();
            }

            return result;
        }

        /// <summary>
        /// The project keeps running where it is deployed, but this client stops following it: the next TryUnDeploy
        /// only lets it go, without undeploying the devices.
        /// </summary>
        public void IgnoreDeployed()
        {
            m_ignoreDeployed = true;
        }

        /// <summary>
        /// Takes over the project's system running on the found devices: the scenes of the current configuration are
        /// read back from them (the server when there is one, else every device), their active scene is applied to the
        /// entities, and the manager follows that system as deployed. False when the active scene cannot be read.
        /// </summary>
        public async Task<bool> ReadDeployed(List<InstSysRemoteDevice> found, TotalConfigurationStatus currentConfig)
        {
            if (found == null || found.Count == 0 || currentConfig == null)
            {
                return false;
            }

            InstSysRemoteDevice server = found.FirstOrDefault(x => x.Type.HasFlag(DeviceType.Server));

            var scenes = new List<SceneStatus>();
            foreach (SceneStatus local in currentConfig.Scenes ?? new List<SceneStatus>())
            {
                SceneStatus remote = server != null
                    ? await InstallationSystemCommandsHelper.GetServerScene(server, local.Id)
                    : await readMergedScene(found, device => InstallationSystemCommandsHelper.GetAmplifierScene(device, local.Id));
                if (remote == null)
                {
                    LogManager.WriteWarning($"InstallationSystemManager: scene {local.Id} is not on the deployed system");
                    continue;
                }

                scenes.Add(remote);
            }

            SceneStatus active = server != null
                ? await InstallationSystemCommandsHelper.GetServerActiveScene(server)
                : await readMergedScene(found, InstallationSystemCommandsHelper.GetAmplifierActiveScene);
            if (active == null)
            {
                LogManager.WriteError("InstallationSystemManager: the active scene of the deployed system cannot be read");
                return false;
            }

            foreach (SceneStatus scene in scenes)
            {
                AddScene(scene.Id, scene, false);
            }

            applyScene(active);
            SetActiveScene(m_scenes.FirstOrDefault(x => x.SceneId == active.Id));
            IsActiveSceneModified = false;

            m_ignoreDeployed = false;
            m_deployedDevices = server != null ? new List<InstSysRemoteDevice> { server } : found.ToList();
            DeployedServer = server;
            if (server != null)
            {
                LastKnownServer = server;
            }

            IsDeployed = true;
            return true;
        }

        private async Task deployToServer(TotalConfigurationStatus configuration, List<DeployErrorInfo> errors)
        {
            InstSysRemoteDevice server = chooseServer();
            if (server == null)
            {
                errors.Add(new DeployErrorInfo(null, "No server to deploy the installation system to"));
                return;
            }

            if (ReferenceEquals(server, InstSysDiscoveryManager.Instance.LocalHostServer))
            {
                var confirm = new CancelEventArgs();
                DeployConfirmLocalHost?.Invoke(this, confirm);
                if (confirm.Cancel)
                {
                    errors.Add(new DeployErrorInfo(server, "The deploy to this PC was refused"));
                    return;
                }
            }

            if (!await pushConfiguration(server, configuration, errors))
            {
                return;
            }

            foreach (IInstSysPlugin plugin in PluginManager.ActivePlugins.OfType<IInstSysPlugin>().Where(x => x.HasSomethingToDeploy()))
            {
                if (!await pushPluginData(server, plugin))
                {
                    errors.Add(new DeployErrorInfo(server, $"The data of {plugin.InstSysId} were refused"));
                    return;
                }
            }

            m_deployedDevices = new List<InstSysRemoteDevice> { server };
            DeployedServer = server;
            LastKnownServer = server;
            _ = server.UpdateProjectIdAsync();
        }

        /// <summary>
        /// No server: each device to deploy (found by its serial number among the discovered devices) gets the part of
        /// the configuration and scenes that concerns it.
        /// </summary>
        private async Task deployToDevices(TotalConfigurationStatus configuration, List<DeployErrorInfo> errors)
        {
            if (configuration.Config.Devices.Count == 0)
            {
                errors.Add(new DeployErrorInfo(null, "No device to deploy the installation system to"));
                return;
            }

            List<InstSysRemoteDevice> discovered = InstSysDiscoveryManager.Instance.GetAllDevices().ToList();
            var deployed = new List<InstSysRemoteDevice>();
            foreach (DeviceStatus device in configuration.Config.Devices)
            {
                InstSysRemoteDevice remote = discovered.FirstOrDefault(x => !string.IsNullOrEmpty(x.SerialNumber) && x.SerialNumber == device.SerialNumber);
                if (remote == null)
                {
                    errors.Add(new DeployErrorInfo(null, $"Device {device.Name} ({device.SerialNumber}) is not on the network"));
                    continue;
                }

                TotalConfigurationStatus part = configuration.ToSplittedConfiguration(device.Id);
                if (part != null && await pushConfiguration(remote, part, errors))
                {
                    deployed.Add(remote);
                    _ = remote.UpdateProjectIdAsync();
                }
            }

            if (errors.Count == 0)
            {
                m_deployedDevices = deployed;
                DeployedServer = null;
            }
        }

        private InstSysRemoteDevice chooseServer()
        {
            InstSysDiscoveryManager discovery = InstSysDiscoveryManager.Instance;
            if (LastKnownServer != null)
            {
                return LastKnownServer;
            }

            List<InstSysRemoteDevice> servers = discovery.GetAllServers().Where(x => !ReferenceEquals(x, discovery.LocalHostServer)).ToList();
            foreach (IViewsHost host in PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IViewsHost>()
                         .Where(x => !x.Excluded.EditableState)
                         .OrderByDescending(x => x.Preferred.EditableState))
            {
                InstSysRemoteDevice server = servers.FirstOrDefault(x => x.UniqueId == host.UniqueId);
                if (server != null)
                {
                    return server;
                }
            }

            return PIoC.Get<IProvideProjectInfos>().ExcludeLocalHost ? null : discovery.LocalHostServer;
        }

        /// <summary>
        /// Sends the configuration, every scene and the active scene; the first refusal is recorded and stops it.
        /// </summary>
        private static async Task<bool> pushConfiguration(InstSysRemoteDevice device, TotalConfigurationStatus configuration, List<DeployErrorInfo> errors)
        {
            if (!await InstallationSystemCommandsHelper.Post(device, DEPLOY_URL, toContent(configuration.Config.ToServerProtobuf())))
            {
                errors.Add(new DeployErrorInfo(device, "The configuration was refused"));
                return false;
            }

            foreach (var scene in configuration.GetScenesServerProtobuf())
            {
                if (!await InstallationSystemCommandsHelper.Post(device, DEPLOY_SCENE_URL, toContent(scene)))
                {
                    errors.Add(new DeployErrorInfo(device, $"Scene {scene.Scene?.Id} was refused"));
                    return false;
                }
            }

            if (configuration.ActiveScene != null &&
                !await InstallationSystemCommandsHelper.Post(device, DEPLOY_ACTIVE_SCENE_URL, toContent(configuration.GetActiveSceneServerProtobuf())))
            {
                errors.Add(new DeployErrorInfo(device, "The active scene was refused"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The plug-in's deploy data, as it exports them to a folder, sent zipped.
        /// </summary>
        private static async Task<bool> pushPluginData(InstSysRemoteDevice server, IInstSysPlugin plugin)
        {
            string folder = Path.Combine(Path.GetTempPath(), "instsys-deploy-" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(folder);
                if (!plugin.ExportToFolder(folder))
                {
                    return false;
                }

                using (var zip = new MemoryStream())
                {
                    ZipFile.CreateFromDirectory(folder, zip);
                    var content = new ByteArrayContent(zip.ToArray());
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
                    return await InstallationSystemCommandsHelper.Post(server, DEPLOY_URL + "/" + plugin.InstSysId, content);
                }
            }
            finally
            {
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            }
        }

        private static HttpContent toContent<T>(T message)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, message);
                var content = new ByteArrayContent(stream.ToArray());
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-protobuf");
                return content;
            }
        }

        private static async Task<bool> undeploy(List<InstSysRemoteDevice> devices)
        {
            bool result = true;
            foreach (InstSysRemoteDevice device in devices)
            {
                if (!await InstallationSystemCommandsHelper.Post(device, UNDEPLOY_URL, null))
                {
                    LogManager.WriteWarning($"InstallationSystemManager: {device.UniqueId} ({device.CommunicationAddress}) did not undeploy");
                    result = false;
                }

                _ = device.UpdateProjectIdAsync();
            }

            return result;
        }

        /// <summary>
        /// The active scene every device reports, merged; null when one of them does not answer.
        /// </summary>
        private static async Task<SceneStatus> readMergedScene(List<InstSysRemoteDevice> devices, Func<InstSysRemoteDevice, Task<SceneStatus>> read)
        {
            var scenes = new List<SceneStatus>();
            foreach (InstSysRemoteDevice device in devices)
            {
                SceneStatus scene = await read(device);
                if (scene == null)
                {
                    return null;
                }

                scenes.Add(scene);
            }

            return scenes.Count == 0 ? null : SceneStatus.ToMergedScene(scenes);
        }

        /// <summary>
        /// Gives each zone, sub-zone, source and speaker its part of the scene.
        /// </summary>
        private static void applyScene(SceneStatus scene)
        {
            foreach (IEntity entity in PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.ToList())
            {
                switch (entity)
                {
                    case IZone zone:
                        applyPart(zone, scene.Zones?.FirstOrDefault(x => x.ZoneId == zone.ZoneId));
                        foreach (var subZone in zone.SubZones)
                        {
                            applyPart(subZone, scene.SubZones?.FirstOrDefault(x => x.SubZoneId == subZone.SubZoneId));
                        }
                        break;
                    case ISourceEntity source:
                        applyPart(source as IInstSysSceneStatusAware<SourceSceneStatus>, scene.Sources?.FirstOrDefault(x => x.SourceId == source.SourceId));
                        break;
                    case ISpeaker speaker:
                        applyPart(speaker as IInstSysSceneStatusAware<SpeakerSceneStatus>, scene.Speakers?.FirstOrDefault(x => x.SpeakerId == speaker.SpeakerId));
                        break;
                }
            }
        }

        private static void applyPart<TSceneStatus>(IInstSysSceneStatusAware<TSceneStatus> target, TSceneStatus status) where TSceneStatus : class
        {
            if (target != null && status != null)
            {
                target.SetInstallSysSceneStatus(status);
            }
        }

        private void releaseDeployed()
        {
            m_ignoreDeployed = false;
            m_deployedDevices = new List<InstSysRemoteDevice>();
            DeployedServer = null;
            IsDeployed = false;
        }
    }
}
