/*
 * Declares the power-limiter counterpart of the current limiter. It follows the same path: a
 * static register, filled once in the static constructor, answers state-detail lookups first. Any
 * key not in the register is passed on to LimiterProcessingBlock.GetStateDetailsInternal.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Components;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common
{
    public class PowerLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Private fields

        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();

        #endregion

        #region Constructors

        static PowerLimiterProcessingBlock()
        {
            // The threshold entry here is expressed in UnitMeasure.Watt. The locking entries start
            // as a null string and false, as in the other limiter blocks.
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(40, 40, 5000, 0.01, 5, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        public PowerLimiterProcessingBlock(string blockId, IComponentContainer parent)
            : base(blockId, parent, false, false) { }

        public PowerLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent, false, false) { }
        #endregion

        #region Protected methods

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> res;
            // A registered key with a mismatched T returns null rather than reaching the base.
            // Unregistered keys such as those the base defines flow through unchanged.
            if (m_StateDetailsRegister.ContainsKey(objectId))
                res = m_StateDetailsRegister[objectId] as StateDetails<T>;
            else
                res = base.GetStateDetailsInternal<T>(objectId);

            return res;
        }

        #endregion
    }
}
