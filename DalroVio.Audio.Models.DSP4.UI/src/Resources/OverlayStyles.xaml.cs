/*
 * Loads the overlay style dictionary once into a static key-to-object cache and exposes each
 * overlay style as a static property. Code can then fetch a style directly without a resource
 * lookup through the element tree.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Models.DSP4.UI.Resources
{
    /// <summary>
    /// Interaction logic for OverlayStyles.xaml
    /// </summary>
    public partial class OverlayStyles : ResourceDictionary
    {
        #region STATIC FIELDS
        /// <summary>
        /// This static initializer builds the dictionary once through the private constructor, so
        /// the XAML is parsed only one time however many styles are read.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources
            = new OverlayStyles().ToDictionary(true);

        /// <summary>
        /// Every accessor indexes the shared cache. A key missing from the XAML throws
        /// KeyNotFoundException when the property is read, not at load time.
        /// </summary>
        public static object STYLE_PreOutputCustomFIROverlay
            => m_cachedResources["STYLE_PreOutputCustomFIROverlay"];

        public static object STYLE_CustomFIROverlay
            => m_cachedResources["STYLE_CustomFIROverlay"];

        public static object STYLE_InputRoutingOverlay
            => m_cachedResources["STYLE_InputRoutingOverlay"];

        public static object STYLE_LimitersOverlay
            => m_cachedResources["STYLE_LimitersOverlay"];

        public static object STYLE_EthernetOverlay
            => m_cachedResources["STYLE_EthernetOverlay"];

        public static object STYLE_DampingOverlay
            => m_cachedResources["STYLE_DampingOverlay"];

        public static object STYLE_BasePresetsOverlay
            => m_cachedResources["STYLE_BasePresetsOverlay"];

        public static object STYLE_AddressingOverlay
            => m_cachedResources["STYLE_AddressingOverlay"];

        #endregion

        private OverlayStyles()
        {
            InitializeComponent();
        }
    }
}
