/*
 * The top of the status bar tree, holding a bindable list of item groups that is handed to
 * SyncParent in the constructor. A Guid is generated when none is passed. Both GetChildren forms
 * enumerate Groups lazily, so they reflect the list as it is at iteration time.
 */
using System.Collections;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.StatusBar;
namespace DalroVio.UI.ViewModels.StatusBar;

public class StatusBar : LocalizableChild, IStatusBar
{
    public BindableCollection<IStatusBarItemGroup> Groups { get; private set; }
    public Guid Guid { get; private set; }

    public StatusBar(Guid? guid = null)
    {
        Guid = guid ?? Guid.NewGuid();
        Groups = new BindableCollection<IStatusBarItemGroup>();
        this.SyncParent(Groups);
    }

    IEnumerable<IStatusBarItemGroup> IParent<IStatusBarItemGroup>.GetChildren()
    {
        foreach (var group in Groups)
            yield return group;
    }

    IEnumerable IParent.GetChildren()
    {
        foreach (var group in Groups)
            yield return group;
    }
}
