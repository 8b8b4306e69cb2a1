namespace DalroVio.ComponentModel;

/// <summary>
/// Property change notice that also carries the value before and after the change.
/// </summary>
public class PropertyChangedEventArgs<T> : System.ComponentModel.PropertyChangedEventArgs
{
    public T OldValue { get; }

    public T NewValue { get; }

    public PropertyChangedEventArgs(string propertyName, T oldValue, T newValue)
        : base(propertyName)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }
}
