namespace DalroVio.Audio.Common._Amplifier.Interfaces
{
    /// <summary>
    /// Marks a command that carries its value as the device stores it, with no conversion.
    /// </summary>
    public interface IRawCommand
    {
    }
}
