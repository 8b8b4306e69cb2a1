/*
 * Describes the 604 model without Dante, with the same 0 to 75 W Preset threshold as Mezzo604.
 * MezzoNoDanteModel gives it the "A" suffixed names and "604_ND" as the first base constructor
 * argument. It declares no line-out ways or zone limit.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;

    using System;
    using System.Collections.Generic;

    public class Mezzo604NoDante : MezzoNoDanteModel
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 75, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public Mezzo604NoDante() : base(version: "604") { }

        /// <summary>
        /// Preset comes from the local table, and other ids fall back to the base lookup.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
