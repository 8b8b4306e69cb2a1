/*
 * Configures a voltage-based peak limiter block for the Flexa model. A static registry supplies
 * its own threshold, attack and release details, which take precedence over the base lookup. Each
 * instance also gets a soft-knee child block when it is constructed. Status updates first pass
 * CheckBaseStatusData; then any entries the root model cannot support are stripped from the status
 * registry before the base applies it.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class FlexaPeakLimiter :
        VoltageFrequencyShapingLimiterProcessingBlock,
        IPeakLimiter,
        ISupportSoftKnee,
        ISupportBaseStatusValidation
    {

        #region Attributes
        /// <summary>
        /// Filled once by the static constructor and only read afterwards. GetStateDetailsInternal
        /// consults it before the base lookup, so any key present here replaces the base class's
        /// details for every instance.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsReg;
        #endregion

        #region Properties
        public SoftKnee SoftKnee { get; set; }
        #endregion

        #region Constructors
        static FlexaPeakLimiter()
        {
            m_StateDetailsReg = new Dictionary<Enum, IStateDetails>();
            // Threshold is registered in volts, while the attack and release entries below use
            // milliseconds; the RMS limiter uses seconds for those.
            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, 
                new NumericalChangeableStateDetails(200, 10, 380, 
                    0.1, 5, 
                    UnitMeasure.Volt));

            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, 
                new NumericalChangeableStateDetails(2, 0.3,2000, 
                    0.1, 10, 
                    UnitMeasure.Millisecond));

            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, 
                new NumericalChangeableStateDetails(32, 3, 8000,
                    1, 10,
                    UnitMeasure.Millisecond));
        }

        public FlexaPeakLimiter(
            string blockId, 
            IComponentContainer parent)
            : base(blockId, parent)
        {
            Initialize();
        }

        public FlexaPeakLimiter(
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
        /// Runs from both constructors after the base constructor has finished. The encode/decode
        /// hooks give attack and release time a seconds-milliseconds conversion pair, matching the
        /// millisecond units registered above.
        /// </summary>
        private void Initialize()
        {
            AttackTime.EncodeValue = ConversionHelper.SecondsToMilliseconds;
            AttackTime.DecodeValue = ConversionHelper.MillisecondsToSeconds;
            ReleaseTime.EncodeValue = ConversionHelper.SecondsToMilliseconds;
            ReleaseTime.DecodeValue = ConversionHelper.MillisecondsToSeconds;

            // AddBlock attaches the soft knee to this block as a child, and the SoftKnee property
            // keeps a direct reference to that same instance.
            SoftKnee = new SoftKnee("SoftKnee", this);
            AddBlock(SoftKnee);
        }

        protected override void InnerInitialize()
        {
            // The base runs first so that the visibility set next is not overwritten by it.
            base.InnerInitialize();
            //to override base block visibility
            IsVisible.EditableState = true;
        }
        #endregion

        #region Override
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> val;
            // A key found here wins over the base. The `as` cast yields null when the stored
            // details do not implement IStateDetails<T> for the requested T; in that case the code
            // does not fall back to the base.
            if (m_StateDetailsReg.ContainsKey(objectId))
                val = m_StateDetailsReg[objectId] as IStateDetails<T>;
            else
                val = base.GetStateDetailsInternal<T>(objectId);
            return val;
        }
        #endregion

        #region IPeakLimiter Members
        public override double GetDefaultMaxSupportedThreshold()
        {
            // Looks up the max-supported-threshold entry for peak limiters and returns its
            // Maximum. If the lookup gives null or a different details type, the method returns
            // negative infinity, which is below any finite threshold.
            NumericalChangeableStateDetails details = this.GetStateDetails<double>(StateDetailsMaxSupportedThresholdEnum.PeakLimiter) as NumericalChangeableStateDetails;
            if (details != null)
                return (details.Maximum);

            return double.NegativeInfinity;
        }
        #endregion

        #region ISupportBaseStatusValidation Members
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
        {            
            // Validation comes before any change. A status judged invalid, including when there is
            // no root entity or when a check threw, aborts with an exception and nothing is
            // applied.
            if (this.CheckBaseStatusData(status) == BaseStatusData.DataNotValid)
                throw new InvalidDataException("Invlid status");

            IEntity root = this.RootEntity;
            if (root != null)
            {
                // When the root model lacks the matching interface, the frequency-shaping and
                // soft-knee entries are removed from the caller's own status object, so
                // base.SetStatus never sees them. The caller's instance stays altered afterwards.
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

                // Frequency shaping is checked first; only when it is not invalid does the
                // soft-knee result become the answer.
                return CheckStatusHelper.CheckForFreqShape(status, root.Model) == BaseStatusData.DataNotValid ?
                     BaseStatusData.DataNotValid :
                     CheckStatusHelper.CheckForSoftKnee(status, root.Model);
            }
            catch
            {
                // Any exception from the checks is reported as invalid data, which SetStatus turns
                // into an InvalidDataException.
                return BaseStatusData.DataNotValid;
            }
        }
        #endregion
    }
}
