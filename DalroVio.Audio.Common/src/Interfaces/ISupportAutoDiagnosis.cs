namespace DalroVio.Audio.Common.Interfaces
{
	/// <summary>
	/// Marks a device model whose devices run the self-test (power supply, GPIO, IO): the remote
	/// entities list (045) opens its auto-diagnosis only for entities whose model has it.
	/// </summary>
	public interface ISupportAutoDiagnosis
	{
	}
}
