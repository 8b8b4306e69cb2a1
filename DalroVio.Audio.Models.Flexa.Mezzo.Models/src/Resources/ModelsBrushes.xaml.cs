/*
 * Exposes brushes from the ModelsBrushes XAML dictionary as static properties. They are read from
 * a cache built once, when the type first initializes, by loading a private instance.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Resources
{
    using System.Collections.Generic;
    using System.Windows;

    using DalroVio.Windows.Extensions;

    public partial class ModelsBrushes : ResourceDictionary
    {
        /// <summary>
        /// Each getter indexes this cache by its own property name, so a key missing from the XAML
        /// throws KeyNotFoundException on access.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources = new ModelsBrushes().ToDictionary(true);

        public static object BRUSH_Mezzo { get => m_cachedResources[nameof(BRUSH_Mezzo)]; }

        public static object BRUSH_MezzoGrid { get => m_cachedResources[nameof(BRUSH_MezzoGrid)]; }

        private ModelsBrushes() => InitializeComponent();
    }
}
