using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Controls.Layout
{
    /// <summary>
    /// A container for layout data used by <see cref="Layout.ItemsLayout" /> instances.
    /// </summary>
    public class LayoutData
    {
        #region Options defaults

        /// <summary>
        /// The default value for <see cref="AutoGenerates" /> for new instances when no constructor value is supplied.
        /// </summary>
        public const bool DEFAULT_AUTOGENERATES = true;

        /// <summary>
        /// The default value for <see cref="PersistentLife" /> for new instances when no constructor value is supplied.
        /// </summary>
        public const bool DEFAULT_PERSISTENTLIFE = true;

        /// <summary>
        /// The default value for <see cref="SurvivesClear" /> for new instances when no constructor value is supplied.
        /// </summary>
        public const bool DEFAULT_SURVIVES_CLEAR = false;
        #endregion

        #region ID

        /// <summary>
        /// The <see cref="Guid" /> identifier for this instance; this is generally what's used to identify a specific item.
        /// </summary>
        public string ID
        {
            get { return m_id; }
        }
        private readonly string m_id;
        #endregion

        #region LayoutSettings

        /// <summary>
        /// The <see cref="Layout.LayoutSettings" /> for this instance; these are options that will affect how the layout
        /// is applied to items.
        /// </summary>
        public LayoutSettings LayoutSettings
        {
            get { return m_layoutSettings; }
        }

        private readonly LayoutSettings m_layoutSettings;
        #endregion

        #region AutoGenerates

        /// <summary>
        /// Whether or not, when this instance is supplied to an ItemsLayout, it should be generated if it doesn't already exist.
        /// </summary>
        public bool AutoGenerates
        {
            get { return m_autoGenerates; }
        }
        private readonly bool m_autoGenerates;
        #endregion

        #region PersistentLife

        /// <summary>
        /// Whether or not this instance updates its <see cref="LifeDependency" /> to <see langword="null" /> after being checked.
        /// </summary>
        public bool PersistentLife
        {
            get { return m_persistentLife; }
        }

        private readonly bool m_persistentLife;
        #endregion

        #region LifeDependency

        /// <summary>
        /// An optional <see langword="object" /> that, when set, ceases to exist if this instance <see cref="PersistentLife" />
        /// is <see langword="false" />.
        /// </summary>
        public object LifeDependency
        {
            // This is null both when no dependency was given and after the object has been garbage
            // collected, and the two cases look the same here.
            get { return m_lifeDependency.Target; }
        }

        private readonly WeakReference m_lifeDependency;
        #endregion

        #region SurvivesClear

        /// <summary>
        /// Whether or not the instance is expected to survive a clearing operation
        /// </summary>
        public bool SurvivesClear
        {
            get { return m_survivesClear; }
        }

        private readonly bool m_survivesClear;

        #endregion

        #region Constructors (6)

        #region LayoutData(string id)

        /// <summary>
        /// Initializes a new <see cref="LayoutData" /> with a specific <see cref="Guid" /> identified.
        /// </summary>
        /// <param name="id">The <see cref="Guid" /> supplied for this instance's identifier.</param>
        public LayoutData(string id)
            : this(id, null, DEFAULT_AUTOGENERATES, DEFAULT_PERSISTENTLIFE, null, DEFAULT_SURVIVES_CLEAR)
        {
        }
        #endregion

        #region LayoutData(string id, LayoutSettings layoutSettings)

        /// <summary>
        /// Initializes a new <see cref="LayoutData" /> with a specific <see cref="Guid" /> identified
        /// and <see cref="LayoutSettings" />.
        /// </summary>
        /// <param name="id">The <see cref="Guid" /> supplied for this instance's identifier.</param>
        /// <param name="layoutSettings">The <see cref="LayoutSettings" /> supplied for this instance if it needed to be auto-generated.</param>
        public LayoutData(string id, LayoutSettings layoutSettings)
            : this(id, layoutSettings, DEFAULT_AUTOGENERATES, DEFAULT_PERSISTENTLIFE, null, DEFAULT_SURVIVES_CLEAR)
        {
        }
        #endregion

        #region LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates)

        /// <summary>
        /// Initializes a new <see cref="LayoutData" /> with a specific <see cref="Guid" /> identified
        /// and <see cref="LayoutSettings" />.
        /// </summary>
        /// <param name="id">The <see cref="Guid" /> supplied for this instance's identifier.</param>
        /// <param name="layoutSettings">The <see cref="LayoutSettings" /> supplied for this instance if it needed to be auto-generated.</param>
        /// <param name="autoGenerates">Whether or not, when this instance is supplied to an <see cref="Layout.ItemsLayout" />, it should be generated if it doesn't already exist for the items.</param>
        public LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates)
            : this(id, layoutSettings, autoGenerates, DEFAULT_PERSISTENTLIFE, null, DEFAULT_SURVIVES_CLEAR)
        {
        }
        #endregion

        #region LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates, bool survivesClear)

        /// <summary>
        /// Initializes a new <see cref="LayoutData" /> with a specific <see cref="Guid" /> identified
        /// and <see cref="LayoutSettings" />.
        /// </summary>
        /// <param name="id">The <see cref="Guid" /> supplied for this instance's identifier.</param>
        /// <param name="layoutSettings">The <see cref="LayoutSettings" /> supplied for this instance if it needed to be auto-generated.</param>
        /// <param name="autoGenerates">Whether or not, when this instance is supplied to an <see cref="Layout.ItemsLayout" />, it should be generated if it doesn't already exist for the items.</param>
        /// <param name="survivesClear">Whether or not this instance is expected to survive a layout clear operation.</param>
        public LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates, bool survivesClear)
            : this(id, layoutSettings, autoGenerates, DEFAULT_PERSISTENTLIFE, null, survivesClear)
        {
        }
        #endregion

        #region LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates, bool persistentLife, object lifeDependency)

        /// <summary>
        /// Initializes a new <see cref="LayoutData" /> with a specific <see cref="Guid" /> identified
        /// and <see cref="LayoutSettings" />.
        /// </summary>
        /// <param name="id">The <see cref="Guid" /> supplied for this instance's identifier.</param>
        /// <param name="layoutSettings">The <see cref="LayoutSettings" /> supplied for this instance if it needed to be auto-generated.</param>
        /// <param name="autoGenerates">Whether or not, when this instance is supplied to an <see cref="Layout.ItemsLayout" />, it should be generated if it doesn't already exist for the items.</param>
        /// <param name="persistentLife">The value for <see cref="PersistentLife" />.</param>
        /// <param name="lifeDependency">The optional <see langword="object" /> held as <see cref="LifeDependency" />.</param>
        public LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates, bool persistentLife, object lifeDependency)
            : this(id, layoutSettings, autoGenerates, persistentLife, lifeDependency, DEFAULT_SURVIVES_CLEAR)
        {
        }
        #endregion

        #region LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates, bool persistentLife, object lifeDependency, bool survivesClear)

        /// <summary>
        /// Initializes a new <see cref="LayoutData" /> with a specific <see cref="Guid" /> identified
        /// and <see cref="LayoutSettings" />.
        /// </summary>
        /// <param name="id">The <see cref="Guid" /> supplied for this instance's identifier.</param>
        /// <param name="layoutSettings">The <see cref="LayoutSettings" /> supplied for this instance if it needed to be auto-generated.</param>
        /// <param name="autoGenerates">Whether or not, when this instance is supplied to an <see cref="Layout.ItemsLayout" />, it should be generated if it doesn't already exist for the items.</param>
        /// <param name="persistentLife">The value for <see cref="PersistentLife" />.</param>
        /// <param name="lifeDependency">The optional <see langword="object" /> held as <see cref="LifeDependency" />.</param>
        /// <param name="survivesClear">Whether or not the instance is expected to survive a clearing operation</param>
        public LayoutData(string id, LayoutSettings layoutSettings, bool autoGenerates, bool persistentLife, object lifeDependency, bool survivesClear)
        {
            // A null or empty id is replaced by a new GUID string, so ID is never empty. Any other
            // string is kept exactly as given and is not checked to be a GUID, so "abc-left" stays
            // "abc-left".
            m_id = !String.IsNullOrEmpty(id) ? id : Guid.NewGuid().ToString();

            // This may be null, for example when a converter reads a settings slot with as and the
            // slot holds some other type.
            m_layoutSettings = layoutSettings;
            m_autoGenerates = autoGenerates;
            m_persistentLife = persistentLife;
            // Held weakly so this instance does not keep the dependency alive. A null argument is
            // allowed and reads back as null.
            m_lifeDependency = new WeakReference(lifeDependency);
            m_survivesClear = survivesClear;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// A singleton <see cref="IValueConverter" /> to bind a <see cref="UIElement" /> to a <see cref="DependencyProperty" />
    /// of <see cref="LayoutData" /> type; this implementation <b>disregards</b> the input value and generates <b>unique</b> IDs
    /// for each instance.
    /// </summary>
    /// <example>
    /// <code lang="XAML">
    ///   &lt;Ellipse Layout:ItemsLayout.Layouts="{Binding Converter={x:Static Layout:LayoutDataGeneratorWithUniqueId.Default}}" />
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse Layout:ItemsLayout.Layouts="{Binding Converter={x:Static Layout:LayoutDataGeneratorWithUniqueId.Default},
    ///                                               ConverterParameter=DefaultSettings}" />
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse>
    ///       &lt;Ellipse.Resources>
    ///           &lt;MultiBinding x:Key="LayoutBinding" Converter="{x:Static Layout:LayoutDataGeneratorWithUniqueId.Default}">
    ///               &lt;Binding />
    ///               &lt;MultiBinding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;Layout:FuzzySetMembershipFunction CoreLength="10"
    ///                                                           SupportLength="50" />
    ///                   &lt;/x:Array>
    ///               &lt;/MultiBinding.ConverterParameter>
    ///           &lt;/MultiBinding>
    ///       &lt;/Ellipse.Resources>
    ///
    ///       &lt;Layout:ItemsLayout.Layouts>
    ///           &lt;MultiBinding Converter="{StaticResource LayoutBinding}" />
    ///       &lt;/Layout:ItemsLayout.Layouts>
    ///   &lt;/Ellipse>
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse>
    ///       &lt;Ellipse.Resources>
    ///           &lt;MultiBinding x:Key="LayoutBinding" Converter="{x:Static Layout:LayoutDataGeneratorWithUniqueId.Default}">
    ///               &lt;Binding />
    ///               &lt;MultiBinding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;Layout:FuzzySetMembershipFunction CoreLength="10"
    ///                                                           SupportLength="50" />
    ///                   &lt;/x:Array>
    ///               &lt;/MultiBinding.ConverterParameter>
    ///           &lt;/MultiBinding>
    ///       &lt;/Ellipse.Resources>
    ///
    ///       &lt;Layout:ItemsLayout.Layouts>
    ///           &lt;Binding Converter="{x:Static Layout:LayoutDataGeneratorWithUniqueId.Default}">
    ///               &lt;Binding.ConverterParameter>
    ///                   &lt;Layout:LayoutSettings AutoGenerates="True">
    ///                       &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                           &lt;Layout:ReferenceEdge EdgeType="LeftStart" />
    ///                           &lt;Layout:ReferenceEdge EdgeType="LeftLength" />
    ///                       &lt;/x:Array>
    ///                   &lt;/Layout:LayoutSettings>
    ///               &lt;/Binding.ConverterParameter>
    ///           &lt;/Binding>
    ///       &lt;/Layout:ItemsLayout.Layouts>
    ///   &lt;/Ellipse>
    /// </code>
    /// </example>
    public class LayoutDataGeneratorWithUniqueId : IValueConverter
    {
        /// <summary>
        /// Private, so Default is the only instance of this converter.
        /// </summary>
        private LayoutDataGeneratorWithUniqueId()
        {
        }

        #region Instancer class

        /// <summary>
        /// The singleton instance holder.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Created no later than the first read of Default. Every binding that uses the
            /// converter shares this one instance, so it must keep no per-binding state.
            /// </summary>
            internal static readonly LayoutDataGeneratorWithUniqueId _Instance = new();
        }
        #endregion

        #region Default

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static LayoutDataGeneratorWithUniqueId Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Converter operations (2)

        #region Convert

        /// <summary>
        /// Converts any content <see langword="object" /> to a new <see cref="LayoutData" />.
        /// </summary>
        /// <param name="value">Ignored.</param>
        /// <param name="targetType">The expected <see cref="Type" /> to convert the output to; in this case, <see cref="LayoutData" />.</param>
        /// <param name="parameter">The <see langword="object" /> that will be used to generate or kept as-is for the final <see cref="LayoutData" /> instance.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>An instance of <see cref="LayoutData" /> containing the supplied <see langword="object" /></returns>
        /// <remarks>
        ///   <para>
        ///     <b>parameter</b> must either be a <see cref="LayoutSettings" />,
        ///     an array of type <see cref="LayoutSettings" /> with <b>1</b> element containing
        ///     the <see cref="LayoutSettings" />, or an array of type <see cref="ValueType" />
        ///     with <b>2</b> elements containing the <see cref="LayoutSettings" /> <b>and</b>
        ///     whether or not said settings <see cref="LayoutData.AutoGenerates" />.
        ///   </para>
        /// </remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A new GUID is made on every call, before the parameter is examined. Each evaluation
            // of the binding, even a re-evaluation for the same item, therefore yields a
            // LayoutData with a different ID, and the bound value never affects the result.
            var idValue = Guid.NewGuid().ToString();

            // A missing parameter gives no settings and the default options.
            if (parameter is null)
                return new LayoutData(idValue);

            // The settings object is stored by reference, so every LayoutData built from the same
            // parameter shares it.
            if (parameter is LayoutSettings)
                return new LayoutData(idValue, parameter as LayoutSettings);

            // With length 1, element 0 is read with as, so an element that is not a LayoutSettings
            // gives null settings rather than an error. With length 2, element 1 is unboxed to
            // bool, which throws InvalidCastException for any other type and
            // NullReferenceException for null. Any other length, including an empty array, throws
            // ArgumentException.
            if (parameter is Array parameterArray)
            {
                return parameterArray.Length switch
                {
                    1 => new LayoutData(idValue, parameterArray.GetValue(0) as LayoutSettings),
                    2 => new LayoutData(idValue, parameterArray.GetValue(0) as LayoutSettings, (bool)parameterArray.GetValue(1)),
                    _ => throw new ArgumentException("Invalid parameters for LayoutData"),
                };
            }

            // Any other parameter type is ignored. For example, the string "DefaultSettings" from
            // ConverterParameter=DefaultSettings gives the same result as no parameter.
            return new LayoutData(idValue);
        }
        #endregion

        #region ConvertBack

        /// <summary>
        /// This method is not supported and throws an <see cref="InvalidOperationException" />.
        /// </summary>
        /// <param name="value">Ignored.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>Nothing, always throws exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way conversion is supported, so any attempt to convert a LayoutData back
            // throws.
            throw new InvalidOperationException("Cannot convert back from LayoutData to Guid");
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// A singleton <see cref="IValueConverter" /> to bind a <see cref="Guid" /> to a <see cref="DependencyProperty" /> of <see cref="LayoutData" /> type.
    /// </summary>
    /// <example>
    /// <code lang="XAML">
    ///   &lt;Ellipse Layout:ItemsLayout.Layouts="{Binding BackingValue, Converter={x:Static Layout:GuidToLayoutDataConverter.Default}}" />
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse Layout:ItemsLayout.Layouts="{Binding BackingValue, Converter={x:Static Layout:GuidToLayoutDataConverter.Default},
    ///                                               ConverterParameter=DefaultSettings}" />
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse>
    ///       &lt;Ellipse.Resources>
    ///           &lt;MultiBinding x:Key="LayoutBinding" Converter="{x:Static Layout:GuidToLayoutDataConverter.Default}">
    ///               &lt;Binding />
    ///               &lt;MultiBinding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;Layout:FuzzySetMembershipFunction CoreLength="10"
    ///                                                           SupportLength="50" />
    ///                   &lt;/x:Array>
    ///               &lt;/MultiBinding.ConverterParameter>
    ///           &lt;/MultiBinding>
    ///       &lt;/Ellipse.Resources>
    ///
    ///       &lt;Layout:ItemsLayout.Layouts>
    ///           &lt;MultiBinding Converter="{StaticResource LayoutBinding}" />
    ///       &lt;/Layout:ItemsLayout.Layouts>
    ///   &lt;/Ellipse>
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse>
    ///       &lt;Ellipse.Resources>
    ///           &lt;MultiBinding x:Key="LayoutBinding" Converter="{x:Static Layout:GuidToLayoutDataConverter.Default}">
    ///               &lt;Binding />
    ///               &lt;MultiBinding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;Layout:FuzzySetMembershipFunction CoreLength="10"
    ///                                                           SupportLength="50" />
    ///                   &lt;/x:Array>
    ///               &lt;/MultiBinding.ConverterParameter>
    ///           &lt;/MultiBinding>
    ///       &lt;/Ellipse.Resources>
    ///
    ///       &lt;Layout:ItemsLayout.Layouts>
    ///           &lt;Binding Converter="{x:Static Layout:GuidToLayoutDataConverter.Default}">
    ///               &lt;Binding.ConverterParameter>
    ///                   &lt;Layout:LayoutSettings AutoGenerates="True">
    ///                       &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                           &lt;Layout:ReferenceEdge EdgeType="LeftStart" />
    ///                           &lt;Layout:ReferenceEdge EdgeType="LeftLength" />
    ///                       &lt;/x:Array>
    ///                   &lt;/Layout:LayoutSettings>
    ///               &lt;/Binding.ConverterParameter>
    ///           &lt;/Binding>
    ///       &lt;/Layout:ItemsLayout.Layouts>
    ///   &lt;/Ellipse>
    /// </code>
    /// </example>
    public class GuidToLayoutDataConverter : IValueConverter
    {
        #region Instancer class

        /// <summary>
        /// The singleton instance holder.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The constructor is protected and Convert and ConvertBack are virtual, so derived
            /// converters can be written, but Default always returns this base instance.
            /// </summary>
            internal static readonly GuidToLayoutDataConverter _Instance = new();
        }
        #endregion

        #region Default

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static GuidToLayoutDataConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Constructors()

        /// <summary>
        /// Prevent initialization of this type.
        /// </summary>
        protected GuidToLayoutDataConverter()
        {
        }
        #endregion

        #region Converter operations (2)

        #region Convert(object value, Type targetType, object parameter, CultureInfo culture)

        /// <summary>
        /// Converts a <see cref="Guid" /> to a new <see cref="LayoutData" />.
        /// </summary>
        /// <param name="value">The <see cref="Guid" /> identifier for this instance.</param>
        /// <param name="targetType">The expected <see cref="Type" /> to convert the output to; in this case, <see cref="LayoutData" />.</param>
        /// <param name="parameter">The <see cref="LayoutSettings" /> to use for the final <see cref="LayoutData" /> instance.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>An instance of <see cref="LayoutData" /> containing the supplied <see cref="Guid" />.</returns>
        /// <remarks>
        ///   <para>
        ///     If <paramref name="parameter" /> is a <see cref="LayoutSettings" />,
        ///     it can contain all the information of how the <paramref name="value" />
        ///     should be interpreted when an <see cref="Layout.ItemsLayout" />
        ///     is generated.
        ///   </para>
        ///   <para>
        ///     If <paramref name="parameter" /> is a <see cref="string" />,
        ///     it is appended to the <see cref="Guid" /> string in <paramref name="value" />.
        ///     This can be useful to re-use the same <paramref name="value" />
        ///     <see cref="Guid" /> for multiple <see cref="Layout.ItemsLayout" /> instances.
        ///   </para>
        ///   <para>
        ///     <paramref name="parameter" /> can also be an array of type <see cref="LayoutSettings" />
        ///     with <b>1</b> element containing the <see cref="LayoutSettings" />, or an array
        ///     of type <see cref="ValueType" /> with <b>2</b> elements containing the
        ///     <see cref="LayoutSettings" /> <b>and</b> whether or not said settings
        ///     <see cref="LayoutData.AutoGenerates" />.
        ///   </para>
        /// </remarks>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or unset value returns Binding.DoNothing and the target keeps its current
            // value. A missing parameter falls through to the value-only ID below.
            if (value is null || Equals(value, DependencyProperty.UnsetValue))
                return Binding.DoNothing;

            // The value's ToString output forms the ID, so the same value and parameter always
            // give the same ID. An empty string value with no string suffix leaves the ID empty,
            // and the LayoutData constructor then replaces it with a random GUID.
            var valueString = value.ToString();

            // Only the settings are taken from the parameter; AutoGenerates and the other options
            // keep their defaults.
            if (parameter is LayoutSettings)
                return new LayoutData(valueString, (LayoutSettings)parameter);

            // The string is appended with no separator and no settings are given. For example,
            // value "abc" with ConverterParameter=DefaultSettings gives the ID
            // "abcDefaultSettings" and null settings; this is how one value can give distinct IDs
            // to several layouts.
            if (parameter is string)
                return new LayoutData(valueString + (string)parameter);

            // Element 0 is cast directly here, so an element that is not a LayoutSettings throws
            // InvalidCastException instead of becoming null. In a two-element array, element 1
            // must be a boxed bool. Any other length throws ArgumentException.
            if (parameter is Array parameterArray)
            {
                return parameterArray.Length switch
                {
                    1 => new LayoutData(valueString, (LayoutSettings)parameterArray.GetValue(0)),
                    2 => new LayoutData(valueString, (LayoutSettings)parameterArray.GetValue(0), (bool)parameterArray.GetValue(1)),
                    _ => throw new ArgumentException("Invalid parameters for LayoutData"),
                };
            }

            // Reached only when the parameter is not a LayoutSettings, string or Array. The
            // parameter is then ignored and the value alone forms the ID.
            return new LayoutData(valueString);
        }
        #endregion

        #region ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)

        /// <summary>
        /// This method is not supported and throws a <see cref="NotSupportedException" />.
        /// </summary>
        /// <param name="value">Ignored.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>Nothing, always throws exception.</returns>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from LayoutData to Guid");
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// A singleton <see cref="IValueConverter" /> to bind a <see cref="Guid" /> to a <see cref="DependencyProperty" />
    /// of <see cref="LayoutData" /> type; this implementation combines an external <see langword="string" />
    /// identifier with the supplied <see cref="Guid" />.
    /// </summary>
    /// <example>
    /// <code lang="XAML">
    ///   &lt;Ellipse Layout:ItemsLayout.Layouts="{Binding BackingValue,
    ///                                               Converter={x:Static Layout:GuidToAmmendedIdLayoutDataConverter.Default},
    ///                                               ConverterParameter=FancyString}" />
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse Layout:ItemsLayout.Layouts="{Binding BackingValue,
    ///                                               Converter={x:Static Layout:GuidToAmmendedIdLayoutDataConverter.Default},
    ///                                               ConverterParameter={x:Array Type={x:Type sys:String}
    ///                                                                          FancyString,
    ///                                                                          Layout:DefaultSettings}}" />
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse>
    ///       &lt;Ellipse.Resources>
    ///           &lt;MultiBinding x:Key="LayoutBinding"
    ///                         Converter="{x:Static Layout:GuidToAmmendedIdLayoutDataConverter.Default}">
    ///               &lt;Binding />
    ///               &lt;MultiBinding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;Layout:FuzzySetMembershipFunction CoreLength="10"
    ///                                                           SupportLength="50" />
    ///                   &lt;/x:Array>
    ///               &lt;/MultiBinding.ConverterParameter>
    ///           &lt;/MultiBinding>
    ///       &lt;/Ellipse.Resources>
    ///
    ///       &lt;Layout:ItemsLayout.Layouts>
    ///           &lt;MultiBinding Converter="{StaticResource LayoutBinding}" />
    ///       &lt;/Layout:ItemsLayout.Layouts>
    ///   &lt;/Ellipse>
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse>
    ///       &lt;Ellipse.Resources>
    ///           &lt;MultiBinding x:Key="LayoutBinding"
    ///                         Converter="{x:Static Layout:GuidToAmmendedIdLayoutDataConverter.Default}">
    ///               &lt;Binding />
    ///               &lt;MultiBinding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;Layout:FuzzySetMembershipFunction CoreLength="10"
    ///                                                           SupportLength="50" />
    ///                   &lt;/x:Array>
    ///               &lt;/MultiBinding.ConverterParameter>
    ///           &lt;/MultiBinding>
    ///       &lt;/Ellipse.Resources>
    ///
    ///       &lt;Layout:ItemsLayout.Layouts>
    ///           &lt;Binding Converter="{x:Static Layout:GuidToAmmendedIdLayoutDataConverter.Default}">
    ///               &lt;Binding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;system:String>FancyString&lt;/system:String>
    ///                       &lt;Layout:DefaultSettings />
    ///                   &lt;/x:Array>
    ///               &lt;/Binding.ConverterParameter>
    ///           &lt;/Binding>
    ///       &lt;/Layout:ItemsLayout.Layouts>
    ///   &lt;/Ellipse>
    /// </code>
    /// <para />
    /// <code lang="XAML">
    ///   &lt;Ellipse>
    ///       &lt;Ellipse.Resources>
    ///           &lt;MultiBinding x:Key="LayoutBinding"
    ///                         Converter="{x:Static Layout:GuidToAmmendedIdLayoutDataConverter.Default}">
    ///               &lt;Binding />
    ///               &lt;MultiBinding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;Layout:FuzzySetMembershipFunction CoreLength="10"
    ///                                                           SupportLength="50" />
    ///                   &lt;/x:Array>
    ///               &lt;/MultiBinding.ConverterParameter>
    ///           &lt;/MultiBinding>
    ///       &lt;/Ellipse.Resources>
    ///
    ///       &lt;Layout:ItemsLayout.Layouts>
    ///           &lt;Binding Converter="{x:Static Layout:GuidToAmmendedIdLayoutDataConverter.Default}">
    ///               &lt;Binding.ConverterParameter>
    ///                   &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                       &lt;system:String>FancyString&lt;/system:String>
    ///                       &lt;Layout:LayoutSettings AutoGenerates="True">
    ///                           &lt;x:Array Type="{x:Type sys:ValueType}">
    ///                               &lt;Layout:ReferenceEdge EdgeType="LeftStart" />
    ///                               &lt;Layout:ReferenceEdge EdgeType="LeftLength" />
    ///                           &lt;/x:Array>
    ///                       &lt;/Layout:LayoutSettings>
    ///                   &lt;/x:Array>
    ///               &lt;/Binding.ConverterParameter>
    ///           &lt;/Binding>
    ///       &lt;/Layout:ItemsLayout.Layouts>
    ///   &lt;/Ellipse>
    /// </code>
    /// </example>
    public class GuidToAmmendedIdLayoutDataConverter : IValueConverter
    {
        #region Instancer class

        /// <summary>
        /// The singleton instance holder.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// This class declares no constructor, so other instances can be created with new
            /// alongside this shared one.
            /// </summary>
            internal static readonly GuidToAmmendedIdLayoutDataConverter _Instance = new();
        }
        #endregion

        #region Default

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static GuidToAmmendedIdLayoutDataConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Converter operations (2)

        #region Convert

        /// <summary>
        /// Converts a <see cref="Guid" /> to a new <see cref="LayoutData" />.
        /// </summary>
        /// <param name="value">The <see cref="Guid" /> identifier for this instance.</param>
        /// <param name="targetType">The expected <see cref="Type" /> to convert the output to; in this case, <see cref="LayoutData" />.</param>
        /// <param name="parameter">The <see langword="object" /> that will be used to generate or kept as-is for the final <see cref="LayoutData" /> instance.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>An instance of <see cref="LayoutData" /> containing the supplied <see cref="Guid" />.</returns>
        /// <remarks>
        ///   <para>
        ///     <b>parameter</b> must either be a <see cref="LayoutSettings" />,
        ///     an array of type <see cref="LayoutSettings" /> with <b>1</b> element containing
        ///     the <see cref="LayoutSettings" />, or an array of type <see cref="ValueType" />
        ///     with <b>2</b> elements containing the <see cref="LayoutSettings" /> <b>and</b>
        ///     whether or not said settings <see cref="LayoutData.AutoGenerates" />.
        ///   </para>
        ///   <para>
        ///     <paramref name="value" /> must also be a <see cref="string" /> as the <b>first</b>
        ///     element in an array of type <see cref="String" />. This <see langword="string" />
        ///     value is appended to the <paramref name="value" /> <see cref="Guid" /> as the final
        ///     identifier for the returned <see cref="LayoutData" /> instance.
        ///   </para>
        /// </remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed Guid value is read as its string form. Any other non-string value falls
            // through to Binding.DoNothing, and so does a missing parameter.
            if (value is Guid guidValue)
                value = guidValue.ToString();
            if (value is string && parameter is not null)
            {
                // With length 1, the value alone is the ID and element 0 supplies the settings.
                // With length 2, element 0 is appended to the value and element 1 supplies the
                // settings, so "abc" with { "-left", settings } gives "abc-left". Settings are
                // read with as, so a wrong type gives null settings. Element 0 must be a string or
                // null (null appends nothing), or the cast throws InvalidCastException.
                if (parameter is Array)
                {
                    var parameterArray = parameter as Array;

                    // Only the ID and settings come from the input, so AutoGenerates and the other
                    // options always keep their defaults for LayoutData made by this converter.
                    return parameterArray.Length switch
                    {
                        1 => new LayoutData((string)value, parameterArray.GetValue(0) as LayoutSettings),
                        2 => new LayoutData((string)value + (string)parameterArray.GetValue(0), parameterArray.GetValue(1) as LayoutSettings),
                        _ => throw new ArgumentException("Invalid parameters for LayoutData"),
                    };
                }

                // The same rules as the array branch, applied to the items of an ArrayExtension
                // when the parameter arrives as that markup extension object rather than as the
                // array it produces.
                if (parameter is ArrayExtension parameterExtension)
                {
                    var parameterItems = parameterExtension.Items;

                    return parameterItems.Count switch
                    {
                        1 => new LayoutData((string)value, parameterItems[0] as LayoutSettings),
                        2 => new LayoutData((string)value + (string)parameterItems[0], parameterItems[1] as LayoutSettings),
                        _ => throw new ArgumentException("Invalid parameters for LayoutData"),
                    };
                }
            }

            // A string or LayoutSettings passed alone as the parameter is not handled either, and
            // it also leaves the target unchanged.
            return Binding.DoNothing;
        }
        #endregion

        #region ConvertBack

        /// <summary>
        /// This method is not supported and throws a <see cref="NotSupportedException" />.
        /// </summary>
        /// <param name="value">Ignored.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>Nothing, always throws exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from LayoutData to Guid");
        }
        #endregion
        #endregion
    }
}
