/*
 * Plugin that gives the host the group entity models and their data templates. A static
 * constructor creates the resource dictionary and the model array once, and every instance of the
 * plugin reads them. The attribute holds the plugin's id, display name and base plugin type.
 */
#region #description

#endregion

#region #using Directives

using System.Collections.Generic;
using System.Reflection;
using System.Windows;

using DalroVio.Audio.Models.Groups;
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

#endregion

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("ED02ABF7-6C23-438a-8E9B-BEC976AAE188",
        "Groups",
        typeof(EntityModelPlugin),
        Author = "Alex Example", Description = "Plugin used to store group models", Version = "1.0.0.0",
        Signature = "E95C03C7BFCD67CA5085F9C1B2AF1623C2BFA5D8C59B36DD5DDB562708D2ECCF0FA39EBD606E9E57557082A36D531F5575A8520616256977B86B0FE53EC93F6B788D33C7C5B93196ECFF45F6366074733B1E5A8C439C09B3E3BF876381663D5848DF16C6280870348CC8B3C945C93D341B9DEE463C408B71DC6378D4D0E64506"
        )]
    public class GroupsPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Two models, basic and advanced, created once and returned as the same instances to every
        /// caller.
        /// </summary>
        private static readonly IEntityModel[] m_Models;
        private static readonly ResourceDictionary m_Resources;

        #region Static Constructors

        static GroupsPlugin()
        {
            m_Resources = new ResourceDictionary();
            // Loads Groups/DataTemplates.xaml from the assembly whose name _Utilities.AssemblyName
            // gives, through a pack URI.
            m_Resources.TrySetSource("pack://application:,,,/" + _Utilities.AssemblyName + ";component/Groups/DataTemplates.xaml");

            m_Models = new IEntityModel[]
                                {
                                    new BasicGroupModel(),
                                    new AdvancedGroupModel()
                                };
        }

        #endregion
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // Returns an empty sequence when the dictionary is null, not a sequence holding
                // null.
                if (m_Resources != null)
                    yield return m_Resources;
            }
        }
        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                // Enumerating item by item keeps the shared array itself out of callers' hands.
                foreach (IEntityModel model in m_Models)
                    yield return model;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GroupsPlugin"/> class.
        /// </summary>
        /// <param name="host">The host.</param>
        protected GroupsPlugin(IEntityModelPluginHost host)
            : base(host)
        { }
    }
}
