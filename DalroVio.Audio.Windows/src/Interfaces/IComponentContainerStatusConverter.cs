using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes something capable of converting the status of one container component to another container component
    /// </summary>
    public interface IComponentContainerStatusConverter
    {
        /// <summary>
        /// Converts the specified status of a container component to a container component of another type
        /// </summary>
        /// <param name="entry">The status of the first container component</param>
        /// <param name="sourceId">The PhysicalEntityId of the first component</param>
        /// <param name="destinationId">The PhysicalEntityId of teh container component </param>
        /// <returns></returns>
        BaseStatus Convert(AudioSystemStatusEntity entry, string sourceId, string destinationId);

        /// <summary>
        /// Checks if a converter is supporting conversion for 2 container components
        /// </summary>
        /// <param name="sourceId"></param>
        /// <param name="destinationId"></param>
        /// <returns></returns>
        bool SupportConversion(string sourceId, string destinationId);
    }

}
