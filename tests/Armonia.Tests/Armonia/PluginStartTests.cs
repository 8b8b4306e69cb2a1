using System.Reflection;
using Armonia.Model;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.Network;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.MainApp;

// The program's start without a window (the bootstrapper is a WPF resource, and Host.OnStartup reads the program's
// WPF-typed settings): plug-ins deployed in the host's Plugins folder are found kind by kind, as Host.OnStartup
// searches them, and the host activates each one (its PluginFound handler). The finder checks every reference of a
// plug-in with a metadata reader over the runtime folders the program's references come from; the test host's entry
// assembly brings neither the web framework's folder nor WPF (absent here), so the test puts those assemblies (for WPF
// its reference assemblies: metadata only, nothing of them runs) beside the plug-ins for the time of the search. The deployed plug-ins are two protocol plug-ins, whose own types use no WPF.
[Collection("Caliburn IoC")]
public class PluginStartTests
{
    public class Nothing : DispatchProxy
    {
        protected override object Invoke(MethodInfo m, object[] a) => m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
    }

    static string WpfReferenceAssemblies()
    {
        var packages = Environment.GetEnvironmentVariable("NUGET_PACKAGES") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages");
        return Directory.GetDirectories(Path.Combine(packages, "microsoft.windowsdesktop.app.ref")).OrderBy(d => d).Select(d => Path.Combine(d, "ref", "net10.0")).Last(Directory.Exists);
    }

    [Fact]
    public void DeployedProtocolPlugins_AreActivatedByTheHost_AndTheirHandlersReachTheAudioSystem()
    {
        var (version, global) = (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion);
        var getInstance = IoC.GetInstance;
        var deployed = new List<string>(); // the files put beside the plug-ins, taken away at the end
        string Deploy(string file, string folder) { var target = Path.Combine(folder, Path.GetFileName(file)); File.Copy(file, target, true); deployed.Add(target); return target; }
        Host host = null;
        try
        {
            host = new Host(
DispatchProxy.Create<ILogService, Nothing>(), DalroVio.IO.FileTypeManager.Default);
            foreach (var name in new[] { "DalroVio.Audio.Protocols.DSP4.Messages", "DalroVio.Audio.Protocols.Flexa" })
                Deploy(Path.Combine(AppContext.BaseDirectory, name + ".dll"), host.PluginsDirectory);
            var webFramework = Path.GetDirectoryName(typeof(Microsoft.Extensions.Configuration.IConfiguration).Assembly.Location);
            foreach (var file in Directory.GetFiles(WpfReferenceAssemblies(), "*.dll").Concat(Directory.GetFiles(webFramework, "*.dll")))
                if (!File.Exists(Path.Combine(AppContext.BaseDirectory, Path.GetFileName(file))))
                    Deploy(file, host.PluginsDirectory);

            IoC.GetInstance = (type, key) => type == typeof(DalroVio.Events.IEventManager) ? DalroVio.Events.Manager.EventManager.Istance : type == typeof(IPluginHost) || type == typeof(IAudioPluginHost) ? host : null;
            typeof(Host).GetProperty(nameof(Host.AudioSystem)).SetValue(host, new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1)));
            PluginManager.FindPlugins<ProtocolHandlerPlugin>(host.PluginsDirectory, out _);
            PluginManager.FindPlugins<EntityModelPlugin>(host.PluginsDirectory, out _);

            var active = PluginManager.ActivePlugins.Select(p => p.GetType().FullName).ToList();
            Assert.Contains("DalroVio.Audio.Protocols.DSP4.ProtocolPlugin", active);
            Assert.Contains(active, n => n.StartsWith("DalroVio.Audio.Protocols.Flexa."));
            Assert.Equal(2, host.AudioSystem.CommunicationManager.ProtocolManager.Handlers.Count);
        }
        finally
        {
            if (host != null) // the host stays subscribed to the finder for the program's life; here it goes with the test
                PluginManager.PluginFound -= (EventHandler<PluginFoundEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<PluginFoundEventArgs>), host, "OnPluginFound");
            foreach (var token in PluginManager.AvailablePlugins.Where(t => t.IsActive).ToList())
                token.Deactivate();

            foreach (var file in deployed)
                File.Delete(file);

            IoC.GetInstance = getInstance;
            (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion) = (version, global);
        }
    }

    // The model plug-ins that Armonia now deploys pass the finder's rules for the kind Host.OnStartup searches (marked
    // assembly, plug-in information, one non-public constructor taking the host). Those whose assemblies hold WPF types
    // (T series, preset management, speakers library) cannot be loaded here, so the two without WPF stand for them.
    [Fact]
    public void NewlyDeployedModelPlugins_AreFound()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        var tokens = Array.Empty<PluginToken>();
        try
        {
            foreach (var name in new[] { "DalroVio.Audio.Models.Flexa.Nova", "DalroVio.Audio.Models.SourceEntity" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, name + ".dll"), Path.Combine(folder, name + ".dll"));
            foreach (var file in Directory.GetFiles(WpfReferenceAssemblies(), "*.dll"))
                if (!File.Exists(Path.Combine(AppContext.BaseDirectory, Path.GetFileName(file))))
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);

            tokens = PluginManager.FindPlugins<EntityModelPlugin>(folder, out _);

            Assert.Equal(new[] { "DalroVio.Audio.Models.Flexa.Nova.NovaSeriesPlugin", "DalroVio.Audio.Models.SourceEntity.SourceEntityPlugin" },
                tokens.Select(t => t.TypeFullName).OrderBy(n => n));
        }
        finally
        {
            foreach (var token in tokens.Where(t => t.IsActive)) // a host that another test left subscribed may have activated them
                token.Deactivate();
            Directory.Delete(folder, true);
        }
    }
}
