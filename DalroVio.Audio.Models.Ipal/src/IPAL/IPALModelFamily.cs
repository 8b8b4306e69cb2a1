/*
 * Defines a device family that passes a fixed GUID string to its base constructor and sets
 * Description to "IPAL".
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    public class IPALModelFamily : DeviceFamily
    {
        public IPALModelFamily() : base("{63A45A21-0F47-4400-91FE-B3B946EC58F5}")
        {
            this.Description = "IPAL";
        }
    }
}
