using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows.Collections;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// A folder of the amplifier side's rooms (a root of the navigator): its items are its rooms (<see cref="SourceRoom"/>),
    /// each followed by the sources placed in it and their channels.
    /// </summary>
    public class AmplifierRoom : RoomsNavigatorItem
    {
        public AmplifierRoom(BaseRoom room, RoomType roomType)
            : base(room, roomType)
        {
            ItemsList = new ThreadSafeObservableCollection<RoomsNavigatorItem>();
            Items = ItemsList.AsReadOnlyBindable();
        }

        public override string Name
        {
            get => Room.Name;
            set => Room.Name = value;
        }

        public ReadOnlyBindableCollection<RoomsNavigatorItem> Items { get; }

        internal ThreadSafeObservableCollection<RoomsNavigatorItem> ItemsList { get; }
    }
}
