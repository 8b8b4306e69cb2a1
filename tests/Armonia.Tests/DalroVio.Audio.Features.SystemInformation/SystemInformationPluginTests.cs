using System.Reflection;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Features.SystemInformation;
using DalroVio.Audio.Windows;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.SystemInformation;

public class SystemInformationPluginTests
{
    public class Fake : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) => null;
    }

    // The program's plug-in finder picks the system-information plug-in out of its assembly,
    // and its factory names that plug-in as its own.
    [Fact]
    public void PluginFinder_FindsTheSystemInformationPlugin_WhoseGuidItsFactoryCarries()
    {
        var assembly = typeof(SystemInformationFeatureFactory).Assembly.Location;
        var tokens = PluginManager.FindPlugins<FeaturePlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

        var token = Assert.Single(tokens, t => t.Name == "System information");
        Assert.Equal(token.Guid, SystemInformationFeatureFactory.Instance.PluginGuid);
    }

    [Fact]
    public void OnlyTheAudioSystemIsExtended()
    {
        Assert.False(SystemInformationFeatureFactory.Instance.CanExtend(DispatchProxy.Create<IFeatureable, Fake>()));
    }
}
