using DalroVio.Audio.Entities.Status;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
	public partial class SetStatusMacroAction
	{
		private partial class SetStatusMacroFunction
		{
			/// <summary>
			/// Named after the preset; the status tree is captured for SetStatus when the action runs.
			/// </summary>
			public SetStatusMacroFunction(string name, AudioSystemStatusEntity status)
				: base(name, "", (MacroActionArgs actionArgs, ref object result) => SetStatus(actionArgs, status, ref result))
			{
			}
		}
	}
}
