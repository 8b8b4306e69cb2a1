/*
 * Exposes a mute/solo rubber band that holds two child rubber bands, SimpleMute and LineMutes,
 * both built on the same parent workspace state and activated and deactivated together with it. It
 * also mirrors the workspace state's current selection into SelectedItems and raises a change
 * notification whenever that selection changes. It applies only while the workspace state is
 * TuneMuteSolo.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class MuteSolo : BaseRubberBand
    {
        #region private fields


        private IList<Object> m_selectedItems;

        #endregion

        #region public properties

        public SimpleMute SimpleMuteRubber { get; private set; }
        public LineMutes LineMutesRubber { get; private set; }
        public IList<Object> SelectedItems
        {
            get { return m_selectedItems; }
            set
            {
                // Reference comparison, so assigning the same list instance again raises no
                // notification.
                if (m_selectedItems == value)
                    return;
                m_selectedItems = value;
                NotifyOfPropertyChange(() => SelectedItems);
            }

        }

        #endregion
        #region constructor
        public MuteSolo(BaseWorkspaceState parent)
            : base(parent)
        {
            SimpleMuteRubber = new SimpleMute(parent);
            LineMutesRubber = new LineMutes(parent);
        }

        #endregion

        #region private methods

        protected override void WorkspaceState_SelectedItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Clearing first makes the next assignment differ from the stored value, so a
            // notification is raised even when the state returns the same list instance.
            SelectedItems = null;
            SelectedItems = CurrentWorkspace.WorkspaceState.SelectedItems;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneMuteSolo;
        }

        protected override void OnActivate()
        {
            // The base is activated before the children, and in OnDeactivate the children are
            // deactivated before the base, so the children run only inside the parent's active
            // span.
            base.OnActivate();
            SimpleMuteRubber.Activate();
            LineMutesRubber.Activate();
        }
        protected override void OnDeactivate(bool close)
        {
            SimpleMuteRubber.Deactivate(close);
            LineMutesRubber.Deactivate(close);
            base.OnDeactivate(close);
        }

        #endregion

    }
}
