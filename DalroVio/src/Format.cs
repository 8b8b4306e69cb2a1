namespace DalroVio;

/// <summary>
/// Formats the specified value into text
/// </summary>
/// <param name="value">The value to format.</param>
/// <returns>The formatted text</returns>
public delegate string Format<in T>(T value);
