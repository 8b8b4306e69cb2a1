/*
 * Drives the speaker-preset tab of the internal routing editor for a Flexa model: the user picks
 * rows from the speaker preset library, snaps them onto ways, bridges or unbridges way pairs,
 * loads custom or grey box presets through an overlay, and saves one selected speaker back to the
 * library. Edits go into TempConfiguration and raise CanApply; the base class applies them, and
 * InnerApplyConfiguration then runs applyGreyBoxConfig when any way carries a grey box leg. During
 * that pass, command sending to the model is paused and m_isApplingGreyboxes blocks configuration
 * refreshes until one final UpdateCurrentConfiguration. Shell and workspace navigation is
 * intercepted so unapplied edits need confirmation, and speaker PropertyChanged handlers keep
 * IsAnySpeakerAssigned current, which gates a warning before apply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Armonia.UI.Shell;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.RoutingLayout;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.ViewModels.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels.Helpers;
using DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels;
using DalroVio.Audio.Projects;
using DalroVio.ComponentModel;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Security;
using DalroVio.Windows.Input;
using DalroVio.WebSDK.OAuth;
using DalroVio.Entities;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Status;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// Tab view model over IProvideSpeakerPresetLibrary; it adds bridging, snap previews, custom
    /// and grey box loading, saving and the leave-tab check to the shared internal routing base.
    /// </summary>
    public class InternalRoutingSpeakerPresetsViewModel
        : BaseInternalRoutingViewModel<IProvideSpeakerPresetLibrary>, ISupportCheckChangeTab, IFlexaTabViewModel
    {

        #region Fields

        /// <summary>
        /// Set only by UpdateCanBridgeWays, which keeps this and m_canUnbridgeWays from both being
        /// true at once.
        /// </summary>
        private bool m_canBridgeWays;
        private bool m_canUnbridgeWays;
        private SpeakerPresetCustomLoadViewModel m_customLoadViewModel;
        /// <summary>
        /// Mirrors whether any model speaker has assigned ways; recomputed on each HasAssignedWays
        /// change and read by OnApplyStarting.
        /// </summary>
        private bool m_isAnySpeakerAssigned;
        /// <summary>
        /// True only while applyGreyBoxConfig runs; CanUpdateCurrentConfiguration returns false
        /// meanwhile, so model changes made mid-pass do not rebuild the configuration halfway.
        /// </summary>
        private bool m_isApplingGreyboxes;

        #endregion // Fields

        #region Commands

        /// <summary>
        /// Runs customLoadSpeakerPreset, which copies the overlay's choices into TempConfiguration
        /// and then closes the overlay.
        /// </summary>
        public ICommand SpeakerPresetCustomLoadOverlayClosed { get; private set; }

        /// <summary>
        /// Creates a fresh SpeakerPresetCustomLoadViewModel; the overlay is bound to
        /// CustomLoadViewModel being non-null.
        /// </summary>
        public ICommand SpeakerPresetCustomLoadOverlayOpening { get; private set; }

        #endregion // Commands

        #region Properties

        /// <summary>
        /// Snap information for the library row now selected; rebuilt by UpdateSelectedRowSnapInfos
        /// and left empty when the row cannot be snapped.
        /// </summary>
        public BindableCollection<SpeakerSnapInfo> SelectedRowSnapInfos { get; private set; }

        public bool CanBridgeWays
        {
            get { return m_canBridgeWays; }
            set
            {
                // Equal values return early so bindings see no redundant change notification.
                if (value == m_canBridgeWays) return;
                m_canBridgeWays = value;
                NotifyOfPropertyChange("CanBridgeWays");
            }
        }

        public bool IsAnySpeakerAssigned
        {
            get { return m_isAnySpeakerAssigned; }
            set
            {
                if (value == m_isAnySpeakerAssigned) return;
                m_isAnySpeakerAssigned = value;
                NotifyOfPropertyChange("IsAnySpeakerAssigned");
            }
        }

        public bool CanUnbridgeWays
        {
            get { return m_canUnbridgeWays; }
            set
            {
                if (value == m_canUnbridgeWays) return;
                m_canUnbridgeWays = value;
                NotifyOfPropertyChange("CanUnbridgeWays");
            }
        }

        /// <summary>
        /// Assigning null closes the overlay; assigning any new value first disposes the old one,
        /// so a replaced overlay model is never left undisposed.
        /// </summary>
        public SpeakerPresetCustomLoadViewModel CustomLoadViewModel
        {
            get { return m_customLoadViewModel; }
            set
            {
                // Reassigning the same instance must return here, otherwise the setter would
                // dispose the object it is keeping.
                if (m_customLoadViewModel == value)
                    return;
                if (m_customLoadViewModel != null)
                    m_customLoadViewModel.Dispose();
                m_customLoadViewModel = value;
                NotifyOfPropertyChange(() => CustomLoadViewModel);
            }
        }

        public string Description
        {
            get
            {
                return LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerConfigurationTooltip);
            }
        }

        /// <summary>
        /// This tab never reports an alarm state.
        /// </summary>
        public bool IsInAlarm
        {
            get
            {
                return false;
            }
        }

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Subscribes to shell and workspace PropertyChanging so switching pane or tab can be
        /// vetoed; DisposeManagedResources removes both handlers.
        /// </summary>
        public InternalRoutingSpeakerPresetsViewModel()
        {
            SelectedRowSnapInfos = new BindableCollection<SpeakerSnapInfo>();
            SpeakerPresetCustomLoadOverlayClosed = new DelegateCommand(customLoadSpeakerPreset);
            SpeakerPresetCustomLoadOverlayOpening = new DelegateCommand(prepareSpeakerPresetCustomLoad);

            IoC.Get<IShell>().PropertyChanging += OnPropertyChanging;
            IoC.Get<IWorkspace>().PropertyChanging += OnPropertyChanging;
        }

        #endregion // Constructor

        #region Events

        /// <summary>
        /// Vetoes navigation while edits are unapplied and the user declines to discard them; on
        /// allowed navigation it clears CanApply so the pending edits are dropped.
        /// </summary>
        private void OnPropertyChanging(object sender, PropertyChangingEventArgs<object> e)
        {
            // Only these three property names count as leaving the tab; every other change passes
            // through untouched.
            if (e.PropertyName == "WorkspaceState" ||
                e.PropertyName == "SelectedPane" ||
                e.PropertyName == "ActiveItem")
            {
                if (!CanChangeTab())
                {
                    // Setting Cancel tells the shell or workspace to keep its current value, so
                    // the user stays on this tab.
                    e.Cancel = true;
                    return;
                }
                CanApply = false;
            }
        }

        /// <summary>
        /// Attached to every model speaker in OnModelAssigned; only HasAssignedWays changes matter
        /// here.
        /// </summary>
        private void modelSpeaker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasAssignedWays")
            {
                updateIsSpeakerAssigned();
            }
        }

        #endregion // Events

        #region Private Methods

        /// <summary>
        /// Pushes a grey box configuration into the live model in four passes: stamp speaker
        /// identity on modified ways, load base speaker and way statuses, run a
        /// GrayBoxXSeriesManager per grey box speaker, and relabel grey box ways with their leg
        /// labels. Any exception disables CanSave and shows an error box; the finally block always
        /// resumes command sending and clears the busy flag.
        /// </summary>
        private void applyGreyBoxConfig(InternalRoutingConfiguration configToApply)
        {
            try
            {
                // The flag goes up first so that every model change below is kept from triggering
                // CanUpdateCurrentConfiguration-driven refreshes.
                m_isApplingGreyboxes = true;
                // fermo il routine dispatcher
                Model.PauseCommandSend = true;

                // converto
                FlexaSpeakerV2DictionaryConversionHelper converter = new FlexaSpeakerV2DictionaryConversionHelper();

                // load data
                InternalRoutingConfiguration anewconfig = configToApply;

                // ripulisco sempre
                SpeakersConfigurationHelper.ResetSpeakerNote(Model);

                // imposto la configurazione
                SpeakersConfigurationHelper.ApplyInternalRoutingConfig(Model, configToApply.Configuration);

                // carico il preset base per la macchina, fondamentale per le modifiche che vengono fatte
                var tempFlexa = Model.Model?.CreateEntity(Guid.NewGuid()) as Flexa;
                var stat = tempFlexa?.InputProcessing.ProcessingLines[0].GetStatusTree();

                tempFlexa?.Dispose();

                // Stays null when the library has no default for this input channel count, in
                // which case no PreOut equalizer or way program status is loaded below.
                AudioSystemStatusEntity tempspeaker = null;
                SpeakerConfiguration defaultConfiguration;
                // The default status is looked up by the model's input channel count, so devices
                // with different input counts get different base presets.
                if (IoC.Get<IProvideSpeakerPresetLibrary>().GetDefaultStatus(Model.NumberOfInputChannels, out defaultConfiguration))
                {
                    if (defaultConfiguration != null)
                    {
                        if (defaultConfiguration.SpeakerPreset != null)
                        {
                            tempspeaker = converter.DictionaryToSpeaker(defaultConfiguration.SpeakerPreset,
                                                                        RootEntity);
                        }
                    }
                }

                // First pass touches only ways whose IsModified is set; grey box ways that are not
                // modified are skipped until the last pass.
                foreach (InternalWayConfiguration way in anewconfig.Ways.Where(w => w.IsModified))
                {
                    // controllo formale
                    if (!Model.Ways.ContainsIndex(way.Index)) return;

                    // lo preimposto in quanto mi serve per calcolare i limiti se avviene
                    Model.Ways[way.Index].Speaker.ModelName.EditableState = way.Parent.ModelName;
                    Model.Ways[way.Index].Speaker.FamilyName.EditableState = way.Parent.FamilyName;
                    Model.Ways[way.Index].Speaker.BrandName.EditableState = way.Parent.BrandName;
                    Model.Ways[way.Index].Speaker.ApplicationName.EditableState = way.Parent.ApplicationName;
                    Model.Ways[way.Index].Speaker.SpeakerType.EditableState = way.Parent.SpeakerType;
                    Model.Ways[way.Index].Speaker.PresetType.EditableState = way.Parent.PresetType;

                    // Modified ways are given a plain "-" name; grey box ways get their leg label
                    // in the last pass.
                    Model.Ways[way.Index].Name.EditableState = "-";
                }

                // applico il preset cassa
                var anewTempConfiguration = new List<SpeakerConfiguration>();
                // Ways that are modified or carry a grey box leg both get the base status loaded.
                foreach (InternalWayConfiguration way in anewconfig.Ways.Where(w => w.IsModified || w.GreyBoxLeg != null))
                {
                    var anewtempConfigurationForWayOnly = way.Parent;

                    // Several ways share one parent speaker; the Contains check makes the
                    // processing line and PreOut setup run once per speaker, on its first way.
                    if (!anewTempConfiguration.Contains(anewtempConfigurationForWayOnly))
                    {
                        anewTempConfiguration.Add(anewtempConfigurationForWayOnly);
                        
                        // precarico actwin e actnum
                        Model.InputProcessing.ProcessingLines[anewtempConfigurationForWayOnly.Index].SetStatusTree(stat, false);

                        // imposto sempre l'equalizzazione di preout
                        if (tempspeaker != null)
                        {
                            // Only the "PreOut" entry of the default speaker's registry is copied,
                            // into the matching speaker's preout processing.
                            BaseStatus equalizerstatus = tempspeaker.Status.Registry["PreOut"] as BaseStatus;
                            Model.Speakers[anewtempConfigurationForWayOnly.Index].PreoutProcessing.SetStatus(equalizerstatus);
                        }
                    }

                    //Carico la configurazione per MyWay
                    // selezione programma
                    var listpreset = tempspeaker != null ? SpeakersConfigurationHelper.GetWayStatuses(tempspeaker) : null;
                    // Uses the way status at the same index when the default preset has one, else
                    // its first way status; with two way statuses, way 3 gets entry 0 and way 1
                    // gets entry 1.
                    BaseStatus preset = listpreset == null ? null : way.Index < listpreset.Count ? listpreset[way.Index] : listpreset[0];

                    var MyWay = Model.Ways[way.Index];

                    if (preset != null)
                        MyWay.SetStatus(preset);

                    // bridging
                    if (MyWay.IsBridgeEnabled.EditableState != way.IsBridged)
                    {
                        MyWay.IsBridgeEnabled.EditableState = way.IsBridged;
                    }
                }

                Flexa model = Model;

                // imposto la GreyBox
                foreach (var speaker in anewconfig.Speakers)
                {
                    // A speaker needs both a grey box and its preset inputs; speakers missing
                    // either are skipped.
                    if (speaker.Greybox != null && speaker.GreyBoxPresetInputs != null)
                    {
                        // The manager is built from the speaker's amplifier gain, listener
                        // distance, power, impedance and the two high-pass filter frequencies.
                        GrayBoxXSeriesManager gbmanager
                            = new GrayBoxXSeriesManager(
                                speaker.Greybox,
                                speaker.GreyBoxPresetInputs.AmpGain,
                                speaker.GreyBoxPresetInputs.ListenerDistance,
                                speaker.GreyBoxPresetInputs.AmpPower,
                                speaker.GreyBoxPresetInputs.Impedence,
                                speaker.GreyBoxPresetInputs.MinimumHPFilterFreq,
                                speaker.GreyBoxPresetInputs.HPFilterFreq);

                        gbmanager.SetAmpMaxVolt(speaker.GreyBoxPresetInputs.AmpMaxVolt);

                        foreach (InternalWayConfiguration way in speaker.Ways)
                        {
                            // Only ways carrying a leg are registered, each paired with its live
                            // model way by index.
                            if (way.GreyBoxLeg != null)
                            {
                                gbmanager.AddWayLeg(model.Ways[way.Index], way.GreyBoxLeg);
                            }
                        }

                        // Apply runs once per speaker, after all of its legs are added.
                        gbmanager.Apply();
                    }
                }

                ApplyStatus = LocalizationManager.GetResource<string>(TextKeysFlexa.ActualizeStatusApplied);
                // The status text is set but its display is turned off.
                ShowApplyStatus = false;

                bool greaboxisused = false;
                // Last pass: every way with a grey box leg, whether modified or not, gets the
                // parent's identity and the leg's label as its name.
                foreach (InternalWayConfiguration way in configToApply.Ways.Where(w => w.GreyBoxLeg != null))
                {
                    if (!Model.Ways.ContainsIndex(way.Index)) return;
                    //speaker
                    Model.Ways[way.Index].Speaker.ModelName.EditableState = way.Parent.ModelName;
                    Model.Ways[way.Index].Speaker.FamilyName.EditableState = way.Parent.FamilyName;
                    Model.Ways[way.Index].Speaker.BrandName.EditableState = way.Parent.BrandName;
                    Model.Ways[way.Index].Speaker.ApplicationName.EditableState = way.Parent.ApplicationName;
                    Model.Ways[way.Index].Speaker.SpeakerType.EditableState = way.Parent.SpeakerType;
                    Model.Ways[way.Index].Speaker.PresetType.EditableState = way.Parent.PresetType;
                    
                    
                    Model.Ways[way.Index].Name.EditableState = way.GreyBoxLeg.NormalizedLabel;

                    greaboxisused = true;
                }

                // Saving is enabled only when at least one grey box way was stamped in the pass
                // above; an empty grey box set leaves CanSave false.
                CanSave = greaboxisused;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                CanSave = false;
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                showMessage(e.Message, LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning),
                            MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
            finally
            {
                // Command sending restarts here in every case, including an exception or an early
                // return from one of the loops.
                Model.PauseCommandSend = false; // faccio ripartire lo scheduler routine command
                m_isApplingGreyboxes = false;
            }

            // rigenero l'ambiente
            UpdateCurrentConfiguration();
        }

        /// <summary>
        /// Copies the overlay's choices into TempConfiguration and marks the touched entries
        /// modified; the live model is untouched until apply.
        /// </summary>
        private void customLoadSpeakerPreset()
        {
            // Speakers that are incoherent, or have any way without an associated item, are
            // dropped and never loaded.
            List<CustomLoadSpeaker> customSpeakers = CustomLoadViewModel.AvailableSpeakers
                .Where(x => x.IsCoherent && x.Ways.All(w => w.AssociatedItem != null))
                .ToList();

            if (CustomLoadViewModel.IsGreyBox)
            {
                foreach (CustomLoadSpeaker customLoadSpeaker in customSpeakers)
                {
                    // Bridge slave ways are skipped; only their master way receives the leg or the
                    // way settings.
                    foreach (var customLoadWay in customLoadSpeaker.Ways.Where(x => !x.IsBridgeSlave))
                    {
                        InternalWayConfiguration tempConfigurationWay = TempConfiguration.Ways.FirstOrDefault(x => x.Index == customLoadWay.Index);
                        if (tempConfigurationWay != null)
                        {
                            // In grey box mode each way's associated item is cast to Leg, and the
                            // way's name becomes the leg's label.
                            tempConfigurationWay.GreyBoxLeg = (Leg)customLoadWay.AssociatedItem;
                            tempConfigurationWay.Name = tempConfigurationWay.GreyBoxLeg.NormalizedLabel;
                            tempConfigurationWay.SetIsModified(true);
                            CanApply = true;
                        }
                    }

                    InternalSpeakerConfiguration internalSpeaker =
                    TempConfiguration.Speakers.FirstOrDefault(x => x.Index == customLoadSpeaker.Index);
                    if (internalSpeaker != null)
                    {
                        // The same grey box and preset inputs are given to every selected speaker,
                        // together with the identity fields of the overlay's selected row.
                        internalSpeaker.Greybox = CustomLoadViewModel.SelectedGreyBox;
                        internalSpeaker.GreyBoxPresetInputs = CustomLoadViewModel.GreyBoxPresetInputs;

                        internalSpeaker.BrandName = CustomLoadViewModel.SelectedRowBrand;
                        internalSpeaker.FamilyName = CustomLoadViewModel.SelectedRowFamily;
                        internalSpeaker.ModelName = CustomLoadViewModel.SelectedRowModel;
                        internalSpeaker.ApplicationName = CustomLoadViewModel.SelectedRowApplication;
                        internalSpeaker.Description = CustomLoadViewModel.SelectedRowDescription;
                        internalSpeaker.PresetType = CustomLoadViewModel.SelectedRowPresetType;

                        internalSpeaker.SetIsModified(true);
                        CanApply = true;
                    }
                }
            }
            else //Device
            {
                // In device mode one SpeakerConfig from the overlay is copied onto every selected
                // speaker; if it is null nothing is loaded but the overlay still closes.
                SpeakerConfiguration speaker = CustomLoadViewModel.SpeakerConfig;
                if (speaker != null)
                {
                    foreach (CustomLoadSpeaker customLoadSpeaker in customSpeakers)
                    {
                        InternalSpeakerConfiguration internalSpeaker =
                        TempConfiguration.Speakers.FirstOrDefault(
                            x => x.Index == customLoadSpeaker.Index);

                        if (internalSpeaker != null)
                        {
                            internalSpeaker.GetSettingsFrom(speaker);

                            foreach (var customLoadWay in customLoadSpeaker.Ways.Where(x => !x.IsBridgeSlave))
                            {
                                WayConfiguration associatedWay =
                                (WayConfiguration) customLoadWay.AssociatedItem;

                                InternalWayConfiguration internalWay =
                                    internalSpeaker.Ways.FirstOrDefault(x => x.Index == customLoadWay.Index);
                                if (internalWay != null)
                                {
                                    // Way settings come from the associated WayConfiguration,
                                    // matched by index within this speaker's own ways.
                                    internalWay.GetSettingsFrom(associatedWay, true);
                                }
                            }

                            CanApply = true;
                        }
                    }
                }
            }

            // Goes through the setter, so the overlay model is disposed as well as closed.
            CustomLoadViewModel = null; // closes the overlay automatically
        }

        private void prepareSpeakerPresetCustomLoad()
        {
            CustomLoadViewModel = new SpeakerPresetCustomLoadViewModel(this);
        }

        /// <summary>
        /// Falls back to false when there is no model or no speaker collection.
        /// </summary>
        private void updateIsSpeakerAssigned()
        {
            Flexa flexa = Model;
            if (flexa != null)
            {
                ObservableCollection<Speaker> speakers = flexa.Speakers;
                if (speakers != null)
                {
                    IsAnySpeakerAssigned = speakers.Any(x => x.HasAssignedWays);
                    return;
                }
            }
            IsAnySpeakerAssigned = false;
        }

        #endregion // Private Methods

        #region Overridden Methods

        /// <summary>
        /// Blocks refreshes while grey boxes are being applied; applyGreyBoxConfig calls
        /// UpdateCurrentConfiguration itself once the flag is cleared.
        /// </summary>
        protected override bool CanUpdateCurrentConfiguration()
        {
            return base.CanUpdateCurrentConfiguration() && !m_isApplingGreyboxes;
        }

        /// <summary>
        /// Removes the speaker handlers added in OnModelAssigned and the navigation handlers added
        /// in the constructor before base cleanup.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            Flexa flexa = Model;
            if (flexa != null)
            {
                ObservableCollection<Speaker> speakers = flexa.Speakers;
                if (speakers != null)
                {
                    foreach (Speaker speaker in speakers)
                        speaker.PropertyChanged -= modelSpeaker_PropertyChanged;
                }
            }

            IoC.Get<IShell>().PropertyChanging -= OnPropertyChanging;
            IoC.Get<IWorkspace>().PropertyChanging -= OnPropertyChanging;

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Runs the normal apply and then the grey box pass when at least one way of the pending
        /// configuration carries a leg.
        /// </summary>
        protected override void InnerApplyConfiguration()
        {
            // The flag and the configuration reference are taken before base apply, so the grey
            // box pass works on this object even if base apply replaces TempConfiguration.
            bool isGreyBoxUsed = TempConfiguration.Ways.Any(x => x.GreyBoxLeg != null);

            // load data
            InternalRoutingConfiguration anewconfig = TempConfiguration;

            base.InnerApplyConfiguration();

            if (isGreyBoxUsed)
            {
                applyGreyBoxConfig(anewconfig);
            }
        }

        /// <summary>
        /// With no speaker assigned the base decision stands; otherwise the user must confirm with
        /// OK, and Cancel or closing the box aborts the apply.
        /// </summary>
        protected override bool OnApplyStarting()
        {
            if (!IsAnySpeakerAssigned)
                return base.OnApplyStarting();

            string message = LocalizationManager.GetResource<string>(TextKeysFlexa.ApplySpkWarning);
            string title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning);

            return IoC.Get<IWindowManagerEx>()
                      .ShowMessageBox(null, message, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning,
                                      MessageBoxResult.OK) == MessageBoxResult.OK;
        }

        /// <summary>
        /// After a refresh, bridge availability and snap previews are recomputed, since both depend
        /// on TempConfiguration.
        /// </summary>
        protected override void OnCurrentConfigurationChanged()
        {
            base.OnCurrentConfigurationChanged();

            UpdateCanBridgeWays();
            UpdateSelectedRowSnapInfos();
        }

        /// <summary>
        /// Access is re-evaluated for the new model, and handlers are removed before being added so
        /// a model assigned twice does not get duplicate subscriptions.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Abilitazione configurazione dalla workspace
            UpdateUserCanAccess();

            foreach (Speaker speaker in Model.Speakers)
            {
                speaker.PropertyChanged -= modelSpeaker_PropertyChanged;
                speaker.PropertyChanged += modelSpeaker_PropertyChanged;
            }

            updateIsSpeakerAssigned();
        }

        protected override void OnSelectedRowChanged()
        {
            base.OnSelectedRowChanged();

            UpdateSelectedRowSnapInfos();
        }

        /// <summary>
        /// A change in which ways are candidates changes whether the selection can be bridged or
        /// unbridged.
        /// </summary>
        protected override void OnWayIsCandidateChanged(WayConfiguration sender)
        {
            base.OnWayIsCandidateChanged(sender);

            UpdateCanBridgeWays();
        }

        #endregion // Overridden Methods

        #region Methods

        /// <summary>
        /// Clears first so a row that yields no snap info leaves the preview empty instead of
        /// stale.
        /// </summary>
        protected void UpdateSelectedRowSnapInfos()
        {
            SelectedRowSnapInfos.Clear();
            List<SpeakerSnapInfo> temp = GetSnapInfos(SelectedRow); //me prendo come resultato gia un elenco di snapinfo
            if (temp == null)
                return; //se no non ci sono lascio quella vuota

            SelectedRowSnapInfos.AddRange(temp);
        }

        /// <summary>
        /// Bridges the selected range of ways in TempConfiguration; CanBridgeWays must be true, so
        /// exactly two adjacent candidate ways are expected.
        /// </summary>
        public void BridgeSpeakerWays()
        {
            if (!CanBridgeWays)
                return;

            List<InternalWayConfiguration> wayConfigurations =
            TempConfiguration.Ways.Where(x => x.IsCandidated && !x.IsBridgeSlave).ToList();

            if (wayConfigurations.Count == 0)
                return;

            // The range starts at the lowest candidate and spans as many ways as there are
            // candidates; candidates 4 and 5 give first 4, last 5.
            int firstIndex = wayConfigurations.Min(x => x.Index);
            int lastIndex = firstIndex + (wayConfigurations.Count - 1);
           
           // A range that belongs to a speaker group is refused with an error dialog and nothing
           // is changed.
           if (SpeakersConfigurationHelper.CheckSpeakerGroups(Model,firstIndex, lastIndex))
            {
                ErrorMessageHelper.ShowSpeakerLayoutChangeWhenInGroupErrorDialog();
                return;
            }
            SpeakersConfigurationHelper.BridgeConfiguration(TempConfiguration, Model, firstIndex, lastIndex);

            // The bridge changes the way layout, so bridge, snap, join and split availability are
            // all recomputed.
            CanApply = true;
            UpdateCanBridgeWays();
            UpdateSelectedRowSnapInfos();
            UpdateCanJoin();
            UpdateCanSplit();
        }

        /// <summary>
        /// Removes the selected row's preset file from the library, unless the library refuses to
        /// remove it, in which case an information box is shown instead.
        /// </summary>
        public void DeleteFromLibrary()
        {
            DataRowView row = SelectedRow;
            if (row == null)
                return;

            string fileName = row["Path"].ToString();

            IProvideSpeakerPresetLibrary library = IoC.Get<IProvideSpeakerPresetLibrary>();
            if (!library.CanRemoveStatus(fileName))
            {
                ShowMessageBox mb = IoC.Get<ShowMessageBox>();
                string message =
                LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerDeletingDefaulSpeakertPreset);
                string title =
                LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerDeletingDefaulSpeakertPresetTitle);

                mb(message, title, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.Yes);
                return;
            }

            library.RemoveStatus(fileName);
        }

        protected override void OnCanSaveOfficialChanged()
        {
            base.OnCanSaveOfficialChanged();

            UpdateUserCanAccess();
        }

        /// <summary>
        /// Access needs a device model that allows layout changes; if it allows them only for the
        /// manufacturer, CanSaveOfficial decides; the permission check must also pass.
        /// </summary>
        public void UpdateUserCanAccess()
        {
            bool canAccess = false;
            Flexa flexa = Model;
            if (flexa != null && flexa.Model is ICanChangeSpeakerLayout)
            {
                if (flexa.Model is ICanChangeSpeakerLayoutOnlyIfManufacturer)
                    canAccess = CanSaveOfficial;
                else
                    canAccess = true;
            }

            // The access manager check is applied on top of the device-model rule, so both must
            // allow access.
            UserCanAccess = canAccess && AccessManager.Instance.Check("ARMONIA.DEVICES.XSERIES.WAYS.ROUTING", 1, "");
        }

        // Questo metodo qui per renderlo comune sia a Flexa che a Koncerto
        public List<SpeakerSnapInfo> GetSnapInfos(DataRowView row)
        {
            // Returns null for no row or an unsnappable row; otherwise one snap entry per internal
            // way, telling whether the selected preset could start at that way.
            if (row == null || !(bool)row["IsSnappable"]) //se non ho selezionato nessuna preset non faccio niente
                return null;

            int waysToAssign;
            SpeakerConfiguration speakerConf;

            // must it be checked
            try
            {
                speakerConf = row["Data"] as SpeakerConfiguration;
                if (speakerConf == null)
                    return null;

                // A missing column or a value of the wrong type lands in the catch and yields null
                // rather than an exception.
                waysToAssign = (int) row["WaysNum"];
            }
            catch (Exception)
            {
                return null;
            }

            Dictionary<string, string> speakerPreset = speakerConf.SpeakerPreset;//lo trasformo in dizionario
            if (speakerPreset == null)
            {
                return null;
            }

            // The preset dictionary is turned into a speaker by the model, and the helper reads
            // its snap info.
            List<SpeakerSnapInfo> snapInfos =
            SpeakersConfigurationHelper.GetSnapInfos(Model.V2DictionaryToSpeaker(speakerPreset));
            if (snapInfos == null)
                return null;

            List<InternalWayConfiguration> internalWays = TempConfiguration.Ways.ToList();

            // Pads the list with one new entry per missing way, built from the running count, so
            // every internal way has an entry; 2 entries for 4 ways become 4.
            while (snapInfos.Count < internalWays.Count)
                snapInfos.Add(new SpeakerSnapInfo(snapInfos.Count, true, true));

            foreach (SpeakerSnapInfo speakerSnapInfo in snapInfos.ToList())
            {
                InternalWayConfiguration way = internalWays.FirstOrDefault(x => x.Index == speakerSnapInfo.Channel);

                // Entries whose channel matches no internal way are removed; the loop walks a
                // copy, so removing from snapInfos is allowed.
                if (way == null)
                {
                    snapInfos.Remove(speakerSnapInfo);
                    continue;
                }

                // Ways that are off, and bridge slaves, can never be a snap target.
                if (way.IsOff || way.IsBridgeSlave)
                {
                    speakerSnapInfo.IsSnappable = false;
                    continue;
                }

                int slaveCount = internalWays.Count(x => x.IsBridgeSlave && x.Index > way.Index);

                // The preset must fit in the ways after this one, minus later bridge slaves; with
                // 8 ways, a 3-way preset and no slaves, index 5 passes and index 6 fails as 6 > 8
                // - 3 - 0.
                if (way.Index > internalWays.Count - waysToAssign - slaveCount)
                {
                    speakerSnapInfo.IsSnappable = false;
                    continue;
                }

                bool? lastValue = null;
                // All ways the preset would cover, read from the list by position, must agree on
                // IsLineOut; one mix of line-out and non-line-out marks the start unsnappable.
                for (int i = way.Index; i < way.Index + waysToAssign; i++)
                {
                    InternalWayConfiguration curWay = internalWays[i];

                    if (!lastValue.HasValue) lastValue = curWay.IsLineOut;
                    else if (lastValue != curWay.IsLineOut)
                    {
                        speakerSnapInfo.IsSnappable = false;
                        break;
                    }
                }
            }
            
            return snapInfos;
        }

        /// <summary>
        /// Saves the one selected speaker's configuration to the library, with overwrite
        /// confirmation; requires CanSave and exactly one selected speaker.
        /// </summary>
        public void SaveSpeakerPreset(bool saveAsOfficial)
        {
            if (!CanSave)
                return;

            List<int> possibleSpeakers = new List<int>();
            
            foreach (InternalWayConfiguration way in TempConfiguration.Ways)
            {
                if (way.IsCandidated)
                {
                    // Only the left portion of a joined dual or triple speaker counts, so each
                    // selected speaker is counted once through its parent index.
                    if (way.MyTempRole == JoinDataRole.LeftDualPortion || way.MyTempRole == JoinDataRole.LeftTriPortion)
                    {
                        possibleSpeakers.Add(way.Parent.Index);
                    }
                }
            }

            // No selected speaker and more than one selected speaker each show a warning and save
            // nothing.
            if (possibleSpeakers.Count == 0)
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = string.Format(LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerNotSelected),
                                               new string(System.IO.Path.GetInvalidFileNameChars()));
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerNotSelectedTitle);

                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.Yes);
                return;
            }
            else if (possibleSpeakers.Count > 1)
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = string.Format(LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerSelectedMoreThanOne),
                                               new string(System.IO.Path.GetInvalidFileNameChars()));
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerSelectedMoreThanOneTitle);

                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.Yes);
                return;
            }

            // The parent speaker index is used to index Model.Ways, and the speaker on that way is
            // saved.
            Speaker speaker = Model.Ways[possibleSpeakers.First()].Speaker;

            // BUG #13851 è stato richiesto di non far salvare più se non ci sono i dati di anagrafica
            if (!IsValidSpeakerFileNames(speaker, true))
                return;

            // The snapshot from the helper is reindexed before its preset dictionary is edited in
            // place below.
            SpeakerConfiguration configuration = SpeakersConfigurationHelper.GetSpeakerConfiguration(speaker, Model, true, true, true, true);
            configuration.RebuildIndexes(); 
            Dictionary<string, string> config = configuration.SpeakerPreset;

            // intercetto per prima cosa se stiamo salvando un preset di fabbrica o uno custom in quanto non occorre far partire la 
            // fase di match. il match è fatto nella fase di caricamento
            //  0 = non ufficiale , 1 = ufficiale
            if (!config.ContainsKey("PresetType"))
            {
                // "-1" marks a preset whose type was never set; "1" below marks an official one.
                config.Add("PresetType", "-1");
            }
            // The manufacturer id is always overwritten with the current device model's id.
            config["speaker.0.Manufacter"] = Model.Model.ManufacturerId; //Forzo l'id a contenuto nel globalids

            // visto che SaveLibrary mi ritorna il false secco quando devo appendere su di un preset ufficiale , non gestisco piu
            // questo caso
            if (saveAsOfficial)
                config["PresetType"] = "1"; // è ufficiale

            // spostato in tabswithspeakers, dove ho qui dentro la lettura delle preset anche
            //se il file sottostante da 1.7.5 è un file versione 7.
            //forzo comunque la versione a 7...
            config["FILE_VERSION"] = 7.ToString();

            // aggiungo offline device req.BUG #15746.

            IApplicationInfo AppInfo = IoC.Get<IApplicationInfo>();

            // Records the running application's company, name, suffix and version as the creator.
            config["CREATED_BY"] = $"{AppInfo.CompanyName} {AppInfo.Name}{AppInfo.VersionSuffix} v.{AppInfo.Version}";

            string savedFileName;

            // First try never overwrites; a failure with a valid file path is taken to mean the
            // file exists and the user is asked.
            bool success = IoC.Get<IProvideSpeakerPresetLibrary>().AddStatus(configuration, false, out savedFileName);
            if (!success && Path.IsValidFilePath(savedFileName))
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveOverwrite);
                string title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Overwrite);

                MessageBoxResult result = showMessage(message, title,
                                                      MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Yes);

                // Either Yes or OK triggers the overwriting save; any other answer leaves without
                // a message.
                if (result == MessageBoxResult.Yes || result == MessageBoxResult.OK)
                {
                    success = IoC.Get<IProvideSpeakerPresetLibrary>().AddStatus(configuration, true, out savedFileName);
                }
                else
                {
                    return;
                }
            }

            if (success)
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveConfirm);
                string title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Success);
                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.Yes);
            }
            else
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                // A failed save with an invalid file path shows the too-long-path message;
                // otherwise the generic save error.
                string message = LocalizationManager.GetResource<string>(Path.IsValidFilePath(savedFileName) ? TextKeysFlexa.SpeakerPresetSaveError : TextKeysFlexa.SpeakerPresetSaveErrorFilePathTooLong);
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveErrorTitle);
                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.Yes);
            }
        }


        /// <summary>
        /// Same selection, confirmation and overwrite flow as SaveSpeakerPreset, but the preset
        /// dictionary comes from the model's V2 export and is converted back to a
        /// SpeakerConfiguration; this path does not check CanSave.
        /// </summary>
        public void SaveSpeakerPresetV2(bool saveAsOfficial)
        {
            List<int> possibleSpeakers = new List<int>();

            foreach (InternalWayConfiguration way in TempConfiguration.Ways)
            {
                if (way.IsCandidated)
                {
                    if (way.MyTempRole == JoinDataRole.LeftDualPortion || way.MyTempRole == JoinDataRole.LeftTriPortion)
                    {
                        possibleSpeakers.Add(way.Parent.Index);
                    }
                }
            }

            if (possibleSpeakers.Count == 0)
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = string.Format(LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerNotSelected),
                                               new string(System.IO.Path.GetInvalidFileNameChars()));
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerNotSelectedTitle);

                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.Yes);
                return;
            }
            else if (possibleSpeakers.Count > 1)
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = string.Format(LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerSelectedMoreThanOne),
                                               new string(System.IO.Path.GetInvalidFileNameChars()));
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerSelectedMoreThanOneTitle);

                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.Yes);
                return;
            }

            Speaker speaker = Model.Ways[possibleSpeakers.First()].Speaker;

            if (!IsValidSpeakerFileNames(speaker, true))
                return;

            Dictionary<string, string> config;
            config = Model.SpeakerToV2Dictionary(speaker.Index);

            // intercetto per prima cosa se stiamo salvando un preset di fabbrica o uno custom in quanto non occorre far partire la 
            // fase di match. il match è fatto nella fase di caricamento
            //  0 = non ufficiale , 1 = ufficiale
            if (!config.ContainsKey("PresetType"))
            {
                config.Add("PresetType", "-1");
            }
            config["speaker.0.Manufacter"] = Model.Model.ManufacturerId; //Forzo l'id a contenuto nel globalids

            // Official type is set only when it is requested and the user is allowed to save
            // official presets.
            if (saveAsOfficial && CanSaveOfficial)
                config["PresetType"] = "1"; // è ufficiale

            IApplicationInfo AppInfo = IoC.Get<IApplicationInfo>();

            config["CREATED_BY"] = $"{AppInfo.CompanyName} {AppInfo.Name}{AppInfo.VersionSuffix} v.{AppInfo.Version}";
            config["FILE_VERSION"] = 7.ToString();
            
            string savedFileName;

            // The edited dictionary, not the model, is the source of what is saved.
            SpeakerConfiguration configToSave = config.DictionaryToSpeakerConfiguration();

            bool success = IoC.Get<IProvideSpeakerPresetLibrary>().AddStatus(configToSave, false, out savedFileName);
            if (!success && Path.IsValidFilePath(savedFileName))
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveOverwrite);
                string title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Overwrite);

                MessageBoxResult result = showMessage(message, title,
                                                      MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Yes);

                if (result == MessageBoxResult.Yes || result == MessageBoxResult.OK)
                {
                    success = IoC.Get<IProvideSpeakerPresetLibrary>().AddStatus(configToSave, true, out savedFileName);
                }
                else
                {
                    return;
                }
            }

            if (success)
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveConfirm);
                string title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Success);
                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.Yes);
            }
            else
            {
                ShowMessageBox showMessage = IoC.Get<ShowMessageBox>();
                string message = LocalizationManager.GetResource<string>(Path.IsValidFilePath(savedFileName) ? TextKeysFlexa.SpeakerPresetSaveError : TextKeysFlexa.SpeakerPresetSaveErrorFilePathTooLong);
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveErrorTitle.Key);
                showMessage(message, title,
                                             MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.Yes);
            }
        }

        /// <summary>
        /// Merges the selected library preset into TempConfiguration starting at targetWay, when
        /// the snap entry for that way allows it and the manufacturer matches.
        /// </summary>
        public override void SnapLoad(DataRowView row, InternalWayConfiguration targetWay)
        {
            List<SpeakerSnapInfo> snapInfos = GetSnapInfos(SelectedRow); 
            if (snapInfos == null || !(bool) row["IsSnappable"])
                return;

            // The target way must have a snap entry marked snappable; otherwise the drop is
            // ignored silently.
            SpeakerSnapInfo snapInfo = snapInfos.FirstOrDefault(x => x.Channel == targetWay.Index);
            if (snapInfo == null || !snapInfo.IsSnappable)
                return;

            //controllo manufacturerid se sbagliato esco
            if (ValidManufacturer(row) == false)
            {
                ErrorMessageHelper.ShowInvalidManufacturerErrorDialog();
                return;
            }

            // provo a caricare direttamente lo status
            SpeakerConfiguration configuration = row["Data"] as SpeakerConfiguration;
            if (configuration == null)
                return;

            Dictionary<string, string> speakerPreset = configuration.SpeakerPreset;
            if (speakerPreset == null)
            {
                return;
            }
            
            // The preset is read into the Clone result, and that speaker is merged.
            SpeakerConfiguration tempSpeaker = configuration.Clone();
            SpeakersConfigurationHelper.ReadFromSpeakerPreset(tempSpeaker, speakerPreset, Model);

            // A successful merge marks edits pending; a failed one shows a message and leaves
            // CanApply as it was.
            if (SpeakersConfigurationHelper.MergeConfiguration(TempConfiguration, Model,
                                                               tempSpeaker, targetWay.Index))
            {
                CanApply = true;
                return;
            }

            MessageBox.Show(LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerWaysNoStatusLoaded));

        }

        /// <summary>
        /// A row with a speaker configuration must match the device manufacturer; a row without one
        /// is valid only when it carries a grey box.
        /// </summary>
        public override bool ValidManufacturer(DataRowView row)
        {
            SpeakerConfiguration configuration = row["Data"] as SpeakerConfiguration;
            if (configuration != null)
            {
                //56278 mi assicuro che il richiamo sia un v4 se no non può dare il corret match
                return (configuration.IsValidForManufacturer(Model.Model.ManufacturerId));
            }

            return row["GreyBox"] != DBNull.Value;
        }

        /// <summary>
        /// Reverse of BridgeSpeakerWays over the same candidate range, with the same speaker group
        /// guard and the same availability refresh.
        /// </summary>
        public void UnbridgeSpeakerWays()
        {
            if (!CanUnbridgeWays)
                return;


            List<InternalWayConfiguration> wayConfigurations =
            TempConfiguration.Ways.Where(x => x.IsCandidated && !x.IsBridgeSlave).ToList();

            if (wayConfigurations.Count == 0)
                return;

            int firstIndex = wayConfigurations.Min(x => x.Index);
            int lastIndex = firstIndex + (wayConfigurations.Count - 1);
           
            if (SpeakersConfigurationHelper.CheckSpeakerGroups(Model,firstIndex, lastIndex))
            {
                ErrorMessageHelper.ShowSpeakerLayoutChangeWhenInGroupErrorDialog();
                return;
            }

            SpeakersConfigurationHelper.UnbridgeConfiguration(TempConfiguration, Model, firstIndex, lastIndex);

            CanApply = true;
            UpdateCanBridgeWays();
            UpdateSelectedRowSnapInfos();
            UpdateCanJoin();
            UpdateCanSplit();
        }

        /// <summary>
        /// Unbridge is offered when exactly two candidates include a bridged way; bridge is offered
        /// only for an even way and its right neighbour where the left is the left dual portion,
        /// e.g. ways 2 and 3 but not ways 3 and 4.
        /// </summary>
        public void UpdateCanBridgeWays()
        {
            List<InternalWayConfiguration> wayConfigurations =
            TempConfiguration.Ways.Where(x => x.IsCandidated).ToList();

            // Any selection other than exactly two candidates disables both actions.
            if (wayConfigurations.Count != 2)
            {
                CanBridgeWays = false;
                CanUnbridgeWays = false;

                return;
            }

            if (wayConfigurations.Any(x => x.IsBridged))
            {
                CanUnbridgeWays = true;
                CanBridgeWays = false;

                return;
            }

            CanUnbridgeWays = false;

            // Left and right follow the order of TempConfiguration.Ways.
            InternalWayConfiguration left = wayConfigurations[0];
            InternalWayConfiguration right = wayConfigurations[1];

            if (left.Index % 2 == 0 && right.Index == left.Index + 1)
            {
                if (left.MyTempRole == JoinDataRole.LeftDualPortion)
                    CanBridgeWays = true;
                else
                    CanBridgeWays = false;
            }
            else
                CanBridgeWays = false;
        }

        /// <summary>
        /// Returns true at once when no edits are pending; otherwise the user must confirm, and OK
        /// discards the pending edits by clearing CanApply.
        /// </summary>
        public bool CanChangeTab()
        {
            if (!CanApply)
                return true;

            // Cancel is the default button, so dismissing the box keeps the user on the tab.
            if (IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                     LocalizationManager.GetResource<string>(TextKeysFlexa.InternalRoutingCloseWarningMessage),
                                     LocalizationManager.GetResource<string>(TextKeysFlexa.InternalRoutingCloseWarningTitle),
                                     MessageBoxButton.OKCancel, MessageBoxImage.Warning,
                                    MessageBoxResult.Cancel)
                                    == MessageBoxResult.OK)
            {
                CanApply = false;
                return true;
            }

            return false;
        }

        #endregion // Methods
    }
}
