/*
 * Loads the resource dictionary once, in the static constructor, and copies its entries into a
 * keyed cache. Each public static property then looks up one entry by a fixed key string. The
 * private constructor allows no instance outside this class.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Controls.Resources
{
	/// <summary>
	/// Interaction logic for Resources.xaml
	/// </summary>
	public partial class Resources : ResourceDictionary
	{
		#region PUBLIC MEMBERS
		
		/// <summary>
		/// For fader we have fixed dimensions
		/// </summary>
		public const double FADER_THUMB_WIDTH = 32;
		/// <summary>
		/// Constants are compiled into the code that uses them, so reading them does not run the
		/// static constructor or load the dictionary.
		/// </summary>
		public const double FADER_THUMB_HEIGHT = 80;
		
		/// <summary>
		/// Each key string must match a resource key in the loaded dictionary exactly; a key that
		/// is absent makes the Dictionary indexer throw KeyNotFoundException on access.
		/// </summary>
		public static object BRUSH_EqualizerGridBrush { get { return m_cachedResources["BRUSH_EqualizerGridBrush"]; } }
		public static object TransparentListItem { get { return m_cachedResources["TransparentListItem"]; } }
		public static object ColorSeparatorLine { get { return m_cachedResources["ColorSeparatorLine"]; } }
		
		public static object ColorBackgroundFilterSettings { get { return m_cachedResources["ColorBackgroundFilterSettings"]; } }

		public static object BRUSH_Power { get { return m_cachedResources["BRUSH_Power"]; } }
		public static object BRUSH_PowerOn { get { return m_cachedResources["BRUSH_PowerOn"]; } }
		public static object TransparentComboBox { get { return m_cachedResources["TransparentComboBox"]; } }
		public static object TransparentListBoxItem { get { return m_cachedResources["TransparentListBoxItem"]; } }
		public static object SliderRepeatButtonStyle { get { return m_cachedResources["SliderRepeatButtonStyle"]; } }
		public static object TransparentSlider { get { return m_cachedResources["TransparentSlider"]; } }
		public static object ArmoniaSourceSlider { get { return m_cachedResources["ArmoniaSourceSlider"]; } }
		public static object OpacitySlider { get { return m_cachedResources["OpacitySlider"]; } }
		public static object EyeThumbStyle { get { return m_cachedResources["EyeThumbStyle"]; } }
		public static object EyeSlider { get { return m_cachedResources["EyeSlider"]; } }
		
		public static object CropThumbTemplate { get { return m_cachedResources["CropThumbTemplate"]; } }
		public static object CropSliderTemplate { get { return m_cachedResources["CropSliderTemplate"]; } }
		public static object CropLogSliderTemplate { get { return m_cachedResources["CropLogSliderTemplate"]; } }

		public static object StlBtnMenuItems { get { return m_cachedResources["StlBtnMenuItems"]; } }
		public static object StlBurgerMenuFlatButton { get { return m_cachedResources["StlBurgerMenuFlatButton"]; } }
		
		public static object STYLE_Filters_TransparentListBoxItem { get { return m_cachedResources["STYLE_Filters_TransparentListBoxItem"]; } }

		public static object GridHeaderCellControlStyle { get { return m_cachedResources["GridHeaderCellControlStyle"]; } }
		public static object AlternateRowBackground { get { return m_cachedResources["AlternateRowBackground"]; } }
		public static object AlternateRow { get { return m_cachedResources["AlternateRow"]; } }
		public static object CellStyle { get { return m_cachedResources["CellStyle"]; } }
		public static object GeneralCellStyleBackground { get { return m_cachedResources["GeneralCellStyleBackground"]; } }
		public static object GeneralCellStyle { get { return m_cachedResources["GeneralCellStyle"]; } }
		public static object BlackBackgroundColor { get { return m_cachedResources["BlackBackgroundColor"]; } }

		public static object FilterRowCellStyleLess { get { return m_cachedResources["FilterRowCellStyleLess"]; } }
		public static object DisabledFilterRowCellStyleLess { get { return m_cachedResources["DisabledFilterRowCellStyleLess"]; } }
		#endregion

		#region PRIVATE MEMBERS
		/// <summary>
		/// Cached resources from the resource dictionary
		/// </summary>
		private static readonly Dictionary<string, object> m_cachedResources;
		#endregion

		/// <summary>
		/// Runs once, before the first use of any cached property. If loading throws here, the
		/// runtime raises TypeInitializationException, and every later access to the type fails the
		/// same way.
		/// </summary>
		static Resources()
		{
			// Initialize cached resources
			m_cachedResources = new Resources().ToDictionary(true);
		}

		/// <summary>
		/// InitializeComponent loads the markup resources into this instance before it is copied
		/// into the cache.
		/// </summary>
		private Resources()
		{
			// Load resources
			InitializeComponent();
		}
	}
}
