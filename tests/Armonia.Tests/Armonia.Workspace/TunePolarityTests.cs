using System.Collections.Generic;
using System.Reflection;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Entities;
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

    public interface IPolarityAmp : IEntity, IProvideMainPolarity, IProvideRbPolarity { }

    public class Amp : DispatchProxy
    {
        public IEditableComponent<bool> Polarity = new EditableComponent<bool>(null, new StateDetails<bool>(false));
        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.Name == "get_Polarity" ? Polarity
            : targetMethod.Name == "get_MainPolarities" ? new List<DalroVio.Audio.Common.PolarityComponentWrapper> { new DalroVio.Audio.Common.PolarityComponentWrapper(Polarity, null, 1) } : null;
    }

    [Fact]
    public void MovedAmplifier_StillUpdatesThePolarityShown()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var state = new TunePolarity(ws);
        var polarity = Assert.IsType<Polarity>(state.RubberBand);
        var controller = new PolarityController(state);
        controller.Activate();
        var amp = DispatchProxy.Create<IPolarityAmp, Amp>();
        ws.AmplifiersEntities.Add(amp);
        ws.AmplifiersEntities.Add(DispatchProxy.Create<IPolarityAmp, Amp>());
        state.SelectItem(amp);

        ws.AmplifiersEntities.Move(0, 1); // the moved amplifier is in both the new and the old items
        ((Amp)(object)amp).Polarity.EditableState = true;
        Assert.True(polarity.Value);
        Assert.True(controller.Value);
        polarity.Dispose();
    }
}
