/*
 * Base for status bar items, with a Guid, a priority that notifies on change, and a parent that
 * must be an item group. The typed Parent setter goes through the SetParent override, which
 * rejects any non-null parent of another type before delegating to the base. Complete raises
 * OnDone so listeners can react to the item finishing.
 */
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using DalroVio.UI.StatusBar;
namespace DalroVio.UI.ViewModels.StatusBar;

public class StatusBarItem : LocalizableChild, IStatusBarItem
{
    public event EventHandler OnDone;
    public Guid Guid { get; private set; }
    new public IStatusBarItemGroup Parent
    {
        // The getter reads the parent through the base accessor and casts it back to the group
        // type.
        get => (IStatusBarItemGroup)base.GetParent();
        set => SetParent(value);
    }
    private IComparable m_Priority;
    public IComparable Priority
    {
        get => m_Priority;
        set
        {
            // Compared by reference, so an equal but separately boxed priority still notifies.
            if (m_Priority != value)
            {
                m_Priority = value;
                NotifyOfPropertyChange(() => Priority);
            }
        }
    }

    public StatusBarItem(Guid? guid = null)
    {
        Guid = guid ?? Guid.NewGuid();
    }

    protected override bool SetParent(object value)
    {
        if (value != null && !(value is IStatusBarItemGroup))
            throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IStatusBarItemGroup)}");

        return base.SetParent(value);
    }

    public void Complete()
    {
        OnDone?.Invoke(this, new EventArgs());
    }
}
