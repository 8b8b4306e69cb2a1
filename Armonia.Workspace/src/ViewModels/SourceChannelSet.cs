using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Enums;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// A source placed in a room: the set of its channels, shown under the room and followed by its
    /// <see cref="SourceChannel"/>s.
    /// </summary>
    public class SourceChannelSet : RoomsNavigatorItem
    {
        public SourceChannelSet(ISourceEntity source, RoomType roomType)
            : base(source, roomType)
        {
            Source = source;
        }

        public ISourceEntity Source { get; }

        public override string Name
        {
            get => Source.Name;
            set => Source.Name = value;
        }
    }
}
