/*
 * Models a dual raised-cosine shelf equalizer filter as eight editable components: enable, type,
 * and a frequency, gain and slope for each of bands A and B. InitializeComponents builds each
 * component from state details looked up through Layer.Equalizer, then wires change handlers.
 * Edits to type, frequency, gain or slope call InvalidateCoefficients and re-evaluate the six
 * numeric components, while enable toggles flat samples on the response generator.
 * ComputeCoefficients and GetCacheKey read the same seven values in the same order. GetStatus and
 * SetStatus round-trip state through a versioned byte buffer, and ComputeCRC packs a separate
 * float layout into a 16-bit checksum.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    public class DualRaisedCosineShelfFilter : InputEqualizerEditableFilter, IDualRaisedCosineShelfFilter
    {
        #region Protected Members

        /// <summary>
        /// Lazily yields all eight components. Each property is null until InitializeComponents
        /// assigns it, so iterating before then yields nulls.
        /// </summary>
        protected override IEnumerable<Entities.Components.IComponent> GetComponents()
        {
            yield return Enable;
            yield return FrequencyA;
            yield return FrequencyB;
            yield return GainA;
            yield return GainB;
            yield return Type;
            yield return SlopeA;
            yield return SlopeB;
        }

        /// <summary>
        /// Argument order (type, fa, fb, ga, gb, sa, sb) must match the helper's parameter order,
        /// since all six doubles share one type and a swap would still compile.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return Common.Equalizers.Filters.Helpers.DualRaisedCosineShelf.GetCoefficients(Type.EditableState, FrequencyA.EditableState, FrequencyB.EditableState, GainA.EditableState, GainB.EditableState, SlopeA.EditableState, SlopeB.EditableState);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Built from the same seven values as ComputeCoefficients. Enable is left out, so toggling
        /// enable alone yields an equal key.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(Type.EditableState, FrequencyA.EditableState, FrequencyB.EditableState, GainA.EditableState, GainB.EditableState, SlopeA.EditableState, SlopeB.EditableState);
        }

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = new BaseStatus();

            using (var writer = new FastSerialization.SerializationWriter())
            {
                // Leading version byte 1 tells SetStatus to use the layout written below: type as
                // uint, six doubles, then enable last.
                writer.Write((byte)1);
                writer.Write((uint)Type.EditableState);
                writer.Write(FrequencyA.EditableState);
                writer.Write(FrequencyB.EditableState);
                writer.Write(GainA.EditableState);
                writer.Write(GainB.EditableState);
                writer.Write(SlopeA.EditableState);
                writer.Write(SlopeB.EditableState);
                writer.Write(Enable.EditableState);
                status.Id = StatusHelper.GetContainerFullName(this);
                // Stored under "buf", the only key SetStatus reads.
                status.Registry.Add("buf", (byte[])writer.ToArray());
            }
            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            object val;
            // Returns without change on a null status, a missing "buf" entry, or a value that is
            // not a byte array.
            if (status == null || (!status.Registry.TryGetValue("buf", out val))) return;
            var buffer = val as byte[];
            if (buffer == null) return;
            using (var reader = new FastSerialization.SerializationReader(buffer))
            {
                var version = reader.ReadByte();
                // Only a first byte of exactly 1 selects the current layout. Any other first byte
                // is read as the older layout.
                if (version == 1)
                {
                    var type = (DualRaisedCosineShelfType)reader.ReadUInt32();
                    var fa = reader.ReadDouble();
                    var fb = reader.ReadDouble();
                    var ga = reader.ReadDouble();
                    var gb = reader.ReadDouble();
                    var sa = reader.ReadDouble();
                    var sb = reader.ReadDouble();
                    var en = reader.ReadBoolean();
                    SetFilterState(type, fa, fb, ga, gb, sa, sb, en);
                }
                else
                {
                    // Previous Version compatibility
                    var en = version != 0;
                    var fa = reader.ReadDouble();
                    var fb = reader.ReadDouble();
                    var ga = reader.ReadDouble();
                    var gb = reader.ReadDouble();
                    var sa = reader.ReadDouble();
                    var sb = reader.ReadDouble();
                    // The older layout stores the type after the six doubles rather than before
                    // them.
                    var type = (DualRaisedCosineShelfType)reader.ReadUInt32();
                    SetFilterState(type, fa, fb, ga, gb, sa, sb, en);
                }

            }
        }

        /// <summary>
        /// Type is written first. If the Type change raises PropertyChanging, a boundary type makes
        /// OnTypePropertyChanging overwrite GainA and SlopeA. Because gainA and slopeA are assigned
        /// after that, the caller's values replace the pinned ones.
        /// </summary>
        public void SetFilterState(DualRaisedCosineShelfType type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB, bool enable)
        {
            this.Type.EditableState = type;
            this.FrequencyA.EditableState = frequencyA;
            this.FrequencyB.EditableState = frequencyB;
            this.GainA.EditableState = gainA;
            this.GainB.EditableState = gainB;
            this.SlopeA.EditableState = slopeA;
            this.SlopeB.EditableState = slopeB;
            this.Enable.EditableState = enable;
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Explicit interface members hand out the same component instances as the public
        /// properties, typed as IEditableComponent.
        /// </summary>
        IEditableComponent<DualRaisedCosineShelfType> IDualRaisedCosineShelfFilter.Type
        {
            get { return this.Type; }
        }

        IEditableComponent<bool> IDualRaisedCosineShelfFilter.Enable
        {
            get { return this.Enable; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyA
        {
            get { return this.FrequencyA; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainA
        {
            get { return this.GainA; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeA
        {
            get { return this.SlopeA; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyB
        {
            get { return this.FrequencyB; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainB
        {
            get { return this.GainB; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeB
        {
            get { return this.SlopeB; }
        }
        #endregion

        #region Auto Properties

        #region Enable

        /// <summary>
        /// Setters are private and are assigned only in InitializeComponents.
        /// </summary>
        public EditableComponent<bool> Enable { get; private set; }

        #endregion

        #region Type
        public EditableComponent<DualRaisedCosineShelfType> Type { get; private set; }
        #endregion

        #region FrequencyA
        public EditableComponent<double> FrequencyA { get; private set; }
        #endregion

        #region GainA
        public EditableComponent<double> GainA { get; private set; }
        #endregion

        #region SlopeA
        public EditableComponent<double> SlopeA { get; private set; }
        #endregion

        #region FrequencyB
        public EditableComponent<double> FrequencyB { get; private set; }
        #endregion

        #region GainB
        public EditableComponent<double> GainB { get; private set; }
        #endregion

        #region SlopeB
        public EditableComponent<double> SlopeB { get; private set; }
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Only passes the id to the base. The component properties stay null until
        /// InitializeComponents runs.
        /// </summary>
        public DualRaisedCosineShelfFilter(uint id) : base(id) { }
        #endregion

        #region Protected Methods
        protected override void InitializeComponents()
        {
            // Base initialization runs before this filter's components are created.
            base.InitializeComponents();

            // Each component gets details from Layer.Equalizer, looked up by a descriptor
            // singleton. Enable uses boolean details, Type uses enumerable details, and the six
            // others use numerical details.
            Enable = new EditableComponent<bool>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.BooleanStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfEnableStateDescriptor.Instance));
            FrequencyA = new EditableComponent<double>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfFrequencyAStateDescriptor.Instance));
            FrequencyB = new EditableComponent<double>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfFrequencyBStateDescriptor.Instance));
            GainA = new EditableComponent<double>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfGainAStateDescriptor.Instance));
            GainB = new EditableComponent<double>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfGainBStateDescriptor.Instance));
            Type = new EditableComponent<DualRaisedCosineShelfType>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.EnumerableStateDetails<DualRaisedCosineShelfType>>(Models.Components.Descriptors.DualRaisedCosineShelfTypeStateDescriptor.Instance));
            SlopeA = new EditableComponent<double>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfSlopeAStateDescriptor.Instance));
            SlopeB = new EditableComponent<double>(this, Layer.Equalizer.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfSlopeBStateDescriptor.Instance));

            
            
            // Stores the inverse of the new enable value. Enabling sets UseFlatSamples to false
            // and disabling sets it to true. The cast throws InvalidCastException if the generator
            // is not an EditableFilterFrequencyResponseGenerator.
            Enable .ExecuteOnEditableStateChanged((s, e) => ((Common.Equalizers.PointGenerators.EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !((ComponentModel.PropertyChangedEventArgs<bool>)e).NewValue);
            // Frequency, gain, slope and type components each register two reactions. An
            // editable-state callback invalidates coefficients, and a PropertyChanged handler
            // calls OnPropertyChanged to re-evaluate the numeric components.
            FrequencyA.ExecuteOnEditableStateChanged((s,e) => InvalidateCoefficients());
            FrequencyB.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            FrequencyA.PropertyChanged += OnPropertyChanged;
            FrequencyB.PropertyChanged += OnPropertyChanged;
            GainA.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            GainB.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            GainA.PropertyChanged += OnPropertyChanged;
            GainB.PropertyChanged += OnPropertyChanged;
            Type.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            // Type alone also handles PropertyChanging, so GainA and SlopeA details are swapped
            // before the new type value is stored.
            Type.PropertyChanging += OnTypePropertyChanging;
            Type.PropertyChanged += OnPropertyChanged;
            SlopeA.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            SlopeB.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            SlopeA.PropertyChanged += OnPropertyChanged;
            SlopeB.PropertyChanged += OnPropertyChanged;
        }

        public ushort ComputeCRC()
        {
            // Packs a fixed layout: type, an int 0, band A frequency, gain and slope, then the
            // same for band B, then enable. The doubles are narrowed to float, so differences
            // smaller than float precision leave the checksum unchanged.
            using (var data = new MemoryStream())
            {
                data.Write((uint)Type.EditableState);
                data.Write((int)0);
                data.Write((float)FrequencyA.EditableState);
                data.Write((float)GainA.EditableState);
                data.Write((float)SlopeA.EditableState);
                data.Write((float)FrequencyB.EditableState);
                data.Write((float)GainB.EditableState);
                data.Write((float)SlopeB.EditableState);
                // Enable is encoded as the int 3 when enabled and 1 when disabled.
                data.Write(Enable.EditableState ? 3 : 1);

                // The CRC16 is computed with a starting value of 0 over the whole packed buffer.
                return Mathematics.CRC16.Compute(0, data.ToArray());
            }
        }

        /// <summary>
        /// Covers the six numeric components only. Type and Enable are not re-evaluated here.
        /// </summary>
        protected void ReEvaluateEditableStates()
        {
            FrequencyA.ReEvaluateEditableState();
            FrequencyB.ReEvaluateEditableState();
            GainA.ReEvaluateEditableState();
            GainB.ReEvaluateEditableState();
            SlopeA.ReEvaluateEditableState();
            SlopeB.ReEvaluateEditableState();
        }

        #endregion

        #region Private Methods

        private void OnTypePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Reacts only to changes of EditableState. Any type other than the two boundary types
            // makes this handler do nothing.
            if (e.PropertyName.Equals("EditableState"))
            {
                var args = (ComponentModel.PropertyChangingEventArgs<DualRaisedCosineShelfType>)e;

                // Both boundary types replace GainA's details with the boundary gain descriptor's
                // details.
                if(args.NewValue == DualRaisedCosineShelfType.BoundaryLowAGain || args.NewValue == DualRaisedCosineShelfType.BoundaryLowADamping)
                {
                    GainA.UpdateStateDetails(Layer.Equalizer.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails>(Models.Components.Descriptors.DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance));

                    // BoundaryLowAGain takes the low-slope options and pins GainA to the new
                    // maximum. BoundaryLowADamping takes the high-slope options and pins GainA to
                    // the new minimum. Both reset SlopeA to its new default.
                    if (args.NewValue == DualRaisedCosineShelfType.BoundaryLowAGain)
                    {
                        SlopeA.UpdateStateDetails(Layer.Equalizer.GetStateDetails<Audio.Components.Details.EnumerableStateDetails<double>>(Models.Components.Descriptors.DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance));
                        // Casts to NumericalChangeableStateDetails to read Maximum, relying on the
                        // details just installed for GainA.
                        GainA.EditableState = ((Audio.Components.Details.NumericalChangeableStateDetails)GainA.StateDetails).Maximum;
                        SlopeA.EditableState = SlopeA.StateDetails.Default;
                    }
                    else
                    {
                        SlopeA.UpdateStateDetails(Layer.Equalizer.GetStateDetails<Audio.Components.Details.EnumerableStateDetails<double>>(Models.Components.Descriptors.DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance));
                        GainA.EditableState = ((Audio.Components.Details.NumericalChangeableStateDetails)GainA.StateDetails).Minimum;
                        SlopeA.EditableState = SlopeA.StateDetails.Default;
                    }

                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each EditableState change on any wired component re-evaluates all six numeric
            // components, not just the one that changed.
            if (e.PropertyName.Equals("EditableState"))
            {
                ReEvaluateEditableStates();
            }
        }

        #endregion

        #region IFilter Members

        public override void Reset()
        {
            // Each reset is skipped when the component or its details are null. Type is reset
            // before SlopeA and GainA. If the default type is a boundary type, the handler's
            // pinned values are then replaced by the defaults of the newly swapped details.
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

        public override void Disable()
        {
            // Only turns Enable off, keeping all other values. Through the enable callback this
            // also switches the response generator to flat samples.
            if (Enable != null)
            {
                Enable.EditableState = false;
            }
        }
        #endregion
    }
}
