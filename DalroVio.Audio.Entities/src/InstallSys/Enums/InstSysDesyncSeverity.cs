namespace DalroVio.Audio.Entities.InstallSys.Enums
{
	/// <summary>
	/// How far a plug-in's data differ from what the deployed installation system holds, from no
	/// difference to one that only a new deploy mends. The system mode manager keeps the strongest
	/// answer of all the plug-ins.
	/// The program's versions name the same three degrees twice: None/NeedRead/NeedWriteMandatory
	/// (the system mode manager) and Match/MinorIssue/MajorIssue (the installation views plug-in);
	/// no source gives their numbers, so they follow the order of the degrees.
	/// </summary>
	public enum InstSysDesyncSeverity
	{
		None,
		NeedRead,
		NeedWriteMandatory,

		Match = None,
		MinorIssue = NeedRead,
		MajorIssue = NeedWriteMandatory
	}
}
