/*
 * Lets a component expose an editable orientation from the graphics enums.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Graphics.Enums;

namespace DalroVio.Entities.Windows.Interfaces
{
    public interface ISupportOrientation
    {
        IEditableComponent<Orientation> Orientation { get; }
    }
}
