/*
 * Holds the fixed values for Duecanali1604NoDante: a constant sort index, a constant snapshot
 * model string, and a static table of limiter details keyed by enum values. The enum overload of
 * TryExtractStateDetails checks that table before deferring to the base class.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Enums;
using System;
using System.Collections.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public partial class Duecanali1604NoDante : DuecanaliNoDante
    {
        public override int SortingIndex { get { return -497; } }

        /// <summary>
        /// Both format arguments are constants, so this always yields "CH4-2-3".
        /// </summary>
        public override string SnapshotModel { get { return string.Format("CH4-{0}-{1}", 2, 3); } }

        /// <summary>
        /// Shared by all instances. The PowerLimiter and CurrentLimiter entries appear only here
        /// and are not added in initChangeableRange.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>
        {
            { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 100e-3, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 100e-3, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 100e-3, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 1600, 100e-3, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, 100e-3, 1, UnitMeasure.Ampere) }
        };
    }
}
