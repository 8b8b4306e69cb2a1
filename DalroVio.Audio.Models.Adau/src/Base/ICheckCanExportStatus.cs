namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// A component that tells whether its status may be exported now.
    /// </summary>
    public interface ICheckCanExportStatus
    {
        bool CanExportStatus();
    }
}
