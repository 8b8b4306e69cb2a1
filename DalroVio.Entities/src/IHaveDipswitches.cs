/*
 * Exposes a read-only dipswitch position of type DipswitchPositionEn.
 */
namespace DalroVio.Entities
{
    public interface IHaveDipswitches
    {
        DipswitchPositionEn DipswitchPosition { get; }
    }
}
