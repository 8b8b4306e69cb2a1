/*
 * Edits the auto setup sensitivity of selected items as a relative or absolute value, and shows
 * their auto setup gain as text. While this view model is the auto setup's current one, selecting
 * any way of a speaker brings all ways of that speaker into the selection. Each selection update
 * re-subscribes to the sensitivity and gain components of the selected items, and forces relative
 * mode when joined items are selected together. Gain and selection changes restart a 500 ms
 * one-shot timer; its callback posts updateGainValue to the next UI cycle, which formats the
 * shared gain or a mismatch text.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub
{
    public class SensBal : RelativeDoubleViewModel
    {
        #region Private members
        private string m_gainValue;
        private bool m_forceRelativeMode;

        /// <summary>
        /// A one-shot debounce timer. Each restart moves the gain refresh 500 ms later, so a burst
        /// of changes gives a single refresh.
        /// </summary>
        private readonly Timer m_timer;
        #endregion

        #region Properties
        public AutoSetup Father { get; private set; }
        public string GainValue
        {
            get { return m_gainValue; }
            private set
            {
                if (m_gainValue == value) return;
                m_gainValue = value;
                NotifyOfPropertyChange("GainValue");
            }
        }

        public bool ForceRelativeMode
        {
            get { return m_forceRelativeMode; }
            private set
            {
                if (m_forceRelativeMode == value) return;
                m_forceRelativeMode = value;
                NotifyOfPropertyChange(() => ForceRelativeMode);
            }
        }
        #endregion

        #region Init
        public SensBal(States.BaseWorkspaceState parent, AutoSetup father)
            : base(parent)
        {
            Father = father;
            parent.EnsureSelectionItems += Parent_EnsureSelectionItems;

            // Gain
            m_timer = new Timer(_ => Task.Factory.StartOnNextUiCycle(() => updateGainValue(null)));
            // Schedules the first refresh so GainValue is filled shortly after construction.
            UpdateGainTimer();

            Father.PropertyChanged += Father_PropertyChanged;
        }

        void Father_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only when this view model becomes the current one. It then widens the
            // selection to all ways of each selected way's speaker, posted to the next UI cycle.
            if (e.PropertyName == "ActualViewModel" && Father.ActualViewModel == this)
            {
                Task.Factory.StartOnNextUiCycle(() =>
                {
                    Parent.SelectRange(Parent
                        .SelectedItems
                        .OfType<ISpeakerWay>()
                        .SelectMany(s => s.Parent.Ways)
                        .ToList());
                });

            }
        }
        private void Parent_EnsureSelectionItems(object sender, DalroVio.Controls.EnsureSelectionItemsEventArgs e)
        {
            if (Father.ActualViewModel == this)
            {
                // Applies the same widening to items being ensured. For example, selecting one way
                // of a three-way speaker adds all three ways.
                e.AddItems(e.Items
                    .OfType<ISpeakerWay>()
                    .SelectMany(s => s.Parent.Ways)
                    .ToList());
            }

        }
        #endregion

        #region Protected methods
        protected override void ProvideValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Father.IsAutoSetupRunning)
                return;

            // Outside relative mode and outside value updates, a change to a property whose name
            // contains EditableState refreshes the shown state.
            if (e.PropertyName.Contains("EditableState") && !IsUpdatingValue && !IsRelativeMode)
                UpdateState();
        }

        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.WorkspaceState_SelectedItemsChanged(sender, e);
            // Restarts the timer because the set of items whose gain is shown has changed.
            UpdateGainTimer();
        }

        private void AutoSetupGain_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the gain's value or validity restart the timer.
            if (e.PropertyName == "RemoteState" ||
                e.PropertyName == "IsRemoteStateValid")
                UpdateGainTimer();
        }
        protected override double GetRelativeMax()
        {
            return 10;
        }
        protected override double GetRelativeMin()
        {
            return -10;
        }
        protected override double GetTollerance()
        {
            return 1.0;
        }
        protected override bool IsWorkspaceStateSupported(States.BaseWorkspaceState state)
        {
            return state is ConfigAutoSetup;
        }


        #endregion

        #region Public methods
        protected override List<RelativeDoubleComponentWrapper> UpdateSelection(System.Collections.IList oldItems)
        {
            //Remove Existing Events
            if (oldItems != null)
            {
                // Unsubscribes from the previous items so items that leave the selection stop
                // triggering updates.
                foreach (var item in oldItems.OfType<IProvideAutoSetupSensitivity>())
                {
                    item.AutoSetupSensitivity.PropertyChanged -= ProvideValue_PropertyChanged;
                    item.AutoSetupGain.PropertyChanged -= AutoSetupGain_PropertyChanged;
                }
            }

            var newSelection = new List<RelativeDoubleComponentWrapper>();

            var itemsSense = Parent.SelectedItems.OfType<IProvideAutoSetupSensitivity>();
            // Holds the items already visited, so a link to an earlier selected item can be
            // detected.
            var processedItems = new HashSet<IProvideAutoSetupSensitivity>();

            bool mixedSelection = false;
            bool selectionFullyLinked = true;
            foreach (var item in itemsSense)
            {
                processedItems.Add(item);

                // A link to an item already visited means two joined items are both selected. A
                // link outside the selection means the selection is not fully linked. For example,
                // selecting A and B joined to each other gives mixed true and fully linked true.
                // Selecting A alone, with B unselected, gives false and false.
                foreach (var link in item.JoinedSpeakerable)
                {
                    if (processedItems.Contains(link))
                        mixedSelection = true;
                    else if (!itemsSense.Contains(link))
                        selectionFullyLinked = false;
                }

                // Removing the handler before adding it keeps exactly one subscription when an
                // item stays selected across updates.
                item.AutoSetupSensitivity.PropertyChanged -= ProvideValue_PropertyChanged;
                item.AutoSetupSensitivity.PropertyChanged += ProvideValue_PropertyChanged;

                item.AutoSetupGain.PropertyChanged -= AutoSetupGain_PropertyChanged;
                item.AutoSetupGain.PropertyChanged += AutoSetupGain_PropertyChanged;

                newSelection.Add(new RelativeDoubleComponentWrapper(item.AutoSetupSensitivity));
            }

            ForceRelativeMode = mixedSelection;

            var useAbsoluteValueForLinkedRelativeItems = false;

            // When joined items are selected together and some link lies outside the selection,
            // relative mode uses an absolute value with the Minor option. When relative mode is
            // not forced, IsRelativeMode is left as it was.
            if (ForceRelativeMode)
            {
                if (!selectionFullyLinked)
                {
                    useAbsoluteValueForLinkedRelativeItems = true;
                    AbsoluteValueForLinkedRelativeMode = AbsoluteValueForLinkedRelativeModeEnum.Minor;
                }

                IsRelativeMode = true;
            }
            UseAbsoluteValueForLinkedRelativeItems = useAbsoluteValueForLinkedRelativeItems;
            return newSelection;
        }

        private void UpdateGainTimer()
        {
            // Restarts a single 500 ms countdown with no repeat period.
            m_timer.Change(500, Timeout.Infinite);
        }

        private void updateGainValue(object state)
        {
            // Invalid gains are mapped to NaN, which is shown as "-".
            var autoSetupSensitivities =
                Parent.SelectedItems.OfType<IProvideAutoSetupGain>().Select(
                    x => x.AutoSetupGain.IsRemoteStateValid ? x.AutoSetupGain.RemoteState : double.NaN).ToList();

            var result = "-";

            if (autoSetupSensitivities.Count == 0)
            {
                result = "-";
            }
            else if (autoSetupSensitivities.AllTheSame())
            {
                var str = autoSetupSensitivities.First();

                // A shared valid gain is shown with one decimal, for example 12 as "12.0".
                result = double.IsNaN(str) ? "-" : str.ToString("0.0");
            }
            else
            {
                // Differing gains show the localized mismatch text.
                result = LocalizationManager.GetResource<string>(TextKeysWorkspace.CONFIG_Mismatch);
            }

            GainValue = result;
        }

        #endregion

        #region Dispose pattern

        protected override void Dispose(bool disposing)
        {
            // Detaches the handlers attached in the constructor, so the auto setup and the
            // workspace state stop calling into this object.
            Father.PropertyChanged -= Father_PropertyChanged;
            Parent.EnsureSelectionItems -= Parent_EnsureSelectionItems;

            base.Dispose(disposing);
        }
        #endregion

    }
}
