using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The source a DSP channel takes its signal from. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class ChannelSourceStateDescriptor : EnumerableStateDescriptor
    {
        public static ChannelSourceStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Channel source";
            }
        }

        public override string Description
        {
            get
            {
                return "The source a DSP channel takes its signal from";
            }
        }

        //Prevents the creation of instances
        private ChannelSourceStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly ChannelSourceStateDescriptor _Instance = new ChannelSourceStateDescriptor();
        }
    }
}
