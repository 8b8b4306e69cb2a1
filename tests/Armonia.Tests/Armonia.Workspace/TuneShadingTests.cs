using System.Reflection;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using Xunit;

namespace Armonia.Tests.Workspace;

[Collection("Caliburn IoC")]
public class TuneShadingTests
{
    private sealed class Way : IProvideRbShading
    {
        public Way(double shading)
        {
            var c = new EditableComponent<double>(null, new StateDetails<double>(0, new DoubleChangeableValueCoercer(-20, 0, 0.5, 1)));
            c.EditableState = shading;
            ProvideShading = c;
        }
        public IEditableComponent<double> ProvideShading { get; }
    }

    [Fact]
    public void RelativeEdit_MovesEveryChannelByTheOffset_KeepingTheirDifference()
    {
        var projects = DispatchProxy.Create<IAudioSystemManagementService, ConfigMainsTests.Projects>();
        var before = IoC.GetInstance;
        IoC.GetInstance = (type, key) => type == typeof(IAudioSystemManagementService) ? projects : null;
        try
        {
            var state = new TuneShading(new Armonia.Workspace.ViewModels.Workspace());
            var shading = Assert.IsType<Shading>(state.RubberBand);
            var low = new Way(-6);
            var high = new Way(-1);
            state.SelectRange(new object[] { low, high });
            Assert.True(shading.IsMismatch);

            shading.IsRelativeMode = true;
            Assert.Equal((-10d, 10d, 0d), (shading.Min, shading.Max, shading.Value));
            Assert.False(shading.IsMismatch);

            shading.Value = 2;
            Assert.Equal(-4, low.ProvideShading.EditableState);
            Assert.Equal(0, high.ProvideShading.EditableState); // -1 + 2 is held at the top of the range
            Assert.False(shading.IsMismatch);
            shading.Dispose();
        }
        finally
        {
            IoC.GetInstance = before;
        }
    }
}
