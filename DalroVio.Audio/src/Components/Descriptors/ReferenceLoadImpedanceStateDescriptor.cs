using System;

namespace DalroVio.Audio.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the reference load impedance of an output: the mean of the impedances read after the computation delay (name and description written plainly: the sources give no text).
    /// </summary>
    public sealed class ReferenceLoadImpedanceStateDescriptor : ImpedanceStateDescriptor
	{
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static ReferenceLoadImpedanceStateDescriptor Instance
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
				return "Reference load impedance";
			}
		}

		/// <summary>
		/// Gets a short readable description of the descriptor.
		/// </summary>
		public override string Description
		{
			get
			{
				return "Reference load impedance";
			}
		}

        /// <summary>
        /// Defaults to one minute, like the load minimum and maximum descriptors.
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
        private ReferenceLoadImpedanceStateDescriptor()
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
            internal static readonly ReferenceLoadImpedanceStateDescriptor _Instance = new ReferenceLoadImpedanceStateDescriptor();
        }
        #endregion
    }
}
