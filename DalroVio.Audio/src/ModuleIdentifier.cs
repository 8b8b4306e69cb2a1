namespace DalroVio.Audio
{
	/// <summary>
	/// Amplifier module a temperature setting addresses, sent as one nibble. Only module B is named
	/// by the callers; it takes the second slot, so its value is 1.
	/// </summary>
	public enum ModuleIdentifier : byte
	{
		K_DSP_MODULE_B = 1,
	}
}
