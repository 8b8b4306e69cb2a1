namespace DalroVio;

/// <summary>
/// Changes a value by applying the specified change to it
/// </summary>
/// <param name="value">The value to change.</param>
/// <param name="change">The change to apply.</param>
/// <returns>The changed value</returns>
public delegate T ChangeValue<T>(T value, T change);
