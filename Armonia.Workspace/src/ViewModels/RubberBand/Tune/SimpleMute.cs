/*
 * Shows one combined mute flag for the speakers selected in the workspace and pushes changes to
 * that flag back to each of them. Activation subscribes to selection changes and loads the current
 * IProvideRbMute speakers. Each loaded speaker's ProvideMute is watched for EditableState changes,
 * which are folded into Mute and IsMismatch by readMutes. Setting Mute while there is no mismatch
 * writes the value to every selected speaker through update. Deactivation unsubscribes and empties
 * the selection.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class SimpleMute : BaseRubberBand
    {
        #region private fields

        /// <summary>
        /// Holds the speakers whose ProvideMute handlers are attached; every item added here gets a
        /// handler, and clearSelection removes each one before the list is cleared.
        /// </summary>
        private readonly ThreadSafeList<IProvideRbMute> m_currentSelection;
        private bool m_isMismatch;
        /// <summary>
        /// True only while update writes EditableState, so the writes do not feed back into
        /// readMutes.
        /// </summary>
        private bool m_isSettingMute;
        private bool m_mute;

        #endregion

        #region public properties

        public bool IsMismatch
        {
            get { return m_isMismatch; }
            set
            {
                if (m_isMismatch == value)
                    return;
                m_isMismatch = value;
                NotifyOfPropertyChange(() => IsMismatch);
            }
        }
        public bool Mute
        {
            get { return m_mute; }
            set
            {
                if (m_mute == value)
                    return;
                m_mute = value;
                NotifyOfPropertyChange(() => Mute);
                // On a mismatch the flag is only for display, so the speakers are left as they are
                // until ToggleMute clears IsMismatch.
                if (!IsMismatch)
                    update();
            }
        }
        public Boolean IsSelectedItems
        {
            get { return Parent.CurrentWorkspace.IsSelectedItems; }
        }
        #endregion
        #region constructor
        public SimpleMute(BaseWorkspaceState parent)
            : base(parent)
        {
            m_currentSelection = new ThreadSafeList<IProvideRbMute>();
        }
        #endregion

        #region handlers

        private void ProvideMute_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (m_isSettingMute)
                return;

            if (e.PropertyName == "EditableState")
                readMutes();
        }
        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            updateSelection(CurrentWorkspace.SelectedSpeakers.OfType<IProvideRbMute>());
        }

        #endregion

        #region private methods

        private void attachEvents()
        {
            // Removing before adding keeps a single subscription if OnActivate runs more than
            // once.
            CurrentWorkspace.WorkspaceState.SelectedItemsChanged -= SelectedItems_CollectionChanged;
            CurrentWorkspace.WorkspaceState.SelectedItemsChanged += SelectedItems_CollectionChanged;
        }
        private void clearSelection()
        {
            using (var token = m_currentSelection.Lock.CreateWriteToken())
            {
                token.Acquire();
                foreach (var item in m_currentSelection)
                {
                    item.ProvideMute.PropertyChanged -= ProvideMute_PropertyChanged;
                }
                m_currentSelection.Clear();
            }
        }
        private void detachEvents()
        {
            CurrentWorkspace.WorkspaceState.SelectedItemsChanged -= SelectedItems_CollectionChanged;
        }



        private void readMutes()
        {
            // Null means no item has been read yet; it stays null for an empty selection, and then
            // Mute and IsMismatch keep their old values.
            bool? mute = null;
            Boolean mismatch = false;
            foreach (var item in m_currentSelection)
            {
                if (mute == null)
                    mute = item.ProvideMute.EditableState;
                else if (mute != item.ProvideMute.EditableState)
                {
                    // Example: states true, false give mismatch true and Mute false; states true,
                    // true give mismatch false and Mute true.
                    mismatch = true;
                    mute = false;
                    break;
                }
            }

            if (mute == null)
                return;

            // IsMismatch is set before Mute so that on a mismatch the Mute setter skips update;
            // when all items agree, update writes the value they already hold.
            IsMismatch = mismatch;
            Mute = mute.Value;
        }

        private void update()
        {
            m_isSettingMute = true;
            foreach (var item in m_currentSelection)
            {
                item.ProvideMute.EditableState = m_mute;
            }
            m_isSettingMute = false;
        }
        private void updateSelection(IEnumerable<IProvideRbMute> toSelect)
        {
            using (var token = m_currentSelection.Lock.CreateWriteToken())
            {
                token.Acquire();
                // Old items are unsubscribed before new ones are added, so speakers that are no
                // longer selected stop triggering readMutes.
                clearSelection();
                foreach (var item in toSelect)
                {
                    m_currentSelection.Add(item);
                    item.ProvideMute.PropertyChanged += ProvideMute_PropertyChanged;
                }
            }
            // Called after the write token is released and after all handlers are attached.
            readMutes();
        }

        #endregion

        #region BaseRubberBand methods

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneMuteSolo;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            attachEvents();
            updateSelection(CurrentWorkspace.SelectedSpeakers.OfType<IProvideRbMute>());
        }
        protected override void OnDeactivate(bool close)
        {
            detachEvents();
            clearSelection();
            base.OnDeactivate(close);
        }
        #endregion

        #region public methods

        public void ToggleMute()
        {
            // Clearing the mismatch first lets the Mute setter call update; for example a mixed
            // selection with Mute false ends with every speaker set to true.
            IsMismatch = false;
            Mute = !Mute;
        }

        #endregion
    }
}
