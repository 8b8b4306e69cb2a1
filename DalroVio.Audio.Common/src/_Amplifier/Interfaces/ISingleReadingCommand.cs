namespace DalroVio.Audio.Common._Amplifier.Interfaces
{
    /// <summary>
    /// Tags a command as a one-off read of a value (DalroVio.Audio.Common.Flexa's GetSingleValueCommand), as opposed to the
    /// reads that keep a value refreshed.
    /// </summary>
    public interface ISingleReadingCommand
    {
    }
}
