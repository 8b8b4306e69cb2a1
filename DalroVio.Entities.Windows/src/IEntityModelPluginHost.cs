using DalroVio.Plugins;

namespace DalroVio.Entities.Windows
{
    /// <summary>
    /// Represent the entity model plugin 'Host'. The host provides some function to Plugin in orther to deal with entities interface and functions
    /// </summary>
    public interface IEntityModelPluginHost : IPluginHost
    {
        /// <summary>
        /// The singleton model list that contains all current models into DeviceCenter. Plugin could add or remove model from the list and the UI will change accordingly (dynamic plugin loading)
        /// </summary>
        EntityModelManager ModelManager { get; }

    }
}
