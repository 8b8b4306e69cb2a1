/*
 * Plugin that gives the host the D-series entity models and their data templates. A static
 * constructor builds one resource dictionary and one model array, and all instances of the plugin
 * share them. The Resources and Models properties only enumerate these shared objects. The
 * attribute gives the plugin's id, display name and base plugin type.
 */
#region #description

#endregion

#region #using Directives

using System.Collections.Generic;
using System.Reflection;
using System.Windows;

using DalroVio.Audio.Models.DSeries;
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

#endregion

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("72C56275-EFB5-4417-B0AC-D6CF85D7095E",
        "D models",
        typeof(EntityModelPlugin),
        Author = "Alex Example", Description = "Plugin used to store D series models", Version = "1.1.0.0",
        Signature = "C345702C96225E01653FCE4B0EDBEDA457A4562361CBA2B69067EE42A38527AB8C5D553C7985A867201F4A3617D7D56BA51973A7CC4F0FF4D45812A5FA11461D83DC898D5B2301110F95E3886D2B7B5474D9772A5EF34E88510012C503D396B1D80F03C460F120E7FFE96F2A036AE71EC2C46B3CDEFF75F45F01253899CFAD89"
        )]
    public class DSeriesPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Twelve models, a plain variant and an R variant for each of six model numbers. Every
        /// caller and every plugin instance gets the same instances.
        /// </summary>
        private static readonly IEntityModel[] m_Models;
        private static readonly ResourceDictionary m_Resources;

        #region Static Constructors

        static DSeriesPlugin()
        {
            m_Resources = new ResourceDictionary();
            // The pack URI points at DSeries/DataTemplates.xaml inside the assembly whose name
            // _Utilities.AssemblyName gives.
            m_Resources.TrySetSource("pack://application:,,,/" + _Utilities.AssemblyName + ";component/DSeries/DataTemplates.xaml");

            m_Models = new IEntityModel[]
                                {
                                    new D1502Model(), new D1502RModel(),
                                    new D1604Model(), new D1604RModel(),
                                    new D2002Model(), new D2002RModel(),
                                    new D2004Model(), new D2004RModel(),
                                    new D3002Model(), new D3002RModel(),
                                    new D4002Model(), new D4002RModel()
                                };
        }

        #endregion
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // Yields nothing when no dictionary exists, so callers get an empty sequence
                // instead of a null entry.
                if (m_Resources != null)
                    yield return m_Resources;
            }
        }
        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                // Yielding each item hands out a sequence over the shared instances without
                // exposing the array itself.
                foreach (IEntityModel model in m_Models)
                    yield return model;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DSeriesPlugin"/> class.
        /// </summary>
        /// <param name="host">The host.</param>
        protected DSeriesPlugin(IEntityModelPluginHost host)
            : base(host)
        { }
    }
}
