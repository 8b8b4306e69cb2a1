using Caliburn.Micro;
using DalroVio.Plugins;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Windows.Plugins
{
    /// <summary>
    /// A <see cref="Plugin"/> that maintains a collection of WPF resources.
    /// </summary>
    public class WpfResourcesPlugin
        : Plugin
    {
        /// <summary>
        /// Gets the collection of resource dictionaries.
        /// </summary>
        public virtual IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // The base plugin supplies no dictionaries, so activating it merges nothing until
                // a subclass overrides this.
                yield break;
            }
        }

        /// <summary>
        /// Called when activating.
        /// </summary>
        protected override void OnActivate()
        {
            // Without a running WPF application, such as in tests or a console host, no
            // dictionaries are merged but activation still proceeds.
            if (Application.Current != null)
            {
                // Resources is enumerated again on deactivation, so it must yield the same
                // instances both times or Remove finds nothing to remove.
                foreach (ResourceDictionary item in Resources)
                {
                    // The hook runs before the Add, so an override can still adjust the dictionary
                    // before the application sees it.
                    OnMergingDictionaryIntoApplication(item);
                    Application.Current.Resources.MergedDictionaries.Add(item);
                }
            }

            base.OnActivate();
        }

        /// <summary>
        /// Called when merging a resource dictionary into WPF application.
        /// </summary>
        /// <param name="dictionary">A WPF resource dictionary.</param>
        protected virtual void OnMergingDictionaryIntoApplication(ResourceDictionary dictionary)
        {
        }

        /// <summary>
        /// Called when unmerging a resource dictionary from WPF application.
        /// </summary>
        /// <param name="dictionary">A WPF resource dictionary.</param>
        protected virtual void OnUnMergingDictionaryIntoApplication(ResourceDictionary dictionary)
        {
        }

        /// <summary>
        /// Called when deactivating.
        /// </summary>
        protected override void OnDeactivate()
        {
            if (Application.Current != null)
            {
                foreach (ResourceDictionary item in Resources)
                {
                    OnUnMergingDictionaryIntoApplication(item);
                    // Remove matches by instance and does nothing when the dictionary is absent.
                    Application.Current.Resources.MergedDictionaries.Remove(item);
                }
            }

            base.OnDeactivate();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WpfResourcesPlugin"/> class.
        /// </summary>
        /// <param name="host">The <see cref="IPluginHost"/>.</param>
        public WpfResourcesPlugin(IPluginHost host)
            : base(host)
        {
        }
    }
}
