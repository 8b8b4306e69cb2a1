using DalroVio.Audio.Entities.Status;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// A component that tells whether a copied status may be pasted on it now.
    /// </summary>
    public interface ICheckCanPasteStatus
    {
        bool CanPasteStatus(AudioSystemStatusEntity status);
    }
}
