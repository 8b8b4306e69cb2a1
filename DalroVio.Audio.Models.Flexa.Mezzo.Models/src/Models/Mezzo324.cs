/*
 * Describes the Dante-equipped 324 model. It differs from its base only in its version string and
 * in a Preset threshold of 0 to 75 W in 0.1 W steps. Unlike the 322 and 602 models, it declares no
 * line-out ways, zone limit or custom matrix defaults.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;

    using System;
    using System.Collections.Generic;

    public class Mezzo324 : MezzoDanteModel
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 75, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public Mezzo324() : base(version: "324") { }

        /// <summary>
        /// Preset resolves to the local 75 W range, and any other id falls through to the base
        /// lookup.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
