/*
 * Adds a read-only count of Dante backup sources to Dante source support.
 */
namespace DalroVio.Entities
{
    public interface ISupportDanteBackupSource : ISupportDanteSource
    {
        int NumberOfDanteBackupSources
        {
            get;
        }
    }
}
