namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// A component that tells whether its status may be imported now.
    /// </summary>
    public interface ICheckCanImportStatus
    {
        bool CanImportStatus();
    }
}
