using System.Reflection;
using Armonia.UI.ViewModels.SysMode;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Interfaces;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    // The shell's synchronization switch asks the system-mode provider for the mode it stands for (off,
    // then emulation when the controls are not deployed) and follows the mode the provider reports.
    [Collection("Caliburn IoC")]
    public class SystemModeSwitchTests
    {
        private sealed class Host : IAudioPluginHost
        {
            public AudioSystem AudioSystem { get; init; }
            public ILogWriterManager LogManager => null;
            public string PluginsDirectory => null;
        }

        private sealed class Modes : IProvideSystemMode, IProvideProjectMode
        {
            public readonly List<SystemMode> Asked = new();
            public event EventHandler<EventArgsWrapper<SystemMode>> SystemModeChanged;
            public event EventHandler<EventArgsWrapper<ProjectMode>> ProjectModeChanged;
            public event EventHandler<CancellableEventArgsWrapper<ProjectMode>> ProjectModeChanging { add { } remove { } }
            public SystemMode SystemMode { get; private set; } = SystemMode.Emulation;
            public ProjectMode ProjectMode { get; set; } = ProjectMode.Touring;
            public bool SyncOnStartup { get; set; }
            public SystemMode? WhatIsChangingTo() => null;

            public void SwitchProjectMode(ProjectMode mode)
            {
                ProjectMode = mode;
                ProjectModeChanged?.Invoke(this, new EventArgsWrapper<ProjectMode>(mode));
            }

            public Task<bool> TrySetSystemMode(SystemMode mode)
            {
                lock (Asked) Asked.Add(mode);
                SystemMode = mode;
                SystemModeChanged?.Invoke(this, new EventArgsWrapper<SystemMode>(mode));
                return Task.FromResult(true);
            }
        }

        // Hands the audio system out only when asked, after the given wait.
        private sealed class WaitingHost : IAudioPluginHost
        {
            public Func<AudioSystem> Hand { get; init; }
            public AudioSystem AudioSystem => Hand();
            public ILogWriterManager LogManager => null;
            public string PluginsDirectory => null;
        }

        public class ProjectInfos : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) => method.Name == "get_ProjectId" ? Guid.Empty : null;
        }

        [Fact]
        public async Task SynchronizationSwitch_AsksForOffThenEmulation()
        {
            var previous = IoC.GetInstance;
            var modes = new Modes();
            var infos = DispatchProxy.Create<IProvideProjectInfos, ProjectInfos>();
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var host = new Host { AudioSystem = system };
            IoC.GetInstance = (type, key) => type == typeof(IProvideSystemMode) || type == typeof(IProvideProjectMode) ? modes
                : type == typeof(IProvideProjectInfos) ? infos : type == typeof(IAudioPluginHost) ? host
                : type == typeof(IEventManager) ? EventManager.Istance : null;
            try
            {
                var vm = new SystemModeManagerViewModel();
                Assert.True(vm.SynchronizationEnable);
                Assert.True(vm.CanSyncOff);

                vm.SetSynchronizationEnable(false);
                for (var i = 0; i < 50 && vm.IsActivating; i++) await Task.Delay(50);
                Assert.False(vm.SynchronizationEnable);

                vm.SetSynchronizationEnable(true);
                for (var i = 0; i < 50 && vm.IsActivating; i++) await Task.Delay(50);
                Assert.True(vm.SynchronizationEnable);
                lock (modes.Asked) Assert.Equal(new[] { SystemMode.Offline, SystemMode.Emulation }, modes.Asked);
            }
            finally
            {
                IoC.GetInstance = previous;
            }
        }

        // In configuration mode the server status refresh starts with the view model, on a pool
        // thread, and reads the audio system the constructor asks the host for.
        [Fact]
        public void StatusRefresh_InConfigurationMode_StartsOnceTheAudioSystemIsKnown()
        {
            var previous = IoC.GetInstance;
            var modes = new Modes { ProjectMode = ProjectMode.Configuration };
            var infos = DispatchProxy.Create<IProvideProjectInfos, ProjectInfos>();
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var refreshed = new ManualResetEventSlim();
            var constructed = new ManualResetEventSlim();
            var handedOut = false;
            bool? refreshedBeforeHandOut = null;
            var host = new WaitingHost { Hand = () => { refreshed.Wait(TimeSpan.FromSeconds(2)); handedOut = true; return system; } };
            var installation = InstallationSystemManager.Instance;
            System.ComponentModel.PropertyChangedEventHandler onRefresh = (s, e) =>
            {
                if (e.PropertyName != nameof(InstallationSystemManager.LastKnownServer) || refreshed.IsSet)
                    return;
                refreshedBeforeHandOut = !handedOut;
                refreshed.Set();
                constructed.Wait(TimeSpan.FromSeconds(5));
            };
            IoC.GetInstance = (type, key) => type == typeof(IProvideSystemMode) || type == typeof(IProvideProjectMode) ? modes
                : type == typeof(IProvideProjectInfos) ? infos : type == typeof(IAudioPluginHost) ? host
                : type == typeof(IEventManager) ? EventManager.Istance : null;
            installation.DeployedServer = new InstSysRemoteDevice(null, Guid.Empty, DeviceType.Server, "S1", "SRV", "", "", "1.0", "", true, 0, 0, null, true);
            installation.PropertyChanged += onRefresh;
            try
            {
                var vm = new SystemModeManagerViewModel();
                constructed.Set();

                Assert.True(refreshed.Wait(TimeSpan.FromSeconds(10)));
                Assert.False(refreshedBeforeHandOut);
                modes.SwitchProjectMode(ProjectMode.Touring);
                Assert.False(vm.CanManageControlsAndUi);
            }
            finally
            {
                constructed.Set();
                installation.PropertyChanged -= onRefresh;
                installation.DeployedServer = null;
                installation.LastKnownServer = null;
                IoC.GetInstance = previous;
            }
        }
    }
}
