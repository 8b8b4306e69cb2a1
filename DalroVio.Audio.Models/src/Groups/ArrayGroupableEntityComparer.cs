/*
 * Orders array-groupable entities by ascending ArrayGroupPosition and sorts null entries after all
 * non-null ones. One lazily created instance is shared.
 */
using System.Collections.Generic;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups
{
    public class ArrayGroupableEntityComparer : IComparer<IArrayGroupableEntity>
    {
        private static ArrayGroupableEntityComparer m_istance;
        public static ArrayGroupableEntityComparer Istance
        {
            get { return m_istance ?? (m_istance = new ArrayGroupableEntityComparer()); }
        }

        private ArrayGroupableEntityComparer()
        {
        }

        public int Compare(IArrayGroupableEntity x, IArrayGroupableEntity y)
        {
            // When both are null this returns 1, so two nulls never compare as equal.
            if (x == null)
                return 1;
            if (y == null)
                return -1;

            return x.ArrayGroupPosition.CompareTo(y.ArrayGroupPosition);
        }
    }
}
