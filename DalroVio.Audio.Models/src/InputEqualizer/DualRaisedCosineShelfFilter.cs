/*
 * Models one dual raised-cosine shelf in the input equalizer as eight editable components: an
 * enable flag, a shelf type, and a frequency, gain and slope for each of two sections, A and B.
 * InitializeComponents must run before the other members, because it builds every component from
 * state details held by the owning Equalizer and wires up their change events. Any change to a
 * frequency, gain, slope or the type invalidates the filter and makes the six numeric components
 * re-evaluate their editable state. A pending type change swaps the state details of GainA and
 * SlopeA. The current values feed coefficient computation, the cache key, a CRC, status
 * round-trips and syncing from another filter.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using DalroVio.Mathematics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace DalroVio.Audio.Models.InputEqualizer
{
    /// <summary>
    /// Represent a DualRaisedCosineShelfFilter.
    /// </summary>
    public class DualRaisedCosineShelfFilter : InputEqualizerEditableFilter, IDualRaisedCosineShelfFilter
    {
        #region Properties
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<DualRaisedCosineShelfType> IDualRaisedCosineShelfFilter.Type => Type;
    
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<bool> IDualRaisedCosineShelfFilter.Enable => Enable;
    
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyA => FrequencyA;
    
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainA => GainA;
    
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeA => SlopeA;
    
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyB => FrequencyB;
    
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainB => GainB;
    
        /// <summary>[Implementation of <see cref="IDualRaisedCosineShelfFilter"/>.]</summary>
        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeB => SlopeB;

        /// <summary>
        /// Refers to the enabled filter.
        /// </summary>
        public EditableComponent<bool> Enable { get; private set; }

        /// <summary>
        /// Refers to the type of filter.
        /// </summary>
        public EditableComponent<DualRaisedCosineShelfType> Type { get; private set; }

        /// <summary>
        /// Refers to the frequency of filter A.
        /// </summary>
        public EditableComponent<double> FrequencyA { get; private set; }

        /// <summary>
        /// Refers to the gain of filter A.
        /// </summary>
        public EditableComponent<double> GainA { get; private set; }

        /// <summary>
        /// Refers to the slope of filter A.
        /// </summary>
        public EditableComponent<double> SlopeA { get; private set; }

        /// <summary>
        /// Refers to the frequency of filter B.
        /// </summary>
        public EditableComponent<double> FrequencyB { get; private set; }

        /// <summary>
        /// Refers to the gain of filter B.
        /// </summary>
        public EditableComponent<double> GainB { get; private set; }

        /// <summary>
        /// Refers to the slope of filter B.
        /// </summary>
        public EditableComponent<double> SlopeB { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of the <see cref="DualRaisedCosineShelfFilter"/>.
        /// </summary>
        /// <param name="id">The location in the Equalizer.</param>
        public DualRaisedCosineShelfFilter(uint id)
            : base(id)
        { }
        #endregion

        #region Filter members
        /// <summary>[Override from <see cref="IFilter" />]</summary>
        public override bool IsEnabled
        {
            // Reports enabled while Enable has not yet been created by InitializeComponents, and
            // the setter does nothing until then.
            get => Enable?.EditableState ?? true;
            set
            {
                if (Enable != null)
                {
                    Enable.EditableState = value;
                }
            }
        }

        /// <summary>[Override from <see cref="InputEqualizerEditableFilter"/>]</summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            // Each component takes its range and default from the state details the owning
            // Equalizer returns for its descriptor, so Layer.Equalizer must be an Equalizer or the
            // cast throws. The base initialization runs before any of these components are built.
            Enable = new EditableComponent<bool>(this,
                ((Equalizer)Layer.Equalizer).GetStateDetails<BooleanStateDetails>(DualRaisedCosineShelfEnableStateDescriptor.Instance));
            FrequencyA = new EditableComponent<double>(this,
                ((Equalizer)Layer.Equalizer)
                    .GetStateDetails<NumericalChangeableStateDetails>(DualRaisedCosineShelfFrequencyAStateDescriptor.Instance));
            FrequencyB = new EditableComponent<double>(this,
                ((Equalizer)Layer.Equalizer)
                    .GetStateDetails<NumericalChangeableStateDetails>(DualRaisedCosineShelfFrequencyBStateDescriptor.Instance));
            GainA = new EditableComponent<double>(this,
                ((Equalizer)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(DualRaisedCosineShelfGainAStateDescriptor.Instance));
            GainB = new EditableComponent<double>(this,
                ((Equalizer)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(DualRaisedCosineShelfGainBStateDescriptor.Instance));
            Type = new EditableComponent<DualRaisedCosineShelfType>(this,
                ((Equalizer)Layer.Equalizer).GetStateDetails<EnumerableStateDetails<DualRaisedCosineShelfType>>(DualRaisedCosineShelfTypeStateDescriptor.Instance));
            SlopeA = new EditableComponent<double>(this,
                ((Equalizer)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(DualRaisedCosineShelfSlopeAStateDescriptor.Instance));
            SlopeB = new EditableComponent<double>(this,
                ((Equalizer)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(DualRaisedCosineShelfSlopeBStateDescriptor.Instance));

            // Disabling the filter switches the frequency response generator to flat samples, and
            // enabling it switches back. The casts assume FrequencyResponseGenerator is an
            // EditableFilterFrequencyResponseGenerator and that the event args carry bool values.
            // IsEnabled is then raised so that listeners on the filter see the change.
            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                var args = ((DalroVio.ComponentModel.PropertyChangedEventArgs<bool>) e);
                ((EditableFilterFrequencyResponseGenerator) FrequencyResponseGenerator).UseFlatSamples = !args.NewValue;
                OnPropertyChanged(nameof(IsEnabled));
            });

            // Each numeric section gets two handlers. InvalidateOnParameterChanged drops the
            // filter's computed state, and OnPropertyChanged makes the six numeric components
            // re-evaluate their editable state once EditableState has changed.
            FrequencyA.PropertyChanged += InvalidateOnParameterChanged;
            FrequencyB.PropertyChanged += InvalidateOnParameterChanged;

            FrequencyA.PropertyChanged += OnPropertyChanged;
            FrequencyB.PropertyChanged += OnPropertyChanged;

            GainA.PropertyChanged += InvalidateOnParameterChanged;
            GainB.PropertyChanged += InvalidateOnParameterChanged;
            
            GainA.PropertyChanged += OnPropertyChanged;
            GainB.PropertyChanged += OnPropertyChanged;

            Type.PropertyChanged += InvalidateOnParameterChanged;
            // Type alone also listens to PropertyChanging, so GainA and SlopeA get state details
            // that match the incoming type, which is read from NewValue.
            Type.PropertyChanging += OnTypePropertyChanging;
            
            // Type's PropertyChanged handlers invalidate and re-evaluate in the same way as the
            // numeric sections.
            Type.PropertyChanged += OnPropertyChanged;
            
            SlopeA.PropertyChanged += InvalidateOnParameterChanged;
            SlopeB.PropertyChanged += InvalidateOnParameterChanged;

            SlopeA.PropertyChanged += OnPropertyChanged;
            SlopeB.PropertyChanged += OnPropertyChanged;
            
        }

        /// <summary>
        /// Computes the CRC of the filter parameters.
        /// </summary>
        public ushort ComputeCRC()
        {
            // Writes the current values into a buffer in a fixed order and hashes it with CRC16
            // seeded with 0. Type goes out as a uint and each numeric value is cast to float, so
            // differences smaller than float precision leave the CRC unchanged.
            using var stream = new MemoryStream();
            stream.Write((uint) Type.EditableState);
            // A constant zero word sits between the type and the numeric values.
            stream.Write((uint) 0);
            stream.Write((float) FrequencyA.EditableState);
            stream.Write((float) GainA.EditableState);
            stream.Write((float) SlopeA.EditableState);
            stream.Write((float) FrequencyB.EditableState);
            stream.Write((float) GainB.EditableState);
            stream.Write((float) SlopeB.EditableState);
            // The | operator binds tighter than ?:, so this writes 3 when the filter is enabled
            // and 1 when it is disabled.
            stream.Write(Enable.EditableState ? 1u << 1 | 1u << 0 : 0x01 << 0);
            return CRC16.Compute(0,
                stream.ToArray());
        }
        #endregion
        
        #region Protected

        /// <summary>[Override from <see cref="Filter"/>]</summary>
        protected override IEnumerable<DalroVio.Entities.Components.IComponent> GetComponents()
        {
            // Yields all eight components, each exactly once.
            yield return Enable;
            yield return FrequencyA;
            yield return FrequencyB;
            yield return GainA;
            yield return GainB;
            yield return Type;
            yield return SlopeA;
            yield return SlopeB;
        }

        /// <summary>[Override from <see cref="IFilter" />]</summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            // Coefficients depend only on the current editable states. The argument order is type,
            // both frequencies, both gains, then both slopes, which differs from the order the
            // properties are declared in.
            return DualRaisedCosineShelf.GetCoefficients(Type.EditableState, FrequencyA.EditableState, FrequencyB.EditableState,
                GainA.EditableState, GainB.EditableState,SlopeA.EditableState, SlopeB.EditableState);
        }
        #endregion
        /// <summary>
        /// Equal when the other is a dual raised-cosine shelf filter with the same eight editable
        /// values.
        /// </summary>
        protected override bool InnerIsProcessingEqual(IFilter otherFilter)
        {
            // Any IDualRaisedCosineShelfFilter qualifies, not only this class. Doubles are
            // compared for exact equality, so values that differ only by rounding count as
            // different.
            if (!(otherFilter is IDualRaisedCosineShelfFilter filter))
            {
                return false;
            }
            return Enable.EditableState == filter.Enable.EditableState
                   && FrequencyA.EditableState == filter.FrequencyA.EditableState
                   && FrequencyB.EditableState == filter.FrequencyB.EditableState
                   && SlopeA.EditableState == filter.SlopeA.EditableState
                   && SlopeB.EditableState == filter.SlopeB.EditableState
                   && GainA.EditableState == filter.GainA.EditableState
                   && GainB.EditableState == filter.GainB.EditableState
                   && Type.EditableState == filter.Type.EditableState;
        }

        /// <summary>
        /// Copies the eight editable values from another dual raised-cosine shelf filter; type is
        /// set last, so its change handlers see the synced gain and slope. Other filters are ignored.
        /// </summary>
        protected override void InnerSync(IFilter basedOn)
        {
            if (!(basedOn is IDualRaisedCosineShelfFilter filter))
            {
                return;
            }
            // Each assignment fires that component's handlers, so one sync invalidates the filter
            // and re-evaluates the numeric components several times.
            Enable.EditableState = filter.Enable.EditableState;
            FrequencyA.EditableState = filter.FrequencyA.EditableState;
            FrequencyB.EditableState = filter.FrequencyB.EditableState;
            SlopeA.EditableState = filter.SlopeA.EditableState;
            SlopeB.EditableState = filter.SlopeB.EditableState;
            GainA.EditableState = filter.GainA.EditableState;
            GainB.EditableState = filter.GainB.EditableState;
            Type.EditableState = filter.Type.EditableState;
        }

        #region ICacheable Members
        /// <summary>[Override from <see cref="ICacheable" />]</summary>
        public override CacheKey GetCacheKey() => new CacheKey(Type.EditableState, FrequencyA.EditableState, FrequencyB.EditableState,
            GainA.EditableState, GainB.EditableState,SlopeA.EditableState, SlopeB.EditableState);
        #endregion

        #region IStatus Members
        /// <summary>[Override from <see cref="IStatusAware" />]</summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            // Type is stored as a uint and the other values with their own types. SetStatus
            // unboxes these with exactly these types, so a registry built elsewhere must hold a
            // boxed uint, doubles and a bool, or the casts throw InvalidCastException.
            return new BaseStatus
            {
                Id = StatusHelper.GetContainerFullName(this),
                Registry =
                {                    
                    ["Type"] = (uint)Type.EditableState,
                    ["FrequencyA"] = FrequencyA.EditableState,
                    ["FrequencyB"] = FrequencyB.EditableState,
                    ["GainA"] = GainA.EditableState,
                    ["GainB"] = GainB.EditableState,
                    ["SlopeA"] = SlopeA.EditableState,
                    ["SlopeB"] = SlopeB.EditableState,
                    ["Enable"] = Enable.EditableState

                }
            };
        }

        /// <summary>[Override from <see cref="IStatusAware" />]</summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            // A null status leaves the filter unchanged.
            if (status == null)
            {
                return;
            }

            // A byte array under "buf" takes precedence over the named entries. If "buf" exists
            // but holds anything other than a byte array, nothing is applied.
            if (status.Registry.TryGetValue("buf", out var bufferObject))
            {
                if (bufferObject is byte[] buffer)
                {
                    using var reader = new SerializationReader(buffer);
                    DualRaisedCosineShelfType type;
                    double frequencyA;
                    double frequencyB;
                    double gainA;
                    double gainB;
                    double slopeA;
                    double slopeB;
                    bool enable;
                    // A leading byte of 1 selects the layout with the type first and enable last.
                    // Any other value is the enable flag of the layout with enable first and the
                    // type last.
                    var version = reader.ReadByte();
                    // Example: a first byte of 1 is followed by the type, six doubles and a bool.
                    if (version == 1)
                    {
                        type = (DualRaisedCosineShelfType)reader.ReadUInt32();
                        frequencyA = reader.ReadDouble();
                        frequencyB = reader.ReadDouble();
                        gainA = reader.ReadDouble();
                        gainB = reader.ReadDouble();
                        slopeA = reader.ReadDouble();
                        slopeB = reader.ReadDouble();
                        enable = reader.ReadBoolean();
                    }
                    else
                    {
                        // Example: a first byte of 0 gives enable false and a first byte of 2
                        // gives enable true, in both cases followed by six doubles and then the
                        // type.
                        enable = version != 0;
                        frequencyA = reader.ReadDouble();
                        frequencyB = reader.ReadDouble();
                        gainA = reader.ReadDouble();
                        gainB = reader.ReadDouble();
                        slopeA = reader.ReadDouble();
                        slopeB = reader.ReadDouble();
                        type = (DualRaisedCosineShelfType)reader.ReadUInt32();
                    }
                    // Both layouts end here, so the type is always applied first, wherever it sat
                    // in the buffer.
                    SetFilterState(type, frequencyA, frequencyB, gainA, gainB, slopeA, slopeB, enable);
                }
            }
            else
            {
                // Without "buf", all eight named entries are read and unboxed with the exact types
                // GetStatus writes.
                var type = (DualRaisedCosineShelfType) (uint) status.Registry["Type"];
                var frequencyA = (double) status.Registry["FrequencyA"];
                var frequencyB = (double) status.Registry["FrequencyB"];
                var gainA = (double) status.Registry["GainA"];
                var gainB = (double) status.Registry["GainB"];
                var slopeA = (double) status.Registry["SlopeA"];
                var slopeB = (double) status.Registry["SlopeB"];
                var enable = (bool) status.Registry["Enable"];
                SetFilterState(type, frequencyA, frequencyB, gainA, gainB, slopeA, slopeB, enable);
            }
            
        }
        #endregion

        #region Updater
        /// <summary>
        /// Helper method which allow to set the filter type, frequencies, gains, slopes and enable state.
        /// </summary>
        /// <param name="type">The type of filter to set.</param>
        /// <param name="frequencyA">The frequency of filter A to set.</param>
        /// <param name="frequencyB">The frequency of filter B to set.</param>
        /// <param name="gainA">The gain of filter A to set.</param>
        /// <param name="gainB">The gain of filter B to set.</param>
        /// <param name="slopeA">The slope of filter A to set.</param>
        /// <param name="slopeB">The slope of filter B to set.</param>
        /// <param name="enable">The value of enabling the current filter.</param>
        public void SetFilterState(DualRaisedCosineShelfType type, double frequencyA, double frequencyB,
            double gainA, double gainB, double slopeA, double slopeB, bool enable)
        {
            // Type is set first, so its changing handler swaps the GainA and SlopeA details, and
            // for a boundary type forces their values, before the gain and slope passed in
            // overwrite them. Each later assignment again triggers invalidation and re-evaluation,
            // and Enable is applied last.
            Type.EditableState = type;
            FrequencyA.EditableState = frequencyA;
            FrequencyB.EditableState = frequencyB;
            GainA.EditableState = gainA;
            GainB.EditableState = gainB;
            SlopeA.EditableState = slopeA;
            SlopeB.EditableState = slopeB;
            Enable.EditableState = enable;
        }
        #endregion

        #region StateValidation
        /// <summary>
        /// Tells every dependent state to determine its editable state.
        /// </summary>
        protected void ReEvaluateEditableStates()
        {
            // Only the six numeric components are re-evaluated, while Type and Enable are left as
            // they are. This runs after every EditableState change of a frequency, gain, slope or
            // the type.
            FrequencyA.ReEvaluateEditableState();
            FrequencyB.ReEvaluateEditableState();
            GainA.ReEvaluateEditableState();
            GainB.ReEvaluateEditableState();
            SlopeA.ReEvaluateEditableState();
            SlopeB.ReEvaluateEditableState();
        }

        private void OnTypePropertyChanging(object? sender, PropertyChangingEventArgs e)
        {
            // Only changes to EditableState matter, and other property notifications on Type are
            // ignored.
            if (e.PropertyName.Equals(nameof(EditableComponent<double>.EditableState)))
            {
                var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<DualRaisedCosineShelfType>)e;
                // Both boundary types give GainA the boundary gain range and SlopeA a fixed set of
                // slope choices. The low boundary then sets GainA to that range's maximum and the
                // high boundary sets it to the minimum, and in both cases SlopeA takes the set's
                // default.
                if (args.NewValue == DualRaisedCosineShelfType.LowBoundaryShelfFilter ||
                    args.NewValue == DualRaisedCosineShelfType.HighBoundaryShelfFilter)
                {
                    GainA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(
                        DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance));
                    if (args.NewValue == DualRaisedCosineShelfType.LowBoundaryShelfFilter)
                    {
                        SlopeA.UpdateStateDetails(
                            ((Equalizer)Layer.Equalizer).GetStateDetails<EnumerableStateDetails<double>>(
                                DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance));
                        // These casts assume the details just assigned implement
                        // IRangedStateDetails<double> and are EnumerableStateDetails<double>.
                        GainA.EditableState = ((IRangedStateDetails<double>)GainA.StateDetails).Maximum;
                        SlopeA.EditableState = ((EnumerableStateDetails<double>)SlopeA.StateDetails).Default;         
                    }
                    else
                    {
                        SlopeA.UpdateStateDetails(
                            ((Equalizer)Layer.Equalizer).GetStateDetails<EnumerableStateDetails<double>>(
                                DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance));
                        GainA.EditableState = ((IRangedStateDetails<double>)GainA.StateDetails).Minimum;
                        SlopeA.EditableState = ((EnumerableStateDetails<double>)SlopeA.StateDetails).Default;
                    }
                }
                else
                {
                    // Any other type restores the regular GainA and SlopeA details, but does not
                    // reset their current values here, so a gain or slope forced by a boundary
                    // type stays until something else sets it.
                    GainA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(
                        DualRaisedCosineShelfGainAStateDescriptor.Instance));
                    SlopeA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(
                        DualRaisedCosineShelfSlopeAStateDescriptor.Instance));
                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is checked so that notifications about other properties of a
            // component do not trigger re-evaluation.
            if (e.PropertyName.Equals(nameof(EditableComponent<double>.EditableState)))
            {
                ReEvaluateEditableStates();
            }
        }

        /// <summary>
        /// Restore all components default value as their editable state.
        /// </summary>
        public override void Reset()
        {
            // The null checks let Reset run before InitializeComponents without throwing. Type is
            // reset before the slopes and gains, so SlopeA and GainA read their defaults from the
            // details chosen for the default type, and those defaults replace any value the type
            // change forced.
            if (FrequencyA != null && FrequencyA.StateDetails != null)
            {
                FrequencyA.EditableState = FrequencyA.StateDetails.Default;
            }
            if (FrequencyB != null && FrequencyB.StateDetails != null)
            {
                FrequencyB.EditableState = FrequencyB.StateDetails.Default;
            }
            if (Type != null && Type.StateDetails != null)
            {
                Type.EditableState = Type.StateDetails.Default;
            }
            if (SlopeA != null && SlopeA.StateDetails != null)
            {
                SlopeA.EditableState = SlopeA.StateDetails.Default;
            }
            if (SlopeB != null && SlopeB.StateDetails != null)
            {
                SlopeB.EditableState = SlopeB.StateDetails.Default;
            }
            if (GainA != null && GainA.StateDetails != null)
            {
                GainA.EditableState = GainA.StateDetails.Default;
            }
            if (GainB != null && GainB.StateDetails != null)
            {
                GainB.EditableState = GainB.StateDetails.Default;
            }
            if (Enable != null && Enable.StateDetails != null)
            {
                Enable.EditableState = Enable.StateDetails.Default;
            }
        }
        #endregion
    }
}
