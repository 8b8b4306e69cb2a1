using Armonia.Workspace.Enums;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels;
using Xunit;

namespace Armonia.Tests.Workspace;

public class WorkspaceStateSelectionTests
{
    [Fact]
    public void SelectAndDeselect_TakeTheItemsListenersAdd_OnceEach()
    {
        var state = new SelectMode(null);
        // an amplifier selected brings its channel with it, on select and on deselect
        state.EnsureSelectionItems += (s, e) => { if (e.Items.Contains("amp")) e.AddItems(new[] { "channel" }); };
        int changes = 0;
        state.SelectionChanged += (s, e) => changes++;

        state.SelectRange(new object[] { "amp", null, "amp" });
        state.SelectItem("channel"); // already in: no change
        Assert.Equal(new object[] { "amp", "channel" }, state.SelectedItems);
        Assert.Equal(1, changes);

        state.DeselectItem("amp");
        Assert.Empty(state.SelectedItems);
        state.DeselectItem("other"); // not selected: no change
        Assert.Equal(2, changes);
    }

    [Fact]
    public void ManualSelection_ShowsTheSpeakersLayout()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace { IsAutomaticViewModeEnabled = true, ViewMode = WorkspaceViewMode.DualView };
        ws.WorkspaceState = new SelectModeSelection(ws) { TypeToSelect = typeof(object) };
        Assert.Equal(WorkspaceViewMode.Speakers, ws.ViewMode); // the speakers it picks from
    }

    [Fact]
    public void Group_FollowsTheAlarmOfStatesAddedAndRemoved()
    {
        var state = new ConfigRouting(new Armonia.Workspace.ViewModels.Workspace());
        state.RubberBand.UpdateOverallMismatch(); // nothing selected: the routing panel is in alarm
        Assert.True(state.IsInAlarm);
        var group = new WorkspaceStateGroup("Config", new BaseWorkspaceState[0]);

        group.AddWorkspaceState(state);
        Assert.True(group.IsInAlarm);
        group.RemoveWorkspaceState(state);
        Assert.False(group.IsInAlarm);
    }
}
