/*
 * Groups a simple-mute and a line-mutes rubber band, both built on the same workspace state, and
 * exposes the state's current selection for binding. It serves the tune and show mute states, and
 * activates and deactivates its two children together with itself.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models;
using DalroVio.Audio.Windows.InstallSys;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Armonia.Workspace.States.Tune;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Armonia.Workspace.States;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Network;
using Armonia.Workspace.States.Show;


namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class Mute : BaseRubberBand
    {
        public SimpleMute SimpleMuteRubber { get; private set; }
        public LineMutes LineMutesRubber { get; private set; }
        private IList<object> m_selectedItems;
        public IList<object> SelectedItems
        {
            get { return m_selectedItems; }
            set
            {
                // Assigning the same reference is ignored and raises no notification.
                if (m_selectedItems == value)
                    return;
                m_selectedItems = value;
                NotifyOfPropertyChange(() => SelectedItems);
            }
        }

        public Mute(BaseWorkspaceState parent) : base(parent)
        {
            SimpleMuteRubber = new SimpleMute(parent);
            LineMutesRubber = new LineMutes(parent);
        }

        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Clearing first defeats the same-reference check in the setter, so bindings are
            // notified even when the state hands back the same collection instance after its
            // contents changed.
            this.SelectedItems = null;
            this.SelectedItems = CurrentWorkspace.WorkspaceState.SelectedItems;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneMute || state is ShowMute;
        }

        protected override void OnActivate()
        {
            // The base activates first and then the children; deactivation runs in reverse,
            // children before the base.
            base.OnActivate();
            SimpleMuteRubber.Activate();
            LineMutesRubber.Activate();
        }

        protected override void OnDeactivate(Boolean close)
        {
            SimpleMuteRubber.Deactivate(close);
            LineMutesRubber.Deactivate(close);
            base.OnDeactivate(close);
        }
    }
}
