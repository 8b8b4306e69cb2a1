using System.ComponentModel.Composition.Hosting;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Armonia.Tests.WebSDK;
using DalroVio.PackageManager;
using DalroVio.PackageManager.Package;
using DalroVio.PackageManager.Package.InstallActions;
using DalroVio.WebSDK;
using DalroVio.WebSDK.PackageManager;
using DalroVio.WebSDK.PackageManager.Enums;
using Xunit;
using PM = DalroVio.PackageManager.PackageManager;
using MarketplacePane = DalroVio.Audio.Extensions.Marketplace.ViewModels.Marketplace;

namespace Armonia.Tests.Marketplace
{
    [Collection("Application version")]
    public class MarketplaceTests
    {
        // A package step whose files are in use: removing it fails until the next start.
        public class InUseAction : SimpleInstallAction
        {
            public const string ACTION_ID = "TEST_IN_USE";
            protected override void InstallInternal(string baseInstallDir, string dataDir, string workingDir) { }
            protected override void UninstallInternal(string baseInstallDir, string workingDir) => throw new IOException("in use");
        }

        static readonly PM Manager = PM.Instance;
        static readonly Version V1 = new(1, 0), V2 = new(2, 0);
        static MarketplaceTests() => InstallActionManager.Instance.RegisterAction<InUseAction>();
        readonly string m_root = Directory.CreateTempSubdirectory().FullName;

        // A packages folder of the test's own, and an .apkg made by the program's manifest export that copies data/<id>.txt into Plugins.
        string Apkg(string id, Version version, bool ghost = false, bool inUse = false)
        {
            Manager.AddWorkingDirectory(m_root, false);
            var content = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(content, "data"));
            File.WriteAllText(Path.Combine(content, "data", id + ".txt"), version.ToString());
            var manifest = new PackageManifest(id, version, PackageType.Package, id, "Tester", Guid.NewGuid(), new Version(0, 1)) { IsGhost = ghost };
            manifest.InstallActions.Add(new CopyAction($"data/{id}.txt", $"Plugins/{id}.txt"));
            if (inUse) manifest.InstallActions.Add(new InUseAction());
            Assert.True(PackageManifest.Export(manifest, Path.Combine(content, "manifest.json")));
            ZipFile.CreateFromDirectory(content, Path.Combine(m_root, $"{id}-{version}.apkg"));
            return Path.Combine(m_root, $"{id}-{version}.apkg");
        }

        void Install(params string[] apkgs) => Assert.All(apkgs, apkg => Assert.True(Manager.InstallPackage(apkg, Path.Combine(m_root, PM.DIRECTORY_NAME)).Result));

        // The pane as the plug-in takes it from IoC (the bootstrapper's MEF export), activated when the window manager shows it.
        static MarketplacePane Shown()
        {
            using var container = new CompositionContainer(new TypeCatalog(typeof(MarketplacePane)));
            var pane = container.GetExportedValue<MarketplacePane>();
            pane.Activate();
            return pane;
        }

        static string[] Listed(MarketplacePane pane) => pane.ListBoxResult.Where(p => p.Id.StartsWith("mkt.")).Select(p => $"{p.Id} {p.Version}").Order().ToArray();

        // The package client's server address is a constant: its requests go to the test's server on 127.0.0.1 instead.
        static readonly FieldInfo ClientField = typeof(BaseClient).GetField("<Client>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance)!;
        sealed class ToServer(Uri server) : DelegatingHandler(new SocketsHttpHandler())
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
            {
                request.RequestUri = new Uri(server, request.RequestUri!.PathAndQuery);
                return base.SendAsync(request, token);
            }
        }

        [Fact]
        public async Task ListsInstalledPackagesButGhosts_UninstallsOne_UpdatesAll_AndAsksForARestartWhenFilesAreInUse()
        {
            Install(Apkg("mkt.a", V1), Apkg("mkt.b", V1, inUse: true), Apkg("mkt.c", V1), Apkg("mkt.ghost", V1, ghost: true));
            // The server offers version 2.0 of mkt.a and mkt.b: its versions list, then the .apkg.
            var offers = new Dictionary<string, (Guid Vid, string Apkg)> { ["mkt.a"] = (Guid.NewGuid(), Apkg("mkt.a", V2)), ["mkt.b"] = (Guid.NewGuid(), Apkg("mkt.b", V2, inUse: true)) };
            using var server = new HttpListener { Prefixes = { $"http://127.0.0.1:{LocalPeer.FreePort()}/" } };
            server.Start();
            _ = Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await server.GetContextAsync(); } catch { return; }
                    var path = ctx.Request.Url!.PathAndQuery;
                    var offer = offers.FirstOrDefault(o => path.StartsWith($"/api/packages/{o.Key}/versions") || path == $"/api/versions/{o.Value.Vid}/download");
                    var body = offer.Key == null ? null : path.EndsWith("/download") ? File.ReadAllBytes(offer.Value.Apkg)
                        : Encoding.UTF8.GetBytes($"[{{\"PackageVersionId\":\"{offer.Value.Vid}\",\"Version\":\"2.0\"}}]");
                    ctx.Response.StatusCode = body == null ? 404 : 200;
                    ctx.Response.OutputStream.Write(body ?? []);
                    ctx.Response.Close();
                }
            });
            var previousClient = ClientField.GetValue(PackagesClient.Istance);
            ClientField.SetValue(PackagesClient.Istance, new HttpClient(new ToServer(new Uri(server.Prefixes.Single()))));
            try
            {
                var pane = Shown();
                Assert.Equal(new[] { "mkt.a 1.0", "mkt.b 1.0", "mkt.c 1.0" }, Listed(pane));

                pane.SelectedPackage = pane.ListBoxResult.Single(p => p.Id == "mkt.c");
                pane.UninstallSelectedPackage();
                Assert.Equal(new[] { "mkt.a 1.0", "mkt.b 1.0" }, Listed(pane));
                Assert.False(pane.RestartRequired); // its files were removed at once

                await pane.UpdateAll();
                Assert.Equal(new[] { "mkt.a 2.0", "mkt.b 2.0" }, Listed(pane));
                Assert.True(pane.RestartRequired); // the old mkt.b's files were in use
            }
            finally
            {
                ClientField.SetValue(PackagesClient.Istance, previousClient);
                foreach (var id in new[] { "mkt.a", "mkt.b", "mkt.c", "mkt.ghost" }) Manager.UninstallPackage(id);
            }
        }

        // Update and Uninstall pressed with no package selected change nothing and ask no server.
        [Fact]
        public async Task WithNothingSelected_UpdateAndUninstallLeaveThePackagesAsTheyAre()
        {
            Install(Apkg("mkt.kept", V1));
            try
            {
                var pane = Shown();
                Assert.False(await pane.InstallSelectedPackage(true));
                pane.UninstallSelectedPackage();
                Assert.Equal(new[] { "mkt.kept 1.0" }, Listed(pane));
                Assert.False(pane.RestartRequired);
            }
            finally { Manager.UninstallPackage("mkt.kept"); }
        }
    }
}
