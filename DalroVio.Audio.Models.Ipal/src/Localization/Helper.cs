/*
 * Creates one LocalizationSource at type load, from this assembly's name and the name
 * LocalizationTable, and exposes it read-only.
 */
using DalroVio.Globalization;
using System.Reflection;

namespace DalroVio.Audio.Models.Ipal.Localization
{
	public static class Helper
	{
		private static readonly LocalizationSource m_LocalizationSource =
			new LocalizationSource(typeof(Helper).Assembly.GetName().Name, nameof(LocalizationTable));

		public static LocalizationSource LocalizationSource => m_LocalizationSource;
	}
}
