namespace DalroVio.Globalization.Enums
{
	/// <summary>
	/// What a lookup does when a localized resource is missing.
	/// </summary>
	public enum MissingLocalizationBehaviour
	{
		UseFallbackValue,
		UseCustom = UseFallbackValue,
		ThrowException,
	}
}
