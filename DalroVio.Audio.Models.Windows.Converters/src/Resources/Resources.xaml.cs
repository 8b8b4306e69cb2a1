/*
 * Loads the resource dictionary defined with this class once and copies its entries into a static
 * lookup. Each static property then returns one resource without the dictionary being merged
 * anywhere. Every property reads the cache with a fixed key string that must match the key in the
 * XAML. A key the dictionary lacks throws KeyNotFoundException when its property is read. The
 * private constructor means the only instance is the temporary one built to fill the cache.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Windows.Resources
{
    public partial class Resources
    {
        /// <summary>
        /// Filled once by the static constructor and never changed afterwards.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources;

        static Resources()
        {
            // This runs on first access to any static member. If loading the XAML fails, every
            // later access throws TypeInitializationException.
            m_cachedResources = new Resources().ToDictionary(true);
        }

        private Resources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Values come back as object, and callers cast them to the brush, array or style they
        /// expect.
        /// </summary>
        public static object BRUSH_Gears
        {
            get { return m_cachedResources["BRUSH_Gears"]; }
        }

        public static object ARRAY_BrushesInformation
        {
            get { return m_cachedResources["ARRAY_BrushesInformation"]; }
        }

        public static object ARRAY_BrushesWarning
        {
            get { return m_cachedResources["ARRAY_BrushesWarning"]; }
        }

        public static object ARRAY_BrushesProtection
        {
            get { return m_cachedResources["ARRAY_BrushesProtection"]; }
        }

        public static object ARRAY_BrushesTempProtection
        {
            get { return m_cachedResources["ARRAY_BrushesTempProtection"]; }
        }

        public static object ARRAY_TemperatureThresholds
        {
            get { return m_cachedResources["ARRAY_TemperatureThresholds"]; }
        }

        public static object ARRAY_GainReductionThresholds
        {
            get { return m_cachedResources["ARRAY_GainReductionThresholds"]; }
        }

        public static object ARRAY_RJ45LinkStateBrushes
        {
            get { return m_cachedResources["ARRAY_RJ45LinkStateBrushes"]; }
        }

        public static object BRUSH_Kaesop
        {
            get { return m_cachedResources["BRUSH_Kaesop"]; }
        }

        public static object BRUSH_Kdsp
        {
            get { return m_cachedResources["BRUSH_Kdsp"]; }
        }

        #region Static Resources

        /// <summary>
        /// The region grouping does not change the lookup: this reads the same cache as every other
        /// property.
        /// </summary>
        public static object DATA_Enumerator
        {
            get { return m_cachedResources["DATA_Enumerator"]; }
        }

        #endregion Static Resources

        #region Themed Resources

        public static object STYLE_RectangularLed
        {
            get { return m_cachedResources["STYLE_RectangularLed"]; }
        }
        #endregion Themed Resources
    }
}
