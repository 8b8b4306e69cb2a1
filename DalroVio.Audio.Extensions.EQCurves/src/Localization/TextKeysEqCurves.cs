/*
 * Localization key catalog for the EQ curves extension, kept as static members on an abstract
 * class. Each property builds its TextKey on every access by passing a resource name to the
 * private getKey helper. getKey hands that name, together with Helper.LocalizationSource, to the
 * inherited GetKey, so all keys here resolve from this extension's localization source. Deriving
 * from TextKeysArmoniaVm also makes that class's keys reachable through this type.
 */
namespace DalroVio.Audio.Extensions.EQCurves.Localization
{
    using Armonia.UI.ViewModels.Localization;
    using Globalization;


    /// <summary>
    ///   The static keys that are used for textual presentation.
    /// </summary>
    public abstract class TextKeysEqCurves : TextKeysArmoniaVm
    {
        #region Public properties

        /// <summary>
        /// The lookup uses the string, not the property name, so the string must match the resource
        /// entry exactly. This is the only key with the PLUGIN_ prefix.
        /// </summary>
        public static TextKey Name => getKey("PLUGIN_Name");
        public static TextKey CurveExportErrorMsg => getKey("MSG_CurveExportError");
        public static TextKey PropertiesTitle => getKey("TITLE_Properties");
        /// <summary>
        ///   Gets the resource key for the &quot;Eq&quot; label.
        /// </summary>
        public static TextKey EQ => getKey("LABEL_EQ");
        public static TextKey Color => getKey("LABEL_Color");
        public static TextKey CurveColor => getKey("TOOLTIP_CurveColor");
        /// <summary>
        /// LFDisplay and HFDisplay here are label keys; they share names with the CustomEQCurve
        /// display-range properties but are separate members.
        /// </summary>
        public static TextKey LFDisplay => getKey("LABEL_LFDisplay");
        public static TextKey HFDisplay => getKey("LABEL_HFDisplay");
        public static TextKey EqInteraction => getKey("TITLE_EqInteraction");
        public static TextKey EqInteractionTooltipTop => getKey("TEXT_EqInteractionTooltipTop");
        public static TextKey EqInteractionTooltipBottom => getKey("TEXT_EqInteractionTooltipBottom");
        public static TextKey EqLink => getKey("TITLE_EqLink");
        public static TextKey EqLinkDesc => getKey("TEXT_EqLinkDesc");
        public static TextKey InheritName => getKey("TITLE_InheritName");
        public static TextKey Invert => getKey("TITLE_Invert");
        public static TextKey DelayComp => getKey("TITLE_DelayComp");
        public static TextKey DelayTrack => getKey("TITLE_DelayTrack");
        public static TextKey DelayFinder => getKey("TITLE_DelayFinder");
        public static TextKey FindDelayShort => getKey("TITLE_FindDelayShort");
        public static TextKey FindDelay => getKey("TITLE_FindDelay");
        public static TextKey IsPlay => getKey("TITLE_IsPlay");
        /// <summary>
        /// Inside this class, the simple name Math refers to this property rather than System.Math.
        /// </summary>
        public static TextKey Math => getKey("TITLE_Math");
        public static TextKey MathSelectTwoOrMore => getKey("DESCRIPTION_MathSelectTwoOrMore");
        public static TextKey MathSelectTwo => getKey("DESCRIPTION_MathSelectTwo");
        public static TextKey MathSelectOne => getKey("DESCRIPTION_MathSelectOne");
        /// <summary>
        /// The resource name drops the Math part of the property name, so renaming the property
        /// does not change which resource is loaded.
        /// </summary>
        public static TextKey MathSelectOperation => getKey("DESCRIPTION_SelectOperation");
        public static TextKey MathDoOperation => getKey("DESCRIPTION_MathDoOperation");
        /// <summary>
        /// The property is named MathUseCoherence, but the resource it reads is
        /// LABEL_UseCoherenceWeight.
        /// </summary>
        public static TextKey MathUseCoherence => getKey("LABEL_UseCoherenceWeight");
        public static TextKey MathGenerateLiveCurve => getKey("LABEL_MathGenerateLiveCurve");
        public static TextKey MathMergeFrequency => getKey("LABEL_MathMergeFrequency");
        /// <summary>
        /// The resource name has no Math part, unlike the neighbouring merge key
        /// LABEL_MathMergeFrequency.
        /// </summary>
        public static TextKey MathMergeBandwidth => getKey("LABEL_MergeBandwidth");
        public static TextKey MathMultiplyDivideNumber => getKey("LABEL_MultiplyDivideNumber");
        public static TextKey More => getKey("TITLE_More");
        public static TextKey PasteFromAscii => getKey("TITLE_PasteFromAscii");
        public static TextKey CreateFolder => getKey("TITLE_CreateFolder");
        public static TextKey CreateFromEq => getKey("TITLE_CreateFromEq");
        public static TextKey HideAll => getKey("TITLE_HideAll");
        /// <summary>
        /// The property and the resource name use the same spelling, Recpture; changing the string
        /// means the resource entry has to change with it.
        /// </summary>
        public static TextKey Recpture => getKey("TITLE_Recpture");
        public static TextKey MagAndPha => getKey("TITLE_MagAndPha");
        public static TextKey MagOnly => getKey("TITLE_MagOnly");
        public static TextKey ShowFolder => getKey("TITLE_ShowFolder");
        public static TextKey RefreshLists => getKey("TITLE_RefreshLists");
        public static TextKey Capture => getKey("TITLE_Capture");
        /// <summary>
        /// The only key with the OPTIONS_ prefix; the others use LABEL_, TITLE_, TEXT_, MSG_,
        /// TOOLTIP_, DESCRIPTION_ or INFO_, and each prefix is part of the resource name as
        /// written.
        /// </summary>
        public static TextKey OptionsStorePath => getKey("OPTIONS_StorePath");
        public static TextKey Level => getKey("LABEL_Level");
        public static TextKey Generator => getKey("LABEL_Generator");
        public static TextKey Generic => getKey("LABEL_Generic");
        public static TextKey RestoreDefault => getKey("TITLE_RestoreDefault");
        public static TextKey DefaultExtension => getKey("TITLE_DefaultExtension");
        public static TextKey DeleteFolderMessage => getKey("MSG_DeleteFolder");
        public static TextKey AnalyserIpAddress => getKey("TITLE_AnalyserIpAddress");
        public static TextKey AnalyserTitle => getKey("TITLE_Analyser");
        public static TextKey AnalyserConnected => getKey("TITLE_AnalyserConnected");
        public static TextKey AnalyserDisconnected => getKey("TITLE_AnalyserDisconnected");
        /// <summary>
        /// The INFO_ keys from here to the end of the region all use the same prefix, and every one
        /// resolves through getKey from the same localization source.
        /// </summary>
        public static TextKey InfoCaptureTime => getKey("INFO_CaptureTime");
        public static TextKey InfoMeasName => getKey("INFO_MeasName");
        public static TextKey InfoTraceName => getKey("INFO_TraceName");
        public static TextKey InfoGroupName => getKey("INFO_GroupName");
        public static TextKey InfoAvgName => getKey("INFO_AvgName");
        public static TextKey InfoAvgForm => getKey("INFO_AvgForm");
        public static TextKey InfoDataWindow => getKey("INFO_DataWindow");
        public static TextKey InfoMeasChName => getKey("INFO_MeasChName");
        public static TextKey InfoMeasDevName => getKey("INFO_MeasDevName");
        public static TextKey InfoMeasDevOs => getKey("INFO_MeasDevOs");
        public static TextKey InfoRefChName => getKey("INFO_RefChName");
        public static TextKey InfoRefDevName => getKey("INFO_RefDevName");
        public static TextKey InfoRefDevOs => getKey("INFO_RefDevOs");
        #endregion


        #region Private methods

        /// <summary>
        /// Gets a key given its name and resource prefix key.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>The TextKey.</returns>
        private static TextKey getKey(string keyName) => GetKey(keyName, Helper.LocalizationSource);

        #endregion
    }
}
