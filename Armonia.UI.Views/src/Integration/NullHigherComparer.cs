/*
 * Sorts null values after every non-null value in both directions of comparison. Non-null pairs
 * are left to Comparer.Default. For example, an ascending sort of null, 3, 1 gives 1, 3, null.
 */
using System.Collections;

namespace Armonia.UI.Views.Integration
{
    public class NullHigherComparer : IComparer
    {
        public static NullHigherComparer Default => Instancer._Instance;

        #region IComparer Members

        public int Compare(object x, object y)
        {
            // null check goes here
            if (x == null)
                return (y != null) ? 1 : 0;
            else if (y == null)
                return -1;

            // Non-null pairs must be comparable by Comparer.Default, which throws
            // ArgumentException when neither value implements IComparable.
            return Comparer.Default.Compare(x, y);
        }

        #endregion

        #region Singleton

        static class Instancer
        {
            internal static readonly NullHigherComparer _Instance = new NullHigherComparer();
        }

        #endregion
    }
}
