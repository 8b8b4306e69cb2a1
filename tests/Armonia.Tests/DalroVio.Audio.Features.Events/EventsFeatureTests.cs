using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Features.Events;
using Xunit;

namespace Armonia.Tests.Events;

public class EventsFeatureTests
{
    private class Device : IFeatureable
    {
        public Device() { Features = new FeatureCollection(this); }
        public IEnumerable<IFeatureable> FeatureableChildren => new IFeatureable[0];
        public FeatureCollection Features { get; }
    }

    [Fact]
    public void EventsFactory_AttachesNoFeatureToItemsOtherThanTheAudioSystem()
    {
        var device = new Device();

        Assert.False(EventsFeatureFactory.Instance.TryAttachFeatureTo(device, true));
        Assert.Empty(device.Features);
    }
}
