/*
 * Keeps three bindable lists in step with a workspace's panes: the panes the user pinned, every
 * other open pane, and the most recently activated panes. The constructor subscribes to the
 * workspace's pane collection, to its property changes and to the pinned list, and these handlers
 * drive all updates. A change to the set of panes prunes the pinned list and rebuilds the other
 * and recent lists. A change of active item records the last active pane, the selection state and
 * the recent list. Commands move a pane between the pinned and other lists or close it, and a
 * lazily created shell pane exposes this manager as its tab's view model.
 */
namespace Armonia.Workspace.ViewModels;

using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Armonia.UI.Shell;
using Caliburn.Micro;
using Armonia.UI.Workspace;
using DalroVio.MVVM.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Input;
using Armonia.UI.ViewModels.Shell;


public class WorkspaceEntityDetailsManger : PropertyChangedBase
{
    /// <summary>
    /// Caps the pinned list and also sets how many recently activated panes are requested.
    /// </summary>
    private const int MAX_PINNED = 5;

    private bool m_isSelected;


    private IWorkspacePane m_lastActivePane;


    private WorkspaceEntityDetailsShellPane m_shellPane;


    public WorkspaceEntityDetailsManger(Workspace parentWorkspace)
    {
        this.PinnedPanes = new BindableCollection<IWorkspacePane>();
        OtherPanes = new BindableCollection<IWorkspacePane>();
        AutoPinnedPanes = new BindableCollection<IWorkspacePane>();

        CloseDetail = new DelegateCommand<IWorkspacePane>(closeDetail);
        PinDetail = new DelegateCommand<IWorkspacePane>(pinDetail, canPinDetails);
        UnpinDetail = new DelegateCommand<IWorkspacePane>(unpinDetail);
        Parent = parentWorkspace;

        Parent.Panes.CollectionChanged += Panes_CollectionChanged;
        PinnedPanes.CollectionChanged += PinnedPanes_CollectionChanged;

        Parent.PropertyChanged += Parent_PropertyChanged;
    }

    private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Parent.ActiveItem))
        {
            if (Parent.ActiveItem != null)
            {
                LastActivePane = Parent.ActiveItem;
                IsSelected = true;
            }
            else
            {
                IsSelected = false;
            }

            // Runs whether or not an item is active, so the recent list also refreshes when the
            // active item is cleared.
            reloadAutoPinnedPanes();
        }
    }

    private void PinnedPanes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Pinning or unpinning changes the count that canPinDetails checks, so the Pin command's
        // enabled state is queried again.
        PinDetail.TryRaiseCanExecuteChanged();
    }

    private void Panes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        reEvaluatePanes();
        reloadAutoPinnedPanes();
    }


    public BindableCollection<IWorkspacePane> PinnedPanes { get; private set; }

    public BindableCollection<IWorkspacePane> OtherPanes { get; private set; }


    public BindableCollection<IWorkspacePane> AutoPinnedPanes { get; private set; }


    public ICommand CloseDetail { get; private set; }

    public ICommand PinDetail { get; private set; }

    public ICommand UnpinDetail { get; private set; }


    public Workspace Parent { get; private set; }

    public IWorkspacePane LastActivePane
    {
        get => m_lastActivePane;
        set
        {
            if (m_lastActivePane == value) return;
            m_lastActivePane = value;
            NotifyOfPropertyChange(() => LastActivePane);
        }
    }

    public bool IsSelected
    {
        get => m_isSelected;
        private set
        {
            if (m_isSelected == value) return;
            m_isSelected = value;
            NotifyOfPropertyChange(() => IsSelected);
        }
    }

    private bool canPinDetails(IWorkspacePane arg)
    {
        // The argument is ignored; with MAX_PINNED at 5, pinning is allowed at 0 to 4 pinned panes
        // and refused at 5.
        return PinnedPanes.Count < MAX_PINNED;
    }

    private void closeDetail(IWorkspacePane obj)
    {
        // Closing the active pane first calls Parent.Show(), and if that returns false the pane is
        // not deactivated.
        if (Parent.ActiveItem == obj)
        {
            if (!Parent.Show()) return;
        }

        Parent.DeactivateItem(obj, true);
    }


    private void pinDetail(IWorkspacePane obj)
    {
        // Only panes currently in OtherPanes can be pinned; the Contains check keeps a pane from
        // being listed twice in PinnedPanes.
        if (OtherPanes.Remove(obj))
        {
            if (!PinnedPanes.Contains(obj))
            {
                PinnedPanes.Add(obj);
                // A full reset notification is also raised when the pinned list goes from empty to
                // one item.
                if (PinnedPanes.Count == 1)
                    PinnedPanes.Refresh();
            }
        }
    }

    private void reEvaluatePanes()
    {
        // Iterates over a copy because panes are removed from PinnedPanes inside the loop.
        foreach (var pn in PinnedPanes.ToList())
        {
            if (!Parent.Panes.Contains(pn))
            {
                PinnedPanes.Remove(pn);
            }
        }


        if (LastActivePane != null)
        {
            if (!Parent.Panes.Contains(LastActivePane))
            {
                LastActivePane = null;
            }
        }


        OtherPanes.Clear();
        // Rebuilt from scratch in workspace order, so it holds every open pane that is not pinned.
        OtherPanes.AddRange(Parent.Panes.Where(x => !PinnedPanes.Contains(x)));
    }


    private void reloadAutoPinnedPanes()
    {
        var lasts = Parent.GetLastActivatedPanes(MAX_PINNED);

        // Per-item notifications are suspended so all removes and adds go out as one Refresh,
        // raised only if something changed. Example: with lasts [A,B,C] and the list [B,D], D is
        // removed and A and C are appended, giving [B,A,C].
        AutoPinnedPanes.IsNotifying = false;

        var notify = false;
        var toRemove = AutoPinnedPanes.Where(x => !lasts.Contains(x)).ToList();
        if (toRemove.Count > 0)
        {
            AutoPinnedPanes.RemoveRange(toRemove);
            notify = true;
        }

        var toAdd = lasts.Where(x => !AutoPinnedPanes.Contains(x)).ToList();
        if (toAdd.Count > 0)
        {
            AutoPinnedPanes.AddRange(toAdd);
            notify = true;
        }

        AutoPinnedPanes.IsNotifying = true;
        if (notify)
            AutoPinnedPanes.Refresh();
    }

    private void unpinDetail(IWorkspacePane obj)
    {
        // Only a pane that was pinned goes back to OtherPanes, and only if it is not already
        // there.
        if (PinnedPanes.Remove(obj))
        {
            if (!OtherPanes.Contains(obj))
            {
                OtherPanes.Add(obj);
            }
        }
    }


    public void ActivateCurrentPane(IWorkspacePane pane)
    {
        // LastActivePane is null before any activation or after reEvaluatePanes drops a closed
        // pane, so ShowLastActivePanel then does nothing.
        if (pane == null)
            return;

        Parent.ActivateItem(pane);
    }

    public IShellPane GetShellPane()
    {
        // Created on the first call; later calls return the same instance.
        return m_shellPane ?? (m_shellPane = new WorkspaceEntityDetailsShellPane(this));
    }

    public void ShowLastActivePanel()
    {
        ActivateCurrentPane(LastActivePane);
    }

    private class WorkspaceEntityDetailsShellPane : ShellPane, IHaveCustomShellTab
    {
        public WorkspaceEntityDetailsShellPane(WorkspaceEntityDetailsManger parent)
        {
            Priority = 100;
            CustomShellTabViewModel = parent;
        }

        public object CustomShellTabViewModel { get; }
    }
}
