using System.Linq;
using DalroVio.Audio.Windows.InstallSys;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The installation system's scenes: the workspace adds, reorders by drag and drop, repairs and removes scenes.
    [Collection("Caliburn IoC")]
    public class InstallationSystemScenesTests
    {
        private static InstallationSystemManager Fresh()
        {
            var m = InstallationSystemManager.Instance;
            foreach (var s in m.Scenes.ToList()) m.RemoveScene(s);
            return m;
        }

        [Fact]
        public void ScenesAreAddedMovedAndRemovedKeepingTheirIndexes()
        {
            var m = Fresh();
            var a = m.AddScene(true); var b = m.AddScene(false); var c = m.AddScene(false); var d = m.AddScene(false);
            Assert.Same(a, m.ActiveScene);
            Assert.Equal(4, m.Scenes.Select(s => s.SceneId).Distinct().Count());

            m.SwitchScenes(a, c);
            Assert.Equal(new[] { b, c, a, d }, m.Scenes.ToArray());
            Assert.Equal(new uint[] { 0, 1, 2, 3 }, m.Scenes.Select(s => s.Index));

            m.RemoveScene(a);
            Assert.Null(m.ActiveScene);
            Assert.Equal(new uint[] { 0, 1, 2 }, m.Scenes.Select(s => s.Index));
            Assert.Equal(new[] { b, c, d }, m.Scenes.ToArray());
        }

        [Fact]
        public void CoherenceRestoresIndexOrderAndServerScenesGoToTheirPlace()
        {
            var m = Fresh();
            var a = m.AddScene(false); var b = m.AddScene(false);
            a.Index = 7;
            m.EnsureScenesCoherence();
            Assert.Equal(new[] { b, a }, m.Scenes.ToArray());
            Assert.Equal(new uint[] { 0, 1 }, m.Scenes.Select(s => s.Index));

            var status = new DalroVio.Audio.Windows.Scenes.Scene(40, null) { Name = "Night", Index = 5 }.GetInstallSysStatus();
            m.AddScene(status.Id, status, false);
            var n = m.AddScene(status.Id, status, false);
            Assert.Equal(new[] { b, a, n }, m.Scenes.ToArray());
            Assert.Equal("Night", n.Name);
            Assert.Empty(n.GetInstallSysStatus().Zones);
        }
    }
}
