namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// The modification counters a K amplifier's status carries, one a board, keyed by the board
	/// id: the front board's (slot 0, the one <see cref="KAmplifier"/> reads), the KDSP board's and
	/// the KAESOP board's (board 2, as in <see cref="KAmplifier.HasKAESOP"/>). The sources give no
	/// other value: the members follow in that order.
	/// </summary>
	public enum StatusCounters : byte
	{
		ModificationsCounter = 0,
		KDSPModificationsCounter = 1,
		KAESOPModificationsCounter = 2
	}
}
