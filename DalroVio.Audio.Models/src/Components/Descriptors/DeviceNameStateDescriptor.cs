using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Represents the descriptor of the device name
    /// </summary>
    public sealed class DeviceNameStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the only instance of <see cref="DeviceNameStateDescriptor"/>
        /// </summary>
        public static DeviceNameStateDescriptor Instance { get { return Instancer._Instance; } }       

        /// <summary>
        /// Gets the name of the descriptor
        /// </summary>
        public override string Name
        {
            get
            {
                return "Device name";
            }
        }

        /// <summary>
        /// Gets the description of the descriptor
        /// </summary>
        public override string Description
        {
            get 
            {
                return "The value identifies the name the device stores for itself";
            }
        }

        //Prevents the creation of instances
        private DeviceNameStateDescriptor()
        {
        }

        /// <summary>
        /// The static field in a nested class is initialised on first access to Instance, and the
        /// runtime makes that initialisation thread-safe.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DeviceNameStateDescriptor _Instance = new DeviceNameStateDescriptor();
        }
    }
}
