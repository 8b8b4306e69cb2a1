using System.Collections.Generic;
using DalroVio.Audio.Models.SourceEntity.Models;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.SourceEntity
{
    /// <summary>
    /// Plugin of the source models: activation adds the source and the priority-input models to the host's model manager,
    /// where the workspace's "add source" and "add priority input" find them (OfflineObjectsFinder.AddSource,
    /// AddPriorityInputGpi). The guid is not given by the sources.
    /// </summary>
    [PluginInformation(
        "3C8E1F62-4B7D-4E0A-9A55-2D7F0B9C6E13",
        "Source models",
        typeof(EntityModelPlugin),
        Description = "Plugin used to represent the audio sources",
        Version = "1.0.0.0")]
    public class SourceEntityPlugin : EntityModelPlugin
    {
        /// <summary>
        /// One shared instance of each model.
        /// </summary>
        private static readonly IEntityModel[] m_models =
        {
            new SourceEntityModel(),
            new PrioritySourceGpiModel()
        };

        private SourceEntityPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        public override IEnumerable<IEntityModel> Models
        {
            get { return m_models; }
        }
    }
}
