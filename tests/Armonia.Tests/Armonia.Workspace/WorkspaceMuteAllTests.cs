using System.Collections.Generic;
using System.Reflection;
using Armonia.Workspace.States;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using Xunit;

namespace Armonia.Tests.Workspace;

public class WorkspaceMuteAllTests
{
    public interface IMutableDevice : IEntity, IProvideWsMutes { }

    public interface IMutableGroup : IMutableDevice, IGroup { }

    private sealed class Output : ISupportWsMute
    {
        public IEditableComponent<bool> ProvideOutMute { get; } = new EditableComponent<bool>(null, new StateDetails<bool>(false));
    }

    public class Device : DispatchProxy
    {
        public List<ISupportWsMute> Mutes = new List<ISupportWsMute> { new Output(), new Output() };
        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.Name == "get_SupportedMutes" ? Mutes : null;
    }

    [Fact]
    public void MuteAll_MutesEveryOutputOfTheDevices_GroupsLeftOut_AndUnmuteAllUndoesIt()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var amp = DispatchProxy.Create<IMutableDevice, Device>();
        var group = DispatchProxy.Create<IMutableGroup, Device>();
        ws.AmplifiersEntities.Add(amp);
        ws.SpeakersEntities.Add(group);

        ws.ManageMute(true);
        Assert.All(((Device)(object)amp).Mutes, m => Assert.True(m.ProvideOutMute.EditableState));
        Assert.All(((Device)(object)group).Mutes, m => Assert.False(m.ProvideOutMute.EditableState));

        ws.ManageMute(false);
        Assert.All(((Device)(object)amp).Mutes, m => Assert.False(m.ProvideOutMute.EditableState));
    }

    [Fact]
    public void RubberBandBatch_TellsTheBordersOnce_WhenItEnds()
    {
        var state = new SelectMode(null);
        int changes = 0;
        state.SelectionChanged += (s, e) => changes++;

        state.AggregateSelectionChange = true;
        state.SelectItem("amp 1");
        state.SelectItem("amp 2");
        Assert.Equal(0, changes);
        state.AggregateSelectionChange = false;
        Assert.Equal(1, changes);

        // a batch that changed nothing tells nobody
        state.AggregateSelectionChange = true;
        state.SelectItem("amp 1");
        state.AggregateSelectionChange = false;
        Assert.Equal(1, changes);
    }
}
