/*
 * Configures a voltage-based RMS limiter block for the Flexa model, with attack and release
 * registered in seconds and no unit conversion hooks. A static registry shared by all instances
 * overrides the threshold, attack and release details. Each instance gets a soft-knee child block
 * on construction. Status updates are validated, then stripped of frequency-shaping and soft-knee
 * entries the root model cannot support, before the base applies them.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class FlexaRmsLimiter :
        VoltageFrequencyShapingLimiterProcessingBlock,
        ISupportSoftKnee,
        ISupportBaseStatusValidation
    {
        #region Attributes
        /// <summary>
        /// Filled once in the static constructor and read by GetStateDetailsInternal ahead of the
        /// base lookup.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsReg;
        #endregion

        #region Properties
        public SoftKnee SoftKnee { get; set; }
        #endregion

        #region Constructors
        static FlexaRmsLimiter()
        {
            m_StateDetailsReg = new Dictionary<Enum, IStateDetails>();
            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, 
                new NumericalChangeableStateDetails(150, 10, 300, 
                    0.1, 5, 
                    UnitMeasure.Volt));

            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, 
                new NumericalChangeableStateDetails(0.2, 0.01, 30, 
                    0.01, 1,
                    UnitMeasure.Second));

            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, 
                new NumericalChangeableStateDetails(0.8, 0.01, 30, 
                    0.01, 1,
                    UnitMeasure.Second));
        }

        public FlexaRmsLimiter(
            string blockId, 
            IComponentContainer parent)
            : base(blockId, parent)
        {
            Initialize();
        }

        public FlexaRmsLimiter(
            string blockId,
            IEnumerable<IComponent> components,
            IComponentContainer parent)
            : base(blockId, components, parent)
        {
            Initialize();
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Called from both constructors after the base constructor has run. AddBlock attaches the
        /// soft knee to this block, and the property keeps a direct reference to it.
        /// </summary>
        private void Initialize()
        {
            SoftKnee = new SoftKnee("SoftKnee", this);
            AddBlock(SoftKnee);
        }

        protected override void InnerInitialize()
        {
            // The base runs first so that the visibility set next is not overwritten.
            base.InnerInitialize();
            //to override base block visibility
            IsVisible.EditableState = true;
        }
        #endregion

        #region Override
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> val;
            // A stored entry that does not implement IStateDetails<T> yields null rather than the
            // base's details.
            if (m_StateDetailsReg.ContainsKey(objectId))
                val = m_StateDetailsReg[objectId] as IStateDetails<T>;
            else
                val = base.GetStateDetailsInternal<T>(objectId);
            return val;
        }
        #endregion

        #region IRmsLimiter Members
        public override double GetDefaultMaxSupportedThreshold()
        {
            // Negative infinity marks a missing or non-numerical max-threshold entry.
            NumericalChangeableStateDetails details = this.GetStateDetails<double>(StateDetailsMaxSupportedThresholdEnum.RmsLimiter) as NumericalChangeableStateDetails;
            if (details != null)
                return (details.Maximum);

            return double.NegativeInfinity;
        }
        #endregion

        #region ISupportBaseStatusValidation Members
        public override void SetStatus(BaseStatus status, 
            StatusOperation operation = StatusOperation.Set)
        {
            // Validation runs before the registry is touched, so an invalid status leaves both the
            // status and the block unchanged.
            if (this.CheckBaseStatusData(status) == BaseStatusData.DataNotValid)
                throw new InvalidDataException("Invlid status");

            IEntity root = this.RootEntity;
            if (root != null)
            {
                // These removals edit the caller's status object, so it no longer has the eq or
                // softknee entries after the call.
                if (!(root.Model is ISupportLimitersFrequencyShaping))
                    status.Registry.Remove("eq");

                if (!(root.Model is ISupportLimitersSoftKnee))
                    status.Registry.Remove("softknee");
            }

            base.SetStatus(status, operation);
        }

        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            try
            {
                IEntity root = this.RootEntity;
                if (root == null)
                    return BaseStatusData.DataNotValid;

                // The soft-knee check decides the result only once frequency shaping has passed.
                // Exceptions in either check become DataNotValid.
                return CheckStatusHelper.CheckForFreqShape(status, root.Model) == BaseStatusData.DataNotValid ?
                     BaseStatusData.DataNotValid :
                     CheckStatusHelper.CheckForSoftKnee(status, root.Model);
            }
            catch
            {
                return BaseStatusData.DataNotValid;
            }
        }
        #endregion
    }
}
