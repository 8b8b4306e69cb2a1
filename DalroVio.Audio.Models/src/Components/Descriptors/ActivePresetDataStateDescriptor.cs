using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the active preset data
    /// </summary>
    public sealed class ActivePresetDataStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="ActivePresetDataStateDescriptor"/>
        /// </summary>
        public static ActivePresetDataStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "Active preset binary data";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get
            {
                return "The value contains the current preset binary data that is currently used by the device";
            }
        }

        //Prevents the creation of instances
        private ActivePresetDataStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ActivePresetDataStateDescriptor _Instance = new ActivePresetDataStateDescriptor();
        }
    }
}
