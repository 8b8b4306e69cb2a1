using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DalroVio.Windows.Skinning.Skins
{
    /// <summary>
    /// A <see cref="Skin"/> whose resource dictionaries are XAML files compiled into a referenced
    /// assembly, given by their pack URIs (e.g. "/Assembly;component/Resources.xaml").
    /// </summary>
    public class ReferencedAssemblySkin
        : Skin
    {
        private readonly Uri[] m_resourceUris;
        private ResourceDictionary[] m_resources;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferencedAssemblySkin"/> class.
        /// </summary>
        /// <param name="name">The name of the skin.</param>
        /// <param name="resourceUris">The URIs of the resource dictionaries, in merge order.</param>
        public ReferencedAssemblySkin(string name, IEnumerable<Uri> resourceUris)
            : base(name)
        {
            if (resourceUris == null)
            {
                throw new ArgumentNullException(nameof(resourceUris));
            }

            m_resourceUris = resourceUris.ToArray();
        }

        /// <summary>
        /// Gets the URIs of the resource dictionaries.
        /// </summary>
        public IEnumerable<Uri> ResourceUris
        {
            get { return m_resourceUris; }
        }

        /// <summary>
        /// Gets the resource dictionaries, loaded from <see cref="ResourceUris"/> on first use.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                if (m_resources == null)
                {
                    m_resources = m_resourceUris.Select(uri => new ResourceDictionary { Source = uri }).ToArray();
                }
                return m_resources;
            }
        }
    }
}
