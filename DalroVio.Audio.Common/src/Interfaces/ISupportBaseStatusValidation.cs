using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Describe the behaviour of an object that exposes custom informations about object validation status.
    /// </summary>
    public interface ISupportBaseStatusValidation
    {
        /// <summary>
        /// Builds the status data that describes this object's validation result for the given
        /// status.
        /// </summary>
        BaseStatusData CheckBaseStatusData(BaseStatus status);
    }
}
