/*
 * Exposes named resources from the Resources XAML markup as static properties, alongside one fixed
 * Rect and a click handler. The static constructor first sets the default bounding rectangle. It
 * then builds one private instance, whose constructor loads the markup, and converts it with
 * ToDictionary into a name-keyed map. Each object property returns the entry stored under its own
 * name. The click handler looks for an element whose DataContext is a MatrixControlViewModel and
 * passes it, together with the clicked element, to FlexaGraphicsUtilities.SelectFlexaTab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Flexa.Resources
{
    public partial class Resources
    {
        #region Fields

        /// <summary>
        /// Filled once by the static constructor and only read afterwards. Each property below
        /// indexes it with nameof of itself, so the key and the property name must stay identical.
        /// A property whose name has no entry throws KeyNotFoundException on every read.
        /// </summary>
        private static readonly Dictionary<String, object> m_cachedResources;

        #endregion

        #region Properties

        /// <summary>
        /// Every object property here follows the same pattern: a fresh dictionary lookup on each
        /// read, with no further caching. Repeated reads therefore return whatever single object
        /// the dictionary holds for that key.
        /// </summary>
        public static object DATA_FlexaEnumerator
        {
            get { return m_cachedResources[nameof(DATA_FlexaEnumerator)]; }
        }

        public static object HarmonicsFaderStyle
        {
            get { return m_cachedResources[nameof(HarmonicsFaderStyle)]; }
        }

        /// <summary>
        /// Typed as object like the others, so callers must cast to the resource's actual type, and
        /// a wrong cast fails only at run time.
        /// </summary>
        public static object ARRAY_FlexaLinkStateBrushes
        {
            get { return m_cachedResources[nameof(ARRAY_FlexaLinkStateBrushes)]; }
        }
        public static object BRUSH_zoomUnLinked
        {
            get { return m_cachedResources[nameof(BRUSH_zoomUnLinked)]; }
        }

        public static object BRUSH_Scheme
        {
            get { return m_cachedResources[nameof(BRUSH_Scheme)]; }
        }
        public static object BRUSH_WaysTab
        {
            get { return m_cachedResources[nameof(BRUSH_WaysTab)]; }
        }

        public static object BRUSH_PilotToneMissing
        {
            get { return m_cachedResources[nameof(BRUSH_PilotToneMissing)]; }
        }

        public static object BRUSH_PilotToneFound
        {
            get { return m_cachedResources[nameof(BRUSH_PilotToneFound)]; }
        }

        public static object ColorSignalPresenceOff
        {
            get { return m_cachedResources[nameof(ColorSignalPresenceOff)]; }
        }

        public static object ColorSignalPresenceOn
        {
            get { return m_cachedResources[nameof(ColorSignalPresenceOn)]; }
        }
        public static object ColorPickLimiterOn
        {
            get { return m_cachedResources[nameof(ColorPickLimiterOn)]; }
        }

        public static object BRUSH_SpeakerEqTab
        {
            get { return m_cachedResources[nameof(BRUSH_SpeakerEqTab)]; }
        }

        public static object BRUSH_OptionsTab
        {
            get { return m_cachedResources[nameof(BRUSH_OptionsTab)]; }
        }


        public static object BRUSH_AdvEqTab
        {
            get { return m_cachedResources[nameof(BRUSH_AdvEqTab)]; }
        }

        public static object BRUSH_SpkConfigTab
        {
            get { return m_cachedResources[nameof(BRUSH_SpkConfigTab)]; }
        }

        public static object BRUSH_SnapshotTab
        {
            get { return m_cachedResources[nameof(BRUSH_SnapshotTab)]; }
        }

        public static object BRUSH_LockTab
        {
            get { return m_cachedResources[nameof(BRUSH_LockTab)]; }
        }

        public static object BRUSH_MatrixTab
        {
            get { return m_cachedResources[nameof(BRUSH_MatrixTab)]; }
        }

        public static object BRUSH_SourceSelectionTab
        {
            get { return m_cachedResources[nameof(BRUSH_SourceSelectionTab)]; }
        }

        public static object BRUSH_MuteAll
        {
            get { return m_cachedResources[nameof(BRUSH_MuteAll)]; }
        }
        public static object BRUSH_MuteUnMuteMenu
        {
            get { return m_cachedResources[nameof(BRUSH_MuteUnMuteMenu)]; }
        }

        public static object ARRAY_AlarmStateBrushes
        {
            get { return m_cachedResources[nameof(ARRAY_AlarmStateBrushes)]; }
        }

        public static object ARRAY_PhaseVoltageStatusBrushes
        {
            get { return m_cachedResources[nameof(ARRAY_PhaseVoltageStatusBrushes)]; }
        }

        public static object ARRAY_DspOperatingStateForegroundBrushes
        {
            get { return m_cachedResources[nameof(ARRAY_DspOperatingStateForegroundBrushes)]; }
        }


        public static object IMAGE_Copy
        {
            get { return m_cachedResources[nameof(IMAGE_Copy)]; }
        }
        public static object IMAGE_Paste
        {
            get { return m_cachedResources[nameof(IMAGE_Paste)]; }
        }
        public static object IMAGE_Help
        {
            get { return m_cachedResources[nameof(IMAGE_Help)]; }
        }
        public static object BRUSH_LedBlueLight
        {
            get { return m_cachedResources[nameof(BRUSH_LedBlueLight)]; }
        }
        public static object BRUSH_BlocksSeparator
        {
            get { return m_cachedResources[nameof(BRUSH_BlocksSeparator)]; }
        }
        public static object BRUSH_BlocksSeparatorHorizontal
        {
            get { return m_cachedResources[nameof(BRUSH_BlocksSeparatorHorizontal)]; }
        }

        public static object BRUSH_PhysicalOutputBlocksSeparatorHorizontal
        {
            get { return m_cachedResources[nameof(BRUSH_PhysicalOutputBlocksSeparatorHorizontal)]; }
        }

        public static object ARRAY_FeaturesBrushes
        {
            get { return m_cachedResources[nameof(ARRAY_FeaturesBrushes)]; }
        }
        public static object BRUSH_SaveIcon
        {
            get { return m_cachedResources[nameof(BRUSH_SaveIcon)]; }
        }
        public static object BRUSH_ExternalGain
        {
            get { return m_cachedResources[nameof(BRUSH_ExternalGain)]; }
        }

        public static object BRUSH_SpeakerSetup
        {
            get { return m_cachedResources[nameof(BRUSH_SpeakerSetup)]; }
        }
        public static object BRUSH_Matrix
        {
            get { return m_cachedResources[nameof(BRUSH_Matrix)]; }
        }

        public static object BRUSH_SpeakerSelectionButton
        {
            get { return m_cachedResources[nameof(BRUSH_SpeakerSelectionButton)]; }
        }

        public static object EFFECT_FlexaDropShadow
        {
            get { return m_cachedResources[nameof(EFFECT_FlexaDropShadow)]; }
        }

        public static object BRUSH_InputButton
        {
            get { return m_cachedResources[nameof(BRUSH_InputButton)]; }
        }

        public static object BRUSH_OutputButton
        {
            get { return m_cachedResources[nameof(BRUSH_OutputButton)]; }
        }

        public static object BRUSH_SourceSelection
        {
            get { return m_cachedResources[nameof(BRUSH_SourceSelection)]; }
        }

        public static object BRUSH_InputProc
        {
            get { return m_cachedResources[nameof(BRUSH_InputProc)]; }
        }
        public static object BRUSH_MatrixSwitchEmpty
        {
            get { return m_cachedResources[nameof(BRUSH_MatrixSwitchEmpty)]; }
        }
        public static object BRUSH_MatrixSwitchIdentity
        {
            get { return m_cachedResources[nameof(BRUSH_MatrixSwitchIdentity)]; }
        }
        public static object BRUSH_MatrixSwitchFirstToAll
        {
            get { return m_cachedResources[nameof(BRUSH_MatrixSwitchFirstToAll)]; }
        }
        public static object BRUSH_MatrixSwitchSecondToAll
        {
            get { return m_cachedResources[nameof(BRUSH_MatrixSwitchSecondToAll)]; }
        }

        public static object BRUSH_OutXover
        {
            get { return m_cachedResources[nameof(BRUSH_OutXover)]; }
        }

        public static object BRUSH_MinimalSpeaker
        {
            get { return m_cachedResources[nameof(BRUSH_MinimalSpeaker)]; }
        }

        public static object BRUSH_Damping
        {
            get { return m_cachedResources[nameof(BRUSH_Damping)]; }
        }

        public static object BRUSH_Limiter
        {
            get { return m_cachedResources[nameof(BRUSH_Limiter)]; }
        }

        public static object BRUSH_Settings
        {
            get { return m_cachedResources[nameof(BRUSH_Settings)]; }
        }

        public static object BRUSH_Locking
        {
            get { return m_cachedResources[nameof(BRUSH_Locking)]; }
        }
        public static object OverviewBoxBackgroundBrush
        {
            get { return m_cachedResources[nameof(OverviewBoxBackgroundBrush)]; }
        }
        public static object OverviewSeparatorBackground
        {
            get { return m_cachedResources[nameof(OverviewSeparatorBackground)]; }
        }

        public static object OverviewBoxInputBackground
        {
            get { return m_cachedResources[nameof(OverviewBoxInputBackground)]; }
        }
        public static object OverviewBoxAmpliStyle
        {
            get { return m_cachedResources[nameof(OverviewBoxAmpliStyle)]; }
        }
        public static object OverviewBoxAmpliBorderStyle
        {
            get { return m_cachedResources[nameof(OverviewBoxAmpliBorderStyle)]; }
        }

        /// <summary>
        /// Assigned once in the static constructor. Unlike the other members it is not taken from
        /// the markup, so it has a value even if no resource of that name exists.
        /// </summary>
        private static readonly Rect m_defaultMagnitudeBounding;
        /// <summary>
        /// Rect is a value type, so each read gives the caller its own copy, and nothing the caller
        /// does to that copy can alter the stored field.
        /// </summary>
        public static Rect DefaultMagnitudeBounding
        {
            get { return m_defaultMagnitudeBounding; }
        }
        public static object OverviewBoxBorderStyle
        {
            get { return m_cachedResources[nameof(OverviewBoxBorderStyle)]; }
        }

        public static object OverviewBoxGroupBoxCenteredStyle
        {
            get { return m_cachedResources[nameof(OverviewBoxGroupBoxCenteredStyle)]; }
        }

        public static object DragDropHand
        {
            get { return m_cachedResources[nameof(DragDropHand)]; }
        }
        
        public static object DATA_InputMatrixNode_ProgressBar
        {
            get { return m_cachedResources[nameof(DATA_InputMatrixNode_ProgressBar)]; }
        }
        
        public static object DATA_InputMatrixInputs_Button
        {
            get { return m_cachedResources[nameof(DATA_InputMatrixInputs_Button)]; }
        }
        public static object DATA_InputMatrixOutputs_Button
        {
            get { return m_cachedResources[nameof(DATA_InputMatrixOutputs_Button)]; }
        }
        
        public static object DATA_InputMatrixNode_Knob
        {
            get { return m_cachedResources[nameof(DATA_InputMatrixNode_Knob)]; }
        }
        
        public static object DATA_InputMatrixOutputs_KnobList
        {
            get { return m_cachedResources[nameof(DATA_InputMatrixOutputs_KnobList)]; }
        }
        public static object SpeakerLetterTabItem
        {
            get { return m_cachedResources[nameof(SpeakerLetterTabItem)]; }
        }
        public static object WayTabItem
        {
            get { return m_cachedResources[nameof(WayTabItem)]; }
        }
        public static object FlexaBlinkableTabItem
        {
            get { return m_cachedResources[nameof(FlexaBlinkableTabItem)]; }
        }
        #endregion

        #region Constructor

        static Resources()
        {
            // Rect takes x, y, width and height. This one spans x from 10 to 10 + 24990 = 25000
            // and y from -24 to -24 + 48 = 24, which puts it symmetric around zero on the vertical
            // axis.
            m_defaultMagnitudeBounding = new Rect(10, -24, 24990, 48);

            // Both static readonly fields can only be assigned here, and the instance exists only
            // to feed ToDictionary. A failure in InitializeComponent or ToDictionary surfaces as
            // TypeInitializationException on first use of any static member, and the same
            // exception repeats on every later use.
            m_cachedResources = new Resources().ToDictionary(true);
        }

        /// <summary>
        /// Private, so the static constructor is the only place in this class that creates an
        /// instance.
        /// </summary>
        private Resources()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles a click on a matrix detail button, and ignores any sender that is not a
        /// FrameworkElement.
        /// </summary>
        private void MatrixDetailButton_OnClick(object sender, RoutedEventArgs e)
        {
            var target = sender as FrameworkElement;
            if (target == null)
            {
                return;
            }

            // FirstOrDefault takes the first element FindUp yields whose DataContext is a
            // MatrixControlViewModel. If none matches, matrixControl is null.
            var matrixControl = target.FindUp<FrameworkElement>(x => x.DataContext is MatrixControlViewModel).FirstOrDefault();

            // matrixControl is passed on even when it is null, with the clicked element as the
            // first argument.
            FlexaGraphicsUtilities.SelectFlexaTab(target, matrixControl);
        }

        #endregion
    }
}
