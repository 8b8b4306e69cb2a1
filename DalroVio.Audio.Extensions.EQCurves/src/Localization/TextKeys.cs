using System;

namespace DalroVio.Audio.Extensions.EQCurves.Localization
{
    /// <summary>
    /// Localization text keys class.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// PLUGIN_Name.
        /// </summary>
        public static string Name => "PLUGIN_Name";

        /// <summary>
        /// TITLE_Curves.
        /// </summary>
        public static string CurvesTitle => "TITLE_Curves";

        /// <summary>
        /// MSG_CurveExportError.
        /// </summary>
        public static string CurveExportErrorMsg => "MSG_CurveExportError";

        /// <summary>
        /// TITLE_Properties.
        /// </summary>
        public static string PropertiesTitle => "TITLE_Properties";

        /// <summary>
        /// LABEL_EQ.
        /// </summary>
        public static string EQ => "LABEL_EQ";

        /// <summary>
        /// LABEL_Color.
        /// </summary>
        public static string Color => "LABEL_Color";

        /// <summary>
        /// TOOLTIP_CurveColor.
        /// </summary>
        public static string CurveColor => "TOOLTIP_CurveColor";

        /// <summary>
        /// LABEL_LFDisplay.
        /// </summary>
        public static string LFDisplay => "LABEL_LFDisplay";

        /// <summary>
        /// LABEL_HFDisplay.
        /// </summary>
        public static string HFDisplay => "LABEL_HFDisplay";

        /// <summary>
        /// TITLE_EqInteraction.
        /// </summary>
        public static string EqInteraction => "TITLE_EqInteraction";

        /// <summary>
        /// TEXT_EqInteractionTooltipTop.
        /// </summary>
        public static string EqInteractionTooltipTop => "TEXT_EqInteractionTooltipTop";

        /// <summary>
        /// TEXT_EqInteractionTooltipBottom.
        /// </summary>
        public static string EqInteractionTooltipBottom => "TEXT_EqInteractionTooltipBottom";

        /// <summary>
        /// TITLE_EqLink.
        /// </summary>
        public static string EqLink => "TITLE_EqLink";

        /// <summary>
        /// TEXT_EqLinkDesc.
        /// </summary>
        public static string EqLinkDesc => "TEXT_EqLinkDesc";

        /// <summary>
        /// TITLE_InheritName.
        /// </summary>
        public static string InheritName => "TITLE_InheritName";

        /// <summary>
        /// TITLE_Invert.
        /// </summary>
        public static string Invert => "TITLE_Invert";

        /// <summary>
        /// TITLE_DelayComp.
        /// </summary>
        public static string DelayComp => "TITLE_DelayComp";

        /// <summary>
        /// TITLE_DelayTrack.
        /// </summary>
        public static string DelayTrack => "TITLE_DelayTrack";

        /// <summary>
        /// TITLE_DelayFinder.
        /// </summary>
        public static string DelayFinder => "TITLE_DelayFinder";

        /// <summary>
        /// TITLE_FindDelayShort.
        /// </summary>
        public static string FindDelayShort => "TITLE_FindDelayShort";

        /// <summary>
        /// TITLE_FindDelay.
        /// </summary>
        public static string FindDelay => "TITLE_FindDelay";

        /// <summary>
        /// TITLE_IsPlay.
        /// </summary>
        public static string IsPlay => "TITLE_IsPlay";

        /// <summary>
        /// TITLE_Math.
        /// </summary>
        public static string Math => "TITLE_Math";

        /// <summary>
        /// DESCRIPTION_MathSelectTwoOrMore.
        /// </summary>
        public static string MathSelectTwoOrMore => "DESCRIPTION_MathSelectTwoOrMore";

        /// <summary>
        /// DESCRIPTION_MathSelectTwo.
        /// </summary>
        public static string MathSelectTwo => "DESCRIPTION_MathSelectTwo";

        /// <summary>
        /// DESCRIPTION_MathSelectOne.
        /// </summary>
        public static string MathSelectOne => "DESCRIPTION_MathSelectOne";

        /// <summary>
        /// DESCRIPTION_SelectOperation.
        /// </summary>
        public static string MathSelectOperation => "DESCRIPTION_SelectOperation";

        /// <summary>
        /// DESCRIPTION_MathDoOperation.
        /// </summary>
        public static string MathDoOperation => "DESCRIPTION_MathDoOperation";

        /// <summary>
        /// LABEL_UseCoherenceWeight.
        /// </summary>
        public static string MathUseCoherence => "LABEL_UseCoherenceWeight";

        /// <summary>
        /// LABEL_MathGenerateLiveCurve.
        /// </summary>
        public static string MathGenerateLiveCurve => "LABEL_MathGenerateLiveCurve";

        /// <summary>
        /// LABEL_MathMergeFrequency.
        /// </summary>
        public static string MathMergeFrequency => "LABEL_MathMergeFrequency";

        /// <summary>
        /// LABEL_MergeBandwidth.
        /// </summary>
        public static string MathMergeBandwidth => "LABEL_MergeBandwidth";

        /// <summary>
        /// LABEL_MultiplyDivideNumber.
        /// </summary>
        public static string MathMultiplyDivideNumber => "LABEL_MultiplyDivideNumber";

        /// <summary>
        /// TITLE_More.
        /// </summary>
        public static string More => "TITLE_More";

        /// <summary>
        /// TITLE_PasteFromAscii.
        /// </summary>
        public static string PasteFromAscii => "TITLE_PasteFromAscii";

        /// <summary>
        /// TITLE_CreateFolder.
        /// </summary>
        public static string CreateFolder => "TITLE_CreateFolder";

        /// <summary>
        /// TITLE_CreateFromEq.
        /// </summary>
        public static string CreateFromEq => "TITLE_CreateFromEq";

        /// <summary>
        /// TITLE_HideAll.
        /// </summary>
        public static string HideAll => "TITLE_HideAll";

        /// <summary>
        /// TITLE_Recpture.
        /// </summary>
        public static string Recpture => "TITLE_Recpture";

        /// <summary>
        /// TITLE_MagAndPha.
        /// </summary>
        public static string MagAndPha => "TITLE_MagAndPha";

        /// <summary>
        /// TITLE_MagOnly.
        /// </summary>
        public static string MagOnly => "TITLE_MagOnly";

        /// <summary>
        /// TITLE_ShowFolder.
        /// </summary>
        public static string ShowFolder => "TITLE_ShowFolder";

        /// <summary>
        /// TITLE_RefreshLists.
        /// </summary>
        public static string RefreshLists => "TITLE_RefreshLists";

        /// <summary>
        /// TITLE_Capture.
        /// </summary>
        public static string Capture => "TITLE_Capture";

        /// <summary>
        /// OPTIONS_StorePath.
        /// </summary>
        public static string OptionsStorePath => "OPTIONS_StorePath";

        /// <summary>
        /// LABEL_StartFreq.
        /// </summary>
        public static string StartFrequency => "LABEL_StartFreq";

        /// <summary>
        /// LABEL_Level.
        /// </summary>
        public static string Level => "LABEL_Level";

        /// <summary>
        /// LABEL_Generator.
        /// </summary>
        public static string Generator => "LABEL_Generator";

        /// <summary>
        /// LABEL_Generic.
        /// </summary>
        public static string Generic => "LABEL_Generic";

        /// <summary>
        /// TITLE_Options.
        /// </summary>
        public static string OptionTitle => "TITLE_Options";

        /// <summary>
        /// TITLE_RestoreDefault.
        /// </summary>
        public static string RestoreDefault => "TITLE_RestoreDefault";

        /// <summary>
        /// TITLE_DefaultExtension.
        /// </summary>
        public static string DefaultExtension => "TITLE_DefaultExtension";

        /// <summary>
        /// TITLE_DeleteAlert.
        /// </summary>
        public static string DeleteAlertTitle => "TITLE_DeleteAlert";

        /// <summary>
        /// MSG_DeleteFolder.
        /// </summary>
        public static string DeleteFolderMessage => "MSG_DeleteFolder";

        /// <summary>
        /// TITLE_AnalyserIpAddress.
        /// </summary>
        public static string AnalyserIpAddress => "TITLE_AnalyserIpAddress";

        /// <summary>
        /// TITLE_Analyser.
        /// </summary>
        public static string AnalyserTitle => "TITLE_Analyser";

        /// <summary>
        /// TITLE_AnalyserConnected.
        /// </summary>
        public static string AnalyserConnected => "TITLE_AnalyserConnected";

        /// <summary>
        /// TITLE_AnalyserDisconnected.
        /// </summary>
        public static string AnalyserDisconnected => "TITLE_AnalyserDisconnected";

        /// <summary>
        /// INFO_CaptureTime.
        /// </summary>
        public static string InfoCaptureTime => "INFO_CaptureTime";

        /// <summary>
        /// INFO_MeasName.
        /// </summary>
        public static string InfoMeasName => "INFO_MeasName";

        /// <summary>
        /// INFO_TraceName.
        /// </summary>
        public static string InfoTraceName => "INFO_TraceName";

        /// <summary>
        /// INFO_GroupName.
        /// </summary>
        public static string InfoGroupName => "INFO_GroupName";

        /// <summary>
        /// INFO_AvgName.
        /// </summary>
        public static string InfoAvgName => "INFO_AvgName";

        /// <summary>
        /// INFO_AvgForm.
        /// </summary>
        public static string InfoAvgForm => "INFO_AvgForm";

        /// <summary>
        /// INFO_DataWindow.
        /// </summary>
        public static string InfoDataWindow => "INFO_DataWindow";

        /// <summary>
        /// INFO_MeasChName.
        /// </summary>
        public static string InfoMeasChName => "INFO_MeasChName";

        /// <summary>
        /// INFO_MeasDevName.
        /// </summary>
        public static string InfoMeasDevName => "INFO_MeasDevName";

        /// <summary>
        /// INFO_MeasDevOs.
        /// </summary>
        public static string InfoMeasDevOs => "INFO_MeasDevOs";

        /// <summary>
        /// INFO_RefChName.
        /// </summary>
        public static string InfoRefChName => "INFO_RefChName";

        /// <summary>
        /// INFO_RefDevName.
        /// </summary>
        public static string InfoRefDevName => "INFO_RefDevName";

        /// <summary>
        /// INFO_RefDevOs.
        /// </summary>
        public static string InfoRefDevOs => "INFO_RefDevOs";
    }
}
