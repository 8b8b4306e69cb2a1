using System.ComponentModel;
using Caliburn.Micro;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <summary>
    /// A conductor of pages.
    /// </summary>
    /// <typeparam name="T">The type of object to conduct.</typeparam>
    public interface IConductor<T> : Caliburn.Micro.IConductor, INotifyPropertyChanged, IParent<T>
    {
        /// <summary>
        /// Activates an item.
        /// </summary>
        /// <param name="item">The item to activate.</param>
        void ActivateItem(T item);

        /// <summary>
        /// Deactivates an item.
        /// </summary>
        /// <param name="item">The item to deactivate.</param>
        /// <param name="close">True to close the item otherwise false.</param>
        void DeactivateItem(T item, bool close = false);
    }
}
