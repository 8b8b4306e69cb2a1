using DalroVio.Entities;
using DalroVio.Macroing;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.Interfaces;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    /// <summary>
    /// This reads a preset name; a rejected reply becomes the Ignore marker instead of a failure.
    /// </summary>
    public class GetPresetNameMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;

        /// <summary>
        /// A sentinel compared by reference; CanExecuteIfLastResultNotUndefined skips the next step
        /// when it sees it.
        /// </summary>
        public static readonly object Ignore = new object();

        public override string Name
        {
            get { return "Get preset name"; }
        }

        public override string Description
        {
            get { return m_Description; }
        }

        public override MacroActionToken CreateToken(Macro macro)
        {
            return new GetPresetNameMacroActionToken(this, macro);
        }

        private class GetPresetNameMacroActionToken : InvokeCommandMacroActionToken
        {
            public GetPresetNameMacroActionToken(InvokeCommandMacroAction action, Macro macro) : base(action, macro) { }

            protected override void SignalSuccess(object result)
            {
                if (result is ReportReject) result = Ignore;
                base.SignalSuccess(result);
            }
        }
    }
}
