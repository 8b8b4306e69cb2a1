/*
 * Two selectors share the IGroupable support rule and the DATA_UnsupportedComponent template. They
 * differ only in the key for a supported member: DATA_SupportedDelay for delay and
 * DATA_SupportedGain for gain. Each key must resolve to a DataTemplate reachable from the
 * container element or the application, or the selector returns null.
 */
using DalroVio.Audio.Entities;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Groups.UI.Views.Selectors
{
    public class GroupMemberInputEqualizerDelayTemplateSelector : GroupMemberInputEqualizerComponentsTemplateSelector
    {
        #region Protected Methods

        protected override string GetSupportedDataTemplateResourceKey() => "DATA_SupportedDelay";

        protected override string GetUnsupportedDataTemplateResourceKey() => "DATA_UnsupportedComponent";

        #endregion Protected Methods
    }

    public class GroupMemberInputEqualizerGainTemplateSelector : GroupMemberInputEqualizerComponentsTemplateSelector
    {
        #region Protected Methods

        protected override string GetSupportedDataTemplateResourceKey() => "DATA_SupportedGain";

        protected override string GetUnsupportedDataTemplateResourceKey() => "DATA_UnsupportedComponent";

        #endregion Protected Methods
    }
}
