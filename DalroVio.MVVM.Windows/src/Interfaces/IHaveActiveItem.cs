using Caliburn.Micro;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <summary>
    /// An object that has the concept of an active item of specified type.
    /// </summary>
    /// <typeparam name="T">The type of the active item.</typeparam>
    public interface IHaveActiveItem<T> : IHaveActiveItem
    {
        /// <summary>
        /// Gets or sets the active item. Typed.
        /// </summary>
        /// <value>The active item.</value>
        T ActiveItem { get; set; }
    }
}
