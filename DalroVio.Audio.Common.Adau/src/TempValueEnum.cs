namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Temperature state of a module, read from two bits of the operative status byte.
    /// </summary>
    public enum TempValueEnum : byte
    {
        Normal = 0,
        Warning = 1,
        Limit = 2,
        Critical = 3,
    }
}
