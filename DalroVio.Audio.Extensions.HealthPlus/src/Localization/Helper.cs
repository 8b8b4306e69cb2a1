/*
 * Holds three localization sources, each built once when the class is first used and then exposed
 * through read-only properties. One reads the LocalizationTable of this library's own assembly.
 * The other two read the LocalizedImages and LocalizationTable of the running application, or of
 * the executing assembly while in design mode.
 */
using System.Reflection;
using DalroVio.Globalization;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.HealthPlus.Localization
{
	public static class Helper
	{
		/// <summary>
		/// typeof(Helper).Assembly always names this library, whatever application hosts it.
		/// </summary>
		private  readonly static LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
		public static LocalizationSource LocalizationSource=> m_LocalizationSource;
		/// <summary>
		/// Design mode is checked only once, at type initialization, so the assembly choice stays
		/// fixed for the process.
		/// </summary>
		private readonly static LocalizationSource m_ImagesLocalizationSource = new LocalizationSource((VisualTreeHelper.IsInDesignMode? Assembly.GetExecutingAssembly() : Assembly.GetEntryAssembly()).GetName().Name, "LocalizedImages");
		public static LocalizationSource ImagesLocalizationSource => m_ImagesLocalizationSource;
		private readonly static LocalizationSource m_ExecutingLocalizationSource = new LocalizationSource((VisualTreeHelper.IsInDesignMode ? Assembly.GetExecutingAssembly() : Assembly.GetEntryAssembly()).GetName().Name, "LocalizationTable");
		public static LocalizationSource ExecutingLocalizationSource => m_ExecutingLocalizationSource;
	}
}
