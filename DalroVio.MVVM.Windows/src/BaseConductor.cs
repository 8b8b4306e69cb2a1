using System.Diagnostics.CodeAnalysis;
using Caliburn.Micro;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Conductor of one item at a time, typed through <see cref="IConductor{T}"/> and
    /// <see cref="IHaveActiveItem{T}"/>. As in <see cref="BaseScreen"/>, Parent is sealed and routed
    /// through the virtual GetParent/SetParent, so subclasses override those methods instead.
    /// </summary>
    public partial class BaseConductor<T> : Conductor<T>, IConductor<T>, IHaveActiveItem<T>
    {
        public sealed override object Parent
        {
            get => GetParent();
            set => SetParent(value);
        }

        protected object GetParent()
        {
            return base.Parent;
        }

        /// <summary>
        /// Stores a different parent and calls OnParentChanged; returns false when the parent is the
        /// same.
        /// </summary>
        protected virtual bool SetParent(object value)
        {
            var oldValue = base.Parent;
            if (oldValue != value)
            {
                base.Parent = value;
                OnParentChanged(oldValue, value);

                return true;
            }

            return false;
        }

        protected virtual void OnParentChanged([AllowNull] object oldValue, [AllowNull] object newValue)
        {
        }
    }
}
