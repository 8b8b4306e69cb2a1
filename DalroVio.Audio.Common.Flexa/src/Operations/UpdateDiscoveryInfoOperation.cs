/*
 * Carries discovery details in readonly fields that the constructor sets once and that cannot
 * change afterwards. The strings are stored exactly as passed, including null.
 */
namespace DalroVio.Audio.Common.Flexa.Operations;

public class UpdateDiscoveryInfoOperation : BaseOperation
{
    public readonly string DiscoveryString;
    public readonly string VendorString;
    public readonly string Serial;
    public readonly bool DanteAvailability;

    public UpdateDiscoveryInfoOperation(string discoveryString, string vendorString, string serial, bool danteAvailability)
    {
        this.DiscoveryString = discoveryString;
        this.VendorString = vendorString;
        this.Serial = serial;
        this.DanteAvailability = danteAvailability;
    }
}
