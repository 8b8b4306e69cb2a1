/*
 * Supplies one shared boolean descriptor for switching a component on, with fixed name,
 * description and values label, held in a nested holder class.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Common.Components.Descriptors
{
    public sealed class EnableStateDescriptor : BooleanStateDescriptor
    {
        public static EnableStateDescriptor Instance
        {
            get { return Instancer._Instance; }
        }

        public override string Name { get { return "Enable"; } }
        public override string Description { get { return "Enables the component"; } }
        /// <summary>
        /// Label text for the boolean values, overriding the base class member.
        /// </summary>
        public override string LocalizedValuesLabel { get { return "Enable"; } }

        private EnableStateDescriptor() { }

        private static class Instancer
        {
            internal static readonly EnableStateDescriptor _Instance = new EnableStateDescriptor();
        }
    }
}
