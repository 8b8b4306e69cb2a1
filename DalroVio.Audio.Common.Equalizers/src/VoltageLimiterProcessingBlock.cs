/*
 * Declares a voltage limiter that answers state-detail lookups from its own static register before
 * deferring to LimiterProcessingBlock. Protected constructors expose the last base flag as
 * useEqualizer, so a subclass can set it while the public constructors keep it false. The register
 * is filled once, in the static constructor.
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
    public class VoltageLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Private fields

        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();

        #endregion

        #region Constructors

        static VoltageLimiterProcessingBlock()
        {
            // The threshold uses UnitMeasure.Volt. Because the lookup checks this register first,
            // this entry shadows any threshold details the base might supply.
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(80, 0, 200, 0.01, 5, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        /// <summary>
        /// Chains through the protected constructor with useEqualizer false, so both public paths
        /// reach the base with false, false.
        /// </summary>
        public VoltageLimiterProcessingBlock(string blockId, IComponentContainer parent)
            : this(blockId, parent, false) { }

        public VoltageLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, false, false) { }

        /// <summary>
        /// The first base flag is always false here; only the last one varies.
        /// </summary>
        protected VoltageLimiterProcessingBlock(string blockId, IComponentContainer parent, bool useEqualizer)
            : base(blockId, parent, false, useEqualizer) { }
        protected VoltageLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useEqualizer)
            : base(blockId, components, parent, false, useEqualizer) { }

        #endregion

        #region Protected methods

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> res;
            // A derived class without its own override reaches this lookup and this register.
            if (m_StateDetailsRegister.ContainsKey(objectId))
                res = m_StateDetailsRegister[objectId] as StateDetails<T>;
            else
                res = base.GetStateDetailsInternal<T>(objectId);

            return res;
        }

        #endregion
    }
}
