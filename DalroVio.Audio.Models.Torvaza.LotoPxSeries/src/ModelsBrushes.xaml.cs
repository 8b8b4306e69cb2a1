/*
 * Exposes XAML-loaded resources through static properties, reading from a dictionary built once
 * from a private instance before first static use.
 */
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Models.Torvaza.LotoPxSeries.Resources
{
    public partial class ModelsBrushes
    {
        private static readonly Dictionary<string, object> m_cachedResources;

        public static object BRUSH_LotoPxSeries
        {
            // A missing key makes the Dictionary indexer throw KeyNotFoundException.
            get { return m_cachedResources[nameof(BRUSH_LotoPxSeries)]; }
        }

        static ModelsBrushes()
        {
            m_cachedResources = new ModelsBrushes().ToDictionary(true);
        }

        private ModelsBrushes()
        {
            InitializeComponent();
        }
    }
}
