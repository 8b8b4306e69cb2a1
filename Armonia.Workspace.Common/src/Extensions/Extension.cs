/*
 * Helpers that pick the first type implementing a generic interface closed over a given type
 * argument, and that empty lists from the end, the thread-safe one under a write token.
 */
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

namespace Armonia.Workspace.Common.Extensions
{
    public static class Extension
    {
        static public Type FindTypeImplementingAGenericInterfaceClosure(this IEnumerable<Type> typeList, Type genericInterfaceType, Type closureType)
        {
            // Any generic argument may match closureType, not just the first; null comes back when
            // no type qualifies.
            return typeList.FirstOrDefault(t => t.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericInterfaceType && i.GetGenericArguments().Contains(closureType)));
        }

        public static void RemoveAll(this IList list)
        {
            // Removing the last item each pass avoids shifting the remaining elements.
            while (list.Count > 0)
                list.RemoveAt(list.Count - 1);
        }

        public static void RemoveAll(this IThreadSafeList list)
        {
            using (var writeToken = list.Lock.CreateWriteToken())
            {
                // Acquired before the loop so every count check and removal runs under the write
                // token.
                writeToken.Acquire();

                while (list.Count > 0)
                    list.RemoveAt(list.Count - 1);
            }
        }

    }
}
