using System;
using System.Threading.Tasks;
using DalroVio.ArmoniaProMan.Common.Enum;

namespace DalroVio.ArmoniaProMan.Common.Interfaces
{
    /// <summary>
    /// An item kept in sync with its cloud copy. Sync either completes or reports a desync, which the
    /// user resolves by choosing the cloud copy or the local one.
    /// </summary>
    public interface ISynchronizableItem
    {
        /// <summary>
        /// What the user is shown for the item when it is desynchronized
        /// </summary>
        string DesyncDescription { get; }

        /// <summary>
        /// Synchronizes the item with its cloud entry (null when the cloud has none)
        /// </summary>
        Task Sync(object remote = null);

        /// <summary>
        /// Applies the user's choice to the desync that the last Sync reported
        /// </summary>
        void ResolveDesync(ResolveType type);

        event EventHandler OnSyncStarted;
        event EventHandler OnSyncCompleted;
        event EventHandler OnDesync;
        event EventHandler OnDesyncResolved;
    }
}
