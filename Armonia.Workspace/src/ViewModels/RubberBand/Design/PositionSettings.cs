/*
 * Tracks which amplifiers and speakers are selected in the workspace and, when exactly one speaker
 * is selected whose first speaker mate sits on a channel linked to more than one speaker way,
 * shows controls to move that mate up or down. ChangePosition swaps the mate's position with its
 * nearest neighbour on the same channel. It then swaps the two speakers' designer boxes on the
 * canvas and exchanges the two speaker ids inside connection anchor ids. selectionChanged fills
 * the cached speaker and mate that ChangePosition later reads on a background task. Selection
 * events are only subscribed between activation and deactivation or disposal.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Projects;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Armonia.Workspace.ViewModels.RubberBand.Design
{
    public class PositionSettings : BaseRubberBand
    {
        #region Private fields

        private bool m_canDecrement;
        private bool m_canIncrement;
        /// <summary>
        /// Set for the duration of a swap; ChangePosition refuses to start another while it is
        /// true.
        /// </summary>
        private bool m_isChangingPosition;
        /// <summary>
        /// Both cached selections are null unless ShowPosition was set true by the last
        /// selectionChanged run.
        /// </summary>
        private ISpeaker m_selectedSpeaker;
        private ISpeakerMate m_selectedSpeakerMate;
        /// <summary>
        /// Raised while selectionChanged rewrites the cached selection, so ChangePosition bails out
        /// instead of reading half-updated fields.
        /// </summary>
        private bool m_selectionChanging;
        private bool m_showPosition;

        #endregion Private fields

        #region Public Properties

        /// <summary>
        /// True when another mate on the same channel has a lower position; it is only recomputed
        /// when ShowPosition becomes true, so it keeps its last value while hidden.
        /// </summary>
        public bool CanDecrement
        {
            get => m_canDecrement;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_canDecrement);
        }

        /// <summary>
        /// True when another mate on the same channel has a higher position; like CanDecrement, it
        /// is recomputed only when the controls are shown.
        /// </summary>
        public bool CanIncrement
        {
            get => m_canIncrement;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_canIncrement);
        }

        public bool IsChangingPosition
        {
            get => m_isChangingPosition;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_isChangingPosition);
        }

        public bool ShowPosition
        {
            get => m_showPosition;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_showPosition);
        }

        #endregion Public Properties

        #region Constructor

        public PositionSettings(BaseWorkspaceState parent) : base(parent)
        {
        }

        #endregion Constructor

        #region Private methods

        #region Events

        private void SelectedAmplifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            selectionChanged();
        }

        private void SelectedSpeakers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            selectionChanged();
        }

        #endregion Events

        /// <summary>
        /// Unsubscribing before subscribing keeps a single handler per collection if activation
        /// happens more than once.
        /// </summary>
        private void attachEvents()
        {
            CurrentWorkspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
            CurrentWorkspace.SelectedAmplifiers.CollectionChanged += SelectedAmplifiers_CollectionChanged;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged += SelectedSpeakers_CollectionChanged;
        }

        private void detachEvents()
        {
            CurrentWorkspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
        }

        /// <summary>
        /// Rebuilds the cached speaker and mate from the current selection and decides whether the
        /// position controls are shown. For example, two selected speakers, or none, hide the
        /// controls. So does a single speaker with no mates.
        /// </summary>
        private void selectionChanged()
        {
            m_selectionChanging = true;
            // Amplifiers and speakers are merged and only entries that implement ISpeaker survive,
            // so a selected amplifier counts toward the total only if it is also an ISpeaker.
            var selectedEntities = CurrentWorkspace.SelectedAmplifiers.Merge(CurrentWorkspace.SelectedSpeakers).OfType<ISpeaker>().ToList();
            ISpeaker speaker = null;
            ISpeakerMate mate = null;

            if (selectedEntities.Count > 1 || selectedEntities.Count == 0)
            {
                speaker = null;
                mate = null;
            }
            else
            {
                speaker = selectedEntities[0];
                // Only the speaker's first mate is considered, even if it has several.
                mate = speaker.SpeakerMates.FirstOrDefault();
            }
            if (speaker != null && mate != null)
            {
                // Reordering only makes sense when the channel drives more than one speaker way;
                // with a single way there is nothing to swap with.
                if (mate.Channel.LinkedSpeakerWays.Count > 1)
                {
                    m_selectedSpeaker = speaker;
                    m_selectedSpeakerMate = mate;
                    // The comparisons are strict, so a mate at the highest position gets
                    // CanIncrement false, and a mate at the lowest gets CanDecrement false.
                    CanIncrement = mate.Channel.SpeakerMates.Any(x => x.Position > mate.Position);
                    CanDecrement = mate.Channel.SpeakerMates.Any(x => x.Position < mate.Position);
                    ShowPosition = true;
                }
                else
                {
                    m_selectedSpeaker = null;
                    m_selectedSpeakerMate = null;
                    ShowPosition = false;
                }
            }
            else
            {
                m_selectedSpeaker = null;
                m_selectedSpeakerMate = null;
                ShowPosition = false;
            }
            m_selectionChanging = false;
        }

        #endregion Private methods

        #region Protected methods

        /// <summary>
        /// Handlers are removed only on managed disposal, so the workspace collections stop calling
        /// into a disposed instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                detachEvents();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is offered only in the design add, zones and controls states.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is DesignAdd || state is DesignZones || state is DesignControls;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            attachEvents();
        }

        protected override void OnDeactivate(bool close)
        {
            detachEvents();
            base.OnDeactivate(close);
        }

        #endregion Protected methods

        #region Public methods

        /// <summary>
        /// Swaps the selected mate with its neighbour in position order. For example, with mates at
        /// 1, 2, 3 and 5 and the selected one at 2, increment picks 3 and decrement picks 1. After
        /// an increment the selected mate holds 3 and the other holds 2. The work runs on a started
        /// task that the caller does not wait for.
        /// </summary>
        public void ChangePosition(bool increment)
        {
            // These cheap checks on the calling thread avoid starting a task that would do
            // nothing.
            if (m_selectionChanging || IsChangingPosition || m_selectedSpeakerMate == null || m_selectedSpeaker == null) return;

            Task.Factory.StartNew(async () =>
            {
                // The fields are read again inside the task because the selection may change
                // between the call and the task starting.
                if (m_selectionChanging) return;
                var currentMate = m_selectedSpeakerMate;
                if (currentMate != null)
                {
                    var currentSpeaker = m_selectedSpeaker;
                    if (currentSpeaker != null)
                    {
                        if (IsChangingPosition) return;
                        IsChangingPosition = true;
                        try
                        {
                            // Sorting before the filter makes FirstOrDefault return the closest
                            // position in the chosen direction, or null at either end.
                            var nextMate = increment ? currentMate.Channel.SpeakerMates.OrderBy(x => x.Position).Where(x => x.Position > currentMate.Position).FirstOrDefault() : currentMate.Channel.SpeakerMates.OrderByDescending(x => x.Position).Where(x => x.Position < currentMate.Position).FirstOrDefault();
                            if (nextMate != null)
                            {
                                // The speakers on the channel come from the parents of its linked
                                // speaker ways; Distinct removes repeats when one speaker owns
                                // several ways.
                                var speakers = currentMate.Channel.LinkedSpeakerWays.Select(x => x.Parent).Distinct().ToList();

                                // The neighbour speaker is the one that owns the next mate. If no
                                // linked speaker owns it, nothing is changed.
                                var nextSpeaker = speakers.FirstOrDefault(x => x.SpeakerMates.Contains(nextMate));
                                if (nextSpeaker != null)
                                {
                                    DesignerBoxItem currentItem = null;
                                    DesignerBoxItem nextItem = null;

                                    // The visual containers are looked up on the UI thread. The
                                    // two captured locals are filled there and read by the null
                                    // check that follows.
                                    Execute.OnUIThread(() =>
                                    {
                                        var items = CurrentWorkspace.AmplifiersItems.Merge(CurrentWorkspace.SpeakersItems);
                                        var item = items.FirstOrDefault(x => x.Content == currentSpeaker);
                                        if (item != null)
                                        {
                                            currentItem = item.FindParent<DesignerBoxItem>();
                                        }

                                        items = CurrentWorkspace.AmplifiersItems.Merge(CurrentWorkspace.SpeakersItems);
                                        item = items.FirstOrDefault(x => x.Content == nextSpeaker);
                                        if (item != null)
                                        {
                                            nextItem = item.FindParent<DesignerBoxItem>();
                                        }
                                    });

                                    if (currentItem != null && nextItem != null)
                                    {
                                        // The neighbour's position is saved before it is
                                        // overwritten, because the second call needs it.
                                        var nextPosition = nextMate.Position;

                                        // The neighbour is moved first. If that fails nothing has
                                        // changed yet, so only an error is shown.
                                        var setResult = await nextMate.SetPosition(currentMate.Position);
                                        if (!setResult)
                                        {
                                            IoC.Get<IWindowManagerEx>().ShowMessageBox(text: "Error while setting position",
                                                caption: AudioCommonTextKeys.Error.GetString(),
                                                button: MessageBoxButton.OK,
                                                image: MessageBoxImage.Error,
                                                defaultResult: MessageBoxResult.OK);

                                            return;
                                        }

                                        // If the second move fails, the neighbour is set back to
                                        // its saved position so the two mates do not end up
                                        // sharing one position.
                                        if (!await currentMate.SetPosition(nextPosition))
                                        {
                                            await nextMate.SetPosition(nextPosition);
                                            IoC.Get<IWindowManagerEx>().ShowMessageBox(text: "Error while setting position",
                                                caption: AudioCommonTextKeys.Error.GetString(),
                                                button: MessageBoxButton.OK,
                                                image: MessageBoxImage.Error,
                                                defaultResult: MessageBoxResult.OK);

                                            return;
                                        }

                                        // The two boxes trade canvas coordinates, so each speaker
                                        // appears where the other was.
                                        Execute.OnUIThread(() =>
                                        {
                                            var currentDesignerBoxItemLeft = DesignerCanvas.GetLeft(currentItem);
                                            var currentDesignerBoxItemTop = DesignerCanvas.GetTop(currentItem);

                                            var nextDesignerBoxItemLeft = DesignerCanvas.GetLeft(nextItem);
                                            var nextDesignerBoxItemTop = DesignerCanvas.GetTop(nextItem);

                                            DesignerCanvas.SetLeft(nextItem, currentDesignerBoxItemLeft);
                                            DesignerCanvas.SetTop(nextItem, currentDesignerBoxItemTop);
                                            DesignerCanvas.SetLeft(currentItem, nextDesignerBoxItemLeft);
                                            DesignerCanvas.SetTop(currentItem, nextDesignerBoxItemTop);
                                        });

                                        var currentSpeakerId = currentSpeaker.Id.ToString();
                                        var nextSpeakerId = nextSpeaker.Id.ToString();

                                        // Connection anchors embed speaker ids as text, and each
                                        // anchor has its two ids exchanged. An anchor containing
                                        // the current id gets the next id and the reverse. The
                                        // else-if stops an anchor just rewritten to the next id
                                        // from being switched straight back.
                                        foreach (var workspaceEntity in CurrentWorkspace.AmplifiersEntities.Merge(CurrentWorkspace.SpeakersEntities).OfType<IConnectionPathEntity>())
                                        {
                                            if (workspaceEntity.SourceAnchorId.EditableState?.Contains(currentSpeakerId) == true)
                                            {
                                                workspaceEntity.SourceAnchorId.EditableState = workspaceEntity.SourceAnchorId.EditableState.Replace(currentSpeakerId, nextSpeakerId);
                                            }
                                            else if (workspaceEntity.SourceAnchorId.EditableState?.Contains(nextSpeakerId) == true)
                                            {
                                                workspaceEntity.SourceAnchorId.EditableState = workspaceEntity.SourceAnchorId.EditableState.Replace(nextSpeakerId, currentSpeakerId);
                                            }

                                            if (workspaceEntity.TargetAnchorId.EditableState?.Contains(currentSpeakerId) == true)
                                            {
                                                workspaceEntity.TargetAnchorId.EditableState = workspaceEntity.TargetAnchorId.EditableState.Replace(currentSpeakerId, nextSpeakerId);
                                            }
                                            else if (workspaceEntity.TargetAnchorId.EditableState?.Contains(nextSpeakerId) == true)
                                            {
                                                workspaceEntity.TargetAnchorId.EditableState = workspaceEntity.TargetAnchorId.EditableState.Replace(nextSpeakerId, currentSpeakerId);
                                            }
                                        }

                                        // The selection is re-read so that CanIncrement and
                                        // CanDecrement reflect the mate's new position.
                                        selectionChanged();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The log reads the field again rather than currentMate, so the text
                            // may lack mate details if the selection was cleared meanwhile.
                            ex.LogAsError("Exception changing position for " + m_selectedSpeakerMate?.GetLogInfos() + " ");
                        }
                        finally
                        {
                            // Runs on every exit, including the early returns after an error
                            // message, so the controls accept a new swap afterwards.
                            IsChangingPosition = false;
                        }
                    }
                }
            });
        }

        #endregion Public methods
    }
}
