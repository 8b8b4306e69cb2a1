using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Specific type of <see cref="GenericProcessingBlock"/>. Implements an <see cref="ISignalInput"/>.
    /// </summary>
    /// <seealso cref="GenericProcessingBlock" />
    /// <seealso cref="ISignalInput" />
    public abstract class BaseSignalInput : GenericProcessingBlock, ISignalInput
    {
        #region Static and Constant Members

		#region StateDetailsEnum
		/// <summary>
		/// Single id V, used for both the peak and the RMS input meter.
		/// </summary>
		public enum StateDetailsEnum
        {
			V,
			GainDb,
			InputAttenuation,
			MinVal,

			// Armonia.Workspace's source-channel entity's name for the input gain.
			Gain = GainDb
        }
		#endregion

		#endregion
		#region Implementation of ISignalLinkable

		/// <summary>
		/// Created when the field is initialized, so Links is never null, even before
		/// initialization.
		/// </summary>
		private ObservableCollection<ISignalLink> m_Links = new ObservableCollection<ISignalLink>();

		public ObservableCollection<ISignalLink> Links
		{
			get { return m_Links; }
		}

		#endregion

		#region Implementation of ISignalTermination
		private int m_Id;
        
		/// <summary>
		/// Setting the ID raises no change notification, so a link's description keeps the old
		/// value until its input or output is reassigned.
		/// </summary>
		public int ID
		{
			get { return m_Id; }
		    set
		    {
                m_Id = value;
            }
		}

		#endregion

		#region Properties

        /// <summary>
        /// Gets the VPeak.
        /// </summary>
        /// <value>
        /// The VPeak.
        /// </value>
        public Meter VPeak { get; set; }

        /// <summary>
        /// Gets the VRms.
        /// </summary>
        /// <value>
        /// The VRms.
        /// </value>
        public Meter VRms { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSignalInput"/> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="components">The components.</param>
        /// <param name="parent">The parent.</param>
        protected BaseSignalInput(string blockId, IList<IComponent> components, IComponentContainer parent)
			: base(blockId, components, parent)
		{
		}

		#endregion

        #region Overriden methods

        /// <summary>
        /// initialize the block
        /// </summary>
        protected override void InnerInitialize()
        {
            // Base initialization runs first; the meters are created after it.
            base.InnerInitialize();

            // VPeak and VRms share one state detail, so both meters have the same range and units.
            VPeak = new Meter(this, GetStateDetails<double>(StateDetailsEnum.V), "VPeak");
            // These meters are not passed to AddComponent.
            VRms = new Meter(this, GetStateDetails<double>(StateDetailsEnum.V), "VRms");
        }
        #endregion
	}
}
