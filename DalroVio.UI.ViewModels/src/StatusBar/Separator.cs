/*
 * A status bar separator that shows no text but still takes part in grouping, with a parent group,
 * a priority and a Guid like other items. The untyped IChild.Parent accepts only null or an
 * IStatusBarItemGroup and forwards to the typed property, which notifies on change.
 */
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.UI.StatusBar;

namespace DalroVio.UI.ViewModels.StatusBar;

public class Separator : PropertyChangedBase, IStatusBarItem, ISeparator
{
    private IStatusBarItemGroup m_Parent = null;
    public IStatusBarItemGroup Parent
    {
        get => m_Parent;
        set
        {
            if (m_Parent != value)
            {
                m_Parent = value;
                NotifyOfPropertyChange(() => Parent);

            }
        }
    }
    object IChild.Parent
    {
        get => Parent;
        set
        {
            // Null passes through, so a separator can be detached from its group.
            if (value != null && !(value is IStatusBarItemGroup))
                throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IStatusBarItemGroup)}");

            Parent = (IStatusBarItemGroup)value;
        }
    }

    /// <summary>
    /// The description always reads empty, and writes to it are ignored.
    /// </summary>
    string IHaveDescription.Description { get => string.Empty; set { } }
    
    public Guid Guid { get; private set; }

    private IComparable m_Priority;
    public IComparable Priority
    {
        get => m_Priority;
        set
        {
            // IComparable values are compared by reference here, so a newly boxed 1 replacing a
            // boxed 1 still counts as a change.
            if (m_Priority != value)
            {
                m_Priority = value;
                NotifyOfPropertyChange(() => Priority);
            }
        }
    }

    public Separator(Guid? guid = null)
    {
        Guid = guid ?? Guid.NewGuid();
    }
}
