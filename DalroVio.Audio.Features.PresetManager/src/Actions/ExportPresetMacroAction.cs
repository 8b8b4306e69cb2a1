/*
 * Macro step that writes the target entity's status tree to a new temporary file and makes that
 * file's path its result. It runs only on IEntity targets and is skipped when the previous result
 * is Undefined or the Ignore marker.
 */
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public class ExportPresetMacroAction : FunctionMacroAction
    {
        public ExportPresetMacroAction() 
            : base(new ExportCurrentPresetMacroFunction(), null, target => target is IEntity, _Helper.CanExecuteIfLastResultNotUndefined)
        {            
        }
        
        private class ExportCurrentPresetMacroFunction : MacroFunction
        {
            public ExportCurrentPresetMacroFunction() : base("Export preset", "Export current preset", Export)
            {
            }
        }

        /// <summary>
        /// The temporary file is created before the try, so when export fails the result is null,
        /// false is returned and the empty file stays on disk.
        /// </summary>
        private static bool Export(MacroActionArgs actionArgs, ref object result)
        {
            var entity = (IEntity)actionArgs.Target;

            var fileName = System.IO.Path.GetTempFileName();

            try
            {
                var entry = entity.GetStatusTree(false);
                AudioSystemStatusEntity.Export(entry, fileName);
                result = fileName;
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }
    }
}
