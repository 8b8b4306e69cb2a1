/*
 * Same as the delay selector but resolves the gain template for groupable members, sharing the
 * unsupported-component key.
 */
namespace DalroVio.Audio.Models.Groups.Views.Selectors;

using System;

public class GroupMemberInputEqualizerGainTemplateSelector : GroupMemberInputEqualizerComponentsTemplateSelector
{
    #region Protected Methods

    protected override String GetSupportedDataTemplateResourceKey()
    {
        return "DATA_SupportedGain";
    }

    protected override String GetUnsupportedDataTemplateResourceKey()
    {
        return "DATA_UnsupportedComponent";
    }

    #endregion Protected Methods
}
