using DalroVio.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace DalroVio.Windows.Plugins
{
    /// <summary>
    /// A <see cref="WpfResourcesPlugin"/> whose resources may carry its user interface: a menu entry,
    /// a tool bar entry, a main (document) view and a tool view, each under a
    /// <see cref="ComponentResourceKey"/> of the plugin's own type.
    /// </summary>
    public abstract class WPFPlugin
        : WpfResourcesPlugin
    {
        /// <summary>
        /// Gets the resource dictionaries of the plugin (data templates, menu, views).
        /// </summary>
        public virtual IEnumerable<ResourceDictionary> PluginResources
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// The dictionaries merged into the application: those of <see cref="PluginResources"/>.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get { return PluginResources ?? Enumerable.Empty<ResourceDictionary>(); }
        }

        /// <summary>Gets the key of the menu entry resource.</summary>
        public ComponentResourceKey MenuEntryKey { get { return new ComponentResourceKey(GetType(), "MENU_ENTRY_KEY"); } }

        /// <summary>Gets the key of the tool bar entry resource (a ribbon tab, group or item).</summary>
        public ComponentResourceKey ToolBarEntryKey { get { return new ComponentResourceKey(GetType(), "TOOLBAR_ENTRY_KEY"); } }

        /// <summary>Gets the key of the main view's data template.</summary>
        public ComponentResourceKey MainViewKey { get { return new ComponentResourceKey(GetType(), "DOCUMENT_WINDOW_KEY"); } }

        /// <summary>Gets the key of the tool view's data template.</summary>
        public ComponentResourceKey ToolViewKey { get { return new ComponentResourceKey(GetType(), "TOOL_WINDOW_KEY"); } }

        public bool ProvidesMenu { get { return Provides(MenuEntryKey); } }
        public bool ProvidesToolBar { get { return Provides(ToolBarEntryKey); } }
        public bool ProvidesMainView { get { return Provides(MainViewKey); } }
        public bool ProvidesToolView { get { return Provides(ToolViewKey); } }

        /// <summary>
        /// A Guid for <paramref name="key"/> that is the same for this plugin type on every start, so
        /// the panes it identifies keep their place in a saved layout.
        /// </summary>
        public Guid GetGuidFromKey(string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(GetType().GUID.ToString("N") + "/" + key);
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(data));
            }
        }

        // Contains also searches the merged dictionaries of each resource dictionary.
        private bool Provides(object key)
        {
            return Resources.Any(dictionary => dictionary != null && dictionary.Contains(key));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WPFPlugin"/> class.
        /// </summary>
        /// <param name="host">The <see cref="IPluginHost"/>.</param>
        protected WPFPlugin(IPluginHost host)
            : base(host)
        {
        }
    }
}
