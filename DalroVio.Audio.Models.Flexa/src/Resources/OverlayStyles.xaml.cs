/*
 * Exposes named resources from the OverlayStyles XAML markup as static properties, and holds two
 * event handlers for a speaker details overlay. A static constructor builds one private instance,
 * whose constructor loads the markup through InitializeComponent. It then turns that instance into
 * a name-keyed dictionary, and every property reads from it under its own name. The closing
 * handler blocks the close with an error message while any of the parent speaker's three default
 * curves is blank. The unloaded handler closes an OverlayWindow once it is unloaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Controls;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Flexa.Resources
{
    public partial class OverlayStyles
    {
        #region Fields

        /// <summary>
        /// Filled once by the static constructor and never written afterwards. Keys are resource
        /// names, and each property below looks itself up with nameof. Renaming a property without
        /// renaming the matching key makes its getter throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<String, object> m_cachedResources;

        #endregion

        #region Properties

        /// <summary>
        /// Each getter does a dictionary lookup on every read, so repeated reads return the same
        /// stored object for that key. The result is typed as object, and callers must cast it to
        /// the resource's real type.
        /// </summary>
        public static object STYLE_LimitersDynamicEq
        {
            get { return m_cachedResources[nameof(STYLE_LimitersDynamicEq)]; }
        }

        public static object STYLE_SpeakerNotesOverlay
        {
            get { return m_cachedResources[nameof(STYLE_SpeakerNotesOverlay)]; }
        }

        public static object STYLE_SingleInputSourceOverlay
        {
            get { return m_cachedResources[nameof(STYLE_SingleInputSourceOverlay)]; }
        }

        public static object STYLE_SpeakerDetailsConfigOverlay
        {
            get { return m_cachedResources[nameof(STYLE_SpeakerDetailsConfigOverlay)]; }
        }

        public static object STYLE_ActiveSpeakerDetailsConfigOverlay
        {
            get { return m_cachedResources[nameof(STYLE_ActiveSpeakerDetailsConfigOverlay)]; }
        }

        public static object STYLE_WayDetailsConfigOverlay
        {
            get { return m_cachedResources[nameof(STYLE_WayDetailsConfigOverlay)]; }
        }

        public static object STYLE_SpeakerPresetCustomLoadOverlay
        {
            get { return m_cachedResources[nameof(STYLE_SpeakerPresetCustomLoadOverlay)]; }
        }

        public static object STYLE_ViewModelOverlay
        {
            get { return m_cachedResources[nameof(STYLE_ViewModelOverlay)]; }
        }

        public static object STYLE_ViewModelOverlayNoOverlay
        {
            get { return m_cachedResources[nameof(STYLE_ViewModelOverlayNoOverlay)]; }
        }

        public static object STYLE_ParentViewModelOverlay
        {
            get { return m_cachedResources[nameof(STYLE_ParentViewModelOverlay)]; }
        }

        public static object STYLE_WholeInputProcessingOverlay
        {
            get { return m_cachedResources[nameof(STYLE_WholeInputProcessingOverlay)]; }
        }

        public static object STYLE_WholePreOutputProcessingOverlay
        {
            get { return m_cachedResources[nameof(STYLE_WholePreOutputProcessingOverlay)]; }
        }

        public static object STYLE_PreMatrixOverlay
        {
            get { return m_cachedResources[nameof(STYLE_PreMatrixOverlay)]; }
        }

        public static object STYLE_MatrixOverlay
        {
            get { return m_cachedResources[nameof(STYLE_MatrixOverlay)]; }
        }

        public static object STYLE_InternalRoutingOverlay
        {
            get { return m_cachedResources[nameof(STYLE_InternalRoutingOverlay)]; }
        }

        public static object STYLE_OutputProcessingOverlay
        {
            get { return m_cachedResources[nameof(STYLE_OutputProcessingOverlay)]; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first access to any static member. The instance is created only to
        /// feed ToDictionary and is not kept in a field. If InitializeComponent or ToDictionary
        /// throws here, the runtime raises TypeInitializationException, and every later access to
        /// the class fails the same way.
        /// </summary>
        static OverlayStyles()
        {
            m_cachedResources = new OverlayStyles().ToDictionary(true);
        }

        /// <summary>
        /// Private, so instances can only be made inside this class, and the static constructor is
        /// the one place here that does so.
        /// </summary>
        private OverlayStyles()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Vetoes closing while the parent speaker of the WayConfiguration in the sender's data
        /// context has a blank DefaultCurve in CategoryA, CategoryB or CategoryC. If the sender is
        /// not a FrameworkElement, its data context is not a WayConfiguration, or the way has no
        /// parent, the method returns and the close goes ahead.
        /// </summary>
        private void SpeakerDetailsControl_OnClosing(object sender, CancelEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }

            var way = element.DataContext as WayConfiguration;
            if (way == null)
            {
                return;
            }

            var speaker = way.Parent;
            if (speaker == null)
            {
                return;
            }

            // All three curves must be non-blank to let the close through. For example, if
            // CategoryB.DefaultCurve is "  ", IsNullOrWhiteSpace returns true, this check fails,
            // and the error path below runs.
            if (!string.IsNullOrWhiteSpace(speaker.CategoryA.DefaultCurve) &&
                !string.IsNullOrWhiteSpace(speaker.CategoryB.DefaultCurve) &&
                !string.IsNullOrWhiteSpace(speaker.CategoryC.DefaultCurve))
            {
                return;
            }

            var message = LocalizationManager.GetResource<string>(TextKeys.Instance.InvalidDefaultCurveErrorMessage);
            // The Error key is read through the AudioCommonTextKeys type of the same TextKeys
            // instance. The message key, by contrast, is taken from TextKeys directly.
            var caption = LocalizationManager.GetResource<string>(((AudioCommonTextKeys)TextKeys.Instance).Error);

            IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null);

            // Setting Cancel after the message box is dismissed keeps the overlay open.
            e.Cancel = true;
        }

        /// <summary>
        /// Closes the overlay when it is unloaded, and ignores any sender that is not an
        /// OverlayWindow.
        /// </summary>
        private void SpeakerDetailsControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            var overlay = sender as OverlayWindow;
            if (overlay == null)
            {
                return;
            }

            overlay.Close(true);
        }

        #endregion
    }
}
