/*
 * Holds fixed localization key strings as static expression-bodied properties; each getter returns
 * the same literal and keeps no state.
 */
namespace Armonia.LegacyImporter.Localization
{
	public static class TextKeys
	{
		public static string Name => "TEXT_Name";
		public static string OptionsHeader => "OPTIONS_Header";
		public static string OptionsLongDescription => "OPTIONS_LongDescription";
		public static string OptionsRestartRequiredMsg => "OPTIONS_RestartRequiredMsg";
		public static string OptionsRestartRequiredTitle => "OPTIONS_RestartRequiredTitle";
		/// <summary>
		/// The key puts the TOOLTIP prefix first, unlike the property name's word order.
		/// </summary>
		public static string ModelsToImportTooltip => "TOOLTIP_ModelsToImport";
	}
}
