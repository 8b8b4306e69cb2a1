/*
 * Models an editable two-band raised-cosine shelf equalizer filter whose parameters (type, two
 * frequency/gain/slope sets, flags and enable) are each held in an editable component. Edits to a
 * component's EditableState raise change events: general changes re-evaluate the dependent
 * editable states, while a boundary shelf type with nonzero flags swaps GainA and SlopeA onto
 * boundary-specific state details from the parent equalizer and pins their values. The same
 * editable values feed ComputeCoefficients, GetCacheKey, ComputeCRC, processing-equality checks
 * and sync from another filter. Remote synchronization goes through the per-parameter
 * InvokeCommand methods, RefreshFilter and InvalidateFilter, and handlers are detached on removal
 * and disposal.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Mathematics;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DalroVio.Extensions;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers.Commands;
using StreamExtensions = DalroVio.Extensions.StreamExtensions;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public partial class DualRaisedCosineShelfFilter : EditableFilter, IDualRaisedCosineShelfFilter
    {
        /// <summary>
        /// Keys for looking up state details on the parent equalizer: GainBoundary, LowSlope and
        /// HighSlope give GainA and SlopeA their boundary-type ranges, and GainA and SlopeA restore
        /// the normal ones.
        /// </summary>
        public enum StateDetailsEnum
        {
            FrequencyA,

            SlopeA,

            HighSlope,

            LowSlope,

            GainA,

            FrequencyB,

            SlopeB,

            GainB,

            Flags,

            GainBoundary,

            Type
        }

        /// <summary>
        /// Holds only the Enable entry, with a BooleanStateDetails defaulting to false;
        /// GetStateDetailsInternal looks here before falling back to the base class.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails> {{DalroVio.Audio.Common.Components.StateDetailsEnum.Enable, new BooleanStateDetails(false)}};

        /// <summary>
        /// State details handed to the detailed constructor, one per parameter except Enable.
        /// </summary>
        private readonly IStateDetails<int> m_sdFlags;
        private readonly IStateDetails<double> m_sdFrequencyA;
        private readonly IStateDetails<double> m_sdFrequencyB;
        private readonly IStateDetails<double> m_sdGainA;
        private readonly IStateDetails<double> m_sdGainB;
        private readonly IStateDetails<double> m_sdSlopeA;
        private readonly IStateDetails<double> m_sdSlopeB;
        private readonly IStateDetails<DualRaisedCosineShelfType> m_sdType;

        /// <summary>
        /// Chains to the parent-taking constructor with a null parent, then stores the supplied
        /// details.
        /// </summary>
        public DualRaisedCosineShelfFilter(string blockId, IEnumerable<IComponent> components, 
            IStateDetails<int> sdFlags,
            IStateDetails<double> sdFrequencyA, IStateDetails<double> sdGainA, IStateDetails<double> sdSlopeA, 
            IStateDetails<double> sdFrequencyB, IStateDetails<double> sdGainB, IStateDetails<double> sdSlopeB, 
            IStateDetails<DualRaisedCosineShelfType> sdType) : this(blockId, components, null)
        {
            m_sdFlags = sdFlags;
            m_sdFrequencyA = sdFrequencyA;
            m_sdGainA = sdGainA;
            m_sdSlopeA = sdSlopeA;
            m_sdFrequencyB = sdFrequencyB;
            m_sdGainB = sdGainB;
            m_sdSlopeB = sdSlopeB;
            m_sdType = sdType;
        }

        public DualRaisedCosineShelfFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(
            blockId, components, parent)
        {
        }
        /// <summary>
        /// Every value of DualRaisedCosineShelfType, returned as an untyped System.Array.
        /// </summary>
        public System.Array AvailableTypes => Enum.GetValues(typeof(DualRaisedCosineShelfType));
        public Flags Flags { get; private set; }
        public Frequency FrequencyA { get; private set; }
        public Frequency FrequencyB { get; private set; }
        public Gain GainA { get; private set; }
        public Gain GainB { get; private set; }
        public Slope SlopeA { get; private set; }
        public Slope SlopeB { get; private set; }
        public DualRaisedCosineType Type { get; private set; }
        /// <summary>
        /// Explicit interface members expose the concrete components as editable components so
        /// callers of the interface get no access to the private setters.
        /// </summary>
        IEditableComponent<bool> IDualRaisedCosineShelfFilter.Enable => Enable;
        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyA => FrequencyA;
        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyB => FrequencyB;
        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainA => GainA;
        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainB => GainB;
        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeA => SlopeA;
        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeB => SlopeB;
        IEditableComponent<DualRaisedCosineShelfType> IDualRaisedCosineShelfFilter.Type => Type;
        /// <summary>
        /// Runs before Flags changes, so it tests the incoming value against the current Type; only
        /// a switch to a nonzero flag value while a boundary type is selected applies the boundary
        /// constraints.
        /// </summary>
        private void Flags_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                // The cast assumes "EditableState" notifications from Flags always carry
                // PropertyChangingEventArgs<int>; any other property name is ignored.
                if (((PropertyChangingEventArgs<int>)e).NewValue != 0 &&
                    (Type.EditableState == DualRaisedCosineShelfType.DualLowShelfBoundary ||
                     Type.EditableState == DualRaisedCosineShelfType.DualHighShelfBoundary))
                {
                    checkBoundaryShelfFilter(Type.EditableState);
                }
            }
        }
        /// <summary>
        /// Shared change handler for the parameter components; the cast requires the main parent
        /// block to implement IProvideUpdatingState.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var filter = (IProvideUpdatingState)GetMainParentBlock();

            // recalculate the editable states in case they depend on
            // other settings.
            if (e.PropertyName == "EditableState" &&
                !this.IsInitializing() && !filter.IsPresetLoading && !filter.IsUpdatingFromRemoteClient)
            {
                ReEvaluateEditableStates();
            }
        }
        /// <summary>
        /// Runs before Type changes, so the target type comes from evtArgs.NewValue while
        /// Type.EditableState still holds the old one.
        /// </summary>
        private void OnTypePropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                PropertyChangingEventArgs<DualRaisedCosineShelfType> evtArgs =
                    (PropertyChangingEventArgs<DualRaisedCosineShelfType>)e;

                // Entering a boundary type with nonzero flags applies the constraints and returns
                // early, skipping the restore below; for example, switching from
                // DualLowShelfBoundary to DualHighShelfBoundary with Flags at 3 replaces the
                // low-boundary details directly with the high-boundary ones.
                if ((evtArgs.NewValue == DualRaisedCosineShelfType.DualLowShelfBoundary ||
                     evtArgs.NewValue == DualRaisedCosineShelfType.DualHighShelfBoundary))
                {
                    if (Flags.EditableState != 0)
                    {
                        checkBoundaryShelfFilter(evtArgs.NewValue);
                        return;
                    }
                }
                // Reached when the new type is not a boundary type, or it is but Flags is 0;
                // leaving a boundary type then hands GainA and SlopeA back their normal state
                // details.
                if ((evtArgs.OldValue == DualRaisedCosineShelfType.DualLowShelfBoundary ||
                          evtArgs.OldValue == DualRaisedCosineShelfType.DualHighShelfBoundary))
                {
                    // restore editable state boundaries
                    GainA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.GainA));
                    SlopeA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.SlopeA));
                }
            }
        }
        /// <summary>
        /// Replaces GainA's details with the GainBoundary ones and SlopeA's with LowSlope or
        /// HighSlope, then pins GainA to the new range's Maximum (low boundary) or Minimum (high
        /// boundary) and SlopeA to its Default. The details are swapped before the range is read so
        /// the pinned values come from the new range. The casts throw unless GainA's details are
        /// NumericalChangeableStateDetails implementing IRangedStateDetails&lt;double&gt; and
        /// SlopeA's are EnumerableStateDetails&lt;double&gt;.
        /// </summary>
        private void checkBoundaryShelfFilter(DualRaisedCosineShelfType type)
        {
            GainA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.GainBoundary));

            if (type == DualRaisedCosineShelfType.DualLowShelfBoundary)
            {
                //Low Boundary
                SlopeA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.LowSlope));

                GainA.EditableState =
                    ((IRangedStateDetails<double>)((NumericalChangeableStateDetails)GainA.StateDetails)).Maximum;

                SlopeA.EditableState =
                    ((EnumerableStateDetails<double>)SlopeA.StateDetails).Default;
            }
            else
            {
                //High Boundary
                SlopeA.UpdateStateDetails(((Equalizer)Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.HighSlope));

                GainA.EditableState =
                    ((IRangedStateDetails<double>)((NumericalChangeableStateDetails)GainA.StateDetails)).Minimum;

                SlopeA.EditableState =
                    ((EnumerableStateDetails<double>)SlopeA.StateDetails).Default;
            }
        }
        /// <summary>
        /// Called from both DisposeComponents and OnRemoving; removing a delegate that is not
        /// subscribed does nothing in C#, so running it twice is harmless.
        /// </summary>
        private void detachEvents()
        {
            FrequencyA.PropertyChanged -= OnPropertyChanged;
            FrequencyB.PropertyChanged -= OnPropertyChanged;
            GainA.PropertyChanged -= OnPropertyChanged;
            GainB.PropertyChanged -= OnPropertyChanged;
            Type.PropertyChanging -= OnTypePropertyChanging;
            Flags.PropertyChanging -= Flags_PropertyChanging;
            Type.PropertyChanged -= OnPropertyChanged;
            SlopeA.PropertyChanged -= OnPropertyChanged;
            SlopeB.PropertyChanged -= OnPropertyChanged;
        }
        /// <summary>
        /// Pauses the component while its remote state is forced to the details' default, so
        /// components implementing IPauseable are held paused during that write; others are updated
        /// directly.
        /// </summary>
        private static void invalidateComponent(IRemoteableComponent component)
        {
            var pausable = component as IPauseable;

            if (pausable != null)
            {
                pausable.IsPaused = true;
            }

            component.UpdateRemoteState(component.StateDetails.Default);
            if (pausable != null)
            {
                pausable.IsPaused = false;
            }
        }
        /// <summary>
        /// Does nothing when the component is null or its editable and remote states already match.
        /// Group filters push the editable value out with RequestSynchronize. Otherwise, if the
        /// root entity is not an IProvideUpdatingState, or it is loading a preset or applying
        /// remote-client updates, the editable value is rolled back to the remote one; in all other
        /// cases the component is marked Resynchronizing.
        /// </summary>
        private void refreshComponent<T>(IRemoteableComponent<T> component)
        {
            if (component == null || EqualityComparer<T>.Default.Equals(component.EditableState, component.RemoteState))
            {
                return;
            }

            if (IsGroupFilter)
            {
                component.RequestSynchronize(component.EditableState);
            }
            else
            {
                var obj = RootEntity as IProvideUpdatingState;
                if (obj == null || obj.IsPresetLoading || obj.IsUpdatingFromRemoteClient)
                {
                    component.EditableState = component.RemoteState;
                    return;
                }
                component.SetSynchronization(StateSynchronization.Resynchronizing);
            }
        }

        /// <summary>
        /// The unconditional casts in InnerIsProcessingEqual and InnerSync succeed only for filters
        /// that pass this type test.
        /// </summary>
        protected override bool CanCheckProcessingFrom(IFilter filter)
        {
            return filter is IDualRaisedCosineShelfFilter;
        }

        protected override bool CanSyncFrom(IFilter filter)
        {
            return filter is IDualRaisedCosineShelfFilter;
        }

        /// <summary>
        /// Uses editable rather than remote states, so the coefficients reflect pending edits;
        /// Enable and Flags play no part.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return DualRaisedCosineShelf.GetCoefficients(Type.EditableState, FrequencyA.EditableState,
                                                         FrequencyB.EditableState, GainA.EditableState, GainB.EditableState,
                                                         SlopeA.EditableState, SlopeB.EditableState);
        }
        /// <summary>
        /// Handlers are removed before the base class disposes the components they are attached to.
        /// </summary>
        protected override void DisposeComponents()
        {
            detachEvents();
            base.DisposeComponents();
        }
        /// <summary>
        /// Yields Enable first and Flags last; the set matches the components reset, refreshed and
        /// invalidated elsewhere.
        /// </summary>
        protected IEnumerable<IComponent> GetComponents()
        {
            yield return Enable;
            yield return FrequencyA;
            yield return FrequencyB;
            yield return GainA;
            yield return GainB;
            yield return Type;
            yield return SlopeA;
            yield return SlopeB;
            yield return Flags;
        }
        /// <summary>
        /// A hit in the register is converted with "as", so asking for Enable with a type other
        /// than bool yields null instead of falling back to the base lookup.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> details;
            IStateDetails stateDetails;
            if (m_stateDetailsRegister.TryGetValue(objectId, out stateDetails))
            {
                details = stateDetails as IStateDetails<T>;
            }
            else
            {
                details = base.GetStateDetailsInternal<T>(objectId);
            }
            return details;
        }
        /// <summary>
        /// Compares doubles with exact equality, so values differing only by rounding count as
        /// different; Flags is not compared.
        /// </summary>
        protected override bool InnerIsProcessingEqual(IFilter otherFilter)
        {
            IDualRaisedCosineShelfFilter filter = (IDualRaisedCosineShelfFilter)otherFilter;
            return (Enable.EditableState == filter.Enable.EditableState)
                   && (FrequencyA.EditableState == filter.FrequencyA.EditableState)
                   && (FrequencyB.EditableState == filter.FrequencyB.EditableState)
                   && (SlopeA.EditableState == filter.SlopeA.EditableState)
                   && (SlopeB.EditableState == filter.SlopeB.EditableState)
                   && (GainA.EditableState == filter.GainA.EditableState)
                   && (GainB.EditableState == filter.GainB.EditableState)
                   && (Type.EditableState ==
                       filter.Type.EditableState);
        }
        /// <summary>
        /// Copies every parameter except Flags. Type is assigned after GainA and SlopeA, so when
        /// OnTypePropertyChanging is subscribed, the constraints for a boundary type override the
        /// copied gain and slope.
        /// </summary>
        protected override void InnerSync(IFilter basedOn)
        {
            IDualRaisedCosineShelfFilter filter = (IDualRaisedCosineShelfFilter)basedOn;

            Enable.EditableState = filter.Enable.EditableState;
            FrequencyA.EditableState = filter.FrequencyA.EditableState;
            FrequencyB.EditableState = filter.FrequencyB.EditableState;
            SlopeA.EditableState = filter.SlopeA.EditableState;
            SlopeB.EditableState = filter.SlopeB.EditableState;
            GainA.EditableState = filter.GainA.EditableState;
            GainB.EditableState = filter.GainB.EditableState;
            Type.EditableState = filter.Type.EditableState;
        }
        /// <summary>
        /// Only for a filter added by the user (not during initialization, preset loading or remote
        /// updates): Flags is set to 3 before base.OnAdded and Enable to true after it. Setting
        /// Flags to a nonzero value while a boundary type is already selected also applies the
        /// boundary constraints through Flags_PropertyChanging.
        /// </summary>
        protected override void OnAdded()
        {
            var filter = (IProvideUpdatingState)GetMainParentBlock();

            if (!this.IsInitializing() && !filter.IsPresetLoading && !filter.IsUpdatingFromRemoteClient)
            {
                Flags.EditableState = 3;
            }

            base.OnAdded();

            if (!this.IsInitializing() && !filter.IsPresetLoading && !filter.IsUpdatingFromRemoteClient)
            {
                Enable.EditableState = true;
            }
        }
        /// <summary>
        /// Flags is cleared while handlers are still attached, then the handlers are detached
        /// before the base removal runs.
        /// </summary>
        protected override void OnRemoving()
        {
            Flags.EditableState = 0;

            detachEvents();
            base.OnRemoving();
        }

        /// <summary>
        /// Re-evaluates the six numeric parameters only; Type, Flags and Enable are left as they
        /// are.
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

        public override ReadOnlyFilter AsReadOnly(IComponentContainer parent)
        {
            return new DualRaisedCosineShelfReadOnlyFilter(this, parent);
        }

        /// <summary>
        /// Serializes type as int, a zero int, the six parameters narrowed to float in the order
        /// FrequencyA, GainA, SlopeA, FrequencyB, GainB, SlopeB, and then 3 or 1 for enabled or
        /// disabled, and computes a CRC16 with seed 0 over those bytes. Changing the order or
        /// widths changes every checksum, and doubles that agree after narrowing to float produce
        /// the same CRC.
        /// </summary>
        public ushort ComputeCRC()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                StreamExtensions.Write(stream, (int)Type.EditableState);
                StreamExtensions.Write(stream, 0);
                StreamExtensions.Write(stream, (float)FrequencyA.EditableState);
                StreamExtensions.Write(stream, (float)GainA.EditableState);
                StreamExtensions.Write(stream, (float)SlopeA.EditableState);
                StreamExtensions.Write(stream, (float)FrequencyB.EditableState);
                StreamExtensions.Write(stream, (float)GainB.EditableState);
                StreamExtensions.Write(stream, (float)SlopeB.EditableState);
                StreamExtensions.Write(stream, Enable.EditableState ? 3 : 1);
                return CRC16.Compute(0, stream.ToArray());
            }
        }

        
        /// <summary>
        /// Enabling resends every parameter before the Enable command, with Type first and Flags
        /// only when nonzero; disabling sends just the Enable command.
        /// </summary>
        public override void EnableInvokeCommand(bool value)
        {
            if (value)
            {
                if (Flags.EditableState != 0)
                {
                    Flags.InvokeCommand(Flags.EditableState);
                }
                Type.InvokeCommand(Type.EditableState);
                FrequencyA.InvokeCommand(FrequencyA.EditableState);
                GainA.InvokeCommand(GainA.EditableState);
                SlopeA.InvokeCommand(SlopeA.EditableState);
                FrequencyB.InvokeCommand(FrequencyB.EditableState);
                GainB.InvokeCommand(GainB.EditableState);
                SlopeB.InvokeCommand(SlopeB.EditableState);
            }
            InvokeCommand(new SetEnable(value,(GetBlockPath() + ".Enable")));
        }

        /// <summary>
        /// Each parameter command addresses its target as the block path plus "." and the parameter
        /// name.
        /// </summary>
        public virtual void FlagsInvokeCommand(System.Int32 value)
        {
            InvokeCommand(new SetIntValue(value, GetBlockPath() + ".Flags"));
        }

        public virtual void FrequencyAInvokeCommand(System.Double value)
        {
            InvokeCommand(new SetFrequency(value, GetBlockPath() + ".FrequencyA"));
        }

        public virtual void FrequencyBInvokeCommand(System.Double value)
        {
            InvokeCommand(new SetFrequency(value, GetBlockPath() + ".FrequencyB"));
        }

        public virtual void GainAInvokeCommand(System.Double value)
        {
            InvokeCommand(new SetGain(value, GetBlockPath() + ".GainA"));
        }

        public virtual void GainBInvokeCommand(System.Double value)
        {
            InvokeCommand(new SetGain(value, GetBlockPath() + ".GainB"));
        }

        /// <summary>
        /// Forces the remote state of all nine components, including Flags and Enable, back to
        /// their state-details defaults.
        /// </summary>
        public void InvalidateFilter()
        {
            invalidateComponent(Flags);
            invalidateComponent(FrequencyA);
            invalidateComponent(FrequencyB);
            invalidateComponent(SlopeA);
            invalidateComponent(SlopeB);
            invalidateComponent(GainA);
            invalidateComponent(GainB);
            invalidateComponent(Type);
            invalidateComponent(Enable);
        }

        /// <summary>
        /// Applies refreshComponent to all nine components; those whose editable and remote states
        /// already match are left alone.
        /// </summary>
        public void RefreshFilter()
        {
            refreshComponent(Flags);
            refreshComponent(FrequencyA);
            refreshComponent(FrequencyB);
            refreshComponent(GainA);
            refreshComponent(GainB);
            refreshComponent(SlopeA);
            refreshComponent(SlopeB);
            refreshComponent(Type);
            refreshComponent(Enable);
        }

        /// <summary>
        /// Type is set first, so any constraints its change applies to GainA and SlopeA are then
        /// overwritten by the given gain and slope; Flags is not touched.
        /// </summary>
        public void SetFilterState(DualRaisedCosineShelfType type, double frequencyA, double frequencyB, double gainA, double gainB, double slopeA, double slopeB, bool enable)
        {
            Type.EditableState = type;
            FrequencyA.EditableState = frequencyA;
            FrequencyB.EditableState = frequencyB;
            GainA.EditableState = gainA;
            GainB.EditableState = gainB;
            SlopeA.EditableState = slopeA;
            SlopeB.EditableState = slopeB;
            Enable.EditableState = enable;
        }

        public virtual void SlopeAInvokeCommand(System.Double value)
        {
            InvokeCommand(new SetSlope(value, GetBlockPath() + ".SlopeA"));
        }

        public virtual void SlopeBInvokeCommand(System.Double value)
        {
            InvokeCommand(new SetSlope(value, GetBlockPath() + ".SlopeB"));
        }

        public virtual void TypeInvokeCommand(DualRaisedCosineShelfType value)
        {
            // The type is sent as its integer value.
            InvokeCommand(new SetType((int)value, GetBlockPath() + ".Type"));
        }
        /// <summary>
        /// Holds the same seven values passed to ComputeCoefficients, so filters differing only in
        /// Enable or Flags share a key.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(new object[]
            {
                Type.EditableState,
                FrequencyA.EditableState,
                FrequencyB.EditableState,
                GainA.EditableState,
                GainB.EditableState,
                SlopeA.EditableState,
                SlopeB.EditableState
            });
        }
        /// <summary>
        /// After the base reset each component returns to its default, skipping any whose component
        /// or details are null. Flags is reset first and Type last, so a default boundary type can
        /// re-pin GainA and SlopeA after their defaults are written.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (Flags != null && Flags.StateDetails != null)
            {
                Flags.EditableState = Flags.StateDetails.Default;
            }
            if (FrequencyA != null && FrequencyA.StateDetails != null)
            {
                FrequencyA.EditableState = FrequencyA.StateDetails.Default;
            }
            if (FrequencyB != null && FrequencyB.StateDetails != null)
            {
                FrequencyB.EditableState = FrequencyB.StateDetails.Default;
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
            if (Type != null && Type.StateDetails != null)
            {
                Type.EditableState = Type.StateDetails.Default;
            }
        }
        /// <summary>
        /// Delegates unchanged to the base implementation.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
        {
            base.SetStatus(status, operation);
        }
    }
}
