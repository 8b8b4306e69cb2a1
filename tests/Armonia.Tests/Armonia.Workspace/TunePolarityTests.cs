using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.Workspace;

public class TunePolarityTests
{
    private sealed class Channel : IProvideRbPolarity
    {
        public Channel(bool inverted)
        {
            Polarity = new EditableComponent<bool>(null, new StateDetails<bool>(false));
            Polarity.EditableState = inverted;
        }
        public IEditableComponent<bool> Polarity { get; }
    }

    [Fact]
    public void MixedSelection_IsAMismatch_ThenEachToggleWritesOneValueToAll()
    {
        var state = new TunePolarity(new Armonia.Workspace.ViewModels.Workspace());
        var polarity = Assert.IsType<Polarity>(state.RubberBand);
        var a = new Channel(true);
        var b = new Channel(false);

        state.SelectRange(new object[] { a, b, "not a channel" });
        Assert.True(polarity.IsMismatch);

        polarity.TogglePolarity(); // out of a mismatch every item is set to true
        Assert.False(polarity.IsMismatch);
        Assert.True(a.Polarity.EditableState && b.Polarity.EditableState);

        polarity.TogglePolarity();
        Assert.False(polarity.Value);
        Assert.False(a.Polarity.EditableState || b.Polarity.EditableState);
        polarity.Dispose();
    }
}
