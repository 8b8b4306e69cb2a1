using DalroVio.Entities.Components.Generic;
using System.Windows.Controls;

namespace DalroVio.Entities.Windows.Interfaces
{
    public interface ISupportOrientation
    {
        /// <summary>
        /// Editable so the user can switch between WPF Horizontal and Vertical.
        /// </summary>
        IEditableComponent<Orientation> Orientation { get; }
    }
}
