using System;
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the minimum impedance registered for a given output.
    /// </summary>
    public sealed class LoadMinimumImpedanceStateDescriptor : GpoImpedanceStateDescriptor
	{
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LoadMinimumImpedanceStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. Every reference to it
            // points at the same object, so reference equality identifies this descriptor.
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Gets the name of the descriptor.
        /// </summary>
        public override string Name
		{
			get
			{
				// Name and Description hold the same text.
				return "Load minimum impedance";
			}
		}

		/// <summary>
		/// Gets a short readable description of the descriptor.
		/// </summary>
		public override string Description
		{
			get
			{
				return "Load minimum impedance";
			}
		}

        /// <summary>
        /// Defaults to one minute. This field is separate from the maximum descriptor's own delay,
        /// so setting one leaves the other unchanged.
        /// </summary>
        private TimeSpan m_ComputationDelay = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Gets and sets the time span used to determine the initial computation
        /// of the parameter.
        /// </summary>
        public TimeSpan ComputationDelay
        {
            // Returns the current delay, one minute unless a caller has set another value.
            get
            { return m_ComputationDelay; }
            // The instance is shared by every user, so a new value applies to all of them. Nothing
            // here checks for zero or negative spans.
            set
            { m_ComputationDelay = value; }
        }
        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LoadMinimumImpedanceStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        /// <summary>
        /// The instancer of the singleton.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The instance of the singleton.
            /// </summary>
            internal static readonly LoadMinimumImpedanceStateDescriptor _Instance = new LoadMinimumImpedanceStateDescriptor();
        }
        #endregion
    }
}
