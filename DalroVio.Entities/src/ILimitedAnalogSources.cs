/*
 * Exposes a read-only integer count of available analog sources.
 */
namespace DalroVio.Entities
{
    public interface ILimitedAnalogSources
    {
        int AnalogAvailableSources { get; }
    }
}
