/*
 * Loads the OverlayStyles XAML dictionary once, in the static constructor, and flattens it into a
 * cache keyed by resource name. Each static property returns one style from that cache. The
 * constructor is private, so the static constructor creates the only instance. A key absent from
 * the XAML throws KeyNotFoundException when its property is read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.KSeries.KSeries.Resources
{
    /// <summary>Interaction logic for OverlayStyles.xaml</summary>
    public partial class OverlayStyles : ResourceDictionary
    {
        private static readonly Dictionary<string, object> m_cachedResources;
        static OverlayStyles()
        {
            m_cachedResources = new OverlayStyles().ToDictionary(true);
        }

        /// <summary>
        /// InitializeComponent fills this dictionary from its XAML before ToDictionary copies the
        /// entries.
        /// </summary>
        private OverlayStyles()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the cached object typed as object; callers cast it to the style they expect.
        /// </summary>
        public static object STYLE_InputRoutingOverlay { get { return m_cachedResources["STYLE_InputRoutingOverlay"]; } }

        public static object STYLE_OutputSettings { get { return m_cachedResources["STYLE_OutputSettings"]; } }

        public static object STYLE_MiscOverlay { get { return m_cachedResources["STYLE_MiscOverlay"]; } }

        public static object STYLE_KAESOPOverlay { get { return m_cachedResources["STYLE_KAESOPOverlay"]; } }

        public static object STYLE_BasePresetsOverlay { get { return m_cachedResources["STYLE_BasePresetsOverlay"]; } }
    }
}
