using System.Collections.Generic;
using DalroVio.Interfaces;


namespace DalroVio.BaseImplementations;

/// <summary>
/// Base class for a child to a parent class.
/// </summary>
[Serializable]
public abstract class ChildBase<T> : DisposablePropertyChangedBase, IChildBase<T>
{
    /// <summary>
    /// The parent is not serialized. After deserialization it stays default until it is set again.
    /// </summary>
    [NonSerialized]
    private T m_parent;


    object IChildBase.Parent
    {
        get => Parent;
        // The cast throws when value is not a T.
        set => Parent = (T)value;
    }

    /// <summary>
    /// Gets or sets the parent.
    /// </summary>
    /// <value>
    /// The parent.
    /// </value>
    public T Parent
    {
        get => m_parent;
        set
        {
            // Assigning the same parent does nothing: no hook runs and no event is raised.
            if (EqualityComparer<T>.Default.Equals(m_parent, value)) return;
            var oldValue = m_parent;
            m_parent = value;
            // The hook runs after the field is updated and before PropertyChanged is raised.
            OnParentChanged(oldValue, m_parent);
            OnPropertyChanged(nameof(Parent));
        }
    }

    protected virtual void OnParentChanged(T oldParent, T newParent)
    {
    }
}
