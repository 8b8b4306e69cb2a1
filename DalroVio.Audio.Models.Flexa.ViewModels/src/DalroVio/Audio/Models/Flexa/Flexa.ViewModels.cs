/*
 * Wraps the inner Flexa view model of the same name as an exported tabbed shell. OnModelAssigned
 * rebuilds Tabs from that inner view model's sub-view models in a fixed order, keeping each one
 * only when it exists and the model's capability interfaces or access checks allow it. The
 * SelectedTab setter and the OnActivate and OnDeactivate overrides carry activation to the
 * selected tab. Equalizer and impedance requests go to the inner view model. Each tab pairs its
 * view model with a header object, which is "Overview" for the first tab and null for every other.
 */
using System;
using System.ComponentModel.Composition;
using DalroVio.Audio.Models.Flexa.ViewModels;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Models.Flexa.Interfaces;

namespace DalroVio.Audio.Models.Flexa
{
    [Export]
    public class FlexaViewModel : DalroVio.Audio.Models.Flexa.ViewModels.FlexaViewModel
    {
        #region Fields
        /// <summary>
        /// Null means no tab is selected, and the activation forwarding then does nothing.
        /// </summary>
        private Pair<IFlexaTabViewModel, Object> m_selectedTab = null;
        #endregion
        #region Properties
        public Pair<IFlexaTabViewModel, Object> SelectedTab
        {
            get { return m_selectedTab; }
            set
            {
                // Assigning the current value again returns here, so the tab is not deactivated
                // and reactivated and no change notification is raised.
                if (m_selectedTab == value)
                    return;
                if (m_selectedTab != null)
                {
                    // The outgoing tab is deactivated without closing before the new one is
                    // stored; tabs that do not implement IDeactivate are skipped.
                    var _old = this.m_selectedTab.First as IDeactivate;
                    if (_old != null)
                        _old.Deactivate(false);
                }
                this.m_selectedTab = value;
                if (m_selectedTab != null)
                {
                    var _act = this.m_selectedTab.First as IActivate;
                    if (_act != null)
                        _act.Activate();
                }
                // Raised after the new tab has been activated, including when the selection is set
                // to null.
                this.NotifyOfPropertyChange(() => this.SelectedTab);
            }
        }

        /// <summary>
        /// Created once in the constructor; OnModelAssigned and DisposeUiThreadResources clear and
        /// refill this same instance instead of replacing it.
        /// </summary>
        public BindableCollection<Pair<IFlexaTabViewModel, Object>> Tabs { get; private set; }
        #endregion

        #region Constructors
        public FlexaViewModel()
        {
            this.Tabs = new BindableCollection<Pair<IFlexaTabViewModel, object>>();
        }
        #endregion

        #region Methods
        protected override void DisposeUiThreadResources()
        {
            this.Tabs.Clear();
            base.DisposeUiThreadResources();
        }
        /// <summary>
        /// Runs the base activation first, then reactivates the selected tab.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            var _cur = this.SelectedTab;
            if (_cur != null)
            {
                var _act = _cur.First as IActivate;
                if (_act != null)
                    _act.Activate();
            }
        }
        /// <summary>
        /// Deactivates the selected tab before the base shuts down, passing the close flag through
        /// so the tab knows when the shell is closing.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            var _cur = this.SelectedTab;
            if (_cur != null)
            {
                var _deact = _cur.First as IDeactivate;
                if (_deact != null)
                    _deact.Deactivate(close);
            }
            base.OnDeactivate(close);
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Emptied first so that a reassigned model does not add tabs on top of the old ones;
            // if no inner view model is found, Tabs stays empty.
            this.Tabs.Clear();
            var _vm = DalroVio.MVVM.ViewModelManager.GetViewModel<DalroVio.Audio.Models.Flexa.ViewModels.FlexaViewModel>(this.Model);
            if (_vm == null)
                return;

            // The inner view model itself is the first tab, and the order of the Add calls below
            // sets the tab order.
            this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(_vm, "Overview"));
            var _input_source_tab = _vm.InputSource;
            if (_input_source_tab != null)
            {
                // If the model does not implement IHaveBasicSourceSelection, the cast yields null
                // and "is not" is true, so the tab is added. It is left out only when the model
                // implements both interfaces.
                var _no_input = _vm.Model.Model as Audio.Common.Interfaces.IHaveBasicSourceSelection;
                if (_no_input is not DalroVio.Audio.Common.Interfaces.IDoNotSupportAmplifierSettings)
                    this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_input_source_tab, null));
            }
            var _matrix_tab = _vm.MatrixControl;
            if (_matrix_tab != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_matrix_tab, null));
            // The input processing tab appears only for models implementing ISupportUserBlock.
            if (_vm.Model.Model is ISupportUserBlock)
            {
                var _input_proc_tab = _vm.InputProcessing;
                if (_input_proc_tab != null)
                {
                    this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_input_proc_tab, null));
                }
            }
            // Either capability alone is enough to offer the pre-output tab.
            bool _show_pre_output = _vm.Model.Model is ISupportSpeakerEq || _vm.Model.Model is ISupportHarmonics;
            if (_show_pre_output)
            {
                var _pre_output = _vm.PreOutputProcessing;
                if(_pre_output != null)
                {
                    this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_pre_output, null));
                }
            }
            var _speakers_tab = _vm.Speakers;
            if (_speakers_tab != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_speakers_tab, null));

            var _internal_routing = _vm.InternalRouting;
            // Both routing tabs also require UserCanAccess, not just a non-null view model.
            if (_internal_routing != null && _internal_routing.UserCanAccess)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_internal_routing, null));

            var _iar = _vm.InternalRoutingActiveSpeaker;
            if (_iar != null && _iar.UserCanAccess)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_iar, null));

            var _preset_lock = _vm.PresetLocking;
            if (_preset_lock != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_preset_lock, null));

            var _mem_man = _vm.OnBoardManagement;
            // On-board management is dropped when it has no sub-tabs, even if the user can access
            // it.
            if (_mem_man != null && _mem_man.UserCanAccess && _mem_man.Tabs.Count > 0)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, Object>(_mem_man, null));

            if (_vm.SystemInfo != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(_vm.SystemInfo, null));
        }

        /// <summary>
        /// Performs a fresh lookup of the inner view model on every call and returns null when none
        /// exists; GetImpedanceViewModel follows the same pattern.
        /// </summary>
        public override object GetEqualizerViewModel(IEqualizer equalizer)
        {
            var _vm = DalroVio.MVVM.ViewModelManager.GetViewModel<DalroVio.Audio.Models.Flexa.ViewModels.FlexaViewModel>(this.Model);
            if (_vm == null)
                return null;
            return _vm.GetEqualizerViewModel(equalizer);
        }

        public override object GetImpedanceViewModel(ImpedanceComponentWrapper wrapper)
        {
            var _vm = DalroVio.MVVM.ViewModelManager.GetViewModel<DalroVio.Audio.Models.Flexa.ViewModels.FlexaViewModel>(this.Model);
            if (_vm == null)
                return null;
            return _vm.GetImpedanceViewModel(wrapper);
        }


        #endregion
    }
}
