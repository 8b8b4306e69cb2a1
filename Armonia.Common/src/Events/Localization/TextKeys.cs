namespace Armonia.Common.Events.Localization
{
	/// <summary>
	/// Class is needed to avoid having hard-coded TextKeys.
	/// </summary>
	public static class TextKeys
	{
		/// <summary>
		/// Gets the text key used for events that are not localized.
		/// </summary>
		public static string NotLocalizedEvent { get { return "EVENT_NotLocalized"; } }
	}
}
