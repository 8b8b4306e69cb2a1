/*
 * Models the custom FIR stage of an amplifier output equalizer, with its enable flag, sample rate
 * and tap list held as editable components and kept in step with the amplifier. Local edits go out
 * as SetCustomFilter commands, either from the command callbacks of Enable, SampleRate and Locking
 * or from the changing handlers of Taps and SampleRate. Remote values come in through
 * _UpdateCustomFilterParameters and then through tap chunks given to _UpdateCustomFilterTaps.
 * Those chunks are gathered in m_tempTaps under m_loadingSyncRoot, and while that buffer exists
 * the changing handlers send nothing. No command is sent until _InitializationCompleted has set
 * IsSupported to true from the firmware version.
 */
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using DalroVio.Mathematics;
using DalroVio.Network;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    public sealed class CustomFIRFilter : KDSPOutputEqualizerFilter, ICustomFirFilter, IProvideExtraLinkComponents
    {
        /// <summary>
        /// Guards m_tempTaps, which the tap download fills and clears while the changing handlers
        /// read it to tell whether a download is in progress.
        /// </summary>
        private readonly object m_loadingSyncRoot = new();
        internal CustomFIRFilter()
            : base()
        {
            // The filter starts out available; later changes go through _SetIsAvailable, which
            // raises the property change.
            IsAvailable = true;
        }

        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <summary>
        /// Yields the base components, then Enable and SampleRate; Taps is not among them and is
        /// exposed only through ExtraLinkComponents.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in GetBaseComponents())
            {
                yield return component;
            }
            yield return Enable;
            yield return SampleRate;
        }

        public IEnumerable<IComponent> ExtraLinkComponents()
        {
            yield return Taps;
        }

        /// <summary>
        /// Uses the amplifier's setting only when an amplifier is found and the setting has a
        /// value; otherwise it returns false, so received taps are compared with the local ones
        /// instead of being adopted.
        /// </summary>
        private bool CheckMustSynchronizeFromRemote()
        {
            var amplifier = GetAmplifier();
            if (amplifier != null)
            {
                if (amplifier.SynchronizeEditableFromRemote.HasValue)
                {
                    return amplifier.SynchronizeEditableFromRemote.Value;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the value actually changed, and raises the change with both the
        /// old and the new value.
        /// </summary>
        internal bool _SetIsAvailable(bool value)
        {
            if (IsAvailable == value)
            {
                return false;
            }
            var oldValue = IsAvailable;
            IsAvailable = value;
            OnPropertyChanged(nameof(IsAvailable), oldValue, value);
            return true;
        }

        private void SetIsUpdating(bool value)
        {
            if (IsUpdating == value)
            {
                return;
            }
            IsUpdating = value;
            // The old value can be given as !value because the early return guarantees the flag
            // really flipped.
            OnPropertyChanged(nameof(IsUpdating), !value, value);
        }

        /// <summary>
        /// Chains a 16-bit CRC over the taps, casting each one to float and feeding it alone; an
        /// empty tap list gives 0.
        /// </summary>
        public ushort ComputeTapsCRC()
        {
            ushort crc = 0;
            foreach (var tap in Taps.EditableState)
            {
                crc = CRC16.Compute(crc, new float[] { (float)tap });
            }
            return crc;
        }

        #region Properties
        /// <summary>
        /// Always false for this filter.
        /// </summary>
        public bool DiscardExtraTapsOverMaximum => false;
        IEditableComponent<SamplingRate> ICustomFirFilter.SampleRate => SampleRate;
        IEditableComponent<IEnumerable<double>> ICustomFirFilter.Taps => Taps;
        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }
        public RemoteableComponent.WithCommand<SamplingRate> SampleRate { get; private set; }
        public EditableComponent<IEnumerable<double>> Taps { get; private set; }

        public bool IsAvailable { get; private set; }

        public bool? IsSupported { get; private set; }

        public bool IsUpdating { get; private set; }
        /// <summary>
        /// With no Enable component, the getter reports true and the setter does nothing.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return Enable?.EditableState ?? true;
            }
            set
            {
                if (Enable != null)
                {
                    Enable.EditableState = value;
                }
            }
        }

        #endregion
        /// <summary>
        /// Builds the three components, wires their events and subscribes to the amplifier;
        /// base.InitializeComponents must run first because Locking and the response generator come
        /// from the base.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            var channel = Layer.Equalizer.Channel;
            // The enable callback sends nothing unless support is confirmed and an amplifier is
            // found; it then sends the new flag and requests the filter parameters again.
            Enable = new RemoteableComponent.WithCommand<bool>(
                this,
                Layer.Equalizer.GetStateDetails<BooleanStateDetails>(CustomFIREnableStateDescriptor.Instance),
                value =>
                {
                    if (IsSupported != true)
                    {
                        return;
                    }
                    var amplifier = GetAmplifier();
                    if (amplifier == null)
                    {
                        return;
                    }
                    amplifier.InvokeCommand(new SetCustomFilter(channel._GetDSPIdentifier(), value), m_invokeDelay);
                    amplifier.InvokeCommand(new GetCustomFilterParameters(channel._GetDSPIdentifier(), amplifier.SupportsEnhancedCustomFIRFeatures), true, TimeSpan.FromMilliseconds(400));
                });
            // The sample rate command carries an empty tap array, and the callback runs only when
            // the amplifier is not initializing.
            SampleRate = new RemoteableComponent.WithCommand<SamplingRate>(
                this,
                Layer.Equalizer.GetStateDetails<EnumerableStateDetails<SamplingRate>>(CustomFIRSampleRateStateDescriptor.Instance),
                value =>
                {
                    if (IsSupported != true)
                    {
                        return;
                    }
                    var amplifier = GetAmplifier();
                    if (amplifier == null)
                    {
                        return;
                    }
                    amplifier.InvokeCommand(new SetCustomFilter(channel._GetDSPIdentifier(), value, Array.Empty<double>()), m_invokeDelay);
                    amplifier.InvokeCommand(new GetCustomFilterParameters(channel._GetDSPIdentifier(), amplifier.SupportsEnhancedCustomFIRFeatures), true, TimeSpan.FromMilliseconds(400));
                },
                IsNotInitializing,
                "Custom FIR filter sample rate");
            Taps = new EditableComponent<IEnumerable<double>>(
                this,
                Layer.Equalizer.GetStateDetails<TapsStateDetails>(CustomFIRTapsStateDescriptor.Instance));

            // The cast assumes the base created an EditableFilterFrequencyResponseGenerator; the
            // flat flag is set once here because the change handler below fires only on later
            // changes.
            var FIRFrequencyResponseGenerator = (EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator;
            FIRFrequencyResponseGenerator.UseFlatSamples = !Enable.EditableState;  // Caters case when component is inited with default values
            // Keeps the flat-response flag equal to the inverse of the new Enable value and raises
            // IsEnabled, which is derived from Enable.
            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                var pce = (PropertyChangedEventArgs<bool>)e;
                FIRFrequencyResponseGenerator.UseFlatSamples = !pce.NewValue;
                OnPropertyChanged(nameof(IsEnabled));
            });
            // Any change of sample rate or taps invalidates the filter so its coefficients and
            // response are recomputed.
            SampleRate.PropertyChanged += InvalidateOnParameterChanged;
            Taps.PropertyChanged += InvalidateOnParameterChanged;
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            // These handlers run before the new value is stored and send it to the amplifier,
            // taking it from the event arguments.
            Taps.PropertyChanging += OnTapsPropertyChanging;
            SampleRate.PropertyChanging += OnSampleRatePropertyChanging;
            // Watches the amplifier so that a change in its enhanced FIR capability swaps the
            // state details of taps and sample rate.
            Layer.Equalizer.Channel.Module.Amplifier.PropertyChanged += OnAmplifierPropertyChanged;
        }

        private bool IsNotInitializing()
        {
            return !Layer.Equalizer.Channel.Module.Amplifier.IsInitializing;
        }

        private void OnAmplifierPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(KDSPAmplifier.SupportsEnhancedCustomFIRFeatures)))
            {
                UpdateFirmwareRelatedStateDetails();
            }
        }

        /// <summary>
        /// Enhanced firmware uses the current descriptors; otherwise the legacy descriptors for
        /// taps and sample rate apply.
        /// </summary>
        private void UpdateFirmwareRelatedStateDetails()
        {
            if (GetAmplifier().SupportsEnhancedCustomFIRFeatures)
            {
                Taps.UpdateStateDetails(Layer.Equalizer.GetStateDetails<TapsStateDetails>(CustomFIRTapsStateDescriptor.Instance));
                SampleRate.UpdateStateDetails(Layer.Equalizer.GetStateDetails<EnumerableStateDetails<SamplingRate>>(CustomFIRSampleRateStateDescriptor.Instance));
            }
            else
            {
                Taps.UpdateStateDetails(Layer.Equalizer.GetStateDetails<TapsStateDetails>(LegacyCustomFIRTapsStateDescriptor.Instance));
                SampleRate.UpdateStateDetails(Layer.Equalizer.GetStateDetails<EnumerableStateDetails<SamplingRate>>(LegacyCustomFIRSampleRateStateDescriptor.Instance));
            }
        }

        /// <summary>
        /// Sends the new taps before they are applied, unless a tap download is in progress (so
        /// received taps are not sent back) or support is unconfirmed.
        /// </summary>
        private void OnTapsPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Taps.EditableState)))
            {
                bool pending;
                lock (m_loadingSyncRoot)
                {
                    pending = m_tempTaps != null;
                }
                if (pending || IsSupported != true)
                {
                    return;
                }
                var amplifier = GetAmplifier();
                if (amplifier == null)
                {
                    return;
                }
                var pce = (PropertyChangingEventArgs<IEnumerable<double>>)e;
                // Enhanced firmware gets the sample rate together with the taps; the legacy
                // command carries only the enable flag and the taps.
                var dr = amplifier.InvokeCommand(
                    amplifier.SupportsEnhancedCustomFIRFeatures
                    ? new SetCustomFilter(Layer.Equalizer.Channel._GetDSPIdentifier(), Enable.EditableState, SampleRate.EditableState, pce.NewValue.AsArray())
                    : new SetCustomFilter(Layer.Equalizer.Channel._GetDSPIdentifier(), Enable.EditableState, pce.NewValue.AsArray()),
                    m_invokeDelay);
                // IsUpdating stays set until _ReportFilterSet sees every operation accepted or the
                // link goes down.
                if (dr != DelayedInvokeResult.None)
                {
                    SetIsUpdating(true);
                }
            }
        }

        /// <summary>
        /// Sends the new sample rate with the current taps, only on enhanced firmware; on legacy
        /// firmware the change stays local here.
        /// </summary>
        private void OnSampleRatePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(SampleRate.EditableState)))
            {
                bool pending;
                lock (m_loadingSyncRoot)
                {
                    pending = m_tempTaps != null;
                }
                if (pending || IsSupported != true)
                {
                    return;
                }
                var amplifier = GetAmplifier();
                if (amplifier == null || !amplifier.SupportsEnhancedCustomFIRFeatures)
                {
                    return;
                }
                var pce = (PropertyChangingEventArgs<SamplingRate>)e;
                var dr = amplifier.InvokeCommand(
                    new SetCustomFilter(Layer.Equalizer.Channel._GetDSPIdentifier(), pce.NewValue, Taps.EditableState.AsArray()),
                    m_invokeDelay);
                if (dr != DelayedInvokeResult.None)
                {
                    SetIsUpdating(true);
                }
            }
        }

        /// <summary>
        /// Retries a failed SetCustomFilter on the thread pool, only for this channel's DSP
        /// identifier, with support confirmed, the link active and the amplifier able to take the
        /// command.
        /// </summary>
        internal void _ReportCommandFailed(DalroVio.Entities.Command command)
        {
            var amplifier = GetAmplifier();
            if (amplifier == null)
            {
                return;
            }
            if (command is SetCustomFilter sc && sc.Channel == Layer.Equalizer.Channel._GetDSPIdentifier()
                && IsSupported == true && amplifier.IsLinkActive && amplifier.CanInvokeCommand(command))
            {
                ThreadPool.QueueUserWorkItem(obj => amplifier.InvokeCommand((DalroVio.Entities.Command)obj, m_invokeDelay), sc);
            }
        }

        /// <summary>
        /// The locking component follows the same pattern as Enable, but the follow-up parameter
        /// request waits twice m_invokeDelay, which is 500 ms.
        /// </summary>
        protected override RemoteableComponent<DalroVio.Entities.Components.LockingType> CreateLockingComponent()
        {
            return new RemoteableComponent.WithCommand<DalroVio.Entities.Components.LockingType>(
                this,
                Layer.Equalizer.GetStateDetails<EnumerableStateDetails<DalroVio.Entities.Components.LockingType>>(CustomFIRLockingStateDescriptor.Instance),
                value =>
                {
                    if (IsSupported != true)
                    {
                        return;
                    }
                    var amplifier = GetAmplifier();
                    if (amplifier == null)
                    {
                        return;
                    }
                    var channel = Layer.Equalizer.Channel;
                    amplifier.InvokeCommand(new SetCustomFilter(channel._GetDSPIdentifier(), value), m_invokeDelay);
                    amplifier.InvokeCommand(new GetCustomFilterParameters(channel._GetDSPIdentifier(), GetAmplifier().SupportsEnhancedCustomFIRFeatures), m_invokeDelay + m_invokeDelay);
                }, IsNotInitializing, "FIRLocking");
        }

        /// <summary>
        /// Does nothing when support is unchanged; a definite false also turns Enable off, while
        /// null (still unknown) leaves it as it is.
        /// </summary>
        internal void _InitializationCompleted()
        {
            var value = CheckIsSupported();
            if (IsSupported == value)
            {
                return;
            }
            var oldValue = IsSupported;
            IsSupported = value;
            OnPropertyChanged(nameof(IsSupported), oldValue, value);
            if (value != null && !value.Value)
            {
                Enable.EditableState = false;
            }
        }

        /// <summary>
        /// Returns null while the answer is unknown: no amplifier, not linked, or no firmware
        /// version. Otherwise it is true only when the version is strictly greater than the
        /// constant, so an equal version gives false.
        /// </summary>
        private bool? CheckIsSupported()
        {
            var amplifier = GetAmplifier();
            if (amplifier == null || !amplifier.IsLinked ||
                amplifier.FirmwareVersion == null || amplifier.FirmwareVersion == FirmwareVersion.Empty)
            {
                return null;
            }
            return amplifier.FirmwareVersion.Version > KDSPAmplifier.SupportsCustomFIRFilterKDSPFirmwareVersion;
        }

        private KDSPAmplifier GetAmplifier()
        {
            return this.ParentOrDefault<KDSPAmplifier>();
        }

        /// <summary>
        /// Drops all remote states and the update flag, and discards taps waiting for a decision;
        /// the editable taps themselves are kept.
        /// </summary>
        protected override void OnLinkDown()
        {
            Locking.InvalidateRemoteState();
            Enable.InvalidateRemoteState();
            SampleRate.InvalidateRemoteState();
            SetIsUpdating(false);
            m_pendingTaps = null;
        }

        /// <summary>
        /// Coefficients come from the current editable taps and sample rate.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return CustomFIR.GetCoefficients(Taps.EditableState.AsArray(), SampleRate.EditableState);
        }

        /// <summary>
        /// The taps and the sample rate form the cache key, so a change of sample rate alone changes
        /// the key.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(Taps.EditableState, SampleRate.EditableState);
        }

        protected override string GetContainerName()
        {
            return "Custom FIR filter";
        }

        #region Status management
        /// <summary>
        /// Saves the sample rate as uint, the taps as an array and the enable flag, under keys that
        /// the non-buffer branch of SetStatus reads back.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);
            status.Registry["SampleRate"] = (uint)SampleRate.EditableState;
            status.Registry["Taps"] = Taps.EditableState.ToArray();
            status.Registry["Enable"] = Enable.EditableState;

            return status;
        }

        /// <summary>
        /// Accepts either a serialized "buf" byte array or the three registry keys written by
        /// GetStatus; a "buf" entry that is not a byte array ends the restore after the base
        /// status.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);
            if (status == null)
            {
                return;
            }
            if (status.Registry.TryGetValue("buf", out var buf))
            {
                if (buf is not byte[] data)
                {
                    return;
                }
                using (var reader = new SerializationReader(data))
                {
                    // The first byte selects the layout. With 0 it is enable flag, tap count and
                    // doubles; with 1 the sample rate as UInt32 comes between the flag and the
                    // count. Any other value applies nothing beyond the base status.
                    var cryptedVersion = reader.ReadByte();
                    switch (cryptedVersion)
                    {
                        case 0:
                            {
                                Enable.EditableState = reader.ReadBoolean();
                                var count = reader.ReadInt32();
                                // The count may not exceed the doubles the buffer could hold: an
                                // 80-byte buffer allows 10, so a count of 11 returns with only
                                // Enable applied.
                                if (count < 0 || count > data.Length / sizeof(double))
                                {
                                    return;
                                }
                                var coefs = new double[count];
                                for (var i = 0; i < coefs.Length; i++)
                                {
                                    coefs[i] = reader.ReadDouble();
                                }

                                Taps.EditableState = coefs;
                                break;
                            }
                        case 1:
                            {
                                Enable.EditableState = reader.ReadBoolean();
                                SampleRate.EditableState = (SamplingRate)reader.ReadUInt32();
                                // Same bound as layout 0, but by this point both Enable and
                                // SampleRate have already been applied.
                                var count = reader.ReadInt32();
                                if (count < 0 || count > data.Length / sizeof(double))
                                {
                                    return;
                                }
                                var coefs = new double[count];
                                for (var i = 0; i < coefs.Length; i++)
                                {
                                    coefs[i] = reader.ReadDouble();
                                }

                                Taps.EditableState = coefs;
                                break;
                            }
                    }
                }
            }
            else
            {
                // Order here is sample rate, then taps, then enable, so the taps command built in
                // the changing handler uses the restored rate.
                SampleRate.EditableState = (SamplingRate)(uint)status.Registry["SampleRate"];
                Taps.EditableState = (double[])status.Registry["Taps"];
                Enable.EditableState = (bool)status.Registry["Enable"];
            }
        }
        #endregion

        /// <summary>
        /// Stores the remote enable, locking and rate values; the expected tap count is capped at
        /// the default tap list length, so 1024 reported against a default of 512 gives 512. Always
        /// returns true.
        /// </summary>
        internal bool _UpdateCustomFilterParameters(UpdateCustomFilterParameters operation)
        {
            Enable.UpdateRemoteState(operation.IsEnabled);
            Locking.UpdateRemoteState(operation.Locking);
            SampleRate.UpdateRemoteState(operation.SampleRate);

            m_tapsCount = Math.Min(operation.TapsCount, Taps.StateDetails.Default.Count());

            return true;
        }

        /// <summary>
        /// Collects one chunk of remote taps and, once the chunk reaching the expected count
        /// arrives, adopts the taps or compares them with the local ones. Always returns true.
        /// </summary>
        internal bool _UpdateCustomFilterTaps(UpdateCustomFilterTaps operation)
        {
            var amplifier = GetAmplifier();
            if (amplifier == null)
            {
                return true;
            }
            double[] tempTaps;
            var takenTapsCount = Taps.StateDetails.Default.Count();
            lock (m_loadingSyncRoot)
            {
                // The buffer is created on the first chunk, sized to the default tap count; while
                // it is non-null, the changing handlers send nothing.
                tempTaps = m_tempTaps ??= new double[takenTapsCount];
            }

            // A chunk starting outside the buffer is dropped, and an overlong one is cut: with 512
            // slots, base index 500 and 20 taps, only 12 are copied.
            if (operation.BaseIndex >= 0 && operation.BaseIndex < tempTaps.Length)
            {
                var count = Math.Min(operation.Taps.Length, tempTaps.Length - operation.BaseIndex);
                for (var i = 0; i < count; i++)
                {
                    tempTaps[operation.BaseIndex + i] = operation.Taps[i];
                }
            }

            // Waiting for all the taps to be received
            if ((operation.BaseIndex + operation.Taps.Length) < (m_tapsCount ?? Taps.StateDetails.Default.Count()))
            {
                return true;
            }

            if (CheckMustSynchronizeFromRemote())
            {
                Taps.EditableState = tempTaps;
            }
            else
            {
                if (CheckAreTapsDesynchronized(m_tempTaps, out var desynchronizedTaps))
                {
                    // During initialization the remote taps are kept in m_pendingTaps and
                    // reported, to be adopted by _ForceSynchronizeFromCachedRemote or dropped by
                    // _ClearSynchronizeCache; afterwards the local taps are pushed to the
                    // amplifier instead.
                    if (amplifier.IsInitializing)
                    {
                        m_pendingTaps = m_tempTaps;
                        amplifier._ReportDesynchronization(
                            "Custom FIR taps " + desynchronizedTaps.ToSequenceString("(", ")", ", "),
                            Taps.EditableState.ToSequenceString("{", "}", ", "),
                            m_tempTaps.ToSequenceString("{", "}", ", "));
                    }
                    else
                    {
                        amplifier.InvokeCommand(
                            new SetCustomFilter(Layer.Equalizer.Channel._GetDSPIdentifier(),
                            Taps.EditableState.ToArray()), m_invokeDelay);
                    }
                }
            }

            // Clearing the buffer ends the download, so the changing handlers send again and the
            // next chunk starts a new buffer.
            lock (m_loadingSyncRoot)
            {
                m_tempTaps = null;
            }

            return true;
        }

        /// <summary>
        /// A length mismatch returns true with an empty index list; otherwise the list holds every
        /// position whose values differ exactly.
        /// </summary>
        private bool CheckAreTapsDesynchronized(double[] remoteTaps, out List<int> desynchronizedTaps)
        {
            desynchronizedTaps = new List<int>();
            var localTaps = Taps.EditableState.ToArray();
            if (localTaps.Length != remoteTaps.Length)
            {
                return true;
            }
            for (var i = 0; i < localTaps.Length; i++)
            {
                if (localTaps[i] != remoteTaps[i])
                {
                    desynchronizedTaps.Add(i);
                }
            }
            return desynchronizedTaps.Count > 0;
        }

        /// <summary>
        /// Adopts the cached remote taps once and clears the cache; it does nothing when none are
        /// waiting.
        /// </summary>
        internal void _ForceSynchronizeFromCachedRemote()
        {
            if (m_pendingTaps == null)
            {
                return;
            }
            Taps.EditableState = m_pendingTaps;
            m_pendingTaps = null;
        }

        internal void _ClearSynchronizeCache()
        {
            m_pendingTaps = null;
        }

        /// <summary>
        /// When every operation is a ReportAccept, including an empty list, the update is finished.
        /// Otherwise the command is resent on the thread pool under the same conditions as
        /// _ReportCommandFailed.
        /// </summary>
        internal void _ReportFilterSet(AggregatedOperation operation)
        {
            if (operation.Operations.All(x => x is ReportAccept))
            {
                SetIsUpdating(false);
                return;
            }
            var amplifier = GetAmplifier();
            if (amplifier == null)
            {
                return;
            }
            if (IsSupported == true && amplifier.IsLinkActive && amplifier.CanInvokeCommand(operation.Command))
            {
                ThreadPool.QueueUserWorkItem(obj => amplifier.InvokeCommand((DalroVio.Entities.Command)obj, m_invokeDelay), operation.Command);
            }
        }

        /// <summary>
        /// Each component is checked for null because Reset may run before InitializeComponents.
        /// The assignments pass through the changing handlers, so with support confirmed they can
        /// send commands.
        /// </summary>
        public override void Reset()
        {
            if (Enable != null && Enable.StateDetails != null)
            {
                Enable.EditableState = Enable.StateDetails.Default;
            }
            if (Taps != null && Taps.StateDetails != null)
            {
                Taps.EditableState = Taps.StateDetails.Default;
            }
            if (SampleRate != null && SampleRate.StateDetails != null)
            {
                SampleRate.EditableState = SampleRate.StateDetails.Default;
            }
        }

        #region Private fields
        /// <summary>
        /// Remote taps received during initialization that differ from the local ones, waiting for
        /// a decision.
        /// </summary>
        private double[] m_pendingTaps;
        /// <summary>
        /// Tap count from the last parameter report, capped at the default length; null until a
        /// report arrives.
        /// </summary>
        private int? m_tapsCount;
        /// <summary>
        /// Buffer for a tap download in progress, accessed under m_loadingSyncRoot.
        /// </summary>
        private double[] m_tempTaps;
        /// <summary>
        /// Delay passed with each command invoke; the locking follow-up waits twice this.
        /// </summary>
        private static readonly TimeSpan m_invokeDelay = TimeSpan.FromMilliseconds(250);
        #endregion
    }
}
