using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The voltage of the 5 V auxiliary supply. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class Auxiliary5VoltagesStateDescriptor : VoltageStateDescriptor
    {
        public static Auxiliary5VoltagesStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Auxiliary 5 V voltages";
            }
        }

        public override string Description
        {
            get
            {
                return "The voltage of the 5 V auxiliary supply";
            }
        }

        //Prevents the creation of instances
        private Auxiliary5VoltagesStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly Auxiliary5VoltagesStateDescriptor _Instance = new Auxiliary5VoltagesStateDescriptor();
        }
    }
}
