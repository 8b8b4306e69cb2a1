/*
 * Holds the localization source for this assembly, built once from the assembly's simple name and
 * the LocalizationTable name.
 */
namespace DalroVio.Audio.Features.PresetManagement.Localization
{
	using DalroVio.Globalization;

	public static class Helper
	{
		#region Fields

		private static readonly LocalizationSource m_LocalizationSource
			= new LocalizationSource(typeof(Helper).Assembly.GetName().Name,
				nameof(LocalizationTable));

		#endregion

		#region Properties

		public static LocalizationSource LocalizationSource => m_LocalizationSource;

		#endregion
	}
}
