/*
 * Base class for plugins that register entity models with the host's EntityModelManager on
 * activation and remove them on deactivation. Subclasses supply Models and may override
 * CustomModelsBases and Resources, which yield nothing by default. Activation merges resources
 * into the WPF application, adds each model, then registers the custom model bases. Deactivation
 * removes them in the same order.
 */
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Entities.Windows
{
    /// <summary>
    /// Plugin for entity models, implement this abstraction in order to provide new models into DeviceCenter
    /// </summary>
    public abstract class EntityModelPlugin : DalroVio.Plugins.Plugin
    {
        public abstract IEnumerable<IEntityModel> Models { get; }

        /// <summary>
        /// Hides the base Host with the same object cast to IEntityModelPluginHost, the type the
        /// constructor requires, so ModelManager can be reached.
        /// </summary>
        protected new Windows.IEntityModelPluginHost Host
        {
            get
            {
                return (Windows.IEntityModelPluginHost)base.Host;
            }
        }

        /// <summary>
        /// CustomModels Extension
        /// </summary>
        public virtual IEnumerable<IEntityModel> CustomModelsBases
        {
            get
            {
                yield break;
            }
        }


        /// <summary>
        /// Resource extension
        /// </summary>
        public virtual IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                yield break;
            }
        }

        protected EntityModelPlugin(IEntityModelPluginHost host) : base(host)
        {   

        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Resources are skipped when no WPF Application exists, but models are still
            // registered.
            if (Application.Current != null)
            {
                foreach(var r in Resources)
                {
                    Application.Current.Resources.MergedDictionaries.Add(r);
                }
            }

            foreach (var model in this.Models)
            {
                this.Host.ModelManager.Add(model);
            }

            foreach (var modelB in this.CustomModelsBases)
            {
                this.Host.ModelManager.AddAsCustomModelBaseOnly(modelB);
            }

        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            if (Application.Current != null)
            {
                // MergedDictionaries.Remove matches by reference, so Resources must yield the same
                // dictionary instances as on activation, or those dictionaries stay merged.
                foreach (var r in Resources)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(r);
                }
            }

            foreach(var model in this.Models)
            {
                this.Host.ModelManager.Remove(model);
            }

            foreach (var modelB in this.CustomModelsBases)
            {
               this.Host.ModelManager.RemoveCustomModelBase(modelB);
            }

        }
    }
}
