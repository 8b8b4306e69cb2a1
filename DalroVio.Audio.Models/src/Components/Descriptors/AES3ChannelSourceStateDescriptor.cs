using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the AES3 channel source
    /// </summary>
    public sealed class AES3ChannelSourceStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="AES3ChannelSourceStateDescriptor"/>
        /// </summary>
        public static AES3ChannelSourceStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "AES3 channel source";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get
            {
                return "AES3 channel source";
            }
        }

        //Prevents the creation of instances
        private AES3ChannelSourceStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AES3ChannelSourceStateDescriptor _Instance = new AES3ChannelSourceStateDescriptor();
        }
    }
}
