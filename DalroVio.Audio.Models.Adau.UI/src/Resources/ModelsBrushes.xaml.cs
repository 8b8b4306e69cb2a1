using System;
using System.Collections.Generic;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Adau.UI.Resources
{
    /// <summary>
    /// Represents the model's brushes.
    /// </summary>
    public partial class ModelsBrushes
    {
        #region Fields

        /// <summary>
        /// Cached resources.
        /// </summary>
        private static readonly Dictionary<String, Object> m_cachedResources;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the small fill adauBased background brush.
        /// </summary>
        public static Object BRUSH_SmallFillAdauBased2Ways => m_cachedResources[nameof(BRUSH_SmallFillAdauBased2Ways)];

        /// <summary>
        /// Gets the M-Drive brush.
        /// </summary>
        public static Object BRUSH_MDrive => m_cachedResources[nameof(BRUSH_MDrive)];

        /// <summary>
        /// Gets the Sub18 double IPAL brush.
        /// </summary>
        public static Object BRUSH_Sub18DoubleIPAL=> m_cachedResources[nameof(BRUSH_Sub18DoubleIPAL)];

        #endregion

        #region Initialization

        /// <summary>
        /// Initialize the <see cref="ModelsBrushes"/> class.
        /// </summary>
        static ModelsBrushes()
        {
            // The XAML is loaded once on first access to the type; each property name must match
            // an x:Key in the XAML, or that getter throws KeyNotFoundException.
            m_cachedResources = new ModelsBrushes().ToDictionary(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelsBrushes"/> class.
        /// </summary>
        private ModelsBrushes()
        {
            InitializeComponent();
        }

        #endregion
    }
}
