/*
 * A MEF-exported holder for a list of Plugin objects. It is created empty and filled by callers
 * through the Plugins property.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace DalroVio.ArmoniaProMan.Common.MVVM.ViewModel
{
    [Export(typeof(PluginContainer))]
    public class PluginContainer
    {
        [ImportingConstructor]
        public PluginContainer()
        {
            m_plugins = new List<Plugin>();
        }

        private List<Plugin> m_plugins;
        public List<Plugin> Plugins
        {
            get { return m_plugins; }
        }
    }
}
