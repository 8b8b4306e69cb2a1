using System.Reflection;
using Caliburn.Micro;
using DalroVio.Audio.Entities.InstallSys.Enums;
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews;
using DalroVio.Audio.Windows;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.InstallationViews
{
    // The plug-in as the program creates it (its one non-public constructor taking the host). The plug-in
    // finder itself cannot scan this assembly here: its views derive from WPF types this host cannot load.
    [Collection("Caliburn IoC")]
    public class InstallationViewsPluginTests
    {
        // The installation system's update manager registers the plug-in's web-socket handlers: the app views
        // messages go to IvWebSocketHandler, and a null message changes nothing.
        [Fact]
        public void PluginHandlesTheAppViewsWebSocketMessages()
        {
            var old = IoC.GetInstance;
            IoC.GetInstance = (t, k) => t == typeof(IEventManager) ? EventManager.Istance : null;
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            try
            {
                var plugin = (IInstSysPlugin)Activator.CreateInstance(typeof(InstallationViewsPlugin), BindingFlags.Instance | BindingFlags.NonPublic,
                    null, new object[] { new InstallationViewsWebServerTests.Host { AudioSystem = system } }, null);

                Assert.Equal("Views", plugin.InstSysId);
                var (protocol, handle) = Assert.Single(plugin.GetWsProtocols());
                Assert.Equal(WebSocketProtocol.IvAppViews, protocol);
                Assert.Equal(IvWebSocketHandler.ManageAppViewsJson, handle);
                handle("null");
            }
            finally
            {
                IoC.GetInstance = old;
            }
        }
    }
}
