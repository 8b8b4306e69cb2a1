using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using System.Reflection;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using Xunit;

namespace Armonia.Tests.Workspace;

[Collection("Caliburn IoC")]
public class ConfigMainsTests
{
    private sealed class Amplifier : IProvideMainsLimit
    {
        public Amplifier(double limit, bool ranged = true)
        {
            // unranged: the device has not sent its limits yet
            var c = new RemoteableComponent<double>(null, new StateDetails<double>(0, ranged ? new DoubleChangeableValueCoercer(10, 30, 1, 0) : null));
            c.EditableState = limit;
            MainsCurrentLimit = c;
        }
        public IRemoteableComponent<double> MainsCurrentLimit { get; }
    }

    // the rubber band only subscribes to the project service's load/reset events
    public class Projects : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args) => null;
    }

    [Fact]
    public void MainsLimit_ShowsTheSelectionAverage_ThenWritesOneValueToAll()
    {
        var projects = DispatchProxy.Create<IAudioSystemManagementService, Projects>();
        IoC.GetInstance = (type, key) => type == typeof(IAudioSystemManagementService) ? projects : null;
        var state = new ConfigMains(null);
        var mains = (Mains)state.RubberBand;
        var a = new Amplifier(15);
        var b = new Amplifier(20);

        state.SelectRange(new object[] { a, b });
        Assert.True(mains.IsEnabled);
        Assert.True(mains.IsMismatch);
        Assert.Equal(17, mains.MainsLimit); // 17.5 truncated

        mains.MainsLimit = 25;
        Assert.False(mains.IsMismatch);
        Assert.Equal(25, a.MainsCurrentLimit.EditableState);
        Assert.Equal(25, b.MainsCurrentLimit.EditableState);

        state.ClearSelectedItems();
        Assert.False(mains.IsEnabled);
        mains.Dispose(); // detaches from the project service now, not in a finalizer after IoC has moved on
    }

    [Fact]
    public void MainsLimit_ShowsAndWrites_BeforeAnyDeviceReportsItsRange()
    {
        var projects = DispatchProxy.Create<IAudioSystemManagementService, Projects>();
        IoC.GetInstance = (type, key) => type == typeof(IAudioSystemManagementService) ? projects : null;
        var state = new ConfigMains(null);
        var mains = (Mains)state.RubberBand;
        var a = new Amplifier(16, ranged: false);

        state.SelectItem(a);
        Assert.Equal(16, mains.MainsLimit);

        mains.MainsLimit = 20; // the selection update finished, so the edit reaches the device
        Assert.Equal(20, a.MainsCurrentLimit.EditableState);
        mains.Dispose();
    }
}
