/*
 * Orders equalizer filters by their Frequency.EditableState values; a null filter sorts before any
 * non-null one and two nulls compare equal, so nulls come first in a sorted list.
 */
namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    using System;
    using System.Collections.Generic;
    using Interfaces;
    
    public class EqualizerFilterComparerByFrequency : IComparer<IEqualizerFilter>
    {
        #region IComparer Implementation

        public int Compare(IEqualizerFilter x, IEqualizerFilter y)
        {
            int result = 0;
            if (x != null || y != null)
                if (x != null && y != null)
                    result = x.Frequency.EditableState.CompareTo(y.Frequency.EditableState);
                else
                    result = x != null ? 1 : -1;
            return result;
        }
        #endregion
    }
}
