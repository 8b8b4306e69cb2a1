namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Input routing of a K-series amplifier. The values sit in bits 1 and 2 of the routing byte
	/// the device reports and is sent (bit 0 carries the DSP flag).
	/// </summary>
	public enum InputRouting : byte
	{
		Standard = 0x00,
		Stereo = 0x02,
		AESEBUIn = 0x04,
		NetworkIn = 0x06,

		// Another version's names, as DalroVio.Audio.Models.KSeries.UI's InputRoutingModeMultiConverter reads them: the plain
		// analog routing, and the routing on the shared second input (the KDSP's second analog
		// input, or the KAESOP's AES3 input), under which KAmplifier raises its AES3 alarm.
		Analog = Standard,
		AES3_Analog = Stereo,
		AES3 = Stereo,

		// DalroVio.Audio.Models.Windows.Converters's alarms converter: the local analog input and the local digital (AES3) input.
		LocalAnalog = Standard,
		LocalDigital = AES3,

		// DalroVio.Audio.Features.GroupOverview's alarms converter: the digital (AES3) input.
		Digital = AES3
	}
}
