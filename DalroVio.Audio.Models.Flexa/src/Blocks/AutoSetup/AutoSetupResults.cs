/*
 * Holds the results of an auto-setup run as a block of fourteen RemoteComponent values: a state
 * and a channel counter, gain, high-pass settings, ZNom, peak and RMS limiter threshold and timing
 * values, and an impedance result. All fourteen are created once in the constructor with zero or
 * Undefined starting states; the private setters keep the component references fixed afterwards,
 * while their states can still change through the components themselves.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Filters.Enums;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;


namespace DalroVio.Audio.Models.Flexa.Blocks.AutoSetup
{
    public class AutoSetupResults : BlockBase
    {
        /// <summary>
        /// Starts at 0; the name reads as a per-channel progress marker but nothing here updates
        /// it.
        /// </summary>
        public RemoteComponent<int> ImpMeasChannelDone
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts at AutoSetupState.Undefined.
        /// </summary>
        public RemoteComponent<AutoSetupState> StateResult
        {
            get;
            private set;
        }

        public RemoteComponent<double> Gain
        {
            get;
            private set;
        }

        public RemoteComponent<double> HiPassFc
        {
            get;
            private set;
        }

        public RemoteComponent<double> HiPassSlope
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts at CrossoverFilterAlignment.Undefined.
        /// </summary>
        public RemoteComponent<CrossoverFilterAlignment> HiPassType
        {
            get;
            private set;
        }

        public RemoteComponent<double> ZNom
        {
            get;
            private set;
        }

        public RemoteComponent<double> PeakLimiterThr
        {
            get;
            private set;
        }

        public RemoteComponent<double> PeakLimiterAttackTime
        {
            get;
            private set;
        }

        public RemoteComponent<double> PeakLimiterReleaseTime
        {
            get;
            private set;
        }

        public RemoteComponent<double> RmsLimiterThr
        {
            get;
            private set;
        }

        public RemoteComponent<double> RmsLimiterAttackTime
        {
            get;
            private set;
        }

        public RemoteComponent<double> RmsLimiterReleaseTime
        {
            get;
            private set;
        }

        public RemoteComponent<double> ImpedanceResult
        {
            get;
            private set;
        }

        /// <summary>
        /// Registers every result component with this block as its container and passes null as
        /// each constructor's third argument. Numeric results start at 0, while StateResult and
        /// HiPassType start at their Undefined members. Adding a result means adding both a
        /// property here and its construction below.
        /// </summary>
        public AutoSetupResults(string blockId, IComponentContainer parent) : base(blockId, parent)
        {
            this.ImpMeasChannelDone = new RemoteComponent<int>(this, new StateDetails<int>(0), null);
            this.StateResult = new RemoteComponent<AutoSetupState>(this, new StateDetails<AutoSetupState>(AutoSetupState.Undefined), null);
            this.Gain = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.HiPassFc = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.HiPassSlope = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.HiPassType = new RemoteComponent<CrossoverFilterAlignment>(this, new StateDetails<CrossoverFilterAlignment>(CrossoverFilterAlignment.Undefined), null);
            this.ZNom = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.PeakLimiterThr = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.PeakLimiterAttackTime = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.PeakLimiterReleaseTime = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.RmsLimiterThr = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.RmsLimiterAttackTime = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.RmsLimiterReleaseTime = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
            this.ImpedanceResult = new RemoteComponent<double>(this, new StateDetails<double>(0d), null);
        }
    }
}
