namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Disables every group of the device at once.
    /// </summary>
    public class DisableAllGroups : BaseCommand
    {
    }
}
