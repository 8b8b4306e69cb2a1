/*
 * Exposes a settable global index alongside a separate read-only index for users.
 */
namespace DalroVio.Entities
{
    public interface ISupportGlobalIndex
    {
        int GlobalIndex
        {
            get;
            set;
        }

        int GlobalIndexForUser
        {
            get;
        }
    }
}
