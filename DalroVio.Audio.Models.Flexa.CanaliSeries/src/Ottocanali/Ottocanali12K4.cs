/*
 * Declares the 12K4 Ottocanali model on top of OttocanaliDanteHGT and changes only how state
 * details are looked up. A class-wide table is built once in the static constructor. It is keyed
 * by five StateDetailsMaxSupportedThresholdEnum values and is checked before the base class, so
 * those keys get this model's own details and every other key falls through to OttocanaliDanteHGT.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Exceptions;
using DalroVio.Globalization;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Ottocanali
{
    public class Ottocanali12K4 : OttocanaliDanteHGT
    {
        #region Static Fields

        /// <summary>
        /// Filled once by the static constructor and shared by every instance; nothing in this
        /// class writes to it afterwards.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion Static Fields

        #region Static Constructors

        static Ottocanali12K4() {

            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.SubRelease, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.Release, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Ampere) },
                { StateDetailsMaxSupportedThresholdEnum.Temperature, new NumericalChangeableStateDetails(0, 0, 1500, 0.1, 1, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.OutputIndex, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.MainsIndex, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt)}
            };
        }

        #endregion Static Constructors

        #region Constructors

        /// <summary>
        /// Only the "12K4" string reaches the base; this class adds no instance state of its own.
        /// </summary>
        public Ottocanali12K4() : base("12K4")
        {

        }

        #endregion Constructors

        #region Methods

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // A hit in the local table wins. On a miss, the base call assigns details again, so
            // the failed TryGetValue's default value is never what gets returned.
            if (m_stateDetailsRegister.TryGetValue(stateDetailsId, out details))
                return true;
            return base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion Methods
    }
}
