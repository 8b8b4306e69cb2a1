namespace DalroVio.Audio.Features.SystemInformation
{
    /// <summary>
    /// The information the system-information feature factory holds (its SystemInformation property).
    /// The sources give none of its members and no caller reads one, so it carries none.
    /// </summary>
    public class SystemInformation
    {
    }
}
