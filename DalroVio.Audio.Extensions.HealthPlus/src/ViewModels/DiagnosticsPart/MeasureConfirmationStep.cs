namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart
{
	/// <summary>
	/// Pages of the measure confirmation wizard, in the order they are shown.
	/// </summary>
	public enum MeasureConfirmationStep
	{
		ChooseMode,
		SpeakerMateDetails,
		FinalWarning
	}
}
