using System.Reflection;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.Network
{
    [Collection("Network")]   // the UDP managers broadcast on loopback: one network test at a time
    public class ProtocolPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public string PluginsDirectory => null;
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
        }

        private sealed class LinePlugin : ProtocolHandlerPlugin
        {
            private readonly IProtocolHandler[] m_handlers = { new LineProtocol() };
            public LinePlugin(IProtocolHandlerPluginHost host) : base(host) { }
            public override IEnumerable<IProtocolHandler> Handlers => m_handlers;
        }

        // The plug-in manager activates and deactivates plug-ins through these internal steps.
        private static void Run(Plugin plugin, string step) =>
            typeof(Plugin).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);

        [Fact]
        public void ActivatedPlugin_AddsItsHandlersToTheHostProtocolManager_AndDeactivationRemovesThem()
        {
            var host = new Host();
            var plugin = new LinePlugin(host);

            Run(plugin, "_Activate");
            Assert.Equal(new[] { "Line v1" }, host.ProtocolManager.Handlers.Keys);
            Assert.False(host.ProtocolManager.Add(new LineProtocol()));   // one handler a name and version

            Run(plugin, "_Deactivate");
            Assert.Empty(host.ProtocolManager.Handlers);
        }
    }
}
