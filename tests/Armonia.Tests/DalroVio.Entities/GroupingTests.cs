using System.Collections.Specialized;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using Xunit;

namespace Armonia.Tests.Entities;

public class GroupingTests
{
    private sealed class Member : IGroupable
    {
        public Member(int maxGroups = int.MaxValue) { Groups = new GroupCollection(this, maxGroups); }
        public GroupCollection Groups { get; }
        public bool Accepts = true;
        public bool CanBeGroupedBy(IGroup group) => Accepts;
        public string AmplifierName => "amp";
        public System.Guid AmplifierGuid => System.Guid.Empty;
        public int Index => 0;
    }

    private sealed class Group : IGroup
    {
        public Group() { Members = new GroupableCollection(this); }
        public GroupableCollection Members { get; }
        public uint Index { get; set; }
#pragma warning disable CS0067 // the test's group never changes a property
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
        public bool IsRelinking { get; private set; }
        public CanGroupErrors Refuse = CanGroupErrors.None;
        public bool CanGroup(IGroupable groupable, out CanGroupErrors errorType)
        {
            errorType = Refuse;
            return Refuse == CanGroupErrors.None;
        }
        public void Relink(IGroupable groupable)
        {
            IsRelinking = true;
            Members.Remove(groupable);
            Members.TryAdd(groupable);
            IsRelinking = false;
        }
        public void OnLinkRestored() { }
    }


    [Fact]
    public void BothSidesStayInStep_AndClearRaisesEachRemoval()
    {
        var group = new Group();
        var a = new Member();
        var b = new Member();

        Assert.True(group.Members.TryAdd(a));
        b.Groups.Add(group);
        Assert.Equal(new IGroupable[] { a, b }, group.Members);
        Assert.Contains(group, a.Groups);

        var actions = new System.Collections.Generic.List<NotifyCollectionChangedAction>();
        a.Groups.CollectionChanged += (_, e) => actions.Add(e.Action);
        group.Members.Clear();

        Assert.Empty(a.Groups);
        Assert.Empty(b.Groups);
        Assert.Equal(new[] { NotifyCollectionChangedAction.Remove }, actions);

        group.Relink(a);
        Assert.Single(a.Groups);
    }

    [Theory]
    [InlineData(CanGroupErrors.Polarity, true, 8)]
    [InlineData(CanGroupErrors.None, false, 8)]
    [InlineData(CanGroupErrors.None, true, 1)]
    public void TryAdd_Refuses_WhenGroupOrMemberSaysNo_OrMemberIsFull(CanGroupErrors refuse, bool accepts, int maxGroups)
    {
        var member = new Member(maxGroups) { Accepts = accepts };
        if (maxGroups == 1) member.Groups.Add(new Group());
        var group = new Group { Refuse = refuse };

        Assert.False(group.Members.TryAdd(member));
        Assert.DoesNotContain(member, group.Members);
        Assert.DoesNotContain(group, member.Groups);
    }

    [Fact]
    public void AddingBeyondMaxCount_Throws_AndLeavesBothSidesUnchanged()
    {
        var member = new Member(1);
        member.Groups.Add(new Group());
        var group = new Group();

        Assert.Throws<System.InvalidOperationException>(() => group.Members.Add(member));
        Assert.Empty(group.Members);
        Assert.Single(member.Groups);
    }

    [Theory]
    [InlineData(-5, -1)]
    [InlineData(500, 500)]
    [InlineData(2000, 1000)]
    public void RangedStateDetails_CoercesIntoItsLimits(int value, int expected)
    {
        var details = new RangedStateDetails<int>(-1, -1, 1000);
        Assert.Equal(expected, details.Coercer.Coerce(value, null));
        Assert.Equal((-1, 1000), (details.Minimum, details.Maximum));
    }
}
