/*
 * Describes the Dante-equipped 602 model and holds the parity-based matrix identity test that the
 * 322 and 602 variants all call. It has line-out ways on indexes 2 and 3, at most two zones, the
 * "MEZZO_2CH" compatibility id and a 0 to 40 W preset threshold. State-detail lookups try the
 * local table before the base.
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

    public class Mezzo602 : MezzoDanteModel, IHaveCustomMatrixDefaults, IHaveLineOutWays, ILimitMaxZones
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            [StateDetailsMaxSupportedThresholdEnum.Preset] = new NumericalChangeableStateDetails(minimum: 0, value: 0, maximum: 40, step: 0.1, decimalPlaceCount: 1, unitMeasure: UnitMeasure.Watt)
        };

        public IReadOnlyList<int> LineOutWaysIndexes { get; }

        public int MaxZones { get => 2; }

        public override string CompatibilityId { get => "MEZZO_2CH"; }

        public Mezzo602() : base("602") => LineOutWaysIndexes = new List<int>() { 2 /*LO01*/, 3 /*LO02*/ }.AsReadOnly();

        /// <summary>
        /// With ||, the base lookup runs only when the local table has no entry for the id.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        /// <summary>
        /// The Mezzo has to pass IN1  to OUT1 and IN2 to OUT2
        /// </summary>
        /// <param name="inputId"></param>
        /// <param name="outputId"></param>
        public static bool IsLineLevelInputMatrixIdentity(int inputId, int outputId) => outputId % 2 == 0
            ? inputId % 2 == 0
            : outputId % 2 == 1 && inputId % 2 != 0;

        /// <summary>
        /// Instance form of the static test, as IHaveCustomMatrixDefaults requires.
        /// </summary>
        public bool IsIdentityMatrixNode(int inputId, int outputId) => IsLineLevelInputMatrixIdentity(inputId, outputId);
    }
}
