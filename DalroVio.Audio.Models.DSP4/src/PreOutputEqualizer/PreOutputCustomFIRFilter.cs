using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.DSP4.PreOutputEqualizer
{
    /// <summary>
    /// The custom FIR filter of the DSP4 pre-output equalizer, always the first filter of its
    /// layer. Enable and taps are sent with SetPreOutEqCustomFilter (the pre-output block has no
    /// channel); the lock travels in the output equalizer locking table (PreOutputCustomFir). The
    /// device reports its taps count and taps as the channel filters do, with no channel; once
    /// every tap of the reported count has arrived the taps are taken (or, when the local side
    /// wins, sent back to the device).
    /// </summary>
    public sealed class PreOutputCustomFIRFilter : DSP4PreOutputEqualizerFilter, ICustomFirFilter
    {
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);

        private readonly object m_LoadingSyncRoot = new object();
        private double[] m_TempTaps;
        private int? m_TapsCount;

        public PreOutputCustomFIRFilter()
        {
            IsAvailable = true;
        }

        #region Properties

        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }

        public EditableComponent<SamplingRate> SampleRate { get; private set; }

        public EditableComponent<IEnumerable<double>> Taps { get; private set; }

        /// <summary>
        /// False while a symmetrical crossover alignment is in use on the layer (the layer sets it).
        /// </summary>
        public bool IsAvailable { get; private set; }

        /// <summary>
        /// True from a local taps or enable change until the device accepts the command.
        /// </summary>
        public bool IsUpdating { get; private set; }

        public bool DiscardExtraTapsOverMaximum => false;

        IEditableComponent<IEnumerable<double>> ICustomFirFilter.Taps => Taps;

        IEditableComponent<SamplingRate> ICustomFirFilter.SampleRate => SampleRate;

        public override bool IsEnabled
        {
            get => Enable?.EditableState ?? true;
            set
            {
                if (Enable != null)
                {
                    Enable.EditableState = value;
                }
            }
        }

        #endregion

        private DSP4 GetParentAmplifier() => this.ParentOrDefault<DSP4>();

        private bool IsNotInitializing()
        {
            var amplifier = GetParentAmplifier();
            return amplifier != null && !amplifier.IsInitializing;
        }

        private IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in GetBaseComponents())
            {
                yield return component;
            }

            yield return Enable;
            yield return SampleRate;
            yield return Taps;
        }

        protected override string GetContainerName() => "Custom FIR filter";

        protected override string GetContainerDescription() => "The custom FIR filter";

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            var equalizer = Layer.Equalizer;

            Enable = new RemoteableComponent.WithCommand<bool>(this, equalizer.GetStateDetails<BooleanStateDetails>(CustomFIREnableStateDescriptor.Instance), value =>
            {
                // Enable travels with the taps, as the board's realign sends it.
                var amplifier = GetParentAmplifier();
                if (amplifier?.InvokeCommand(new SetPreOutEqCustomFilter(value, Taps.EditableState.AsArray()), m_InvokeDelay) != DelayedInvokeResult.NotInvoked)
                {
                    SetIsUpdating(true);
                }
            }, IsNotInitializing, "enable");

            SampleRate = new EditableComponent<SamplingRate>(this, equalizer.GetStateDetails<EnumerableStateDetails<SamplingRate>>(CustomFIRSampleRateStateDescriptor.Instance));
            Taps = new EditableComponent<IEnumerable<double>>(this, equalizer.GetStateDetails<TapsStateDetails>(CustomFIRTapsStateDescriptor.Instance));

            var generator = (EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator;
            generator.UseFlatSamples = !Enable.EditableState;
            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                generator.UseFlatSamples = !((PropertyChangedEventArgs<bool>)e).NewValue;
                OnPropertyChanged(nameof(IsEnabled));
            });

            SampleRate.PropertyChanged += InvalidateOnParameterChanged;
            Taps.PropertyChanged += InvalidateOnParameterChanged;
            Taps.PropertyChanging += OnTapsPropertyChanging;

            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        protected override RemoteableComponent<LockingType> CreateLockingComponent()
        {
            return new RemoteableComponent.WithCommand<LockingType>(this, Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(CustomFIRLockingStateDescriptor.Instance), value =>
            {
                var amplifier = GetParentAmplifier();
                var parameters = amplifier.GetOutputEqParameters();
                parameters.PreOutputCustomFir = value;

                amplifier.InvokeCommand(new SetOutputEqLocking(parameters, PresetNumberEnum.Current), m_InvokeDelay);
            });
        }

        private void OnTapsPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!e.PropertyName.Equals(nameof(Taps.EditableState)))
            {
                return;
            }

            bool loading;
            lock (m_LoadingSyncRoot)
            {
                // Taps being collected from the device are not echoed back to it.
                loading = m_TempTaps != null;
            }

            var amplifier = GetParentAmplifier();
            if (loading || amplifier == null || !IsNotInitializing())
            {
                return;
            }

            var taps = ((PropertyChangingEventArgs<IEnumerable<double>>)e).NewValue.AsArray();
            if (amplifier.InvokeCommand(new SetPreOutEqCustomFilter(taps), m_InvokeDelay) != DelayedInvokeResult.NotInvoked)
            {
                SetIsUpdating(true);
            }
        }

        internal bool _SetIsAvailable(bool value)
        {
            if (IsAvailable == value)
            {
                return false;
            }

            IsAvailable = value;
            OnPropertyChanged(nameof(IsAvailable), !value, value);
            return true;
        }

        private void SetIsUpdating(bool value)
        {
            if (IsUpdating == value)
            {
                return;
            }

            IsUpdating = value;
            OnPropertyChanged(nameof(IsUpdating), !value, value);
        }

        /// <summary>
        /// Takes the enable flag and the taps count the device reports for the pre-output block; the count
        /// is capped at the taps the filter can hold.
        /// </summary>
        internal bool _UpdateCustomFilterParameters(UpdateCustomFilterParameters operation)
        {
            if (operation.Channel != null)
            {
                return false;
            }

            Enable.UpdateRemoteState(operation.IsEnabled);
            m_TapsCount = Math.Min(operation.TapsCount, Taps.StateDetails.Default.Count());
            return true;
        }

        /// <summary>
        /// Collects one portion of taps (PortionSize taps from PortionNumber * PortionSize). When
        /// the last tap of the reported count has arrived, the remote taps are taken if the board
        /// synchronizes from the device, otherwise the local taps are sent back when they differ.
        /// </summary>
        internal bool _UpdateCustomFilterTapsPortion(UpdateCustomFilterTapsPortion operation)
        {
            if (operation.Channel != null)
            {
                return false;
            }

            var amplifier = GetParentAmplifier();
            if (amplifier == null)
            {
                return true;
            }

            var tapsCount = m_TapsCount ?? Taps.StateDetails.Default.Count();
            double[] tempTaps;
            lock (m_LoadingSyncRoot)
            {
                tempTaps = m_TempTaps ??= new double[tapsCount];
            }

            var baseIndex = (int)(operation.PortionNumber * operation.PortionSize);
            if (baseIndex >= 0 && baseIndex < tempTaps.Length)
            {
                var count = Math.Min(operation.Taps.Length, tempTaps.Length - baseIndex);
                Array.Copy(operation.Taps, 0, tempTaps, baseIndex, count);
            }

            // Waiting for the rest of the taps.
            if (baseIndex + operation.Taps.Length < tempTaps.Length)
            {
                return true;
            }

            try
            {
                if (amplifier.SynchronizeEditableFromRemote ?? true)
                {
                    Taps.EditableState = tempTaps;
                }
                else if (!Taps.EditableState.SequenceEqual(tempTaps))
                {
                    amplifier.InvokeCommand(new SetPreOutEqCustomFilter(Taps.EditableState.AsArray()), m_InvokeDelay);
                }
            }
            finally
            {
                lock (m_LoadingSyncRoot)
                {
                    m_TempTaps = null;
                }
            }

            return true;
        }

        /// <summary>
        /// The device accepted a pre-output custom filter command: the change has landed.
        /// </summary>
        internal bool _ReportAcceptOperationHandler(ReportAccept operation)
        {
            if (operation.Command is SetPreOutEqCustomFilter)
            {
                SetIsUpdating(false);
                return true;
            }

            return false;
        }

        protected override void OnLinkDown()
        {
            Locking.InvalidateRemoteState();
            Enable.InvalidateRemoteState();
            SetIsUpdating(false);

            lock (m_LoadingSyncRoot)
            {
                m_TempTaps = null;
            }
        }

        protected override void OnRealignRemoteStateFromEditableState()
        {
            Enable.UpdateRemoteState(Enable.EditableState);
            Locking.UpdateRemoteState(Locking.EditableState);
        }

        protected override IFilterCoefficients ComputeCoefficients()
        {
            return CustomFIR.GetCoefficients(Taps.EditableState.AsArray(), SampleRate.EditableState);
        }

        public override CacheKey GetCacheKey()
        {
            return new CacheKey(Taps.EditableState, SampleRate.EditableState);
        }

        public override void Reset()
        {
            Enable.EditableState = Enable.StateDetails.Default;
            Taps.EditableState = Taps.StateDetails.Default;
        }

        #region Status

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);
            status.Registry["Enable"] = Enable.EditableState;
            status.Registry["SampleRate"] = (uint)SampleRate.EditableState;
            status.Registry["Taps"] = Taps.EditableState.ToArray();
            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            if (status.Registry.TryGetValue("SampleRate", out var sampleRate) && sampleRate is uint rate)
            {
                SampleRate.EditableState = (SamplingRate)rate;
            }

            if (status.Registry.TryGetValue("Taps", out var taps) && taps is double[] values)
            {
                Taps.EditableState = values;
            }

            if (status.Registry.TryGetValue("Enable", out var enable) && enable is bool enabled)
            {
                Enable.EditableState = enabled;
            }
        }

        #endregion
    }
}
