/*
 * Keeps one mute flag in step, in both directions, with the selected items that provide a
 * rubber-band mute. On a selection change, updateSelection swaps the tracked items under a write
 * lock, moves the PropertyChanged handler onto them and calls readMutes, which derives Mute and
 * IsMismatch from their states. Setting Mute, directly or through ToggleMute, calls update to
 * write the value into each tracked item. The selection event comes from the current workspace's
 * state, while the items are read from the parent's SelectedItems.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Armonia.Workspace.States;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers
{
    public class MuteController : ActivablePropertyChangedBase
    {
        /// <summary>
        /// Tracked items, each carrying a ProvideMute_PropertyChanged handler while it stays in
        /// this list.
        /// </summary>
        private readonly ThreadSafeList<IProvideRbMute> m_currentSelection;
        private readonly BaseWorkspaceState m_parent;

        private bool m_isMismatch;
        private bool m_isSettingMute;
        private bool m_mute;

        public bool IsMismatch
        {
            get { return m_isMismatch; }
            set
            {
                if (m_isMismatch == value) return;

                m_isMismatch = value;

                NotifyOfPropertyChange(() => IsMismatch);
            }
        }

        /// <summary>
        /// Re-read from the current workspace on demand. updateSelection raises its change
        /// notification after each selection update.
        /// </summary>
        public bool IsSelectedItems => m_parent.CurrentWorkspace.IsSelectedItems;

        public bool Mute
        {
            get { return m_mute; }
            set
            {
                if (m_mute == value) return;

                m_mute = value;

                NotifyOfPropertyChange(() => Mute);

                // While the selection disagrees, a new Mute value is only shown and is not written
                // to the items. ToggleMute clears IsMismatch first, so its change is written.
                if (IsMismatch)
                    return;

                update();
            }
        }

        public MuteController(BaseWorkspaceState parent)
        {
            m_parent = parent;
            m_currentSelection = new ThreadSafeList<IProvideRbMute>();
        }

        #region Subscriptions

        private void ProvideMute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_isSettingMute)
                return;

            // Only an EditableState change triggers a re-read; other notifications from the mute
            // component are ignored.
            if (e.PropertyName == "EditableState")
            {
                readMutes();
            }
        }

        private void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            updateSelection(m_parent.SelectedItems.OfType<IProvideRbMute>());
        }

        #endregion

        private void clearSelection()
        {
            using (var writeToken = m_currentSelection.Lock.CreateWriteToken())
            {
                writeToken.Acquire();

                foreach (var entity in m_currentSelection)
                {
                    entity.ProvideMute.PropertyChanged -= ProvideMute_PropertyChanged;
                }

                m_currentSelection.Clear();
            }
        }

        /// <summary>
        /// A multi-component mute is judged by its base state, and any other by EditableState. The
        /// first item sets the reference value, and the first item that differs ends the scan with
        /// a mismatch and Mute false. For example, states true, true, false give IsMismatch true
        /// and Mute false, while true, true give Mute true. An empty selection returns early and
        /// leaves both properties as they were.
        /// </summary>
        private void readMutes()
        {
            bool? mute = null;
            var isMismatch = false;

            foreach (var entity in m_currentSelection)
            {
                var isMute = (entity.ProvideMute as IEditableMultiComponent<bool>)?.BaseEditableState ??
                             entity.ProvideMute.EditableState;

                if (!mute.HasValue)
                {
                    mute = isMute;
                }
                else if (mute != isMute)
                {
                    isMismatch = true;
                    mute = false;
                    break;
                }
            }

            if (!mute.HasValue)
                return;

            // IsMismatch is assigned before Mute so that, on a mismatch, the Mute setter skips
            // update and false is not pushed into every item. When the items agree, any write-back
            // only repeats the value they already hold.
            IsMismatch = isMismatch;
            Mute = mute.Value;
        }

        private void subscribeToSelectionChanges()
        {
            m_parent.CurrentWorkspace.WorkspaceState.SelectedItemsChanged += WorkspaceState_SelectedItemsChanged;
        }

        private void unsubscribeToSelectionChanges()
        {
            m_parent.CurrentWorkspace.WorkspaceState.SelectedItemsChanged -= WorkspaceState_SelectedItemsChanged;
        }

        private void update()
        {
            // Writing each component raises its PropertyChanged. This flag makes
            // ProvideMute_PropertyChanged ignore those echoes instead of re-reading a half-updated
            // selection.
            m_isSettingMute = true;

            foreach (var entity in m_currentSelection)
            {
                if (entity.ProvideMute is IEditableMultiComponent<bool> multiComponent)
                {
                    multiComponent.BaseEditableState = m_mute;
                }
                else
                {
                    entity.ProvideMute.EditableState = m_mute;
                }
            }

            m_isSettingMute = false;
        }

        private void updateSelection(IEnumerable<IProvideRbMute> toSelect)
        {
            using (var writeToken = m_currentSelection.Lock.CreateWriteToken())
            {
                writeToken.Acquire();

                clearSelection();

                foreach (var physicalCpu in toSelect)
                {
                    m_currentSelection.Add(physicalCpu);
                    physicalCpu.ProvideMute.PropertyChanged += ProvideMute_PropertyChanged;
                }
            }

            readMutes();
            NotifyOfPropertyChange(() => IsSelectedItems);
        }

        protected override void OnActivate()
        {
            subscribeToSelectionChanges();
            updateSelection(m_parent.SelectedItems.OfType<IProvideRbMute>());
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            unsubscribeToSelectionChanges();
            // Detaches the handlers from the tracked items; Mute and IsMismatch keep their last
            // values.
            clearSelection();
            base.OnDeactivate(close);
        }

        /// <summary>
        /// After a mismatched read Mute is false, so toggling from a mismatch mutes every tracked
        /// item.
        /// </summary>
        public void ToggleMute()
        {
            IsMismatch = false;

            Mute = !Mute;
        }
    }
}
