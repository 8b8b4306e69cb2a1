/*
 * Read-only contract for discovery data: a discovery string, a serial number and a vendor model,
 * all as strings.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    public interface IDiscoveryInfoParameters
    {
        string DiscoveryString
        {
            get;
        }
        
        string SerialNumber
        {
            get;
        }
        
        string VendorModel
        {
            get;
        }
    }
}
