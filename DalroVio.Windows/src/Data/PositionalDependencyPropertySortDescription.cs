/*
 * Compares items by a dependency property value as its base class does, but breaks ties by the
 * items' positions in the source list, so items with equal values keep the list's order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    public class PositionalDependencyPropertySortDescription : DependencyPropertySortDescription
    {
        #region Public Constructors

        public PositionalDependencyPropertySortDescription()
        {
        }

        public PositionalDependencyPropertySortDescription(DependencyProperty dependencyProperty)
            : base(dependencyProperty)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override Func<object, object, int> GetCompareFunction(CollectionViewSource source)
        {
            IComparer comparer = Comparer;
            ListSortDirection direction = Direction;
            DependencyProperty property = DependencyProperty;

            return (x, y) =>
                {
                    DependencyObject o1 = x as DependencyObject;
                    DependencyObject o2 = y as DependencyObject;
                    if (o1 == null || o2 == null || property == null)
                    {
                        return 0;
                    }

                    object value1 = o1.GetValue(property);
                    object value2 = o2.GetValue(property);
                    int result = (comparer ?? System.Collections.Comparer.Default).Compare(value1, value2);
                    // Tie-break example: two items both holding 5, at list indices 2 and 7, give a
                    // negative result. Ascending then puts the index-2 item first, and descending,
                    // after negation, puts it last.
                    if (result == 0)
                    {
                        // Source is read on every comparison rather than copied with the other
                        // settings; if it is not an IList, ties stay 0.
                        IList list = source.Source as IList;
                        if (list != null)
                            result = Comparer<int>.Default.Compare(list.IndexOf(x), list.IndexOf(y));
                    }

                    return direction == ListSortDirection.Ascending ? result : -result;
                };
        }

        /// <summary>
        /// Clones must be of this type so that they keep the positional tie-break.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new PositionalDependencyPropertySortDescription();
        }

        #endregion Public Methods
    }
}
