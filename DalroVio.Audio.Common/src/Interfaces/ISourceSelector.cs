using DalroVio.Audio.Common.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Role of entities prefixing audio processing object in order to select an audio stream
    /// </summary>
    public interface ISourceSelector : IBlock, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Get the source activity status.
        /// </summary>
        ISignalSource ActiveSource {get; }
        /// <summary>
        /// Get a value indicating the backup strategy enabling.
        /// </summary>
        IRemoteableComponent<bool> BackupStrategyEnable { get; }
        /// <summary>
        /// Get a value indicating the default selected priority.
        /// </summary>
        IRemoteableComponent<int> DefaultPriority { get; }
        /// <summary>
        /// Get a value indicating the selected manual source.
        /// </summary>
        IRemoteableComponent<int> ManualSource { get; }
        /// <summary>
        /// Gets the priorities collection.
        /// </summary>
        IReadOnlyList<PriorityBlock> Priorities { get; }
        /// <summary>
        /// Get a value indicating the selected backup source.
        /// </summary>
        IRemoteComponent<int> SelectedBackup { get; }
        /// <summary>
        /// Gets the sources collection.
        /// </summary>
        IReadOnlyList<SourceBlock> Sources { get; }
    }
}
