/*
 * Describes a current limiter block: a static register holds the state details it overrides (knee
 * in amperes, locking code, locking area), and GetStateDetailsInternal checks that register before
 * falling back to the inherited lookup. Both constructors turn off gain and frequency shaping in
 * the base and mark the block removable.
 */
using DalroVio.Audio.Common.Windows.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Blocks
{
    public class CurrentLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Static field(s)

        /// <summary>
        /// Shared by every instance and filled once by the static constructor. Keys are boxed enum
        /// values, so an entry matches only a key of the same enum type and value:
        /// LimiterProcessingBlock.StateDetailsEnum.Knee does not find the
        /// BaseLimiterProcessingBlock Knee entry.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Static constructor(s)

        static CurrentLimiterProcessingBlock()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Knee, new NumericalChangeableStateDetails(10, 0.1, 150, 0.0001, 5, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        #endregion  

        #region Constructor(s)

        public CurrentLimiterProcessingBlock(string blockId, IComponentContainer parent) :
            base(blockId, parent, false, false)
        {
            this.CanBeRemoved = true;
        }

        public CurrentLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) :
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
                // If the stored details are not an IStateDetails<T> for the requested T, the cast
                // yields null and the base lookup is not tried. For example, asking for
                // LockingArea, which is stored as StateDetails<bool>, with T = string returns
                // null.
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
