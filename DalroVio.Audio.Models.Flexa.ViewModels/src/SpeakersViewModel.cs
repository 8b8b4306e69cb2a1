/*
 * Turns the model's speakers and ways into bindable collections for one tab. When the model is
 * assigned, each way is wrapped in a WayViewModel. CreateItems then rebuilds the speaker lists and
 * the "Out n" way items under a lock, and runs again whenever bridge state, way visibility or the
 * routing configuration's editable state changes. Each way item's property changes are watched, so
 * the group's IsInAlarm follows its ways and the AlarmSynch flags of alarmed ways are cleared and
 * set again together. ItemChanged handles a selection change: it carries a speaker's selected
 * sub-item across and starts or stops live impedance graph refresh.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using static DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.ViewModels.Components;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	[Export]
	public class SpeakersViewModel : EntityViewModelBase,
        ISignalProcessingLineGroupBlockViewModel,
        IFlexaTabViewModel
	{
        #region Properties

        private int m_selectedLine;
        private int m_selectedItem;

        /// <summary>
        /// m_speakers holds every speaker whose view model was found, and m_activeSpeakers holds
        /// only those with at least one visible way. CreateItems refills both, and they are exposed
        /// only through read-only wrappers.
        /// </summary>
        private readonly ThreadSafeObservableCollection<SpeakerViewModel> m_speakers;
        private readonly ThreadSafeObservableCollection<SpeakerViewModel> m_activeSpeakers;

        /// <summary>
        /// Taken from the model's internal routing in OnModelAssigned and kept so the handler can
        /// be detached again in DisposeManagedResources.
        /// </summary>
        private StringComponent m_configuration;

        public PreOutputProcessingViewModel WholePreOutputProcessing
        {
            get
            {
                return ViewModelManager.GetViewModel<FlexaViewModel>(RootEntity).PreOutputProcessing;
            }
        }

        public string Description
        {
            get
            {
                return LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_Ways);
            }
        }

        /// <summary>
        /// True when any entry of Ways reports an alarm; it is written only by EvaluateIsInAlarm,
        /// and change notification fires only when the value actually flips.
        /// </summary>
        private bool m_isInAlarm;
        public bool IsInAlarm
        {
            get { return m_isInAlarm; }
            private set
            {
                if (m_isInAlarm == value)
                    return;

                m_isInAlarm = value;
                NotifyOfPropertyChange(() => IsInAlarm);
            }
        }

        public InputProcessingViewModel WholeInputProcessing
		{
			get
			{
				return ViewModelManager.GetViewModel<InputProcessingViewModel>(RootEntity.InputProcessing);
			}
		}

        /// <summary>
        /// Filled once in OnModelAssigned, not in CreateItems, so a rebuild does not change it.
        /// Ways whose view model lookup returns null are skipped, so it can hold fewer entries than
        /// the model.
        /// </summary>
        public List<WayViewModel> Ways { get; init; }




        public IThreadSafeReadOnlyObservableCollection<SpeakerViewModel> Speakers { get; }



        public IReadOnlyBindableCollection<SpeakerViewModel> ActiveSpeakersBindable { get; }




        public int SelectedItem
        {
            get
            {
                return m_selectedItem;
            }
            set
            {
                if (m_selectedItem != value)
                {
                    m_selectedItem = value;
                    NotifyOfPropertyChange("SelectedItem");
                }
            }
        }

        /// <summary>
        /// One "*" per way whose State is non-null and visible, joined by commas. For example,
        /// three visible ways give "*,*,*" and none gives an empty string. It is re-notified at the
        /// end of CreateItems.
        /// </summary>
        public string RowsDefinitions
        {
            get
            {
                return string.Join(",", Enumerable.Repeat("*", Ways.Select(x => x.State).Where(x => x != null && x.IsVisible).Count()).ToArray());
            }
        }

        /// <summary>
        /// Serialises the rebuild in CreateItems against the snapshots taken in resetAlarmSynch and
        /// setAlarmSynch, which can run on background tasks.
        /// </summary>
        private readonly object m_speakersConfigLock = new object();

        public int SelectedLine
		{
			get
			{
				return m_selectedLine;
			}
			set
			{
				if (m_selectedLine != value)
				{
					m_selectedLine = value;
					NotifyOfPropertyChange("SelectedLine");
				}
			}
		}
        #endregion

        #region Constructors

        public SpeakersViewModel()
		{
            Ways = new List<WayViewModel>();
            this.m_speakers = new ThreadSafeObservableCollection<SpeakerViewModel>();
            this.Speakers = this.m_speakers.AsReadOnly();

            this.m_activeSpeakers = new ThreadSafeObservableCollection<SpeakerViewModel>();
            // The full list is exposed through AsReadOnly, while the active list gets a bindable
            // read-only wrapper.
            this.ActiveSpeakersBindable = ((DalroVio.Collections.ObjectModel.IObservableCollection<SpeakerViewModel>)this.m_activeSpeakers).AsReadOnlyBindable();

            SelectedItem = 0;
        }


        #endregion

        #region BaseViewModelBase Overrides

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Each way view model gets this as parent before being kept.
            foreach (var way in Model.Ways)
            {
                var vm = ViewModelManager.GetViewModel<WayViewModel>(way);
                if (vm != null)
                {
                    vm.Parent = this;
                    Ways.Add(vm);
                }
            }
            // Items are built before the configuration handler is attached, and EvaluateIsInAlarm
            // runs last so IsInAlarm reflects the ways just loaded.
            CreateItems();

            this.m_configuration = this.Model.InternalRouting.Configuration;
            m_configuration.PropertyChanged += OnConfigurationPropertyChanged;

            EvaluateIsInAlarm();
        }
		
        /// <summary>
        /// Detaches the configuration handler, disposes the speaker view models currently listed,
        /// and removes the way handler from every entry of Ways before base disposal.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_configuration.PropertyChanged -= OnConfigurationPropertyChanged;

            foreach (var tmp in this.m_speakers)
            {
                tmp.Dispose();
            }

            foreach (var tmp in Ways)
            {
                tmp.PropertyChanged -= way_propertyChanged;
            }

            base.DisposeManagedResources();
        }
		
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // Either change can alter which ways are visible or bridged, so the whole item set
                // is rebuilt.
                case "BridgeState":
                case "WayVisibility":
                    CreateItems();
                    break;
            }
        }

        private void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(StringComponent.EditableState)))
            {
                CreateItems();
            }
        }

        /// <summary>
        /// Rebuilds the speaker lists inside the lock, then creates the way items outside it, then
        /// refreshes alarm flags and bound properties. It returns at once if no model is assigned
        /// yet.
        /// </summary>
        private void CreateItems()
        {
            var speakers = this.Model;
            if (speakers == null)
            {
                return;
            }

            lock (m_speakersConfigLock)
            {
                this.ClearItems();
                this.m_speakers.Clear();
                this.m_activeSpeakers.Clear();

                int rowIndex = 0;

                foreach (var speaker in speakers.Speakers)
                {
                    var speakerViewModel = ViewModelManager.GetViewModel<SpeakerViewModel>(speaker);
                    if (speakerViewModel != null)
                    {
                        speakerViewModel.Parent = this;
                        speakerViewModel.AssignWays();

                        // FirstWayIndex is the running total of visible ways in earlier speakers.
                        // If speaker A has 2 visible ways and B has 3, A starts at 0, B at 2, and
                        // a third speaker at 5.
                        speakerViewModel.FirstWayIndex = rowIndex;

                        var wayViewmodels = speakerViewModel.VisibleWays.ToList();
                        speakerViewModel.WayCount = wayViewmodels.Count;

                        // Counts only the visible ways that have bridging enabled.
                        speakerViewModel.BridgedWayCount = wayViewmodels.Count(way => way.IsBridgeEnabled.Value);

                        this.m_speakers.Add(speakerViewModel);
                        rowIndex += speakerViewModel.WayCount;
                        // A speaker with no visible ways still appears in Speakers but is left out
                        // of the active list.
                        if (speakerViewModel.WayCount > 0)
                        {
                            this.m_activeSpeakers.Add(speakerViewModel);
                        }
                    }
                }

                // Runs only after every speaker has been placed, so all FirstWayIndex and WayCount
                // values are final.
                foreach (SpeakerViewModel speakerViewModel in this.m_speakers)
                {
                    speakerViewModel.UpdateRelativeIndex();
                }
            }

            // Every model way is offered an item labelled with its user-facing global index. Items
            // whose ViewModel is null are neither added nor subscribed.
            foreach (var way in speakers.Ways)
            {
                Item<WayViewModel> item = new Item<WayViewModel>()
                {
                    Description = $"Out {way.GlobalIndexForUser}",
                    Model = way
                };

                WayViewModel vm = item.ViewModel;
                if (vm != null)
                {
                    vm.PropertyChanged += this.way_propertyChanged;
                    this.AddItem(item);
                }
            }

            // Marks AlarmSynch on the new items whose way is already in alarm.
            setAlarmSynch();

            NotifyOfPropertyChange("Items");

            NotifyOfPropertyChange(() => RowsDefinitions);

            // Only a negative line index is corrected; any other value is kept.
            if (SelectedLine < 0)
                SelectedLine = 0;
        }

        /// <summary>
        /// Detaches the handler attached in CreateItems, so a removed way item no longer drives
        /// alarm handling.
        /// </summary>
        protected override void OnItemRemoved(object item)
        {
            if (item is Item<WayViewModel> itemWay)
            {
                WayViewModel way = itemWay.ViewModel;
                if (way != null)
                {
                    way.PropertyChanged -= this.way_propertyChanged;
                }
            }

            base.OnItemRemoved(item);
        }

        /// <summary>
        /// Reacts only to IsInAlarm. When a way enters alarm, a background task clears AlarmSynch
        /// on all way items, waits 100 ms, and sets it again on every alarmed way, so their flags
        /// restart together. When a way leaves alarm, only its own flag is cleared.
        /// EvaluateIsInAlarm runs on the raising thread without waiting for the task.
        /// </summary>
        private  void way_propertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WayViewModel.IsInAlarm))
            {
                WayViewModel wvm = (WayViewModel)sender;
                if (wvm != null)
                {
                    Task.Factory.StartNew(() =>
                    {
                        if (wvm.IsInAlarm)
                        {
                            resetAlarmSynch();
                            Thread.Sleep(100);
                            setAlarmSynch();
                        }
                        else
                        {
                            wvm.AlarmSynch = false;
                        }
                    });
                }

                EvaluateIsInAlarm();
            }
        }

        /// <summary>
        /// Evaluated over Ways, the list built in OnModelAssigned, not over the current items.
        /// </summary>
        private void EvaluateIsInAlarm()
        {
            IsInAlarm = Ways.Any(x => x.IsInAlarm);
        }

        private void resetAlarmSynch()
        {
            // The items are copied under the lock so the flags can be written without holding it
            // while CreateItems rebuilds the collection.
            List<Item<WayViewModel>> items;
            lock (m_speakersConfigLock)
            {
                items = Items.OfType<Item<WayViewModel>>().ToList();
            }

            foreach (var item in items)
            {
                WayViewModel way = item.ViewModel;
                if (way != null)
                {
                    way.AlarmSynch = false;
                }
            }
        }

        private void setAlarmSynch()
        {
            List<Item<WayViewModel>> items;
            lock (m_speakersConfigLock)
            {
                items = Items.OfType<Item<WayViewModel>>().ToList();
            }

            foreach (var item in items)
            {
                WayViewModel way = item.ViewModel;

                if (way != null)
                {
                    if (way.IsInAlarm)
                    {
                        way.AlarmSynch = true;
                    }
                }
            }
        }

        #endregion BaseViewModelBase Overrides


        /// <summary>
        /// When selection moves from one speaker item to another, the new speaker inherits the old
        /// one's sub-item index.
        /// </summary>
        public void ItemChanged(SelectionChangedEventArgs selectionChangedEventArgs)
        {
            if (selectionChangedEventArgs.RemovedItems.Count > 0 && selectionChangedEventArgs.AddedItems.Count > 0)
            {
                if (selectionChangedEventArgs.RemovedItems[0] as Item<SpeakerViewModel> is Item<SpeakerViewModel> removedItem &&
                    selectionChangedEventArgs.AddedItems[0] as Item<SpeakerViewModel> is Item<SpeakerViewModel> addedItem)
                {
                    var removedSpeaker = removedItem.ViewModel;
                    var addedSpeaker = addedItem.ViewModel;

                    if (removedSpeaker != null && addedSpeaker != null)
                    {
                        addedSpeaker.SelectedItem = removedSpeaker.SelectedItem;
                    }
                }
            }

            // Leaving a way item stops its live impedance graph timer.
            if (selectionChangedEventArgs.RemovedItems.Count > 0 &&
                selectionChangedEventArgs.RemovedItems[0] is Item<WayViewModel> itemRemoved)
            {
                WayViewModel wayRemoved = itemRemoved.ViewModel;
                if (wayRemoved is not null)
                {
                    var viewModel = wayRemoved.LiveImpedance;
                    if (viewModel is not null)
                        viewModel.StopTimerForGraphRefresh();
                }
            }

            if (selectionChangedEventArgs.AddedItems.Count > 0
                && selectionChangedEventArgs.AddedItems[0] is Item<WayViewModel> itemSelectionChanged)
            {
                WayViewModel waySelectionChanged = itemSelectionChanged.ViewModel;
                if (waySelectionChanged is not null)
                {
                    var viewModel = waySelectionChanged.LiveImpedance;

                    // Uses the shared index if it is below the item count, else 0, then clamps it
                    // to Count - 1. A shared index of 4 with 3 items gives 0, and 1 with 3 items
                    // gives 1. With no items the result is -1, ElementAtOrDefault returns null,
                    // and no refresh starts.
                    var selectedItem = WayViewModel.SharedProperties.SelectedItem < waySelectionChanged.Items.Count ?
                                    WayViewModel.SharedProperties.SelectedItem :
                                    0;

                    selectedItem = Math.Min(selectedItem, waySelectionChanged.Items.Count - 1);
                    // The graph is refreshed and its timer started only when the chosen item is a
                    // live impedance channel item.
                    bool isInitialized = waySelectionChanged.Items.ElementAtOrDefault(selectedItem) is Item<LiveImpedanceChannelViewModel>;

                    if (viewModel is not null && isInitialized)
                    {
                        viewModel.RefreshGraph();
                        viewModel.StartTimerForGraphRefresh();
                    }
                }
            }

            // Marking the event handled keeps it from reaching further routed-event handlers.
            selectionChangedEventArgs.Handled = true;
        }
    }
}
