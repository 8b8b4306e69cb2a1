using Armonia.Presentation.Shared.ViewModels.Models;
using Armonia.UI.Workspace;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using Xunit;

namespace Armonia.Tests.RemoteEntitiesList
{
    [Collection("Caliburn IoC")]
    public class RemoteEntitiesListTests
    {
        private sealed class Info : IControlInfo
        {
            public ApplicationInfo Application { get; } = new ApplicationInfo();

            public AudioSystem AudioSystem { get; } = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        }

        // The plug-in registers the device list as the workspace's match plugin; the workspace
        // matches the listed devices one after the other, from the first again for a device the list does not hold.
        [Fact]
        public void DeviceList_AsMatchPlugin_HandsTheWorkspaceTheNextListedDevice()
        {
            var getInstance = Caliburn.Micro.IoC.GetInstance;
            Caliburn.Micro.IoC.GetInstance = (type, key) => type == typeof(DalroVio.Events.IEventManager) ? DalroVio.Events.Manager.EventManager.Istance : null;
            try
            {
                var info = new Info();
                IWsMatchPlugin list = new Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList(info);
                var controls = ((Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList)list).Controls;
                var a = new RemoteEntityWrapper("A", "udp", "p", null, null, "1.0", true, true, null, null);
                var b = new RemoteEntityWrapper("B", "udp", "p", null, null, "1.0", true, true, null, null);
                controls.Add(a);
                controls.Add(b);

                Assert.Equal("Remote Devices", info.Application.Title);
                Assert.Same(b, list.GetNextEntityWrapper(a));
                Assert.Null(list.GetNextEntityWrapper(b));
                Assert.Same(a, list.GetNextEntityWrapper(new RemoteEntityWrapper("C", "udp", "p", null, null, "1.0", true, true, null, null)));
            }
            finally
            {
                Caliburn.Micro.IoC.GetInstance = getInstance;
            }
        }
    }
}
