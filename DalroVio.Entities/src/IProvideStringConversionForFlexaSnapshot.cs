/*
 * Converts the implementer to a snapshot string, taking an optional format argument.
 */
namespace DalroVio.Entities
{
    public interface IProvideStringConversionForFlexaSnapshot
    {
        public string ToFlexaSnapshotString( string format = "" );
    }
}
