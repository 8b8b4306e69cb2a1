using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.Models
{
    /// <summary>
    /// Base of the models of the physical controls a device's GPI drives (level knob, selectors, standby contact):
    /// they belong to the physical control family and are made by the same maker.
    /// </summary>
    public abstract class BasePhysicalControlModel : BaseEntityModel
    {
        public override string Category => "Physical Controls";

        public override IDeviceFamily DeviceFamily => PhysicalControlModelfamily.Istance;

        public override string Manufacturer => "Garsalin";
    }
}
