/*
 * Exposes the resources defined in the companion XAML as static properties, so code can reach them
 * by name without an element tree to search. A static constructor builds one instance of the
 * class, turns it into a string-keyed dictionary through the ToDictionary extension, and keeps
 * only that dictionary. Every property then reads the single entry whose key is spelled exactly
 * like the property's own name. Because the dictionary is filled once and only read afterwards,
 * each read of a property hands back the same stored object to every caller. A key absent from the
 * XAML goes unnoticed until its property is first read, when the lookup throws
 * KeyNotFoundException.
 */
namespace Armonia.Workspace.Views.Entity
{
    using System.Collections.Generic;
    using System.Windows;

    using DalroVio.Windows.Extensions;

    public partial class CrossStateStyles
    {
        #region Static Fields

        /// <summary>
        /// Filled once by the static constructor and only read afterwards. The readonly modifier
        /// fixes the reference but does not stop the dictionary's contents from being changed.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources;

        #endregion

        #region Constructors

        /// <summary>
        /// The runtime runs this once, before the first read of any property, so the XAML is loaded
        /// on first use and not earlier. If building the instance or the dictionary throws, the
        /// exception is wrapped in a TypeInitializationException, and every later access to the
        /// type fails the same way.
        /// </summary>
        static CrossStateStyles()
        {
            // Only the dictionary made from this temporary instance is kept; the instance itself
            // is not stored anywhere in the class.
            m_cachedResources = new CrossStateStyles().ToDictionary(true);
        }

        /// <summary>
        /// Private, so only code inside this class can create an instance. InitializeComponent must
        /// run here so that the XAML-declared resources exist before ToDictionary reads them.
        /// </summary>
        private CrossStateStyles()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Each property is an expression body that indexes the dictionary on every read. Renaming
        /// a resource key in the XAML without changing the matching string here still compiles, but
        /// throws KeyNotFoundException on first access. The value is typed object, so callers must
        /// cast it to the type they expect.
        /// </summary>
        public static object InnerAmplifierItemsSelectableBorderStyle => m_cachedResources["InnerAmplifierItemsSelectableBorderStyle"];
        public static object InnerSpeakerSelectableBorderStyle => m_cachedResources["InnerSpeakerSelectableBorderStyle"];
        public static object InnerSpeakerSelectableBorderStyleSpeaker => m_cachedResources["InnerSpeakerSelectableBorderStyleSpeaker"];

        public static object GrayMismatch => m_cachedResources["GrayMismatch"];

        public static object LineBorderStyle => m_cachedResources["LineBorderStyle"];
        public static object InnerAmplifierSelectableBorderStyle => m_cachedResources["InnerAmplifierSelectableBorderStyle"];
        public static object WSEntityMultiCornerStyleDesignSectionGroupable => m_cachedResources["WSEntityMultiCornerStyleDesignSectionGroupable"];
        public static object WSEntityMultiCornerStyleDesignSectionZoneable => m_cachedResources["WSEntityMultiCornerStyleDesignSectionZoneable"];

        public static object WSEntityStyle => m_cachedResources["WSEntityStyle"];

        /// <summary>
        /// Gets the ws entity corner style.
        /// </summary>
        public static object WSEntityCornerStyle => m_cachedResources["WSEntityCornerStyle"];

        public static object WSSpeakerCornerStyle => m_cachedResources["WSSpeakerCornerStyle"];

        /// <summary>
        /// Gets the ws entity corner style design.
        /// </summary>
        public static object WSEntityCornerStyleDesign => m_cachedResources["WSEntityCornerStyleDesign"];
        /// <summary>
        /// The properties below follow the same pattern as those above. Their order has no effect,
        /// because each read is an independent dictionary lookup.
        /// </summary>
        public static object InnerGroupableMultiSelectableBorderStyle => m_cachedResources["InnerGroupableMultiSelectableBorderStyle"];
        public static object InnerGroupableMultiSelectableBorderStyleSpeaker => m_cachedResources["InnerGroupableMultiSelectableBorderStyleSpeaker"];
        public static object InnerMultiSelectableBorderStyle => m_cachedResources["InnerMultiSelectableBorderStyle"];
        public static object InnerMultiSelectableBorderStyleSpeaker => m_cachedResources["InnerMultiSelectableBorderStyleSpeaker"];
        public static object InnerRackSelectableBorderStyle => m_cachedResources["InnerRackSelectableBorderStyle"];
        public static object InnerRackWheelSelectableBorderStyle => m_cachedResources["InnerRackWheelSelectableBorderStyle"];
        public static object InnerGroupSelectableBorderStyle => m_cachedResources["InnerGroupSelectableBorderStyle"];
        public static object InnerGroupSelectableBorderStyleGroup => m_cachedResources["InnerGroupSelectableBorderStyleGroup"];
        public static object InnerGroupMultiSelectableBorderStyle => m_cachedResources["InnerGroupMultiSelectableBorderStyle"];
        public static object BorderStyle => m_cachedResources["BorderStyle"];
        public static object BorderStyleSpeaker => m_cachedResources["BorderStyleSpeaker"];
        public static object TextAssignedAmpli => m_cachedResources["TextAssignedAmpli"];
        public static object WSEntityMultiCornerStyle => m_cachedResources["WSEntityMultiCornerStyle"];
        public static object WSSpeakerMultiCornerStyle => m_cachedResources["WSSpeakerMultiCornerStyle"];
        public static object WSEntityMultiCornerStyleDesignSection => m_cachedResources["WSEntityMultiCornerStyleDesignSection"];
        public static object WSEntityBorderNoCornerStyle => m_cachedResources["WSEntityBorderNoCornerStyle"];
        public static object WSEntityBorderStyle => m_cachedResources["WSEntityBorderStyle"];
        public static object WSSpeakerBorderStyle => m_cachedResources["WSSpeakerBorderStyle"];
        public static object WSEntityMultiWayStyle => m_cachedResources["WSEntityMultiWayStyle"];
        public static object WSEntityMultiWayStyleGroupable => m_cachedResources["WSEntityMultiWayStyleGroupable"];
        public static object WSEntityMultiWayStyleZoneable => m_cachedResources["WSEntityMultiWayStyleZoneable"];
        public static object WSSpeakerMultiWayStyle => m_cachedResources["WSSpeakerMultiWayStyle"];
        public static object WSEntityWayBorderStyle => m_cachedResources["WSEntityWayBorderStyle"];
        public static object WSSpeakerWayBorderStyle => m_cachedResources["WSSpeakerWayBorderStyle"];
        public static object WSEntityWayStyle => m_cachedResources["WSEntityWayStyle"];
        public static object TextAssignedSpeaker => m_cachedResources["TextAssignedSpeaker"];
        public static object TextAssignedSpeakerWay => m_cachedResources["TextAssignedSpeakerWay"];
        public static object TextAssignedSpeakerDesign => m_cachedResources["TextAssignedSpeakerDesign"];
        public static object RackedMargin => m_cachedResources["RackedMargin"];
        public static object UnRackedMargin => m_cachedResources["UnRackedMargin"];
        public static object YellowWorkspaceBackground => m_cachedResources["YellowWorkspaceBackground"];
        public static object YellowPolarityColor => m_cachedResources["YellowPolarityColor"];
        public static object GreenWorkspaceBackground => m_cachedResources["GreenWorkspaceBackground"];
        public static object GreenButtonBackground => m_cachedResources["GreenButtonBackground"];
        public static object RedMuteGroupBorder => m_cachedResources["RedMuteGroupBorder"];
        public static object GreenButtonBorder => m_cachedResources["GreenButtonBorder"];
        public static object IsAssignedBackground => m_cachedResources["IsAssignedBackground"];
        public static object RedWorkspaceBackground => m_cachedResources["RedWorkspaceBackground"];
        public static object SelectedMutedTextForeground => m_cachedResources["SelectedMutedTextForeground"];
        public static object RedMuteGroup => m_cachedResources["RedMuteGroup"];
        public static object IsSelectedBackground => m_cachedResources["IsSelectedBackground"];
        public static object IsSelectedBlueBackground => m_cachedResources["IsSelectedBlueBackground"];
        public static object DefaultEntityBackground => m_cachedResources["DefaultEntityBackground"];
        public static object WorkspaceLightedToggleButton => m_cachedResources["WorkspaceLightedToggleButton"];
        public static object DropShadowEffect => m_cachedResources["DropShadowEffect"];
        public static object STYLE_tglBtnPolarity => m_cachedResources["STYLE_tglBtnPolarity"];
        public static object STYLE_tglBtnMute => m_cachedResources["STYLE_tglBtnMute"];
        public static object STYLE_tglBtnMuteGroup => m_cachedResources["STYLE_tglBtnMuteGroup"];
        public static object MeterComponentDataTemplate => m_cachedResources["MeterComponentDataTemplate"];
        public static object MeterAmpliComponentDataTemplate => m_cachedResources["MeterAmpliComponentDataTemplate"];

        #endregion
    }
}
