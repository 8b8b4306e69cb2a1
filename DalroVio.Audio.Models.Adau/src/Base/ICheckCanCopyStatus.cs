namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// A component that tells whether its status may be copied now.
    /// </summary>
    public interface ICheckCanCopyStatus
    {
        bool CanCopyStatus();
    }
}
