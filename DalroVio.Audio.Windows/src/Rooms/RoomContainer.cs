/*
 * A container whose children can be any kind of room, including nested containers.
 */
namespace DalroVio.Audio.Windows.Rooms;

public class RoomContainer : BaseRoomContainer<BaseRoom>
{
    public RoomContainer (string name) : base (name)
    {
    }
}
