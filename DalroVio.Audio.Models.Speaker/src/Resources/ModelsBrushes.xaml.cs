/*
 * Loads this XAML resource dictionary once and exposes its entries as static properties. The
 * static constructor caches one instance's entries by string key, and each property reads the
 * entry whose key matches its own name.
 */
using Caliburn.Micro;
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace DalroVio.Audio.Models.Speaker.Resources
{
    public partial class ModelsBrushes : ResourceDictionary
    {
        /// <summary>
        /// Runs before any property is first read, so the cache is always filled before a lookup.
        /// </summary>
        static ModelsBrushes()
        {
            var mine = new ModelsBrushes();
            m_cachedResources = mine.ToDictionary(true);
        }

        /// <summary>
        /// Private, so the static constructor's instance is the only one.
        /// </summary>
        private ModelsBrushes()
        {
            InitializeComponent();
        }

        private static readonly Dictionary<string, object> m_cachedResources;

        /// <summary>
        /// Inside a getter, GetCurrentMethod().Name is "get_BRUSH_Wedge", and Substring(4) strips
        /// "get_" to give the key "BRUSH_Wedge". A property whose key is absent throws
        /// KeyNotFoundException.
        /// </summary>
        public static object BRUSH_Wedge { get { return m_cachedResources[MethodBase.GetCurrentMethod().Name.Substring(4)]; } }
        public static object BRUSH_MediumLineArray { get { return m_cachedResources[MethodBase.GetCurrentMethod().Name.Substring(4)]; } }
        public static object BRUSH_SmallPointSource { get { return m_cachedResources[MethodBase.GetCurrentMethod().Name.Substring(4)]; } }
        public static object BRUSH_SubDouble15 { get { return m_cachedResources[MethodBase.GetCurrentMethod().Name.Substring(4)]; } }
        public static object BRUSH_SubSingle15 { get { return m_cachedResources[MethodBase.GetCurrentMethod().Name.Substring(4)]; } }
        public static object BRUSH_MediumSub { get { return m_cachedResources[MethodBase.GetCurrentMethod().Name.Substring(4)]; } }
        public static object BRUSH_CardioStack { get { return m_cachedResources[MethodBase.GetCurrentMethod().Name.Substring(4)]; } }
    }
}
