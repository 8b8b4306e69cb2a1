using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace DalroVio.Entities
{
    /// <summary>
    /// An entity being generated: pending until the generator completes or aborts it. Conflicts
    /// lists the ids of entities generated later for the same requested id.
    /// </summary>
    public class EntityGenerationEntry : INotifyPropertyChanged
    {
        private readonly ManualResetEventSlim m_Done = new ManualResetEventSlim(false);
        private readonly List<Guid> m_Conflicts = new List<Guid>();
        private bool m_IsPending = true;
        private bool m_IsAborted;

        public event PropertyChangedEventHandler PropertyChanged;

        public EntityGenerationEntry(IEntity entity)
        {
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
        }

        public IEntity Entity { get; }

        public bool IsPending => m_IsPending;

        public bool IsAborted => m_IsAborted;

        public IEnumerable<Guid> Conflicts
        {
            get
            {
                lock (m_Conflicts)
                {
                    return m_Conflicts.ToArray();
                }
            }
        }

        /// <summary>
        /// Waits for the end of the generation: true when completed, false when aborted, null when
        /// the timeout elapsed first.
        /// </summary>
        public bool? WaitGeneration(TimeSpan timeout)
        {
            if (!m_Done.Wait(timeout))
            {
                return null;
            }

            return !m_IsAborted;
        }

        internal void _SignalGenerationComplete()
        {
            Finish(false);
        }

        internal void _SignalGenerationAborted()
        {
            Finish(true);
        }

        internal void _AddConflict(Guid guid)
        {
            lock (m_Conflicts)
            {
                m_Conflicts.Add(guid);
            }
            OnPropertyChanged(nameof(Conflicts));
        }

        internal void _RemoveConflict(Guid guid)
        {
            bool removed;
            lock (m_Conflicts)
            {
                removed = m_Conflicts.Remove(guid);
            }
            if (removed)
            {
                OnPropertyChanged(nameof(Conflicts));
            }
        }

        private void Finish(bool aborted)
        {
            if (!m_IsPending)
            {
                return;
            }

            m_IsAborted = aborted;
            m_IsPending = false;
            m_Done.Set();
            OnPropertyChanged(nameof(IsPending));
            if (aborted)
            {
                OnPropertyChanged(nameof(IsAborted));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
