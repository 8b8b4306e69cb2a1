/*
 * A XAML resource dictionary whose resources are loaded once into a static cache keyed by resource
 * name. The static constructor builds one instance and turns it into a dictionary. Each static
 * property looks up its own name through nameof, so each property name must match a resource key.
 * A missing key makes the dictionary indexer throw KeyNotFoundException.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Windows
{
	public partial class SpeakerModelsBrushes : ResourceDictionary
	{
		#region Static

		private static readonly Dictionary<string, object> m_cachedResources;

		public static object BRUSH_Wedge => m_cachedResources[nameof(BRUSH_Wedge)];

		public static object BRUSH_MediumLineArray => m_cachedResources[nameof(BRUSH_MediumLineArray)];

		public static object BRUSH_SmallPointSource => m_cachedResources[nameof(BRUSH_SmallPointSource)];

		public static object BRUSH_SubDouble15 => m_cachedResources[nameof(BRUSH_SubDouble15)];

		public static object BRUSH_SubSingle15 => m_cachedResources[nameof(BRUSH_SubSingle15)];

		public static object BRUSH_MediumSub => m_cachedResources[nameof(BRUSH_MediumSub)];

		public static object BRUSH_CardioStack => m_cachedResources[nameof(BRUSH_CardioStack)];

		public static object BRUSH_Column => m_cachedResources[nameof(BRUSH_Column)];

		public static object BRUSH_Mover => m_cachedResources[nameof(BRUSH_Mover)];

		public static object BRUSH_Ceiling => m_cachedResources[nameof(BRUSH_Ceiling)];

		public static object BRUSH_CeilingCollapsed => m_cachedResources[nameof(BRUSH_CeilingCollapsed)];

		static SpeakerModelsBrushes()
		{
			// Runs once, on the first use of any static member, so every property returns the same
			// cached object.
			m_cachedResources = new SpeakerModelsBrushes().ToDictionary(true);
		}

		#endregion Static

		/// <summary>
		/// Private, so only the static constructor creates an instance.
		/// </summary>
		SpeakerModelsBrushes()
		{
			InitializeComponent();
		}
	}
}
