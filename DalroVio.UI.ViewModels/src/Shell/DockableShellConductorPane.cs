/*
 * Gives a conductor pane a docking mode that is checked against the pane's Rules before it is
 * stored. Each real change is announced first through ModeChanged and then as a property change on
 * Mode. The constructor sets Rules before assigning the first available mode, so that first
 * assignment is already checked against them.
 */
using DalroVio.ComponentModel;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Extensions;
namespace DalroVio.UI.ViewModels.Shell;

public class DockableShellConductorPane<T> : ShellConductorPane<T>
{
    public event EventHandler<ValueChangedEventArgs<DockingMode>> ModeChanged;

    public DockingRules Rules { get; private set; }

    private DockingMode m_DockingMode;
    public DockingMode Mode
    {
        get => m_DockingMode;
        set
        {
            // Coercion comes before the comparison, so a requested mode that coerces to the
            // current one raises nothing.
            value = value.Coerce(Rules);
            if (m_DockingMode != value)
            {
                var old = m_DockingMode;
                m_DockingMode = value;
                OnDockingModeChanged(new ValueChangedEventArgs<DockingMode>(old, value));
            }
        }
    }

    public DockSide DockSideHint { get; private set; }

    public DockableShellConductorPane(
        Guid? guid = null,
        DockingRules rules = DockingRules.Default,
        DockSide side = DockSide.None,
        bool isPersistent = false) : base(guid, isPersistent)
    {
        Rules = rules;
        DockSideHint = side;

        Mode = rules.GetFirstAvailableMode();
    }

    protected virtual void OnDockingModeChanged(ValueChangedEventArgs<DockingMode> args)
    {
        ModeChanged?.Invoke(this, args);
        NotifyOfPropertyChange(() => Mode);
    }
}
