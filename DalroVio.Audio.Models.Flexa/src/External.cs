/*
 * Defines a block that exposes one meter, TempAmbPeak, whose state details are the Celsius entry
 * of a class-wide register. The meter is created in the constructor through GetStateDetails, which
 * checks this register before the base lookup.
 */
using System;
using System.Collections.Generic;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa
{
    public class External : BlockBase
    {
        public enum StateDetailsEnum
        {
            Temp
        }

        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        static External()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                { StateDetailsEnum.Temp, new NumericalChangeableStateDetails(100d, 0d, 100d, 1d, 5d, UnitMeasure.Celsius) },
            };
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // A registered id whose details are not IStateDetails<T> gives null through 'as'. Ids
            // that are not registered go to the base lookup.
            IStateDetails<T> r = null;
            if (m_StateDetailsRegister.ContainsKey(objectId))
                r = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            else
                r = base.GetStateDetailsInternal<T>(objectId);

            return r;
        }

        public External(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent, null, null, 0)
        {
            // Requests the Temp details as double so the meter gets the registered numeric
            // details.
            TempAmbPeak = new Meter(this, GetStateDetails<double>(StateDetailsEnum.Temp), "TempAmbPeak");
        }

        public Meter TempAmbPeak { get; private set; }
    }
}
