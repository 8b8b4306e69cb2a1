/*
 * Builds one instance of this XAML resource dictionary, copies its entries into a static cache
 * through ToDictionary, and serves each entry through a static read-only property keyed by the
 * same string. The static constructor fills the cache before any property is read, so no explicit
 * setup call is needed.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Rack.Resources
{
    /// <summary>
    /// Interaction logic for Resources.xaml
    /// </summary>
    public partial class Resources : ResourceDictionary
    {
        /// <summary>
        /// Shared by every property; filled once by the static constructor and only read
        /// afterwards.
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources;

        public static object RightWheel
        {
            get
            {
                // Each getter indexes the dictionary directly, so a key missing from the XAML
                // makes it throw KeyNotFoundException.
                return m_cachedResources["RightWheel"];
            }
        }

        public static object LeftWheel
        {
            get
            {
                return m_cachedResources["LeftWheel"];
            }
        }

        public static object RackBorderBrush
        {
            get
            {
                return m_cachedResources["RackBorderBrush"];
            }
        }

        public static object ArrowRight
        {
            get
            {
                return m_cachedResources["ArrowRight"];
            }
        }

        public static object ArrowLeft
        {
            get
            {
                return m_cachedResources["ArrowLeft"];
            }
        }

        public static object ButtonOnlyScrollViewer
        {
            get
            {
                return m_cachedResources["ButtonOnlyScrollViewer"];
            }
        }

        static Resources()
        {
            // The language runs this once per application domain, before the first property
            // access.
            m_cachedResources = (new Resources()).ToDictionary(true);
        }

        /// <summary>
        /// Private, so this class is used only through its static properties.
        /// </summary>
        private Resources()
        {
            InitializeComponent();
        }
    }
}
