using System.Reflection;
using Armonia.UI.ViewModels.Options;
using Armonia.UI.ViewModels.Shell;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.MVVM.Enums;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    [Collection("Caliburn IoC")]
    public class ShellPaneAndOptionTests
    {
        // Dockable pane: it starts in the first mode its rules allow, pinned; a mode the
        // rules refuse is coerced and, when that is the current one, raises no change.
        [Fact]
        public void DockablePane_KeepsModeWithinRules()
        {
            var pane = new DockableShellPane(null, DockingRules.Tabbed | DockingRules.Floating);
            var seen = new List<(DockingMode, DockingMode)>();
            pane.ModeChanged += (s, e) => seen.Add((e.OldValue, e.NewValue));
            Assert.Equal(DockingMode.Tabbed, pane.Mode);
            Assert.True(pane.IsPinned);
            pane.Mode = DockingMode.Docked;
            pane.Mode = DockingMode.Floating;
            Assert.Equal(new[] { (DockingMode.Tabbed, DockingMode.Floating) }, seen);
        }

        sealed class Factory : FeatureFactory
        {
            public Factory() : base(new Guid("00000000-0000-0000-0000-000000000017")) { }
            public override Guid PluginGuid => Guid.Empty;
            public override string Name => "n";
            public override string Description => "Feature pane";
            public override bool CanExtend(DalroVio.Audio.Entities.Features.IFeatureable item) => false;
            protected override Feature GenerateFeature(DalroVio.Audio.Entities.Features.IFeatureable item) => null;
        }
        sealed class F : Feature { public F(FeatureFactory f) : base(f) { } }
        sealed class Vm : BaseFeatureViewModel { public Vm() : base(null) { } }

        // Feature view model: its model is set once and names the pane after its factory.
        [Fact]
        public void FeatureViewModel_ModelSetOnceNamesPane()
        {
            // The pane's icon is a pack URI: register the scheme as WPF does at start-up.
            if (!UriParser.IsKnownScheme("pack")) UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            var factory = new Factory();
            var vm = new Vm();
            var first = new F(factory);
            vm.Model = first;
            vm.Model = new F(new Factory());
            Assert.Same(first, vm.Model);
            Assert.Equal(factory.Guid, vm.Guid);
            Assert.Equal("Feature pane", vm.DisplayName);
        }

        sealed class Host : Armonia.Common.Services.IHostApplication
        {
            public int AutoSavesDelay { get; set; } = 5;
            public string AutoSavesDirectory => "";
            public int AutoSavesMaxFiles { get; set; }
            public string DefaultSerialPort { get; set; }
            public string LogDirectory => "";
        }
        public class Timers : DispatchProxy
        {
            public static int Resets;
            protected override object Invoke(MethodInfo m, object[] args)
            {
                if (m.Name == nameof(IAudioSystemManagementService.ResetAutoSaveTimer)) Resets++;
                return null;
            }
        }

        // Autosave delay: read from the host; Apply stores it there and restarts the timer.
        [Fact]
        public void AutoSavesDelay_ApplyStoresAndResetsTimer()
        {
            var host = new Host();
            var svc = DispatchProxy.Create<IAudioSystemManagementService, Timers>();
            var old = Caliburn.Micro.IoC.GetInstance;
            Caliburn.Micro.IoC.GetInstance = (t, k) => t == typeof(IAudioSystemManagementService) ? svc : host;
            try
            {
                Timers.Resets = 0;
                var item = new AutoSavesDelayOptionItem();
                Assert.Equal(5, item.Value);
                item.Value = 12;
                item.ApplyOption();
                Assert.Equal(12, host.AutoSavesDelay);
                Assert.Equal(1, Timers.Resets);
            }
            finally { Caliburn.Micro.IoC.GetInstance = old; }
        }
    }
}
