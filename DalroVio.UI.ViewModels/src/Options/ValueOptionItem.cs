/*
 * Option item holding a typed value. Value routes through GetValue and the overridable SetValue.
 */
using Caliburn.Micro;

namespace DalroVio.UI.ViewModels.Options
{
    public class ValueOptionItem<T> : OptionItem
    {
        private T m_Value;

        /// <summary>
        /// Gets the Value.
        /// </summary>
        /// <value>The Value.</value>
        public T Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        protected T GetValue()
        {
            return m_Value;
        }


        protected virtual bool SetValue(T value)
        {
            // object.Equals handles nulls. SetValue returns false and notifies nothing when, for
            // example, 5 is set over 5.
            if (!Equals(m_Value, value))
            {
                m_Value = value;
                NotifyOfPropertyChange(() => Value);
                return true;
            }

            return false;
        }
    }
}
