/*
 * Lazily splits collections into batches. Each batch holds at most maxCollectionsCount items, and
 * the sum of their GetExpectedPackageSize values stays at or below maxPackageSize. Input order is
 * kept, and each yielded batch is a new list that is not changed afterwards.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Extensions
{
    public static class RCPAdvParametersCollectionExtensions
    {
        public static IEnumerable<List<T>> SplitBySize<T>(this IEnumerable<T> collections, int maxPackageSize, int maxCollectionsCount) where T : BaseRCPAdvParametersCollection
        {
            int packageExpectedSize = 0;
            List<T> collectionsToSend = new List<T>();

            foreach (T collection in collections)
            {
                int expectedSize = collection.GetExpectedPackageSize();
                // The limits are checked before adding. With maxPackageSize 100 and sizes 40, 50
                // and 30: 40 + 50 = 90 fits, but 90 + 30 = 120 does not, so [40, 50] is yielded
                // and 30 starts the next batch.
                if ((collectionsToSend.Count >= maxCollectionsCount) || ((packageExpectedSize + expectedSize) > maxPackageSize))
                {
                    // This path is reached with an empty batch only when a single item is larger
                    // than maxPackageSize on its own, or when maxCollectionsCount is 0 or less.
                    // The exception surfaces during enumeration, after any earlier batches have
                    // already been yielded.
                    if (collectionsToSend.Count == 0)
                    {
                        throw new System.OutOfMemoryException("The request size is too much");
                    }
                    else
                    {
                        yield return collectionsToSend;

                        // A fresh list is needed because the list just yielded now belongs to the
                        // caller.
                        collectionsToSend = new List<T>();
                        packageExpectedSize = 0;
                    }
                }

                collectionsToSend.Add(collection);
                packageExpectedSize += expectedSize;
            }

            // Sends the remainder. An empty input yields no batch at all.
            if (collectionsToSend.Count != 0)
            {
                yield return collectionsToSend;
            }
        }
    }
}
