using System;
using System.Collections.Generic;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Adau.UI.Resources
{
    /// <summary>
    /// Represents the module resources.
    /// </summary>
    public partial class Resources
    {
        #region Fields

        /// <summary>
        /// Cached resources.
        /// </summary>
        private static readonly Dictionary<String, Object> m_cachedResources;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the array of double with the Adau impedance thresholds.
        /// </summary>
        public static Object ARRAY_AdauImpedanceThresholds => m_cachedResources[nameof(ARRAY_AdauImpedanceThresholds)];

        /// <summary>
        /// Gets the load impedance data.
        /// </summary>
        public static Object DATA_AdauLoadImpedance => m_cachedResources[nameof(DATA_AdauLoadImpedance)];

        /// <summary>
        /// Gets the reference load impedance data.
        /// </summary>
        public static Object DATA_AdauReferenceLoadImpedance => m_cachedResources[nameof(DATA_AdauReferenceLoadImpedance)];

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the <see cref="Resources"/> class.
        /// </summary>
        static Resources()
        {
            // Loaded once on first access to the type; property names must match the XAML keys,
            // and values come back typed as Object, so callers cast them.
            m_cachedResources = new Resources().ToDictionary(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Resources"/> class.
        /// </summary>
        private Resources()
        {
            InitializeComponent();
        }

        #endregion
    }
}
