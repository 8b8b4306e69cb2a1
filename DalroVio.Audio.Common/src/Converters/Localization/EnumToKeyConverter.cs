/*
 * Reuses EnumToKeyWMLConverter unchanged under this namespace, adding no members or behaviour.
 */
using System;
using System.Windows.Data;
using DalroVio.Windows.Markup.Localization;

namespace DalroVio.Audio.Common.Converters.Localization
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumToKeyConverter : EnumToKeyWMLConverter
    {
    }
}
