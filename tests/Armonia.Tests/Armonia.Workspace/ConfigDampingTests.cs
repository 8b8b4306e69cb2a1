using System.Reflection;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.Workspace;

[Collection("Caliburn IoC")]
public class ConfigDampingTests
{
    private sealed class Channel : IProvideDampingControl, IDampingControl
    {
        public Channel(double factor)
        {
            DampingFactor = new EditableComponent<double>(null, new StateDetails<double>(0)) { EditableState = factor };
        }
        public IDampingControl DampingControl => this;
        public IEditableComponent<double> DampingFactor { get; }
        public IEditableComponent<bool> Enable => null;
        public ILockableEditableComponent LockingState => null;
    }

    [Fact]
    public void SelectedChannels_TakeOneFactor_OrAnOffsetOnTheirOwnInRelativeMode()
    {
        var projects = DispatchProxy.Create<IAudioSystemManagementService, ConfigMainsTests.Projects>();
        var getInstance = IoC.GetInstance;
        IoC.GetInstance = (type, key) => type == typeof(IAudioSystemManagementService) ? projects : null;
        try
        {
            var state = new ConfigDamping(null);
            var damping = Assert.IsType<Damping>(state.RubberBand);
            var a = new Channel(20);
            var b = new Channel(40);

            state.SelectRange(new object[] { a, b, "no damping" });
            Assert.True(damping.IsMismatch);
            Assert.Equal(20, damping.Value);

            damping.IsRelativeMode = true;
            Assert.Equal(0, damping.Value);
            damping.Value = 5;
            Assert.Equal((25d, 45d), (a.DampingFactor.EditableState, b.DampingFactor.EditableState));
            damping.Value = 2; // the offset replaces the last one, from each channel's own factor
            Assert.Equal((22d, 42d), (a.DampingFactor.EditableState, b.DampingFactor.EditableState));

            damping.IsRelativeMode = false;
            damping.Value = 30;
            Assert.Equal((30d, 30d), (a.DampingFactor.EditableState, b.DampingFactor.EditableState));
            Assert.False(damping.IsMismatch);
            damping.Dispose();
        }
        finally
        {
            IoC.GetInstance = getInstance;
        }
    }
}
