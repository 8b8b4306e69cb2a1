/*
 * Exposes a read-only integer index for a module.
 */
namespace DalroVio.Entities
{
    public interface IModule
    {
        int Index
        {
            get;
        }
    }
}
