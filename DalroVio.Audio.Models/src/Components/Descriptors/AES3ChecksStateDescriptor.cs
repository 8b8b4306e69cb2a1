using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the AES3 checks found so far
    /// </summary>
    public sealed class AES3ChecksStateDescriptor : DiscreteStateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="AES3ChecksStateDescriptor"/>
        /// </summary>
        public static AES3ChecksStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "AES3 checks";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get
            {
                return "The value identifies the AES3 checks found so far";
            }
        }

        //Prevents the creation of instances
        private AES3ChecksStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AES3ChecksStateDescriptor _Instance = new AES3ChecksStateDescriptor();
        }
    }
}
