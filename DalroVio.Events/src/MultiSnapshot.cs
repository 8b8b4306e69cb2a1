using System;
using System.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a snapshot for a <see cref="MultiConditionToken"/> with multiple underlying Snapshots
    /// </summary>
    public class MultiSnapshot : Snapshot
    {
        /// <summary>
        /// Stored without copying, so later edits to the caller's array show through Snapshots.
        /// </summary>
        private readonly Snapshot[] m_Snapshots;

        /// <summary>
        /// The token associated with this snapshot
        /// </summary>
        public new MultiConditionToken Token
        {
            get => (MultiConditionToken)base.Token;
        }

        /// <summary>
        /// The snapshots associated to the condition
        /// </summary>
        public ReadOnlyCollection<Snapshot> Snapshots
        {
            get => m_Snapshots.AsReadOnly();
        }

        /// <summary>
        /// Constructs a snapshot with the specified <paramref name="timestamp"/> and <paramref name="token"/>
        /// </summary>
        /// <param name="timestamp">The timestamp</param>
        /// <param name="token">The token</param>
        /// <param name="snapshots">The underlying snapshots</param>
        public MultiSnapshot(DateTime timestamp, MultiConditionToken token, params Snapshot[] snapshots)
            : base(timestamp, token)
        {
            if (snapshots == null) throw new ArgumentNullException(nameof(snapshots));
            if (snapshots.Length == 0) throw new ArgumentException("At least 1 snapshot must be provided");
            for (int i = 0; i < snapshots.Length; i++)
            {
                // The index is put into the parameter name so the failing item can be found.
                if (snapshots[i] == null) throw new ArgumentNullException($"{nameof(snapshots)}[{i}]");
            }
            m_Snapshots = snapshots;
        }
    }
}
