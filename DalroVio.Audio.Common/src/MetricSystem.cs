namespace DalroVio.Audio.Common
{
	/// <summary>
	/// The unit system in which cable lengths and wire gauges are shown (international: metres and
	/// square millimetres; imperial: feet and AWG). Values written without source values: the
	/// sources name only the members.
	/// </summary>
	public enum MetricSystem
	{
		/// <summary>
		/// Metres and square millimetres.
		/// </summary>
		International,

		/// <summary>
		/// Feet and AWG.
		/// </summary>
		Imperial
	}
}
