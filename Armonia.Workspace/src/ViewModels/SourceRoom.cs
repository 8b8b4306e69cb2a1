using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Rooms;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// A room of the amplifier side, where the amplifiers and the sources stand, shown under its folder.
    /// </summary>
    public class SourceRoom : RoomsNavigatorItem
    {
        public SourceRoom(BaseRoom room, RoomType roomType)
            : base(room, roomType)
        {
        }

        public override string Name
        {
            get => Room.Name;
            set => Room.Name = value;
        }
    }
}
