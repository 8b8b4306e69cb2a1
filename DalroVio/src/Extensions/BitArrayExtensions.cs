/*
 * Exposes a BitArray's bits as a typed sequence of bools and passes that sequence to the
 * IEnumerable<bool> overload of ToBitwise<T>.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalroVio.Extensions
{
    public static class BitArrayExtensions
    {
        public static IEnumerable<bool> GetEnumerable(this BitArray arr)
        {
            foreach (bool item in arr)
            {
                yield return item;
            }
        }

        public static T ToBitwise<T>(this BitArray arr)
        {
           return arr.GetEnumerable().ToBitwise<T>();
        }
    }
}
