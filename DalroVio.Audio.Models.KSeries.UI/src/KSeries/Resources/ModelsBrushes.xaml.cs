/*
 * Loads the ModelsBrushes XAML dictionary once into a static name-keyed cache, and BRUSH_KSeries
 * reads its entry from there. A missing key throws KeyNotFoundException when the property is read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.KSeries.Resources
{
    /// <summary>Interaction logic for ModelsBrushes.xaml</summary>
    public partial class ModelsBrushes : ResourceDictionary
    {
        private static readonly Dictionary<string, object> m_cachedResources;
        static ModelsBrushes()
        {
            m_cachedResources = new ModelsBrushes().ToDictionary(true);
        }

        private ModelsBrushes()
        {
            this.InitializeComponent();
        }

        public static object BRUSH_KSeries { get { return m_cachedResources["BRUSH_KSeries"]; } }
    }
}
