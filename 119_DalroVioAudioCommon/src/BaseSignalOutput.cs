using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Specific type of <see cref="GenericProcessingBlock" />. Implements an <see cref="ISignalOutput" />.
    /// </summary>
    /// <seealso cref="GenericProcessingBlock" />
    /// <seealso cref="ISignalOutput" />
    public abstract class BaseSignalOutput : GenericProcessingBlock, ISignalOutput
    {
        #region Static and Constant Members

        #region StateDetailsEnum

        /// <summary>
        /// Ids for the output's voltage and current meters, in RMS and peak.
        /// </summary>
        public enum StateDetailsEnum
        {
			VRms, IRms, IPeak, VPeak,
			Bridged,
			Current,
			FixedGain,
			Gain,
			GoalGain,
			Level,
			LoudnessAparameter,
			LoudnessThresholdIndex,
			Offset,
			Power,
			PresenceThreshold,
			RailN,
			RailP,
			Voltage
        }

        #endregion

        #endregion


        #region Implementation of ISignalLinkable

        /// <summary>
        /// Gets the links.
        /// </summary>
        /// <value>
        /// The links.
        /// </value>
        public ObservableCollection<ISignalLink> Links { get; private set; }

        #endregion

        #region Implementation of ISignalTermination
        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public int ID { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the vPeak.
        /// </summary>
        /// <value>
        /// The vPeak.
        /// </value>
        public Meter VPeak { get; set; }
        /// <summary>
        /// Gets the vRms.
        /// </summary>
        /// <value>
        /// The vRms.
        /// </value>
        public Meter VRms { get; set; }
        /// <summary>
        /// Gets the iPeak.
        /// </summary>
        /// <value>
        /// The iPeak.
        /// </value>
        public Meter IPeak { get; set; }
        /// <summary>
        /// Gets the iRms.
        /// </summary>
        /// <value>
        /// The iRms.
        /// </value>
        public Meter IRms { get; set; }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSignalOutput" /> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="components">The components.</param>
        /// <param name="parent">The parent.</param>
        protected BaseSignalOutput(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            // Every output starts with ID 0 until the owner assigns it.
            ID = 0;
            Links = new ObservableCollection<ISignalLink>();
        }
        #endregion

        #region Overriden methods
        /// <summary>Initialize the meter as well</summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // The RMS meters are created first so the peak meters can refer to them as their
            // secondary meters.
            VRms = new Meter(this, GetStateDetails<double>(StateDetailsEnum.VRms), "VRms");
            // VPeak is shown with VRms as its secondary meter; IPeak below is paired with IRms the
            // same way.
            VPeak = new Meter(this, GetStateDetails<double>(StateDetailsEnum.VPeak), "VPeak") { SecondaryMeter = VRms };

            IRms = new Meter(this, GetStateDetails<double>(StateDetailsEnum.IRms), "IRms");
            IPeak = new Meter(this, GetStateDetails<double>(StateDetailsEnum.IPeak), "IPeak") { SecondaryMeter = IRms };
        }
        #endregion
    }
}
