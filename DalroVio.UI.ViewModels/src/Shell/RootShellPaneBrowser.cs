/*
 * Keeps a bindable list of root panes and a current selection, and keeps the two consistent.
 * Selecting a pane that is not yet listed appends it. Removing the selected pane, or resetting the
 * list, clears the selection. The first pane added to an empty list while nothing is selected
 * becomes selected. On activation the pane sets the enclosing Shell's prompt and caption, clears
 * its notification and shows its next button.
 */
using Caliburn.Micro;
using DalroVio.ArmoniaProMan.Common;
using DalroVio.Network;
using DalroVio.ComponentModel;
using DalroVio.MVVM.Windows.Extensions;
namespace DalroVio.UI.ViewModels.Shell;

public class RootShellPaneBrowser : RootShellPane
{
    public event EventHandler<ValueChangedEventArgs<RootShellPane>> SelectedRootChanged;
    public event EventHandler<ValueChangedEventArgs<NICDetails>> SelectedNICChanged;
    public event EventHandler<ValueChangedEventArgs<NICDetails>> SelectedCOMChanged;

    public BindableCollection<RootShellPane> Roots { get; private set; }

    private RootShellPane m_SelectedRoot;
    public RootShellPane SelectedRoot
    {
        get => m_SelectedRoot;
        set
        {
            // Adding raises CollectionChanged before the comparison below. When the list was
            // empty, the handler re-enters this setter and selects the new pane. The outer call
            // then finds nothing left to change, so SelectedRootChanged fires once.
            if (!Roots.Contains(value) && value != null)
                Roots.Add(value);

            if (m_SelectedRoot != value)
            {
                var old = m_SelectedRoot;
                m_SelectedRoot = value;
                NotifyOfPropertyChange(() => SelectedRoot);
                SelectedRootChanged?.Invoke(this, new ValueChangedEventArgs<RootShellPane>(old, value));
            }
        }
    }

    internal RootShellPaneBrowser() : base(new Guid("C7796C28-EA1F-43E9-8A69-6426B34BDBB4"))
    {
        Roots = new BindableCollection<RootShellPane>();
        Roots.CollectionChanged += OnRootsCollectionChanged;
    }

    private void OnRootsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Setting default re-enters the SelectedRoot setter, where the null value is neither added
        // to Roots nor compared beyond the change check.
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset || (e.OldItems != null && e.OldItems.Contains(SelectedRoot)))
            SelectedRoot = default;

        // Count == 1 limits automatic selection to a pane added to an otherwise empty list, for
        // example the first Add after a Reset.
        if (e.NewItems != null && Roots.Count == 1 && SelectedRoot == null)
            SelectedRoot = e.NewItems.OfType<RootShellPane>().FirstOrDefault();
    }

    protected override void OnActivate()
    {
        base.OnActivate();

        var window = this.FindParents<Shell>().FirstOrDefault();

        if (window != null)
        {
            window.Message = "Select an option to continue...";
            window.NotificationItem = null;
            window.IsNextVisible = true;
            window.SetShellCaption("Main window");
        }
    }
}
