/*
 * Loads the brush resource dictionary once and exposes its entries as static properties.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DalroVio.Audio.Models.Flexa.TSeries.Resources
{
    public partial class ModelsBrushes : ResourceDictionary
    {
        /// <summary>
        /// Built once during type initialization, so every property reads the same snapshot of the
        /// loaded resources.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources = new ModelsBrushes().ToDictionary(true);
        /// <summary>
        /// The indexer throws KeyNotFoundException if the key is absent.
        /// </summary>
        public static object BRUSH_TSeries => m_cachedResources["BRUSH_TSeries"];
        public static object BRUSH_ttm => m_cachedResources["BRUSH_ttm"];

        /// <summary>
        /// Private, so only the static cache field creates an instance.
        /// </summary>
        private ModelsBrushes()
        {
            InitializeComponent();
        }
    }
}
