namespace DalroVio.Audio.Common.Flexa.Entities.Enums
{
    /// <summary>
    /// The network-audio device that stands by for redundancy. No caller names a member: the
    /// device's number passes through.
    /// </summary>
    public enum AudinateDevice
    {
    }
}
