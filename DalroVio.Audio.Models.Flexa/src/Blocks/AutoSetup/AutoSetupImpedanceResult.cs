/*
 * Holds the impedance measurement as three remote list components for frequency, magnitude and
 * phase. Each list starts empty.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Models.Flexa.Blocks.AutoSetup
{
    public class AutoSetupImpedanceResult : Common.BlockBase
    {
        #region Constructors
        public AutoSetupImpedanceResult(string blockId, IComponentContainer parent) : base(blockId, parent)
        {
            // Each component gets its own new List, so the three never share one list instance.
            Freq = new RemoteComponent<IList<double>>(this, new StateDetails<IList<double>>(new List<double>()));
            Magnitude = new RemoteComponent<IList<double>>(this, new StateDetails<IList<double>>(new List<double>()));
            Phase = new RemoteComponent<IList<double>>(this, new StateDetails<IList<double>>(new List<double>()));
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setters are public, so callers may replace a whole component and not just its value.
        /// </summary>
        public RemoteComponent<IList<double>> Freq { get; set; }

        public RemoteComponent<IList<double>> Magnitude { get; set; }

        public RemoteComponent<IList<double>> Phase { get; set; }
        #endregion
    }
}
