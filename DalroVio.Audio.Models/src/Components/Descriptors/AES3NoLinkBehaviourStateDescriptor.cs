using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the AES3 no link behaviour
    /// </summary>
    public sealed class AES3NoLinkBehaviourStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="AES3NoLinkBehaviourStateDescriptor"/>
        /// </summary>
        public static AES3NoLinkBehaviourStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "AES3 no link behaviour";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get
            {
                return "The value identifies the current behaviour of the device if no AES3 data is received";
            }
        }

        //Prevents the creation of instances
        private AES3NoLinkBehaviourStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AES3NoLinkBehaviourStateDescriptor _Instance = new AES3NoLinkBehaviourStateDescriptor();
        }
    }
}
