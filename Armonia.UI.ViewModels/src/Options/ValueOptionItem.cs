/*
 * Base for options that hold a single typed value and notify views only when that value actually
 * changes.
 */
using Caliburn.Micro;


namespace Armonia.UI.ViewModels.Options
{
    public abstract class ValueOptionItem<T> : OptionItem
    {
        private T m_Value;
        public T Value
        {
            get => GetValue();
            set => SetValue(value);
        }

        protected T GetValue()
        {
            return m_Value;
        }

        /// <summary>
        /// Returns true only when the value changed. It uses object.Equals, so null values compare
        /// without throwing.
        /// </summary>
        protected virtual bool SetValue(T value)
        {
            if (!Equals(m_Value, value))
            {
                m_Value = value;
                NotifyOfPropertyChange(() => Value);
                return true;
            }

            return false;
        }

        protected ValueOptionItem() : base(null)
        { }
    }
}
