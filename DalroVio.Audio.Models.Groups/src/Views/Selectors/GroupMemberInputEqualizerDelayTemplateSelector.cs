/*
 * Chooses the delay template for groupable members and the unsupported-component template
 * otherwise, both as resource keys resolved by the base selector.
 */
namespace DalroVio.Audio.Models.Groups.Views.Selectors;

using System;

public class GroupMemberInputEqualizerDelayTemplateSelector : GroupMemberInputEqualizerComponentsTemplateSelector
{
    #region Protected Methods

    protected override String GetSupportedDataTemplateResourceKey()
    {
        return "DATA_SupportedDelay";
    }

    protected override String GetUnsupportedDataTemplateResourceKey()
    {
        return "DATA_UnsupportedComponent";
    }

    #endregion Protected Methods
}
