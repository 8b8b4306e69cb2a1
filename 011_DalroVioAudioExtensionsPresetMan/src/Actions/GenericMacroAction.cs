using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    /// <summary>
    /// This invokes an arbitrary command, with a plain token and no extra waiting or result
    /// mapping.
    /// </summary>
    public class GenericMacroAction : InvokeCommandMacroAction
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

        public override MacroActionToken CreateToken(Macro macro)
        {
            return new InvokeCommandMacroActionToken(this, macro);
        }
    }
}
