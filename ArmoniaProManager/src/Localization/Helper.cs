/*
 * Holds two shared localization sources keyed by this assembly's name: one for the
 * "LocalizationTable" text table and one for "LocalizedImages". Both are created once at type
 * initialization and exposed read-only for lookups.
 */
using DalroVio.IO;
using DalroVio.Globalization;
using DalroVio.Windows.Globalization;
using System.Windows;
using System.Windows.Threading;

namespace ArmoniaProManager.Localization
{
	public static class Helper
	{
		private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
		public static LocalizationSource LocalizationSource { get { return m_LocalizationSource; } }

		private static readonly LocalizationSource m_ImagesLocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizedImages");
		public static LocalizationSource ImagesLocalizationSource { get { return m_ImagesLocalizationSource; } }
   }
}
