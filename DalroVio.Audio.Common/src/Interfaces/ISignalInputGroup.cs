using System.Collections.ObjectModel;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Describe the behaviour of an entity containing one or more signal inputs.
    /// </summary>
    public interface ISignalInputGroup
    {
        /// <summary>
        /// Gets the current inputs number.
        /// </summary>
        int InputsNumber { get; }
        /// <summary>
        /// Gets the inputs collection.
        /// </summary>
        ObservableCollection<ISignalInput> Inputs { get; }
    }
}
