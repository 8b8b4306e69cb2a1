/*
 * Lists the ancestors of an IChildBase by following Parent links. The converter parameter is a
 * '|'-separated option string read case-insensitively. "includeMe" adds the starting object, and
 * "bottomUp" keeps the nearest-first order; without it the sequence is reversed so the root comes
 * first. Enumerate produces the chain lazily and reverse materializes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Interfaces;

namespace Armonia.UI.Views.Converters
{
    public class EnumerateUpConverter : IValueConverter
    {
        public static EnumerateUpConverter Default => Instancer._Instance;
        EnumerateUpConverter()
        {
        }
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-IChildBase value gives an empty sequence rather than DoNothing, so an items
            // control simply shows nothing.
            if(!(value is IChildBase child))
                return Enumerable.Empty<object>();

            parseParameter(parameter, out bool includeMe, out bool bottomUp);
            var enumerated = Enumerate(child, includeMe);
            if (!bottomUp)
                enumerated = reverse(enumerated);

            return enumerated;
        }

        /// <summary>
        /// Inserting each item at index 0 reverses the order. For example, B, A becomes A, B, and
        /// the lazy chain is fully evaluated at this point.
        /// </summary>
        static IEnumerable reverse(IEnumerable enumerable)
        {
            var list = new List<object>();
            foreach(var o in enumerable)
            {
                list.Insert(0, o);
            }
            return list;
        }

        /// <summary>
        /// Example: "IncludeMe|BottomUp" sets both flags, while null or "other" sets neither.
        /// Tokens are not trimmed, so "includeMe | bottomUp" sets neither.
        /// </summary>
        void parseParameter(object parameter, out bool includeMe, out bool bottomUp)
        {
            includeMe = false;
            bottomUp = false;
            var param = parameter?.ToString();
            if (param == null)
                return;

            var split = param.Split('|');
            includeMe = split.Any(x => x.Equals(nameof(includeMe), StringComparison.OrdinalIgnoreCase));
            bottomUp = split.Any(x => x.Equals(nameof(bottomUp), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The chain is yielded nearest first. For C whose parent is B, whose parent is A, whose
        /// parent is null, Enumerate(C, false) yields B then A. A parent that is not an IChildBase
        /// is still yielded and ends the walk.
        /// </summary>
        public IEnumerable Enumerate(IChildBase child, bool includeMe)
        {
            if (includeMe)
                yield return child;
            if (child.Parent == null)
                yield break;

            yield return child.Parent;

            if (!(child.Parent is IChildBase parent))
                yield break;
            foreach(var x in Enumerate(parent, false))
            {
                yield return x;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly EnumerateUpConverter _Instance = new EnumerateUpConverter();
        }

        #endregion
    }
}
