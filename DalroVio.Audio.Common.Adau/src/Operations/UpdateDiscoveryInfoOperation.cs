/*
 * Holds a module's discovery and vendor strings unchanged in read-only fields;
 * UpdateDeviceInfoOperation derives a serial from the same pair.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateDiscoveryInfoOperation : BaseOperation
    {
        public readonly string DiscoveryString;
        public readonly string VendorString;

        public UpdateDiscoveryInfoOperation(uint id, string discoveryString, string vendorString)
            : base(id)
        {
            DiscoveryString = discoveryString;
            VendorString = vendorString;
        }
    }
}
