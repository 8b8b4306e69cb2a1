/*
 * Picks Peak (0) or RMS (1) behaviour for a dynamic EQ filter.
 */
namespace DalroVio.Audio.Models.Flexa.Enums
{
    public enum DynamicEqFilterBehavior
    {
        Peak,
        RMS,
    }
}
