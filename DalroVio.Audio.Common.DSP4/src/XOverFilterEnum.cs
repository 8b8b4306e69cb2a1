namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Which of a channel's two crossover filters is meant. The value is the index the messages
    /// pass to XOver1Or2Offset: 0 reads the first block (offset 0x200), 1 the second (0x220).
    /// </summary>
    public enum XOverFilterEnum : byte
    {
        Filter1 = 0,
        Xover1 = Filter1,
        Filter2 = 1,
    }
}
