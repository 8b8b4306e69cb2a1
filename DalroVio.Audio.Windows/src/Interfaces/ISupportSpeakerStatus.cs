using DalroVio.Audio.Entities.Status;
using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes something capable of supporting speaker status
    /// </summary>
    public interface ISupportSpeakerStatus
    {
        /// <summary>
        /// Gets the speaker status dictionary given an entity status
        /// </summary>
        /// <param name="entityStatus">The entity status for the speaker status</param>
        /// <returns></returns>
        Dictionary<string, string> GetSpeakerStatus(AudioSystemStatusEntity entityStatus);
    }
}
