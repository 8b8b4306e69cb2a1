/*
 * Configures a watt-based power limiter block for the Flexa model. Its static registry sets
 * threshold, attack and release details, and the threshold entry is chosen by software version
 * once, when the type is first used. Turning Enable on makes the block visible in two ways:
 * through a change handler subscribed in InnerInitialize and removed in DisposeComponents, and
 * again after each status update. Status updates are validated and then applied only when the root
 * model supports true power limiting.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;
using System.IO;
using Component = DalroVio.Entities.Components.Base.Component<bool>;
using DalroVio.Globalization;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Versioning;
using DalroVio.Audio.Common.Equalizers;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class FlexaPowerLimiter : 
        PowerLimiterProcessingBlock,
        ISupportBaseStatusValidation
    {
        #region Attributes
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsReg;
        #endregion

        #region Constructors
        static FlexaPowerLimiter()
        {
            m_StateDetailsReg = new Dictionary<Enum, IStateDetails>();

            // The version check runs once, in the static constructor, so the choice holds for the
            // rest of the process. The two registrations differ only in the second numeric
            // argument: 5 for FLX_1_2 and 40 otherwise.
            if(VersionHandler.IsAny(new[] { VersionType.FLX_1_2 }))
                m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, 
                new NumericalChangeableStateDetails(3500, 5, 7000, 
                    1, 5, 
                    UnitMeasure.Watt));
            else
                m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.Threshold,
                new NumericalChangeableStateDetails(3500, 40, 7000,
                    1, 5,
                    UnitMeasure.Watt));

            // Attack and release are registered in seconds, and this class sets no encode/decode
            // hooks for them, unlike the peak limiter.
            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime,
                new NumericalChangeableStateDetails(2, 0.1, 30, 
                    0.01, 1,
                    UnitMeasure.Second));

            m_StateDetailsReg.Add(
                BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime,
                new NumericalChangeableStateDetails(4, 0.2, 30,
                    0.01, 1,
                    UnitMeasure.Second));
        }

        public FlexaPowerLimiter(
            string blockId, 
            IComponentContainer parent) 
            : base (blockId, parent)
        {
        }

        public FlexaPowerLimiter(
            string blockId, 
            IEnumerable<IComponent> components, 
            IComponentContainer parent) :
            base(blockId, components, parent)
        {
        }
        #endregion

        #region Initialize
        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            // Subscribed after base initialization. DisposeComponents removes the same handler,
            // and the two must stay paired, or the Enable component keeps a reference to this
            // block through the event.
            Enable.PropertyChanged += Enable_PropertyChanged;
        }

        private void Enable_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Reacts only to EditableState changes raised by an Enable component. Enabling forces
            // the block visible, but disabling never hides it again.
            if (e.PropertyName != nameof(RemoteableComponent<bool>.EditableState))
                return;

            if (sender is not Enable component)
                return;

            if (component.EditableState)
            {
                IsVisible.EditableState = true;
            }
        }

        protected override void DisposeComponents()
        {
            base.DisposeComponents();
            // Unsubscribes after the base disposal. Enable is still dereferenced here, so it must
            // not be null at this point.
            Enable.PropertyChanged -= Enable_PropertyChanged;
        }
        #endregion

        #region Overrides        
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> val;
            // Registry entries win over the base. A stored entry that does not implement
            // IStateDetails<T> gives null, not the base's details.
            if (m_StateDetailsReg.ContainsKey(objectId))
                val = m_StateDetailsReg[objectId] as IStateDetails<T>;
            else
                val = base.GetStateDetailsInternal<T>(objectId);
            return val;
        }
        #endregion

        #region IPowerLimiter Members
        public override double GetDefaultMaxSupportedThreshold()
        {
            // Returns the Maximum of the power limiter's max-supported-threshold details, or
            // negative infinity when the lookup gives nothing of that type.
            NumericalChangeableStateDetails details = this.GetStateDetails<double>(StateDetailsMaxSupportedThresholdEnum.PowerLimiter) as NumericalChangeableStateDetails;
            if (details != null)            
                return (details.Maximum);

            return double.NegativeInfinity;
        }
        #endregion

        #region ISupportBaseStatusValidation Members
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
        {
            // An invalid status, or one whose check throws, aborts with an exception before
            // anything is applied.
            if (this.CheckBaseStatusData(status) == BaseStatusData.DataNotValid)
                throw new InvalidDataException("Invlid status");

            IEntity root = this.RootEntity;
            // Unlike the voltage limiters, an unsupported model makes the whole update return
            // without applying anything, rather than stripping single entries.
            if (root is null || root.Model is not ISupportTruePowerLimiter)
                return;

            base.SetStatus(status, operation);
            // Repeats the Enable handler's rule after the update, because PropertyChanged may not
            // fire when Enable keeps its value. This keeps an enabled limiter visible.
            if (Enable.EditableState)
                IsVisible.EditableState = true;
        }

        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            try
            {
                IEntity root = this.RootEntity;
                if (root == null)
                    return BaseStatusData.DataNotValid;

                // Only the Enable data is checked, against whether the root model implements
                // ISupportTruePowerLimiter. A missing root counts as invalid.
                return CheckStatusHelper.CheckForEnable<ISupportTruePowerLimiter>(status, root.Model);
            }
            catch
            {
                return BaseStatusData.DataNotValid;
            }
        }
        #endregion
    }
}
