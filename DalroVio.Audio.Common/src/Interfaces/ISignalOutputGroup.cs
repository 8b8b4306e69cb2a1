using System.Collections.ObjectModel;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Describe the behaviour of an entity containing one or more signal outputs.
    /// </summary>
    public interface ISignalOutputGroup
    {
        /// <summary>
        /// Gets the current outputs number.
        /// </summary>
        int OutputsNumber { get; }
        /// <summary>
        /// Gets the outputs collection.
        /// </summary>
        ObservableCollection<ISignalOutput> Outputs { get; }
    }
}
