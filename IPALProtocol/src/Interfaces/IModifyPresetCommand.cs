namespace IPALProtocol.Interfaces
{
    /// <summary>
    /// Marks a command whose write changes the loaded preset, so the device model sets the
    /// preset-modified flag when such a command is sent.
    /// </summary>
    public interface IModifyPresetCommand
    {
    }
}
