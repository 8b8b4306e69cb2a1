/*
 * Component holding a WayState value that also exposes two derived booleans: one true when the
 * state is Visible and one true when it is Off. Both constructors compute the flags right after
 * base setup, and every accepted edit recomputes them, so the flags follow the editable state.
 * Each flag raises a property change only when its value actually flips.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;

using System;
using DalroVio.Entities.Components;

using StateDetails = DalroVio.Entities.Components.Generic.IStateDetails<DalroVio.Audio.Entities.RoutingLayout.Enums.WayState>;

namespace DalroVio.Audio.Models.Flexa.Components
{
    public class WayStateComponent : StandardComponentWithCommandBase<WayState>
    {
        private bool m_isOff;
        private bool m_isVisible;

        public bool IsVisible
        {
            get { return m_isVisible; }
            private set
            {
                if (m_isVisible == value)
                {
                    return;
                }

                m_isVisible = value;
                // Passing !value as the old value is exact, because the guard above ensures the
                // flag really changed.
                OnPropertyChanged(nameof(IsVisible), !value, value);
            }
        }

        public bool IsOff
        {
            get { return m_isOff; }
            private set
            {
                if (m_isOff == value)
                {
                    return;
                }

                m_isOff = value;
                OnPropertyChanged(nameof(IsOff), !value, value);
            }
        }

        public WayStateComponent(IComponentContainer container, StateDetails stateDetails, InvokeCommandCallback<WayState> setCommandCallback, string name)
            : base(container, stateDetails, setCommandCallback, name)
        {
            UpdateFlags();
        }

        public WayStateComponent(IComponentContainer container, StateDetails stateDetails, InvokeCommandCallback<WayState> setCommandCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true)
            : base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd)
        {
            UpdateFlags();
        }

        protected override bool SetEditableState(WayState value, bool fireEvent)
        {
            // A rejected edit leaves both flags untouched and returns false.
            if(!base.SetEditableState(value, fireEvent))
            {
                return false;
            }

            UpdateFlags();
            
            return true;
        }

        /// <summary>
        /// Both flags are false for any state other than Visible or Off, and they can never both be
        /// true. This method is public, so callers can also refresh the flags directly.
        /// </summary>
        public void UpdateFlags()
        {
            IsVisible = EditableState == WayState.Visible;
            IsOff = EditableState == WayState.Off;
        }
    }
}
