/*
 * Describes the 324 model without Dante. Its threshold table matches Mezzo324, with a 0 to 75 W
 * Preset range, while MezzoNoDanteModel supplies the "A" name suffixes and the "324_ND"
 * identifier. It declares no line-out ways or zone limit.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;

    using System;
    using System.Collections.Generic;

    public class Mezzo324NoDante : MezzoNoDanteModel
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 75, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public Mezzo324NoDante() : base(version: "324") { }

        /// <summary>
        /// The local table is checked first, so Preset never reaches the base lookup.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
