/*
 * Exposes one shared LocalizationSource, built once from this assembly's name and a table named
 * "LocalizationTable", for the assembly's localized text.
 */
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Localization
{
	public static class Helper
	{
		private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
		public static LocalizationSource LocalizationSource => m_LocalizationSource;
	}
}
