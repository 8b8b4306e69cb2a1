/*
 * Wraps any signal source so that its displayed description carries an extra suffix after a space,
 * while everything else is delegated to the base wrapper.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    internal class DescSuffixSourceWrapper : SourceWrapper
    {
        private readonly string m_suffix;

        /// <inheritdoc />
        public override string Description => $"{base.Description} {m_suffix}";

        public DescSuffixSourceWrapper(ISignalSource source, string suffix)
            : base(source)
        {
            // The suffix is appended without a check, so a null suffix still leaves a trailing
            // space after the base description.
            m_suffix = suffix;
        }
    }
}
