namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    /// <summary>
    /// Capability marker: a Flexa model powered over Ethernet (PoE). The system-info screen shows its
    /// PoE supply (PowerSupply.PoEPresence) in place of the mains reading.
    /// </summary>
    public interface ISupportPoE
    {
    }
}
