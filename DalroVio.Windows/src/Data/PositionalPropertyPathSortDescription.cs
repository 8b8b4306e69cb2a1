/*
 * Orders items by a value read through a PropertyPath, using the GetValue extension from
 * DalroVio.Windows.Extensions, and breaks ties by position in the source list.
 */
using DalroVio.Windows.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    public class PositionalPropertyPathSortDescription : PropertyPathSortDescription
    {
        #region Public Constructors

        public PositionalPropertyPathSortDescription()
        {
        }

        public PositionalPropertyPathSortDescription(PropertyPath path)
            : base(path)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override Func<object, object, int> GetCompareFunction(CollectionViewSource source)
        {
            IComparer comparer = Comparer;
            ListSortDirection direction = Direction;
            PropertyPath path = Path;

            return (x, y) =>
                {
                    DependencyObject o1 = x as DependencyObject;
                    DependencyObject o2 = y as DependencyObject;
                    // Only DependencyObject items are compared; any other item, or a missing Path,
                    // makes the pair compare as equal.
                    if (o1 == null || o2 == null || path == null)
                    {
                        return 0;
                    }

                    object value1 = o1.GetValue(path);
                    object value2 = o2.GetValue(path);
                    int result = (comparer ?? System.Collections.Comparer.Default).Compare(value1, value2);
                    // Equal values fall back to source index order, with Source read at compare
                    // time; the direction is then applied to the tie-break as well.
                    if (result == 0)
                    {
                        IList list = source.Source as IList;
                        if (list != null)
                            result = Comparer<int>.Default.Compare(list.IndexOf(x), list.IndexOf(y));
                    }

                    return direction == ListSortDirection.Ascending ? result : -result;
                };
        }

        /// <summary>
        /// Freezable cloning needs an instance of this exact type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new PositionalPropertyPathSortDescription();
        }

        #endregion Public Methods
    }
}
