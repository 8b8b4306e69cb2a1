/*
 * Loads the brushes declared in the companion XAML once and serves them through static properties.
 * The static constructor creates a private instance, whose constructor loads the XAML through
 * InitializeComponent, and copies its entries into a dictionary. Each property then looks up the
 * key equal to its own name.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Models.LSeries.Resources
{
    public partial class ModelsBrushes : ResourceDictionary
    {
        #region Fields

        /// <summary>
        /// Filled once by the static constructor and only read after that.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources;

        #endregion

        #region Constructors

        static ModelsBrushes()
        {
            m_cachedResources = new ModelsBrushes().ToDictionary(true);
        }
        /// <summary>
        /// Private, so the only instance is the one the static constructor creates.
        /// </summary>
        private ModelsBrushes()
        {
            InitializeComponent();
        }

        #endregion

        #region Helpers

        public static object BRUSH_LDSeries
        {
            get
            {
                // The key comes from nameof, so renaming the property without renaming the XAML
                // key makes this lookup throw KeyNotFoundException.
                return m_cachedResources[nameof(BRUSH_LDSeries)];
            }
        }
        public static object BRUSH_LQSeries
        {
            get
            {
                return m_cachedResources[nameof(BRUSH_LQSeries)];
            }
        }

        #endregion
    }
}
