using System.Collections.Generic;

namespace it.aldalia.util.math
{
    /// <summary>
    /// Combinatorics helpers.
    /// </summary>
    public static class CombinatoryCalculus
    {
        /// <summary>
        /// Every ordered selection of length elements out of items (each position used once), in
        /// the order of the source: Permute({a, b}, 2) gives {a, b}, {b, a}.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Permute<T>(IList<T> items, int length)
        {
            List<IEnumerable<T>> result = new List<IEnumerable<T>>();
            Permute(items, length, new List<T>(), new bool[items.Count], result);
            return result;
        }

        private static void Permute<T>(IList<T> items, int length, List<T> current, bool[] used, List<IEnumerable<T>> result)
        {
            if (current.Count == length)
            {
                result.Add(new List<T>(current));
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (used[i])
                    continue;
                used[i] = true;
                current.Add(items[i]);
                Permute(items, length, current, used, result);
                current.RemoveAt(current.Count - 1);
                used[i] = false;
            }
        }
    }
}
