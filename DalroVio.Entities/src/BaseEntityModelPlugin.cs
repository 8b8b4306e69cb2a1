using System.Collections.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Entities
{
    /// <summary>
    /// Base of the plugins that bring entity models: activation adds the plugin's models to the
    /// host's model manager, deactivation removes them again. Models is enumerated both times, so it
    /// must give the same instances.
    /// </summary>
    public abstract class BaseEntityModelPlugin : Plugin
    {
        public abstract IEnumerable<IEntityModel> Models { get; }

        /// <summary>
        /// The host passed to the constructor; an InvalidCastException tells it is no entity model host.
        /// </summary>
        protected new IEntityModelPluginHost Host
        {
            get { return (IEntityModelPluginHost)base.Host; }
        }

        protected BaseEntityModelPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            foreach (var model in Models)
            {
                Host.ModelManager.Add(model);
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            foreach (var model in Models)
            {
                Host.ModelManager.Remove(model);
            }
        }
    }
}
