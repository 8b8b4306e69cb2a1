using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Common._Amplifier.Interfaces
{
    /// <summary>
    /// Specify an amplifier entity that gives the infos of its inputs (aux inputs, source selection,
    /// noise gate, Dante patching support) through the <see cref="ISupportConfigInput"/> queries.
    /// </summary>
    public interface IProvideInputInfo : ISupportConfigInput
    {
    }
}
