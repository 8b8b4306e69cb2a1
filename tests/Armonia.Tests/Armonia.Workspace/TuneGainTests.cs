using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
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
public class TuneGainTests
{
    private sealed class Channel : IProvideRbGain
    {
        public Channel(double gain)
        {
            var c = new EditableComponent<double>(null, new StateDetails<double>(0, new DoubleChangeableValueCoercer(-40, 20, 0.5, 1)));
            c.EditableState = gain;
            ProvideGain = c;
        }
        public IEditableComponent<double> ProvideGain { get; }
    }

    [Fact]
    public void SelectedChannels_ShowTheirRangeAndMismatch_ThenAnEditReachesAll()
    {
        var projects = DispatchProxy.Create<IAudioSystemManagementService, ConfigMainsTests.Projects>();
        IoC.GetInstance = (type, key) => type == typeof(IAudioSystemManagementService) ? projects : null;
        var state = new TuneGain(null);
        var gain = Assert.IsType<Gain>(state.RubberBand);
        var a = new Channel(-6);
        var b = new Channel(-3);

        state.SelectRange(new object[] { a, b, "not a gain" });
        Assert.True(gain.IsMismatch);
        Assert.Equal((-40d, 20d), (gain.Min, gain.Max));

        gain.Value = 4.3; // coerced to the 0.5 dB step
        Assert.Equal(4.5, a.ProvideGain.EditableState);
        Assert.Equal(4.5, b.ProvideGain.EditableState);
        Assert.False(gain.IsMismatch);
        gain.Dispose();
    }
}
