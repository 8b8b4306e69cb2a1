using System.Reflection;
using Armonia.Workspace.States;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.Workspace;

public class WorkspaceSelectionTests
{
    public class EntityProxy : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args) => null;
    }

    [Fact]
    public void ActiveStateSelection_IsSortedByColumn_AndFollowsTheStateSwitch()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var amp = DispatchProxy.Create<IEntity, EntityProxy>();
        var spk = DispatchProxy.Create<IEntity, EntityProxy>();
        ws.AmplifiersEntities.Add(amp);
        ws.SpeakersEntities.Add(spk);
        var design = new SelectMode(ws);
        ws.WorkspaceState = design;
        Assert.True(design.IsActive);

        design.SelectRange(new object[] { spk, "group", amp });
        Assert.Equal(new object[] { amp }, ws.SelectedAmplifiers);
        Assert.Equal(new object[] { spk }, ws.SelectedSpeakers);
        Assert.Equal(new object[] { "group" }, ws.SelectedGlobal);
        Assert.True(ws.IsSelectedItems);
        Assert.Equal(new[] { amp, spk }, ws.GetAllEntities());

        design.DeselectItem(amp);
        Assert.Empty(ws.SelectedAmplifiers);
        Assert.Equal(new object[] { spk }, ws.SelectedSpeakers);

        // another mode: the old one is deactivated and its selection no longer shows
        var other = new SelectMode(ws);
        ws.WorkspaceState = other;
        Assert.False(design.IsActive);
        Assert.Empty(ws.SelectedSpeakers);
        Assert.False(ws.IsSelectedItems);
        design.SelectItem(amp);
        Assert.Empty(ws.SelectedAmplifiers);

        other.SelectItem(spk);
        ws.ClearAllSelections();
        Assert.Empty(other.SelectedItems);
        Assert.Empty(ws.SelectedSpeakers);
    }
}
