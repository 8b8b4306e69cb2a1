#region Using Directives

using DalroVio.BaseImplementations;

#endregion

namespace DalroVio.Audio.Extensions.EQCurves.Model
{
    /// <summary>
    /// Non-generic base so wrappers of different item types can be handled together, for example by
    /// MathWrapperTemplateSelector.
    /// </summary>
    public abstract class BaseMathWrapper : DisposablePropertyChangedBase
    {
    }

    /// <summary>
    /// Encapsulates various functionality to be used in the math controls of the UI.
    /// </summary>
    /// <typeparam name="T">The type of item to wrap.</typeparam>
    public abstract class BaseMathWrapper<T> : BaseMathWrapper where T : BaseListItem
    {
        #region protected members

        /// <summary>
        /// The item this wrapper class encapsulates.
        /// </summary>
        protected readonly T WrappedItem;

        #endregion

        #region ctors

        /// <summary>
        /// Constructs a new BaseMathWrapper given an item to wrap.
        /// </summary>
        /// <param name="itemToWrap">The item to wrap.</param>
        protected BaseMathWrapper(T itemToWrap)
        {
            // The constructor does not check for null, so Name throws if no item was given.
            WrappedItem = itemToWrap;

        }

        #endregion

        #region BaseMathWrapper members

        /// <summary>
        /// Gets the name of the wrapped item.
        /// </summary>
        public string Name
        {
            // Read-only here; a rename is done on the wrapped item itself.
            get { return WrappedItem.Name; }
        }

        #endregion
    }
}
