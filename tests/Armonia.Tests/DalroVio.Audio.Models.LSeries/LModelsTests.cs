using DalroVio.Audio.Models.LSeries;
using Xunit;

namespace Armonia.Tests.LSeries;

public class LModelsTests
{
    // The plug-in builds the models through their internal constructors, as done here.
    private static BaseLModel Create(Type t) => (BaseLModel)Activator.CreateInstance(t, true);

    [Theory]
    [InlineData(typeof(LD1404Model), "LD1404", typeof(NotRemoteableLAmplifier))]
    [InlineData(typeof(LD3004Model), "LD3004", typeof(NotRemoteableLAmplifier))]
    [InlineData(typeof(LQ2804Model), "LQ2804", typeof(NotRemoteableLQAmplifier))]
    public void OfflineModelCreatesItsEntity(Type modelType, string id, Type entityType)
    {
        var model = Create(modelType);
        var entity = model.CreateEntity(null);

        Assert.Equal(id, model.UniqueId);
        Assert.IsType(entityType, entity);
        Assert.Same(model, entity.Model);
        Assert.Equal(id, entity.Name);
        Assert.NotEqual(Guid.Empty, entity.Id);
    }

    [Fact]
    public void EntityKeepsGivenIdAndModelsShareFamily()
    {
        var id = Guid.NewGuid();
        Assert.Equal(id, Create(typeof(LD2004Model)).CreateEntity(id).Id);
        Assert.Equal(Create(typeof(LD2004Model)).ManufacturerId, Create(typeof(LQ2804Model)).ManufacturerId);
        Assert.NotEqual(Create(typeof(LD2004Model)).UniqueId, Create(typeof(LD1404Model)).UniqueId);
    }
}
