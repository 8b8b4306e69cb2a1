/*
 * Loads the XAML resource dictionary once, turns it into a string-keyed cache, and serves three
 * brush entries as static properties that look themselves up by name.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.DSP4.Resources
{
    /// <summary>
    /// Interaction logic for ModelsBrushes.xaml
    /// </summary>
    public partial class ModelsBrushes : ResourceDictionary
    {
        private static readonly Dictionary<string, object> m_cachedResources;

        /// <summary>
        /// Runs once before the first property read, so each property sees a filled cache; the
        /// instance made here only feeds it.
        /// </summary>
        static ModelsBrushes()
        {
            m_cachedResources = new ModelsBrushes().ToDictionary(true);
        }

        private ModelsBrushes()
        {
            InitializeComponent();
        }

        public static object BRUSH_DSP4 => m_cachedResources[nameof(BRUSH_DSP4)];
        public static object BRUSH_Sub18DoubleIPAL => m_cachedResources[nameof(BRUSH_Sub18DoubleIPAL)];
        public static object BRUSH_MDrive => m_cachedResources[nameof(BRUSH_MDrive)];
    }
}
