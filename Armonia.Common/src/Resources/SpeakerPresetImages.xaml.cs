using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;

using DalroVio.Windows;
using DalroVio.Windows.Extensions;

namespace Armonia.Common.Resources
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "We shall to refactor this class.")]
    public partial class SpeakerPresetImages : ResourceDictionary
    {
        /// <summary>
		/// Keeps cache to the static resources.
		/// </summary>
		private static readonly Dictionary<string, Object> m_cachedResources;

        /// <summary>
        /// Each getter reads from the cache built once by the static constructor, so every caller
        /// shares the same resource instance.
        /// </summary>
        public static Object IMAGE_PRESET_TYPE_0
        {
            get { return GetResource("IMAGE_PRESET_TYPE_0"); }
        }

        public static Object IMAGE_PRESET_TYPE_1
        {
            get { return GetResource("IMAGE_PRESET_TYPE_1"); }
        }

        public static Object IMAGE_PRESET_TYPE_2
        {
            get { return GetResource("IMAGE_PRESET_TYPE_2"); }
        }

        public static Object IMAGE_PRESET_TYPE_N1
        {
            // The resource key contains a minus sign, which is not allowed in a property name, so
            // the property uses the N prefix; keep the key string in step with the XAML key.
            get { return GetResource("IMAGE_PRESET_TYPE_-1"); }
        }

        public static Object IMAGE_PRESET_TYPE_N2
        {
            get { return GetResource("IMAGE_PRESET_TYPE_-2"); }
        }

        public static Object RedMismatch
        {
            get { return GetResource("RedMismatch"); }
        }

        public static Object DropShadowEffectMismatch
        {
            get { return GetResource("DropShadowEffectMismatch"); }
        }

        public static Object BorderMismatchStl
        {
            get { return GetResource("BorderMismatchStl"); }
        }

        public static Object PresetTypeIcon
        {
            get { return GetResource("PresetTypeIcon"); }
        }

        public static Object BRUSH_Magnet
        {
            get { return GetResource("BRUSH_Magnet"); }
        }

        public static Object stlBtnShadowFocus
        {
            get { return GetResource("stlBtnShadowFocus"); }
        }

        /// <summary>
		/// Initializes the <see cref="SpeakerPresetImages"/> class.
		/// </summary>
		static SpeakerPresetImages()
        {
            // Create the new instance of the resources.
            var rs = new SpeakerPresetImages();

            // Saves the cached resources.
            m_cachedResources = rs.ToDictionary(true);
        }

        /// <summary>
		/// Gets the resource with the specified key.
		/// </summary>
		/// <param name="key">The key of the resource you'd like to obtain.</param>
		/// <returns>The resource associated with the key, if any.</returns>
		public static Object GetResource(String key)
        {
            // The null-conditional only guards against the cache itself being null, as when the
            // static constructor has not finished; once it exists, an unknown key throws
            // KeyNotFoundException rather than returning null.
            return m_cachedResources?[key];
        }

        /// <summary>
		///  Initializes a new instance of the <see cref="SpeakerPresetImages" /> class.
		/// </summary>
		private SpeakerPresetImages()
        {
            // Loads the XAML dictionary; the private constructor means this runs only once, when
            // the static constructor fills the cache.
            this.InitializeComponent();
        }
    }
}
