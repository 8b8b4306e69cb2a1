using System;
using System.Collections.ObjectModel;

namespace DalroVio.Events.Extensions
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// A read-only view of the array; later changes to the array show through it.
        /// </summary>
        public static ReadOnlyCollection<T> AsReadOnly<T>(this T[] array)
        {
            return Array.AsReadOnly(array);
        }
    }
}
