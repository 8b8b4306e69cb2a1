/*
 * Wraps one value with a fixed index and notifies listeners only when the value actually changes.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using Caliburn.Micro;

    public class TargetWrapper<T> : PropertyChangedBase
    {
        private T m_value;

        public int Index { get; }

        public T Value
        {
            get => m_value;
            set
            {
                // The static Equals handles null, so nullable values such as bool? compare without
                // throwing.
                if (Equals(value, m_value))
                    return;

                m_value = value;
                this.NotifyOfPropertyChange(() => Value);
            }
        }

        public TargetWrapper(T value, int index)
        {
            Value = value;
            Index = index;
        }
    }
}
