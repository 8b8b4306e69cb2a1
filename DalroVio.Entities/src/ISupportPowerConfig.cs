/*
 * Adds mains current-peak and voltage-peak support flags to the power configuration.
 */
namespace DalroVio.Entities
{
    public interface ISupportPowerConfig : ISupportMaxCurrentDraw, ISupportBasePowerConfig
    {
        bool SupportsMainsIPeak { get; }
        bool SupportsMainsVPeak { get; }
    }
}
