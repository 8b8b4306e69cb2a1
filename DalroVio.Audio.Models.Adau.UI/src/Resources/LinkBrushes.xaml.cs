using System;
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Adau.UI.Resources
{
    /// <summary>
    /// Interaction logic for LinkBrushes.xaml
    /// </summary>
    public partial class LinkBrushes
    {
        #region Fields

        /// <summary>
        /// Cached resources.
        /// </summary>
        private static readonly Dictionary<String, Object> m_cachedResources;

        #endregion

        #region Properties
        /// <summary>
        /// Link active, level 0.
        /// </summary>
        public static Object LinkActive_0 => m_cachedResources[nameof(LinkActive_0)];

        /// <summary>
        /// Link active, level 1.
        /// </summary>
        public static Object LinkActive_1 => m_cachedResources[nameof(LinkActive_1)];

        /// <summary>
        /// Link active, level 2.
        /// </summary>
        public static Object LinkActive_2 => m_cachedResources[nameof(LinkActive_2)];

        /// <summary>
        /// Link active, level 3.
        /// </summary>
        public static Object LinkActive_3 => m_cachedResources[nameof(LinkActive_3)];

        /// <summary>
        /// Link unactive, level 0.
        /// </summary>
        public static Object LinkUnactive_0 => m_cachedResources[nameof(LinkUnactive_0)];

        /// <summary>
        /// Link unactive, level 1.
        /// </summary>
        public static Object LinkUnactive_1 => m_cachedResources[nameof(LinkUnactive_1)];

        /// <summary>
        /// Link unactive, level 2.
        /// </summary>
        public static Object LinkUnactive_2 => m_cachedResources[nameof(LinkUnactive_2)];

        /// <summary>
        /// Link unactive, level 3.
        /// </summary>
        public static Object LinkUnactive_3 => m_cachedResources[nameof(LinkUnactive_3)];

        #endregion

        #region Initialization
        /// <summary>
        /// Initialize the <see cref="LinkBrushes"/> class.
        /// </summary>
        static LinkBrushes()
        {
            // A throwaway instance is built once so that InitializeComponent loads the XAML; its
            // entries are copied into the cache, and every property reads from that copy.
            m_cachedResources = new LinkBrushes().ToDictionary(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkBrushes"/> class.
        /// </summary>
        private LinkBrushes()
        {
            // The constructor is private, so the static constructor is the only place an instance
            // is created.
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Try to get the requested resource.
        /// </summary>
        /// <param name="resourceKey">The resource's key.</param>
        /// <returns>The found resource if found, else <see langword="null"/>.</returns>
        public static Object TryGetResource(String resourceKey)
        {
            // Unlike the properties, which throw KeyNotFoundException for a missing key, this
            // lookup returns null. A null key still throws ArgumentNullException from ContainsKey.
            if (m_cachedResources.ContainsKey(resourceKey))
            {
                return m_cachedResources[resourceKey];
            }
            return null;
        }

        #endregion
    }
}
