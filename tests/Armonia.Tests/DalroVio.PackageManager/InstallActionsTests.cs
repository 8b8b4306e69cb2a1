using DalroVio.PackageManager;
using DalroVio.PackageManager.Package.InstallActions;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.PackageManager
{
    public class InstallActionsTests
    {
        public class MarkerAction : SimpleInstallAction
        {
            public const string ACTION_ID = "TEST_MARKER";
            protected override void InstallInternal(string baseInstallDir, string dataDir, string workingDir) => File.WriteAllText(Path.Combine(workingDir, "marker"), dataDir);
            protected override void UninstallInternal(string baseInstallDir, string workingDir) => File.Delete(Path.Combine(workingDir, "marker"));
        }

        public class NoIdAction : MarkerAction { } // the base class constant is not its own

        static MarkerAction Reloaded(BaseInstallAction action)
        {
            // The manifest stores actions as Export writes them and reads them back through Import.
            string json = JsonConvert.SerializeObject(BaseInstallAction.Export(action));
            return BaseInstallAction.Import(JsonConvert.DeserializeObject(json)) as MarkerAction;
        }

        [Fact]
        public void AnExportedActionIsImportedAndInstallsThenUninstalls()
        {
            try { InstallActionManager.Instance.RegisterAction<MarkerAction>(); } catch (ArgumentException) { }
            string dir = Directory.CreateTempSubdirectory().FullName;

            MarkerAction action = Reloaded(new MarkerAction());

            Assert.NotNull(action);
            Assert.True(action.Install(dir, "data", dir).Result);
            Assert.Equal("data", File.ReadAllText(Path.Combine(dir, "marker")));
            Assert.True(action.Uninstall(dir, dir).Result);
            Assert.False(File.Exists(Path.Combine(dir, "marker")));
            Assert.Throws<ArgumentException>(() => InstallActionManager.Instance.RegisterAction<MarkerAction>());
            Assert.Throws<ArgumentException>(() => InstallActionManager.Instance.RegisterAction<NoIdAction>());
            Assert.Null(InstallActionManager.Instance.InitInstallAction("UNKNOWN", null));
        }

        [Fact]
        public void AFailingStepFailsTheSumButKeepsARestartRequest()
        {
            Assert.False(new MarkerAction().Install("", "", "/no/such/dir").Result);
            var sum = InstallationResult.Success + new InstallationResult(true, true) + InstallationResult.Failure;
            Assert.Equal((false, true), (sum.Result, sum.RestartRequired));
            Assert.Equal((false, true), (new InstallationResult(true, true).Fail().Result, new InstallationResult(true, true).Fail().RestartRequired));
        }
    }
}
