using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common._Amplifier.Commands;
using DalroVio.Audio.Components.Details;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GS = DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter.StateDetailsEnum;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public class DualRaisedCosineShelfFilter : EditableFilter, IDualRaisedCosineShelfFilter
	{
		/// <summary>
		/// Enumeration of all state details
		/// </summary>
		public enum StateDetailsEnum
		{
			FrequencyA = 0,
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

        #region Fields
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;
        private StateDetails<int> m_sdFlags;
        private StateDetails<double> m_sdFrequencyA;
        private StateDetails<double> m_sdGainA;
        private StateDetails<double> m_sdSlopeA;
        private StateDetails<double> m_sdFrequencyB;
        private StateDetails<double> m_sdGainB;
        private StateDetails<double> m_sdSlopeB;
        private StateDetails<DualRaisedCosineShelfType> m_sdType;
        private MultiCommand m_multipleCommand;
        private bool m_acquiringMultipleCommand;
        private Timer m_DispatchTimer;
        private object m_multipleCommandLocker = new object();
        #endregion

        #region Constructors
        static DualRaisedCosineShelfFilter()
        {
            // The only shared entry is Enable, with default false. Every other state detail falls
            // through to the base lookup in GetStateDetailsInternal.
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                { Audio.Common.Components.StateDetailsEnum.Enable, new BooleanStateDetails(false) }
            };
        }

        /// <summary>
        /// Creates the filter with custom state details
        /// </summary>
        public DualRaisedCosineShelfFilter(string blockId, IEnumerable<IComponent> components,
            StateDetails<int> sdFlags,
            StateDetails<double> sdFrequencyA, StateDetails<double> sdGainA, StateDetails<double> sdSlopeA,
            StateDetails<double> sdFrequencyB, StateDetails<double> sdGainB, StateDetails<double> sdSlopeB,
            StateDetails<DualRaisedCosineShelfType> sdType)
            : this(blockId, components, (IComponentContainer)null)
        {
            // These fields are assigned after the chained constructor has run. They are read when
            // InitializeComponents runs, so they take effect only if initialization happens later.
            m_sdFlags = sdFlags;
            m_sdFrequencyA = sdFrequencyA;
            m_sdGainA = sdGainA;
            m_sdSlopeA = sdSlopeA;
            m_sdFrequencyB = sdFrequencyB;
            m_sdGainB = sdGainB;
            m_sdSlopeB = sdSlopeB;
            m_sdType = sdType;
        }

        /// <summary>
        /// Creates the filter
        /// </summary>
        public DualRaisedCosineShelfFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            // The timer is created without a due time, so it never fires until it is changed
            // elsewhere.
            m_DispatchTimer = new Timer(OnDispatchTimerTimeout);
        }
        #endregion

        #region Properties
        IEditableComponent<bool> IDualRaisedCosineShelfFilter.Enable
        {
            get { return Enable; }
        }

        IEditableComponent<DualRaisedCosineShelfType> IDualRaisedCosineShelfFilter.Type
        {
            get { return Type; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyA
        {
            get { return FrequencyA; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainA
        {
            get { return GainA; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeA
        {
            get { return SlopeA; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyB
        {
            get { return FrequencyB; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainB
        {
            get { return GainB; }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeB
        {
            get { return SlopeB; }
        }

        /// <summary>
        /// The filter type
        /// </summary>
        public DualRaisedCosineType Type { get; private set; }

        /// <summary>
        /// The filter flags
        /// </summary>
        public Flags Flags { get; private set; }

        /// <summary>
        /// All the available filter types
        /// </summary>
        public Array AvailableTypes
        {
            get { return Enum.GetValues(typeof(DualRaisedCosineShelfType)); }
        }

        /// <summary>
        /// The frequency A
        /// </summary>
        public Audio.Common.Equalizers.Filters.Components.Frequency FrequencyA { get; private set; }

        /// <summary>
        /// The gain A
        /// </summary>
        public Gain GainA { get; private set; }

        /// <summary>
        /// The slope A
        /// </summary>
        public Slope SlopeA { get; private set; }

        /// <summary>
        /// The frequency B
        /// </summary>
        public Audio.Common.Equalizers.Filters.Components.Frequency FrequencyB { get; private set; }

        /// <summary>
        /// The gain B
        /// </summary>
        public Gain GainB { get; private set; }

        /// <summary>
        /// The slope B
        /// </summary>
        public Slope SlopeB { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Invoke the SetFilterFlags command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void FlagsInvokeCommand(int value)
        {
            InvokeCommand(new SetIntValue(value, GetBlockPath() + ".Flags"));
        }

        /// <summary>
        /// Invoke the SetType command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void TypeInvokeCommand(DualRaisedCosineShelfType value)
        {
            InvokeCommand(new SetType((int)value, GetBlockPath() + ".Type"));
        }

        /// <summary>
        /// Invoke the SetFrequency A command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void FrequencyAInvokeCommand(double value)
        {
            InvokeCommand(new SetFrequency(value, GetBlockPath() + ".FrequencyA"));
        }

        /// <summary>
        /// Invoke the SetFrequency B command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void FrequencyBInvokeCommand(double value)
        {
            InvokeCommand(new SetFrequency(value, GetBlockPath() + ".FrequencyB"));
        }

        /// <summary>
        /// Invoke the SetGain A command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void GainAInvokeCommand(double value)
        {
            InvokeCommand(new SetGain(value, GetBlockPath() + ".GainA"));
        }

        /// <summary>
        /// Invoke the SetGain B command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void GainBInvokeCommand(double value)
        {
            InvokeCommand(new SetGain(value, GetBlockPath() + ".GainB"));
        }

        /// <summary>
        /// Invoke the SetSlope A command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void SlopeAInvokeCommand(double value)
        {
            InvokeCommand(new SetSlope(value, GetBlockPath() + ".SlopeA"));
        }

        /// <summary>
        /// Invoke the SetSlope B command
        /// </summary>
        /// <param name="value">The value to be set</param>
        public virtual void SlopeBInvokeCommand(double value)
        {
            InvokeCommand(new SetSlope(value, GetBlockPath() + ".SlopeB"));
        }

        /// <summary>
        /// Invoke the state commands. This is overriden to include parameters that are needed when the first enabling is executed
        /// </summary>
        /// <param name="value">If true, the filter must be enabled otherwise it must be disabled</param>
        public override void EnableInvokeCommand(bool value)
        {
            if (value == true)
            {
                // Flags are sent only when nonzero, so enabling never pushes a zero flags value.
                // Type and the six parameters are always resent before the enable command so the
                // device has a full parameter set before the filter turns on.
                if(Flags.EditableState != 0)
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
            // The enable command goes last, after all parameters. When value is false, only this
            // command is sent.
            InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable"));
        }

        /// <summary>
        /// Hacking the underlying remote components to force a new sending to device.
        /// </summary>
        public void InvalidateFilter()
        {
            // Enable is invalidated last, after all parameters, which matches the order used when
            // enabling.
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
        /// Hacking the underlying remote components to force a new sending to device.
        /// </summary>
        private static void invalidateComponent(IRemoteableComponent component)
        {
            // Pausing, when the component supports it, lets the remote state be reset to the
            // default without that reset being sent as a command. The next differing editable
            // value is then seen as a change and sent again.
            var pauseable = component as IPauseable;
            if (pauseable != null)
            {
                pauseable.IsPaused = true;
            }
            // Resetting the remote state to the default makes every later comparison with the
            // editable state differ, unless the editable value equals the default.
            component.UpdateRemoteState(component.StateDetails.Default);
            // The pause is lifted only if it was set above. Components that are not IPauseable are
            // updated directly.
            if (pauseable != null)
            {
                pauseable.IsPaused = false;
            }
        }

        /// <summary>
        /// Refresh the filter state.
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

        private void refreshComponent<T>(IRemoteableComponent<T> component)
        {
            // Only components whose editable and remote states differ are touched. Null components
            // are skipped.
            if (component != null && !component.EditableState.Equals(component.RemoteState))
            {
                // Group filters push their editable value outward. Other filters either adopt the
                // remote value or mark the component as pending.
                if (IsGroupFilter)
                {
                    component.RequestSynchronize(component.EditableState);
                }
                else
                {
                    var updatingState = this.RootEntity as IProvideUpdatingState;
                    // With no updating-state provider, or during preset loading or remote-client
                    // updates, the remote value wins and overwrites the edit.
                    if (updatingState == null || updatingState.IsPresetLoading || updatingState.IsUpdatingFromRemoteClient)
                    {
                        component.EditableState = component.RemoteState;
                    }
                    else
                    {
                        // Otherwise the local edit is kept and flagged as pending instead of being
                        // overwritten.
                        component.SetSynchronization(StateSynchronization.Pending);
                    }
                }
            }
        }

        /// <summary>
        /// Invoke the base container InvokeCommand
        /// </summary>
        /// <param name="c">The command to be blocked</param>
        public override void BlockOnInvokeCommandRequired(Entities.Command c)
        {
            base.BlockOnInvokeCommandRequired(c);
        }

        /// <summary>
        /// Called on timer timeout to stop the block on invoke command
        /// </summary>
        /// <param name="obj">The state of the callback</param>
        private void OnDispatchTimerTimeout(object obj)
        {
			// Get a local reference to the dispatch delay command and flush the original
			MultiCommand dispatchDelayCommand = null;
			// The pending multi-command is captured before the lock clears the field, so it can be
			// dispatched after the field is reset.
			dispatchDelayCommand = m_multipleCommand;
			lock (m_multipleCommandLocker)
			{
				m_multipleCommand = null;
				// Clearing the acquiring flag under the lock lets a new multi-command start
				// collecting.
				m_acquiringMultipleCommand = false;
			}
			// The captured command, possibly null, is handed to the base container's blocking
			// invoke.
			base.BlockOnInvokeCommandRequired(dispatchDelayCommand);
        }

        /// <summary>
        /// Set the status of this filter
        /// </summary>
        /// <param name="status">The new status</param>
        /// <param name="operation">The order of callbacks</param>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.NewStatusCalled_ChangingEventRaised_DoChanges_ChangedEventRaised)
        {
			base.SetStatus(status, operation);
		}
        #endregion

        #region protected methods

        /// <summary>
        /// Compute the CRC of this filter
        /// </summary>
        /// <returns>The 16 bit CRC</returns>
        public ushort ComputeCRC()
        {
            using (var memory_stream = new MemoryStream())
            {
                // Field order and widths (int, int, then six floats, then int) define the CRC.
                // Reordering fields or changing a cast to double yields a different checksum for
                // the same settings.
                memory_stream.Write((int)Type.EditableState);
                // A constant zero word sits between the type and the first float. Keep it so the
                // byte layout, and therefore the CRC, stays the same. Flags are not part of the
                // CRC input.
                memory_stream.Write(0);
                // Each double is narrowed to float before hashing. Two values that differ only
                // below float precision produce the same CRC.
                memory_stream.Write((float)FrequencyA.EditableState);
                memory_stream.Write((float)GainA.EditableState);
                memory_stream.Write((float)SlopeA.EditableState);
                memory_stream.Write((float)FrequencyB.EditableState);
                memory_stream.Write((float)GainB.EditableState);
                memory_stream.Write((float)SlopeB.EditableState);
                // The last CRC word carries the enable state: 3 (1|2) when enabled and 1 when
                // disabled. A disabled filter therefore still differs from an all-zero tail, and
                // toggling Enable changes the checksum.
                memory_stream.Write(Enable.EditableState ? 1 | 2 : 1);
                // The CRC starts from seed 0 over the complete serialized buffer.
                return CRC16.Compute(0, memory_stream.ToArray());
            }
        }

        /// <summary>
        /// Initializes the components of this object
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
			
			// Injected state details from the custom constructor take precedence. Otherwise each
			// falls back to the lookup keyed by the enum alias GS.
			Type = new DualRaisedCosineType(this, m_sdType ?? GetStateDetails<DualRaisedCosineShelfType>(GS.Type)
				 ,TypeInvokeCommand, IsNotInitializing,"Type");
			AddComponent(Type);

            Flags = new Flags(this, m_sdFlags ?? GetStateDetails<int>(GS.Flags)
				 ,FlagsInvokeCommand, IsNotInitializing,"Flags");
            AddComponent(Flags);

            FrequencyA = new Audio.Common.Equalizers.Filters.Components.Frequency(this, m_sdFrequencyA ?? GetStateDetails<double>(GS.FrequencyA)
                 ,FrequencyAInvokeCommand, IsNotInitializing,"FrequencyA");
            AddComponent(FrequencyA);

            GainA = new Gain(this, m_sdGainA ?? GetStateDetails<double>(GS.GainA), GainAInvokeCommand, IsNotInitializing, "GainA", false);
			// Gain components are created with false as their last argument, then reset to their
			// default encoding.
			GainA.ResetEncDecToDefault();
			AddComponent(GainA);

            SlopeA = new Slope(this, m_sdSlopeA ?? GetStateDetails<double>(GS.SlopeA)
				 ,SlopeAInvokeCommand, IsNotInitializing,"SlopeA");
            AddComponent(SlopeA);

            FrequencyB  = new Audio.Common.Equalizers.Filters.Components.Frequency(this, m_sdFrequencyB ?? GetStateDetails<double>(GS.FrequencyB)
				 ,FrequencyBInvokeCommand, IsNotInitializing,"FrequencyB");
            AddComponent(FrequencyB);

            GainB = new Gain(this, m_sdGainB ?? GetStateDetails<double>(GS.GainB), GainBInvokeCommand, IsNotInitializing, "GainB", false);
			GainB.ResetEncDecToDefault();
            AddComponent(GainB);

            SlopeB = new Slope(this, m_sdSlopeB ?? GetStateDetails<double>(GS.SlopeB), SlopeBInvokeCommand, IsNotInitializing, "SlopeB");
            AddComponent(SlopeB);
			
			// Any change to frequency, gain, type or slope invalidates the cached coefficients.
			// Flags and Enable do not.
			FrequencyA.ExecuteOnEditableStateChanged((s,e) => { InvalidateCoefficients(); });
            FrequencyB.ExecuteOnEditableStateChanged((s,e) => { InvalidateCoefficients(); });
            FrequencyA.PropertyChanged += OnPropertyChanged;
            FrequencyB.PropertyChanged += OnPropertyChanged;

            GainA.ExecuteOnEditableStateChanged((s, e) => { InvalidateCoefficients(); });
            GainB.ExecuteOnEditableStateChanged((s, e) => { InvalidateCoefficients(); });
            GainA.PropertyChanged += OnPropertyChanged;
            GainB.PropertyChanged += OnPropertyChanged;
			
            Type.ExecuteOnEditableStateChanged((s,e) => { InvalidateCoefficients(); });
            // Type and Flags use PropertyChanging so boundary limits are applied while the old
            // value is still readable.
            Type.PropertyChanging += OnTypePropertyChanging;
            Flags.PropertyChanging += Flags_PropertyChanging;
            Type.PropertyChanged += OnPropertyChanged;

			SlopeA.ExecuteOnEditableStateChanged((s,e) => { InvalidateCoefficients(); });
            SlopeB.ExecuteOnEditableStateChanged((s, e) => { InvalidateCoefficients(); });
            SlopeA.PropertyChanged += OnPropertyChanged;
            SlopeB.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Retrieves the components of this object
        /// </summary>
        /// <returns>Enumerable of components</returns>
        protected IEnumerable<IComponent> GetComponents()
        {
            // The yield order differs from the AddComponent order. Callers should not depend on a
            // common order.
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
        /// Computes the filter coefficients
        /// </summary>
        /// <returns>Array of computed coefficients</returns>
        protected override double[] ComputeCoefficients()
        {
            // The argument order is both frequencies, then both gains, then both slopes, unlike
            // the A/B grouping used elsewhere.
            return DualRaisedCosineShelf.GetCoefficients(
                Type.EditableState
                , FrequencyA.EditableState
                , FrequencyB.EditableState
                , GainA.EditableState
                , GainB.EditableState
                , SlopeA.EditableState
                , SlopeB.EditableState);
        }

        /// <summary>
        /// Computes the filter value in the complex domain
        /// </summary>
        /// <param name="coefficients">Computed coefficients</param>
        /// <param name="input">Input sample</param>
        /// <param name="magnitude">Output magnitude</param>
        /// <param name="phase">Output phase</param>
        public override void ComputeSamples(double[] coefficients, double input, out double magnitude, out double phase)
        {
            DualRaisedCosineShelf.ComputeOutputSamples(coefficients, input, out magnitude, out phase);
        }

        /// <summary>
        /// Populates the cachekey object which uniquely identifies this filter's parameters
        /// </summary>
        /// <returns>The populated cache key</returns>
        public override CacheKey GetCacheKey()
        {
            // The cache key holds the seven values that feed ComputeCoefficients. Enable and Flags
            // are excluded, so they share cached responses.
            var cacheKey = new CacheKey(Type.EditableState,
                FrequencyA.EditableState,
                FrequencyB.EditableState,
                GainA.EditableState,
                GainB.EditableState,
                SlopeA.EditableState,
                SlopeB.EditableState);
            return cacheKey;
        }

        /// <summary>
        /// Set this filter in one step instead of having to set all the components separately.
        /// </summary>
        /// <param name="type">The Type filter type</param>
        /// <param name="frequencyA">The Frequency A filter value</param>
        /// <param name="frequencyB">The Frequency B filter value</param>
        /// <param name="gainA">The Gain A filter value</param>
        /// <param name="gainB">The Gain B filter value</param>
        /// <param name="slopeA">The Slope A filter value</param>
        /// <param name="slopeB">The Slope B filter value</param>
        /// <param name="enable">It the boundaryFilter should be enabled</param>
        public void SetFilterState(DualRaisedCosineShelfType type, double frequencyA, double frequencyB,
            double gainA, double gainB,
            double slopeA, double slopeB,
            bool enable)
        {
            // Type is assigned first so its PropertyChanging handler can adjust GainA and SlopeA
            // limits before they are set. Flags are not touched.
            Type.EditableState = type;
            FrequencyA.EditableState = frequencyA;
            FrequencyB.EditableState = frequencyB;
            GainA.EditableState = gainA;
            GainB.EditableState = gainB;
            SlopeA.EditableState = slopeA;
            SlopeB.EditableState = slopeB;
            Enable.EditableState = enable;
        }

        /// <summary>
        /// Re-evaluate editable state on components that depend on each other.
        /// </summary>
        protected void ReEvaluateEditableStates()
        {
            // Only the six numeric parameters are re-evaluated. Type, Flags and Enable are left
            // unchanged.
            FrequencyA.ReEvaluateEditableState();
            FrequencyB.ReEvaluateEditableState();
            GainA.ReEvaluateEditableState();
            GainB.ReEvaluateEditableState();
            SlopeA.ReEvaluateEditableState();
            SlopeB.ReEvaluateEditableState();
        }

        private void Flags_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState") )
            {
                var editableValue = (PropertyChangingEventArgs<int>)e;
                // When nonzero flags are set while the type is already a boundary shelf, GainA and
                // SlopeA are switched to boundary limits and their values are forced.
                if (editableValue.NewValue != 0 && (Type.EditableState == DualRaisedCosineShelfType.HighBoundaryShelfFilter || Type.EditableState == DualRaisedCosineShelfType.LowBoundaryShelfFilter))
                {
                    checkBoundaryShelfFilter(Type.EditableState);
                }
            }
        }

        /// <summary>
        /// Change the type of the filter
        /// </summary>
        /// <param name="sender">Who sent the event</param>
        /// <param name="e">Event arguments</param>
        private void OnTypePropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var editableValue = (PropertyChangingEventArgs<DualRaisedCosineShelfType>)e;
                // Switching to a boundary type applies boundary limits only when flags are
                // nonzero. Otherwise, leaving a boundary type restores the normal GainA and SlopeA
                // limits from the equalizer.
                if ((editableValue.NewValue == DualRaisedCosineShelfType.HighBoundaryShelfFilter || editableValue.NewValue == DualRaisedCosineShelfType.LowBoundaryShelfFilter) 
                    && Flags.EditableState != 0 )
                {
                    // NewValue is passed because Type.EditableState still holds the old type
                    // during PropertyChanging.
                    checkBoundaryShelfFilter(editableValue.NewValue);
                }
                else if(editableValue.OldValue == DualRaisedCosineShelfType.HighBoundaryShelfFilter || editableValue.OldValue == DualRaisedCosineShelfType.LowBoundaryShelfFilter)
                {
                    //Restoring the GainA and SlopeA state details of the non boundary types
                    GainA.UpdateStateDetails(((Equalizer)this.Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.GainA));
                    // Only GainA and SlopeA have their limits swapped by boundary types. The B set
                    // keeps its state details unchanged.
                    SlopeA.UpdateStateDetails(((Equalizer)this.Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.SlopeA));
                }
            }
           
        }

        /// <summary>
        /// GainA's limits always become GainBoundary. SlopeA is given the opposite-named slope
        /// range: LowSlope for the high boundary type and HighSlope for the low boundary type.
        /// </summary>
        private void checkBoundaryShelfFilter(DualRaisedCosineShelfType type)
        {
            //Updating GainA state details with the GainBoundary state details
            GainA.UpdateStateDetails(((Equalizer)this.Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.GainBoundary));

            if (type == DualRaisedCosineShelfType.HighBoundaryShelfFilter)
            {
                // The limits are updated before the values are assigned so the assignments are
                // checked against the new ranges.
                SlopeA.UpdateStateDetails(((Equalizer)this.Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.LowSlope));

                // The high boundary type pins GainA to the top of the new range. This requires
                // GainBoundary to be ranged state details, or the cast throws.
                GainA.EditableState = ((RangedStateDetails<double>)GainA.StateDetails).Maximum;
                SlopeA.EditableState = SlopeA.StateDetails.Default;
            }
            else
            {

                SlopeA.UpdateStateDetails(((Equalizer)this.Layer.Equalizer).GetStateDetails<double>(StateDetailsEnum.HighSlope));

                // The low boundary type pins GainA to the bottom of the boundary range, and SlopeA
                // is reset to its new default.
                GainA.EditableState = ((RangedStateDetails<double>)GainA.StateDetails).Minimum;
                SlopeA.EditableState = SlopeA.StateDetails.Default;
            }
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The main parent block must implement IMainBlock. The cast runs on every property
            // change, even for property names that are ignored.
            var args = (IMainBlock)GetMainParentBlock();

            // Dependent components are re-evaluated only for user edits, not during
            // initialization, preset loading or remote updates, to avoid feedback while bulk state
            // arrives.
            if (e.PropertyName.Equals("EditableState") && (IsInitializing() == false) && !args.IsPresetLoading && !args.IsUpdatingFromRemoteClient)
            {
                ReEvaluateEditableStates();
            }
        }

        /// <summary>
        /// Method invoked after the filter was added in the current layer.
        /// Sets the default flags and enables the filter.
        /// </summary>
        protected override void OnAdded()
        {
            var args = (IMainBlock)GetMainParentBlock();

            //Enabling the boundaryShelfFilter by default
            if (IsInitializing() == false && !args.IsPresetLoading && !args.IsUpdatingFromRemoteClient)
            {
                // Flags are set to 3 before base.OnAdded and Enable is set after it, but only for
                // a user add, not during initialization, preset loading or remote updates.
                this.Flags.EditableState = 3;
            }

            base.OnAdded();

            if (IsInitializing() == false && !args.IsPresetLoading && !args.IsUpdatingFromRemoteClient)
            {
                // Enable is set last so the enable command, through EnableInvokeCommand, resends
                // the flags and parameters already in place.
                this.Enable.EditableState = true;//Enabling the boundaryShelfFilter by default
            }
        }

        /// <summary>
        /// Method invoked before the filter gets removed
        /// </summary>
        protected override void OnRemoving()
        {
            //Disabling the boundaryShelfFilter
            this.Flags.EditableState = 0;
			// Flags are cleared before the handlers are detached, so a boundary type with flags 0
			// triggers no limit change. Detaching here and again in DisposeComponents is harmless
			// because removing a handler that is not attached does nothing.
			detachEvents();
            base.OnRemoving();
        }
		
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
		
		protected override void DisposeComponents()
        {
			detachEvents();
            base.DisposeComponents();
        }
        
        protected override StateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // Ids missing from the static register go to the base. A registered id of a different
            // generic type yields null through the "as" cast.
            if (!m_StateDetailsRegister.ContainsKey(objectId))
            {
                return base.GetStateDetailsInternal<T>(objectId);
            }
            else
            {
                return m_StateDetailsRegister[objectId] as StateDetails<T>;
            }
        }
        #endregion
        
        #region Overrides

        /// <summary>
        /// Perform a full reset on all commandable components
        /// </summary>
        public override void Reset()
        {
            base.Reset();

			// Each component is null-checked because Reset can run before InitializeComponents has
			// created the components.
			if(Flags != null && Flags.StateDetails != null)
			{
				// Flags are reset before Type, so a boundary-limit update during the flags change
				// uses the current type.
				Flags.EditableState = Flags.StateDetails.Default;
			}
			if(FrequencyA != null && FrequencyA.StateDetails != null)
			{
				FrequencyA.EditableState = FrequencyA.StateDetails.Default;
			}
			if(FrequencyB != null && FrequencyB.StateDetails != null)
			{
				FrequencyB.EditableState = FrequencyB.StateDetails.Default;
			}
			if(SlopeA != null && SlopeA.StateDetails != null)
			{
				SlopeA.EditableState = SlopeA.StateDetails.Default;
			}
			if(SlopeB != null && SlopeB.StateDetails != null)
			{
				SlopeB.EditableState = SlopeB.StateDetails.Default;
			}
			if(GainA != null && GainA.StateDetails != null)
			{
				GainA.EditableState = GainA.StateDetails.Default;
			}
			if(GainB != null && GainB.StateDetails != null)
			{
				GainB.EditableState = GainB.StateDetails.Default;
			}
			if(Type != null && Type.StateDetails != null)
			{
				Type.EditableState = Type.StateDetails.Default;
			}
        }

        /// <summary>
        /// Synchronize this filter based on another filter
        /// </summary>
        /// <param name="basedOn">Filter to sync from</param>
        protected override void InnerSynch(IFilter basedOn)
        {
			// The cast relies on CanSynchFrom having returned true for this filter.
			var otherFilter = (IDualRaisedCosineShelfFilter)basedOn;
			
			Enable.EditableState = otherFilter.Enable.EditableState;
			FrequencyA.EditableState = otherFilter.FrequencyA.EditableState;
			FrequencyB.EditableState = otherFilter.FrequencyB.EditableState;
			SlopeA.EditableState = otherFilter.SlopeA.EditableState;
			SlopeB.EditableState = otherFilter.SlopeB.EditableState;
			GainA.EditableState = otherFilter.GainA.EditableState;
			GainB.EditableState = otherFilter.GainB.EditableState;
			// Type is copied last, after SlopeA and GainA. A boundary type arriving here can
			// overwrite the copied GainA and SlopeA when flags are nonzero. Flags are not copied.
			Type.EditableState = otherFilter.Type.EditableState;
        }

        /// <summary>
        /// Check if this filter's programmable parameters are equal with another filter's parameters
        /// </summary>
        /// <param name="otherFilter">Filter to compare from</param>
        /// <returns>True if its marked as processing equal</returns>
        protected override bool InnerIsProcessingEqual(IFilter otherFilter)
        {
			// The cast assumes CanCheckProcessingFrom already accepted the filter. Otherwise it
			// throws InvalidCastException.
			var otherDualRaisedCosineShelfFilter = (IDualRaisedCosineShelfFilter)otherFilter;
			bool _IsProcessingEquals = true;
			
			_IsProcessingEquals &= Enable.EditableState == otherDualRaisedCosineShelfFilter.Enable.EditableState;
			_IsProcessingEquals &= FrequencyA.EditableState == otherDualRaisedCosineShelfFilter.FrequencyA.EditableState;
			_IsProcessingEquals &= FrequencyB.EditableState == otherDualRaisedCosineShelfFilter.FrequencyB.EditableState;
			_IsProcessingEquals &= SlopeA.EditableState == otherDualRaisedCosineShelfFilter.SlopeA.EditableState;
			_IsProcessingEquals &= SlopeB.EditableState == otherDualRaisedCosineShelfFilter.SlopeB.EditableState;
			_IsProcessingEquals &= GainA.EditableState == otherDualRaisedCosineShelfFilter.GainA.EditableState;
			_IsProcessingEquals &= GainB.EditableState == otherDualRaisedCosineShelfFilter.GainB.EditableState;
			// Flags are not compared, so two filters that differ only in flags count as
			// processing-equal.
			_IsProcessingEquals &= Type.EditableState == otherDualRaisedCosineShelfFilter.Type.EditableState;
			
            return _IsProcessingEquals;
        }

		/// <summary>
		/// Evaluate if we can use that filter for a processing-equal check
		/// </summary>
		/// <param name="filter">filter to check vs</param>
		/// <returns>True if IsProcessingEqual can be applied to that filter</returns>
		protected override bool CanCheckProcessingFrom(IFilter filter)
		{
			return filter is IDualRaisedCosineShelfFilter;
		}

		/// <summary>
		/// Evaluate if we can use that filter to Synch from
		/// </summary>
		/// <param name="filter">filter to check vs</param>
		/// <returns>True if Synch can be applied to that filter</returns>
		protected override bool CanSynchFrom(IFilter filter)
		{
			return filter is IDualRaisedCosineShelfFilter;
		}
        #endregion

    }
}
