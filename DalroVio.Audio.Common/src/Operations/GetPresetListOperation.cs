/*
 * Marker operation with no data, built on BaseOperation rather than Operation.
 */
namespace DalroVio.Audio.Common.Operations
{
    public class GetPresetListOperation : BaseOperation
    {
    }
}
