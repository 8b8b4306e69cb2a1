/*
 * Treats a component container as supported exactly when it also implements IGroupable; subclasses
 * still supply both resource keys.
 */
using DalroVio.Entities;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Models.Groups.UI.Views.Selectors
{
    public abstract class GroupMemberInputEqualizerComponentsTemplateSelector : GroupMemberComponentTemplateSelector
    {
        #region Protected Methods

        protected sealed override bool IsComponentSupported(IComponentContainer item) => item is IGroupable;

        #endregion Protected Methods
    }
}
