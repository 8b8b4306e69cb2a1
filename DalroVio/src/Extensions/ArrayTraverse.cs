/*
 * Walks the index tuples of a multi-dimensional array odometer-style, dimension 0 changing
 * fastest. The caller reads Position, which starts at all zeros, then calls Step until it returns
 * false.
 */
using System;

namespace DalroVio.Extensions
{
    class ArrayTraverse
    {
        public int[] Position;
        private int[] maxLengths;

        public ArrayTraverse(Array array)
        {
            maxLengths = new int[array.Rank];
            for (int i = 0; i < array.Rank; ++i)
            {
                maxLengths[i] = array.GetLength(i) - 1;
            }
            Position = new int[array.Rank];
        }

        /// <summary>
        /// For a 2x3 array Position goes (0,0), (1,0), (0,1), (1,1), (0,2), (1,2), then Step
        /// returns false and leaves Position unchanged.
        /// </summary>
        public bool Step()
        {
            for (int i = 0; i < Position.Length; ++i)
            {
                if (Position[i] < maxLengths[i])
                {
                    Position[i]++;
                    for (int j = 0; j < i; j++)
                    {
                        Position[j] = 0;
                    }
                    return true;
                }
            }
            return false; // no steps (more)
        }
    }
}
