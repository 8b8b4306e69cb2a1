using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DalroVio.Entities.Windows
{
    /// <summary>
    /// Plugin for custom models, this type represent the I/O models such as ARCL from the CPS (PC Side) point of view
    /// This plugin type will dynamically render the models into DeviceCenter
    /// </summary>
    public abstract class CustomEntityModelPlugin : DalroVio.Plugins.Plugin
    {
        /// <summary>
        /// Enumerated again on activate and deactivate, so it must yield the same instances each
        /// time or removal will miss what was added.
        /// </summary>
        public abstract IEnumerable<IEntityModel> Models { get; }

        protected new Windows.IEntityModelPluginHost Host
        {
            get
            {
                // Cast throws InvalidCastException if the plugin was built with a host that is not
                // an IEntityModelPluginHost.
                return (Windows.IEntityModelPluginHost)base.Host;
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

        protected CustomEntityModelPlugin(IEntityModelPluginHost host) : base(host)
        {

        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // No WPF application exists in some hosts, so resource merging is skipped and only
            // models are registered.
            if (Application.Current != null)
            {
                foreach (var r in Resources)
                {
                    Application.Current.Resources.MergedDictionaries.Add(r);
                }
            }

            foreach (var model in this.Models)
            {
                this.Host.ModelManager.Add(model);
            }
        }

        /// <summary>
        /// Undoes OnActivate in the same order: resources first, then models.
        /// </summary>
        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            if (Application.Current != null)
            {
                foreach (var r in Resources)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(r);
                }
            }

            foreach (var model in this.Models)
            {
                this.Host.ModelManager.Remove(model);
            }
        }
    }
}
