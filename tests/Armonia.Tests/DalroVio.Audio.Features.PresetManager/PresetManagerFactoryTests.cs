using Caliburn.Micro;
using DalroVio.Audio.Features.PresetManager;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Windows;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.PresetManager;

[Collection("Caliburn IoC")]
public class PresetManagerFactoryTests
{
    [Fact]
    public void Factory_GivesTheAudioSystemTheManager_AndSupportedAmplifiersTheirProxyWithAMacro()
    {
        var previous = IoC.GetInstance;
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
        try
        {
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var amp = (KAmplifier)new K2Model().CreateEntity();
            var factory = PresetManagerFeatureFactory.Instance;

            Assert.True(factory.TryAttachFeatureTo(system, false));
            Assert.Single(system.Features.OfType<PresetManagerFeature>());

            Assert.True(factory.TryAttachFeatureTo(amp, false));
            var proxy = Assert.Single(amp.Features.OfType<PresetManagerProxyFeature>());
            Assert.NotNull(proxy.Macro);

            factory.TryDetachFeatureFrom(system, false);
            factory.TryDetachFeatureFrom(amp, false);
        }
        finally { IoC.GetInstance = previous; }
    }
}
