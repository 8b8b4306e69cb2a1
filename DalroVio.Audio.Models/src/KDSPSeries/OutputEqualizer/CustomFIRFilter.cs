/*
 * Models one channel's custom FIR filter stage in a KDSP amplifier's output equalizer, and keeps
 * its editable enable, sample rate, taps and locking state in step with the device. Local edits
 * trigger delayed SetCustomFilter commands, and enable, sample-rate and locking edits also request
 * a GetCustomFilterParameters read-back. The device's replies arrive through
 * _UpdateCustomFilterParameters and _UpdateCustomFilterTaps, which collect chunked taps in
 * m_tempTaps before adopting or comparing them. While m_tempTaps is non-null, the taps and
 * sample-rate changing handlers send nothing, so values written from the remote are not echoed
 * back. Failed or rejected set commands are resent on the thread pool, and GetStatus/SetStatus
 * carry the same state as a versioned byte buffer.
 */
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Components.Details;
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
using DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    public sealed class CustomFIRFilter : KDSPOutputEqualizerFilter, IProvideExtraLinkComponents
    {
        /// <summary>
        /// Delay passed to every delayed InvokeCommand here; the locking read-back waits twice
        /// this, 500 ms.
        /// </summary>
        private static readonly TimeSpan m_invokeDelay = TimeSpan.FromMilliseconds(250);
        /// <summary>
        /// Passed as resetDeadline to every InvokeCommand call in this class.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// Guards m_tempTaps, which _UpdateCustomFilterTaps writes and the changing handlers read.
        /// </summary>
        private readonly object m_loadingSyncRoot = new object();
        /// <summary>
        /// Remote taps that differed from the local ones while the amplifier was initializing;
        /// applied by _ForceSynchronizeFromCachedRemote, dropped by _ClearSynchronizeCache or
        /// OnLinkDown.
        /// </summary>
        private double[] m_pendingTaps;
        /// <summary>
        /// Tap count last reported by the device, capped at the default taps length; while null,
        /// _UpdateCustomFilterTaps expects the default length.
        /// </summary>
        private int? m_tapsCount;
        /// <summary>
        /// Buffer that collects taps chunks from the device; non-null only while a taps transfer is
        /// in progress.
        /// </summary>
        private double[] m_tempTaps;

        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }
        public RemoteableComponent.WithCommand<SamplingRate> SampleRate { get; private set; }
        /// <summary>
        /// Not yielded by GetComponents; it is exposed through ExtraLinkComponents, and its device
        /// writes go through OnTapsPropertyChanging.
        /// </summary>
        public EditableComponent<IEnumerable<double>> Taps { get; private set; }

        public bool IsAvailable { get; private set; }
        /// <summary>
        /// Null while support cannot be determined; every command path here sends only when this is
        /// true.
        /// </summary>
        public bool? IsSupported { get; private set; }
        public bool IsUpdating { get; private set; }

        internal CustomFIRFilter()
        {
            IsAvailable = true;
        }

        #region Component tree management
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            // Base components come first, then Enable and SampleRate.
            foreach (var component in GetBaseComponents())
                yield return component;

            yield return Enable;
            yield return SampleRate;
        }

        public IEnumerable<IComponent> ExtraLinkComponents()
        {
            yield return Taps;
        }
        #endregion

        #region Initialization

        /// <summary>
        /// False when there is no amplifier or it has no setting; when true,
        /// _UpdateCustomFilterTaps overwrites local taps with the remote ones instead of comparing
        /// them.
        /// </summary>
        private bool CheckMustSynchronizeFromRemote()
        {
            var device = GetAmplifier();
            if (device != null && device.SynchronizeEditableFromRemote.HasValue)
                return device.SynchronizeEditableFromRemote.Value;

            return false;
        }

        /// <summary>
        /// Returns true only when the value actually changed and the change was raised.
        /// </summary>
        internal bool _SetIsAvailable(bool value)
        {
            if (IsAvailable == value)
                return false;

            var old = IsAvailable;
            IsAvailable = value;
            OnPropertyChanged("IsAvailable", old, value);

            return true;
        }

        /// <summary>
        /// Raises the change with the negated value as the old one; this is valid because the early
        /// return guarantees the value flipped.
        /// </summary>
        private void SetIsUpdating(bool value)
        {
            if (IsUpdating == value)
                return;

            IsUpdating = value;
            OnPropertyChanged("IsUpdating", !value, value);
        }

        /// <summary>
        /// Chains CRC16 over the editable taps, narrowing each to float and feeding it with the
        /// previous CRC as seed; empty taps yield 0.
        /// </summary>
        public ushort ComputeTapsCRC()
        {
            ushort crcValue = 0;
            foreach (var taps in Taps.EditableState)
                crcValue = CRC16.Compute(crcValue, new float[1] { (float)taps });

            return crcValue;
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            // Captured once so the command lambdas below address this channel's DSP identifier.
            var channel = ((KDSPOutputEqualizer)Layer.Equalizer).Channel;
            // Writes the enable flag after the delay, then requests a synchronous parameter
            // read-back with a 400 ms timeout; nothing is sent unless IsSupported is true and an
            // amplifier exists.
            Enable = new RemoteableComponent.WithCommand<bool>(this, Layer.Equalizer.GetStateDetails<BooleanStateDetails>(CustomFIREnableStateDescriptor.Instance), value =>
            {
                if (IsSupported != true)
                    return;

                var device = GetAmplifier();
                if (device == null)
                    return;

                device.InvokeCommand(new SetCustomFilter(channel._GetDSPIdentifier(), value), m_invokeDelay, resetDeadline: RESET_DEADLINE);
                device.InvokeCommand(new GetCustomFilterParameters(channel._GetDSPIdentifier(), device.SupportsEnhancedCustomFIRFeatures), syncRemoteInvoke: true, timeout: TimeSpan.FromMilliseconds(400), resetDeadline: RESET_DEADLINE);
            });

            SampleRate = new RemoteableComponent.WithCommand<SamplingRate>(this, Layer.Equalizer.GetStateDetails<EnumerableStateDetails<SamplingRate>>(CustomFIRSampleRateStateDescriptor.Instance), value =>
            {
                if (IsSupported != true)
                    return;

                var device = GetAmplifier();
                if (device == null)
                    return;

                // Sends the sample rate with an empty taps array, then reads the parameters back
                // the same way as Enable.
                device.InvokeCommand(new SetCustomFilter(channel._GetDSPIdentifier(), value, Array.Empty<double>()), m_invokeDelay, resetDeadline: RESET_DEADLINE);
                device.InvokeCommand(new GetCustomFilterParameters(channel._GetDSPIdentifier(), device.SupportsEnhancedCustomFIRFeatures), syncRemoteInvoke: true, timeout: TimeSpan.FromMilliseconds(400), resetDeadline: RESET_DEADLINE);
            }, IsNotInitializing, "Custom FIR filter sample rate");

            Taps = new EditableComponent<IEnumerable<double>>(this, Layer.Equalizer.GetStateDetails<TapsStateDetails>(CustomFIRTapsStateDescriptor.Instance));

            // The response curve shows flat samples while the filter is disabled, starting from
            // the current Enable and following every later change.
            var generator = (EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator;
            generator.UseFlatSamples = !Enable.EditableState;
            Enable.ExecuteOnEditableStateChanged(new PropertyChangedEventHandler((s, e) =>
            {
                var args = (PropertyChangedEventArgs<bool>)e;
                generator.UseFlatSamples = !args.NewValue;
            }));
            // Sample rate and taps are the inputs of ComputeCoefficients, so a change to either
            // invalidates the cached coefficients.
            SampleRate.ExecuteOnEditableStateChanged(new PropertyChangedEventHandler((s, e) => InvalidateCoefficients()));
            Taps.ExecuteOnEditableStateChanged(new PropertyChangedEventHandler((s, e) => InvalidateCoefficients()));

            // Changing handlers send taps and sample rate before the new value is committed, using
            // the other components' current editable states.
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Taps.PropertyChanging += OnTapsPropertyChanging;
            SampleRate.PropertyChanging += OnSampleRatePropertyChanging;

            ((KDSPOutputEqualizer)Layer.Equalizer).Channel.Module.Amplifier.PropertyChanged += OnAmplifierPropertyChanged;
        }

        /// <summary>
        /// Commands for sample rate and locking are gated on this, so nothing is sent while the
        /// amplifier initializes.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !((KDSPOutputEqualizer)Layer.Equalizer).Channel.Module.Amplifier.IsInitializing;
        }

        /// <summary>
        /// Only a change of the firmware capability flag swaps the state details; other amplifier
        /// properties are ignored.
        /// </summary>
        private void OnAmplifierPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SupportsEnhancedCustomFIRFeatures"))
                UpdateFirmwareRelatedStateDetails();
        }

        /// <summary>
        /// Enhanced firmware selects the standard taps and sample-rate descriptors, otherwise the
        /// legacy ones.
        /// </summary>
        private void UpdateFirmwareRelatedStateDetails()
        {
            var d = GetAmplifier();
            if (d.SupportsEnhancedCustomFIRFeatures)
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
        /// Enhanced firmware gets enable, sample rate and new taps in one command; legacy firmware
        /// gets enable and taps only. IsUpdating turns on whenever the command was not refused
        /// outright.
        /// </summary>
        private void OnTapsPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                // Skipping while a remote taps transfer is open keeps the assignment in
                // _UpdateCustomFilterTaps from sending the remote taps straight back.
                lock (m_loadingSyncRoot)
                    if (m_tempTaps != null)
                        return;

                if (IsSupported != true)
                    return;

                var device = GetAmplifier();
                if (device == null)
                    return;

                var args = (PropertyChangingEventArgs<IEnumerable<double>>)e;

                if (device.InvokeCommand(
                    device.SupportsEnhancedCustomFIRFeatures ?
                    new SetCustomFilter(((KDSPOutputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Enable.EditableState, SampleRate.EditableState, args.NewValue.AsArray()) :
                    new SetCustomFilter(((KDSPOutputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Enable.EditableState, args.NewValue.AsArray()), m_invokeDelay, resetDeadline: RESET_DEADLINE) !=
                    DelayedInvokeResult.NotInvoked)
                    SetIsUpdating(true);
            }
        }

        /// <summary>
        /// Only enhanced firmware receives a sample-rate change here; for legacy firmware the edit
        /// stays local.
        /// </summary>
        private void OnSampleRatePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                lock (m_loadingSyncRoot)
                    if (m_tempTaps != null)
                        return;

                if (IsSupported != true)
                    return;

                var device = GetAmplifier();
                if (device == null || !device.SupportsEnhancedCustomFIRFeatures)
                    return;

                var args = (PropertyChangingEventArgs<SamplingRate>)e;

                // Resends the current taps with the new rate, so the device gets both together.
                if (device.InvokeCommand(
                    new SetCustomFilter(((KDSPOutputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), args.NewValue, Taps.EditableState.AsArray()), m_invokeDelay, resetDeadline: RESET_DEADLINE) !=
                    DelayedInvokeResult.NotInvoked)
                    SetIsUpdating(true);
            }
        }
        #endregion

        #region Command checks and failure management
        /// <summary>
        /// Resends a failed SetCustomFilter for this channel on the thread pool, only when
        /// supported, link active and invokable; other command types are ignored.
        /// </summary>
        internal void _ReportCommandFailed(Command command)
        {
            var device = GetAmplifier();
            if (device == null)
                return;

            var setFilter = command as SetCustomFilter;
            if (setFilter == null ||
                setFilter.Channel != ((KDSPOutputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier() ||
                IsSupported != true ||
                !device.IsLinkActive ||
                !device.CanInvokeCommand(command))
                return;

            ThreadPool.QueueUserWorkItem(obj => device.InvokeCommand((Command)obj, m_invokeDelay, resetDeadline: RESET_DEADLINE), setFilter);
        }
        #endregion

        /// <summary>
        /// Locking writes are followed by a parameter read-back delayed 500 ms rather than a
        /// synchronous one.
        /// </summary>
        protected override RemoteableComponent<LockingType> CreateLockingComponent()
        {
            return new RemoteableComponent.WithCommand<LockingType>(this, Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(CustomFIRLockingStateDescriptor.Instance), value =>
            {
                if (IsSupported != true)
                    return;

                var device = GetAmplifier();
                if (device == null)
                    return;

                var channel = ((KDSPOutputEqualizer)Layer.Equalizer).Channel;
                device.InvokeCommand(new SetCustomFilter(channel._GetDSPIdentifier(), value), m_invokeDelay, resetDeadline: RESET_DEADLINE);
                device.InvokeCommand(new GetCustomFilterParameters(channel._GetDSPIdentifier(), GetAmplifier().SupportsEnhancedCustomFIRFeatures), m_invokeDelay + m_invokeDelay, resetDeadline: RESET_DEADLINE);
            }, IsNotInitializing, "FIRLocking");
        }

        /// <summary>
        /// Runs after initialization; an unchanged support value does nothing, and support turning
        /// false forces Enable off.
        /// </summary>
        internal void _InitializationCompleted()
        {
            var isSuppoted = CheckIsSupported();
            if (IsSupported == isSuppoted)
                return;

            var old = IsSupported;
            IsSupported = isSuppoted;
            OnPropertyChanged("IsSupported", old, isSuppoted);

            if (isSuppoted.HasValue && !isSuppoted.Value)
                Enable.EditableState = false;
        }

        /// <summary>
        /// Null when no linked amplifier or no usable firmware version; true only for firmware
        /// strictly newer than the threshold constant.
        /// </summary>
        private bool? CheckIsSupported()
        {
            var device = GetAmplifier();
            if (device == null ||
                !device.IsLinked ||
                device.FirmwareVersion == null ||
                device.FirmwareVersion == FirmwareVersion.Empty)
                return null;

            return device.FirmwareVersion.Version > KDSPAmplifier.SupportsCustomFIRFilterKDSPFirmwareVersion;
        }

        private KDSPAmplifier GetAmplifier()
        {
            return this.ParentOrDefault<KDSPAmplifier>();
        }

        /// <summary>
        /// Invalidating remote states lets the next link read them again; the pending cache and
        /// updating flag no longer apply.
        /// </summary>
        protected override void OnLinkDown()
        {
            Locking.InvalidateRemoteState();
            Enable.InvalidateRemoteState();
            SampleRate.InvalidateRemoteState();
            SetIsUpdating(false);
            m_pendingTaps = null;
        }

        protected override IFilterCoefficients ComputeCoefficients()
        {
            // Uses the editable taps and sample rate, the same pair that forms the cache key
            // below.
            return CustomFIR.GetCoefficients(Taps.EditableState.AsArray(), SampleRate.EditableState);
        }

        public override CacheKey GetCacheKey()
        {
            return new CacheKey(Taps.EditableState, SampleRate.EditableState);
        }


        #region Handling changes from remote
        protected override string GetContainerName()
        {
            return "Custom FIR filter";
        }

        /// <summary>
        /// Version 1 layout: version byte, enable bool, sample rate as uint, tap count, then each
        /// tap as double.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);

            using (var writer = new SerializationWriter())
            {
                writer.Write((byte)1);

                writer.Write(Enable.EditableState);
                writer.Write((uint)SampleRate.EditableState);
                writer.Write(Taps.EditableState.Count());
                foreach (var tap in Taps.EditableState)
                    writer.Write(tap);

                status.Registry.Add("buf", writer.ToArray());
            }

            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            // A missing or non-byte buffer leaves only the base status applied.
            if (status == null || !status.Registry.TryGetValue("buf", out var value) || !(value is byte[] buf))
                return;

            using (var reader = new SerializationReader(buf))
            {
                var ver = reader.ReadByte();
                // Version 0 has no sample rate; unknown versions are ignored.
                switch (ver)
                {
                    case 0:
                        Enable.EditableState = reader.ReadBoolean();
                        var count = reader.ReadInt32();
                        // Bounds the count by how many doubles the buffer could hold, e.g. a
                        // 100-byte buffer allows at most 12; outside that, enable is applied but
                        // taps are not.
                        if (count < 0 || count > buf.Length / sizeof(double))
                            break;
                        var taps = new double[count];
                        for (int n = 0; n < taps.Length; n++)
                            taps[n] = reader.ReadDouble();
                        Taps.EditableState = taps;
                        break;

                    case 1:
                        Enable.EditableState = reader.ReadBoolean();
                        SampleRate.EditableState = (SamplingRate)reader.ReadUInt32();
                        count = reader.ReadInt32();
                        if (count < 0 || count > buf.Length / sizeof(double))
                            break;
                        taps = new double[count];
                        for (int n = 0; n < taps.Length; n++)
                            taps[n] = reader.ReadDouble();
                        Taps.EditableState = taps;
                        break;
                }
            }
        }

        /// <summary>
        /// Remote states update here without sending commands. The tap count is capped, e.g. 1024
        /// reported with a 512-tap default gives 512.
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
        /// Reassembles the taps sent in chunks by the device and, once the last chunk arrives,
        /// adopts them or compares them with the local taps. Always returns true.
        /// </summary>
        internal bool _UpdateCustomFilterTaps(UpdateCustomFilterTaps operation)
        {
            var device = GetAmplifier();
            if (device == null)
                return true;

            var currentCount = Taps.StateDetails.Default.Count();
            double[] remoteTaps;
            lock (m_loadingSyncRoot)
            {
                // The first chunk allocates a buffer sized to the default taps length; later
                // chunks reuse it.
                if (m_tempTaps == null)
                    remoteTaps = m_tempTaps = new double[currentCount];
                else
                    remoteTaps = m_tempTaps;
            }

            // Copies only what fits, e.g. buffer length 512, BaseIndex 500 and 20 taps copies 12.
            if (operation.BaseIndex < remoteTaps.Length)
                for (var n = 0; n < operation.Taps.Length && operation.BaseIndex + n < remoteTaps.Length; n++)
                    remoteTaps[operation.BaseIndex + n] = operation.Taps[n];

            // Complete once the chunk reaches the expected count, e.g. count 512 with BaseIndex
            // 448 and 64 taps: 512 is not below 512, so processing continues.
            if (operation.BaseIndex + operation.Taps.Length < (m_tapsCount ?? Taps.StateDetails.Default.Count()))
                return true;

            if (CheckMustSynchronizeFromRemote())
            {
                Taps.EditableState = remoteTaps;
            }
            else
            {
                List<int> desynchronizedTaps;
                if (CheckAreTapsDesynchronized(m_tempTaps, out desynchronizedTaps))
                {
                    // During initialization the remote taps are cached and the difference
                    // reported; otherwise the local taps are pushed back to the device.
                    if (device.IsInitializing)
                    {
                        m_pendingTaps = m_tempTaps;
                        device._ReportDesynchronization(
                            "Custom FIR taps " + desynchronizedTaps.ToSequenceString("(", ")", ", "),
                            Taps.EditableState.ToSequenceString("{", "}", ", "),
                            m_tempTaps.ToSequenceString("{", "}", ", "));
                    }
                    else
                    {
                        device.InvokeCommand(new SetCustomFilter(((KDSPOutputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Taps.EditableState.ToArray()), m_invokeDelay, resetDeadline: RESET_DEADLINE);
                    }
                }
            }

            // Clearing the buffer ends the transfer and lets the changing handlers send again.
            lock (m_loadingSyncRoot)
                m_tempTaps = null;

            return true;
        }

        /// <summary>
        /// A length mismatch returns true with an empty index list; otherwise the list holds every
        /// differing index.
        /// </summary>
        private bool CheckAreTapsDesynchronized(double[] remoteTaps, out List<int> desynchronizedTaps)
        {
            desynchronizedTaps = new List<int>();
            var localTaps = Taps.EditableState.ToArray();
            if (localTaps.Length != remoteTaps.Length)
                return true;

            for (int n = 0; n < localTaps.Length; n++)
                if (localTaps[n] != remoteTaps[n])
                    desynchronizedTaps.Add(n);

            return desynchronizedTaps.Count > 0;
        }

        /// <summary>
        /// Applies taps cached during initialization, at most once.
        /// </summary>
        internal void _ForceSynchronizeFromCachedRemote()
        {
            if (m_pendingTaps == null)
                return;

            Taps.EditableState = m_pendingTaps;
            m_pendingTaps = null;
        }

        internal void _ClearSynchronizeCache()
        {
            m_pendingTaps = null;
        }

        /// <summary>
        /// When every operation is an accept, the update is finished; otherwise the command is
        /// resent under the same conditions as _ReportCommandFailed.
        /// </summary>
        internal void _ReportFilterSet(AggregatedOperation operation)
        {
            if (operation.Operations.All(x => x is Audio.Common.Operations.ReportAccept))
            {
                SetIsUpdating(false);
            }
            else
            {
                var device = GetAmplifier();
                if (device == null)
                    return;

                if (IsSupported != true ||
                    !device.IsLinkActive ||
                    !device.CanInvokeCommand(operation.Command))
                    return;

                ThreadPool.QueueUserWorkItem(obj => device.InvokeCommand((Command)obj, m_invokeDelay, resetDeadline: RESET_DEADLINE), operation.Command);
            }
        }
        #endregion


        #region Model

        /// <summary>
        /// Null checks let Reset run before InitializeComponents has created the components.
        /// </summary>
        public override void Reset()
        {
            if (Enable != null && Enable.StateDetails != null)
                Enable.EditableState = Enable.StateDetails.Default;
            if (Taps != null && Taps.StateDetails != null)
                Taps.EditableState = Taps.StateDetails.Default;
            if (SampleRate != null && SampleRate.StateDetails != null)
                SampleRate.EditableState = SampleRate.StateDetails.Default;
        }

        /// <summary>
        /// Only the enable flag changes; taps and sample rate keep their values.
        /// </summary>
        public override void Disable()
        {
            if (Enable != null)
                Enable.EditableState = false;
        }
        #endregion
    }
}
