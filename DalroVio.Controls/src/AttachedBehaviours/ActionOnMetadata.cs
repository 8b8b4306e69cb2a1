/*
 * Property metadata base whose subclasses define Action, which takes a typed element and a typed
 * value.
 */
using System.Windows;

namespace DalroVio.Controls.AttachedBehaviours
{
    public abstract class ActionOnMetadata<TElement, TValue> : PropertyMetadata where TElement : DependencyObject
    {
        #region Methods

        protected abstract void Action(TElement element, TValue value);

        #endregion
    }
}
