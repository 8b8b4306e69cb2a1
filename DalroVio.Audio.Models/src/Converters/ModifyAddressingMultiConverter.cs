using DalroVio.Audio.Common.KAESOP;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Converters
{
  /// <summary>
  /// Checks if the enabling button shouldbe enabled depending on the fact that the user modified or not the content of the 3 TextBoxes 
  /// containing AddressingMode, IPAddress, SubnetMask and Gateway
  /// </summary>
  public class ModifyAddressingMultiConverter : IMultiValueConverter 
  {
    public static ModifyAddressingMultiConverter Default { get { return Instancer._Instance; } }

    /// <summary>
    /// Five values must be provided:  <see cref="Kaesop"/> <see cref="AddressingMode"/> string string string 
    /// where strings mean IPAddress, SubnetMask and Gateway. Only one in dynamic or static form is taken into account, depending on the mode
    /// </summary>
    public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // A wrong value count throws outside the try, unlike cast failures, which only disable the
      // button.
      if (values != null && values.Length == 5)
      {
        try
        {
          var model = (Kaesop)values[0];
          var comboBoxValue = (AddressingMode)values[1];
          var IpAddress = values[2] as string;
          var SubnetMask = values[3] as string;
          var Gateway = values[4] as string;

          // In Static mode the text is compared with the static settings, otherwise with the
          // currently reported ones.
          string modelIP = comboBoxValue == AddressingMode.Static ? model.StaticIPAddress.ToString() : model.IPAddress.ToString();
          string modelSNM = comboBoxValue == AddressingMode.Static ? model.StaticSubnetMask.ToString() : model.SubnetMask.ToString();
          string modelGTW = comboBoxValue == AddressingMode.Static ? model.StaticGateway.ToString() : model.Gateway.ToString();

          IPAddress result;
          // The parsed result is discarded; only validity matters, and any unparsable field
          // disables the button.
          if (!IPAddress.TryParse(IpAddress, out result) || !IPAddress.TryParse(SubnetMask, out result) || !IPAddress.TryParse(Gateway, out result))
            return false;

          return !((IpAddress == modelIP && SubnetMask == modelSNM && Gateway == modelGTW && comboBoxValue == model.AddressingMode.RemoteState));
        }
        catch
        {
          // Null fields in the model or wrong value types end up here and disable the button.
          return false;
        }
      }
      else
      {
        throw new ArgumentException("The binding structure is fixed and composed by 2 addressing mdoes, 1 KAESOP data and 3 strings", "values");
      }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    private static class Instancer
    {
      [SuppressMessage("Microsoft.Usage", "CA2207:InitializeValueTypeStaticFieldsInline", Justification = "This is the preferred way of specifying that feature (don't ask why it's not clear to the microsoft guys)")]
      static Instancer() { }
      internal readonly static ModifyAddressingMultiConverter _Instance = new ModifyAddressingMultiConverter();
    }

  }

}
