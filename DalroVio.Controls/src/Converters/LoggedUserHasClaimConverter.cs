using Caliburn.Micro;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.WebSDK.OAuth.Models.Expressions;
using DalroVio.Controls.Interfaces;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Exposes two shared instances that differ only in whether the result is a bool or a
    /// Visibility, so the constructor stays private.
    /// </summary>
    public class LoggedUserHasClaimConverter : IValueConverter
    {
        public static LoggedUserHasClaimConverter ToBoolean => Instancer._ToBoolean;

        public static LoggedUserHasClaimConverter ToVisibility => Instancer._ToVisibility;

        private readonly returnType m_returnType;

        private enum returnType
        {
            Boolean,
            Visibility
        }

        /// <summary>
        /// The nested class delays creating the instances until one of the static properties is
        /// first read.
        /// </summary>
        private static class Instancer
        {
            internal static readonly LoggedUserHasClaimConverter _ToBoolean = new LoggedUserHasClaimConverter(returnType.Boolean);

            internal static readonly LoggedUserHasClaimConverter _ToVisibility = new LoggedUserHasClaimConverter(returnType.Visibility);
        }

        private LoggedUserHasClaimConverter(returnType returnType)
        {
            m_returnType = returnType;
        }

        /// <summary>
        /// Validates given parameter with the logged-in <see cref="WebSDK.OAuth.Responses.UserInfo"/> claim value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">Claim string with the form of "primary_secondary_..."</param>
        /// <param name="culture">The culture to use in the converter. This is not implemented.</param>
        /// <returns>
        /// A `bool` type if <see cref="LoggedUserHasClaimConverter.m_returnType"/> is <see cref="returnType.Boolean"/>
        /// or
        /// <see cref="Visibility"/> type if <see cref="LoggedUserHasClaimConverter.m_returnType"/> is <see cref="returnType.Visibility"/>.
        /// If user is NULL then `false` or <see cref="Visibility.Collapsed"/>.
        /// </returns>
	    /// <remarks>The <paramref name="value"/> argument is not used.</remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var claim = parameter?.ToString();
            if (string.IsNullOrEmpty(claim))
            {
                // An empty or missing parameter leaves the target unchanged rather than hiding it.
                return Binding.DoNothing;
            }
            var user = IoC.Get<ILoggedUserProvider>().User;
            if (user is null)
            {
                // With no logged-in user the element is denied: false or Collapsed, never Hidden.
                return m_returnType == returnType.Visibility ? Visibility.Collapsed : false;
            }
            // "|" separates claims that must all hold and "_" splits each into a primary part and
            // the rest; "a_b|c_d" gives Requires("a", ["b"]) and Requires("c", ["d"]).
            var expressions = claim.Split('|').Select(x => x.Split('_')).Select(x => ClaimExpression.Requires(x[0], x[1..])).ToList();
            // Split always yields at least one entry, so this count is never zero once the
            // empty-parameter check above has passed.
            if (expressions.Count == 0)
            {
                return true;
            }
            // Every expression must be satisfied, so the claims joined by "|" combine as AND, not
            // OR.
            var result = ClaimExpression.All(expressions)
                                        .IsSatisfiedBy(user);
            return m_returnType switch
            {
                returnType.Boolean => result,
                returnType.Visibility => result ? Visibility.Visible : Visibility.Collapsed,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Converts a value. This method is not implemented.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter. This is not implemented.</param>
        /// <returns>A converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
