using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages
{
    /// <summary>
    /// The device name field at the start of the user area.
    /// </summary>
    public static class NameInfo
    {
        public const uint OFFSET = Addresses.UserAreaADDR;

        public const int LENGTH_NAME = 15;
    }
}
