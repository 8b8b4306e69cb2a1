/*
 * Exposes entries of this XAML resource class as static properties, reading them from a dictionary
 * built once from a single private instance. The static constructor creates that instance, which
 * loads the markup through InitializeComponent, and caches its entries by key.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Controls.Resources
{
    public partial class OverlayStyles
    {

        //**********************************************************************
        // Private Fields
        //**********************************************************************
        #region [.private fields.]
        private static readonly Dictionary<string, object> m_cachedResources;
        #endregion
        //**********************************************************************
        // Public Properties
        //**********************************************************************
        #region [.public fields.]
        public static object STYLE_LimitersFrequencyShaping => m_cachedResources[nameof(STYLE_LimitersFrequencyShaping)];
        #endregion

        //**********************************************************************
        // Construction
        //**********************************************************************
        static OverlayStyles()
        {
            // Runs once, before the first property read; a name absent from the cached dictionary
            // makes the matching property throw KeyNotFoundException.
            m_cachedResources = new OverlayStyles().ToDictionary();
        }
        private OverlayStyles()
        {
            InitializeComponent();
        }
    }
}
