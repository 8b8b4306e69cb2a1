using System.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    /// Gives the size an item of a <see cref="VirtualizingCanvas"/> takes, without creating its container.
    /// </summary>
    public interface ISizeProvider
    {
        Size ComputeSize(object item);
    }
}
