using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities.Features;
using Xunit;

namespace Armonia.Tests.AudioEntities
{
    public class FeatureFactoryTests
    {
        private sealed class Item : IFeatureable
        {
            public Item(bool extendable, params Item[] children) { Extendable = extendable; Children = children; Features = new FeatureCollection(this); }
            public bool Extendable { get; }
            public Item[] Children { get; }
            public IEnumerable<IFeatureable> FeatureableChildren => Children;
            public FeatureCollection Features { get; }
        }

        private sealed class TestFeature : Feature
        {
            public readonly List<string> Log = new List<string>();
            public TestFeature(FeatureFactory f) : base(f) { }
            protected override void OnAttached() => Log.Add("attached:" + (Target != null));
            protected override void OnDetached() => Log.Add("detached");
            protected override void Dispose(bool disposing) => Log.Add("disposed");
        }

        private sealed class Factory : FeatureFactory
        {
            public Factory() : base(new Guid("11111111-2222-3333-4444-555555555555")) { }
            public override Guid PluginGuid => Guid.Empty;
            public override string Name => "N";
            public override string Description => "D";
            public override bool CanExtend(IFeatureable item) => ((Item)item).Extendable;
            protected override Feature GenerateFeature(IFeatureable item) => new TestFeature(this);
        }

        [Fact]
        public void AttachRecursiveSkipsItemsItCannotExtendAndAttachesOnce()
        {
            var leaf = new Item(true);
            var mid = new Item(false, leaf);
            var root = new Item(true, mid);
            var factory = new Factory();

            Assert.True(factory.TryAttachFeatureTo(root, true));
            Assert.False(factory.TryAttachFeatureTo(root, true));

            var feature = (TestFeature)Assert.Single(root.Features);
            Assert.Empty(mid.Features);
            Assert.Single(leaf.Features);
            Assert.Same(root, feature.Target);
            Assert.Equal(factory.Guid, feature.Id);
            Assert.Equal(new[] { "attached:True" }, feature.Log);
        }

        [Fact]
        public void DetachAndDetachAllRemoveDisposeAndAllowReattach()
        {
            var leaf = new Item(true);
            var root = new Item(true, leaf);
            var factory = new Factory();
            factory.TryAttachFeatureTo(root, true);
            var rootFeature = (TestFeature)root.Features.Single();
            var leafFeature = (TestFeature)leaf.Features.Single();

            Assert.True(factory.TryDetachFeatureFrom(root, false));
            Assert.Empty(root.Features);
            Assert.Single(leaf.Features);
            Assert.Equal(new[] { "attached:True", "detached", "disposed" }, rootFeature.Log);
            Assert.Null(rootFeature.Target);

            factory._InvokeDetachAllFeatures();
            Assert.Empty(leaf.Features);
            Assert.Contains("disposed", leafFeature.Log);
            Assert.True(factory.TryAttachFeatureTo(leaf, false));
        }
    }
}
