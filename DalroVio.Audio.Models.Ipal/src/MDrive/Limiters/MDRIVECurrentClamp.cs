/*
 * Gives the current clamp its own settings for threshold, attack time and release time, and leaves
 * every other setting to IPALCurrentClamp. A static register is built once by the static
 * constructor and shared by every instance. It maps each of the three keys to a
 * NumericalChangeableStateDetails. GetStateDetailsInternal looks in this register first and asks
 * the base class only when the key is absent.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Ipal.MDrive.Limiters
{
    public class MDRIVECurrentClamp : IPALCurrentClamp
    {
        /// <summary>
        /// Keys are boxed enum values, so a lookup matches only an equal value of the same enum
        /// type.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVECurrentClamp()
        {
            // Dictionary.Add throws on a repeated key, which would fail the static initialization
            // of the type, so each key may be added only once.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

            // Custom state details.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, 
                     new NumericalChangeableStateDetails(140, 5, 140, 1, 5, UnitMeasure.Ampere));
            // The normalized bounds 1 and 0.01 are the 1000 and 10 millisecond arguments divided
            // by 1000. Release time below uses identical arguments.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, 
                     new NumericalChangeableStateDetails(100, 10, 1000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 1, NormalizedMinimum = 0.01 });

            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, 
                     new NumericalChangeableStateDetails(100, 10, 1000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 1, NormalizedMinimum = 0.01 });
        }

        public MDRIVECurrentClamp(IComponentContainer parent)
            : base(parent)
        { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // If the stored entry is not a StateDetails<T> for the requested T, the as cast
                // gives null and null is returned without asking the base class.
                result = m_stateDetailsRegister[objectId] as StateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }

    }
}
