/*
 * Describes the 12K4 model on top of OttocanaliDanteHGT. It fixes a sorting index and answers
 * lookups for five limiter threshold ids from its own static table. Every other id goes to the
 * base lookup.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;

namespace DalroVio.Audio.Models.Flexa.Ottocanali
{
    public class Ottocanali12K4 : OttocanaliDanteHGT
    {
        /// <summary>
        /// Shared by all instances. The five entries differ only in the third argument (100, 140,
        /// 140, 1500, 30) and in the unit.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            {StateDetailsMaxSupportedThresholdEnum.RmsLimiter,new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt)},
            {StateDetailsMaxSupportedThresholdEnum.PeakLimiter,new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)},
            {StateDetailsMaxSupportedThresholdEnum.ClipLimiter,new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)}, 
            {StateDetailsMaxSupportedThresholdEnum.PowerLimiter,new NumericalChangeableStateDetails(0, 0, 1500, 0.1, 1, UnitMeasure.Watt)},
            {StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere)}
        };
        public override int SortingIndex
        {
            get { return -499; }
        }

        public Ottocanali12K4() : base("12K4")
        {
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // When the table has the id, the base is never asked. Otherwise TryGetValue leaves
            // details null, and the base call overwrites it and decides the result.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }

    }

}
