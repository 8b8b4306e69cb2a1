/*
 * Family returned by BaseDModel.DeviceFamily: fixed GUID, null memory slots and the description D
 * Series.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.DSeries {
    public class DModelFamily : DeviceFamily {
        public DModelFamily()
            : base("{78C81B0B-EA0D-409A-8A19-BE311DF21598}", (DeviceFamilyMemorySlot[]) null) {
            this.Description = "D Series";
        }
    }
}
