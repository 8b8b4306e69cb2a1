namespace DalroVio;

/// <summary>
/// Coerces the specified value
/// </summary>
/// <param name="value">The value to coerce.</param>
/// <returns>The coerced value</returns>
public delegate T Coerce<T>(T value);
