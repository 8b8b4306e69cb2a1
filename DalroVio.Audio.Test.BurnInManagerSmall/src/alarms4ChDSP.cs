namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// Alarm codes printed by the 4-channel DSP amplifiers' telnet console ("... active N").
    /// The console's code table is not part of this tool, so no code has a name here: every
    /// code is shown as its number, as DoCheck4ChAlarms expects for an unnamed code.
    /// </summary>
    public enum alarms4ChDSP : int
    {
    }
}
