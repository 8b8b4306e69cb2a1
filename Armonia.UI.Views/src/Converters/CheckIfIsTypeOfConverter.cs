using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// <para>This converter checks if the type of a value is of a specified type.</para>
    /// <para>This allows us to define a style based on the type of the value.</para>
    /// <para>Useful when inside a Content Control, overly on the explicit data type definition.</para>
    /// </summary>
    public class CheckIfIsTypeOfConverter : IValueConverter
    {
        public static CheckIfIsTypeOfConverter Default
        {
            get { return Instancer._Instance; }
        }

        public static CheckIfIsTypeOfConverter ToNot
        {
            get { return Instancer._ToNot; }
        }

        public static CheckIfIsTypeOfConverter ToVisibility
        {
            get { return Instancer._ToVisibility; }
        }

        public static CheckIfIsTypeOfConverter ToNotVisibility
        {
            get { return Instancer._ToNotVisibility; }
        }

        /// <summary>
        /// Nested holder so the four shared instances are created on first use of any of them; the
        /// private constructor keeps these the only instances.
        /// </summary>
        private static class Instancer
        {
            internal static readonly CheckIfIsTypeOfConverter _Instance = new CheckIfIsTypeOfConverter(ReturnType.Default );
            internal static readonly CheckIfIsTypeOfConverter _ToNot = new CheckIfIsTypeOfConverter(ReturnType.NotBoolean );
            internal static readonly CheckIfIsTypeOfConverter _ToNotVisibility = new CheckIfIsTypeOfConverter(ReturnType.NotVisibility );
            internal static readonly CheckIfIsTypeOfConverter _ToVisibility = new CheckIfIsTypeOfConverter(ReturnType.Visibility );
        }

        private enum ReturnType
        {
            Default,
            NotBoolean,
            Visibility,
            NotVisibility
        }


        #region Internal Use

        private readonly ReturnType m_returnType;

        private CheckIfIsTypeOfConverter(ReturnType returnType)
        {
            m_returnType = returnType;
        }


        private object getReturnType( bool result )
        {
            switch (m_returnType)
            {
                case ReturnType.Default:
                    return result;

                case ReturnType.NotBoolean:
                    return !result;

                case ReturnType.Visibility:
                    return result ? Visibility.Visible : Visibility.Collapsed;

                case ReturnType.NotVisibility:
                    // Collapsed, not Hidden, so the element takes no layout space.
                    return result ? Visibility.Collapsed : Visibility.Visible;

                default:
                    return result;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No check is defined, just return false
            if (parameter == null)
                return getReturnType( false );

            // If a single type is defined, validate only against this type
            var type = parameter as Type;
            if (type != null)
                return getReturnType( type.IsInstanceOfType(value) );

            // If an enumerable is defined, validate that the value is of all the indicated types
            var types = parameter as IEnumerable;
            if (types == null)
                return getReturnType( false );

            // Entries of the list that are not Type are dropped silently, so a list holding only
            // strings or nulls counts as empty and yields false.
            var typeList = types.OfType<Type>().ToList();

            // An empty list must give false; All on an empty sequence is true, so without the
            // Count check every value would match.
            return getReturnType( typeList.Count > 0 && typeList.All( x => x.IsInstanceOfType( value ) ) );
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a result cannot be turned back into a value.
            throw new NotSupportedException();
        }

        #endregion
    }
}
