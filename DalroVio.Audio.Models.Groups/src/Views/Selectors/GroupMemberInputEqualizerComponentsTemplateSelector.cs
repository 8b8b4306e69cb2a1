/*
 * Treats a component container as supported exactly when it also implements IGroupable; subclasses
 * only provide the two template keys.
 */
namespace DalroVio.Audio.Models.Groups.Views.Selectors;

using DalroVio.Entities;
using DalroVio.Entities.Grouping;

public abstract class GroupMemberInputEqualizerComponentsTemplateSelector : GroupMemberComponentTemplateSelector
{
    #region Protected Methods

    protected sealed override bool IsComponentSupported(IComponentContainer item)
    {
        return item is IGroupable;
    }

    #endregion Protected Methods
}
