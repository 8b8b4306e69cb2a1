using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Enums;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// One channel of a source placed in a room; its name is the channel's name (<see cref="ISourceChannel.DanteChannelName"/>).
    /// </summary>
    public class SourceChannel : RoomsNavigatorItem
    {
        public SourceChannel(ISourceChannel channel, RoomType roomType)
            : base(channel, roomType)
        {
            Channel = channel;
        }

        public ISourceChannel Channel { get; }

        public override string Name
        {
            get => Channel.DanteChannelName;
            set => Channel.DanteChannelName = value;
        }
    }
}
