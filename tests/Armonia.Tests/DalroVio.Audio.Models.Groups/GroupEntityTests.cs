using System.ComponentModel;
using DalroVio.Audio.Models.Groups;
using DalroVio.Audio.Models.Groups.Blocks;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using Xunit;

namespace Armonia.Tests.Groups;

// The group entity sums up its members' alarms and keeps its index in its status.
public class GroupEntityTests
{
    private sealed class Model : IEntityModel
    {
        public string UniqueId => "TEST_GROUP";
        public string Name => "Group";
        public string ShortName => Name;
        public string Description => Name;
        public string Category => "";
        public string Manufacturer => "";
        public string CompatibilityId => UniqueId;
        public IDeviceFamily DeviceFamily => new GroupModelFamily();
        public int EntitiesNumber => 1;
        public int SortingIndex => 0;
        public bool AreEntitiesDetailed => false;
        public IEntity CreateEntity(Guid? id) => new Group(this, id);
    }

    private sealed class Group : BaseGroupEntity
    {
        public Group(IEntityModel model, Guid? id) : base(model, id) { }
        protected override BaseGroupWrapper GetWrapper() => new Block(this);
        private sealed class Block : BaseGroupWrapper { public Block(IComponentContainer g) : base("group", g) { } }
    }

    private sealed class Member : IGroupable, IProvideAlarm
    {
        private AlarmSeverity m_level;
        public Member(AlarmSeverity level, string text) { Groups = new GroupCollection(this); m_level = level; AlarmDescription = text; }
        public event PropertyChangedEventHandler PropertyChanged;
        public AlarmSeverity AlarmLevel
        {
            get => m_level;
            set { m_level = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AlarmLevel))); }
        }
        public string AlarmDescription { get; }
        public GroupCollection Groups { get; }
        public bool CanBeGroupedBy(IGroup group) => true;
        public string AmplifierName => "amp";
        public Guid AmplifierGuid => Guid.Empty;
        public int Index => 0;
    }

    [Fact]
    public void GroupTakesWorstMemberAlarmAndFollowsMembers()
    {
        var group = (Group)new Model().CreateEntity(Guid.NewGuid());
        var a = new Member(AlarmSeverity.Warning, "hot");
        var b = new Member(AlarmSeverity.Normal, " ");
        Assert.True(group.Members.TryAdd(a) && group.Members.TryAdd(b));

        Assert.Equal(AlarmSeverity.Warning, group.GlobalAlarm);
        Assert.Equal("hot", group.GlobalAlarmDescription);
        Assert.False(group.IsLinked);
        Assert.Contains(group, a.Groups);

        b.AlarmLevel = AlarmSeverity.Critical;
        Assert.Equal(AlarmSeverity.Critical, group.GlobalAlarm);

        group.Members.Remove(b);
        Assert.Equal(AlarmSeverity.Warning, group.GlobalAlarm);
        Assert.Empty(b.Groups);

        // A member that left is no longer followed.
        b.AlarmLevel = AlarmSeverity.Error;
        Assert.Equal(AlarmSeverity.Warning, group.GlobalAlarm);
    }

    [Fact]
    public void IndexTravelsThroughStatus()
    {
        var model = new Model();
        var group = (Group)model.CreateEntity(Guid.NewGuid());
        group.Index = 7;
        var copy = (Group)model.CreateEntity(Guid.NewGuid());
        copy.SetStatus(group.GetStatus());
        Assert.Equal(7u, copy.Index);
    }
}
