/*
 * Follows the source that a source selector currently uses. It republishes that source's signal
 * presence, clip state, description, shortened description and first-priority status as notifying
 * properties. The constructor subscribes to the selector, its backup-strategy flag, each
 * priority's source index and each source entry, then computes the status once. Each handler
 * filters for a single property name and queues updateActiveSourceStatus through
 * StartNewRecursive. That method moves the presence and clip handlers to the new source when the
 * active source changes, so at most one source is watched. Disposal removes the subscriptions
 * again.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Extensions;
using DalroVio.BaseImplementations;
using System.ComponentModel;
using System.Threading.Tasks;
using System;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    /// <summary>
    /// Wraps a source selector and exposes the status of its active source.
    /// </summary>
    public class SourceSelectorWrapper : DisposablePropertyChangedBase
    {
        #region Fields

        private readonly ISourceSelector m_sourceSelector;

        /// <summary>
        /// The source whose presence and clip events are currently subscribed. It is compared with
        /// the selector's active source to detect a switch, and it is null when no source is
        /// active.
        /// </summary>
        private ISignalSource m_activeSource;
        private string m_description;
        private string m_descriptionShort;
        private bool m_hasSignal;
        private bool m_isClipping;
        private bool m_isFirstPriority;

        #endregion //Fields

        #region Properties

        public string Description
        {
            get => m_description;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_description);
        }

        public string DescriptionShort
        {
            get => m_descriptionShort;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_descriptionShort);
        }

        public bool HasSignal
        {
            get => m_hasSignal;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_hasSignal);
        }

        public bool IsClipping
        {
            get => m_isClipping;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_isClipping);
        }

        public bool IsFirstPriority
        {
            get => m_isFirstPriority;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_isFirstPriority);
        }

        #endregion //Properties

        #region Construction

        public SourceSelectorWrapper(ISourceSelector sourceSelector)
        {
            m_sourceSelector = sourceSelector;
            m_sourceSelector.PropertyChanged += sourceSelector_PropertyChanged;
            m_sourceSelector.BackupStrategyEnable.PropertyChanged += backupStrategyEnable_PropertyChanged;

            foreach (var priority in sourceSelector.Priorities)
            {
                priority.SourceIndex.PropertyChanged += sourceIndex_PropertyChanged;
            }

            foreach (var source in sourceSelector.Sources)
            {
                source.Source.PropertyChanged += sourceBlockSource_PropertyChanged;
            }

            // Computes the initial status and attaches handlers to the source that is active at
            // construction.
            updateActiveSourceStatus();
        }

        #endregion //Construction

        #region Methods
        
        /// <summary>
        /// Each handler queues the recompute instead of running it inside the event callback.
        /// </summary>
        private void backupStrategyEnable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                Task.Factory.StartNewRecursive(updateActiveSourceStatus);
            }
        }

        /// <summary>
        /// This handler and the presence handler are attached only to the active source and react
        /// to RemoteState, which holds the reported signal state.
        /// </summary>
        private void signalClip_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                Task.Factory.StartNewRecursive(updateActiveSourceStatus);
            }
        }

        private void signalPresence_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                Task.Factory.StartNewRecursive(updateActiveSourceStatus);
            }
        }

        private void sourceBlockSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                Task.Factory.StartNewRecursive(updateActiveSourceStatus);
            }
        }

        private void sourceIndex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                Task.Factory.StartNewRecursive(updateActiveSourceStatus);
            }
        }

        private void sourceSelector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActiveSource")
            {
                Task.Factory.StartNewRecursive(updateActiveSourceStatus);
            }
        }

        private void updateActiveSourceStatus()
        {
            // A recompute queued before disposal can run afterwards, and returning here stops it
            // from reattaching handlers to a source that would never be detached.
            if (IsDisposedOrDisposing())
            {
                return;
            }

            // The active source is read once, so the change check and the status below both use
            // the same object.
            var currentActiveSource = m_sourceSelector.ActiveSource;
            if (m_activeSource != currentActiveSource)
            {
                // The old source is detached before switching, so events from a source that is no
                // longer active cannot trigger recomputes.
                if (m_activeSource != null)
                {
                    m_activeSource.SignalPresence.PropertyChanged -= signalPresence_PropertyChanged;
                    m_activeSource.SignalClip.PropertyChanged -= signalClip_PropertyChanged;
                }

                m_activeSource = currentActiveSource;

                if (currentActiveSource != null)
                {
                    currentActiveSource.SignalPresence.PropertyChanged += signalPresence_PropertyChanged;
                    currentActiveSource.SignalClip.PropertyChanged += signalClip_PropertyChanged;
                }
            }

            if (currentActiveSource != null)
            {
                HasSignal = currentActiveSource.SignalPresence.RemoteState;
                Description = currentActiveSource.Description;
                // Replacements apply in order to the full description. For example, "Dante 3"
                // becomes "DN 3" and "Analog 1" becomes "AN 1".
                DescriptionShort = Description.Replace("Dante", "DN").Replace("Analog", "AN").Replace("AES67", "A67");
                // A manual source selection above 0, or a disabled backup strategy, counts the
                // active source as first priority without checking the priority list.
                if (m_sourceSelector.ManualSource.EditableState > 0 || !m_sourceSelector.BackupStrategyEnable.EditableState)
                {
                    IsFirstPriority = true;
                }
                else
                {
                    // The first priority entry holds an index into Sources. If that index is 2,
                    // the source held by Sources[2] is compared by reference with the active
                    // source.
                    IsFirstPriority = m_sourceSelector.Sources[m_sourceSelector.Priorities[0].SourceIndex.EditableState].Source.EditableState == currentActiveSource;
                }
                IsClipping = currentActiveSource.SignalClip.RemoteState;
            }
            else
            {
                // With no active source, fixed values are shown: no signal, no clipping, not first
                // priority and "N/A" for both descriptions.
                HasSignal = false;
                Description = "N/A";
                DescriptionShort = "N/A";
                IsFirstPriority = false;
                IsClipping = false;
            }
        }

        /// <summary>
        /// Undoes the constructor's subscriptions by walking the selector's current priorities and
        /// sources, and then detaches from the active source if there is one.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_sourceSelector.PropertyChanged -= sourceSelector_PropertyChanged;
            m_sourceSelector.BackupStrategyEnable.PropertyChanged -= backupStrategyEnable_PropertyChanged;

            foreach (var priority in m_sourceSelector.Priorities)
            {
                priority.SourceIndex.PropertyChanged -= sourceIndex_PropertyChanged;
            }

            foreach (var source in m_sourceSelector.Sources)
            {
                source.Source.PropertyChanged -= sourceBlockSource_PropertyChanged;
            }

            if (m_activeSource != null)
            {
                m_activeSource.SignalPresence.PropertyChanged -= signalPresence_PropertyChanged;
                m_activeSource.SignalClip.PropertyChanged -= signalClip_PropertyChanged;
            }

            base.DisposeManagedResources();
        }

        #endregion //Methods
    }
}
