using System.Windows.Controls;
using DalroVio.Entities;

namespace DalroVio.Windows.ActiveSpeakers
{
    /// <summary>
    /// Describes the model used for displaying active speaker channels in the WPF SDK
    /// </summary>
    public interface IActiveSpeakerModel : IEntityModel, IProvideUniqueId
    {
        /// <summary>
        /// This is the layout direction the UI uses when it arranges the active speaker channels.
        /// </summary>
        Orientation Orientation { get; }
    }
}
