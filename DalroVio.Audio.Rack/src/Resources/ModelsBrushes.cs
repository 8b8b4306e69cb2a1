/*
 * Loads this XAML resource dictionary once into a static key-to-object cache and exposes its entry
 * through a static property, so callers never need an instance.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Rack.Resources
{
    /// <summary>
    /// Interaction logic for ModelsBrushes.xaml
    /// </summary>
    public partial class ModelsBrushes : ResourceDictionary
    {
        private static readonly Dictionary<string, object> m_cachedResources;

        public static object BRUSH_DynamicRack
        {
            get
            {
                return m_cachedResources["BRUSH_DynamicRack"];
            }
        }

        static ModelsBrushes()
        {
            // Runs once, before the first static access; the private instance only feeds
            // ToDictionary and is not stored in a field.
            m_cachedResources = (new ModelsBrushes()).ToDictionary(true);
        }

        private ModelsBrushes()
        {
            InitializeComponent();
        }
    }
}
