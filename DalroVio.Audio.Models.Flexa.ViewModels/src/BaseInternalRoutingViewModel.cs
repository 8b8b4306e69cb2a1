/*
 * Keeps an editable copy of the device's internal speaker routing. It builds an
 * InternalRoutingConfiguration from the model's current state, lets the user join, split and edit
 * ways on that copy, and pushes the copy back to the device on apply. Change handlers are wired
 * onto the copy's configuration, speakers and ways. They keep the CanJoin, CanSplit, CanApply,
 * CanSave and CanSaveOfficial flags in step with the way selection and any pending edits. CanApply
 * turns on when a way is modified or a join or split is made, and turns off whenever the copy is
 * rebuilt; CanSave is always its negation. Derived view models supply the speaker library actions,
 * snap loading and the manufacturer check for library rows.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.RoutingLayout;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Interfaces;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.ViewModels.Helpers;
using DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.IO;
using DalroVio.WebSDK.OEM.Enums;
using DalroVio.WebSDK.OEM.Interfaces;
using DalroVio.WebSDK.OEM.Models.CompaniesAggregations;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using Armonia.UI.Shell;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// The constructor only stores the library table. The routing copy is first built when a model
    /// is assigned, in OnModelAssigned.
    /// </summary>
    public abstract class BaseInternalRoutingViewModel : EntityViewModelBase
    {
        #region Fields

        private string m_applyStatus;
        private bool m_canApply;
        private bool m_canJoin;
        private bool m_canLoad;
        private string m_canLoadDisabledToolTip;
        private bool m_canSave;
        private string m_canSaveDisabledToolTip;
        private bool m_canSaveOfficial;
        private bool m_canSplit;
        /// <summary>
        /// True only while SpeakersConfigurationHelper.ActualizeRoutingConfig runs inside
        /// InnerApplyConfiguration. CanUpdateCurrentConfiguration reads it so that model events
        /// raised during the apply do not rebuild TempConfiguration halfway through.
        /// </summary>
        private bool m_isAppling;
        private bool m_isRefreshingLibarary;
        /// <summary>
        /// Backing field for TempConfiguration, the editable copy that join, split and apply work
        /// on.
        /// </summary>
        private InternalRoutingConfiguration m_routingConfiguration;
        private DataRowView m_selectedRow;
        private bool m_showApplyStatus;
        private bool m_userCanAccess;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Assigned once in the constructor and never replaced by this class.
        /// </summary>
        public DataTable Library { get; }

        /// <summary>
        /// Only UpdateCurrentConfiguration(config) sets this. That method detaches the handlers
        /// from the old instance before the swap and attaches them to the new one afterwards.
        /// </summary>
        public InternalRoutingConfiguration TempConfiguration
        {
            get { return m_routingConfiguration; }
            private set
            {
                if (m_routingConfiguration == value)
                    return;

                m_routingConfiguration = value;
                NotifyOfPropertyChange("TempConfiguration");
            }
        }

        public bool UserCanAccess
        {
            get { return m_userCanAccess; }
            set
            {
                if (m_userCanAccess != value)
                {
                    m_userCanAccess = value;
                    NotifyOfPropertyChange("UserCanAccess");
                }
            }
        }

        public bool ShowApplyStatus
        {
            get { return m_showApplyStatus; }
            set
            {
                if (m_showApplyStatus != value)
                {
                    m_showApplyStatus = value;
                    NotifyOfPropertyChange("ShowApplyStatus");
                }
            }
        }

        public bool CanSave
        {
            get { return m_canSave; }
            set
            {
                if (m_canSave != value)
                {
                    m_canSave = value;
                    NotifyOfPropertyChange("CanSave");
                }
            }
        }

        public bool CanSaveOfficial
        {
            get { return m_canSaveOfficial; }
            set
            {
                if (m_canSaveOfficial != value)
                {
                    m_canSaveOfficial = value;
                    // The hook runs before the notification, so derived handlers already see the
                    // new value when bindings refresh.
                    OnCanSaveOfficialChanged();
                    NotifyOfPropertyChange("CanSaveOfficial");
                }
            }
        }

        public string ApplyStatus
        {
            get { return m_applyStatus; }
            set
            {
                if (m_applyStatus != value)
                {
                    m_applyStatus = value;
                    NotifyOfPropertyChange("ApplyStatus");
                }
            }
        }

        public string CanLoadDisabledToolTip
        {
            get { return m_canLoadDisabledToolTip; }
            set
            {
                if (m_canLoadDisabledToolTip != value)
                {
                    m_canLoadDisabledToolTip = value;
                    NotifyOfPropertyChange("CanLoadDisabledToolTip");
                }
            }
        }

        public string CanSaveDisabledToolTip
        {
            get { return m_canSaveDisabledToolTip; }
            set
            {
                if (m_canSaveDisabledToolTip != value)
                {
                    m_canSaveDisabledToolTip = value;
                    NotifyOfPropertyChange("CanSaveDisabledToolTip");
                }
            }
        }

        public bool CanApply
        {
            get { return m_canApply; }
            set
            {
                if (m_canApply == value)
                    return;

                // The value is stored and announced first. OnCanApplyChanged then recomputes
                // CanSave from it, so setting CanApply to true turns CanSave off in the same
                // assignment.
                m_canApply = value;
                NotifyOfPropertyChange("CanApply");
                OnCanApplyChanged();
            }
        }

        public bool CanJoin
        {
            get { return m_canJoin; }
            set
            {
                if (m_canJoin != value)
                {
                    m_canJoin = value;
                    NotifyOfPropertyChange("CanJoin");
                }
            }
        }

        public bool CanSplit
        {
            get { return m_canSplit; }
            set
            {
                if (m_canSplit != value)
                {
                    m_canSplit = value;
                    NotifyOfPropertyChange("CanSplit");
                }
            }
        }

        public bool CanLoad
        {
            get { return m_canLoad; }
            set
            {
                if (m_canLoad != value)
                {
                    m_canLoad = value;
                    NotifyOfPropertyChange("CanLoad");
                }
            }
        }

        public DataRowView SelectedRow
        {
            get { return m_selectedRow; }
            set
            {
                if (m_selectedRow == value)
                    return;

                // A new selection re-evaluates CanLoad through OnSelectedRowChanged.
                m_selectedRow = value;
                NotifyOfPropertyChange("SelectedRow");
                OnSelectedRowChanged();
            }
        }

        /// <summary>
        /// Nothing in this class sets this flag; it is only stored and announced here.
        /// </summary>
        public bool IsRefreshingLibarary
        {
            get { return m_isRefreshingLibarary; }
            set
            {
                if (m_isRefreshingLibarary == value)
                    return;

                m_isRefreshingLibarary = value;
                NotifyOfPropertyChange("IsRefreshingLibarary");
            }
        }

        #endregion Properties

        protected BaseInternalRoutingViewModel(DataTable library)
        {
            Library = library;
        }

        /// <summary>
        /// Implemented by derived view models; this class does not call it.
        /// </summary>
        public abstract void OpenSpeakersLibrary();

        /// <summary>
        /// Implemented by derived view models; this class does not call it.
        /// </summary>
        public abstract void RefreshLibrary();

        /// <summary>
        /// Rebuilds the copy only for layout-level model changes: Speakers, WayVisibility,
        /// BridgeState and WayOff. The rebuild replaces TempConfiguration and sets CanApply to
        /// false, so any unapplied edits in the copy are dropped.
        /// </summary>
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);

            if (e.PropertyName == "Speakers" ||
                e.PropertyName == "WayVisibility" ||
                e.PropertyName == "BridgeState" ||
                e.PropertyName == "WayOff")
            {
                UpdateCurrentConfiguration();
            }
        }

        /// <summary>
        /// A candidate toggle re-evaluates join and split. Any way modification marks the copy as
        /// needing an apply.
        /// </summary>
        protected virtual void way_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCandidated")
            {
                OnWayIsCandidateChanged(sender as WayConfiguration);
            }
            else if (e.PropertyName == "IsModified")
            {
                CanApply = true;
            }
        }

        /// <summary>
        /// A change to the shared preset metadata (Revision, PresetName, Application,
        /// ApplicationNotes) marks every speaker modified. InnerApplyConfiguration then fetches a
        /// status and builds a preset for each of them, not only for those whose ways changed.
        /// </summary>
        protected virtual void config_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Revision" ||
                e.PropertyName == "PresetName" ||
                e.PropertyName == "Application" ||
                e.PropertyName == "ApplicationNotes")
            {
                // Reads the current TempConfiguration, which is the instance these handlers are
                // attached to.
                foreach (InternalSpeakerConfiguration speaker in TempConfiguration.Speakers)
                {
                    speaker.SetIsModified();
                }
            }
        }

        private void speakerConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a speaker type change is handled, because CanSupportDynamicCutOff depends on
            // whether the type is a sub.
            if (e.PropertyName == "SpeakerType")
            {
                //recalculate the speakerConfig.CanSupportDynamicCutOff

                var spkConfig = sender as InternalSpeakerConfiguration;
                // Guards against a sender that is not an InternalSpeakerConfiguration.
                if (spkConfig == null)
                    return;

                evaluateCanSupportDynamicCutOff(Model, spkConfig);
            }
        }

        /// <summary>
        /// CanSaveOfficial depends on the current workspace's company options, so a workspace
        /// switch recomputes the save flags.
        /// </summary>
        private void OnOnWorkspaceChanged(object sender, BusinessCompanyUserRole e)
        {
            UpdateCanSave();
        }


        /// <summary>
        /// Subscribes to the configuration, each of its speakers and each way listed under those
        /// speakers. Only the objects present at the time of the call are covered.
        /// DetachConfigurationEvents must walk the same tree so that every handler attached here is
        /// removed again.
        /// </summary>
        protected virtual void AttachConfigurationEvents(InternalRoutingConfiguration config)
        {
            // A null configuration is ignored, which lets the first rebuild detach from the
            // initial null copy.
            if (config == null)
                return;

            config.PropertyChanged += config_PropertyChanged;
            foreach (var spkConfig in config.Speakers)
            {
                spkConfig.PropertyChanged += speakerConfig_PropertyChanged;

                foreach (var wayConfig in spkConfig.Ways)
                {
                    wayConfig.PropertyChanged += way_PropertyChanged;
                }
            }
            
        }

        /// <summary>
        /// Derived classes can add more conditions; the base only blocks a rebuild while an apply
        /// is running.
        /// </summary>
        protected virtual bool CanUpdateCurrentConfiguration()
        {
            return !m_isAppling;
        }

        /// <summary>
        /// Mirrors AttachConfigurationEvents on the same tree; a null configuration is ignored.
        /// </summary>
        protected virtual void DetachConfigurationEvents(InternalRoutingConfiguration config)
        {
            if (config == null)
                return;

            config.PropertyChanged -= config_PropertyChanged;
            foreach (var spkConfig in config.Speakers)
            {
                spkConfig.PropertyChanged -= speakerConfig_PropertyChanged;

                foreach (var wayConfig in spkConfig.Ways)
                {
                    wayConfig.PropertyChanged -= way_PropertyChanged;
                }
            }
            
        }

        /// <summary>
        /// Removes the workspace subscription added in OnModelAssigned before the base disposal
        /// runs.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            IoC.Get<IOemLoginManager>().WorkspaceChanged -= OnOnWorkspaceChanged;
            base.DisposeManagedResources();
        }

        /// <summary>
        /// A join needs a continuous selection with at least two ways that are not bridge slaves.
        /// For example, 3 selected ways with 1 slave gives 3 &gt; 2, so join is allowed; 2 selected
        /// ways with 1 slave gives 2 &gt; 2, so join is refused.
        /// </summary>
        protected virtual bool EvaluateCanJoin()
        {
            int waysToJoin;
            int slaveWaysToJoin;
            if (!IsContinuousSelection(out waysToJoin, out slaveWaysToJoin))
                return false;

            return waysToJoin > slaveWaysToJoin + 1;
        }

        /// <summary>
        /// A null row disables loading without touching the tooltip. Only the manufacturer failure
        /// writes CanLoadDisabledToolTip, with the localized manufacturer error.
        /// </summary>
        protected virtual bool EvaluateCanLoad()
        {
            bool canLoad = true;

            if (SelectedRow != null)
            {
                if (!ValidManufacturer())
                {
                    canLoad = false;
                    CanLoadDisabledToolTip = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetManufacturerError);
                }
            }
            else
                canLoad = false;

            return canLoad;
        }

        /// <summary>
        /// Saving is only offered when no apply is pending.
        /// </summary>
        protected virtual bool EvaluateCanSave()
        {
            return !CanApply;
        }

        /// <summary>
        /// A split needs a continuous selection with at least one way that is not a bridge slave.
        /// For example, 2 ways with 1 slave gives 2 &gt;= 2, which allows it. An empty selection
        /// fails earlier, because IsContinuousSelection returns false when nothing is selected.
        /// </summary>
        protected virtual bool EvaluateCanSplit()
        {
            int waysToSplit;
            int slaveWaysToSplit;
            if (!IsContinuousSelection(out waysToSplit, out slaveWaysToSplit))
                return false;

            return waysToSplit >= slaveWaysToSplit + 1;
        }

        /// <summary>
        /// Before calling the helper, it fills in what the apply needs for each speaker: a device
        /// status tree, a preset dictionary, snap infos and per-way statuses. It then runs the
        /// apply with m_isAppling set and reports success or failure. On success the copy is
        /// rebuilt from the model.
        /// </summary>
        protected virtual void InnerApplyConfiguration()
        {
            bool ok;
            foreach (var spkConfig in TempConfiguration.Speakers)
            {
                //an actual status is on device, request it now
                if (spkConfig.IsModified && spkConfig.Status == null)
                {
                    // A modified speaker with no cached status gets its current status exported
                    // from the model speaker with the same index.
                    spkConfig.Status = Model.Speakers[spkConfig.Index].GetStatusTree(false, StatusOperation.Export);
                }

                //build the configuration to apply
                if (spkConfig.Status != null)
                {
                    if (spkConfig.IsModified && spkConfig.SpeakerPreset == null)
                    {
                        // The preset is only built for modified speakers that lack one. If a
                        // preset is produced, it is stamped with the model's manufacturer id.
                        spkConfig.SpeakerPreset = Model.SpeakerToV2Dictionary(spkConfig.Index);
                        if (spkConfig.SpeakerPreset != null)
                            spkConfig.SpeakerPreset["speaker.0.Manufacter"] = Model.Model.ManufacturerId;
                    }

                    // Existing snap infos are kept. Snap infos are derived from the status only
                    // when none are set.
                    if (spkConfig.SnapInfos == null)
                        spkConfig.SnapInfos = SpeakersConfigurationHelper.GetSnapInfos(spkConfig.Status);

                    var wayStatus = SpeakersConfigurationHelper.GetWayStatuses(spkConfig.Status);
                    if (wayStatus != null && wayStatus.Count > 0)
                    {
                        int i = 0;

                        // Way statuses are handed out in order, and only ways that are neither off
                        // nor bridge slaves use one up. For example, ways [on, slave, off, on]
                        // with statuses [s0, s1] give the first way s0 and the last way s1. A way
                        // that already has a status keeps it but still advances the counter.
                        foreach (var way in spkConfig.Ways)
                        {
                            if (!way.IsOff)
                            {
                                //clear the direct speaker association (like speaker/amp)
                                var modelWay = Model.Ways.FirstOrDefault(x => x.GlobalIndex == way.Index);
                                // Every way that is not off has its links to model speaker ways
                                // cleared before the apply, bridge slaves included.
                                if (modelWay != null && modelWay.LinkedSpeakerWays.Count > 0)
                                {
                                    // The loop runs over a ToList snapshot, so it does not
                                    // enumerate the live LinkedSpeakerWays while each link is
                                    // unassigned.
                                    foreach (var speakerWay in modelWay.LinkedSpeakerWays.ToList())
                                    {
                                        speakerWay.TryAssignSpeakerable(null);
                                    }
                                }

                                if (!way.IsBridgeSlave)
                                {
                                    if (way.Status == null)
                                        way.Status = wayStatus[i];

                                    i++;
                                }
                            }
                        }
                    }
                }
            }

            try
            {
                // The flag is set inside the try and cleared in finally, so a thrown exception
                // cannot leave rebuilds blocked.
                m_isAppling = true;
                ok = SpeakersConfigurationHelper.ActualizeRoutingConfig(Model, TempConfiguration);
            }
            catch (Exception ex)
            {
                ok = false;
                // An exception is logged as a warning and handled the same way as a false result
                // from the helper.
                LogManager.WriteWarning(ex.GetLogMessage("Exception during routing apply"));
            }
            finally
            {
                m_isAppling = false;
            }

            if (ok)
            {
                // With m_isAppling now cleared, the rebuild can run. It reloads the copy from the
                // model's new state and turns CanApply off.
                UpdateCurrentConfiguration();

                ApplyStatus = LocalizationManager.GetResource<string>(TextKeysFlexa.ActualizeStatusApplied);
                ShowApplyStatus = false;
            }
            else
            {
                ApplyStatus = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error);
                MessageBox.Show(LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerWaysNoStatusLoaded));

                // On failure CanApply is restored so the user can retry. Both branches hide the
                // apply status indicator.
                CanApply = true;
                ShowApplyStatus = false;
            }
        }

        /// <summary>
        /// Same check without the bridge-slave count, for callers that only need the number of
        /// selected ways.
        /// </summary>
        protected bool IsContinuousSelection(out int selectedCount)
        {
            int dummyBridgeSlaveCount;
            return IsContinuousSelection(out selectedCount, out dummyBridgeSlaveCount);
        }

       

        /// <summary>
        /// Walks the candidate ways in the order of TempConfiguration.Ways. The check passes only
        /// if none of them is off and each index is exactly one more than the one before. For
        /// example, indexes 3, 4, 5 pass; 3, 5 fail because 5 - 1 is not 3. When the loop stops
        /// early, both counts cover only the ways seen up to that point.
        /// </summary>
        protected bool IsContinuousSelection(out int selectedCount, out int bridgeSlavesCount)
        {
            // expectedCount holds the index of the last accepted way; -1 means no way has been
            // accepted yet.
            var expectedCount = -1;
            // Starts false, so an empty selection is never continuous.
            var isConsecutive = false;
            selectedCount = 0;
            bridgeSlavesCount = 0;

            var waysToJoin = TempConfiguration.Ways.Where(x => x.IsCandidated).ToList();
            foreach (var wayConfig in waysToJoin)
            {
                selectedCount++;
                if (wayConfig.IsBridgeSlave)
                    bridgeSlavesCount++;

                if (wayConfig.IsOff)
                {
                    isConsecutive = false;
                    break;
                }

                if (expectedCount == -1 || expectedCount == (wayConfig.Index - 1))
                {
                    expectedCount = wayConfig.Index;
                    isConsecutive = true;
                }
                else
                {
                    isConsecutive = false;
                    break;
                }
            }

            //you can't join ways if one of the requested ways is lineOut "fixed" DSP (like a subout)
            if (isConsecutive)
            {
                // Only models that expose line-out ways get this extra check.
                var model = RootEntity.Model as IHaveLineOutWays;
                if (model != null)
                {
                    // If any selected index is a line-out way, then every selected way must be
                    // one. A selection that mixes line-out and ordinary ways is rejected.
                    if (model.LineOutWaysIndexes.Any(x => waysToJoin.Select(y => y.Index).Contains(x)))
                    {
                        foreach (var wayConfig in waysToJoin)
                        {
                            if (!model.LineOutWaysIndexes.Contains(wayConfig.Index))
                            {
                                isConsecutive = false;
                                break;
                            }
                        }
                    }
                }
            }
            return isConsecutive;
        }



        /// <summary>
        /// Derived classes can veto an apply by returning false. ApplyConfiguration checks it after
        /// CanApply and before any state changes.
        /// </summary>
        protected virtual bool OnApplyStarting()
        {
            return true;
        }

        /// <summary>
        /// Keeps CanSave as the negation of CanApply.
        /// </summary>
        protected virtual void OnCanApplyChanged()
        {
            UpdateCanSave();
        }

        /// <summary>
        /// Empty hook that derived classes can override; it is called from the CanSaveOfficial
        /// setter.
        /// </summary>
        protected virtual void OnCanSaveOfficialChanged()
        {
        }

        /// <summary>
        /// CanSave is computed first, from the old CanApply. Clearing CanApply afterwards triggers
        /// OnCanApplyChanged when the value actually changes, which brings CanSave back in line.
        /// </summary>
        protected virtual void OnCurrentConfigurationChanged()
        {
            UpdateCanSave();
            UpdateCanJoin();
            UpdateCanSplit();
            CanApply = false;
        }

        /// <summary>
        /// Subscribes to workspace changes (removed again in DisposeManagedResources) and builds
        /// the first copy from the newly assigned model.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            IoC.Get<IOemLoginManager>().WorkspaceChanged += OnOnWorkspaceChanged;

            UpdateCurrentConfiguration();
        }

        /// <summary>
        /// Re-evaluates CanLoad against the new selected row.
        /// </summary>
        protected virtual void OnSelectedRowChanged()
        {
            UpdateCanLoad();
        }

        /// <summary>
        /// The sender is not used here; join and split are re-evaluated from all candidate ways.
        /// </summary>
        protected virtual void OnWayIsCandidateChanged(WayConfiguration sender)
        {
            UpdateCanJoin();
            UpdateCanSplit();
        }

        /// <summary>
        /// Implemented by derived view models: loads the given library row onto the given way.
        /// </summary>
        public abstract void SnapLoad(DataRowView row, InternalWayConfiguration targetWay);

        protected void UpdateCanJoin()
        {
            CanJoin = EvaluateCanJoin();
        }

        protected void UpdateCanLoad()
        {
            CanLoad = EvaluateCanLoad();
        }

        /// <summary>
        /// CanSave follows CanApply. CanSaveOfficial requires a workspace with a company that has
        /// at least one of the three manufacturer edit options enabled. The company's manufacturer
        /// code is lowercased and then compared exactly to the model's ManufacturerId.
        /// </summary>
        protected void UpdateCanSave()
        {
            CanSave = EvaluateCanSave();
            var wkp = IoC.Get<IOemLoginManager>().CurrentWorkspace;
            var enabled = wkp?.OemCompany is not null &&
                          (wkp.OemCompany.IsOptionEnabled(UserOptions.EditManufacturerDsp) ||
                           wkp.OemCompany.IsOptionEnabled(UserOptions.EditManufacturerDspEntities) ||
                           wkp.OemCompany.IsOptionEnabled(UserOptions.EditManufacturerEquillibrium)) && wkp.OemCompany.ManufacturerCode.ToLower().Equals(Model.Model.ManufacturerId);
            CanSaveOfficial = enabled;
        }

        protected void UpdateCanSplit()
        {
            CanSplit = EvaluateCanSplit();
        }

        /// <summary>
        /// The order matters. Detaching first removes the handlers from the outgoing copy, and
        /// attaching after the swap wires up the new one. If the same instance is passed in, the
        /// setter skips the notification, but detaching and reattaching still leaves exactly one
        /// subscription of each handler.
        /// </summary>
        protected void UpdateCurrentConfiguration(InternalRoutingConfiguration config)
        {
            DetachConfigurationEvents(TempConfiguration);

            TempConfiguration = config;

            AttachConfigurationEvents(TempConfiguration);

            OnCurrentConfigurationChanged();
        }

        /// <summary>
        /// Entry point for the apply command. It disables CanApply (which turns CanSave on) and
        /// shows the localized applying status. It then hands InnerApplyConfiguration to the
        /// shell's busy operation.
        /// </summary>
        public void ApplyConfiguration()
        {
            // Returning here leaves every flag untouched, including when OnApplyStarting vetoes
            // the apply.
            if (!CanApply || !OnApplyStarting())
                return;

            CanApply = false;
            ApplyStatus = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Applying);
            ShowApplyStatus = true;

            IoC.Get<IShell>().DoAsyncBusyOperation(InnerApplyConfiguration);
        }

        /// <summary>
        /// The join range is taken from the lowest to the highest candidate index. Because CanJoin
        /// requires a continuous selection, that range is exactly the selected ways; for example,
        /// indexes 2, 3, 4 give min 2 and max 4.
        /// </summary>
        public void JoinWays()
        {
            if (!CanJoin)
                return;

            var waysToJoin = TempConfiguration.Ways.Where(x => x.IsCandidated).ToList();
            if (waysToJoin.Count == 0)
                return;

            var minWayToJoin = waysToJoin.Min(x => x.Index);
            var maxWayToJoin = waysToJoin.Max(x => x.Index);
            // If the speaker-group check reports a conflict for the range, an error dialog is
            // shown and the copy is left unchanged.
            if (SpeakersConfigurationHelper.CheckSpeakerGroups(Model, minWayToJoin, maxWayToJoin))
            {
                ErrorMessageHelper.ShowSpeakerLayoutChangeWhenInGroupErrorDialog();
                return;
            }

            // Only TempConfiguration is changed here. Setting CanApply marks the change as pending
            // until ApplyConfiguration sends it.
            SpeakersConfigurationHelper.JoinConfiguration(TempConfiguration, Model, minWayToJoin, maxWayToJoin);

            CanApply = true;
        }

        /// <summary>
        /// Same flow as JoinWays, but it uses CanSplit and the helper's split.
        /// </summary>
        public void SplitWays()
        {
            if (!CanSplit)
                return;

            var waysToSplit = TempConfiguration.Ways.Where(x => x.IsCandidated).ToList();
            if (waysToSplit.Count == 0)
                return;

            var minWayToSplit = waysToSplit.Min(x => x.Index);
            var maxWayToSplit = waysToSplit.Max(x => x.Index);
            if (SpeakersConfigurationHelper.CheckSpeakerGroups(Model, minWayToSplit, maxWayToSplit))
            {
                ErrorMessageHelper.ShowSpeakerLayoutChangeWhenInGroupErrorDialog();
                return;
            }

            SpeakersConfigurationHelper.SplitConfiguration(TempConfiguration, Model, minWayToSplit, maxWayToSplit);

            CanApply = true;
        }

        /// <summary>
        /// Does nothing without a model or while an apply is running. Otherwise it asks the helper
        /// to build a fresh copy, passing one factory for the configuration, one per speaker, one
        /// per way, and a callback that links a speaker way to its way configuration. The factories
        /// copy the EditableState of each model value.
        /// </summary>
        public void UpdateCurrentConfiguration()
        {
            if (Model == null || !CanUpdateCurrentConfiguration())
                return;

            var config = SpeakersConfigurationHelper.GetRoutingConfiguration<InternalRoutingConfiguration>(
                Model,
                genericCfg => new InternalRoutingConfiguration
                {
                    Configuration = Model.InternalRouting.Configuration.EditableState,

                    PresetName = Model.ActiveSpeakerPresetName.EditableState,
                    Application = Model.ActiveSpeakerApplication.EditableState,
                    Revision = Model.ActiveSpeakerRevision.EditableState,
                    ApplicationNotes = Model.ActiveSpeakerApplicationNotes.EditableState,
                },
                spkConfig =>
                {
                    var speakerConfig = new InternalSpeakerConfiguration(spkConfig.GlobalIndex)
                    {
                        ModelName = spkConfig.SpeakerPresetModel,
                        ApplicationName = spkConfig.SpeakerPresetApplication,
                        BrandName = spkConfig.SpeakerPresetBrand,
                        FamilyName = spkConfig.SpeakerPresetFamily,

                        SpeakerType = spkConfig.SpeakerType.EditableState,
                        PresetType = spkConfig.PresetType.EditableState,
                        Description = spkConfig.SpeakerDescription.EditableState,

                        SnapInfos = spkConfig.SpeakerSnapInfos.Clone(),

                        HiZCapable = spkConfig.HiZCapable.EditableState,
                        HPFilter = spkConfig.HPFilter.EditableState,
                        SupportsDynamicCutOff = spkConfig.SupportsDynamicCutOff.EditableState,
                        CutOffFrequency = spkConfig.CutOffFrequency.EditableState,
                        AllowOnGarsalin = spkConfig.AllowOnGarsalin.EditableState
                    };

                    speakerConfig.Image.GetSettingsFrom(spkConfig.SpeakerImage);
                    speakerConfig.PilotToneBlink.GetSettingsFrom(spkConfig.PilotToneBlink);

                    speakerConfig.CategoryA.GetSettingsFrom(spkConfig.ManufacturerEqualizer.CategoryA);
                    speakerConfig.CategoryB.GetSettingsFrom(spkConfig.ManufacturerEqualizer.CategoryB);
                    speakerConfig.CategoryC.GetSettingsFrom(spkConfig.ManufacturerEqualizer.CategoryC);

                    // CanSupportDynamicCutOff is computed once as the speaker is built.
                    // speakerConfig_PropertyChanged recomputes it when the type changes later.
                    evaluateCanSupportDynamicCutOff(Model, speakerConfig);
                    return speakerConfig;
                },
                wayConfig =>
                {
                    var internalWayConfig = new InternalWayConfiguration(wayConfig.GlobalIndex)
                    {
                        IsBridged = wayConfig.IsBridgeEnabled.EditableState,
                        IsBridgeSlave = wayConfig.IsBridgeSlave,
                        State = (DalroVio.Audio.Windows.Enums.WayState)wayConfig.State.EditableState, 
                        Name = wayConfig.Name.EditableState,
                        AmplifierName = wayConfig.ConnectedAmplifier.EditableState,
                        OutputConfig = wayConfig.OutputConfiguration.EditableState,
                        SupportsSpkLoad = wayConfig.SupportsSpeakerPresetLoad,
                        IsLineOut = wayConfig.ImLineOut,
                        IsOemProtected = Model.Model.ManufacturerId != ""
                    };

                    internalWayConfig.RatedPower.GetSettingsFrom(wayConfig.RatedPower);
                    return internalWayConfig;
                },
                (spkWay, wayConfig) =>
                {
                    // Copies the speaker way's custom preset index onto the matching way
                    // configuration.
                    wayConfig.CustomIndex = spkWay.SpeakerPresetCustomIndex.EditableState;
                }
            );

            UpdateCurrentConfiguration(config);
        }

        /// <summary>
        /// True only when a model is present, the speaker type is a sub, and the model's preset
        /// dictionary for that speaker index has a dynamic cut-off crossover layout. The &amp;&amp;
        /// short-circuits, so the dictionary is only built for subs. The type comes from the copy,
        /// while the layout comes from the model.
        /// </summary>
        private static void evaluateCanSupportDynamicCutOff(Flexa flexa, InternalSpeakerConfiguration spkConfig)
        {
            spkConfig.CanSupportDynamicCutOff = flexa != null &&
                                                spkConfig.SpeakerType.IsSub() &&
                                                SpeakerConfiguration.HasDynamicCutOffCrossoverLayout(flexa.SpeakerToV2Dictionary(spkConfig.Index));
        }

        /// <summary>
        /// Implemented by derived view models to check a library row's manufacturer; the overload
        /// below passes SelectedRow.
        /// </summary>
        public abstract bool ValidManufacturer(DataRowView row);
        public bool ValidManufacturer()
        {
            return ValidManufacturer(SelectedRow);
        }

        /// <summary>
        /// Checks brand, family, model and application names, then each way name, and stops at the
        /// first one that is not a valid file name. Each failing field has its own error dialog,
        /// shown only when requested.
        /// </summary>
        public static bool IsValidSpeakerFileNames(Speaker speaker, bool showErrorDialogs = false)
        {
            // Path resolves to the imported IO helper namespace, since System.IO is not among the
            // usings.
            if (!Path.IsValidFileName(speaker.BrandName.EditableState))
            {
                if (showErrorDialogs)
                    ErrorMessageHelper.ShowInvalidCharInBrandDialog();
                return false;
            }

            if (!Path.IsValidFileName(speaker.FamilyName.EditableState))
            {
                if (showErrorDialogs)
                    ErrorMessageHelper.ShowInvalidCharInFamilyDialog();
                return false;
            }

            if (!Path.IsValidFileName(speaker.ModelName.EditableState))
            {
                if (showErrorDialogs)
                    ErrorMessageHelper.ShowInvalidCharInModelDialog();
                return false;
            }

            if (!Path.IsValidFileName(speaker.ApplicationName.EditableState))
            {
                if (showErrorDialogs)
                    ErrorMessageHelper.ShowInvalidCharInApplicationDialog();
                return false;
            }

            // All speaker-level names are checked before any way name, so a bad brand is reported
            // even when a way name is also invalid.
            foreach (var way in speaker.Ways)
            {
                if (!Path.IsValidFileName(way.Name.EditableState))
                {
                    if (showErrorDialogs)
                        ErrorMessageHelper.ShowInvalidCharInWayDialog();
                    return false;
                }
            }

            return true;
        }
    }
}
