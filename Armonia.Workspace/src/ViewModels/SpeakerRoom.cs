using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows.Collections;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// A folder of the speaker side's rooms (a root of the navigator, whose items are its rooms with their sources), or
    /// one of those rooms.
    /// </summary>
    public class SpeakerRoom : RoomsNavigatorItem
    {
        public SpeakerRoom(BaseRoom room, RoomType roomType)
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

        /// <summary>
        /// For a folder: its rooms, each followed by the sources placed in it and their channels.
        /// </summary>
        public ReadOnlyBindableCollection<RoomsNavigatorItem> Items { get; }

        internal ThreadSafeObservableCollection<RoomsNavigatorItem> ItemsList { get; }
    }
}
