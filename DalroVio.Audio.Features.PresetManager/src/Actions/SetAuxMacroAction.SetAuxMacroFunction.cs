using DalroVio.Audio.Entities.Status;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public partial class SetAuxMacroAction
    {
        private partial class SetAuxMacroFunction
        {
            /// <summary>
            /// Named after the preset; the status is captured for SetAuxStatus when the action runs.
            /// </summary>
            public SetAuxMacroFunction(string name, AudioSystemStatusEntity status)
                : base(name, "", (MacroActionArgs actionArgs, ref object result) => SetAuxStatus(actionArgs, status))
            {
            }
        }
    }
}
