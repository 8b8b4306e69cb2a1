/*
 * Exposes a read-only integer count of Dante outputs.
 */
namespace DalroVio.Entities
{
    public interface ISupportDanteRoute
    {
        int NumberOfDanteOuts
        {
            get;
        }
    }
}
