/*
 * Builds the options pane that MEF discovers through its IOptionsPane export. The constructor
 * creates four groups (general, communication, access manager and FFmpeg disclaimer), gives each a
 * localized display name and a priority, fills them with option items, and then activates the
 * first group. Every later activation makes each OptionItem read its option again, so the pane
 * shows the current values rather than those from when it was built.
 */
using System;
using Armonia.Common;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Security;

namespace Armonia.Options
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using UI.Options;
    using UI.ViewModels.Options;
    using UI.Views.Localization;

    [Export(typeof(IOptionsPane))]
    public class OptionsPaneViewModel : OptionsPane
    {
        /// <summary>
        /// Runs on every activation of the pane, not only the first. The base activation runs
        /// before the items are refreshed.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            // Update all items - workaround - only sets current value to option item
            foreach (var group in Groups)
            {
                // OfType keeps only items that are OptionItem instances, so ReadOption is called
                // on those items alone.
                foreach (OptionItem item in group.Items.OfType<OptionItem>())
                {
                    item.ReadOption();
                }
            }
        }

        public OptionsPaneViewModel()
            : base(new Guid("C71BFA7B-6E5B-44D5-BADC-E3D656FFD5AB"))
        {
            this.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.WindowOptionsTitle);

            // GENERAL

            var generalGroup = new OptionItemGroup(UIGuids.Options.Groups.General);
            generalGroup.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, Localization.TextKeys.WindowOptionsGeneralTabTitle);
            generalGroup.Priority = 1;
            Groups.Add(generalGroup);

            var generalOptionItem = new GeneralOptionTab();
            generalOptionItem.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, Localization.TextKeys.WindowOptionsUserManagement);
            generalGroup.Items.Add(generalOptionItem);

            // Sets each item's priority to its index in the list, so the single general item gets
            // priority 0. Because IndexOf finds the first match, an instance added twice would get
            // the same index both times.
            foreach (var generalItem in generalGroup.Items)
            {
                generalItem.Priority = generalGroup.Items.IndexOf(generalItem);
            }

            // COMMUNICATION

            var communicationGroup = new OptionItemGroup(UIGuids.Options.Groups.Communication);
            communicationGroup.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, Localization.TextKeys.WindowOptionsCommunicationTabTitle);
            communicationGroup.Priority = 2;
            Groups.Add(communicationGroup);

            var communicationItem = new CommunicationItem();
            communicationItem.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, Localization.TextKeys.WindowOptionsSerialPort);
            communicationGroup.Items.Add(communicationItem);

            // ACCESS MANAGER

            var accessManagerGroup = new OptionItemGroup(UIGuids.Options.Groups.AccessManager);
            accessManagerGroup.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, Localization.TextKeys.WindowOptionsAccessManagerTabTitle);
            accessManagerGroup.Priority = 3;
            Groups.Add(accessManagerGroup);

            // FFMpeg Disclaimer

            var ffMpegDisclaimerGroup = new OptionItemGroup(UIGuids.Options.Groups.FFMpegDisclaimer);
            ffMpegDisclaimerGroup.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, Localization.TextKeys.TableWindowOptionsAudioConverter);
            // Uses the largest possible int, which is above the priorities 1 to 3 given to the
            // other groups.
            ffMpegDisclaimerGroup.Priority = int.MaxValue;
            ffMpegDisclaimerGroup.Items.Add(new FFmpegDisclaimerOptionItem());
            Groups.Add(ffMpegDisclaimerGroup);

            // The access manager group was already added above, so when
            // AccessManager.Instance.Data is null the group still appears but has no items.
            if (AccessManager.Instance.Data != null)
            {
                var accessManagerOptionItem = new AccessManagerItem();
                accessManagerOptionItem.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, Localization.TextKeys.WindowOptionsUserManagement);
                accessManagerGroup.Items.Add(accessManagerOptionItem);
            }

            // Activates the first group in Groups, which is the general group as long as the
            // collection was empty before this constructor ran.
            ActivateItem(Groups.FirstOrDefault());
        }
    }
}
