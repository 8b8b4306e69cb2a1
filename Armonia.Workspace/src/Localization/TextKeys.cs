namespace Armonia.Workspace.Localization
{
    /// <summary>
    /// Keys of this assembly's own localization table (read through <see cref="Helper.LocalizationSource"/>).
    /// The sources give no key strings, so each key is its property's name, except the two ribbon group names, whose
    /// keys ArmoniaProManager's table gives.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// The name of the design mode for groups and racks.
        /// </summary>
        public static string Design_GroupRack
        {
            get { return nameof(Design_GroupRack); }
        }

        /// <summary>
        /// The hint shown while a rack is selected: amplifiers clicked now go into it.
        /// </summary>
        public static string HintRackAmps
        {
            get { return nameof(HintRackAmps); }
        }

        /// <summary>
        /// The name of the layout ribbon group (the key ArmoniaProManager's table gives it).
        /// </summary>
        public static string WindowMainLayout
        {
            get { return "RIBBONGROUP_Layout"; }
        }

        /// <summary>
        /// The name of the decorators ribbon group (the key ArmoniaProManager's table gives it).
        /// </summary>
        public static string WindowMainDecorators
        {
            get { return "RIBBONGROUP_Decorators"; }
        }

        /// <summary>
        /// The layout group's button that removes the selection.
        /// </summary>
        public static string Remove
        {
            get { return nameof(Remove); }
        }

        public static string BringToFront
        {
            get { return nameof(BringToFront); }
        }

        public static string SendToBack
        {
            get { return nameof(SendToBack); }
        }

        public static string BringForward
        {
            get { return nameof(BringForward); }
        }

        public static string SendBackward
        {
            get { return nameof(SendBackward); }
        }

        public static string AlignLeft
        {
            get { return nameof(AlignLeft); }
        }

        public static string AlignRight
        {
            get { return nameof(AlignRight); }
        }

        public static string AlignTop
        {
            get { return nameof(AlignTop); }
        }

        public static string AlignBottom
        {
            get { return nameof(AlignBottom); }
        }

        public static string CenterHorizontally
        {
            get { return nameof(CenterHorizontally); }
        }

        public static string CenterVertically
        {
            get { return nameof(CenterVertically); }
        }

        public static string DistributeHorizontally
        {
            get { return nameof(DistributeHorizontally); }
        }

        public static string DistributeVertically
        {
            get { return nameof(DistributeVertically); }
        }

        /// <summary>
        /// The decorators group's buttons: label and tool tip of each.
        /// </summary>
        public static string ResourcesNoteButtonText
        {
            get { return nameof(ResourcesNoteButtonText); }
        }

        public static string ResourcesNoteButtonToolTip
        {
            get { return nameof(ResourcesNoteButtonToolTip); }
        }

        public static string ResourcesBubbleButtonText
        {
            get { return nameof(ResourcesBubbleButtonText); }
        }

        public static string ResourcesBubbleButtonToolTip
        {
            get { return nameof(ResourcesBubbleButtonToolTip); }
        }

        public static string ResourcesImageButtonText
        {
            get { return nameof(ResourcesImageButtonText); }
        }

        public static string ResourcesImageButtonToolTip
        {
            get { return nameof(ResourcesImageButtonToolTip); }
        }

        /// <summary>
        /// The name of the config mode for names.
        /// </summary>
        public static string Config_Name
        {
            get { return nameof(Config_Name); }
        }
    }
}
