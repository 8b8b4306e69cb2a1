/*
 * Gate block for the IPAL family and both MDRIVE DSP generations, with its own limits for three
 * settings. A static dictionary, filled once per type and shared by all instances, holds the
 * threshold, hold time and attenuation details. Any other id falls through to the inherited gate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Family;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using static DalroVio.Audio.Common.BaseLimiterProcessingBlock;

namespace DalroVio.Audio.Models.Ipal.MDrive.Childs
{
    [Description("Gate")]
    [ModelFamily(DSPFamilies.IPAL)]
    [ModelFamily(DSPFamilies.MDRIVE_DSP, DspType.FIRST_GEN)]
    [ModelFamily(DSPFamilies.MDRIVE_DSP, DspType.SECOND_GEN)]
    public class MDRIVEGate : IPALGate
    {
        private readonly static Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVEGate()
        {
            // Threshold runs from -100 to -30 dB (default -70). Hold time runs from 0 to 6500 ms,
            // stepping 1 or 10. Attenuation runs from 0 to 48 dB (default 12).
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                { StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(defaultValue: -70, minimum: -100, maximum: -30, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Decibel) },
                { StateDetailsEnum.HoldTime, new NumericalChangeableStateDetails(defaultValue: 100, minimum: 0, maximum: 6500, smallChange: 1, largeChange: 10, unitMeasure: UnitMeasure.Millisecond) },
                { StateDetailsEnum.Attenuation, new NumericalChangeableStateDetails(defaultValue: 12, minimum: 0, maximum: 48, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Decibel) }
            };
        }

        public MDRIVEGate(IComponentContainer parent) : base(parent) { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // If the stored details don't implement the generic interface for the requested T,
                // the as cast gives null and the base is not asked.
                return m_stateDetailsRegister[objectId] as DalroVio.Entities.Components.Generic.IStateDetails<T>;
            }

            return base.GetStateDetailsInternal<T>(objectId);
        }
    }
}
