using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Common.Windows
{
    /// <summary>
    /// Base class of WPF custom entity plugins.
    /// </summary>
    public abstract class WpfCustomEntityModelPlugin : CustomEntityModelPlugin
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
        protected WpfCustomEntityModelPlugin(IEntityModelPluginHost host)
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
                // Deactivation enumerates Resources again and removes by matching instance, so an
                // override must return the same dictionary objects each time or they stay merged.
                foreach (var res in this.Resources)
                {
                    application.Resources.MergedDictionaries.Add(res);
                }
            }

            // Resources are merged before base activation, so they are already available while it
            // runs.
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

            // Resources are removed before base deactivation, mirroring the activation order.
            base.OnDeactivate();
        }
    }
}
