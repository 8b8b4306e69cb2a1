using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.Entities;

public class BlockBasedTests
{
    private class PlainModel : BaseEntityModel
    {
        public override string Name => "Zone";
        public override string ShortName => "Z";
        public override string Description => "Zone";
        public override string Category => "Test";
        public override string Manufacturer => "Test";
        public override string UniqueId => "test.zone";
        protected override IEntity InternalCreateEntity(Guid? id) => new TestZone(this, id);
    }

    private class Block : NotRemoteableEntity
    {
        public Block(IEntityModel model) : base(model, null) { }
    }

    private class TestZone : NotRemoteableEntity.BlockBased<Block>
    {
        public int Created;
        public readonly List<string> Log = new();
        public TestZone(IEntityModel model, Guid? id) : base(model, id) { }
        protected override Block GetWrapper() { Created++; return new Block(Model); }
        protected override void OnSetStatusBegan() => Log.Add("began");
        protected override void OnSetStatusEnded() => Log.Add("ended");
    }

    [Fact]
    public void Wrapper_IsCreatedOnce_AndIsTheOnlyChild()
    {
        var zone = (TestZone)new PlainModel().CreateEntity();
        var children = ((IComponentContainer)zone).Children.ToList();
        Assert.Same(zone.Wrapper, Assert.Single(children));
        Assert.Equal(1, zone.Created);
    }

    [Fact]
    public void SetStatus_RunsTheHooksAroundTheRestore()
    {
        var zone = (TestZone)new PlainModel().CreateEntity();
        zone.SetStatus(zone.GetStatus(StatusOperation.None), StatusOperation.SceneLoad);
        Assert.Equal(new[] { "began", "ended" }, zone.Log);
    }
}
