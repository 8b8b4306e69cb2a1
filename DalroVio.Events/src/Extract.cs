namespace DalroVio.Events;

/// <summary>
/// Reads a value out of an observed object.
/// </summary>
public delegate V Extract<in T, out V>(T observable);
