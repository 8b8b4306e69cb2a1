using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public partial class CreatePresetsListFileMacroAction
    {
        private partial class CreatePresetsListFileMacroFunction
        {
            /// <summary>
            /// The folder and the delete flag are captured for CreatePresetsListFile when the action runs.
            /// </summary>
            public CreatePresetsListFileMacroFunction(string path, bool deletePresetFiles)
                : base("Create presets list file", "", (MacroActionArgs actionArgs, ref object result) => CreatePresetsListFile(actionArgs, path, deletePresetFiles, ref result))
            {
            }
        }
    }
}
