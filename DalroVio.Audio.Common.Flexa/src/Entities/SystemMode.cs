using DalroVio.Audio.Common.Flexa.Entities.Enums;

namespace DalroVio.Audio.Common.Flexa.Entities
{
    /// <summary>
    /// System mode of an active preset: the selected source and the redundancy device.
    /// </summary>
    public class SystemMode
    {
        public HubSource SourceSelection { get; set; }
        public AudinateDevice RedundancyAudinateDevice { get; set; }
    }
}
