using DalroVio.Plugins;
using DalroVio.Windows.Plugins;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DalroVio.Windows.Skinning
{
    /// <summary>
    /// A plugin that provides a <see cref="Skin"/>: activating it merges the skin's resources into
    /// the application, deactivating it removes them.
    /// </summary>
    public abstract class SkinPlugin
        : WpfResourcesPlugin
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SkinPlugin"/> class.
        /// </summary>
        /// <param name="host">The <see cref="IPluginHost"/>.</param>
        protected SkinPlugin(IPluginHost host)
            : base(host)
        {
        }

        /// <summary>
        /// Gets the skin this plugin provides.
        /// </summary>
        public abstract Skin Skin { get; }

        /// <summary>
        /// Gets the resource dictionaries of <see cref="Skin"/>.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                var skin = Skin;
                return skin != null ? skin.Resources : Enumerable.Empty<ResourceDictionary>();
            }
        }
    }
}
