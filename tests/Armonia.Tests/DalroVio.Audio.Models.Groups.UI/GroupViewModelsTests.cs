using Armonia.UI;
using DalroVio.Audio.Models.Groups;
using DalroVio.Audio.Models.Groups.Models;
using DalroVio.Audio.Models.Groups.UI.ViewModels;
using Xunit;

namespace Armonia.Tests.GroupsUI;

// The group panel routes the workspace's sub-page requests to its tabs, and the members tab's
// array-group rows follow their group. (The members tab itself builds WPF-bound collections, so its
// sorting of members into racks and array groups is followed through the code, not run here.)
public class GroupViewModelsTests
{
    [Fact]
    public void Panel_ShowsDetailsAlways_ButTheEqualizerPagesOnlyWithASecondTab()
    {
        var panel = new DalroVio.Audio.Models.Groups.BaseGroupEntityViewModel(); // the exported one the program composes

        Assert.Equal(1, panel.SelectedTabIndex);
        Assert.True(panel.TryShowSubPage(SubPageCategory.Groups_Advanced_Details));
        Assert.Equal(0, panel.SelectedTabIndex);
        foreach (var page in new[] { SubPageCategory.Groups_Advanced_Equalizer, SubPageCategory.Groups_Advanced_XOver, SubPageCategory.Groups_Advanced_Fir, SubPageCategory.Scheme })
            Assert.False(panel.TryShowSubPage(page));
        Assert.Equal(0, panel.SelectedTabIndex);
        Assert.Null(panel.GetEqualizerViewModel(null));
        GC.SuppressFinalize(panel); // its finalizer releases WPF resources, which this test host cannot load
    }


    [Fact]
    public void ArrayGroupRow_FollowsTheGroupsName_UntilDisposed()
    {
        var group = (BasicGroup)new BasicGroupModel().CreateEntity(Guid.NewGuid());
        group.Name = "Left";
        var row = new ArrayGroupWrapper(group);
        Assert.Equal(("Left", 0), (row.Name, row.Index));

        group.Name = "Left hang";
        Assert.Equal("Left hang", row.Name);

        row.Dispose();
        group.Name = "Right";
        Assert.Equal("Left hang", row.Name);
    }
}
