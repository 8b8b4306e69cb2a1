using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the AES3 decoder type
    /// </summary>
    public sealed class AES3DecoderTypeStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="AES3DecoderTypeStateDescriptor"/>
        /// </summary>
        public static AES3DecoderTypeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "AES3 decoder type";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get
            {
                return "The value identifies the current AES3 decoder type used by the device";
            }
        }

        //Prevents the creation of instances
        private AES3DecoderTypeStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AES3DecoderTypeStateDescriptor _Instance = new AES3DecoderTypeStateDescriptor();
        }
    }
}
