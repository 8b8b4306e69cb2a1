/*
 * A wizard step that links back to the step it came from and forward to its possible next steps.
 * While no root is known yet, setting Origin walks back through the Origin chain to the nearest
 * RootShellPane and keeps it. Once found, the root is not recomputed, even if Origin later
 * changes. Moving next takes the first of Childrens, moving back returns Origin, and IsNecessary
 * reports Necessary, which starts as true.
 */
using Caliburn.Micro;
using DalroVio.UI.ViewModels.Shell;
using DalroVio.UI.WizardShell;
namespace DalroVio.UI.ViewModels.WizardShell;

public class WizardShellPane : ShellPane, IWizardShellPane
{
    protected const string LOTO_MODEL = "DLPX";
    protected const string LOTO_MODEL_NO_DANTE = "DLPX_ND";

    private bool _necessary;
    public bool Necessary
    {
        get => _necessary;
        set
        {
            if (_necessary != value)
            {
                _necessary = value;
                NotifyOfPropertyChange(() => Necessary);
            }
        }
    }

    private WizardShellPane m_origin = null;
    public WizardShellPane Origin
    {
        get => m_origin;
        protected set
        {
            if (m_origin == value)
                return;

            m_origin = value;
            if (m_Root != null)
                return;

            WizardShellPane shellPane = m_origin;
            // The walk starts at the new origin itself, so an origin that is a root becomes the
            // root directly. For a chain R then A then B, setting B.Origin to A reaches R through
            // A.Origin, as long as A's own Origin is already set.
            while (shellPane != null)
            {
                if (shellPane is RootShellPane root)
                {
                    m_Root = root;
                    break;
                }
                shellPane = shellPane.Origin;
            }
        }
    }
    protected RootShellPane m_Root;
    public IWizardShellPane Root => m_Root;
    public List<IWizardShellPane> Childrens { get; private set; }

    public WizardShellPane(Guid? guid = null):
        base(guid, true)
    {
        Necessary = true;
        Childrens = new List<IWizardShellPane>();
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        // Refresh raises a change notification for every property each time the pane activates.
        this.Refresh();
    }

    #region IWizardShellPane

    public virtual bool IsNecessary() => Necessary;

    public virtual void OnMovingNext()
    {
    }

    public virtual void OnMovingBack()
    {
    }

    /// <summary>
    /// This returns null when Childrens is empty.
    /// </summary>
    public virtual IWizardShellPane GetNextMoveWizardPane()
        => Childrens.FirstOrDefault();

    public virtual IWizardShellPane GetBackMoveWizardPane()
        => Origin;

    #endregion
}
