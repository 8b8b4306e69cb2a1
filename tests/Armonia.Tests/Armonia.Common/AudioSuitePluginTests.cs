using Armonia.Common;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.ArmoniaCommon;

// A plug-in of the audio suite reaches the audio system through the host it is given.
[Collection("Caliburn IoC")]
public class AudioSuitePluginTests
{
    private sealed class Host : IAudioPluginHost
    {
        public AudioSystem AudioSystem { get; init; }
        public ILogWriterManager LogManager { get; } = new LogWriterManager();
        public string PluginsDirectory => null;
    }

    private sealed class SuitePlugin : AudioSuitePlugin
    {
        public SuitePlugin(IAudioPluginHost host) : base(host) { }
        public AudioSystem System => AudioSystem;
    }

    [Fact]
    public void PluginUsesTheHostsAudioSystem_AndRefusesNoHost()
    {
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
        using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        Assert.Same(system, new SuitePlugin(new Host { AudioSystem = system }).System);
        Assert.Throws<ArgumentNullException>(() => new SuitePlugin(null));
    }
}
