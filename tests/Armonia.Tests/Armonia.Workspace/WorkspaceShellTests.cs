using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;
using Xunit;

namespace Armonia.Tests.Workspace;

public class WorkspaceShellTests
{
    [Fact]
    public void ModeChange_CanBeRefusedByAListener_ElseTheNewModeIsActivatedDuringTheSectionChange()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var select = new SelectMode(ws);
        ws.WorkspaceState = select;
        var refuse = true;
        ws.PropertyChanging += (s, e) => e.Cancel = refuse && e.PropertyName == "WorkspaceState";

        ws.WorkspaceState = new TunePolarity(ws);
        Assert.Same(select, ws.WorkspaceState);
        Assert.True(select.IsActive);

        refuse = false;
        var polarity = new TunePolarity(ws);
        var changingSeen = false;
        polarity.PropertyChanged += (s, e) => changingSeen |= e.PropertyName == "IsActive" && ws.IsChangingSection;
        ws.WorkspaceState = polarity;
        Assert.Same(polarity, ws.WorkspaceState);
        Assert.False(select.IsActive);
        Assert.True(changingSeen);
        Assert.False(ws.IsChangingSection);
    }
}
