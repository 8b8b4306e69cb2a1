using DalroVio.Controls.Converters;
using DalroVio.Windows.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Converter for the UnitOfMeasureKey property: returns "Db" or "W" as specified by the UnitOfMeasure Kit.
    /// </summary>
    [ValueConversion(typeof(Globalization.UnitMeasure), typeof(string), ParameterType = typeof(string))]
    public class UnitMeasureToKeyConverter : UnitMeasureToKeyCCConverter
    {
    }
}
