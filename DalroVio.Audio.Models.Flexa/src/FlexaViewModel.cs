/*
 * Builds the tab list for the Flexa device screen and forwards equalizer and impedance lookups to
 * a second view model. That second view model is found through ViewModelManager from the assigned
 * Model. Each time a model is assigned, the tabs are rebuilt from that view model's child view
 * models. A child becomes a tab only when it exists and, where checked, the device model supports
 * the feature or the user has access. Tabs appear in the order they are added, and the collection
 * is emptied again when UI resources are disposed.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.MVVM;
using DalroVio.Entities;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Windows.Wrappers;

namespace DalroVio.Audio.Models.Flexa
{
	[Export]
    public class FlexaViewModel : ViewModels.FlexaViewModel
    {
        /// <summary>
        /// Each entry pairs a tab's view model with its header object. Only the first tab gets a
        /// header ("Overview"); the others carry null.
        /// </summary>
        public BindableCollection<Pair<IFlexaTabViewModel, object>> Tabs { get; private set; }

        public FlexaViewModel()
        {
            this.Tabs = new BindableCollection<Pair<IFlexaTabViewModel, object>>();
        }

        /// <summary>
        /// Tabs are cleared before the base disposal runs, so the view drops its tab view models
        /// first.
        /// </summary>
        protected override void DisposeUiThreadResources()
        {
            this.Tabs.Clear();
            base.DisposeUiThreadResources();
        }

        /// <summary>
        /// The base handler runs first, then the list is cleared so a reassigned model never keeps
        /// tabs from the previous device.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            this.Tabs.Clear();
            // If no view model is registered for this model, the method returns here and Tabs
            // stays empty.
            ViewModels.FlexaViewModel currentDevice = ViewModelManager.GetViewModel<ViewModels.FlexaViewModel>(this.Model);
            if (currentDevice == null)
                return;
            this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(currentDevice, "Overview"));
            InputSourceViewModel inputSource = currentDevice.InputSource;
            if (inputSource != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(inputSource, null));
            MatrixControlViewModel matrixControl = currentDevice.MatrixControl;
            if (matrixControl != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(matrixControl, null));
            // Input processing is offered only when the device model implements either the
            // advanced EQ or the user EQ interface.
            if (currentDevice.Model.Model is ISupportAdvancedEq || currentDevice.Model.Model is ISupportUserEQ)
            {
                InputProcessingViewModel inputProcessing = currentDevice.InputProcessing;
                if (inputProcessing != null)
                    this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(inputProcessing, null));
            }
            // Pre-output processing needs speaker EQ or harmonics support on the device model.
            if (currentDevice.Model.Model is ISupportSpeakerEq || currentDevice.Model.Model is ISupportHarmonics)
            {
                PreOutputProcessingViewModel preOutputProcessing = currentDevice.PreOutputProcessing;
                if (preOutputProcessing != null)
                    this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(preOutputProcessing, null));
            }
            SpeakersViewModel speakers = currentDevice.Speakers;
            if (speakers != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(speakers, null));
            InternalRoutingSpeakerPresetsViewModel internalRouting = currentDevice.InternalRouting;
            // This tab and the active-speaker routing tab below also require UserCanAccess, not
            // just a non-null view model.
            if (internalRouting != null && internalRouting.UserCanAccess)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(internalRouting, null));
            InternalRoutingActiveSpeakerViewModel internalRoutingActiveSpeaker = currentDevice.InternalRoutingActiveSpeaker;
            if (internalRoutingActiveSpeaker != null && internalRoutingActiveSpeaker.UserCanAccess)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(internalRoutingActiveSpeaker, null));
            PresetLockingViewModel presetLocking = currentDevice.PresetLocking;
            if (presetLocking != null)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(presetLocking, null));
            OnBoardManagementViewModel onBoardManagement = currentDevice.OnBoardManagement;
            // On-board management is skipped when it has no sub-tabs of its own, so an empty tab
            // is never shown.
            if (onBoardManagement != null && onBoardManagement.UserCanAccess && onBoardManagement.Tabs.Count > 0)
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(onBoardManagement, null));
            if (currentDevice.SystemInfo != null)
            {
                this.Tabs.Add(new Pair<IFlexaTabViewModel, object>(currentDevice.SystemInfo, null));
            }
        }

        /// <summary>
        /// Returns null when no device view model is found; otherwise the device view model
        /// resolves the equalizer.
        /// </summary>
        public override object GetEqualizerViewModel(IEqualizer equalizer)
        {
            ViewModels.FlexaViewModel currentDevice = ViewModelManager.GetViewModel<ViewModels.FlexaViewModel>(this.Model);
            if (currentDevice == null)
                return null;
            return currentDevice.GetEqualizerViewModel(equalizer);
        }

        /// <summary>
        /// Same lookup as the equalizer case: null without a device view model, otherwise
        /// delegated.
        /// </summary>
        public override object GetImpedanceViewModel(ImpedanceComponentWrapper wrapper)
        {
            ViewModels.FlexaViewModel currentDevice = ViewModelManager.GetViewModel<ViewModels.FlexaViewModel>(this.Model);
            if (currentDevice == null)
                return null;
            return currentDevice.GetImpedanceViewModel(wrapper);
        }
    }
}
