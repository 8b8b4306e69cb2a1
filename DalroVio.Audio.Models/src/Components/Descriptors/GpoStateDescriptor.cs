using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the GPO of a channel.
    /// </summary>
    public class GpoStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static GpoStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. The class is not
            // sealed, but its only constructor is private, so only nested types could derive from
            // it.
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
                // The label is the abbreviation in mixed case. Description keeps it in lower case.
                return "Gpo";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant, and this class puts no type on the GPO value.
                return "The gpo of a channel";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private GpoStateDescriptor()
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
            internal static readonly GpoStateDescriptor _Instance = new GpoStateDescriptor();
        }
        #endregion
    }
}
