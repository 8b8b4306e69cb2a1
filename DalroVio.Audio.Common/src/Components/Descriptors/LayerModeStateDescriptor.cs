/*
 * Supplies one shared enumerable descriptor for the layer mode state, with fixed name and
 * description, reached through Instance and held in a nested holder class.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Common.Components.Descriptors
{
    public sealed class LayerModeStateDescriptor : EnumerableStateDescriptor
    {
        public static LayerModeStateDescriptor Instance
        {
            get { return Instancer._Instance; }
        }

        public override string Name { get { return "Layer mode"; } }
        public override string Description { get { return "The value identifies the current state of the layer mode"; } }

        /// <summary>
        /// Private, so the holder makes the only instance.
        /// </summary>
        private LayerModeStateDescriptor() { }

        private static class Instancer
        {
            internal static readonly LayerModeStateDescriptor _Instance = new LayerModeStateDescriptor();
        }
    }
}
