using System.ComponentModel;

namespace DalroVio.Globalization;

/// <summary>
/// The SI decimal prefixes; each value is the power of ten the prefix stands for.
/// </summary>
public enum DecimalUnitMeasurePrefix
{
    [UnitMeasurePrefix("Yocto", "y")]
    [Description("The Yocto- prefix")]
    Yocto = -24,

    [UnitMeasurePrefix("Zepto", "z")]
    [Description("The Zepto- prefix")]
    Zepto = -21,

    [UnitMeasurePrefix("Atto", "a")]
    [Description("The Atto- prefix")]
    Atto = -18,

    [UnitMeasurePrefix("Femto", "f")]
    [Description("The Femto- prefix")]
    Femto = -15,

    [UnitMeasurePrefix("Pico", "p")]
    [Description("The Pico- prefix")]
    Pico = -12,

    [UnitMeasurePrefix("Nano", "n")]
    [Description("The Nano- prefix")]
    Nano = -9,

    [UnitMeasurePrefix("Micro", "µ")]
    [Description("The Micro- prefix")]
    Micro = -6,

    [UnitMeasurePrefix("Milli", "m")]
    [Description("The Milli- prefix")]
    Milli = -3,

    [UnitMeasurePrefix("Centi", "c")]
    [Description("The Centi- prefix")]
    Centi = -2,

    [UnitMeasurePrefix("Deci", "d")]
    [Description("The Deci- prefix")]
    Deci = -1,

    [UnitMeasurePrefix("", "")]
    [Description("No prefix")]
    None = 0,

    [UnitMeasurePrefix("", "")]
    [Description("No prefix")]
    NoPrefix = None,

    [UnitMeasurePrefix("Deca", "da")]
    [Description("The Deca- prefix")]
    Deca = 1,

    [UnitMeasurePrefix("Hecto", "h")]
    [Description("The Hecto- prefix")]
    Hecto = 2,

    [UnitMeasurePrefix("Kilo", "k")]
    [Description("The Kilo- prefix")]
    Kilo = 3,

    [UnitMeasurePrefix("Mega", "M")]
    [Description("The Mega- prefix")]
    Mega = 6,

    [UnitMeasurePrefix("Giga", "G")]
    [Description("The Giga- prefix")]
    Giga = 9,

    [UnitMeasurePrefix("Tera", "T")]
    [Description("The Tera- prefix")]
    Tera = 12,

    [UnitMeasurePrefix("Peta", "P")]
    [Description("The Peta- prefix")]
    Peta = 15,

    [UnitMeasurePrefix("Exa", "E")]
    [Description("The Exa- prefix")]
    Exa = 18,

    [UnitMeasurePrefix("Zetta", "Z")]
    [Description("The Zetta- prefix")]
    Zetta = 21,

    [UnitMeasurePrefix("Yotta", "Y")]
    [Description("The Yotta- prefix")]
    Yotta = 24
}
