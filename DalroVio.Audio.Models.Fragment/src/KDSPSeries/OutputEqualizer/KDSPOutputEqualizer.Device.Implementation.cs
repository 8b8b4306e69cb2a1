/*
 * Models the output equalizer of one KDSP channel. It adds gain, delay, phase-reverse and
 * filters-definition components, and each one sends its value to the device as a command through
 * the channel's amplifier. Phase reverse, gain and delay can also send a full channel-locking
 * collection. The class keeps these components in step with the device: it invalidates them on
 * link down, pushes editable values to remote state on realign, applies device values from channel
 * status updates, and fills or reads preset collections, then hands each step to its single layer.
 * It also keeps a library of custom FIR wrappers, stored in and restored from the status registry
 * either as nested statuses or as a binary format.
 */
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Operations.PresetLocking;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.FastSerialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;
namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    /// <summary>
    /// Implements a KDSP parametric equalizer.
    /// </summary>
    public sealed class KDSPOutputEqualizer : Equalizer,
                                              IProvideCustomFirLibrary
    {                        
        #region Members
        /// <summary>
        /// Sends SetFiltersDefinition when edited. Although the public property is obsolete, this
        /// field still takes part in link-down, realign, preset, import and status-update handling.
        /// </summary>
        private RemoteableComponent.WithCommand<FiltersDefinition> m_FiltersDefinition;
        #endregion


        #region Properties
        /// <summary>
        /// Casts the container parent, so this throws if the parent is not a KDSPChannel;
        /// Initialize checks this after base initialization. Most command lambdas and
        /// GetStateDetails go through this property.
        /// </summary>
        public KDSPChannel Channel
        {
            get
            {
                return (KDSPChannel)((IComponentContainer)this).Parent;
            }
        }

        /// <summary>
        /// Returns the same live component held in m_FiltersDefinition, so reading through it still
        /// shows the synchronized value.
        /// </summary>
        [Obsolete("FiltersDefinition is not used anymore")]
        public RemoteableComponent<FiltersDefinition> FiltersDefinition
        {
            get
            {
                return m_FiltersDefinition;
            }
        }

        /// <summary>
        /// Created in InitializeComponents with the channel's lock code. Its changes also rebuild
        /// the phase modifier of the frequency response.
        /// </summary>
        public LockableRemoteableComponent.WithCommand<bool> PhaseReverse { get; private set; }

        /// <summary>
        /// Uses First(), so it throws if read before InitializeChildren has added the layer. Only
        /// one layer is ever added here.
        /// </summary>
        public KDSPOutputEqualizerLayer Layer
        {
            get
            {
                return (KDSPOutputEqualizerLayer)Layers.First();
            }
        }
        #endregion


        #region Constructor
        internal KDSPOutputEqualizer()
        {
            // Starts readable. OnFilterLockingPropertyChanged turns this off when all filters are
            // LockedMandatory and back on when one is not.
            IsReadable = true;
        }
        #endregion


        #region Overrides
        protected override string GetEqualizerName()
        {
            return "Output Eq";
        }

        protected override string GetContainerName()
        {
            // Puts "Output" in front of the base container name.
            return "Output" + base.GetContainerName();
        }
        #endregion


        #region Initialization
        protected override void Initialize()
        {
            base.Initialize();

            // The parent check runs after base.Initialize(), so anything the base does first does
            // not go through this check.
            if (!(((IComponentContainer)this).Parent is KDSPChannel))
                throw new InvalidOperationException("The KDSPOutputEqualizer must be contained inside a KDSPChannel");
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            // Casts the amplifier to KDSPAmplifier and sends SetFiltersDefinition, keyed by the
            // channel's DSP identifier. It has no locking delegate, unlike the other three
            // components.
            m_FiltersDefinition = new RemoteableComponent.WithCommand<FiltersDefinition>(this, GetStateDetails<EnumerableStateDetails<FiltersDefinition>>(FiltersDefinitionStateDescriptor.Instance),
                                                                                         _ => ((KDSPAmplifier)Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetFiltersDefinition(Channel._GetDSPIdentifier(), _)));

            // The first delegate sends SetPhaseReverse with the new value. The second delegate
            // sends a whole SetChannelLocking collection instead of a single command.
            PhaseReverse = new LockableRemoteableComponent.WithCommand<bool>(Channel.ChannelLockCode, this, GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance),
                                                                             _ => ((KDSPAmplifier)Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetPhaseReverse(Channel._GetDSPIdentifier(), _)),
                                                                             _ =>
                                                                             {
                                                                                 // Starts from the channel's current locking
                                                                                 // parameters so that the other fields keep their
                                                                                 // values and only IsPhaseReversed changes.
                                                                                 ChannelLockingParametersCollection newCollection = Channel._GetChannelLockingParameters();
                                                                                 newCollection.IsPhaseReversed = _;
                                                                                 ((KDSPAmplifier)Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(Channel._GetDSPIdentifier(), newCollection));
                                                                             });

            // Each synchronization request is registered with IsNotInitializing as its condition,
            // so it depends on the amplifier not being in its initializing state.
            m_FiltersDefinition.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            PhaseReverse.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            PhaseReverse.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);

            // When phase reverse changes and its contribution is applied, this swaps in a new
            // phase modifier so the response curve follows. The cast assumes the Phase generator
            // is a CompositePointGenerator.
            PhaseReverse.ExecuteOnEditableStateChanged((s, e) =>
                                                       {
                                                            if (IsPhaseReverseContributeApplied)
                                                                 ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = CreatePhaseModifierFunction();
                                                       });

            // Both components are added here. Gain and delay come from the Create*Component
            // overrides instead.
            AddComponent(m_FiltersDefinition);
            AddComponent(PhaseReverse);
        }

        private bool IsNotInitializing()
        {
            // Goes through Layer, so it throws if called before InitializeChildren has added the
            // layer.
            return !Layer.Equalizer.Channel.Module.Amplifier.IsInitializing;
        }

        protected override IEditableComponent<double> CreateGainComponent()
        {
            // Follows the same pattern as PhaseReverse: the value path sends SetGain, and the
            // locking path copies the channel's locking parameters, replaces Gain and sends
            // SetChannelLocking.
            LockableRemoteableComponent.WithCommand<double> gain = new LockableRemoteableComponent.WithCommand<double>(Channel.ChannelLockCode, this, GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerGainStateDescriptor.Instance),
                                                                                                                        _ => ((KDSPAmplifier)Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetGain(Channel._GetDSPIdentifier(), _)),
                                                                                                                        _ =>
                                                                                                                        {
                                                                                                                            ChannelLockingParametersCollection newCollection = Channel._GetChannelLockingParameters();
                                                                                                                            newCollection.Gain = _;
                                                                                                                            ((KDSPAmplifier)Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(Channel._GetDSPIdentifier(), newCollection));
                                                                                                                        });

            // Uses the same IsNotInitializing condition for state and locking synchronization. No
            // phase-modifier hook is needed for gain.
            gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            gain.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);

            return gain;
        }

        protected override IEditableComponent<double> CreateDelayComponent()
        {
            // Works like the gain component, but sends SetDelay and writes the Delay field of the
            // locking collection.
            LockableRemoteableComponent.WithCommand<double> delay = new LockableRemoteableComponent.WithCommand<double>(Channel.ChannelLockCode, this, GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerDelayStateDescriptor.Instance), 
                                                                                                                        _ => ((KDSPAmplifier)Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetDelay(Channel._GetDSPIdentifier(), _)),
                                                                                                                        _ => 
                                                                                                                        { 
                                                                                                                            ChannelLockingParametersCollection newCollection = Channel._GetChannelLockingParameters(); 
                                                                                                                            newCollection.Delay = _;
                                                                                                                            ((KDSPAmplifier)Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(Channel._GetDSPIdentifier(), newCollection)); 
                                                                                                                        });

            delay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            delay.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);

            return delay;
        }

        protected override void InitializeChildren()
        {
            base.InitializeChildren();

            // This is the only layer added, and the Layer property depends on that.
            KDSPOutputEqualizerLayer layer1 = new KDSPOutputEqualizerLayer();

            Add(layer1);

            // Subscribes to each filter's locking so IsReadable can be worked out again when any
            // of them changes.
            foreach (KDSPOutputEqualizerFilter filter in layer1.Filters)
                filter.Locking.PropertyChanged += OnFilterLockingPropertyChanged;
        }

        /// <summary>
        /// Only EditableState changes count. While readable, this returns as soon as any filter is
        /// not LockedMandatory; only when all of them are does it set IsReadable to false. While
        /// unreadable, the changed filter's new value decides. Example: three filters, two locked;
        /// the third becomes LockedMandatory, so IsReadable becomes false. One later becomes
        /// Unlocked, so IsReadable becomes true.
        /// </summary>
        private void OnFilterLockingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                // Throws if the event args are not the generic LockingType form.
                PropertyChangedEventArgs<LockingType> changedPropArgs = (PropertyChangedEventArgs<LockingType>)e;

                if (IsReadable)
                {
                    foreach (KDSPOutputEqualizerFilter filter in Layers.ElementAt(0).Filters)
                        if (filter.Locking.EditableState != LockingType.LockedMandatory)
                            return;

                    IsReadable = false;
                }
                else            
                    IsReadable = changedPropArgs.NewValue != LockingType.LockedMandatory;
                
            }
        }
        #endregion


        #region Internal stack calls
        /// <summary>
        /// Marks the remote state of gain, delay, filters definition and phase reverse as invalid,
        /// then passes the call on to the layer. The casts require Gain and Delay to be
        /// RemoteComponent&lt;double&gt;.
        /// </summary>
        internal void _OnLinkDown()
        {
            ((RemoteComponent<double>)Delay).InvalidateRemoteState();
            ((RemoteComponent<double>)Gain).InvalidateRemoteState();
            m_FiltersDefinition.InvalidateRemoteState();
            PhaseReverse.InvalidateRemoteState();

            Layer._OnLinkDown();
        }

        /// <summary>
        /// Copies each editable value into its remote state first, then the locking of gain, delay
        /// and phase reverse. Filters definition has no locking. The layer runs last.
        /// </summary>
        internal void _RealignRemoteStateFromEditableState()
        {
            LockableRemoteableComponent.WithCommand<double> gain = (LockableRemoteableComponent.WithCommand<double>)Gain;
            gain.UpdateRemoteState(gain.EditableState);
            LockableRemoteableComponent.WithCommand<double> delay = (LockableRemoteableComponent.WithCommand<double>)Delay;
            delay.UpdateRemoteState(delay.EditableState);
            m_FiltersDefinition.UpdateRemoteState(m_FiltersDefinition.EditableState);
            PhaseReverse.UpdateRemoteState(PhaseReverse.EditableState);

            gain.UpdateRemoteLocking(gain.EditableLocking);
            delay.UpdateRemoteLocking(delay.EditableLocking);
            PhaseReverse.UpdateRemoteLocking(PhaseReverse.EditableLocking);

            Layer._RealignRemoteStateFromEditableState();
        }

        /// <summary>
        /// Copies editable values and locking into a preset collection. The filters definition is
        /// cast between two different FiltersDefinition enums, so only the numeric value carries
        /// over.
        /// </summary>
        internal void _PopulatePresetParameters(ChannelParametersCollection collection)
        {
            collection.Delay = Delay.EditableState;
            collection.Gain = Gain.EditableState;

            collection.FiltersDefinition = (DalroVio.Audio.Common.KDSP.FiltersDefinition)m_FiltersDefinition.EditableState;
            collection.IsPhaseReversed = PhaseReverse.EditableState;

            collection.Locking.Delay = ((LockableRemoteableComponent<ushort, double>)Delay).EditableLocking;
            collection.Locking.Gain = ((LockableRemoteableComponent<ushort, double>)Gain).EditableLocking;
            collection.Locking.IsPhaseReversed = PhaseReverse.EditableLocking;

            Layer._PopulatePresetParameters(collection);
        }

        /// <summary>
        /// Fills only the locking fields. The layer adds its filters' locking.
        /// </summary>
        internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            collection.Delay = ((LockableRemoteableComponent<ushort, double>)Delay).EditableLocking;
            collection.Gain = ((LockableRemoteableComponent<ushort, double>)Gain).EditableLocking;
            collection.IsPhaseReversed = PhaseReverse.EditableLocking;

            Layer._PopulateLockingParameters(collection);
        }

        /// <summary>
        /// Every state descriptor is resolved by the amplifier model, so the channel and module
        /// chain must already be set when components are created.
        /// </summary>
        public override T GetStateDetails<T>(StateDescriptor descriptor)
        {
            return ((IProvideStateDetails)Channel.Module.Amplifier.Model).GetStateDetails<T>(descriptor);
        }
        #endregion


        #region IProvideCustomFirLibrary
        /// <summary>
        /// The custom FIR library belongs to this equalizer. Contains keeps duplicates out, by
        /// CustomFIRWrapper equality.
        /// </summary>
        private readonly List<CustomFIRWrapper> m_CustomFIRWrappers = new List<CustomFIRWrapper>();


        public IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary()
        {
            // Gives back a read-only view of the live list, so later adds and removes show through
            // it.
            return m_CustomFIRWrappers.AsReadOnly();
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when an equal wrapper is already present.
        /// </summary>
        public bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
        {
            if (!m_CustomFIRWrappers.Contains(wrapper))
            {
                m_CustomFIRWrappers.Add(wrapper);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool RemoveCustomFIRWrapperFromLibrary(CustomFIRWrapper wrapper)
        {
            // Returns false when the wrapper was not in the library.
            return m_CustomFIRWrappers.Remove(wrapper);
        }
        #endregion


        #region GetSet Status
        /// <summary>
        /// Adds the device family ID and the wrapper library to the base status.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            // At first get the original status
            BaseStatus originalStatus = base.GetStatus(operation);

            // compose output status
            originalStatus.Registry.Add("DeviceFamilyId", Channel.Module.Amplifier.Model.DeviceFamily.ID);
            // Stores one standard status per wrapper as a BaseStatus array, which SetStatus reads
            // back through its IEnumerable<BaseStatus> branch.
            originalStatus.Registry["CustomFIRWrappers"] = m_CustomFIRWrappers.Select(x => x.GetStatus(StatusOperation.Standard)).ToArray();

            return originalStatus;
        }

        /// <summary>
        /// Applies the base status, then rebuilds the library from scratch. The library is cleared
        /// before any check, so a status without wrappers, or with an empty byte array, leaves it
        /// empty.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            // Set status
            base.SetStatus(status, operation);

            // Custom FIR wrappers
            {
                // Reset the selected custom Fir wrapper
                m_CustomFIRWrappers.Clear();

                // CustomFIR Wrappers
                if (!status.Registry.TryGetValue("CustomFIRWrappers", out object CustomFIRWrappers))
                {
                    // No stored wrappers means the library stays empty.
                    return;
                }

                // If it's a enumerable of BaseStatus
                if (CustomFIRWrappers is IEnumerable<BaseStatus> castArray)
                {
                    // Each nested status becomes a wrapper. Duplicates are dropped by
                    // AddCustomFIRWrapperToLibrary.
                    foreach (BaseStatus item in castArray)
                    {
                        CustomFIRWrapper wrapper = new CustomFIRWrapper(item);
                        _ = AddCustomFIRWrapperToLibrary(wrapper);
                    }
                }
                else if (CustomFIRWrappers is byte[] byteArray)
                {
                    // Protect from empty byte[]
                    if (byteArray.Length == 0)
                    {
                        // An empty array has no header to read, so the library stays empty.
                        return;
                    }

                    //try to parse the serialized format to avoid issues in case of invalid input data
                    try
                    {
                        // The layout is an Int32 header that must be 0, an Int32 count, then each
                        // item as an Int32 type with its fields. Any exception is swallowed, so
                        // wrappers added before a read failure stay in the library.
                        using (SerializationReader reader = new SerializationReader(byteArray))
                        {
                            // Get the object type.
                            if (reader.ReadInt32() == 0)
                            {
                                // Read the number of object included then add to collection
                                int itemCount = reader.ReadInt32();
                                // A count of zero or less reads no items.
                                if (itemCount > 0)
                                {
                                    // Read the items
                                    for (int i = 0; i < itemCount; i++)
                                    {
                                        // Type 0 carries magnitude values without a sampling rate;
                                        // type 1 carries coefficients with one.
                                        int itemType = reader.ReadInt32();
                                        if (itemType == 0)
                                        {
                                            string name = reader.ReadString();
                                            double[] magnitude = reader.ReadDoubleArray();
                                            // Each color is built from four bytes read in order,
                                            // passed straight to FromArgb.
                                            DalroVio.Graphics.Media.Color primaryColor = DalroVio.Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                            DalroVio.Graphics.Media.Color secondaryColor = DalroVio.Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                            string referenceFile = reader.ReadString();
                                            int referenceFilterIndex = reader.ReadInt32();
                                            // Uses default(SamplingRate) because this format
                                            // stores no rate.
                                            CustomFIRWrapper wrapper = new CustomFIRWrapper(name, default(SamplingRate), magnitude)
                                            {
                                                PrimaryColor = primaryColor,
                                                SecondaryColor = secondaryColor,
                                                ReferenceFile = referenceFile,
                                                ReferenceFilterIndex = referenceFilterIndex
                                            };

                                            _ = AddCustomFIRWrapperToLibrary(wrapper);
                                        }
                                        else if (itemType == 1)
                                        {
                                            string name = reader.ReadString();
                                            // The rate is stored as a UInt32 and cast to the enum
                                            // without any check.
                                            SamplingRate samplingRate = (SamplingRate)reader.ReadUInt32();
                                            double[] coeffs = reader.ReadDoubleArray();
                                            DalroVio.Graphics.Media.Color primaryColor = DalroVio.Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                            DalroVio.Graphics.Media.Color secondaryColor = DalroVio.Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                            string referenceFile = reader.ReadString();
                                            int referenceFilterIndex = reader.ReadInt32();
                                            // Builds the wrapper from the coefficients and the
                                            // stored sampling rate.
                                            CustomFIRWrapper wrapper = new CustomFIRWrapper(name, samplingRate, coeffs)
                                            {
                                                PrimaryColor = primaryColor,
                                                SecondaryColor = secondaryColor,
                                                ReferenceFile = referenceFile,
                                                ReferenceFilterIndex = referenceFilterIndex
                                            };
                                            _ = AddCustomFIRWrapperToLibrary(wrapper);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Applies device-reported values and locking to the remote state only, leaving editable
        /// state untouched. The result is whatever the layer's handler returns.
        /// </summary>
        internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            LockableRemoteableComponent.WithCommand<double> gain = (LockableRemoteableComponent.WithCommand<double>)Gain;
            LockableRemoteableComponent.WithCommand<double> delay = (LockableRemoteableComponent.WithCommand<double>)Delay;

            gain.UpdateRemoteState(operation.Parameters.Gain);
            delay.UpdateRemoteState(operation.Parameters.Delay);
            m_FiltersDefinition.UpdateRemoteState(operation.Parameters.FiltersDefinition);
            PhaseReverse.UpdateRemoteState(operation.Parameters.IsPhaseReversed);

            gain.UpdateRemoteLocking(operation.Parameters.Locking.Gain);
            delay.UpdateRemoteLocking(operation.Parameters.Locking.Delay);
            PhaseReverse.UpdateRemoteLocking(operation.Parameters.Locking.IsPhaseReversed);

            return Layer._UpdateChannelStatusOperationHandler(operation);
        }

        /// <summary>
        /// The opposite of _PopulatePresetParameters: it writes collection values into editable
        /// state, and the filters definition enum is cast back by numeric value. Values are set
        /// before locking, and the layer comes last.
        /// </summary>
        public void ImportParameters(ChannelParametersCollection collection)
        {
            LockableRemoteableComponent.WithCommand<double> gain = (LockableRemoteableComponent.WithCommand<double>)Gain;
            LockableRemoteableComponent.WithCommand<double> delay = (LockableRemoteableComponent.WithCommand<double>)Delay;

            gain.EditableState = collection.Gain;
            delay.EditableState = collection.Delay;
            m_FiltersDefinition.EditableState = (FiltersDefinition)collection.FiltersDefinition;
            PhaseReverse.EditableState = collection.IsPhaseReversed;

            gain.EditableLocking = collection.Locking.Gain;
            delay.EditableLocking = collection.Locking.Delay;
            PhaseReverse.EditableLocking = collection.Locking.IsPhaseReversed;

            Layer.ImportParameters(collection);
        }

        /// <summary>
        /// Reports the editable value, which can differ from what the device last reported.
        /// </summary>
        protected override bool GetPhaseReverseStatus()
        {
            return PhaseReverse.EditableState;
        }
        #endregion
    }
}
