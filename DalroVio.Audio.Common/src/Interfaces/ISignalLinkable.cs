using System.Collections.ObjectModel;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Describe the behaviour of an entity supporting one or more links.
    /// </summary>
    public interface ISignalLinkable
    {
        /// <summary>
        /// Gets the links collection.
        /// </summary>
        ObservableCollection<ISignalLink> Links { get; }
    }
}
