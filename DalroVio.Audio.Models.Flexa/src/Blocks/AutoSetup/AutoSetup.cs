/*
 * Builds the auto-setup block by registering three child blocks (parameters, results and impedance
 * result) and a remote gain component, all in its constructor. The gain component's state details
 * come from a static register keyed by enum value. The register is filled by the static
 * constructor before any instance exists, so the lookup in the instance constructor finds the
 * entry. The GetStateDetailsInternal override checks that register first and hands every other key
 * to the base class.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Models.Flexa.Blocks.AutoSetup
{
    public class AutoSetup : BlockBase
    {
        #region Fields

        public const string PARAMETERS_NAME = "parameters";

        /// <summary>
        /// Keyed by boxed enum values, so a key matches only a value of the same enum type and
        /// value, not an equal number from another enum.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Properties

        public AutoSetupParameters Parameters { get; private set; }

        public AutoSetupResults Results { get; private set; }

        public AutoSetupImpedanceResult ImpedanceResult { get; private set; }

        public RemoteComponent<double> Gain { get; private set; }

        #endregion


        #region Constructor

        static AutoSetup()
        {
            // Gain is the only registered entry, so every other state-details request falls
            // through to the base class.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {
                    StateDetailsEnum.Gain,
                    new NumericalChangeableStateDetails(35.2, 17d, 47d, 0.1, 1d, UnitMeasure.Decibel)
                }
            };
        }

        public AutoSetup(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            Parameters = new AutoSetupParameters(PARAMETERS_NAME, this);
            AddBlock(Parameters);

            Results = new AutoSetupResults("Results", this);
            AddBlock(Results);

            ImpedanceResult = new AutoSetupImpedanceResult("Impedance", this);
            AddBlock(ImpedanceResult);

            // The gain details are looked up by enum instead of being built inline, so the
            // register stays the single place where the gain range and unit are defined.
            Gain = new RemoteComponent<double>(this, GetStateDetails<double>(StateDetailsEnum.Gain), "gain");
            AddComponent(Gain);
        }

        #endregion

        #region Enums
        public enum StateDetailsEnum
        {
            Gain
        }
        #endregion


        #region Overriden Mehtods
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> stateDetails;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // The 'as' cast yields null when the registered details are not IStateDetails<T>
                // for the requested T, for example if Gain were requested with T = int.
                stateDetails = m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                stateDetails = base.GetStateDetailsInternal<T>(objectId);
            }

            return stateDetails;
        }
        #endregion
    }
}
