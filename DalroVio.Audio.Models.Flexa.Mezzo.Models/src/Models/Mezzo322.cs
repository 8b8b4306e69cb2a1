/*
 * Describes the Dante-equipped 322 model: line-out ways on indexes 2 and 3, at most two zones, the
 * "MEZZO_2CH" compatibility id and a preset threshold of 0 to 40 W. State-detail lookups try this
 * class's own table before the base class. Its matrix identity rule comes from Mezzo602's static
 * parity test, so the two models share one routing default.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Audio.Models.Flexa.Interfaces;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;

    using System;
    using System.Collections.Generic;

    public class Mezzo322 : MezzoDanteModel, IHaveCustomMatrixDefaults, IHaveLineOutWays, ILimitMaxZones
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 40, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public IReadOnlyList<int> LineOutWaysIndexes { get; }

        public int MaxZones { get => 2; }

        public override string CompatibilityId { get => "MEZZO_2CH"; }

        /// <summary>
        /// The version "322" goes to MezzoDanteModel, which passes it on as both of
        /// MezzoBasedModel's constructor arguments.
        /// </summary>
        public Mezzo322() : base(version: "322") => LineOutWaysIndexes = new List<int>() { 2 /* LO01 */, 3 /* LO02 */ }.AsReadOnly();

        /// <summary>
        /// Because || short-circuits, the base lookup runs only when the local table has no entry,
        /// so the local Preset range overrides any inherited one.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        public bool IsIdentityMatrixNode(int inputId, int outputId) => Mezzo602.IsLineLevelInputMatrixIdentity(inputId, outputId);
    }
}
