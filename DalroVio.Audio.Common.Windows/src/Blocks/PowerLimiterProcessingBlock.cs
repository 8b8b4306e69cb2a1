/*
 * Describes a power limiter block, with knee details in watts plus the locking code and locking
 * area, all in a static register. GetStateDetailsInternal checks that register before deferring to
 * the inherited lookup, and the constructors turn off gain and frequency shaping and mark the
 * block removable.
 */
using DalroVio.Audio.Common.Windows.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common.Windows.Blocks
{
    public class PowerLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Static field(s)

        /// <summary>
        /// Created and filled once by the static constructor and shared by all power limiter
        /// instances. Keys that are not in it, such as Flags, go to the base lookup.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Static constructor(s)

        static PowerLimiterProcessingBlock()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Knee, new NumericalChangeableStateDetails(40, 40, 5000, 0.01, 5, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        #endregion

        #region Constructor(s)

        public PowerLimiterProcessingBlock(string blockId, IComponentContainer parent) : 
            base(blockId, parent, false, false)
        {
            this.CanBeRemoved = true;
        }

        public PowerLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : 
            base(blockId, components, parent, false, false)
        {
            this.CanBeRemoved = true;
        }

        #endregion

        #region Methods

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // A key that is present but holds details of another type gives null here rather
                // than reaching the base. For example, LockingCode, stored as
                // StateDetails<string>, requested with T = bool.
                result = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }

        #endregion
    }
}
