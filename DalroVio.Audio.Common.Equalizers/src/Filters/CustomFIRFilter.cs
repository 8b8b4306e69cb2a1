using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Mathematics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using static DalroVio.Audio.Common.Equalizers.Filters.Helpers.CustomFIR;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// Editable FIR filter block whose sample rate, coefficients and coefficient count are pushed
    /// to the device as commands addressed by this block's path.
    /// </summary>
    public partial class CustomFIRFilter : EditableFilter, ICustomFirFilter, ISupportDynamicTapsNumber, IProvideCustomFirLimitations
    {
        #region Fields

        /// <summary>
        /// Holds coefficients waiting to be applied; null means nothing is pending, and both
        /// _ForceSynchronizeFromCachedRemote and _ClearSynchronizeCache leave it null.
        /// </summary>
        private double[] m_pendingTaps;

        #endregion

        #region Properties

        public enum StateDetailsEnum
        {
            SampleRate,
            Taps,
            TapsNumber,

            // Armonia.Workspace's source-channel entity's name for the sample rate.
            SamplingRate = SampleRate,
        }

        /// <summary>
        /// When true, SetStatus cuts incoming coefficients and count down to the length of the
        /// default coefficient set before the base class applies them.
        /// </summary>
        public bool DiscardExtraTapsOverMaximum { get; set; }

        /// <summary>
        /// Import limits the device puts on custom FIR files (read by CustomFirHelper when taps are
        /// imported): a maximum number of taps and a fixed sample rate. Off until the device sets them.
        /// </summary>
        public bool LimitImportableTaps { get; set; }

        public int MaximumImportableTaps { get; set; }

        public bool ForceSampleRate { get; set; }

        public SamplingRate ForcedSampleRate { get; set; }

        /// <summary>
        /// Gets the sample rate.
        /// </summary>
        IEditableComponent<SamplingRate> ICustomFirFilter.SampleRate
        {
            get { return SampleRate; }
        }

        /// <summary>
        /// Gets the filter taps.
        /// </summary>
        IEditableComponent<IEnumerable<double>> ICustomFirFilter.Taps
        {
            get { return Taps; }
        }

        /// <summary>
        /// Gets the taps.
        /// </summary>
        IEditableComponent<int> ISupportDynamicTapsNumber.TapsNumber
        {
            get { return TapsNumber; }
        }

        /// <summary>
        /// Gets the sample rate.
        /// </summary>
        public RemoteableComponent.WithCommand<SamplingRate> SampleRate { get; set; }

        /// <summary>
        /// Gets the filter taps.
        /// </summary>
        public DoubleArrayWithPrecisionCompare Taps { get; private set; }

        /// <summary>
        /// Gets the taps.
        /// </summary>
        public IntComponent TapsNumber { get; private set; }

        public bool IsAvailable { get; private set; }

        public bool? IsSupported { get; private set; }

        public bool IsUpdating { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DalroVio.Audio.Common.Equalizers.Filters.CustomFIRFilter class.
        /// </summary>
        /// <param name="blockId">The filter block id.</param>
        /// <param name="parent">The parent filter container.</param>
        public CustomFIRFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            IsAvailable = true;
        }

        #endregion Constructor

        #region Methods

        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <summary>
        /// Hides the base GetComponents rather than overriding it, so callers holding a base-typed
        /// reference get only the base list without Enable and SampleRate.
        /// </summary>
        public new IEnumerable<IComponent> GetComponents()
        {
            foreach (var baseComponent in GetBaseComponents())
            {
                yield return baseComponent;
            }

            yield return Enable;
            yield return SampleRate;
        }

        /// <summary>
        /// Returns true only when the value actually changed, so callers can tell whether a
        /// notification was raised.
        /// </summary>
        internal bool _SetIsAvailable(bool value)
        {
            if (IsAvailable == value)
            {
                return false;
            }

            IsAvailable = value;
            OnPropertyChanged("IsAvailable");
            return true;
        }

        private void SetIsUpdating(bool value)
        {
            if (IsUpdating == value)
            {
                return;
            }

            IsUpdating = value;
            OnPropertyChanged("IsUpdating");
        }

        /// <summary>
        /// Each coefficient is narrowed to float before hashing, so values that differ only beyond
        /// float precision give the same checksum. The checksum is chained: each tap's result seeds
        /// the next, so tap order matters and an empty set returns 0.
        /// </summary>
        public UInt16 ComputeTapsCRC()
        {
            UInt16 crc = 0;
            foreach (var tap in Taps.EditableState)
            {
                crc = CRC16.Compute(crc, new float[] { (float)tap });
            }
            return crc;
        }

        public virtual void SampleRateInvokeCommand(DalroVio.Audio.Common.Filters.Enums.SamplingRate value)
        {
            // With only one allowed rate there is nothing to change on the device, so no command
            // is sent.
            if (((EnumerableStateDetails<SamplingRate>)SampleRate.StateDetails).AllowedValues.Count() == 1)
            {
                return;
            }
            InvokeCommand(new SetSampleRate(value, this.GetBlockPath() + ".SamplingRate"));
        }

        public virtual void TapsInvokeCommand(IEnumerable<double> value)
        {
            InvokeCommand(new SetTaps(value, this.GetBlockPath() + "." + "Taps"));
        }

        public virtual void TapsNumberInvokeCommand(Int32 value)
        {
            InvokeCommand(new SetIntValue(value, this.GetBlockPath() + "." + "TapsNumber"));
        }

        /// <summary>
        /// Enabling first resends sample rate, count and coefficients, in that order, so the device
        /// holds the current editable values before the enable command reaches it. Disabling sends
        /// only the enable command.
        /// </summary>
        public override void EnableInvokeCommand(Boolean value)
        {
            if (value)
            {
                SampleRate.InvokeCommand(SampleRate.EditableState);
                TapsNumber.InvokeCommand(TapsNumber.EditableState);
                Taps.InvokeCommand(Taps.EditableState);
            }
            base.InvokeCommand(new SetEnable(value, this.GetBlockPath() + ".Enable"));
        }

        public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
            // A reported count above 2048 is clamped to 2048 both locally and on the device.
            if (TapsNumber.RemoteState > 2048)
            {
                TapsNumber.EditableState = 2048;
                TapsNumber.RequestSynchronize(2048);
            }
        }

        /// <summary>
        /// Trimming happens on the incoming status before base.SetStatus, so the base never sees
        /// more coefficients than the default set holds. For example, with a 512-entry default and
        /// 600 remote taps, the first 512 are kept.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Full)
        {
            if (DiscardExtraTapsOverMaximum && status.Registry.ContainsKey("taps"))
            {
                // The maximum comes from the length of the default coefficient set, not from the
                // 2048 limit used at initialization.
                int maximumTapNumber = Taps.StateDetails.Default.Count();
                if (status.Registry["taps"] is IEnumerable<double>)
                {
                    IEnumerable<double> remoteTaps = (IEnumerable<double>)status.Registry["taps"];
                    int totalRemoteTaps = remoteTaps.Count();
                    if (totalRemoteTaps > maximumTapNumber)
                    {
                        IEnumerable<double> tapsSubInterval = remoteTaps.ToSubEnumerable(0, maximumTapNumber);
                        //remove extra taps
                        if (status.Registry["taps"] is List<double>)
                        {
                            status.Registry["taps"] = tapsSubInterval.ToList();
                        }
                        else
                        {
                            status.Registry["taps"] = tapsSubInterval.ToArray();
                        }
                    }
                }
                // Taken only when the count key exists; the direct int cast assumes the stored
                // value is a boxed int.
                if (status.Registry.ContainsKey("tapsnumber") && (int)status.Registry["tapsnumber"] > maximumTapNumber)
                {
                    status.Registry["tapsnumber"] = maximumTapNumber;
                }
            }
            base.SetStatus(status, operation);
        }

        internal void _InitializationCompleted()
        {
        }

        protected override IFilterCoefficients ComputeCoefficients()
        {
            return CustomFIR.GetCoefficients(Taps.EditableState.AsArray(), SampleRate.EditableState);
        }

        public override CacheKey GetCacheKey()
        {
            return new CacheKey(Taps.EditableState, SampleRate.EditableState);
        }

        /// <summary>
        /// A length mismatch returns true with an empty index list. Otherwise the list holds every
        /// position whose value differs exactly, with no tolerance.
        /// </summary>
        private bool CheckAreTapsDesynchronized(double[] remoteTaps, out List<int> desynchronizedTaps)
        {
            desynchronizedTaps = new List<int>();
            double[] editableTaps = Taps.EditableState.ToArray();
            if (editableTaps.Length != remoteTaps.Length)
            {
                return true;
            }

            for (int i = 0; i < editableTaps.Length; ++i)
            {
                if (editableTaps[i] != remoteTaps[i])
                {
                    desynchronizedTaps.Add(i);
                }
            }
            return desynchronizedTaps.Count > 0;
        }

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

        public override void Reset()
        {
            base.Reset();
            // Null checks let Reset run before the components have been assigned; each one is
            // restored to its declared default.
            if (Taps != null && Taps.StateDetails != null)
            {
                Taps.EditableState = Taps.StateDetails.Default;
            }
            if (SampleRate != null && SampleRate.StateDetails != null)
            {
                SampleRate.EditableState = (SampleRate).StateDetails.Default;
            }
            if (TapsNumber != null && TapsNumber.StateDetails != null)
            {
                TapsNumber.EditableState = TapsNumber.StateDetails.Default;
            }
        }

        protected override void InnerSync(IFilter basedOn)
        {
            var source = (CustomFIRFilter)basedOn;
            SampleRate.EditableState = source.SampleRate.EditableState;
            Enable.EditableState = source.Enable.EditableState;
            TapsNumber.EditableState = source.TapsNumber.EditableState;
            // The coefficients are copied into a new list so this filter does not share the
            // source's collection.
            Taps.EditableState = source.Taps.EditableState.ToList();
        }

        protected override bool InnerIsProcessingEqual(IFilter otherFilter)
        {
            var other = (CustomFIRFilter)otherFilter;
            if (SampleRate.EditableState != other.SampleRate.EditableState)
            {
                return false;
            }
            if (Enable.EditableState != other.Enable.EditableState)
            {
                return false;
            }
            if (TapsNumber.EditableState != other.TapsNumber.EditableState)
            {
                return false;
            }
            // The loop runs over this filter's length only after the two coefficient lists have
            // been checked to have the same length.
            var thisTaps = Taps.EditableState.ToList();
            var otherTaps = other.Taps.EditableState.ToList();
            if (thisTaps.Count != otherTaps.Count)
            {
                return false;
            }
            for (int i = 0; i < thisTaps.Count; ++i)
            {
                if (thisTaps[i] != otherTaps[i])
                {
                    return false;
                }
            }
            return true;
        }

        protected override bool CanCheckProcessingFrom(IFilter filter)
        {
            return filter is CustomFIRFilter;
        }

        protected override bool CanSyncFrom(IFilter filter)
        {
            return filter is CustomFIRFilter;
        }

        #endregion Methods
    }
}
