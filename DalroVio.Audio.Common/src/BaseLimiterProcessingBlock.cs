using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Implements common methods for a limiter <see cref="IBlock" />
    /// </summary>
    /// <seealso cref="LockableBlockBase" />
    /// <seealso cref="ISupportEnable" />
    /// <seealso cref="ILimiter" />
    public abstract class BaseLimiterProcessingBlock : LockableBlockBase, ISupportEnable, ILimiter
    {
        #region Static and Constant Members

		#region StateDetailsEnum
		/// <summary>
		/// Ids for the limiter-specific state details looked up in the constructor.
		/// </summary>
		public enum StateDetailsEnum
        {
            Threshold,
            AttackTime,
            ReleaseTime,
            Hold,
            Knee,
            TimeReleaseMain,
            TimeReleaseAux,
            TimeReleasePfc,
            Attack,
            Recover,
            StandardThreshold,
            InputFilterAttackTimeSec,
            InputFilterReleaseTimeSec,
            HoldTime,

            // DalroVio.Audio.Models.Ipal's M-Drive model: PrimaryValue is the threshold; CoilImpedance (value not given by the sources).
            PrimaryValue = Threshold,

            // DalroVio.Audio.Models.Ipal.UI's IPAL limiter view model: the names it gives to AttackTime and Threshold.
            ATTACK_TIME = AttackTime,
            THRESHOLD = Threshold,
            CoilImpedance = HoldTime + 1,

            // Armonia.Workspace's source-channel entity's name for the release time (beside Attack and Hold).
            Release = ReleaseTime
        }

		#endregion

		#endregion

		#region Fields

        /// <summary>
        /// Backing field for MaxSupportedThreshold; set to the threshold maximum at the end of
        /// construction.
        /// </summary>
        private double m_maxSupportedThreshold;

        #endregion

        #region Implemtation of ILimiter

        /// <summary>
        /// Explicit interface members expose the concrete components as editable ones to ILimiter
        /// callers.
        /// </summary>
        IEditableComponent<double> ILimiter.Gain
        {
            get { return Gain; }
        }

        IEditableComponent<bool> ILimiter.Enable
        {
            get { return Enable; }
        }

        IEditableComponent<double> ILimiter.Threshold
        {
            get { return Threshold; }
        }

        IEditableComponent<double> ILimiter.AttackTime
        {
            get { return AttackTime; }
        }

        IEditableComponent<double> ILimiter.ReleaseTime
        {
            get { return ReleaseTime; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether to use the gain or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use gain]; otherwise, <c>false</c>.
        /// </value>
        public bool UseGain { get; set; }

        /// <summary>
        /// Gets the gain.
        /// </summary>
        /// <value>
        /// The gain.
        /// </value>
        public Gain Gain { get; private set; }

        /// <summary>
        /// Gets the enable.
        /// </summary>
        /// <value>
        /// The enable.
        /// </value>
        public Enable Enable { get; private set; }

        /// <summary>
        /// Gets the threshold.
        /// </summary>
        /// <value>
        /// The threshold.
        /// </value>
        public Threshold Threshold { get; private set; }

        /// <summary>
        /// Gets or sets the maximum supported threshold within the selected model.
        /// </summary>
        /// <value>
        /// The maximum supported threshold.
        /// </value>
        public double MaxSupportedThreshold
        {
            get { return m_maxSupportedThreshold; }
            set
            {
                // Equal values are ignored so no notification is raised.
                if (value == m_maxSupportedThreshold)
                    return;

                m_maxSupportedThreshold = value;

                // Notify that the property changed.
                OnPropertyChanged(nameof(MaxSupportedThreshold));
            }
        }

        /// <summary>
        /// Gets the attack time.
        /// </summary>
        /// <value>
        /// The attack time.
        /// </value>
        public DoubleComponent AttackTime { get; private set; }
        
        /// <summary>
        /// Gets or sets whether to use the attack or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use attack]; otherwise, <c>false</c>.
        /// </value>
        public bool UseAttack { get; set; }

        /// <summary>
        /// Gets or sets whether to use the hold or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use hold]; otherwise, <c>false</c>.
        /// </value>
        public bool UseHold { get; set; }

        /// <summary>
        /// Gets the hold.
        /// </summary>
        /// <value>
        /// The hold.
        /// </value>
        public DoubleComponent Hold { get; private set; }

        /// <summary>
        /// Gets the release time.
        /// </summary>
        /// <value>
        /// The release time.
        /// </value>
        public DoubleComponent ReleaseTime { get; private set; }

        /// <summary>
        /// Gets or sets whether to use the release or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use release]; otherwise, <c>false</c>.
        /// </value>
        public bool UseRelease { get; set; }

        #endregion

        #region Construction

        /// <summary>Protected constructor to avoid creation of block</summary>
        /// <param name="blockId">The block id</param>
        /// <param name="parent">The parent IComponentContainer</param>
        /// <param name="useGain">Whether to use the gain or not.</param>
        protected BaseLimiterProcessingBlock(string blockId, IComponentContainer parent, bool useGain = false)
            : this(blockId, null, parent, useGain)
        {
		}

        /// <summary>Protected constructor to avoid creation of block</summary>
        /// <param name="blockId">The block id</param>
        /// <param name="components">The components</param>
        /// <param name="parent">The parent IComponentContainer</param>
        /// <param name="useGain">Whether to use the gain or not.</param>
        protected BaseLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useGain = false)
			: base(blockId, components, parent)
		{
            // by default limiter uses threshold, attack and release. Derived blocks can enable additional features as needed based on supported features.
            UseGain = useGain;
            // Attack and release are on by default; derived blocks may turn them off.
            UseAttack = true;
            UseRelease = true;

            // With no root entity UseHold stays false.
            if (RootEntity != null)
            {
				// Hold is used only when the root model implements ISupportLimitersHold.
				UseHold = RootEntity.Model is ISupportLimitersHold;
            }

            // These casts throw if the returned details are not NumericalChangeableStateDetails,
            // so every descriptor used here must map to that type.
            var gainStateDetails = (NumericalChangeableStateDetails)GetStateDetails<double>(Audio.Common.Components.StateDetailsEnum.Gain);
            // All components are built in the constructor even when their Use flag is false; the
            // flags only decide what EnableInvokeCommand resends.
            this.Gain = new Gain(
                this,
                gainStateDetails, 
				GainInvokeCommand, 
				IsNotInitializing,
                nameof(Gain));
            AddComponent(this.Gain);

            this.Enable = new Enable(
                this,
                GetStateDetails<bool>(Audio.Common.Components.StateDetailsEnum.Enable),
			    EnableInvokeCommand,
				IsNotInitializing,
                nameof(Enable));

            AddComponent(this.Enable);

		    var thresholdStateDetails = (NumericalChangeableStateDetails)GetStateDetails<double>(StateDetailsEnum.Threshold);
            this.Threshold = new Threshold(
                this,
                thresholdStateDetails,
                ThresholdInvokeCommand,
				IsNotInitializing,
                nameof(Threshold));

            AddComponent(this.Threshold);
            
            var attackTimeStateDetails = (NumericalChangeableStateDetails)GetStateDetails<double>(StateDetailsEnum.AttackTime);
            this.AttackTime = new DoubleComponent(
                this,
                attackTimeStateDetails,
                AttackTimeInvokeCommand,
				IsNotInitializing,
                nameof(AttackTime));

            AddComponent(this.AttackTime);

            var releaseTimeStateDetails = (NumericalChangeableStateDetails)GetStateDetails<double>(StateDetailsEnum.ReleaseTime);
            this.ReleaseTime = new DoubleComponent(
                this,
                releaseTimeStateDetails,
				ReleaseTimeInvokeCommand,
				IsNotInitializing,
                nameof(ReleaseTime));

            AddComponent(this.ReleaseTime);

            // Hold is always created, even when UseHold is false.
            var holdStateDetails = (NumericalChangeableStateDetails)GetStateDetails<double>(StateDetailsEnum.Hold);
            this.Hold = new DoubleComponent(
                this,
                holdStateDetails,
                HoldInvokeCommand,
                IsNotInitializing,
                nameof(Hold));

            AddComponent(this.Hold);

		    // This virtual call runs during base construction, so overrides run before the derived
		    // constructor body.
		    MaxSupportedThreshold = GetDefaultMaxSupportedThreshold();
        }

        #endregion

	    /// <summary>
	    /// Gets the default max supported threshold.
	    /// </summary>
	    public virtual double GetDefaultMaxSupportedThreshold()
	    {
	        // Any ranged details give the maximum: DalroVio.Entities's RangedStateDetails and DalroVio.Audio's numerical details alike.
	        return 
                ((IRangedStateDetails<double>)GetStateDetails<double>(StateDetailsEnum.Threshold)).Maximum;
	    }

        #region Invoke Methods

        /// <summary>
        /// Enables the invoke command.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public virtual void EnableInvokeCommand(bool value)
        {
            // On enable, the current values are sent first so the device runs with them as soon as
            // Enable is applied.
            if (value == true)
            {
                if (UseGain)
                {
                    // Gain and threshold are sent in their editable form while attack and release
                    // are sent decoded, matching what each invoke expects.
                    Gain.InvokeCommand.Invoke(Gain.EditableState);
                }

                Threshold.InvokeCommand.Invoke(Threshold.EditableState);

                if (UseAttack)
                {
                    AttackTime.InvokeCommand.Invoke(AttackTime.DecodedEditableState);
                }

                if (UseRelease)
                {
                    ReleaseTime.InvokeCommand.Invoke(ReleaseTime.DecodedEditableState);
                }

                // Hold is resent only when the model supports it.
                if (UseHold)
                {
                    Hold.InvokeCommand.Invoke(Hold.DecodedEditableState);
                }
            }

            // Enable is always sent last, and on disable it is the only command sent.
            InvokeCommand(new SetEnable(value, $"{GetBlockPath()}.Enable"));
        }

        /// <summary>
        /// Gains the invoke command.
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void GainInvokeCommand(double value)
        {
            // The value is normalized with the component's state details before sending; each
            // invoke below does the same for its own component.
            InvokeCommand(new SetGain(((NumericalChangeableStateDetails)Gain.StateDetails).GetNormalizedValue(value), $"{GetBlockPath()}.Gain"));
        }

        /// <summary>
        /// Attack time invokes the command.
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void AttackTimeInvokeCommand(double value)
        {
            InvokeCommand(new SetDoubleValue(((NumericalChangeableStateDetails)AttackTime.StateDetails).GetNormalizedValue(value), $"{GetBlockPath()}.AttackTime"));
        }

        /// <summary>
        /// Thresholds the invoke command.
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void ThresholdInvokeCommand(double value)
        {
            InvokeCommand(new SetThreshold(((NumericalChangeableStateDetails)Threshold.StateDetails).GetNormalizedValue(value), $"{GetBlockPath()}.Threshold"));
        }

        /// <summary>
        /// Release time invokes the command.
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void ReleaseTimeInvokeCommand(double value)
        {
            InvokeCommand(new SetDoubleValue(((NumericalChangeableStateDetails)ReleaseTime.StateDetails).GetNormalizedValue(value), $"{GetBlockPath()}.ReleaseTime"));
        }

        /// <summary>
        /// Holds the invoke command.
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void HoldInvokeCommand(double value)
        {
            InvokeCommand(new SetDoubleValue(((NumericalChangeableStateDetails)Hold.StateDetails).GetNormalizedValue(value), $"{GetBlockPath()}.Hold"));
        }

		#endregion
	}
}
