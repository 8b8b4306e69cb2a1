using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The action that mutes the selected channels. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class MuteSelectedChannelsStateDescriptor : StateDescriptor
    {
        public static MuteSelectedChannelsStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Mute selected channels";
            }
        }

        public override string Description
        {
            get
            {
                return "The action that mutes the selected channels";
            }
        }

        //Prevents the creation of instances
        private MuteSelectedChannelsStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly MuteSelectedChannelsStateDescriptor _Instance = new MuteSelectedChannelsStateDescriptor();
        }
    }
}
