using DalroVio.Plugins;

namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Host of the entity model plugins: it holds the model manager the plugins add their models to.
    /// </summary>
    public interface IEntityModelPluginHost : IPluginHost
    {
        EntityModelManager ModelManager { get; }
    }
}
