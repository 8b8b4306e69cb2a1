using System.Reflection;
using Armonia.UI.ViewModels.Menu.Universo;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Interfaces;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    // The enable/disable entry of the cloud monitoring menu follows the cloud's list of the project's
    // monitored devices; with none listed it offers enabling only, the unmonitored count unknown (-1), and enabling
    // with no linked device that supports monitoring opens no dialog.
    [Collection("Caliburn IoC")]
    public class UniversoMenuTests
    {
        public class Host : DispatchProxy
        {
            public AudioSystem System;
            protected override object Invoke(MethodInfo m, object[] a) => m.Name == "get_AudioSystem" ? System
                : m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
        }

        [Fact]
        public void WithNoMonitoredDevices_EnablingIsOffered_AndNothingToEnableOpensNoDialog()
        {
            var getInstance = IoC.GetInstance;
            var host = DispatchProxy.Create<IAudioPluginHost, Host>();
            var projectInfos = DispatchProxy.Create<IProvideProjectInfos, Host>();
            // the cloud's folder tree names its folders in the program's culture
            _ = new DalroVio.Utilities.PIoCServiceProvider(new[] { new System.ComponentModel.Composition.Hosting.TypeCatalog(typeof(AudioCommonWindows.AoipPatchableTests.CultureHost)) });
            try
            {
                IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : type == typeof(IAudioPluginHost) ? host
                    : type == typeof(IProvideProjectInfos) ? projectInfos : null;
                using var system = ((Host)(object)host).System = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));

                var item = new UniversoManagementMenuItem();
                Assert.True(item.CanEnable);
                Assert.False(item.CanDisable);
                Assert.Equal(-1, item.NotMonitoredEntities);

                item.Enable();
            }
            finally
            {
                IoC.GetInstance = getInstance;
            }
        }
    }
}
