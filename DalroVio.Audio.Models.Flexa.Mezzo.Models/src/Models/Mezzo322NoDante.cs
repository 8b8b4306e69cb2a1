/*
 * Describes the 322 model without Dante: two line-out ways on indexes 2 and 3, a two-zone limit,
 * the "MEZZO_2CH" compatibility id and a 0 to 40 W preset threshold, like Mezzo322. Through
 * MezzoNoDanteModel it gets names ending in "A" and "322_ND" as the first base constructor
 * argument.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Audio.Models.Flexa.Interfaces;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;

    using System;
    using System.Collections.Generic;

    public class Mezzo322NoDante : MezzoNoDanteModel, IHaveCustomMatrixDefaults, IHaveLineOutWays, ILimitMaxZones
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 40, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public IReadOnlyList<int> LineOutWaysIndexes { get; }

        public int MaxZones { get => 2; }

        public override string CompatibilityId { get => "MEZZO_2CH"; }

        public Mezzo322NoDante() : base(version: "322") => LineOutWaysIndexes = new List<int>() { 2 /* LO01 */, 3 /* LO02 */ }.AsReadOnly();

        /// <summary>
        /// Local entries take precedence; for any other id the result and out value come from the
        /// base lookup.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        /// <summary>
        /// Uses Mezzo602's parity rule, so each input is a default node for the outputs of its own
        /// parity.
        /// </summary>
        public bool IsIdentityMatrixNode(int inputId, int outputId) => Mezzo602.IsLineLevelInputMatrixIdentity(inputId, outputId);
    }
}
