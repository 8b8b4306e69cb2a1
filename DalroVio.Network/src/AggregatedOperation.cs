/*
 * Holds a list of operations, possibly nested, and answers questions over the flattened tree.
 * Construction accepts no operations at all and then leaves the list empty, but it rejects a null
 * entry. _Add appends later operations without any null or duplicate check. Contains searches the
 * flattened leaves built by GetAllSubOperations.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

namespace DalroVio.Network
{
   public class AggregatedOperation : BaseAggregatedOperation
   {
      readonly List<Operation> m_Operations;

      public override IEnumerable<Operation> Operations
      {
         get { return m_Operations.AsReadOnly(); }
      }

      internal AggregatedOperation(params Operation[] operations)
      {
         m_Operations = new List<Operation>();
         if (operations != null && operations.Length > 0)
         {
            for (int i = 0; i < operations.Length; i++)
            {
               Operation operation = operations[i];
               if (operation != null)
               {
                  m_Operations.Add(operation);
               }
               else
               {
                  // The null entry is named by its index, e.g. operations[2].
                  throw new ArgumentNullException($"{nameof(operations)}[{i}]");
               }
            }
         }
      }

      internal void _Add(Operation operation)
      {
         m_Operations.Add(operation);
      }

      /// <summary>
      /// True when any sub-operation, at any depth, is a T that the predicate (when given) accepts.
      /// </summary>
      public bool Contains<T>(Func<T, bool> predicate = null) where T : Operation
      {
         // Aggregates are dropped before the type filter, so only leaf operations are tested; a
         // null predicate accepts every T.
         return GetAllSubOperations(false).OfType<T>().Any(o => predicate == null || predicate(o));
      }

      public Operation[] GetAllSubOperations(bool keepAggregated = true)
      {
         List<Operation> subOperations = new List<Operation>();
         // When aggregates are kept, each one is listed just before its own children.
         foreach (Operation c in m_Operations)
         {
            if (c is AggregatedOperation aggregated)
            {
               if (keepAggregated)
               {
                  subOperations.Add(c);
               }
               // Inner levels receive the same flag, so nested aggregates at any level appear
               // only when keepAggregated is true.
               subOperations.AddRange(aggregated.GetAllSubOperations(keepAggregated));
            }
            else
            {
               subOperations.Add(c);
            }
         }
         return subOperations.ToArray();
      }
   }
}
