/*
 * Loads the brush resource dictionary once into a static key-to-object cache. It exposes selected
 * brushes as static properties for code that reads them outside XAML resource lookup.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Models.DSP4.UI.Resources
{
    /// <summary>
    /// Interaction logic for ModelsBrushes.xaml
    /// </summary>
    public partial class ModelsBrushes : ResourceDictionary
    {
        #region STATIC FIELDS
        /// <summary>
        /// This static initializer builds the dictionary through the private constructor. Each
        /// property below indexes this cache by key, so a key absent from the XAML throws
        /// KeyNotFoundException on access.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources
            = new ModelsBrushes().ToDictionary(true);

        public static object BRUSH_DSP4
            => m_cachedResources["BRUSH_DSP4"];

        public static object BRUSH_Sub18DoubleIPAL
            => m_cachedResources["BRUSH_Sub18DoubleIPAL"];

        public static object BRUSH_MDrive
            => m_cachedResources["BRUSH_MDrive"];
        #endregion

        private ModelsBrushes()
        {
            InitializeComponent();
        }
    }
}
