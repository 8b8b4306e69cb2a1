using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages
{
    /// <summary>
    /// Fields of a preset header, as offsets from the preset's start address.
    /// </summary>
    public static class PresetHeader
    {
        public const uint OFFSET_NAME = Addresses.PresetAuxHeaderNameOFFS;

        public const ushort LENGTH_NAME = 30;
    }
}
