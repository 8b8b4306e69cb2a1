using Armonia.Workspace.States.Design;
using System.Reflection;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using Xunit;

namespace Armonia.Tests.Workspace;

public class DesignGroupRackTests
{
    public interface IGroupEntity : IEntity, IGroup { }

    // a speaker group with its member list, and a member that keeps the groups it is in
    public class Proxy : DispatchProxy
    {
        private object m_list;
        protected override object Invoke(MethodInfo m, object[] args)
        {
            switch (m.Name)
            {
                case "get_Members": return m_list ??= new GroupableCollection((IGroup)(object)this);
                case "get_Groups": return m_list ??= new GroupCollection((IGroupable)(object)this);
            }
            return m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
        }
    }

    [Fact]
    public void UnGroup_EmptiesTheSelectedGroups_OnlyWhileOneHasMembers()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var group = DispatchProxy.Create<IGroupEntity, Proxy>();
        var member = DispatchProxy.Create<IGroupable, Proxy>();
        ws.SpeakersEntities.Add(group);
        var state = new DesignGroupRack(ws);
        ws.WorkspaceState = state;

        state.SelectItem(group);
        Assert.False(state.CanUngroup); // an empty group: nothing to ungroup
        Assert.Equal("", ws.Hint); // the rack hint shows only for a rack
        Assert.True(state.CanDragItems(group));
        Assert.False(state.CanDragItems("an amplifier")); // other items stay put while a group is selected

        group.Members.Add(member);
        state.DeselectItem(group);
        state.SelectItem(group);
        Assert.True(state.CanUngroup);

        state.UnGroup();
        Assert.Empty(group.Members);
        Assert.Empty(member.Groups); // the member leaves the group too
        Assert.Empty(state.SelectedItems);
        Assert.False(state.CanUngroup);
    }
}
