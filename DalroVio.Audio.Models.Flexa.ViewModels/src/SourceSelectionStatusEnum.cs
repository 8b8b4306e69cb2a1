namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// What a backup-strategy priority entry shows about its source
	/// (BackupStrategyPriorityViewModel.SourceSelectionStatus). No source gives the members or
	/// their values: they are the states the entry's evaluation tells apart, in the order it
	/// checks them, numbered by the compiler.
	/// </summary>
	public enum SourceSelectionStatusEnum
	{
		/// <summary>
		/// No source is assigned to the entry.
		/// </summary>
		None,

		/// <summary>
		/// A digital source whose subscription (tapping) reports an error.
		/// </summary>
		TappingError,

		/// <summary>
		/// The selector's pilot tone detection is on and the source's pilot tone is not detected.
		/// </summary>
		PilotToneNotDetected,

		/// <summary>
		/// The source is clipping.
		/// </summary>
		Clip,

		/// <summary>
		/// The source is the one the selector plays now.
		/// </summary>
		Active,

		/// <summary>
		/// The source is ready to take over.
		/// </summary>
		Available
	}
}
