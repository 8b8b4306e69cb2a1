/*
 * Describes the Dante-equipped 604 model. Apart from its version string, it changes only the
 * Preset threshold, which runs from 0 to 75 W in 0.1 W steps with one decimal place. It declares
 * no line-out ways, zone limit or matrix defaults.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;

    using System;
    using System.Collections.Generic;

    public class Mezzo604 : MezzoDanteModel
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 75, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public Mezzo604() : base(version: "604") { }

        /// <summary>
        /// The local table is checked first, so its Preset range shadows the base class.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
