/*
 * Filters a collaborator collection for display. It applies an optional exact-role filter, taken
 * from the converter parameter, and an optional case-insensitive substring match on name, surname
 * or email. The filters are composed lazily with LINQ and evaluated once, inside a try block.
 * Default returns the filtered list and Count returns the number of matches. These are the only
 * two instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.WebSDK.CloudProjects.Enums;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// This converter accepts three inputs: the collection of the elements (first) and the filtering string (third).
    /// If the filtering string is empty or whitespace, the list is not filtered by text.
    /// </summary>
    public class CollaboratorsToFilteredTypeMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Chooses the shape of the output. The same filtering logic serves both the list binding
        /// and the count binding.
        /// </summary>
        private enum ResultType
        {
            /// <summary>
            /// Result of the conversion should be the filtered collection.
            /// Used by collaboratorsListView.
            /// </summary>
            List,

            /// <summary>
            /// Result of the conversion should be the filtered collection count.
            /// Used b filteredCollaboratorsNumberLabel.
            /// </summary>
            Count
        }

        #region Private members

        /// <summary>
        /// Set only by the private constructor, so each singleton keeps its mode for its whole
        /// lifetime.
        /// </summary>
        private ResultType m_resultType = ResultType.List;

        #endregion
        #region Global singletons

        public static CollaboratorsToFilteredTypeMultiConverter Default => Instancer._default;
        public static CollaboratorsToFilteredTypeMultiConverter Count => Instancer._toCount;

        #endregion
        #region Constructors

        private CollaboratorsToFilteredTypeMultiConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }

        #endregion
        #region IMultiValueConverter Members

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly three values are required. Only the first (the collection) and the third
            // (the filter text) are read.
            if (value == null || value.Length != 3)
                return System.Windows.Data.Binding.DoNothing;
            object result;
            try
            {
                IEnumerable<Collaborator> collaboratorsList = value[0] as IEnumerable<Collaborator>;
                // A null filter is rejected here, because a null value does not match a string
                // pattern. An empty string passes and disables text filtering.
                if (collaboratorsList == null || !(value[2] is string filter))
                    return System.Windows.Data.Binding.DoNothing;
                // A SharedRole parameter keeps only collaborators with exactly that role. Any
                // other parameter, including null, keeps all roles.
                if(parameter is SharedRole roleFilter)
                    collaboratorsList = collaboratorsList.Where(c => c.Role == roleFilter);
                if (!string.IsNullOrWhiteSpace(filter))
                {
                    // Example: the filter " AB " becomes "ab", which then matches any surname or
                    // email containing "Ab", "aB" or "ab" anywhere.
                    filter = filter.Trim().ToLowerInvariant();
                    // Null name, surname or email fields are skipped instead of being lowercased,
                    // so they can never cause a match.
                    collaboratorsList = collaboratorsList.Where(c => (c.Name != null && c.Name.ToLowerInvariant().Contains(filter)) ||
                                (c.Surname != null && c.Surname.ToLowerInvariant().Contains(filter)) ||
                                (c.Email != null && c.Email.ToLowerInvariant().Contains(filter)));
                }
                // ToList or Count forces the deferred query to run here, inside the try block. Any
                // exception raised while enumerating the source or the predicates therefore
                // becomes Binding.DoNothing.
                result = m_resultType == ResultType.Count ? collaboratorsList.Count() : collaboratorsList.ToList();
            }
            catch
            {
                result = System.Windows.Data.Binding.DoNothing;
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly CollaboratorsToFilteredTypeMultiConverter _default = new CollaboratorsToFilteredTypeMultiConverter(ResultType.List);
            internal static readonly CollaboratorsToFilteredTypeMultiConverter _toCount = new CollaboratorsToFilteredTypeMultiConverter(ResultType.Count);
        }

        #endregion
    }
}
