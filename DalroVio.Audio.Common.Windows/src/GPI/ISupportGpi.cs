/*
 * Contract that reports how many GPIs an object supports.
 */
namespace DalroVio.Audio.Common.Windows.GPI
{
    public interface ISupportGpi
    {
        int NumberOfGpi { get; }
    }
}
