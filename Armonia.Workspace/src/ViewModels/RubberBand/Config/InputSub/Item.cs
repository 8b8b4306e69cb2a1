/*
 * Base row model whose Value setter raises a change notification, passes the number to the
 * subclass's SetValue, and then clears IsMismatch; Title and IsMismatch notify only when their
 * value really changes.
 */
using System;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public abstract class Item : Caliburn.Micro.PropertyChangedBase
    {
        private bool m_IsMismatch;
        public bool IsMismatch
        {
            get => m_IsMismatch;
            set
            {
                if (m_IsMismatch == value)
                    return;
                m_IsMismatch = value;
                NotifyOfPropertyChange(() => IsMismatch);
            }
        }

        private string m_Title;
        public string Title
        {
            get => m_Title;
            set
            {
                if (m_Title == value)
                    return;
                m_Title = value;
                NotifyOfPropertyChange(() => Title);
            }
        }

        private double m_Value;
        public double Value
        {
            get => m_Value;
            set
            {
                // Changes under 0.001 are dropped entirely, so 5.0 to 5.0004 neither notifies,
                // forwards, nor clears the mismatch flag.
                if (Math.Abs(m_Value - value) < 0.001)
                    return;
                m_Value = value;
                NotifyOfPropertyChange(() => Value);
                SetValue(value);
                // Runs after SetValue, so the row is unflagged only once its blocks have received
                // the new value.
                IsMismatch = false;
            }
        }

        protected abstract void SetValue(double value);
    }
}
