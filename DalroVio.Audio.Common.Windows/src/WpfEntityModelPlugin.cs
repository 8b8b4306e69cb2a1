using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Common.Windows
{
    /// <summary>
    /// Base class of WPF entity plugins.
    /// </summary>
    public abstract class WpfEntityModelPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Gets a collection of plugin resources.
        /// </summary>
        public virtual IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // Default yields nothing, so activation merges no dictionaries unless a subclass
                // overrides this.
                yield break;
            }
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        /// <param name="host">Plugin host interface.</param>
        /// <exception cref="ArgumentNullException">If host is null.</exception>
        protected WpfEntityModelPlugin(IEntityModelPluginHost host)
            : base(host)
        { }

        /// <inheritdoc/>
        protected override void OnActivate()
        {
            var application = Application.Current;
            // Without a running WPF application there is nowhere to merge into, so resources are
            // skipped.
            if (application != null)
            {
                // Deactivation enumerates Resources again and removes by matching instance, so
                // overrides must return the same dictionary objects each time.
                foreach (var res in this.Resources)
                {
                    application.Resources.MergedDictionaries.Add(res);
                }
            }

            // Merging happens before base activation so resources exist while it runs;
            // deactivation removes them before base.
            base.OnActivate();
        }

        /// <inheritdoc/>
        protected override void OnDeactivate()
        {
            var application = Application.Current;
            if (application != null)
            {
                foreach (var res in this.Resources)
                {
                    application.Resources.MergedDictionaries.Remove(res);
                }
            }

            base.OnDeactivate();
        }
    }
}
