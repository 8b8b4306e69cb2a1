namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Memory numbers of the speaker preset commands (their MemoryType); any other number is the
    /// permanent memory. No source gives the number: Temp is the first.
    /// </summary>
    public static class SpeakerMemoryType
    {
        public const int Temp = 0;
    }
}
