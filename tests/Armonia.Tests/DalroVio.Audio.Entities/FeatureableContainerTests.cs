using System;
using System.Linq;
using DalroVio.Audio.Entities.Features;
using Xunit;

namespace Armonia.Tests.AudioEntities
{
    public class FeatureableContainerTests
    {
        private sealed class Block : FeatureableDynamicComponentContainer
        {
            public Block(string name) : base(null, name, null) { }
        }

        private sealed class CountingFeature : Feature
        {
            public int Disposals;
            public CountingFeature(FeatureFactory f) : base(f) { }
            protected override void Dispose(bool disposing) => Disposals++;
        }

        private sealed class Factory : FeatureFactory
        {
            public Factory() : base(Guid.NewGuid()) { }
            public override Guid PluginGuid => Guid.Empty;
            public override string Name => "N";
            public override string Description => "D";
            public override bool CanExtend(IFeatureable item) => true;
            protected override Feature GenerateFeature(IFeatureable item) => new CountingFeature(this);
        }

        [Fact]
        public void FeaturesReachChildContainersAndAreDisposedWithTheirContainer()
        {
            var parent = new Block("amp");
            var child = new Block("ch1");
            parent.AddChild(child);

            Assert.True(new Factory().TryAttachFeatureTo(parent, true));
            var childFeature = (CountingFeature)child.Features.Single();
            var parentFeature = (CountingFeature)parent.Features.Single();

            parent.Dispose();

            Assert.Equal(1, parentFeature.Disposals);
            Assert.Equal(1, childFeature.Disposals);
        }
    }
}
