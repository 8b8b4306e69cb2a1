using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    /// <summary>
    /// This invokes an erase command on the target; its name and description come from the fields.
    /// </summary>
    public class ErasePresetMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;
        private readonly string m_Name;

        public override string Name
        {
            get { return m_Name; }
        }

        public override string Description
        {
            get { return m_Description; }
        }
    }
}
