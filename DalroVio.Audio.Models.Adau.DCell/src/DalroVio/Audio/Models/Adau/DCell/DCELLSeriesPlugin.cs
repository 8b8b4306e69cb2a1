using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Audio.Models.Adau.DCell;

namespace DalroVio.Audio.Models.Adau.DCell
{
    // NOTE: remember to check all models to update this numbering on every new model
    [PluginInformation(
        "A3B9925A-62FD-4AAA-AA67-35F697FD3AC6",
        "DCELL models",
        typeof(EntityModelPlugin),
        Description = "Plugin used to store DCell models",
        Author = "Sam Taylor",
        LoadPriority = 89, // MUST BE EQUAL OR LARGER THAN device families plugin
        Signature = "B54830D58EF21E62DE17283140ADAAD72A3BCD2BC5A48909A4911B5AC3E7963DA36C415C7FD58BBCC383CB76A0B3089053B7191465512F72D62041588DCEAA3CBF428DD5094C3388D7C51DD1046EC72CC16868BE77C94E3E0B432569718068A7094E33B0DC21EF5B4774125A8E55D0C67AEBC0AA50F805E41228A206564E78BF",
        Version = ThisPluginAssembly.Version
    )]
    public class DCELLSeriesPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Built once by the static constructor and shared by every plugin instance.
        /// </summary>
        private static readonly IEntityModel[] m_Models;

        static DCELLSeriesPlugin()
        {
            // either use a List<IEntityModel> or directly an array of IEntityModel[] to accommodate new cells/models
            var lstModels = new List<IEntityModel>();

            // IS takes the "1IN_3OUT" set and 2-channel takes "1IN_2OUT"; swapping them would give
            // each model the other's presets.
            var defaultsIS = PresetHelper.LoadDefaultPresets("DCell", "1IN_3OUT");
            var defaultsIS2ch = PresetHelper.LoadDefaultPresets("DCell", "1IN_2OUT");

            lstModels.Add(new DCell504ISModel(defaultsIS));
            lstModels.Add(new DCell504IS2chModel(defaultsIS2ch));

            m_Models = lstModels.ToArray();
        }

        /// <summary>
        /// Yields the models one at a time, so callers never get the backing array itself.
        /// </summary>
        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                foreach (var model in m_Models)
                {
                    yield return model;
                }
            }
        }

        private DCELLSeriesPlugin(IEntityModelPluginHost host) : base(host)
        {
        }
    }
}
