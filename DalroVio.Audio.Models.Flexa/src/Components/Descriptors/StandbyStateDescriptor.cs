/*
 * Boolean state descriptor whose name and description are both "Standby". It exists only as one
 * shared instance: the constructor is private, and the nested holder class creates the object that
 * the Instance property returns.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Flexa.Components.Descriptors
{
    internal class StandbyStateDescriptor : BooleanStateDescriptor
    {
        public static StandbyStateDescriptor Instance
        {
            get { return Instancer._Instance; }
        }

        public override string Name
        {
            get { return "Standby"; }
        }

        public override string Description
        {
            get { return "Standby"; }
        }

        private StandbyStateDescriptor()
        {

        }

        private static class Instancer
        {
            public static readonly StandbyStateDescriptor _Instance = new StandbyStateDescriptor();
        }
    }
}
