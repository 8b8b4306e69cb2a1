using System;
using DalroVio.BaseImplementations;

namespace Armonia.Workspace.ViewModels.RubberBand.Common
{
    /// <summary>
    /// A boolean shown for several items at once: <see cref="IsMismatch"/> tells that the items disagree, and a value
    /// set from the view is handed to <see cref="OnValueChanged"/> so it reaches every item.
    /// </summary>
    public abstract class MissmatchableBooleanViewModel : DisposablePropertyChangedBase
    {
        private bool m_value;
        private bool m_isMismatch;

        protected MissmatchableBooleanViewModel(bool initialValue)
        {
            m_value = initialValue;
        }

        /// <summary>
        /// Called with the new value when <see cref="Value"/> changes, while <see cref="Updating"/> is set.
        /// </summary>
        protected Action<bool> OnValueChanged { get; set; }

        /// <summary>
        /// True while the new value is being handed to the items.
        /// </summary>
        protected bool Updating { get; private set; }

        public bool Value
        {
            get { return m_value; }
            set
            {
                if (m_value == value)
                    return;
                m_value = value;
                OnPropertyChanged(nameof(Value));
                if (Updating || OnValueChanged == null)
                    return;
                Updating = true;
                try
                {
                    OnValueChanged(value);
                }
                finally
                {
                    Updating = false;
                }
            }
        }

        public bool IsMismatch
        {
            get { return m_isMismatch; }
            set
            {
                if (m_isMismatch == value)
                    return;
                m_isMismatch = value;
                OnPropertyChanged(nameof(IsMismatch));
            }
        }
    }
}
