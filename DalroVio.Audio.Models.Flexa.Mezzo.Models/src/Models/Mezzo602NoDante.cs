/*
 * Describes the 602 model without Dante. Its line-out ways on indexes 2 and 3, two-zone limit,
 * "MEZZO_2CH" compatibility id and 0 to 40 W threshold all match Mezzo602. MezzoNoDanteModel adds
 * the "A" name suffixes and the "602_ND" identifier.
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

    public class Mezzo602NoDante : MezzoNoDanteModel, IHaveCustomMatrixDefaults, IHaveLineOutWays, ILimitMaxZones
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 40, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public IReadOnlyList<int> LineOutWaysIndexes { get; }

        public int MaxZones { get => 2; }

        public override string CompatibilityId { get => "MEZZO_2CH"; }

        /// <summary>
        /// Indexes 2 and 3 are the same two line-out ways as in the other 2-channel variants.
        /// </summary>
        public Mezzo602NoDante() : base("602") => LineOutWaysIndexes = new List<int>() { 2 /*LO01*/, 3 /*LO02*/ }.AsReadOnly();

        /// <summary>
        /// The local Preset entry wins, and other ids defer to the base class.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        /// <summary>
        /// The Mezzo has to pass IN1  to OUT1 and IN2 to OUT2
        /// </summary>
        /// <param name="inputId"></param>
        /// <param name="outputId"></param>
        public bool IsIdentityMatrixNode(int inputId, int outputId) => Mezzo602.IsLineLevelInputMatrixIdentity(inputId, outputId);
    }
}
