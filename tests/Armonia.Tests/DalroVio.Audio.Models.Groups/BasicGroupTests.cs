using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Groups;
using DalroVio.Audio.Models.Groups.Models;
using DalroVio.Entities.Components.Generic;
using DalroVio.Windows.Grouping;
using Xunit;

namespace Armonia.Tests.Groups;

// The basic group model makes a basic group whose one mute serves every mute interface.
public class BasicGroupTests
{
    [Fact]
    public void BasicGroupMutesThroughEveryInterfaceAndKeepsASetIndexWhenGlobal()
    {
        var model = new BasicGroupModel();
        Assert.Equal(GroupModelType.BasicGroup, model.GroupType);
        var group = Assert.IsType<BasicGroup>(model.CreateEntity(Guid.NewGuid()));

        ((IProvideRbMute)group).ProvideMute.EditableState = true;
        Assert.True(((IProvideOutputMute)group).ProvideOutMute.EditableState);
        Assert.True(group.Mute.EditableState);

        // A global group whose index is already set keeps it.
        group.Index = 3;
        group.IsGlobal = true;
        Assert.Equal(3u, group.Index);
        Assert.Equal(true, group.GetStatus().Registry["IsGlobal"]);
    }
}
