using System;

namespace DalroVio.Controls.Designer
{
    /// <summary>
    /// Directions in which a designer item may be resized. <see cref="Disabled"/> takes the item out of
    /// a group resize altogether, while <see cref="None"/> only leaves it unresized.
    /// </summary>
    [Flags]
    public enum ResizeBehaviour
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        All = Horizontal | Vertical,
        Disabled = 4
    }
}
