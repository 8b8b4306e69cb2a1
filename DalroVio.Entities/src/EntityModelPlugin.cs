using System.Collections.Generic;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Entities
{
    /// <summary>
    /// Plugin of entity models; besides its models it may register models that only serve as bases
    /// of custom models. Those are added after the regular models and removed after them.
    /// </summary>
    public abstract class EntityModelPlugin : BaseEntityModelPlugin
    {
        public virtual IEnumerable<IEntityModel> CustomModelsBases
        {
            get { yield break; }
        }

        protected EntityModelPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            foreach (var model in CustomModelsBases)
            {
                Host.ModelManager.AddAsCustomModelBaseOnly(model);
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            foreach (var model in CustomModelsBases)
            {
                Host.ModelManager.RemoveCustomModelBase(model);
            }
        }
    }
}
