/*
 * Exposes the minimum updatable firmware version as a System.Version.
 */
namespace DalroVio.Entities
{
    public interface ISupportUpdateRestriction
    {
        System.Version MinFwVersionUpdateable { get; }
    }
}
