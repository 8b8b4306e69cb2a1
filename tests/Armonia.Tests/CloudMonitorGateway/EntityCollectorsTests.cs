using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ComponentModel.Composition;
using System.Text;
using CloudMonitorGateway.Bridge;
using CloudMonitorGateway.Managers;
using CloudMonitorGateway.Managers.Collectors;
using CloudMonitorGateway.Model;
using DalroVio.Network;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.CloudMonitorGateway
{
    // The gateway's device collection as far as it goes without a device: the models come from the cloud API (a peer on
    // 127.0.0.1), the deployed devices from deploy.json, and a device found on the network gets a collector only when
    // both know it. Sets the process-wide service provider (the bridge reads the application data folder from it).
    [Collection("Caliburn IoC")]
    public class EntityCollectorsTests : IDisposable
    {
        private static readonly FieldInfo s_Provider = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_PreviousProvider = s_Provider.GetValue(null);
        private readonly string m_AppData = Directory.CreateTempSubdirectory("gwc").FullName;
        private readonly HttpListener m_Api = new();

        public void Dispose()
        {
            m_Api.Close();
            s_Provider.SetValue(null, m_PreviousProvider);
            Directory.Delete(m_AppData, true);
        }

        // Serves the model families on GET {root}cloudplatform/families; returns the API root.
        private string startApi(string families)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/api/";
            probe.Stop();
            m_Api.Prefixes.Add(root);
            m_Api.Start();
            Task.Run(async () =>
            {
                while (m_Api.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await m_Api.GetContextAsync(); } catch (Exception) { return; }
                    context.Response.StatusCode = context.Request.Url!.AbsolutePath == "/api/cloudplatform/families" ? 200 : 404;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(families));
                    context.Response.Close();
                }
            });
            return root;
        }

        [Fact]
        public async Task AFoundDevice_GetsACollector_OnlyWhenItsModelIsKnownAndItIsDeployed()
        {
            var provider = new PIoCServiceProvider(null);
            provider.Container.ComposeExportedValue("ApplicationData", m_AppData);
            var apiRoot = startApi("[{\"Id\":\"F\",\"Models\":[{\"Id\":\"M1\",\"OutChannels\":4,\"ModelOsType\":\"Flexa\"},{\"Id\":\"W1\",\"ModelOsType\":\"ViewsHost\"}]}]");
            var deployPath = Path.Combine(m_AppData, "deploy.json");
            File.WriteAllText(deployPath, "{\"Devices\":[{\"ModelId\":\"M1\",\"Serial\":\"S1\"},{\"ModelId\":\"W1\",\"Serial\":\"S9\"},{\"ModelId\":\"X1\",\"Serial\":\"S1\"}]}");

            var system = new SystemManager(new AppSettings.SystemManagerSettings());
            var bridge = new CloudBridge(new SecurityManager(Path.Combine(m_AppData, "rsa_pub.pem")), system, apiRoot,
                Path.Combine(m_AppData, "manifest.json"), Path.Combine(m_AppData, "key_iv.bin"), 1 << 20);
            var models = new EntityModelsManager(bridge, 3_600_000);
            await models.Initialize();
            var deploy = new DeployManager(deployPath);
            await deploy.Initialize();
            var communication = new CommunicationManager("TEST", 11, 4096);
            using var collectors = new EntityCollectorsManager(communication, models, bridge, system, deploy, new AppSettings.EntityCollectorsManagerSettings());

            foreach (var (model, serial) in new[] { ("M1", "S1"), ("M1", "S2"), ("X1", "S1"), ("W1", "S9") })
                Assert.True(communication.TryAddRemoteEntity("UDP_127.0.0.1", model + "|" + serial, "Flexa", model, null, serial));

            Assert.True(collectors.TryGetCollector("M1:S1", out var flexa));
            Assert.IsType<FlexaEntityCollector>(flexa);
            Assert.IsType<ViewsHostEntityCollector>(collectors.TryGetCollector("W1:S9", out var views) ? views : null);
            Assert.False(collectors.TryGetCollector("M1:S2", out _));   // not deployed
            Assert.False(collectors.TryGetCollector("X1:S1", out _));   // model unknown to the cloud
            Assert.Null(flexa.Collect());                               // offline: nothing to report

            // Starting the collection goes over the devices already found: each keeps its collector.
            collectors.StartCollectingData();
            Assert.True(collectors.TryGetCollector("M1:S1", out var again));
            Assert.Same(flexa, again);
            communication.Stop();
            models.Dispose();
        }

        // A collector that notes, when the apply reads the bridged ways after the download, whether a second apply is still refused.
        private sealed class PresetCollector : ViewsHostEntityCollector
        {
            public bool? InProgressAfterDownload;

            public PresetCollector(RemoteEntity entity, CommunicationManager communication, ModelInfo modelInfo)
                : base(null!, null!, entity, communication, modelInfo)
            {
            }

            public override bool[]? GetBridgeInformation()
            {
                InProgressAfterDownload = ApplySpeakerPresetInProgress;
                return null;
            }
        }

        // A speaker preset apply stays in progress after its file is downloaded, while the preset is applied, so a second
        // apply request is refused until the first ends.
        [Fact]
        public async Task ASpeakerPresetApply_StaysInProgress_UntilItEnds()
        {
            var apiRoot = startApi("preset");
            var communication = new CommunicationManager("TEST", 11, 4096);
            Assert.True(communication.TryAddRemoteEntity("UDP_127.0.0.1", "M1|S1", "Flexa", "M1", null, "S1"));
            Assert.True(communication.GetRemoteEntity("M1|S1", out var entity));
            var collector = new PresetCollector(entity, communication, new ModelInfo("M1", 0, 4, "M1", "Flexa", ModelOsType.Flexa));

            Assert.False(await collector.ApplySpeakerPreset(apiRoot + "cloudplatform/families", 0, null, null));   // no bridge information

            Assert.True(collector.InProgressAfterDownload);
            Assert.False(collector.ApplySpeakerPresetInProgress);
        }
    }
}
