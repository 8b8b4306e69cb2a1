/*
 * Represents one output channel of a module: it builds its remote state components and child
 * processing blocks, learns a load-impedance reference, combines input and output mute flags into
 * an overall mute, and saves or restores its status for copy, paste, import and export. The owning
 * module must call _Initialize, which sets parent and index before components and children are
 * built, because both reach the device through Module. Link changes, command failures and reports
 * come in through the internal underscore methods, which forward to protected virtual hooks. Mute
 * changes flow from input equalizer and output mute PropertyChanged events into
 * UpdateOverallGroupMute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Models.Adau.Base.Components.Descriptors;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Models.Adau.Base.OutputEqualizer;
using DalroVio.Audio.Models.Adau.Base.Components;
using DalroVio.Extensions;
using DalroVio.Entities.Interfaces;
using IProvideOverallMute = DalroVio.Audio.Common.Interfaces.IProvideOverallMute;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Security;

namespace DalroVio.Audio.Models.Adau.Base
{
    public class AdauBasedChannel : FeatureableDynamicComponentContainer,
        IAccessManagedObject, ISupportGlobalIndex, INotifyChildreStatusSet, IProvideOverallMute, ISupportBaseStatusValidation, ISupportWsMute,
        IProvideOutputMute, IProvideId, DalroVio.Entities.Interfaces.IProvideOverallMute, ICheckCanCopyStatus, ICheckCanExportStatus, ICheckCanImportStatus, ICheckCanPasteStatus
    {
        #region Constants

        private const string NAME = "Channel";
        private const string DESCRIPTION = "The adau-based device channel";

        #endregion
        #region Fields

        /// <summary>
        /// Snapshot of the global index taken in _Initialize and used for the container name and
        /// identifier, while the GlobalIndex property recomputes from the module layout on every
        /// read.
        /// </summary>
        private int m_GlobalIndex = 0;
        /// <summary>
        /// With this default reference and a 10 percent tolerance, a recomputation gives max 655.35
        /// × 110 / 100 = 720.885 and min 655.35 × 90 / 100 = 589.815.
        /// </summary>
        private double m_ImpedanceReferenceValue = 655.35;
        private double m_ImpedanceToleranceDelta = 10.0;
        /// <summary>
        /// Samples are added by callers through ImpedanceReadValues and averaged by
        /// ImpedanceCalculateReferenceValue.
        /// </summary>
        private readonly List<double> m_ImpedanceReadValues = new List<double>();
        private bool m_ImpedanceIsLearning = false;
        private bool m_ImpedanceHasBeenLearnt = false;
        /// <summary>
        /// Bounds start unbounded and are only recomputed in ImpedanceReferenceValueChanged, so
        /// they stay infinite until the reference is set to a value different from the current one.
        /// </summary>
        private double m_ImpedanceMaxValue = double.PositiveInfinity;
        private double m_ImpedanceMinValue = double.NegativeInfinity;
        private GpoController m_GpoController;
        private bool m_Initialized = false;
        #endregion

        public AdauBasedChannel()
            : base(null, null, null)
        { }

        public uint MyId { get { return (uint)GlobalIndex; } }

        public DalroVio.Entities.Components.Generic.IEditableComponent<bool> ProvideOutMute { get { return this.OutputEqualizer == null ? null : this.OutputEqualizer.Mute; } }
        public DampingController DampingController { get; private set; }

        #region Load Impedance Profile

        public bool ImpedanceIsLearning
        {
            get
            {
                return m_ImpedanceIsLearning;
            }
            set
            {
                if (value == m_ImpedanceIsLearning)
                    return;
                m_ImpedanceIsLearning = value;
                OnPropertyChanged("ImpedanceIsLearning");
                // Starting a learning session clears ImpedanceHasBeenLearnt; the samples already
                // in ImpedanceReadValues are left as they are.
                if (m_ImpedanceIsLearning)
                    ImpedanceHasBeenLearnt = false;
            }
        }

        public bool ImpedanceHasBeenLearnt
        {
            get
            {
                return m_ImpedanceHasBeenLearnt;
            }
            // Set only inside this class: false when learning starts, true after
            // ImpedanceCalculateReferenceValue.
            private set
            {
                if (value == m_ImpedanceHasBeenLearnt)
                    return;
                m_ImpedanceHasBeenLearnt = value;
                OnPropertyChanged("ImpedanceHasBeenLearnt");
            }
        }
        public double ImpedanceReferenceValue
        {
            get
            {
                return m_ImpedanceReferenceValue;
            }
            set
            {
                // An equal value returns early, so neither the bounds nor the change notification
                // are refreshed.
                if (value == m_ImpedanceReferenceValue)
                    return;
                m_ImpedanceReferenceValue = value;
                ImpedanceReferenceValueChanged();
            }
        }

        private void ImpedanceReferenceValueChanged()
        {
            // The tolerance is a percentage of the reference, giving the band reference ±
            // reference × delta / 100.
            m_ImpedanceMaxValue = m_ImpedanceReferenceValue * (100.0 + m_ImpedanceToleranceDelta) / 100.0;
            m_ImpedanceMinValue = m_ImpedanceReferenceValue * (100.0 - m_ImpedanceToleranceDelta) / 100.0;
            OnPropertyChanged("ImpedanceReferenceValue");
        }

        public double ImpedanceToleranceDelta
        {
            get
            {
                return m_ImpedanceToleranceDelta;
            }
            set
            {
                // Changing the tolerance alone leaves the bounds as they are; it is applied the
                // next time the reference value changes.
                m_ImpedanceToleranceDelta = value;
            }
        }

        public double ImpedanceMaxValue { get { return m_ImpedanceMaxValue; } }
        public double ImpedanceMinValue { get { return m_ImpedanceMinValue; } }
        /// <summary>
        /// Reads ChannelLockCode, so it only works after InitializeComponents has created that
        /// component.
        /// </summary>
        public bool IsChannelPresetLocked { get { return ChannelLockCode.IsLocked; } }
        public RemoteableLockerComponent<ushort> ChannelLockCode { get; private set; }
        
        public void ImpedanceCalculateReferenceValue()
        {
            // Average throws InvalidOperationException on an empty list, so at least one sample
            // must be collected first; in that case the learnt flag stays unchanged.
            ImpedanceReferenceValue = m_ImpedanceReadValues.Average();
            ImpedanceHasBeenLearnt = true;
            // Makes LoadImpedance raise its remote-state notification even though the reading
            // itself did not change.
            LoadImpedance.ForceNotifyRemoteStateChanged();
        }

        public RemoteComponent<ChannelProtection> Protection { get; private set; }

        #endregion
        #region Protected Overriden Methods

        protected override string GetContainerName()
        {
            // Uses the snapshot index, so global index 9 yields "Channel 10".
            return "Channel " + (m_GlobalIndex + 1);
        }

        protected override string GetContainerDescription()
        {
            return DESCRIPTION;
        }

        #endregion
        #region Internal Methods

        internal void _Initialize(AdauBasedModule parent, int index)
        {
            m_Initialized = true;
            // SetParent must come first: GetGlobalIndex and InitializeComponents reach the device
            // through Module, and Index must be set before the global index is computed.
            SetParent(parent);
            Index = index;
            m_GlobalIndex = GetGlobalIndex();
            // The subclass hook runs before components and children exist, so it cannot use them.
            Initialize();
            InitializeComponents();
            InitializeChildren();
        }
        #endregion
        #region Protected Methods

        protected virtual void Initialize()
        { }

        protected virtual void InitializeComponents()
        {
            // State details for each component are looked up in the device model by descriptor
            // instance.
            IComponentAwareEntityModel model = Module.Device.Model as IComponentAwareEntityModel;
            RMSCurrent = new RemoteComponent<double>(
                this,
                model.GetStateDetails<DalroVio.Audio.Components.Details.NumericalStateDetails>(AveragingCurrentStateDescriptor.Instance)
            );
            LoadImpedance = new LoadImpedance(
                this,
                model.GetStateDetails<DalroVio.Audio.Components.Details.NumericalStateDetails>(DalroVio.Audio.Models.Components.Descriptors.LoadImpedanceStateDescriptor.Instance)
            );
            Protection = new RemoteComponent<ChannelProtection>(
                this,
                model.GetStateDetails<DalroVio.Audio.Components.Details.EnumerableStateDetails<ChannelProtection>>(ChannelProtectionStateDescriptor.Instance)
            );
            ChannelLockCode = new RemoteableLockerComponent<ushort>(
                    this,
                    model.GetStateDetails<DalroVio.Entities.Components.Base.StateDetails<ushort>>(DalroVio.Audio.Models.Components.Descriptors.ChannelLockCodeStateDescriptor.Instance),
                     value => { });
            this.AddComponent(Protection);
            this.AddComponent(RMSCurrent);
            this.AddComponent(LoadImpedance);

            m_overallGroupMute = false;
            foreach (var inputEqualizer in Module.InputEqualizers)
            {
                var adauBasedInputEqualizer = inputEqualizer as DalroVio.BaseImplementations.DisposablePropertyChangedBase;
                // Removing the handler before adding it keeps a repeated initialization from
                // stacking a second subscription on the same input equalizer.
                adauBasedInputEqualizer.PropertyChanged -= adauBasedInputEqualizer_PropertyChanged;
                adauBasedInputEqualizer.PropertyChanged += adauBasedInputEqualizer_PropertyChanged;
            }
        }
        protected virtual void InitializeChildren()
        {
            // Each child is initialized with this channel before it is added, in the fixed order
            // peak limiter, RMS limiter, output equalizer, damping controller.
            this.PeakLimiter = new PeakLimiter();
            this.PeakLimiter._Initialize(this);
            this.AddChild(this.PeakLimiter);
            this.RMSLimiter = new RMSLimiter();
            this.RMSLimiter._Initialize(this);
            this.AddChild(this.RMSLimiter);
            // The output equalizer receives the channel's global index, computed fresh from the
            // module layout.
            this.OutputEqualizer = new AdauBasedOutputEqualizer
            {
                GlobalIndex = this.GlobalIndex
            };
            this.OutputEqualizer.Initialize(this);
            this.AddChild(this.OutputEqualizer);
            this.DampingController = new DampingController();
            this.DampingController._Initialize(this);
            this.AddChild(this.DampingController);
            // The output mute subscription lets Mute_PropertyChanged refresh the input equalizers
            // and this channel's overall mute; DisposeComponents removes it.
            this.OutputEqualizer.Mute.PropertyChanged -= Mute_PropertyChanged;
            this.OutputEqualizer.Mute.PropertyChanged += Mute_PropertyChanged;
            
        }

        internal void _ReportCommandFailed(Command command)
        {
            OnCommandFailed(command);
        }

        protected virtual void OnCommandFailed(Command command)
        { }

        internal void _ReportCommandDiscarded(Command oldCommand, Command newCommand, bool deadlineResetted)
        {
            OnCommandDiscarded(oldCommand, newCommand, deadlineResetted);
        }

        protected virtual void OnCommandDiscarded(Command oldCommand, Command newCommand, bool deadlineResetted)
        { }

        internal void _OnLinkUp()
        {
            OnLinkUp();
        }

        protected virtual void OnLinkUp()
        {
        }

        internal void _OnLinkDown()
        {
            OnLinkDown();
        }

        protected virtual void OnLinkDown()
        {
            // On link loss the remote states are invalidated, and the two measurement readings are
            // reset to their defaults so earlier values are not kept.
            Protection.InvalidateRemoteState();
            PeakLimiter._LinkDown();
            RMSLimiter._LinkDown();
            OutputEqualizer._OnLinkDown();
            RMSCurrent.InvalidateRemoteState();
            LoadImpedance.InvalidateRemoteState();
            RMSCurrent.UpdateRemoteState(RMSCurrent.StateDetails.Default);
            LoadImpedance.UpdateRemoteState(LoadImpedance.StateDetails.Default);
        }

        internal IEnumerable<Command> _GetRealignSubCommands()
        {
            // Commands are yielded lazily in the order output equalizer, peak limiter, RMS
            // limiter, then the GPO controller when one is assigned.
            foreach (var command in OutputEqualizer._GetRealignSubCommands())
                yield return command;
            foreach (var command in PeakLimiter._GetRealignSubCommands())
                yield return command;
            foreach (var command in RMSLimiter._GetRealignSubCommands())
                yield return command;
            if (GpoController != null)
                foreach (var command in GpoController._GetRealignSubCommands())
                    yield return command;
        }

        #endregion
        #region Private Methods

        private int GetGlobalIndex()
        {
            // Counts the channels of all modules before this one and adds the local index: modules
            // of 4 and 4 channels before module index 2 with Index 1 give 4 + 4 + 1 = 9. Without a
            // module the result is just Index.
            int idx = 0;
            if (Module != null)
            {
                var device = this.Module.Device;
                for (int i = 0; i < this.Module.Index; i++)
                    idx += device.Modules[i].Channels.Count;
            }
            return idx + this.Index;
        }

        #endregion

        public RemoteComponent<double> RMSCurrent { get; private set; }

        public LoadImpedance LoadImpedance { get; private set; }

        public List<double> ImpedanceReadValues { get { return m_ImpedanceReadValues; } }

        #region Internal Methods

        internal ChannelIdentifier _GetIdentifier()
        {
            return GetIdentifier();
        }

        protected virtual ChannelIdentifier GetIdentifier()
        {
            // The identifier is the one-based global index narrowed to a byte, so global index 9
            // gives identifier 10.
            return (ChannelIdentifier)(byte)(m_GlobalIndex + 1);
        }

        internal void _UpdateRmsImpStatus(double rmsCurrent, double impedance)
        {
            // Both readings arrive from one status update and are pushed into their remote
            // components together.
            RMSCurrent.UpdateRemoteState(rmsCurrent);
            LoadImpedance.UpdateRemoteState(impedance);
        }

        internal bool _ReportAcceptOperationHandler(ReportAccept operation)
        {
            return OnReportAcceptOperation(operation);
        }

        /// <summary>
        /// Both default report handlers return true; subclasses override them to decide per report.
        /// </summary>
        protected virtual bool OnReportAcceptOperation(ReportAccept operation)
        {
            return true;
        }

        internal bool _ReportRejectOperationHandler(ReportReject operation)
        {
            return OnReportRejectOperation(operation);
        }

        protected virtual bool OnReportRejectOperation(ReportReject operation)
        {
            return true;
        }

        public int GetStatusValidationId()
        {
            // Combines the presence flags of the RMS limiter, its frequency shaping, the damping
            // controller and the peak limiter into one integer through ToBitwise; GetStatus saves
            // it as ValidationId.
            var existFlags = new[]
            {
                this.RMSLimiter.Exist,
                this.RMSLimiter.FrequencyShaping.Exist,
                this.DampingController.Exist,
                this.PeakLimiter.Exist
            };

            return existFlags.ToBitwise<int>();
        }
        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            // A saved ValidationId that differs from this channel's current value rejects the
            // status; a status without the key skips this check.
            if(status.Registry.ContainsKey("ValidationId") && (int)status.Registry["ValidationId"] != GetStatusValidationId())
                return BaseStatusData.ValidationFailed;
            if (status.Registry.ContainsKey("ChannelNumber"))
            {
                int ChannelNumber = (int)status.Registry["ChannelNumber"];
                // Between different channel numbers validation passes only when both are 0 or 1:
                // from 0 to 1 passes, from 1 to 2 fails, and the same number always passes.
                if (this.Index != ChannelNumber)
                {
                    //ALLOW LIMITED COPY PASTE INTER CHANNELS
                    if (Index >= 2 || ChannelNumber >= 2)
                        return BaseStatusData.ValidationFailed;
                }
            }
            
            return BaseStatusData.ValidationPassed;
        }

        #endregion
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            // The registry carries the family id, validation id and channel number read back by
            // CheckBaseStatusData and SetStatus; damping state is added only for Advanced
            // operations.
            var Status = new BaseStatus();
            Status.Registry.Add("DeviceFamilyId", this.Module.Device.Model.DeviceFamily.ID);
            Status.Registry.Add("ValidationId", this.GetStatusValidationId());
            Status.Registry.Add("ChannelNumber", this.Index);
            if (operation == StatusOperation.Advanced)
                Status.Registry.Add("damping", this.DampingController.GetStatus(operation));
            var locker = this.Module?.Locker;
            // The lock code is saved only while the module is locked, and CanPasteStatus later
            // requires it to match.
            if (locker != null && locker.IsLocked)
                Status.Registry["LockingCode"] = locker.GetCode();
            return Status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            if (status.Registry.ContainsKey("DeviceFamilyId"))
            {
                // A family mismatch throws before any damping or lock state is applied, so nothing
                // is restored.
                if ( !CheckFamily(Convert.ToInt32(status.Registry["DeviceFamilyId"])) )
                    throw new InvalidOperationException("CopyAndPaste_SourceAndDestinationDiffer");
            }
            // Damping is restored only for Advanced operations, when the damping controller exists
            // and the status contains its entry.
            if (operation == StatusOperation.Advanced && this.DampingController.Exist && status.Registry.ContainsKey("damping"))
                this.DampingController.SetStatus((BaseStatus)status.Registry["damping"], operation);

            ushort code;
            // A saved lock code locks the module with that same code.
            if (status.Registry.TryGetValue("LockingCode", out code))
                  this.Module?.Locker.Lock(code);
        }

        bool CheckFamily(int familyId)
        {
            var module = GetParent() as AdauBasedModule;
            // Returns false when the parent is not a module, otherwise defers to the device's
            // family check.
            return module != null && module.Device.CheckFamily(familyId);
        }

        #region IAccessManagedObject

        public string AclObjectId
        {
            // Uses the zero-based global index, so global index 9 gives "CHANNEL9" here and
            // "Channel 9" as description, while the container name is "Channel 10".
            get { return "CHANNEL" + GlobalIndex.ToString(); }
        }

        public string ObjectDescription
        {
            get { return "Channel " + GlobalIndex.ToString(); }
        }

        public IAccessManagedObject AclParent
        {
            get { return this.Module; }
        }

        public bool IsEditable
        {
            // Editable only when this object passes the check for write access.
            get { return this.Check((int)AccessModes.Write); }
        }

        #endregion

        #region ISupportGlobalIndex

        public int Index { get; set; }

        public int GlobalIndex
        {
            get { return GetGlobalIndex(); }
            // The global index is always derived from the module layout, so assigning it throws
            // NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public int GlobalIndexForUser { get { return GlobalIndex + 1; } }

        #endregion

        #region INotifyChildrenStatusSet

        public void onChildrenStatusSet()
        {
            // After the children have restored their status, the parent module refreshes its UI
            // from its definition table.
            var module = GetParent() as AdauBasedModule;
            if (module != null)
                module.RefreshUIFromDefinitionTable();
        }

        public void onChildrenStatusStarted()
        {
        }

        #endregion

        /// <summary>
        /// The setter reparents the channel; the getter returns null when the parent is not a
        /// module.
        /// </summary>
        public AdauBasedModule Module { get {  return GetParent() as AdauBasedModule; } set { SetParent(value); } }

        #region GpoController

        public GpoController GpoController
        {
            get { return m_GpoController; }
            set
            {
                // The handler moves from the old controller's transformer presence to the new one,
                // so a replaced controller no longer raises TransformerPresence changes here.
                if (m_GpoController != null && m_GpoController.TransformerPresence != null)
                    m_GpoController.TransformerPresence.PropertyChanged -= TransformerPresence_PropertyChanged;
                m_GpoController = value;
                if (m_GpoController != null && m_GpoController.TransformerPresence != null)
                    m_GpoController.TransformerPresence.PropertyChanged += TransformerPresence_PropertyChanged;
            }
        }


        public bool TransformerPresence
        {
            get
            {
                // Reads false when no controller, or no transformer presence component, is
                // assigned.
                bool ret = false;
                if (m_GpoController != null && m_GpoController.TransformerPresence != null)
                    ret = m_GpoController.TransformerPresence.RemoteState;
                return ret;
            }
        }

        private void TransformerPresence_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("TransformerPresence");
        }

        #endregion

        #region IProvideOverallMute

        private bool m_overallGroupMute;

        public bool OverallGroupMute
        {
            get { return m_overallGroupMute; }
            set
            {
                if (m_overallGroupMute == value)
                    return;
                m_overallGroupMute = value;
                OnPropertyChanged("OverallGroupMute");
            }
        }

        private bool m_overallMute;
        public bool OverallMute
        {
            get { return m_overallMute; }
            set
            {
                if (m_overallMute == value)
                    return;
                m_overallMute = value;
                OnPropertyChanged("OverallMute");
            }
        }

        private string m_overallMuteDescription;
        public string OverallMuteDescription
        {
            get { return m_overallMuteDescription; }
            private set
            {
                if (m_overallMuteDescription == value)
                    return;
                // Empty or whitespace descriptions are stored as null; UpdateOverallGroupMute
                // passes String.Empty, so the stored description ends up null.
                if (string.IsNullOrWhiteSpace(value)) value = null; m_overallMuteDescription = value;


                OnPropertyChanged("OverallMuteDescription");
            }
        }

        protected void UpdateOverallGroupMute()
        {
            // Does nothing until the module, output equalizer and its mute exist and the module
            // has at least one input equalizer.
            if (Module == null || OutputEqualizer == null || OutputEqualizer.Mute == null)
                return;
            if (!Module.InputEqualizers.Any())
                return;

            bool localOverallInputMute = false;
            string overallInputMuteDescription = String.Empty;


            var inputEqualizers = GetInEq();
            bool isMuteGrouped = false;
            // Flags are ORed across the mapped input equalizers, and overall mute also includes
            // the output mute. Example: group mute false, input mute true, output mute false gives
            // OverallGroupMute false and OverallMute true.
            foreach (var inEq in inputEqualizers)
            {
                isMuteGrouped |= inEq.OverallGroupMute;
                localOverallInputMute |= inEq.OverallInputMute;
            }
            OverallGroupMute = isMuteGrouped;
            OverallMute = isMuteGrouped || localOverallInputMute || OutputEqualizer.Mute.EditableState;
            OverallMuteDescription = overallInputMuteDescription;
        }

        public List<AdauBasedInputEqualizer> GetInEq()
        {
            var module = Module;
            if (module == null)
                return new List<AdauBasedInputEqualizer>();
            // Four-in/four-out feeds every input equalizer to each channel; the eight-channel
            // layout uses the first for channels 0 and 1 and the second for the rest; any other
            // layout uses the one with the same index.
            if (module.Architecture == AdauBasedConfig.FourInputsFourOutputs)
                return module.InputEqualizers.ToList();
            if (module.Architecture == AdauBasedConfig._8IN8OUT_8CH)
            {
                if (Index < 2)
                    return new List<AdauBasedInputEqualizer>() { module.InputEqualizers[0] };
                else
                    return new List<AdauBasedInputEqualizer>() { module.InputEqualizers[1] };
            }
            // Channels past the last input equalizer reuse the last one: with 2 input equalizers,
            // channel index 3 maps to index 1.
            var inputEqualizer = Index < module.InputEqualizers.Count ? module.InputEqualizers[Index] : module.InputEqualizers[module.InputEqualizers.Count - 1];
            return new List<AdauBasedInputEqualizer>() { inputEqualizer };
        }

        private void adauBasedInputEqualizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only OverallInputMute changes trigger a recompute; other input equalizer properties
            // are ignored.
            if (e.PropertyName.Equals("OverallInputMute"))
                UpdateOverallGroupMute();
        }

        #endregion

        #region PeakLimiter

        public PeakLimiter PeakLimiter { get; private set; }

        #endregion

        #region RMSLimiter

        public RMSLimiter RMSLimiter { get; private set; }

        #endregion
        #region OutputEqualizer

        public AdauBasedOutputEqualizer OutputEqualizer { get; private set; }

        #endregion
        #region Disposable
        protected override void DisposeComponents()
        {
            // Removes the handlers added in InitializeComponents and InitializeChildren before
            // base disposal, so a disposed channel stops reacting to input equalizer and mute
            // events.
            foreach (var inputEqualizers in this.Module.InputEqualizers)
            {
                inputEqualizers.PropertyChanged -= adauBasedInputEqualizer_PropertyChanged;
            }
            this.OutputEqualizer.Mute.PropertyChanged -= Mute_PropertyChanged; base.DisposeComponents();
        }
        #endregion

        private void Mute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the output mute's editable state changes, each mapped input equalizer
            // recomputes its own group mute first, then this channel recomputes from their updated
            // flags.
            if (e.PropertyName.Equals("EditableState"))
            {
                foreach (var item in this.GetInEq())
                    item.UpdateOverallGroupMute();
                UpdateOverallGroupMute();
            }
        }

        #region ICheckCanCopyStatus
        public virtual bool CanCopyStatus() => true;
        #endregion
        #region ICheckCanExportStatus
        /// <summary>
        /// Comparing with false makes a missing module or locker return false, so export and import
        /// need an existing, unlocked locker.
        /// </summary>
        public virtual bool CanExportStatus() => this.Module?.Locker?.IsLocked == false;
        #endregion
        #region ICheckCanImportStatus
        public virtual bool CanImportStatus() => this.Module?.Locker?.IsLocked == false;
        #endregion

        #region ICheckCanPasteStatus
        public virtual bool CanPasteStatus(DalroVio.Audio.Entities.Status.AudioSystemStatusEntity status)
        {
            var locker = this.Module?.Locker;
            // Pasting is allowed without a locker or while unlocked; a locked module needs the
            // status's LockingCode to equal its own code, so a status saved from an unlocked
            // module carries no code and is refused.
            if (locker == null)
                return true;
            if(!locker.IsLocked)
                return true;
            ushort code;
            if (!status.Status.Registry.TryGetValue("LockingCode", out code))
                return false;
            return locker.GetCode() == code;
        }
        #endregion
    }
}
