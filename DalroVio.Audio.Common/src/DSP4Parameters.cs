namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Defines parameters relevant to DSP4 protocol.
	/// </summary>
	public class DSP4Parameters
	{
		/// <summary>
		/// This is a placeholder gain of 1.0, meaning unity, for code shared with KDSPCommon.
		/// </summary>
		public const double DSP4_OUTPUT_GAIN2 = 1.0; // DSP4 doesn't have this, only KDSPCommon

		public const byte DSP4_CURRENT_PRESET = 0;            // this is the preset number for the CURRENT preset
		public const byte DSP4_AUX_PRESET = 1;            // this is the preset number that will be used for the 2-ch AUX preset
		public const byte FACTORY_DEFAULT_PRESET = 0xFF;       // factory default preset

		/// <summary>
		/// EEPROM preset slots start at 2 and are 1 slot apart, so preset n sits at slot 2 + n × 1.
		/// </summary>
		public const byte DSP4_PRESET_START_OFFSET = 2;       // offset of the first preset in EEPROM
		public const byte DSP4_PRESET_SLOT_OFFSET = 1;       // offset in slots in EEPROM between each preset
		public const int DSP4_PRESET_NAME_LENGTH = 30;    // maximum length of preset names

		public const string DSP4_FIRMWARE_UNKNOWN_STRING = "unknown";
		public const string DSP4_FIRMWARE_UNKNOWN_VERSION = "0.0.0";
	}
}
