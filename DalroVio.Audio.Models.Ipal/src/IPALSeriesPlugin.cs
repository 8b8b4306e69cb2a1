using System.Collections.Generic;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.MDrive;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.Ipal
{
    /// <summary>
    /// The plug-in that offers the IPAL and M-Drive models (integrated power amplifier loudspeakers)
    /// to the program's model manager; their views come with the IPAL-MDrive UI plug-in. The id,
    /// version and priority are not given by the sources.
    /// </summary>
    [PluginInformation("6B0C1D2E-5A7F-4C1B-9E3D-2F8A4B6C0D15", "IPAL-MDrive models", typeof(EntityModelPlugin),
        Description = "Plugin used to store IPAL and M-Drive models", LoadPriority = 83, Version = "1.0.0.0")]
    public class IPALSeriesPlugin : EntityModelPlugin
    {
        private readonly IEntityModel[] m_models;

        /// <summary>
        /// The models are built when the plug-in is created, each loading its default presets from
        /// the presets directories.
        /// </summary>
        protected IPALSeriesPlugin(IEntityModelPluginHost host)
            : base(host)
        {
            m_models = new IEntityModel[]
            {
                new IPAL10Model(),
                new MDriveModel()
            };
        }

        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                foreach (var model in m_models)
                {
                    yield return model;
                }
            }
        }
    }
}
