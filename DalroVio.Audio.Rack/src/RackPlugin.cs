/*
 * Plugin that supplies one entity model, DynamicRackModel, and one resource dictionary loaded from
 * this assembly's DataTemplates.xaml. Both arrays are built once in the static constructor and
 * shared by every instance. The Resources and Models properties return their contents one item at
 * a time.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Rack.Models;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace DalroVio.Audio.Rack
{
    [PluginInformation("57742D82-3059-4ed3-BD92-7B360A93F920", "Rack models", typeof(EntityModelPlugin),
        Author = "John Doe",
        Description = "Plugin used to store a Rack models",
        Version = "2.2.3.16",
        LoadPriority=90,
        Signature = "0AB91BB0BFB1DF6F42F33B533F1AC3EAA8BB6B31908836D3D7560713F41D6911D65C422B3FD7BDD258B479AF7791955FDD76A87FE04CA6BAE75ED55922750C732983CCBFF8A983A72845C5E99701DF3AD54438A7FC53897E62D2A99C644DA0F1FD46E72035FFA0021C6ABB107E78583739806A6705257ECF892B7D066F9A7E1B")]
    public class RackPlugin : WpfEntityModelPlugin
    {
        private static readonly IEntityModel[] m_Models;

        private static readonly ResourceDictionary[] m_Resources;

        static RackPlugin()
        {
            m_Resources = new[]
            {
                new ResourceDictionary()
            };
            // The pack URI uses the assembly's simple name, so the XAML resource is found inside
            // this assembly; renaming the assembly changes the path.
            m_Resources[0].TrySetSource($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/DataTemplates.xaml");
            m_Models = new IEntityModel[]
            {
                new DynamicRackModel()
            };
        }

        /// <summary>
        /// Yields nothing if the resource array is null, and otherwise yields each dictionary in
        /// order.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                if (m_Resources != null)
                {
                    foreach (var resourceDictionary in m_Resources)
                        yield return resourceDictionary;
                }
            }
        }

        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                foreach (var model in m_Models)
                    yield return model;
            }
        }

        /// <summary>
        /// Protected constructor that passes the host through to the base plugin.
        /// </summary>
        protected RackPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }
    }
}
