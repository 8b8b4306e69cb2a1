/*
 * Supplies the seven KDSP amplifier models and two WPF resource dictionaries to the plugin host. A
 * static constructor builds the models once and points the dictionaries at data-template XAML
 * inside this assembly, so every plugin instance shares the same objects. Models and Resources
 * hand these out through iterators.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Audio.Common.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("881AA2A0-6E44-4308-8D13-AFCA46BDB6A1", "KDSP models", typeof(EntityModelPlugin), Author = "Alex Rivers", Description = "Plugin used to store K series models", Version = "1.1.1.0", LoadPriority = 90, Signature = "26996D40AB04016C791642FD7588DA57FAAAF30284BA02BB1F97110DB45524E4A647A5EF734FC77DCECC3BC2B90D742B4BE9F9525145F0AAFA2CE535324025E62248FE891671153F0BB639BCC3654ABA011F5863F4367088FD6195F075534F2AEC968967B4BBB27740AE56A4A17827974971BB19ED99833FCB7C7B293000FBDF")]
    public class KDSPSeriesPlugin: WpfEntityModelPlugin
    {
        private readonly static IEntityModel[] m_Models;

        /// <summary>
        /// Field initializers run before the static constructor body, so both dictionaries already
        /// exist when their sources are set.
        /// </summary>
        private readonly static ResourceDictionary[] m_Resources = new[]
        {
            new ResourceDictionary(),
            new ResourceDictionary()
        };

        static KDSPSeriesPlugin()
        {
            // Each pack URI is built from the assembly name: index 0 loads the data templates and
            // index 1 loads the plot data templates.
            m_Resources[0].TrySetSource("pack://application:,,,/" + _Utilities.AssemblyName + ";component/KDSPSeries/DataTemplates.xaml");
            m_Resources[1].TrySetSource("pack://application:,,,/" + _Utilities.AssemblyName + ";component/KDSPSeries/PlotDataTemplates.xaml");

            m_Models = new IEntityModel[]
            {
                new K10DSPModel(),
                new K20DSPModel(),
                new K2DSPModel(),
                new K3DSPModel(),
                new K4DSPModel(),
                new K6DSPModel(),
                new K8DSPModel(),
            };
        }

        /// <summary>
        /// Yields the array's models one at a time, so callers cannot cast the result back to the
        /// array and replace its entries; Models returns this same sequence.
        /// </summary>
        public static IEnumerable<IEntityModel> KDSPModels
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
                return KDSPModels;
            }
        }

        /// <summary>
        /// Private, so no code outside this class can call it directly; it only passes the host to
        /// the base.
        /// </summary>
        private KDSPSeriesPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }
    }
}
