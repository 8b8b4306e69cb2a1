/*
 * Extends the Flexa device entity with active-speaker behaviour. It keeps three device-level text
 * fields (preset name, application, revision) in step with the brand, application and family names
 * of every speaker in Speakers, in both directions. Initialization first pushes the device-level
 * values down to the speakers and only then subscribes to change events. Disposal removes those
 * subscriptions before the base teardown runs. Each sync pair goes through one Synch method
 * guarded by its own reentrancy flag, so the PropertyChanged events raised by its own writes do
 * not recurse. The class also turns a status tree into an exportable routing configuration and
 * merges a loaded configuration into its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Flexa
{
    public class FlexaActiveSpeaker : Flexa, IActiveSpeaker, IArrayGroupableEntity, IFpspkLibraryUpdatateableEntity, ISupportWsPreset, ISupportActiveSpeakerPresetLoad
    {
        #region Fields

        /// <summary>
        /// Null until initPresetComponentsWrappers runs. After that it holds one wrapper at index
        /// 0, whose Description follows ActiveSpeakerApplication.
        /// </summary>
        private List<BaseSelectableComponentWrapper> m_presetComponents;
        /// <summary>
        /// One reentrancy flag per sync pair. Each is true only while its Synch method is copying
        /// values, so a change event caused by those copies returns at once.
        /// </summary>
        private bool m_synchingApplicationdAndActSpkApplication;
        private bool m_synchingBrandAndPresetName;
        private bool m_synchingRevisionAnFamily;

        #endregion Fields

        #region Properties

        public int ArrayGroupPosition { get; set; }

        public bool IsGroupped { get; set; }

        public IGroup LinkedArrayGroup { get; set; }

        /// <summary>
        /// These explicit interface members yield the editable string state, or null when the
        /// component itself is null.
        /// </summary>
        string? ISupportActiveSpeakerPresetLoad.ActiveSpeakerApplication => ActiveSpeakerApplication?.EditableState;

        string? ISupportActiveSpeakerPresetLoad.ActiveSpeakerRevision => ActiveSpeakerRevision?.EditableState;

        /// <summary>
        /// This is a hard cast, so it throws InvalidCastException if Model does not implement
        /// IActiveSpeakerModel.
        /// </summary>
        IActiveSpeakerModel? ISupportActiveSpeakerPresetLoad.ActiverSpeakerModel => (IActiveSpeakerModel)Model;

        /// <summary>
        /// Read only after InitializeComponentsWrappers has run, because the list is created there.
        /// </summary>
        public IReadOnlyList<BaseSelectableComponentWrapper> PresetsComponents => m_presetComponents.AsReadOnly();

        public int PresetsComponentsCount => m_presetComponents.Count;

        #endregion Properties

        #region Constructors and Destructors

        /// <summary>
        /// Uses the model's own input and output channel counts.
        /// </summary>
        public FlexaActiveSpeaker(FlexaBasedModel model, Guid? id) : this(model, id, model.NumberOfInputChannels, model.NumberOfOutputChannels)
        {

        }

        public FlexaActiveSpeaker(FlexaBasedModel model, Guid? id, int inputChannels, int outputChannels) : base(model, id, inputChannels, outputChannels)
        {
        }
        #endregion Constructors and Destructors

        #region Methods
        private void ActiveSpeakerPresetName_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The nameof expression evaluates to "EditableState", so changes to any other property
            // are ignored.
            if (e.PropertyName == nameof(ActiveSpeakerPresetName.EditableState))
            {
                SynchBrandAndPresetName(ActiveSpeakerPresetName);
            }
        }
        private void ActiveSpeakerApplication_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ActiveSpeakerApplication.EditableState))
            {
                // The wrapper list may not exist yet when this event fires, so it is updated only
                // if it has an entry.
                if (m_presetComponents != null && m_presetComponents.Count > 0)
                {
                    m_presetComponents[0].Description = ActiveSpeakerApplication.EditableState;
                }
                SynchApplicationAndActSpkApplication(ActiveSpeakerApplication);
            }
        }
        private void BrandName_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ActiveSpeakerPresetName.EditableState))
            {
                DalroVio.Entities.Components.Generic.IEditableComponent<string> source;
                // During initialization, realignment or a remote update, the speaker that changed
                // becomes the source, so its value spreads to the preset name and to all other
                // speakers. Otherwise the device-level preset name wins. For example, if the
                // preset name is "A" and a user sets one speaker's brand to "X", every brand is
                // written back to "A". If the sender is not an IEditableComponent<string>, source
                // is null and the Synch call copies nothing.
                if (IsInitializing || IsRealigning || IsUpdatingFromRemoteClient)
                {
                    source = sender as DalroVio.Entities.Components.Generic.IEditableComponent<string>;
                }
                else
                {
                    source = ActiveSpeakerPresetName;
                }
                SynchBrandAndPresetName(source);
            }
        }
        private void ApplicationName_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ActiveSpeakerPresetName.EditableState))
            {
                DalroVio.Entities.Components.Generic.IEditableComponent<string> source;
                // Same rule as for brand names: the changed speaker leads only while initializing,
                // realigning or updating from a remote client. Otherwise ActiveSpeakerApplication
                // is copied back over all speakers.
                if (IsInitializing || IsRealigning || IsUpdatingFromRemoteClient)
                {
                    source = sender as DalroVio.Entities.Components.Generic.IEditableComponent<string>;
                }
                else
                {
                    source = ActiveSpeakerApplication;
                }
                SynchApplicationAndActSpkApplication(source);
            }
        }
        private void FamilyName_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ActiveSpeakerRevision.EditableState))
            {
                DalroVio.Entities.Components.Generic.IEditableComponent<string> source;
                // Same rule for family names, with ActiveSpeakerRevision as the device-level
                // value.
                if (IsInitializing || IsRealigning || IsUpdatingFromRemoteClient)
                {
                    source = sender as DalroVio.Entities.Components.Generic.IEditableComponent<string>;
                }
                else
                {
                    source = ActiveSpeakerRevision;
                }
                SynchFamilyAndRevision(source);
            }
        }
        private void ActiveSpeakerRevision_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ActiveSpeakerRevision.EditableState))
            {
                SynchFamilyAndRevision(ActiveSpeakerRevision);
            }
        }

        private void initPresetComponentsWrappers()
        {
            if (m_presetComponents == null)
            {
                m_presetComponents = new List<BaseSelectableComponentWrapper>();
            }
            // Existing wrappers are disposed and removed first, so repeated calls leave exactly
            // one wrapper.
            m_presetComponents.DisposeAllThenClear();
            m_presetComponents.Add(new BaseSelectableComponentWrapper(0) { Description = ActiveSpeakerApplication.EditableState, ItemToSelect = this, Groupables = Groupables });
            // Both notifications are raised, because the list contents and the count can change
            // together.
            OnPropertyChanged(nameof(PresetsComponents));
            OnPropertyChanged(nameof(PresetsComponentsCount));
        }
        protected override void DisposeComponents()
        {
            // Every handler attached in InitializeComponents is detached here before the base
            // class disposes the components.
            ActiveSpeakerPresetName.PropertyChanged -= ActiveSpeakerPresetName_PropertyChanged;
            ActiveSpeakerApplication.PropertyChanged -= ActiveSpeakerApplication_PropertyChanged;
            ActiveSpeakerRevision.PropertyChanged -= ActiveSpeakerRevision_PropertyChanged;
            foreach (Speaker current in Speakers)
            {
                current.BrandName.PropertyChanged -= BrandName_PropertyChanged;
                current.FamilyName.PropertyChanged -= FamilyName_PropertyChanged;
                current.ApplicationName.PropertyChanged -= ApplicationName_PropertyChanged;
            }
            base.DisposeComponents();
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            // The Synch calls run before any handler is attached, so the initial push from the
            // device fields to the speakers triggers none of this class's handlers.
            SynchBrandAndPresetName(ActiveSpeakerPresetName);
            SynchApplicationAndActSpkApplication(ActiveSpeakerApplication);
            SynchFamilyAndRevision(ActiveSpeakerRevision);
            // Handlers are attached on both sides of each pair, so an edit on either side starts a
            // sync.
            ActiveSpeakerPresetName.PropertyChanged += ActiveSpeakerPresetName_PropertyChanged;
            ActiveSpeakerApplication.PropertyChanged += ActiveSpeakerApplication_PropertyChanged;
            ActiveSpeakerRevision.PropertyChanged += ActiveSpeakerRevision_PropertyChanged;
            foreach (Speaker current in Speakers)
            {
                current.BrandName.PropertyChanged += BrandName_PropertyChanged;
                current.FamilyName.PropertyChanged += FamilyName_PropertyChanged;
                current.ApplicationName.PropertyChanged += ApplicationName_PropertyChanged;
            }
        }

        protected override void InitializeComponentsWrappers()
        {
            base.InitializeComponentsWrappers();
            initPresetComponentsWrappers();
        }

        /// <summary>
        /// Copies the sender's value into ActiveSpeakerApplication and into each speaker's
        /// ApplicationName. The writes raise change events that call back into this method, and the
        /// flag makes those calls return immediately. A null sender copies nothing, but the flag is
        /// still cleared.
        /// </summary>
        public void SynchApplicationAndActSpkApplication(DalroVio.Entities.Components.Generic.IEditableComponent<string> sender)
        {
            if ((m_synchingApplicationdAndActSpkApplication))
            {
                return;
            }
            m_synchingApplicationdAndActSpkApplication = true;
            if (sender != null)
            {
                ActiveSpeakerApplication.EditableState = sender.EditableState;
                foreach (Speaker current in Speakers)
                {
                    current.ApplicationName.EditableState = sender.EditableState;
                }
            }
            m_synchingApplicationdAndActSpkApplication = false;
        }
        /// <summary>
        /// Works the same way for ActiveSpeakerPresetName and each speaker's BrandName.
        /// </summary>
        public void SynchBrandAndPresetName(DalroVio.Entities.Components.Generic.IEditableComponent<string> sender)
        {
            if ((m_synchingBrandAndPresetName))
            {
                return;
            }
            m_synchingBrandAndPresetName = true;
            if (sender != null)
            {
                ActiveSpeakerPresetName.EditableState = sender.EditableState;
                foreach (Speaker current in Speakers)
                {
                    current.BrandName.EditableState = sender.EditableState;
                }
            }
            m_synchingBrandAndPresetName = false;
        }
        /// <summary>
        /// Works the same way for ActiveSpeakerRevision and each speaker's FamilyName, under its
        /// own flag.
        /// </summary>
        public void SynchFamilyAndRevision(DalroVio.Entities.Components.Generic.IEditableComponent<string> sender)
        {
            if ((m_synchingRevisionAnFamily))
            {
                return;
            }
            m_synchingRevisionAnFamily = true;
            if (sender != null)
            {
                ActiveSpeakerRevision.EditableState = sender.EditableState;
                foreach (Speaker current in Speakers)
                {
                    current.FamilyName.EditableState = sender.EditableState;
                }
            }
            m_synchingRevisionAnFamily = false;
        }
        public RoutingConfiguration ConvertPamToRoutingConfiguration(AudioSystemStatusEntity status)
        {
            // Builds a temporary entity from the same model with a fresh Guid, so applying the
            // status does not change this instance.
            Flexa flexa = Model.CreateEntity(System.Guid.NewGuid()) as Flexa;
            if (flexa == null)
            {
                // Returns null if the model does not produce a Flexa.
                return null;
            }
            RoutingConfiguration result = null;
            // A shallow clone of the status is applied. The result stays null if SetStatusTree
            // returns false.
            if (flexa.SetStatusTree(status.ShallowClone(), true, true, StatusOperation.Default))
            {
                result = SpeakersConfigurationHelper.CloneForExport(SpeakersConfigurationHelper.GetRoutingConfiguration(flexa, true, true, true, false));
            }
            // The temporary entity is disposed once the exported configuration has been built.
            flexa.Dispose();
            return result;
        }
        bool ISupportActiveSpeakerPresetLoad.LoadActiveSpeaker(RoutingConfiguration configuration)
        {
            // Returns false for a null configuration without touching this entity.
            if (configuration == null)
            {
                return false;
            }
            // Reads this entity's current routing configuration as the merge target. The loaded
            // configuration is merged into it, and the combined result is applied back to this
            // entity.
            DalroVio.Audio.Windows.RoutingLayout.RoutingConfiguration currentConfiguration = SpeakersConfigurationHelper.GetRoutingConfiguration(this, false, false, false, false);
            // If the merge fails, the method returns false and nothing is applied.
            if (!SpeakersConfigurationHelper.MergeConfiguration(currentConfiguration, this, configuration))
            {
                return false;
            }
            return SpeakersConfigurationHelper.ActualizeRoutingConfig(this, currentConfiguration);
        }

        #endregion Methods
    }
}
