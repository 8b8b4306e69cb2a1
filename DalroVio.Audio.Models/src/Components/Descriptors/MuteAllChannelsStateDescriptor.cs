using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The action that mutes every channel. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class MuteAllChannelsStateDescriptor : StateDescriptor
    {
        public static MuteAllChannelsStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Mute all channels";
            }
        }

        public override string Description
        {
            get
            {
                return "The action that mutes every channel";
            }
        }

        //Prevents the creation of instances
        private MuteAllChannelsStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly MuteAllChannelsStateDescriptor _Instance = new MuteAllChannelsStateDescriptor();
        }
    }
}
