using System.IO.Compression;
using PM = DalroVio.PackageManager.PackageManager;
using DalroVio.PackageManager.Package;
using DalroVio.PackageManager.Package.InstallActions;
using DalroVio.WebSDK.PackageManager.Enums;
using Xunit;

namespace Armonia.Tests.PackageManagement
{
    [Collection("Application version")]
    public class PackageManagerTests
    {
        private static readonly PM Manager = PM.Instance;

        // A working directory of its own (root/PackageManager) and an .apkg built with the program's manifest export.
        private static (string root, string workingDir, string apkg) MakePackage(string id, Version minClient, Version maxClient = null, params (string from, string to)[] copies)
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            Manager.AddWorkingDirectory(root, false);
            var content = Directory.CreateTempSubdirectory().FullName;
            var manifest = new PackageManifest(id, new Version(1, 0), PackageType.Package, "Test", "Tester", Guid.NewGuid(), minClient) { MaxClientVersion = maxClient };
            foreach (var (from, to) in copies)
            {
                manifest.InstallActions.Add(new CopyAction(from, to));
                if (from.StartsWith("data"))
                {
                    Directory.CreateDirectory(Path.Combine(content, "data"));
                    File.WriteAllText(Path.Combine(content, from), from);
                }
            }
            Assert.True(PackageManifest.Export(manifest, Path.Combine(content, "manifest.json")));
            var apkg = Path.Combine(root, "p.apkg");
            ZipFile.CreateFromDirectory(content, apkg);
            return (root, Path.Combine(root, PM.DIRECTORY_NAME), apkg);
        }

        [Fact]
        public void InstallPackage_RunsCopyActions_RecordsPackage_AndUninstallRemovesFiles()
        {
            var (root, workingDir, apkg) = MakePackage("pkg.install", new Version(0, 1), null, ("data/a.txt", "Plugins/a.txt"));

            Assert.True(Manager.InstallPackage(apkg, workingDir).Result);
            Assert.Equal("data/a.txt", File.ReadAllText(Path.Combine(root, "Plugins", "a.txt")));
            Assert.True(File.Exists(Path.Combine(workingDir, PM.INSTALLED_DIRECTORY_NAME, "pkg.install.apkg")));
            Assert.Contains(Manager.InstalledPackages, p => p.Id == "pkg.install");

            Assert.True(Manager.UninstallPackage("pkg.install").Result);
            Assert.False(File.Exists(Path.Combine(root, "Plugins", "a.txt")));
            Assert.Null(Manager.FindPackage("pkg.install", true));
        }

        [Theory]
        [InlineData("pkg.tooNew", "9.0", null)]   // needs a newer client
        [InlineData("pkg.tooOld", "0.1", "0.5")]  // made for older clients only
        [InlineData("../escape", "0.1", null)]    // id would be stored outside the installed folder
        public void InstallPackage_RefusesClientVersionOutOfBoundsAndBadIds(string id, string min, string max)
        {
            var (root, workingDir, apkg) = MakePackage(id, Version.Parse(min), max == null ? null : Version.Parse(max), ("data/b.txt", "b.txt"));

            Assert.False(Manager.InstallPackage(apkg, workingDir).Result);
            Assert.False(File.Exists(Path.Combine(root, "b.txt")));
            Assert.Null(Manager.FindPackage(id, true));
        }

        // An update is checked against the installed dependants with the incoming version, so one below a
        // dependant's minimum is refused and the installed version stays.
        [Fact]
        public void InstallPackage_RefusesAnUpdateBelowADependantsMinimumVersion()
        {
            var (root, workingDir, apkg) = MakePackage("pkg.upd.lib", new Version(0, 1));
            string Apkg(string id, Version version, params PackageDependency[] dependencies)
            {
                var content = Directory.CreateTempSubdirectory().FullName;
                var manifest = new PackageManifest(id, version, PackageType.Package, "Test", "Tester", Guid.NewGuid(), new Version(0, 1));
                manifest.Dependencies.AddRange(dependencies);
                Assert.True(PackageManifest.Export(manifest, Path.Combine(content, "manifest.json")));
                var file = Path.Combine(root, id + "_" + version + ".apkg");
                ZipFile.CreateFromDirectory(content, file);
                return file;
            }

            Assert.True(Manager.InstallPackage(Apkg("pkg.upd.lib", new Version(2, 0)), workingDir).Result);
            Assert.True(Manager.InstallPackage(Apkg("pkg.upd.app", new Version(1, 0), new PackageDependency("pkg.upd.lib", new Version(2, 0))), workingDir).Result);

            Assert.False(Manager.InstallPackage(apkg, workingDir).Result);
            Assert.Equal(new Version(2, 0), Manager.FindPackage("pkg.upd.lib", false).Version);
        }

        // An update whose install step fails puts the installed version back, files included.
        [Fact]
        public void InstallPackage_FailedUpdate_RestoresTheInstalledVersion()
        {
            var (root, workingDir, apkg) = MakePackage("pkg.upd.restore", new Version(0, 1), null, ("data/e.txt", "e.txt"));
            Assert.True(Manager.InstallPackage(apkg, workingDir).Result);

            var content = Directory.CreateTempSubdirectory().FullName;
            var manifest = new PackageManifest("pkg.upd.restore", new Version(2, 0), PackageType.Package, "Test", "Tester", Guid.NewGuid(), new Version(0, 1));
            manifest.InstallActions.Add(new CopyAction("missing.txt", "f.txt"));
            Assert.True(PackageManifest.Export(manifest, Path.Combine(content, "manifest.json")));
            var update = Path.Combine(root, "update.apkg");
            ZipFile.CreateFromDirectory(content, update);

            Assert.False(Manager.InstallPackage(update, workingDir).Result);
            Assert.Equal(new Version(1, 0), Manager.FindPackage("pkg.upd.restore", false).Version);
            Assert.True(File.Exists(Path.Combine(root, "e.txt")));
        }

        [Fact]
        public void InstallPackage_FailingAction_RevertsTheEarlierOnes()
        {
            var (root, workingDir, apkg) = MakePackage("pkg.revert", new Version(0, 1), null, ("data/c.txt", "c.txt"), ("missing.txt", "d.txt"));

            Assert.False(Manager.InstallPackage(apkg, workingDir).Result);
            Assert.False(File.Exists(Path.Combine(root, "c.txt")));
            Assert.Null(Manager.FindPackage("pkg.revert", true));
        }
    }
}
