namespace DalroVio.Audio.Entities.InstallSys
{
	/// <summary>
	/// A device model that can take part in an installation system (InstSys) tells so here; the
	/// zone helpers, the patchable-amplifier converter and the InstSys converters read SupportInstSys.
	/// </summary>
	public interface ICanSupportInstSysModel
	{
		bool SupportInstSys { get; }
	}
}
