/*
 * Declares a current limiter block that answers state-detail lookups from its own static register
 * before falling back to LimiterProcessingBlock. The static constructor fills the register once
 * for the class, with threshold, locking-code and locking-area entries. Every instance then shares
 * that register through GetStateDetailsInternal.
 */
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common
{
    public class CurrentLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Private fields

        /// <summary>
        /// Shared by all instances of this class and filled only in the static constructor.
        /// Dictionary.Add throws on a duplicate key, so each enum value can be registered once.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();

        #endregion

        #region Constructors

        static CurrentLimiterProcessingBlock()
        {
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(10, .1, 150, 0.0001, 5, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        public CurrentLimiterProcessingBlock(string blockId, IComponentContainer parent)
            : base(blockId, parent, false, false) { }

        public CurrentLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, false, false) { }

        #endregion

        #region Protected methods

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> res;
            // When a key is registered, the base is not asked. If the stored entry is not a
            // StateDetails<T> for the requested T, the cast yields null and that null is returned.
            if (m_StateDetailsRegister.ContainsKey(objectId))
                res = m_StateDetailsRegister[objectId] as StateDetails<T>;
            else
                res = base.GetStateDetailsInternal<T>(objectId);

            return res;
        }

        #endregion
    }
}
