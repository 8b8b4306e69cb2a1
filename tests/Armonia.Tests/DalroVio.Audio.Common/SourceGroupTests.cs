using System;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Wrappers;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class SourceGroupTests
    {
        // The device block above the groups supplies the ranges of delay and meters, as a device model does.
        private sealed class Device : BlockBase
        {
            public Device() : base("device", null) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) =>
                typeof(T) == typeof(double) ? (IStateDetails<T>)(object)new NumericalChangeableStateDetails(0, 0, 100, 0.01, 2, UnitMeasure.Millisecond) : base.GetStateDetailsInternal<T>(id);
        }

        // A source group builds its gain and delay blocks, then one source a slot, spaced by the gap from the group's absolute index.
        [Fact]
        public void AnalogGroupSpacesItsSourcesFromTheAbsoluteIndex()
        {
            var group = new AnalogSourceGroup("analog", new Device(), 3, 2, 8, 16);

            Assert.Equal(new[] { 8, 10, 12 }, group.Sources.Select(s => s.AbsoluteId));
            Assert.Equal(new[] { 0, 1, 2 }, group.Sources.Select(s => s.GlobalIndex));
            Assert.All(group.Sources, s => Assert.Same(group, s.SignalSourceGroup));
            Assert.NotNull(group.Gain);
            Assert.NotNull(group.Delay);
            Assert.Equal("8", group.ToFlexaSnapshotString());
        }

        // Wrappers sort by the source's index plus its offset; a null wrapper sorts first.
        [Fact]
        public void SourceWrappersSortByIndexPlusOffset()
        {
            var low = new AnalogSourceGroup("a", new Device(), 2, 1, 0, 0).Sources[1];
            var high = new AnalogSourceGroup("b", new Device(), 1, 1, 0, 4).Sources[0];

            var a = new SourceWrapper(low);
            var b = new SourceWrapper(high);
            Assert.True(a.CompareTo(b) < 0);
            Assert.True(b.CompareTo(a) > 0);
            Assert.Equal(1, a.CompareTo(null));
        }
    }
}
