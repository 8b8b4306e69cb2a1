/*
 * Supplies the seven K-series models and one WPF resource dictionary to the plugin host. Its
 * static constructor creates the models once per application domain and sets the dictionary's
 * source to the KSeries data templates in this assembly. Models and Resources return iterators
 * over those shared static arrays.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Common.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("C8E8CAAD-9491-4209-A131-21D0F4396B28", "K models", typeof(EntityModelPlugin), Author = "Alex Rivers", Description = "Plugin used to store K series models", Version = "1.0.1.0", LoadPriority = 90, Signature = "BD67F8E7FC113ADC2EA7825FEDB4EE3EB7A66C8E05D373C9135F8AB17FBFB3EAF466E17005CFA4B3DC7BAD0B5014A48BF1E62C2675829C4396605DDA4F419FFBB12A8CBB1DA42A8689E3852DF135B5A4BFF22F88EF874A91A4825643ECB6419F4438A5FE495ECBB5040DDB3125F5F4AD1EE4F1FB393E9EC6F0DCEB9BB2AB5391")]
    public class KSeriesPlugin: WpfEntityModelPlugin
    {
        private readonly static IEntityModel[] m_Models;

        /// <summary>
        /// Initialized before the static constructor body runs, so index 0 exists when its source
        /// is set.
        /// </summary>
        private readonly static ResourceDictionary[] m_Resources = new[]
        {
            new ResourceDictionary()
        };

        static KSeriesPlugin()
        {
            // The pack URI combines the assembly name with the KSeries data-template path.
            m_Resources[0].TrySetSource("pack://application:,,,/" + _Utilities.AssemblyName + ";component/KSeries/DataTemplates.xaml");

            m_Models = new IEntityModel[]
            {
                new K10Model(),
                new K20Model(),
                new K2Model(),
                new K3Model(),
                new K4Model(),
                new K6Model(),
                new K8Model(),
            };
        }

        /// <summary>
        /// Yields each model in array order; the iterator keeps callers from reaching the array
        /// itself, and Models returns this same sequence.
        /// </summary>
        public static IEnumerable<IEntityModel> KModels
        {
            get
            {
                foreach(var model in m_Models)
                    yield return model;
            }
        }

        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                if (m_Resources != null)
                {
                    foreach(var resource in m_Resources)
                        yield return resource;
                }

            }
        }

        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                return KModels;
            }
        }

        /// <summary>
        /// Protected, so only this class or a subclass can invoke it; it only passes the host to
        /// the base.
        /// </summary>
        protected KSeriesPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }
    }
}
