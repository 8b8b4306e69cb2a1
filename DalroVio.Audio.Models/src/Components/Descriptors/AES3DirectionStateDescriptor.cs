using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the AES3 direction
    /// </summary>
    public sealed class AES3DirectionStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="AES3DirectionStateDescriptor"/>
        /// </summary>
        public static AES3DirectionStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "AES3 direction";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get
            {
                return "The value identifies the current AES3 direction";
            }
        }

        //Prevents the creation of instances
        private AES3DirectionStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AES3DirectionStateDescriptor _Instance = new AES3DirectionStateDescriptor();
        }
    }
}
