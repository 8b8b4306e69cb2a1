/*
 * Extends a shell conductor pane with docking: a mode constrained by fixed DockingRules, a side
 * hint and a pinned flag. Each change to Mode or IsPinned first raises its typed event with the
 * old and new values, then the property-change notification.
 */
using DalroVio.MVVM.Enums;
using System;
using Armonia.UI.Shell;
using DalroVio;
using DalroVio.ComponentModel;
using DalroVio.MVVM;
using DalroVio.MVVM.Extensions;

namespace Armonia.UI.ViewModels.Shell
{
    public class DockableShellConductorPane<T> : ShellConductorPane<T>, IDockableShellPane
    {
        #region EVENTS

        public event EventHandler<ValueChangedEventArgs<DockingMode>> ModeChanged;

        public event EventHandler<ValueChangedEventArgs<bool>> IsPinnedChanged;

        #endregion

        #region FIELDS

        private bool m_IsPinned;

        private DockingMode m_Mode;

        #endregion

        #region PROPERTIES

        public DockingRules Rules { get; private set; }

        public DockingMode Mode
        {
            get { return m_Mode; }
            set
            {
                // Coercion runs before the comparison, so a value the rules forbid is replaced
                // first, and nothing fires if the coerced result equals the current mode.
                value = value.Coerce(Rules);
                if (m_Mode != value)
                {
                    var oldValue = m_Mode;
                    m_Mode = value;
                    OnModeChanged(new ValueChangedEventArgs<DockingMode>(oldValue, value));
                }
            }
        }

        public DockSide DockSideHint { get; private set; }

        public bool IsPinned
        {
            get { return m_IsPinned; }
            set
            {
                if (m_IsPinned != value)
                {
                    m_IsPinned = value;
                    // A bool that changed must have held the opposite value, so !value is the old
                    // one: setting true reports old false, new true.
                    OnIsPinnedChanged(new ValueChangedEventArgs<bool>(!value, value));
                }
            }
        }

        #endregion

        #region CONSTRUCTORS

        public DockableShellConductorPane(Guid? guid = null, DockingRules rules = DockingRules.All, DockSide side = DockSide.None, bool isPersistent = false)
            : base(guid, isPersistent)
        {
            Rules = rules;
            DockSideHint = side;

            // Rules must be assigned before Mode because the setter coerces against them. These
            // setters call virtual On...Changed methods, so a derived override runs before the
            // derived constructor body.
            Mode = rules.GetFirstAvailableMode();
            IsPinned = true;
        }

        #endregion

        protected virtual void OnIsPinnedChanged(ValueChangedEventArgs<bool> args)
        {
            // Copying the delegate first means a handler that unsubscribes between the null check
            // and the call cannot cause a NullReferenceException.
            var isPinnedChanged = IsPinnedChanged;
            if (isPinnedChanged != null) isPinnedChanged(this, args);
            NotifyOfPropertyChange(() => IsPinned);
        }

        protected virtual void OnModeChanged(ValueChangedEventArgs<DockingMode> args)
        {
            var modeChanged = ModeChanged;
            if (modeChanged != null) modeChanged(this, args);
            NotifyOfPropertyChange(() => Mode);
        }
    }
}
