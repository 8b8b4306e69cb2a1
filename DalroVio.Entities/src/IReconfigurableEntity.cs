/*
 * Declares a delegate that takes only a sender, and a Reconfigured event that uses it.
 */
namespace DalroVio.Entities
{
    public delegate void ReconfiguredEventDelegate( object sender );

    public interface IReconfigurableEntity
    {
        event ReconfiguredEventDelegate Reconfigured;
    }
}
