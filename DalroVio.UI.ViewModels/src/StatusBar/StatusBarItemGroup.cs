/*
 * The middle level of the status bar tree: a group that owns a bindable list of items, handed to
 * SyncParent in the constructor. The group accepts only an IStatusBar as its parent. The typed
 * Parent property reads and writes through the base parent accessors. The SetParent override
 * rejects any other non-null parent type before delegating. Both GetChildren forms enumerate Items
 * lazily.
 */
using System.Collections;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.StatusBar;

namespace DalroVio.UI.ViewModels.StatusBar;

public class StatusBarItemGroup : LocalizableChild, IStatusBarItemGroup
{
    private readonly BindableCollection<IStatusBarItem> m_Items;
    /// <summary>
    /// Exposes the same list instance, so callers add and remove items on it directly.
    /// </summary>
    public BindableCollection<IStatusBarItem> Items => m_Items;
    new public IStatusBar Parent
    {
        get => (IStatusBar)base.GetParent();
        set => SetParent(value);
    }

    public Guid Guid { get; private set; }

    private IComparable m_Priority;
    public IComparable Priority
    {
        get => m_Priority;
        set
        {
            // Compared by reference, so a new boxed value equal to the old one still notifies.
            if (m_Priority != value)
            {
                m_Priority = value;
                NotifyOfPropertyChange(() => Priority);
            }
        }
    }

    public StatusBarItemGroup(Guid? guid = null)
    {
        Guid = guid ?? Guid.NewGuid();
        m_Items = new BindableCollection<IStatusBarItem>();
        this.SyncParent(m_Items);
    }

    IEnumerable<IStatusBarItem> IParent<IStatusBarItem>.GetChildren()
    {
        foreach (var item in m_Items)
            yield return item;
    }

    IEnumerable IParent.GetChildren()
    {
        foreach (var item in m_Items)
            yield return item;
    }

    protected override bool SetParent(object value)
    {
        // Null is allowed through, so a group can be detached from its status bar.
        if (value != null && !(value is IStatusBar))
            throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IStatusBar)}");

        return base.SetParent(value);
    }
}
