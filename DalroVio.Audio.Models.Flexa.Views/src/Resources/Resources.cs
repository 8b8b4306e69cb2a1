/*
 * Loads a markup-backed resource dictionary once, copies its entries into a static cache, and
 * exposes selected entries as static properties that read that cache by key. The static
 * constructor builds the only instance, through the private constructor, and flattens it with
 * ToDictionary. The instance's markup also attaches the private handlers below, which route clicks
 * from matrix elements to the matrix view model and to the signal link view model. Every property
 * reads the cache on each access, so a key absent from the markup fails only when its property is
 * first read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using DalroVio.Controls;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Flexa.Views.Resources {
  public partial class Resources : ResourceDictionary {
    /// <summary>
    /// Filled once by the static constructor and only read afterwards. Each property indexes it
    /// directly, so a key that is not present throws KeyNotFoundException at that property's read.
    /// </summary>
    private static readonly Dictionary<string, object> m_cachedResources;

    /// <summary>
    /// Runs once, before the first use of any static member. If building the instance or copying it
    /// throws, type initialization fails and every later access to this class throws
    /// TypeInitializationException.
    /// </summary>
    static Resources() {
      // The instance exists only to fill the cache and is not kept anywhere else.
      m_cachedResources = (new Resources()).ToDictionary(true);
    }

    /// <summary>
    /// Private, so only the static constructor can create an instance. InitializeComponent loads
    /// the markup that declares the entries and wires the handlers below.
    /// </summary>
    private Resources() {
      InitializeComponent();
    }

    /// <summary>
    /// Looks through the clicked element's ancestors with FindUp for an element whose DataContext
    /// is a MatrixControlViewModel, and passes the first match to SelectFlexaTab. FirstOrDefault
    /// yields null when no ancestor matches, and that null is passed on unchanged.
    /// </summary>
    private void MatrixDetailButton_OnClick(object sender, RoutedEventArgs e) {
      var senderElem = sender as FrameworkElement;
      // Senders that are not FrameworkElements are ignored.
      if (senderElem == null) {
        return;
      }
      var parentMatrix = VisualTreeHelper.FindUp<FrameworkElement>(
        senderElem,
        x => x.DataContext is MatrixControlViewModel).FirstOrDefault();
      FlexaGraphicsUtilities.SelectFlexaTab(senderElem, parentMatrix);
    }

    /// <summary>
    /// Marks the preview event handled before anything else, so the check box's own mouse-down
    /// handling does not run and the toggle is left to the view model. Handled is set even when the
    /// sender or its DataContext is not the expected type, so such clicks are swallowed with no
    /// effect.
    /// </summary>
    private void InnerCheckBox_Simple_OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      e.Handled = true;
      var senderElem = sender as FrameworkElement;
      if (senderElem != null) {
        var senderData = senderElem.DataContext as SignalLinkViewModel;
        if (senderData != null) {
          // Only a SignalLinkViewModel DataContext receives the simple-box click; any other
          // DataContext is skipped.
          senderData.OnBoxSimpleClick();
        }
      }
    }

    /// <summary>
    /// Same pattern as the simple-box handler, but calls OnBoxAdvancedClick. The event is again
    /// marked handled whether or not a SignalLinkViewModel is found.
    /// </summary>
    private void InnerCheckBox_Advanced_OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      e.Handled = true;
      var senderElem = sender as FrameworkElement;
      if (senderElem != null) {
        var senderData = senderElem.DataContext as SignalLinkViewModel;
        if (senderData != null) {
          senderData.OnBoxAdvancedClick();
        }
      }
    }
    
    /// <summary>
    /// Fixed bounds created once. X spans from 10 to 25000 (10 + 24990), and Y spans from -24 to 24
    /// (-24 + 48).
    /// </summary>
    public static Rect DefaultMagnitudeBounding { get; } = new Rect(10, -24, 24990, 48);

    #region Snackbar

    /// <summary>
    /// Each accessor returns the object stored under its key as an untyped object, so callers must
    /// cast it to the type the markup declares.
    /// </summary>
    public static object SnackBackground => m_cachedResources["SnackBackground"];
    public static object SnackTextForeground => m_cachedResources["SnackTextForeground"];
    public static object SnackOkTextBackground => m_cachedResources["SnackOkTextBackground"];
    public static object SnackOkTextForeground => m_cachedResources["SnackOkTextForeground"];
    public static object SnackAlarmTextBackground => m_cachedResources["SnackAlarmTextBackground"];
    public static object SnackAlarmTextForeground => m_cachedResources["SnackAlarmTextForeground"];

    #endregion

    /// <summary>
    /// Key strings must match the keys in the markup exactly; renaming an entry in one place
    /// without the other fails at read time, not at compile time.
    /// </summary>
    public static object ARRAY_AlarmStateBrushes => m_cachedResources["ARRAY_AlarmStateBrushes"];
    public static object ARRAY_DspOperatingStateForegroundBrushes => m_cachedResources["ARRAY_DspOperatingStateForegroundBrushes"];
    public static object ARRAY_FeaturesBrushes => m_cachedResources["ARRAY_FeaturesBrushes"];
    public static object ARRAY_FlexaLinkStateBrushes => m_cachedResources["ARRAY_FlexaLinkStateBrushes"];
    public static object ARRAY_PhaseVoltageStatusBrushes => m_cachedResources["ARRAY_PhaseVoltageStatusBrushes"];
    public static object BRUSH_BlocksSeparator => m_cachedResources["BRUSH_BlocksSeparator"];
    public static object BRUSH_BlocksSeparatorHorizontal => m_cachedResources["BRUSH_BlocksSeparatorHorizontal"];
    public static object BRUSH_Damping => m_cachedResources["BRUSH_Damping"];
    public static object BRUSH_ExternalGain => m_cachedResources["BRUSH_ExternalGain"];
    public static object BRUSH_InputButton => m_cachedResources["BRUSH_InputButton"];
    public static object BRUSH_InputProc => m_cachedResources["BRUSH_InputProc"];
    public static object BRUSH_LedBlueLight => m_cachedResources["BRUSH_LedBlueLight"];
    public static object BRUSH_Limiter => m_cachedResources["BRUSH_Limiter"];
    public static object BRUSH_Locking => m_cachedResources["BRUSH_Locking"];
    public static object BRUSH_Matrix => m_cachedResources["BRUSH_Matrix"];
    public static object BRUSH_MatrixSwitchEmpty => m_cachedResources["BRUSH_MatrixSwitchEmpty"];
    public static object BRUSH_MatrixSwitchFirstToAll => m_cachedResources["BRUSH_MatrixSwitchFirstToAll"];
    public static object BRUSH_MatrixSwitchIdentity => m_cachedResources["BRUSH_MatrixSwitchIdentity"];
    public static object BRUSH_MatrixSwitchSecondToAll => m_cachedResources["BRUSH_MatrixSwitchSecondToAll"];
    public static object BRUSH_MatrixSwitchFirstAndSecondToAll => m_cachedResources["BRUSH_MatrixSwitchFirstAndSecondToAll"];
    public static object BRUSH_MinimalSpeaker => m_cachedResources["BRUSH_MinimalSpeaker"];
    public static object BRUSH_OutputButton => m_cachedResources["BRUSH_OutputButton"];
    public static object BRUSH_OutXover => m_cachedResources["BRUSH_OutXover"];
    public static object BRUSH_PhysicalOutputBlocksSeparatorHorizontal => m_cachedResources["BRUSH_PhysicalOutputBlocksSeparatorHorizontal"];
    public static object BRUSH_PilotToneFound => m_cachedResources["BRUSH_PilotToneFound"];
    public static object BRUSH_PilotToneMissing => m_cachedResources["BRUSH_PilotToneMissing"];
    public static object BRUSH_SaveIcon => m_cachedResources["BRUSH_SaveIcon"];
    public static object BRUSH_Settings => m_cachedResources["BRUSH_Settings"];
    public static object BRUSH_SpeakerSelectionButton => m_cachedResources["BRUSH_SpeakerSelectionButton"];
    public static object BRUSH_SpeakerSetup => m_cachedResources["BRUSH_SpeakerSetup"];
    public static object ColorPickLimiterOn => m_cachedResources["ColorPickLimiterOn"];
    public static object ColorSignalPresenceOff => m_cachedResources["ColorSignalPresenceOff"];
    public static object ColorSignalPresenceOn => m_cachedResources["ColorSignalPresenceOn"];
    public static object DATA_FlexaEnumerator => m_cachedResources["DATA_FlexaEnumerator"];
    public static object DATA_InputMatrixInputs_Button => m_cachedResources["DATA_InputMatrixInputs_Button"];
    public static object DATA_InputMatrixNode_Knob => m_cachedResources["DATA_InputMatrixNode_Knob"];
    public static object DATA_InputMatrixNode_ProgressBar => m_cachedResources["DATA_InputMatrixNode_ProgressBar"];
    public static object DATA_InputMatrixOutputs_Button => m_cachedResources["DATA_InputMatrixOutputs_Button"];
    public static object DATA_InputMatrixOutputs_KnobList => m_cachedResources["DATA_InputMatrixOutputs_KnobList"];
    /// <summary>
    /// The property name and the key it reads differ: this property reads the
    /// "DATA_InputMatrixNode_BoxSimple" entry. Renaming the property does not change the lookup.
    /// </summary>
    public static object DATA_InputMatrixOutputs_BoxSimple => m_cachedResources["DATA_InputMatrixNode_BoxSimple"];
    /// <summary>
    /// Also reads a key under a different prefix than its own name,
    /// "DATA_InputMatrixNode_BoxAdvanced".
    /// </summary>
    public static object DATA_InputMatrixOutputs_BoxAdvanced => m_cachedResources["DATA_InputMatrixNode_BoxAdvanced"];
    public static object DATA_InputMatrixOutputs_BoxList => m_cachedResources["DATA_InputMatrixOutputs_BoxList"];
    public static object DragDropHand => m_cachedResources["DragDropHand"];
    public static object EFFECT_FlexaDropShadow => m_cachedResources["EFFECT_FlexaDropShadow"];
    public static object FlexaBlinkableTabItem => m_cachedResources["FlexaBlinkableTabItem"];
    public static object HarmonicsFaderStyle => m_cachedResources["HarmonicsFaderStyle"];
    public static object IMAGE_Copy => m_cachedResources["IMAGE_Copy"];
    public static object IMAGE_Help => m_cachedResources["IMAGE_Help"];
    public static object IMAGE_Paste => m_cachedResources["IMAGE_Paste"];
    public static object OverviewBoxAmpliBorderStyle => m_cachedResources["OverviewBoxAmpliBorderStyle"];
    public static object OverviewPopupSectionTitle => m_cachedResources["OverviewPopupSectionTitle"];
    public static object OverviewBoxAmpliStyle => m_cachedResources["OverviewBoxAmpliStyle"];
    public static object OverviewBoxInputBorderBrush => m_cachedResources["OverviewBoxInputBorderBrush"];
    /// <summary>
    /// Returns the cached object itself, not a new value, so the result has whatever type the
    /// markup entry declares.
    /// </summary>
    public static object OverviewBoxInputBorderThickness => m_cachedResources["OverviewBoxInputBorderThickness"];
    public static object OverviewBoxInputBorderCornerRadius => m_cachedResources["OverviewBoxInputBorderCornerRadius"];
    public static object OverviewBoxBackgroundBrush => m_cachedResources["OverviewBoxBackgroundBrush"];
    public static object OverviewBoxBorderStyle => m_cachedResources["OverviewBoxBorderStyle"];
    public static object OverviewBoxGroupBoxCenteredStyle => m_cachedResources["OverviewBoxGroupBoxCenteredStyle"];
    public static object OverviewBoxInputBackground => m_cachedResources["OverviewBoxInputBackground"];
    public static object OverviewSeparatorBackground => m_cachedResources["OverviewSeparatorBackground"];
    public static object ShadedSeparator => m_cachedResources["ShadedSeparator"];
    public static object ShadedSeparatorVertical => m_cachedResources["ShadedSeparatorVertical"];
    public static object ShadedSeparatorHorizontal => m_cachedResources["ShadedSeparatorHorizontal"];
    public static object SpeakerLetterTabItem => m_cachedResources["SpeakerLetterTabItem"];
    /// <summary>
    /// Like the others, returns the same cached reference on every read, so a mutable object
    /// obtained here is shared by all callers that use this property.
    /// </summary>
    public static object WayTabItem => m_cachedResources["WayTabItem"];
  }
}
