using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Features.GroupOverview;
using DalroVio.Audio.Features.GroupOverview.Comparers;
using DalroVio.Audio.Windows;
using DalroVio.Entities.Grouping;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.GroupOverview;

[Collection("Caliburn IoC")]
public class GroupOverviewTests
{
    private sealed class Channel : IGroupable
    {
        public Channel(string amplifier, int index) { AmplifierName = amplifier; Index = index; Groups = new GroupCollection(this); }
        public GroupCollection Groups { get; }
        public bool CanBeGroupedBy(IGroup group) => true;
        public string AmplifierName { get; }
        public System.Guid AmplifierGuid => System.Guid.Empty;
        public int Index { get; }
    }

    private sealed class OtherItem : IFeatureable
    {
        public OtherItem() { Features = new FeatureCollection(this); }
        public IEnumerable<IFeatureable> FeatureableChildren => Enumerable.Empty<IFeatureable>();
        public FeatureCollection Features { get; }
    }

    // The plug-in's factory gives the audio system (and nothing else) the overview feature,
    // whose Target is the system the overview control reads the advanced groups from.
    [Fact]
    public void Factory_AttachesTheOverviewToTheAudioSystemOnly()
    {
        var previous = IoC.GetInstance;
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
        try
        {
            using var system = new AudioSystem(System.TimeSpan.FromSeconds(1), System.TimeSpan.FromSeconds(1));
            var factory = GroupOverviewFeatureFactory.Instance;
            var other = new OtherItem();

            Assert.True(factory.TryAttachFeatureTo(system, false));
            Assert.False(factory.TryAttachFeatureTo(system, false));
            Assert.False(factory.TryAttachFeatureTo(other, false));

            var feature = Assert.Single(system.Features.OfType<GroupOverviewFeature>());
            Assert.Same(system, feature.Target);
            Assert.Same(factory, feature.Factory);
            Assert.Empty(other.Features);

            Assert.True(factory.TryDetachFeatureFrom(system, false));
            Assert.Empty(system.Features.OfType<GroupOverviewFeature>());
        }
        finally { IoC.GetInstance = previous; }
    }

    // The overview lists a group's channels by amplifier name (ordinal), then by channel index.
    [Fact]
    public void ChannelComparer_SortsByAmplifierThenIndex_AndLeavesOtherItemsEqual()
    {
        var channels = new List<object> { new Channel("b", 0), new Channel("a", 2), new Channel("a", 0), new Channel("B", 1) };
        channels.Sort(ChannelComparer.Default.Compare);

        Assert.Equal(new[] { "B1", "a0", "a2", "b0" }, channels.Cast<Channel>().Select(c => c.AmplifierName + c.Index));
        Assert.Equal(0, ChannelComparer.Default.Compare(new Channel("a", 0), "not a channel"));
        Assert.Equal(0, ChannelComparer.Default.Compare(null, new Channel("a", 0)));
    }
}
