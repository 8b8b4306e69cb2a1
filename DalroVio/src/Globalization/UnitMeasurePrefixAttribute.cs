using System;

namespace DalroVio.Globalization;

/// <summary>
/// Gives a unit measure prefix enum member its name (e.g. "Kilo") and symbol (e.g. "k").
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class UnitMeasurePrefixAttribute : Attribute
{
    public string Name { get; }

    public string Symbol { get; }

    public UnitMeasurePrefixAttribute(string name, string symbol)
    {
        Name = name;
        Symbol = symbol;
    }
}
