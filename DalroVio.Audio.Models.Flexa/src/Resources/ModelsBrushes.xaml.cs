/*
 * Loads the brush resource dictionary once, in the static constructor, into a key-to-object cache
 * that the static properties read by key.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Flexa.Resources
{
    public partial class ModelsBrushes : ResourceDictionary
    {
        #region Static Stuff

        private static readonly Dictionary<string, object> m_cachedResources;

        /// <summary>
        /// Each property indexes the cache, so a key absent from the dictionary throws
        /// KeyNotFoundException on access.
        /// </summary>
        public static object BRUSH_X4 => m_cachedResources["BRUSH_X4"];

        public static object BRUSH_X8 => m_cachedResources["BRUSH_X8"];

        public static object BRUSH_8CHGT_NEW => m_cachedResources["BRUSH_8CHGT_NEW"];

        public static object BRUSH_QuattroCanali_4804 => m_cachedResources["BRUSH_QuattroCanali_4804"];

        public static object BRUSH_DueCanali_0804 => m_cachedResources["BRUSH_DueCanali_0804"];

        public static object BRUSH_DueCanali_1604 => m_cachedResources["BRUSH_DueCanali_1604"];

        static ModelsBrushes()
        {
            m_cachedResources = new ModelsBrushes().ToDictionary(true);
        }
        #endregion

        /// <summary>
        /// Private, so the static constructor is the only place an instance is built.
        /// </summary>
        private ModelsBrushes()
        {
            InitializeComponent();
        }
    }
}
