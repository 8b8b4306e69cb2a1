/*
 * Adds a read-only count of available AES3 sources to ISupportAES3.
 */
namespace DalroVio.Entities
{
    public interface ILimitedAES3Sources : ISupportAES3
    {
        int AES3AvailableSources { get; }
    }
}
