using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The delay of the auxiliary channel. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class AuxChannelDelayStateDescriptor : NumericalStateDescriptor
    {
        public static AuxChannelDelayStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Aux channel delay";
            }
        }

        public override string Description
        {
            get
            {
                return "The delay of the auxiliary channel";
            }
        }

        //Prevents the creation of instances
        private AuxChannelDelayStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly AuxChannelDelayStateDescriptor _Instance = new AuxChannelDelayStateDescriptor();
        }
    }
}
