/*
 * Enum-to-key converter that takes all its behaviour from EnumToKeyWMLConverter and only adds a
 * public parameterless constructor.
 */
using DalroVio.Windows.Markup.Localization;
using System;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumToKeyConverter : EnumToKeyWMLConverter
    {
        public EnumToKeyConverter()
        {
        }
    }
}
