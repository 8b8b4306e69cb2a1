using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the network addressing mode
    /// </summary>
    public sealed class AddressingModeStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="AddressingModeStateDescriptor"/>
        /// </summary>
        public static AddressingModeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "Network addressing mode";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get
            {
                return "Device network addressing mode";
            }
        }

        //Prevents the creation of instances
        private AddressingModeStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AddressingModeStateDescriptor _Instance = new AddressingModeStateDescriptor();
        }
    }
}
