/*
 * Builds one private instance of the compiled resource dictionary in the static constructor and
 * caches its entries in a name-keyed map. The static properties look entries up by their own
 * names, so a name with no matching resource key throws KeyNotFoundException when read.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Adau.UI.MSeries.Resources {
	public partial class ModelsBrushes : ResourceDictionary {
		#region Static Fields

		private static readonly Dictionary<string, object> m_cachedResources;

		#endregion

		#region Public Properties

		public static object BRUSH_MSeriesD => m_cachedResources[nameof(BRUSH_MSeriesD)];

		public static object BRUSH_MSeriesQ => m_cachedResources[nameof(BRUSH_MSeriesQ)];

		#endregion

		#region Constructors and Destructors

		static ModelsBrushes() {
			// This runs once per process, before the first property read, so every read shares the
			// same cached objects.
			m_cachedResources = new ModelsBrushes().ToDictionary(true);
		}

		private ModelsBrushes() {
			InitializeComponent();
		}

		#endregion
	}
}
