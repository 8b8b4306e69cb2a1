using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages
{
    /// <summary>
    /// The slot locking field of the user area: version, password code and locking info (5 bytes).
    /// </summary>
    public static class SlotLockingInfo
    {
        public const uint OFFSET = Addresses.UserAreaADDR + Addresses.SlotLockingInfoOFFS;

        public const ushort LENGTH = 5;
    }
}
