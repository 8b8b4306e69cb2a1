/*
 * Loads this brush dictionary once into a static name-keyed cache. BRUSH_OttoCanali reads the
 * entry whose key matches its own name, and throws KeyNotFoundException if the XAML defines no
 * such key.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali.Resources {
	public partial class ModelsBrushes : ResourceDictionary {
		#region Static Fields

		private static readonly Dictionary<string, object> m_cachedResources;

		#endregion

		#region Public Properties

		public static object BRUSH_OttoCanali => m_cachedResources[nameof(BRUSH_OttoCanali)];

		#endregion

		#region Constructors and Destructors

		static ModelsBrushes() {
			// A private instance exists only to fill the cache, so the dictionary is built once
			// per process.
			m_cachedResources = new ModelsBrushes().ToDictionary(true);
		}

		private ModelsBrushes() {
			InitializeComponent();
		}

		#endregion
	}
}
