using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the active preset name
    /// </summary>
    public sealed class ActivePresetNameStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="ActivePresetNameStateDescriptor"/>
        /// </summary>
        public static ActivePresetNameStateDescriptor Instance { get { return Instancer._Instance; } }       

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "Current preset name";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get 
            {
                return "The value identifies the current preset name that is currently used by the device";
            }
        }

        //Prevents the creation of instances
        private ActivePresetNameStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ActivePresetNameStateDescriptor _Instance = new ActivePresetNameStateDescriptor();
        }
    }
}
