/*
 * Holds a typed parent reference for a child object and reports parent changes, first through an
 * overridable hook and then as a property-change notice for bindings.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;

namespace DalroVio.MVVM
{
    [Serializable]
    public abstract class ChildBase<T> : PropertyChangedBase, IChild<T>
    {
        [NonSerialized()]
        T m_parent;

        object IChild.Parent
        {
            get { return this.Parent; }
            set 
            {
                // Values that are not a T, null included, are ignored rather than rejected with an
                // error.
                if (value is T)
                {
                    this.Parent = (T)value;
                }
            }
        }

        public T Parent
        {
            get { return m_parent; }
            set
            {
                // Setting the same parent again raises neither the hook nor the notice.
                if (EqualityComparer<T>.Default.Equals(m_parent, value))
                    return;

                T old = m_parent;
                m_parent = value;
                this.OnParentChanged(old, m_parent);
                this.NotifyOfPropertyChange(() => Parent);
            }
        }

        protected virtual void OnParentChanged(T oldParent, T newParent)
        { }
    }
}
