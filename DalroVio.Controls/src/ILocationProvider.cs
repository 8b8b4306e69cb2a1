using System.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    /// Gives the top left corner of an item of a <see cref="VirtualizingCanvas"/>, without creating its container.
    /// </summary>
    public interface ILocationProvider
    {
        Point ComputeLocation(object item);
    }
}
