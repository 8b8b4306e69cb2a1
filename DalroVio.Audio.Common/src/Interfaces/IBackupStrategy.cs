/*
 * Contract for a block that keeps source priority entries alongside the signal sources they may
 * select, with checks for valid priorities and sources and cleanup of unsupported or duplicate
 * active priorities.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IBackupStrategy : IBlock
    {
        #region Properties
        ObservableCollection<SourcePriorityBlock> Priority { get; }
        List<ISignalSource> Sources { get; }
        #endregion

        #region Methods
        void DeprioritizeUnsupportedSourcePriorities();
        bool IsValidSourcePriority(SourcePriorityBlock priority);
        bool IsValidSignalSource(ISignalSource source);
        void RemoveActivePrioritiesDuplicates();
        #endregion
    }
}
