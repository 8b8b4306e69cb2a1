using System;
using System.Collections.Generic;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Adau.UI.Resources
{
    /// <summary>
    /// Represents the audio overlay styles.
    /// </summary>
    public partial class OverlayStyles
    {
        #region Fields

        /// <summary>
        /// Cached resources.
        /// </summary>
        private static readonly Dictionary<String, Object> m_cachedResources;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the style for the limiters overlay.
        /// </summary>
        public static Object STYLE_LimitersOverlay => m_cachedResources[nameof(STYLE_LimitersOverlay)];

        /// <summary>
        /// Gets the style for the preset overlay.
        /// </summary>
        public static Object STYLE_PresetsOverlay => m_cachedResources[nameof(STYLE_PresetsOverlay)];

        /// <summary>
        /// Gets the style for the input routing overlay.
        /// </summary>
        public static Object STYLE_InputRoutingOverlay => m_cachedResources[nameof(STYLE_InputRoutingOverlay)];

        /// <summary>
        /// Gets the style for the pt detect input overlay.
        /// </summary>
        public static Object STYLE_PtDetectInput => m_cachedResources[nameof(STYLE_PtDetectInput)];

        /// <summary>
        /// Gets the style for the pt detect output overlay.
        /// </summary>
        public static Object STYLE_PtDetectOutput => m_cachedResources[nameof(STYLE_PtDetectOutput)];

        /// <summary>
        /// Gets the style for the load monitor output overlay.
        /// </summary>
        public static Object STYLE_LoadMonitor => m_cachedResources[nameof(STYLE_LoadMonitor)];

        /// <summary>
        /// Gets the style for the pt generator overlay.
        /// </summary>
        public static Object STYLE_PtGenerator => m_cachedResources[nameof(STYLE_PtGenerator)];

        /// <summary>
        /// Gets the style for the damping overlay.
        /// </summary>
        public static Object STYLE_DampingOverlay => m_cachedResources[nameof(STYLE_DampingOverlay)];

        /// <summary>
        /// Gets the style for the network overlay.
        /// </summary>
        public static Object STYLE_NetworkOverlay => m_cachedResources[nameof(STYLE_NetworkOverlay)];

        #endregion

        #region Initialization

        /// <summary>
        /// Initialize the <see cref="OverlayStyles"/> class.
        /// </summary>
        static OverlayStyles()
        {
            // One instance is created on first use to load the XAML, and its entries are cached.
            // Every STYLE_ property reads the cache by its own name, so renaming a property
            // without renaming its x:Key makes that getter throw KeyNotFoundException.
            m_cachedResources = new OverlayStyles().ToDictionary(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayStyles"/> class.
        /// </summary>
        private OverlayStyles()
        {
            InitializeComponent();
        }

        #endregion
    }
}
