/*
 * Exports the target entity's current status tree to a new temporary .pam2 file and returns that
 * file's path as the action result. The action supports any IEntity and is skipped when the
 * previous result is Undefined or GetPresetNameMacroAction.Ignore.
 */
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Entities;
using DalroVio.IO;
using DalroVio.Macroing;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class ExportPresetMacroAction : FunctionMacroAction
    {
        private static bool Export(MacroActionArgs actionArgs, ref Object result)
        {
            var target = actionArgs.Target as IEntity;
            string path = TempManager.GetUniqueTempFileName(".pam2");
            var ftm = PIoC.Get<IFileTypeManager>();
            try
            {
                var statusEntity = target.GetStatusTree(false, StatusOperation.Export);
                // TryExport returns a nullable bool, and null counts as failure, leaving result
                // null.
                if (!ftm.TryExport("Entity", path, statusEntity).GetValueOrDefault())
                {
                    result = null;
                    return false;
                }
                // The path is passed on as a string result, which is the form
                // CreatePresetsListFile reads and imports with the same "Entity" type.
                result = path;
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        public ExportPresetMacroAction()
            : base(new ExportCurrentPresetMacroFunction(),null, (target) => target is IEntity, _Helper.CanExecuteIfLastResultNotUndefined) { }

        private class ExportCurrentPresetMacroFunction : MacroFunction
        {
            public ExportCurrentPresetMacroFunction() : base("Export preset", "Export current preset", ExportPresetMacroAction.Export) { }
        }
    }
}
