/*
 * Drives the auto-setup configuration panel, which works on the workspace's current selection
 * through four settings sub-panels (sensitivity, high-pass filter, impedance and power). Selection
 * changes from the parent state recompute whether the selected items share one auto-setup mode,
 * keep each selected item's IsAutosetuppable subscription current, and re-evaluate whether a run
 * may start and whether smart select is available. Smart select reads the left and right designer
 * trees of the Workspace view and adds to the selection the items whose value lies within 5 of a
 * reference taken from the open sub-panel. Start clears the selection and runs each item's
 * auto-setup inside the shell's busy operation, guarded by IsAutoSetupRunning.
 */
using Armonia.UI.Shell;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub;
using Armonia.Workspace.Views;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.MVVM.Extensions;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Armonia.Workspace.ViewModels.RubberBand.Config
{
    public class AutoSetup : BaseMultipleViewsRubberBand
    {
        /// <summary>
        /// Sub-panels are each built from the parent state and this panel in the constructor, shown
        /// one at a time through the Show methods, and disposed together in Dispose.
        /// </summary>
        internal SensBal GainSens { get; private set; }

        internal HPFSettings Hpf { get; private set; }

        internal ImpedanceSettings Impedance { get; private set; }

        public PowerSettings Power { get; private set; }
        protected override bool ClearSelectionOnActiveItemChange
        {
            get { return false; }
        }

        /// <summary>
        /// Null means the selection has no single common mode, either because items disagree or
        /// because nothing is selected.
        /// </summary>
        private AutoSetupMode? m_autoSetupMode;
        public AutoSetupMode? AutoSetupMode
        {
            get { return m_autoSetupMode; }
            // Setting a concrete mode writes it to every selected auto-setup item, so they all
            // agree afterwards; setting null only raises the notification.
            set
            {
                if (m_autoSetupMode == value)
                    return;

                m_autoSetupMode = value;
                this.NotifyOfPropertyChange("AutoSetupMode");

                if (!value.HasValue)
                    return;

                // Reads Parent.SelectedItems at the moment of the set, so the constructor's
                // assignment also reaches any items already selected.
                foreach (var item in Parent.SelectedItems.OfType<ISupportAutoSetup>().Select(x => x.AutoSetupMode))
                    item.EditableState = value.Value;

                // After the push every selected item holds the same mode, so the mismatch flag no
                // longer holds.
                IsMismatch = false;
            }
        }

        private bool m_canSmartSelect;
        public bool CanSmartSelect
        {
            get { return m_canSmartSelect; }

            set
            {
                if (m_canSmartSelect == value)
                    return;

                m_canSmartSelect = value;
                this.NotifyOfPropertyChange("CanSmartSelect");
            }
        }

        private bool m_isAutoSetupRunning;
        public bool IsAutoSetupRunning
        {
            get { return m_isAutoSetupRunning; }
            set
            {
                if (m_isAutoSetupRunning == value)
                    return;

                m_isAutoSetupRunning = value;
                this.NotifyOfPropertyChange("IsAutoSetupRunning");
            }
        }

        private bool m_isMismatch;

        /// <summary>
        /// True when the selected items carry different auto-setup modes; set by UpdateSelection
        /// and cleared by the AutoSetupMode setter.
        /// </summary>
        public bool IsMismatch
        {
            get { return m_isMismatch; }
            set
            {
                if (value == m_isMismatch)
                    return;

                m_isMismatch = value;
                this.NotifyOfPropertyChange("IsMismatch");

                // Runs only on an actual change, because of the early return above.
                UpdateOverallMismatch();
            }
        }

        private bool m_canStartAutoSetup;
        /// <summary>
        /// Only EvaluateCanStartAutoSetup writes this, from the selection and each item's
        /// IsAutosetuppable remote state.
        /// </summary>
        public bool CanStartAutoSetup
        {
            get { return m_canStartAutoSetup; }
            private set
            {
                if (m_canStartAutoSetup == value)
                    return;

                m_canStartAutoSetup = value;
                this.NotifyOfPropertyChange(() => CanStartAutoSetup);
            }
        }

        public AutoSetup(BaseWorkspaceState parent) : base(parent)
        {
            Hpf = new HPFSettings(parent, this);
            GainSens = new SensBal(parent, this);
            Power = new PowerSettings(parent, this);
            Impedance = new ImpedanceSettings(parent, this);

            // Assigned through the property rather than the field so the notification fires and
            // the value is pushed to the current selection.
            AutoSetupMode = (AutoSetupMode)70;
        }

        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Base handling runs first; after it the mode mismatch is recomputed from the whole
            // selection.
            base.WorkspaceState_SelectedItemsChanged(sender, e);

            UpdateSelection(e.OldItems);
            // The smart-select check is queued for the next UI cycle, so it reads the designer
            // trees after this event instead of during it.
            Task.Factory.StartOnNextUiCycle(UpdateCanSmartSelect);

            if (e.NewItems != null)
            {
                // ToList snapshots the added items before handlers are attached.
                foreach (ISupportAutoSetup autosetupItem in e.NewItems.OfType<ISupportAutoSetup>().ToList())
                {
                    // Removing before adding keeps a single handler on an item even if it arrives
                    // in NewItems more than once.
                    autosetupItem.IsAutosetuppable.PropertyChanged -= IsAutosetuppable_PropertyChanged;
                    autosetupItem.IsAutosetuppable.PropertyChanged += IsAutosetuppable_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ISupportAutoSetup autosetupItem in e.OldItems.OfType<ISupportAutoSetup>().ToList())
                {
                    // Removed items are detached so their later changes no longer trigger a
                    // re-evaluation.
                    autosetupItem.IsAutosetuppable.PropertyChanged -= IsAutosetuppable_PropertyChanged;
                }
            }

            // Evaluated last, after the subscriptions match the new selection.
            EvaluateCanStartAutoSetup();
        }

        /// <summary>
        /// Any property change on an item's IsAutosetuppable re-checks the start condition, not
        /// only changes to RemoteState.
        /// </summary>
        private void IsAutosetuppable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EvaluateCanStartAutoSetup();
        }

        protected override void Dispose(bool disposing)
        {
            // Sub-panels are disposed only on an explicit dispose; the base class is always called
            // afterwards.
            if (disposing)
            {
                Hpf.Dispose();
                GainSens.Dispose();
                Power.Dispose();
                Impedance.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each selected control in either tree yields the group of items it would select. No
        /// groups gives false and one gives true; with more, every group must share at least one
        /// item with some other group. For example {A,B} and {B,C} pass, while {A} and {C} fail.
        /// </summary>
        protected bool EvaluateCanSmartSelect()
        {
            var view = CurrentWorkspace.GetView() as Views.Workspace;
            if (view == null)
                return false;

            var leftTree = view.designerBoxEntities.GetValidSelectableControls();
            var rightTree = view.designerBoxEntitiesRight.GetValidSelectableControls();
            var selectingItems = leftTree.Merge(rightTree).Where(x => x.IsSelected).Select(x => x.GetFullItemsToSelect()).ToList();

            switch (selectingItems.Count)
            {
                case 0:
                    return false;
                case 1:
                    return true;
                default:
                    return selectingItems.All(x => x.Any(y => selectingItems.Any(z => !ReferenceEquals(z, x) && z.Contains(y))));

            }
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is ConfigAutoSetup;
        }

        protected void UpdateCanSmartSelect()
        {
            CanSmartSelect = EvaluateCanSmartSelect();
        }

        /// <summary>
        /// Takes the first selected item's mode as the reference and stops at the first item that
        /// differs. Modes X, X, Y give IsMismatch true and leave AutoSetupMode as it was; an empty
        /// selection gives no mismatch and sets AutoSetupMode to null.
        /// </summary>
        protected void UpdateSelection(IList oldItems)
        {
            var isMismatch = false;
            AutoSetupMode? referenceValue = null;
            foreach (var item in Parent.SelectedItems.OfType<ISupportAutoSetup>())
            {
                if (!referenceValue.HasValue)
                {
                    referenceValue = item.AutoSetupMode.EditableState;
                }
                else if (referenceValue != item.AutoSetupMode.EditableState)
                {
                    isMismatch = true;
                    break;
                }
            }

            IsMismatch = isMismatch;
            if (!IsMismatch)
                AutoSetupMode = referenceValue;
        }

        public void EvaluateCanStartAutoSetup()
        {
            // Distinct drops an item selected more than once; an empty selection cannot start,
            // otherwise every item's RemoteState must be true.
            var selectedItems = Parent.SelectedItems.OfType<ISupportAutoSetup>().Distinct().ToList();
            if (selectedItems.Count == 0)
            {
                CanStartAutoSetup = false;
                return;
            }

            CanStartAutoSetup = selectedItems.All(x => x.IsAutosetuppable.RemoteState);
        }

        public void SelectionAll()
        {
            // Does nothing when the current view is not the Workspace view.
            var view = CurrentWorkspace.GetView() as Views.Workspace;
            if (view == null)
                return;

            view.designerBoxEntities.SelectAll();
            view.designerBoxEntitiesRight.SelectAll();
        }

        public void SelectionSmart()
        {
            // Honours the flag last computed by UpdateCanSmartSelect rather than re-checking the
            // trees.
            if (!CanSmartSelect)
                return;

            var view = CurrentWorkspace.GetView() as Views.Workspace;
            if (view == null)
                return;

            var left = view.designerBoxEntities.GetValidSelectableControls();
            var right = view.designerBoxEntitiesRight.GetValidSelectableControls();
            var tree = left.Merge(right).ToList();

            // Candidates come only from controls not yet selected; the query is lazy and is
            // enumerated by SelectRange.
            var selectableItems = tree.Where(x => !x.IsSelected).SelectMany(x => x.GetFullItemsToSelect());
            IEnumerable<object> itemsToSelect;

            if (ActualViewModel == Impedance)
            {
                // The impedance reference is the mean measured RemoteState of the selected items,
                // with nothing done when none provide one. Measured 8 and 12 give 10, so
                // candidates from 5 to 15 inclusive are selected.
                var selectedItems = tree.Where(x => x.IsSelected).SelectMany(x => x.GetFullItemsToSelect());
                var measuredItems = selectedItems.OfType<IProvideMeasuredImpedance>().Distinct().ToList();
                if (measuredItems.Count == 0)
                    return;
                var referenceValue = measuredItems.Average(x => x.MeasuredImpedance.RemoteState);
                itemsToSelect = selectableItems.OfType<IProvideMeasuredImpedance>().Where(x => x.MeasuredImpedance.RemoteState <= referenceValue + 5 && x.MeasuredImpedance.RemoteState >= referenceValue - 5);
            }
            else if (ActualViewModel == Hpf)
            {
                // The other panels compare their own Value with each candidate's EditableState,
                // inclusive on both ends: Hpf.Value 80 selects frequencies from 75 to 85.
                var referenceValue = Hpf.Value;
                itemsToSelect = selectableItems.OfType<IProvideHPF>().Where(x => x.HighPassFilter.Frequency.EditableState <= referenceValue + 5 && x.HighPassFilter.Frequency.EditableState >= referenceValue - 5);
            }
            else if (ActualViewModel == Power)
            {
                var referenceValue = Power.Value;
                itemsToSelect = selectableItems.OfType<IProvideVPeakLimiter>().Where(x => x.VPeakLimiter.Threshold.EditableState <= referenceValue + 5 && x.VPeakLimiter.Threshold.EditableState >= referenceValue - 5);
            }
            else if (ActualViewModel == GainSens)
            {
                var referenceValue = GainSens.Value;
                itemsToSelect = selectableItems.OfType<IProvideAutoSetupSensitivity>().Where(x => x.AutoSetupSensitivity.EditableState <= referenceValue + 5 && x.AutoSetupSensitivity.EditableState >= referenceValue - 5);
            }
            else
                return;

            // With no sub-panel open the method has already returned above, so only a matched
            // reference reaches here.
            Parent.SelectRange(itemsToSelect);
        }

        public void ShowGainSensSettings()
        {
            // Opening the panel that is already open closes it, setting ActualViewModel to null.
            ActualViewModel = ActualViewModel == GainSens ? null : GainSens;
            ClearInClipboard();
        }

        public void ShowHPFSettings()
        {
            ActualViewModel = ActualViewModel == Hpf ? null : Hpf;
            ClearInClipboard();
        }

        public void ShowImpedanceSettings()
        {
            ActualViewModel = ActualViewModel == Impedance ? null : Impedance;
            ClearInClipboard();
        }

        public void ShowPowerSettings()
        {
            ActualViewModel = ActualViewModel == Power ? null : Power;
            ClearInClipboard();
        }

        public void Start()
        {
            // Duplicates are removed so no item is started twice in one run.
            var selectedItems = Parent.SelectedItems.OfType<ISupportAutoSetup>().Distinct().ToList();
            if (selectedItems.Count == 0)
                return;

            if (IsAutoSetupRunning)
                return;

            // The selection is cleared before the run; selectedItems is a list captured
            // beforehand, so clearing does not change what is started.
            Parent.ClearSelectedItems();

            var applicationBusyManager = (IApplicationBusyManager)IoC.Get<IShell>();
            applicationBusyManager.DoAsyncBusyOperation(() =>
            {
                // Checked again inside the operation, since another run may have begun after the
                // check above.
                if (IsAutoSetupRunning)
                    return;

                IsAutoSetupRunning = true;
                try
                {
                    // Items start one after another in selection order; if one throws, the rest
                    // are not started.
                    foreach (var item in selectedItems)
                        item.StartAutoSetup();
                }
                finally
                {
                    // Reset in finally so a failing item does not leave the panel marked as
                    // running.
                    IsAutoSetupRunning = false;
                }
            });
        }
    }
}
