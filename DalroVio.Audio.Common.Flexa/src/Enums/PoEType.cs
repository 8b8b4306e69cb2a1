namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// PoE supply type of the device, numbered as on the wire; Unknown when nothing was read.
    /// </summary>
    public enum PoEType
    {
        Unknown = -1,
        NoPoe = 0,
        PoeNormal = 1,
        PoeP = 2,
        PoePp = 3,
        PoePpp = 4,
    }
}
