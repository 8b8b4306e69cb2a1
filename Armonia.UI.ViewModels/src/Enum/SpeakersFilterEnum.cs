namespace Armonia.UI.ViewModels.Enum
{
	/// <summary>
	/// The filters the finder's speaker tabs can switch on (members and values not given by the sources: the finder's
	/// detail panel tells Hi-Z capable presets, which offer power taps, from the low-impedance ones).
	/// </summary>
	public enum SpeakersFilterEnum
	{
		HiZ,
		LowZ,
	}
}
