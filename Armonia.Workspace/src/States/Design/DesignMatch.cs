/*
 * Workspace state that pairs virtual amplifiers and speakers with remote entities found by the
 * audio system. If a remote wrapper is first in the state's selection and a RemoteableEntity is
 * then added to the selected amplifiers or speakers, tryLinkSelectedItems links the two inside a
 * busy operation. It then deselects both and selects the next wrapper. A remote entity that sends
 * a call operation is linked the same way to a selected virtual whose model has the same UniqueId.
 * While an item is selected, a one-shot timer keeps asking the audio system to identify the first
 * selected remote entity. OnActivate widens columns and subscribes to audio-system events, and
 * OnDeactivate undoes both, so the two calls must come in pairs.
 */
using Armonia.Workspace.Enums;
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.Views;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AudioSystem = DalroVio.Audio.Windows.AudioSystem;
using IAudioPluginHost = DalroVio.Audio.Windows.IAudioPluginHost;
using RemoteLinkState = DalroVio.Entities.LinkState;

namespace Armonia.Workspace.States.Design;

public sealed class DesignMatch : BaseWorkspaceState
{
    /// <summary>
    /// One-shot timer with no period. Each tick schedules the next one, which gives the repeated
    /// identify calls.
    /// </summary>
    private readonly Timer m_identificationTimer;

    private bool m_canUnmatch;

    /// <summary>
    /// Column widths saved in OnActivate and put back in OnDeactivate.
    /// </summary>
    private GridLength m_previousAmplifierColumnLenght;

    private GridLength m_previousRightPluginColumnLenght;

    private GridLength m_previousSpeakersColumnLenght;


    /// <summary>
    /// Raises PropertyChanged only when the value actually changes. It is written by
    /// UpdateCanUnmatch.
    /// </summary>
    public bool CanUnmatch
    {
        get
        {
            return m_canUnmatch;
        }
        set
        {
            if (Equals(value, m_canUnmatch)) return;
            m_canUnmatch = value;
            OnPropertyChanged(nameof(CanUnmatch));
        }
    }

    public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Design_Match);

    public override bool RequireEntitiesSortedSelection => true;

    public override bool ShowTopButtonBars => true;

    public override bool UseAutomaticViewMode => true;

    public DesignMatch(Armonia.Workspace.ViewModels.Workspace workspace)
        : base(workspace)
    {
        // A Timer built with only a callback stays idle until Change is called in
        // OnSelectedItemsChanged.
        m_identificationTimer = new Timer(onTimerTick);
    }

    /// <summary>
    /// Runs when a remote device asks to be matched. It is ignored if the wrapper is missing or
    /// already linked, has no model, or matches no unlinked selected virtual entity.
    /// </summary>
    private async void AudioSystem_RemoteEntitySentCallOperation(object sender, RemoteEntityWrapperEventArgs e)
    {
        RemoteEntityWrapper remoteEntity = e.Wrapper;
        if (remoteEntity == null || remoteEntity.IsLinked)
        {
            return;
        }
        IEntityModel model = remoteEntity.Model;
        if (model == null)
        {
            return;
        }
        // Matches by model UniqueId. For example, a remote model with UniqueId 7 pairs only with a
        // selected amplifier or speaker whose model UniqueId is also 7.
        RemoteableEntity selectedVirtual = getSelectedItems().OfType<RemoteableEntity>().FirstOrDefault((RemoteableEntity re) =>
        {
            IEntityModel model2 = re.Model;
            if (model2 == null)
            {
                return false;
            }
            return model2.UniqueId == model.UniqueId;
        });
        if (selectedVirtual == null || selectedVirtual.IsLinked)
        {
            return;
        }
        Armonia.UI.Shell.IShell shell = CurrentWorkspace.Parent;
        // Emulation must be confirmed through the shell first. If the shell is missing or
        // EnsureEmulation returns false, nothing is linked.
        if (shell == null || !await shell.EnsureEmulation(true))
        {
            return;
        }
        shell.DoAsyncBusyOperation(delegate
        {
            if (shell.TryLink(selectedVirtual, remoteEntity))
            {
                // Only the virtual entity is deselected here. The remote wrapper was never part of
                // the amplifier or speaker selection checked above.
                DeselectItem(selectedVirtual);
            }
        });
    }

    private void AudioSystem_RemoteEntityWrapperAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
    {
        UpdateAutomaticViewMode();
    }

    private void AudioSystem_RemoteEntityWrapperRemoved(object sender, RemoteEntityWrapperRemovedEventArgs e)
    {
        UpdateAutomaticViewMode();
        // A removal both recomputes the view mode and empties the whole selection, not only the
        // removed wrapper.
        ClearSelectedItems();
    }

    private void SelectedAmplifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateCanUnmatch();
        CurrentWorkspace.ForceSelectedAmplifiersPropertyChange();
        // Linking is queued on a task, so this handler returns before any emulation prompt or link
        // happens. For Remove and Reset changes NewItems is null, and tryLinkSelectedItems returns
        // at once.
        Task.Factory.StartNew(() => tryLinkSelectedItems(e.NewItems));
    }

    private void SelectedSpeakers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateCanUnmatch();
        CurrentWorkspace.ForceSelectedSpeakersPropertyChange();
        Task.Factory.StartNew(() => tryLinkSelectedItems(e.NewItems));
    }

    private IEnumerable<object> getSelectedItems()
    {
        // Combined sequence of the workspace's selected amplifiers and speakers, used for matching
        // and for unmatching.
        return CurrentWorkspace.SelectedAmplifiers.Merge(CurrentWorkspace.SelectedSpeakers);
    }

    private void onTimerTick(object state)
    {
        // Only the first selected item is identified. If it is not a remote wrapper, the timer is
        // not rescheduled and identification stops.
        RemoteEntityWrapper identifiableSelectedEntity = SelectedItems.FirstOrDefault() as RemoteEntityWrapper;
        if (identifiableSelectedEntity == null)
        {
            return;
        }
        DalroVio.Audio.Windows.IAudioPluginHost audioPluginHost = Caliburn.Micro.IoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>();
        audioPluginHost.AudioSystem.IdentifyRemoteEntity(identifiableSelectedEntity.UniqueId, true);
        // Schedules a single tick 3000 ms later, so identify is sent every 3 seconds while the
        // same wrapper stays selected first.
        m_identificationTimer.Change(3000, -1);
    }

    /// <summary>
    /// Pairs the first item of the state's selection, which must be an unlinked remote wrapper,
    /// with the first unlinked RemoteableEntity among the newly added amplifier or speaker items.
    /// </summary>
    private async Task tryLinkSelectedItems(IEnumerable selectedItems)
    {
        if (selectedItems == null)
        {
            return;
        }
        RemoteEntityWrapper remoteEntity = SelectedItems.FirstOrDefault() as RemoteEntityWrapper;
        RemoteableEntity selectedVirtual = selectedItems.OfType<RemoteableEntity>().FirstOrDefault();
        if (remoteEntity != null && !remoteEntity.IsLinked && selectedVirtual != null && !selectedVirtual.IsLinked)
        {
            if (!await CurrentWorkspace.Parent.EnsureEmulation(true))
            {
                return;
            }
            CurrentWorkspace.Parent.DoAsyncBusyOperation(delegate
            {
                if (CurrentWorkspace.Parent.TryLink(selectedVirtual, remoteEntity))
                {
                    // Both sides leave the selection on success. The next added virtual entity is
                    // then paired with the wrapper selected below rather than the one just linked.
                    DeselectRange(new object[2] { selectedVirtual, remoteEntity });
                    // GetNextEntityWrapper may return null, for example after the last wrapper. In
                    // that case the selection is left empty.
                    RemoteEntityWrapper nextEntityWrapper = CurrentWorkspace.MatchPlugin.GetNextEntityWrapper(remoteEntity);
                    if (nextEntityWrapper != null)
                    {
                        SelectItem(nextEntityWrapper);
                    }
                }
            });
        }
    }

    protected override void AttachWorkspaceEvents(Armonia.Workspace.ViewModels.Workspace workspace)
    {
        base.AttachWorkspaceEvents(workspace);
        // Subscribed after base and removed before base in DetachWorkspaceEvents, so the order
        // mirrors.
        workspace.SelectedAmplifiers.CollectionChanged += SelectedAmplifiers_CollectionChanged;
        workspace.SelectedSpeakers.CollectionChanged += SelectedSpeakers_CollectionChanged;
    }

    protected override void DetachWorkspaceEvents(Armonia.Workspace.ViewModels.Workspace workspace)
    {
        workspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
        workspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
        base.DetachWorkspaceEvents(workspace);
    }

    /// <summary>
    /// Uses DualView when the workspace holds both kinds of remoteable entities, otherwise also
    /// checks the audio system's remote entities. A view-host standalone model counts as both
    /// kinds. An active speaker or touch panel model counts as a speaker, and any other model
    /// counts as an amplifier. For example, workspace amplifiers only plus one remote active
    /// speaker gives DualView. Nothing at all gives Amplifiers.
    /// </summary>
    protected override WorkspaceViewMode GetAutomaticViewMode()
    {
        bool anySpeaker = CurrentWorkspace.SpeakersEntities.OfType<IRemoteableEntity>().Any();
        bool anyAmplifier = CurrentWorkspace.AmplifiersEntities.OfType<IRemoteableEntity>().Any();
        if (anyAmplifier && anySpeaker)
        {
            return WorkspaceViewMode.DualView;
        }
        // Iterates a copy of the remote entity list and stops as soon as both kinds have been
        // seen.
        foreach (RemoteEntityWrapper remoteEntityWrapper in Caliburn.Micro.IoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem.RemoteEntities.ToList())
        {
            IEntityModel model = remoteEntityWrapper.Model;
            if (model is DalroVio.Audio.Entities.PhysicalEntities.IViewHostStandaloneModel)
            {
                anySpeaker = true;
                anyAmplifier = true;
            }
            else if (!(model is DalroVio.Entities.ActiveSpeakers.IActiveSpeakerModel) && !(model is DalroVio.Audio.Entities.PhysicalEntities.ITouchPanelModel))
            {
                anyAmplifier = true;
            }
            else
            {
                anySpeaker = true;
            }
            if (anySpeaker && anyAmplifier)
            {
                break;
            }
        }
        if (anySpeaker && anyAmplifier)
        {
            return WorkspaceViewMode.DualView;
        }
        if (!anySpeaker)
        {
            return WorkspaceViewMode.Amplifiers;
        }
        return WorkspaceViewMode.Speakers;
    }

    protected override void OnActivate()
    {
        // Desynch aggregation stays on only while this state is active. OnDeactivate turns it off
        // again.
        Caliburn.Micro.IoC.Get<IHandleDesynchWindow>().AggregateDesynchs = true;
        CurrentWorkspace.MatchPlugin.IsVisible = true;
        if (CurrentWorkspace.GetView() is Views.Workspace view)
        {
            // The amplifier and right plugin columns each get a third of the view width, for
            // example 400 px each in a 1200 px view.
            double activeColumnsLength = view.ActualWidth / 3.0;
            m_previousAmplifierColumnLenght = view.AmplifierColumn.Width;
            view.AmplifierColumn.Width = new GridLength(activeColumnsLength);
            m_previousRightPluginColumnLenght = view.RightPluginsColumn.Width;
            view.RightPluginsColumn.Width = new GridLength(activeColumnsLength);
        }

        base.OnActivate();
        UpdateCanUnmatch();
        AudioSystem audioSystem = Caliburn.Micro.IoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem;
        // These subscriptions are undone in OnDeactivate. Without that, handlers would keep firing
        // after leaving the state and pile up on each activation.
        audioSystem.RemoteEntitySentCallOperation += AudioSystem_RemoteEntitySentCallOperation;
        audioSystem.RemoteEntityWrapperAdded += AudioSystem_RemoteEntityWrapperAdded;
        audioSystem.RemoteEntityWrapperRemoved += AudioSystem_RemoteEntityWrapperRemoved;
    }

    protected override void OnDeactivate(bool close)
    {
        AudioSystem audioSystem = Caliburn.Micro.IoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem;
        audioSystem.RemoteEntitySentCallOperation -= AudioSystem_RemoteEntitySentCallOperation;
        audioSystem.RemoteEntityWrapperAdded -= AudioSystem_RemoteEntityWrapperAdded;
        audioSystem.RemoteEntityWrapperRemoved -= AudioSystem_RemoteEntityWrapperRemoved;
        base.OnDeactivate(close);
        if (CurrentWorkspace.GetView() is Views.Workspace view)
        {
            view.AmplifierColumn.Width = m_previousAmplifierColumnLenght;
            view.RightPluginsColumn.Width = m_previousRightPluginColumnLenght;
        }

        CurrentWorkspace.MatchPlugin.IsVisible = false;
        Caliburn.Micro.IoC.Get<IHandleDesynchWindow>().AggregateDesynchs = false;
    }

    protected override void OnSelectedItemsChanged(NotifyCollectionChangedAction action, IList items)
    {
        base.OnSelectedItemsChanged(action, items);
        // A null items list leaves the timer as it is.
        if (items == null)
        {
            return;
        }
        if (action == NotifyCollectionChangedAction.Add)
        {
            // A due time of 0 makes the tick run immediately and start the identify cycle.
            m_identificationTimer.Change(0, -1);
            return;
        }
        // Any other action stops the cycle. The first remote wrapper in the affected items is then
        // told on a background task to stop identifying.
        m_identificationTimer.Change(-1, -1);
        RemoteEntityWrapper item = items.OfType<RemoteEntityWrapper>().FirstOrDefault();
        if (item != null)
        {
            Task.Factory.StartNew(delegate
            {
                Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem.IdentifyRemoteEntity(item.UniqueId, false);
            });
        }
    }

    public override bool CanDragItems(object itemToDrag)
    {
        // Connection path entities cannot be dragged in this state. Every other item can.
        return !(itemToDrag is IConnectionPathEntity);
    }

    public void UnMatch()
    {
        IApplicationBusyManager busyManager = CurrentWorkspace.Parent;
        // Runs inside the shell's busy operation. Each linked selected RemoteableEntity is
        // unlinked and deselected one by one, then whatever remains selected is cleared.
        busyManager.DoAsyncBusyOperation(delegate()
        {
            // Unmatch the selected remote entities
            // The selected collections might change after an unmatch
            // (e.g. some entities might be removed from the collection),
            // so we need to create a copy of the current remoteEntities first
            foreach (RemoteableEntity remoteEntity in getSelectedItems().OfType<RemoteableEntity>().Where(x => x.IsLinked).ToList())
            {
                CurrentWorkspace.Parent.AudioHost.AudioSystem.Unlink(remoteEntity);
                DeselectItem(remoteEntity);
            }
            ClearSelectedItems();
        });
    }

    public void UpdateCanUnmatch()
    {
        // An empty selection gives false. Any selected RemoteableEntity whose LinkState is not
        // None gives true.
        bool canUnmatch = getSelectedItems().OfType<RemoteableEntity>().Any(x => x.LinkState != RemoteLinkState.None);
        CanUnmatch = canUnmatch;
    }
}
