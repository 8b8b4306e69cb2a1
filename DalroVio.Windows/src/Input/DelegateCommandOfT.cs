using System;
using System.Globalization;

namespace DalroVio.Windows.Input
{
    /// <summary>
    /// A command running an action on its parameter, converted to <typeparamref name="T"/> (a
    /// null parameter gives default, a text from markup such as "True" is converted), and asking
    /// an optional predicate whether it can run.
    /// </summary>
    public class DelegateCommand<T> : IDelegateCommand<T>
    {
        private readonly Action<T> m_execute;
        private readonly Func<T, bool> m_canExecute;

        public event EventHandler CanExecuteChanged;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute(convert(parameter));
        }

        public void Execute(object parameter)
        {
            var value = convert(parameter);
            if (m_canExecute == null || m_canExecute(value))
            {
                m_execute(value);
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T convert(object parameter)
        {
            if (parameter == null)
            {
                return default;
            }
            if (parameter is T value)
            {
                return value;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.Parse(type, parameter.ToString()) : Convert.ChangeType(parameter, type, CultureInfo.InvariantCulture));
        }
    }
}
