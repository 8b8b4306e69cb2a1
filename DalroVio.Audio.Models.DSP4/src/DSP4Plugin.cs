using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The plugin that stores the DSP4 model: activated by the plugin host, it adds the model to
    /// the host's model manager, which then creates the DSP4 entities for the model id.
    /// </summary>
    [PluginInformation("B2F2E3E9-137B-4AE7-A5AC-137F16E9B002", "DSP4 models", typeof(EntityModelPlugin),
        Description = "Plugin used to store the DSP4 model", Version = "1.0.0.0", LoadPriority = 90)]
    public class DSP4Plugin : EntityModelPlugin
    {
        private static readonly IEntityModel[] m_Models;

        static DSP4Plugin()
        {
            m_Models = new IEntityModel[] { new DSP4Model() };
        }

        protected DSP4Plugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                foreach (IEntityModel model in m_Models)
                    yield return model;
            }
        }
    }
}
