/*
 * Compares the runtime type of the bound view model with a Type passed as the converter parameter
 * and reports whether they match, either as an opacity of 1 or 0.5 or as a boolean. The two shared
 * instances, Opacity and ToBoolean, differ only in the m_toBoolean flag set at construction. The
 * constructors are private, so these two are the only instances.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// Converter da ViewModel selezionato ad opacita' o a booleano
    /// </summary>
    public class SelectedViewModelToConverter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// Chooses the output kind for Convert: a boolean when true, an opacity when false; it is
        /// set once by the constructor.
        /// </summary>
        private readonly Boolean m_toBoolean;

        #endregion

        #region Properties

        /// <summary>
        /// Restituisce l'istanza per l'opacita'
        /// </summary>
        public static SelectedViewModelToConverter Opacity
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Restituisce l'istanza per il tipo Boolean
        /// </summary>
        public static SelectedViewModelToConverter ToBoolean
        {
            get { return Instancer._InstanceBoolean; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Custom constructor
        /// </summary>
        private SelectedViewModelToConverter()
        {}

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="toBoolean">True per il mode a Boolean</param>
        private SelectedViewModelToConverter(Boolean toBoolean = false)
        {
            m_toBoolean = toBoolean;
        }

        #endregion

        #region IValueConverter

        /// <inheritdoc cref="IValueConverter.Convert(object,Type,object,CultureInfo)" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no view model or no type to compare, Binding.DoNothing leaves the target's
            // current value in place.
            if (value == null || parameter == null)
            {
                return Binding.DoNothing;
            }

            // The parameter must be a Type; anything else throws InvalidCastException. The
            // comparison is exact, so a view model that derives from the parameter type counts as
            // not selected.
            Type viewType = (Type)parameter;
            Type modelType = value.GetType();

            if (m_toBoolean)
            {
                return viewType == modelType;
            }

            // The two branches mix int and double, so the result is always a boxed double: 1.0
            // when selected, 0.5 otherwise.
            return (viewType == modelType ? 1 : 0.5);
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack" />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Nested Types

        private static class Instancer
        {
            #region Fields

            /// <summary>
            /// A call with no arguments binds to the parameterless constructor, not to the one with
            /// the optional argument, so m_toBoolean keeps its default false.
            /// </summary>
            public static readonly SelectedViewModelToConverter _Instance = new SelectedViewModelToConverter();
            public static readonly SelectedViewModelToConverter _InstanceBoolean = new SelectedViewModelToConverter(true);

            #endregion
        }

        #endregion
    }
}
