namespace DalroVio.Controls.Converters {
  using DalroVio.Globalization;
  using System;
  using System.Globalization;
  using System.Windows.Data;

  /// <summary>
  /// Class BinaryUnitMeasureConverter.
  /// </summary>
  public class BinaryUnitMeasureConverter : IValueConverter
  {
    #region Data members

    /// <summary>
    /// The m_ from
    /// </summary>
    private BinaryUnitMeasure m_From;
    /// <summary>
    /// The m_ from prefix
    /// </summary>
    private BinaryUnitMeasurePrefix m_FromPrefix;
    /// <summary>
    /// The m_ to
    /// </summary>
    private BinaryUnitMeasure m_To;
    /// <summary>
    /// The m_ to prefix
    /// </summary>
    private BinaryUnitMeasurePrefix m_ToPrefix;

    #endregion

    #region Static members

    /// <summary>
    /// Gets the default.
    /// </summary>
    /// <value>The default.</value>
    public static BinaryUnitMeasureConverter Default { get { return Instancer._Instance; } }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets from prefix.
    /// </summary>
    /// <value>From prefix.</value>
    public BinaryUnitMeasurePrefix FromPrefix {
      get { return m_FromPrefix; }
      set { m_FromPrefix = value; }
    }

    /// <summary>
    /// Gets or sets to prefix.
    /// </summary>
    /// <value>To prefix.</value>
    public BinaryUnitMeasurePrefix ToPrefix {
      get { return m_ToPrefix; }
      set { m_ToPrefix = value; }
    }

    /// <summary>
    /// Gets or sets from.
    /// </summary>
    /// <value>From.</value>
    public BinaryUnitMeasure From {
      get { return m_From; }
      set { m_From = value; }
    }

    /// <summary>
    /// Gets or sets to.
    /// </summary>
    /// <value>To.</value>
    public BinaryUnitMeasure To {
      get { return m_To; }
      set { m_To = value; }
    }

    #endregion

    #region Ctors

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryUnitMeasureConverter"/> class.
    /// </summary>
    public BinaryUnitMeasureConverter() {
      // Until both From and To are set, the converter returns DoNothing in both directions. The
      // Default instance is shared, so setting these on it affects every binding that uses it.
      m_From = null;
      m_To = null;
      m_FromPrefix = default(BinaryUnitMeasurePrefix);
      m_ToPrefix = default(BinaryUnitMeasurePrefix);
    }

    #endregion


    #region Methods

    /// <summary>
    /// Converts the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>The result</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The value is cast straight to double, so it must be a boxed double.
      if (m_From != null && m_To != null)
        return m_From.ConvertTo((double)value, m_FromPrefix, m_ToPrefix, m_To);
      else
        return Binding.DoNothing;
    }

    /// <summary>
    /// Converts the back.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    /// <returns>The result</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The reverse direction swaps the roles of the units and prefixes.
      if (m_From != null && m_To != null)
        return m_To.ConvertTo((double)value, m_ToPrefix, m_FromPrefix, m_From);
      else
        return Binding.DoNothing;

    }

    #endregion

    #region Static data members

    /// <summary>
    /// Provides access to the default instance of the outer class.
    /// </summary>
    static class Instancer {
      /// <summary>
      /// A common instance of <see cref="BinaryUnitMeasureConverter"/>
      /// </summary>
      internal static readonly BinaryUnitMeasureConverter _Instance = new BinaryUnitMeasureConverter();
    }

    #endregion
  }
}
