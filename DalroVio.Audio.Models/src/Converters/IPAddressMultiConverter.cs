using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Windows.Data;
using DalroVio.Audio.Common.KAESOP;

namespace DalroVio.Audio.Models.Converters
{

  /// <summary>
  /// Converts the amplifier's IP adresses to a string
  /// </summary>
  public class IPAddressMultiConverter : IMultiValueConverter 
  {
    public static IPAddressMultiConverter Default { get { return Instancer._Instance; } }

    /// <summary>
    /// Three values should be provided:  <see cref="AddressingMode"/> <see cref="IPAddress"/> <see cref="IPAddress"/>
    /// The AddressingMode decides whether the first (static) or the second (dynamic) IPAddress should be converted as string
    /// </summary>
    public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Any failure, including a cast of a non-AddressingMode value, falls to the catch and shows
      // empty text.
      try
      {
        if (values != null && values.Length == 3)
        {
          var addressingMode = (AddressingMode)values[0];

          // Only Static shows values[1]; every other mode shows values[2].
          if (addressingMode == AddressingMode.Static)
            return values[1] != null ? values[1].ToString() : string.Empty;

          return values[2] != null ? values[2].ToString() : string.Empty;
        }
        else
        {
          // Thrown only to reach the catch below, so a wrong value count also gives empty text.
          throw new ArgumentException("The binding structure is fixed and composed by the addressing mode and 2 IP addresses", "values");
        }
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Converts back the string displayed in the TextBox to its binding sources.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      try
      {
        IPAddress ip;
        // Text that parses switches the mode to Static and writes the address to the static
        // source; anything else, including empty or null text, reverts to Automatic.
        if (IPAddress.TryParse(value as string, out ip))
          return new object[] { AddressingMode.Static, ip, Binding.DoNothing };
        else
          return new object[] { AddressingMode.Auto, Binding.DoNothing, Binding.DoNothing };
      }
      catch
      {
        return new object[] { AddressingMode.Auto, Binding.DoNothing, Binding.DoNothing };
      }
    }

    private static class Instancer
    {
      [SuppressMessage("Microsoft.Usage", "CA2207:InitializeValueTypeStaticFieldsInline", Justification = "This is the preferred way of specifying that feature (don't ask why it's not clear to the microsoft guys)")]
      static Instancer() { }
      internal readonly static IPAddressMultiConverter _Instance = new IPAddressMultiConverter();
    }

  }

}
