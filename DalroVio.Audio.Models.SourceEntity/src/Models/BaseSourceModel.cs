/*
 * Supplies shared metadata and state-detail tables for source models. A static constructor builds
 * two lookup tables once. The descriptor-keyed table is empty. The enum-keyed table covers signal
 * level, mute, source format, type, channel type and channel count. The two TryExtractStateDetails
 * overrides answer lookups from these tables. Subclasses supply UniqueId, which CompatibilityId
 * reuses.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Models.SourceEntity.Blocks;
using DalroVio.Entities;
using static DalroVio.Entities.BaseEntityModel;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;
using DalroVio.Generic;
using DalroVio.Globalization;


namespace DalroVio.Audio.Models.SourceEntity.Models
{
    public abstract class BaseSourceModel : ComponentAware, DalroVio.Audio.Entities.SourceEntities.ISourceModel
    {
        #region Models definitions

        /// <summary>
        /// Stays empty after the static constructor, so descriptor lookups through this table never
        /// succeed.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsRegister;
        /// <summary>
        /// Keys mix values from two enum types. Boxed Enum equality compares both type and value,
        /// so equal numbers from different enums stay separate keys.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegisterEnum;

        /// <summary>
        /// Runs once before the type is first used, so every subclass and instance reads the same
        /// two table instances. The signal level entry defaults to 0 dB within -60 to 15, steps by
        /// 0.1, shows one decimal, and flags its minimum as negative infinity.
        /// </summary>
        static BaseSourceModel()
        {
            m_stateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
            };

            // Shared by every source model; subclasses may shadow entries by checking their own
            // table before falling back to this one.
            m_stateDetailsRegisterEnum = new Dictionary<Enum, IStateDetails>()
            {

                {
                    StateDetailsEnum.SourceSignalLevel, new NumericalChangeableStateDetails(
                        defaultValue: 0,
                        minimum: -60,
                        maximum: 15,
                        smallChange: 0.1,
                        largeChange: 0.1,
                        unitMeasure: UnitMeasure.Decibel
                    )
                    {
                        MinimumIsNegativeInfinity = true,
                        DecimalDigits = 1,
                    }
                },
                { StateDetailsEnum.SourceMuted, new BooleanStateDetails(false) },

                { SourceEntityWrapper.StateDetails.SourceFormat, new StateDetails<SourceFormat?>() },
                { SourceEntityWrapper.StateDetails.SourceType, new StateDetails<SourceType?>() },
                { SourceEntityWrapper.StateDetails.SourceChannelsType, new StateDetails<SourceChannelsTypeEnum?>() },
                { SourceEntityWrapper.StateDetails.SourceChannelsQuantity, new StateDetails<int>(0) },
            };
        }

        #endregion

        #region Models

        /// <summary>
        /// Each subclass's compatibility key is whatever UniqueId it reports.
        /// </summary>
        public override string CompatibilityId => UniqueId;
        public override bool IsHidden => true;
        public override string Manufacturer => "Components";
        public override string Category => "Sources";
        public override string Description => "A standard source trasmitter";
        public override IDeviceFamily DeviceFamily => SourceModelFamily.Istance;


        /// <summary>
        /// Entity details come from the model's own tables rather than from a widget.
        /// </summary>
        public override bool AreEntitiesDetailedFromWidget => false;
        public override bool AreEntitiesDetailed => true;

        #endregion

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // No descriptor-keyed details are registered, so this lookup always fails and returns
            // false with details null.
            if (m_stateDetailsRegister.TryGetValue(descriptor, out details))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Example: StateDetailsEnum.SourceMuted yields the BooleanStateDetails with default false
        /// and returns true.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Enum keys not in the table return false so callers can fall through to other
            // details.
            if (m_stateDetailsRegisterEnum.TryGetValue(stateDetailsId, out details))
                return true;
            else
                return false;
        }
      
    }
}
