namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    /// <summary>
    /// Cut-off of the channel high-pass filter. Freq35Hz and Freq70Hz are the names the views use
    /// for Hz35 and Hz70.
    /// </summary>
    public enum CutOffFrequency
    {
        Off,
        Hz20,
        Hz35,
        Hz70,
        Freq35Hz = Hz35,
        Freq70Hz = Hz70
    }
}
