/*
 * Builds one instance of the overlay XAML dictionary in the static constructor and converts it
 * into a string-keyed cache. Eight static style properties then read from that cache, each using
 * its own name as the key.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.DSP4.Resources
{
    /// <summary>
    /// Interaction logic for OverlayStyles.xaml
    /// </summary>
    public partial class OverlayStyles : ResourceDictionary
    {
        private static readonly Dictionary<string, object> m_cachedResources;

        static OverlayStyles()
        {
            m_cachedResources = new OverlayStyles().ToDictionary(true);
        }

        /// <summary>
        /// Private, so only the static constructor creates an instance; InitializeComponent loads
        /// the XAML entries the cache is built from.
        /// </summary>
        private OverlayStyles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// nameof keeps each key equal to the property name, so renaming a property without
        /// renaming the matching entry makes the Dictionary indexer throw KeyNotFoundException on
        /// read.
        /// </summary>
        public static object STYLE_PreOutputCustomFIROverlay => m_cachedResources[nameof(STYLE_PreOutputCustomFIROverlay)];
        public static object STYLE_CustomFIROverlay => m_cachedResources[nameof(STYLE_CustomFIROverlay)];
        public static object STYLE_InputRoutingOverlay => m_cachedResources[nameof(STYLE_InputRoutingOverlay)];
        public static object STYLE_LimitersOverlay => m_cachedResources[nameof(STYLE_LimitersOverlay)];
        public static object STYLE_EthernetOverlay => m_cachedResources[nameof(STYLE_EthernetOverlay)];
        public static object STYLE_DampingOverlay => m_cachedResources[nameof(STYLE_DampingOverlay)];
        public static object STYLE_BasePresetsOverlay => m_cachedResources[nameof(STYLE_BasePresetsOverlay)];
        public static object STYLE_AddressingOverlay => m_cachedResources[nameof(STYLE_AddressingOverlay)];
    }
}
