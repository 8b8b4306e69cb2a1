/*
 * Handles the docking mode on a plain shell pane the same way as the conductor variant. Every
 * requested mode is coerced against Rules, and only a result that differs is stored. ModeChanged
 * fires before the Mode property notification.
 */
using DalroVio.ComponentModel;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Extensions;
namespace DalroVio.UI.ViewModels.Shell;

public class DockableShellPane : ShellPane
{
    public event EventHandler<ValueChangedEventArgs<DockingMode>> ModeChanged;

    public DockingRules Rules { get; private set; }

    private DockingMode m_DockingMode;
    public DockingMode Mode
    {
        get => m_DockingMode;
        set
        {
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

    public DockableShellPane(
        Guid? guid = null,
        DockingRules rules = DockingRules.Default,
        DockSide side = DockSide.None,
        bool isPersistent = false) : base(guid, isPersistent)
    {
        Rules = rules;
        DockSideHint = side;
        // Rules must already be assigned here, because the Mode setter coerces against them.
        Mode = rules.GetFirstAvailableMode();
    }

    protected virtual void OnDockingModeChanged(ValueChangedEventArgs<DockingMode> args)
    {
        ModeChanged?.Invoke(this, args);
        NotifyOfPropertyChange(() => Mode);
    }
}
