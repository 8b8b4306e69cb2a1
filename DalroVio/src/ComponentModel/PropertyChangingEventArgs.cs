namespace DalroVio.ComponentModel;

/// <summary>
/// Changing notification that carries the old and the proposed value; a handler sets Cancel to
/// refuse the change.
/// </summary>
public class PropertyChangingEventArgs<T> : System.ComponentModel.PropertyChangingEventArgs
{
    public T OldValue { get; }

    public T NewValue { get; }

    public bool Cancel { get; set; }

    public PropertyChangingEventArgs(string propertyName, T oldValue, T newValue)
        : base(propertyName)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }
}
