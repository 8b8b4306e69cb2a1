namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// The general (front board) counters of a K amplifier's status: the configuration counter is
	/// slot 0, the device's modification counter that <see cref="KAmplifier"/> reads there.
	/// </summary>
	public enum GeneralStatusCounter : byte
	{
		ConfigurationCounter = StatusCounters.ModificationsCounter
    }
}
