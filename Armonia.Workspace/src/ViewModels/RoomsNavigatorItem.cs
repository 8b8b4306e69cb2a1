using System.ComponentModel;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Rooms;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// An item of the rooms navigator's tree: a room kind, a source or a source channel, standing for a folder or room
    /// of a rooms manager, a source entity or one of its channels. Its name is the name of what it stands for (editing
    /// it renames that); <see cref="IsSelected"/> marks the navigator's current item.
    /// </summary>
    public abstract class RoomsNavigatorItem : DalroVio.BaseImplementations.PropertyChangedBase
    {
        private bool m_isSelected;

        protected RoomsNavigatorItem(object model, RoomType roomType)
        {
            Model = model;
            RoomType = roomType;

            if (model is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += model_PropertyChanged;
            }
        }

        /// <summary>
        /// The folder, room, source or channel the item stands for.
        /// </summary>
        public object Model { get; }

        /// <summary>
        /// The folder or room the item stands for (null for sources and channels).
        /// </summary>
        public BaseRoom Room => Model as BaseRoom;

        /// <summary>
        /// The side of the workspace (the rooms manager) the item stands on.
        /// </summary>
        public RoomType RoomType { get; }

        public abstract string Name { get; set; }

        public bool IsSelected
        {
            get => m_isSelected;
            set
            {
                if (m_isSelected == value)
                {
                    return;
                }

                m_isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Name))
            {
                OnPropertyChanged(nameof(Name));
            }
        }
    }
}
