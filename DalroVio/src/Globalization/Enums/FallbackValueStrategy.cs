using System;

namespace DalroVio.Globalization.Enums
{
	/// <summary>
	/// Which value a lookup returns when a localized resource is missing. UseResourceKey is tried
	/// first ("#key" when it converts to the requested type), then UseCustomValue (the caller's
	/// value); with neither, the default of the type is returned.
	/// </summary>
	[Flags]
	public enum FallbackValueStrategy
	{
		RawValue = 0,
		UseResourceKey = 1,
		UseCustomValue = 2,
	}
}
