using System.Windows;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <summary>
    /// A view model that says the size its window opens at; a window manager that shows it in a floating window binds
    /// the window's floating size to it.
    /// </summary>
    public interface IHaveOpeningSize
    {
        Size OpeningSize { get; }
    }
}
