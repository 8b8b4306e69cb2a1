using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Collections.Threading;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// The root rooms of a desktop workspace, as its rooms navigator shows them: each folder of the amplifier side's
    /// rooms manager is an <see cref="AmplifierRoom"/>, each folder of the speaker side's a <see cref="SpeakerRoom"/>,
    /// in their order. A root's items are the rooms in the folder, at any depth (<see cref="SourceRoom"/> on the
    /// amplifier side, <see cref="SpeakerRoom"/> on the speaker side), each followed by the sources placed in it
    /// (<see cref="SourceChannelSet"/>) with their channels (<see cref="SourceChannel"/>). The list follows the rooms
    /// managers (folders, rooms and entities added, removed or restored) and the sources' channels; an item keeps
    /// standing for the same folder, room, source or channel.
    /// </summary>
    public class WorkspaceRootRooms : ThreadSafeObservableCollection<RoomsNavigatorItem>
    {
        private readonly RoomsManager m_ampliRooms;
        private readonly RoomsManager m_speakerRooms;
        private readonly object m_refreshLock = new object();
        private Dictionary<object, RoomsNavigatorItem> m_items = new Dictionary<object, RoomsNavigatorItem>();

        public WorkspaceRootRooms(RoomsManager ampliRooms, RoomsManager speakerRooms)
        {
            m_ampliRooms = ampliRooms;
            m_speakerRooms = speakerRooms;

            foreach (var roomsManager in new[] { ampliRooms, speakerRooms })
            {
                roomsManager.ItemAdded += (sender, e) => Refresh();
                roomsManager.ItemRemoved += (sender, e) => Refresh();
                roomsManager.SubChildAdded += (sender, e) => Refresh();
                roomsManager.SubChildRemoved += (sender, e) => Refresh();
                roomsManager.Reset += (sender, e) => Refresh();
            }

            Refresh();
        }

        /// <summary>
        /// Builds the tree again from both rooms managers.
        /// </summary>
        public void Refresh()
        {
            // The rooms change on the audio system's threads: one rebuild at a time.
            lock (m_refreshLock)
            {
                var items = new Dictionary<object, RoomsNavigatorItem>();

                var roots = getRoots(m_ampliRooms, items, folder => new AmplifierRoom(folder, m_ampliRooms.RoomType), room => new SourceRoom(room, m_ampliRooms.RoomType))
                    .Concat(getRoots(m_speakerRooms, items, folder => new SpeakerRoom(folder, m_speakerRooms.RoomType), room => new SpeakerRoom(room, m_speakerRooms.RoomType)))
                    .ToList();

                m_items = items;
                replace(this, roots);
            }
        }

        private IEnumerable<RoomsNavigatorItem> getRoots(RoomsManager roomsManager, Dictionary<object, RoomsNavigatorItem> items,
            Func<RoomContainer, RoomsNavigatorItem> createRoot, Func<Room, RoomsNavigatorItem> createRoom)
        {
            foreach (var folder in roomsManager.GetItems().OfType<RoomContainer>().OrderBy(x => x.Index).ToList())
            {
                var root = getItem(items, folder, () => createRoot(folder));
                var children = new List<RoomsNavigatorItem>();

                foreach (var room in folder.GetDeepEnumerable().OfType<Room>().ToList())
                {
                    children.Add(getItem(items, room, () => createRoom(room)));

                    foreach (var source in room.GetItems().OfType<ISourceEntity>().ToList())
                    {
                        children.Add(getItem(items, source, () => followChannels(new SourceChannelSet(source, roomsManager.RoomType))));
                        children.AddRange(source.Channels.ToList().Select(channel => getItem(items, channel, () => new SourceChannel(channel, roomsManager.RoomType))));
                    }
                }

                replace((root as AmplifierRoom)?.ItemsList ?? ((SpeakerRoom)root).ItemsList, children);
                yield return root;
            }
        }

        /// <summary>
        /// A source's channels change with its channel quantity: the tree follows them.
        /// </summary>
        private RoomsNavigatorItem followChannels(SourceChannelSet sourceItem)
        {
            if (sourceItem.Source.Channels is INotifyCollectionChanged channels)
            {
                channels.CollectionChanged += (sender, e) => Refresh();
            }

            return sourceItem;
        }

        private RoomsNavigatorItem getItem(Dictionary<object, RoomsNavigatorItem> items, object model, Func<RoomsNavigatorItem> create)
        {
            if (!m_items.TryGetValue(model, out var item))
            {
                item = create();
            }

            items[model] = item;
            return item;
        }

        private static void replace(ThreadSafeObservableCollection<RoomsNavigatorItem> collection, List<RoomsNavigatorItem> items)
        {
            if (collection.SequenceEqual(items))
            {
                return;
            }

            collection.Clear();
            collection.AddRange(items);
        }
    }
}
