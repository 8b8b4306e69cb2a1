/*
 * Declares a single settable boolean, TurnOff, for identification commands.
 */
namespace DalroVio.Entities
{
    public interface IIdentificationCommand
    {
        bool TurnOff { get; set; }
    }
}
