namespace DalroVio.Controls.Converters
{
    using DalroVio.Extensions;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Windows.Data;

  /// <summary>
  /// Class BooleanToAnyConverter.
  /// </summary>
  public class BooleanToAnyConverter : IValueConverter, IMultiValueConverter
  {
    /// <summary>
    /// Default
    /// </summary>
    public static BooleanToAnyConverter Default { get { return Instancer._Instance; } }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanToAnyConverter" /> class.
    /// </summary>
    private BooleanToAnyConverter() { }

    /// <summary>
    /// Converts the specified values.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>The results</returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
      // In the multi-binding form, values[0] is the flag. With three or more values, values[1] and
      // values[2] are the true and false results and the parameter is ignored; with one or two
      // values, the parameter supplies them.
      if (values.Length < 1) return Binding.DoNothing;
      object value = values[0];
      object passedParameter = (values.Length > 2) ? new object[] {values[1], values[2]} : parameter;

      return Convert(value, targetType, passedParameter, culture);
    }
    /// <summary>
    /// Converts the back.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetTypes">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>System.Object.</returns>
    /// <exception cref="System.NotImplementedException"></exception>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture){
      throw new NotImplementedException();
    }
    ///<summary>
    /// Converts the specified value.
    ///</summary>
    ///<param name="value">The value.</param>
    ///<param name="targetType"></param>
    ///<param name="parameter"></param>
    ///<param name="culture"></param>
    ///<returns>System.Object.</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      // A value that is not a bool, or a parameter that is not enumerable, returns DoNothing.
      bool? boolValue = value as bool?;
      IEnumerable arrayParam = parameter as IEnumerable;
      if (!boolValue.HasValue || arrayParam == null) return Binding.DoNothing;

      // An enumerable that is not a list is copied into an array so its items can be picked by
      // index.
      IList list = arrayParam as IList ?? arrayParam.ToArray<object>();

      // At least two choices are needed; any items after the second are ignored.
      if (list.Count < 2) return Binding.DoNothing;

      // The first item is returned for true and the second for false.
      return (boolValue.Value) ? list[0] : list[1];
    }
    ///<summary>
    /// Converts the back.
    ///</summary>
    ///<param name="value">The value.</param>
    ///<param name="targetType"></param>
    ///<param name="parameter"></param>
    ///<param name="culture"></param>
    ///<returns>System.Object.</returns>
    ///<exception cref="System.NotImplementedException"></exception>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      throw new NotImplementedException("Not implemented");
    }

    /// <summary>
    /// Static instancer
    /// </summary>
    static class Instancer
    {
      /// <summary>
      /// A common instance of <see cref="BooleanToAnyConverter"/>
      /// </summary>
      internal static readonly BooleanToAnyConverter _Instance = new BooleanToAnyConverter();
    }


  }
}
