#region Using Directives

using DalroVio.Audio.Extensions.EQCurves.Interfaces;
using DalroVio.BaseImplementations;

#endregion

namespace DalroVio.Audio.Extensions.EQCurves.Model
{
    /// <summary>
    /// Encapsulates the functionality needed by both <see cref="FolderListItem"/> and
    /// <see cref="CurveListItem"/>.
    /// </summary>
    public abstract class BaseListItem : DisposablePropertyChangedBase, IProvideDragOver
    {
        #region private members

        /// <summary>
        /// Only changes the UI highlight state; nothing here checks what is being dragged.
        /// </summary>
        private bool m_isDraggingOver;

        #endregion

        /// <summary>
        /// The name of the item to be displayed in the UI.
        /// </summary>
        public abstract string Name { get; set; }

        /// <summary>
        /// Whether or not an object is currently being dragged over the item.
        /// </summary>
        public bool IsDraggingOver
        {
            get { return m_isDraggingOver; }

            set
            {
                // Skips redundant notifications when drag-over events repeat the same value.
                if (m_isDraggingOver == value) return;

                m_isDraggingOver = value;
                OnPropertyChanged("IsDraggingOver");
            }
        }
    }
}
