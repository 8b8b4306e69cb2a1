/*
 * Supplies one shared descriptor for the device's current-name state, with fixed name and
 * description text, held in a static readonly field of a nested holder class.
 */
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components.Descriptors
{
    public class DeviceNameStateDescriptor : StateDescriptor
    {
        public static DeviceNameStateDescriptor Instance
        {
            get { return Instancer._Instance; }
        }

        public override string Name { get { return "Current device name"; } }
        public override string Description { get { return "The value identifies the current name that is currently used by the device"; } }

        /// <summary>
        /// Protected, so subclasses may exist.
        /// </summary>
        protected DeviceNameStateDescriptor() { }

        private static class Instancer
        {
            internal static readonly DeviceNameStateDescriptor _Instance = new DeviceNameStateDescriptor();
        }
    }
}
