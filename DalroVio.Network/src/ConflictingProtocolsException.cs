/*
 * Builds an exception that reports pairs of conflicting protocol entries. The message is built
 * from the pairs before the base constructor runs, and the pairs are then kept in the Entries
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.Extensions;

namespace DalroVio.Network
{
    public class ConflictingProtocolsException : Exception
    {
        #region Private Functions

        private static string GetMessage(IEnumerable<Tuple<HandleableEntry, HandleableEntry>> entries)
        {
            // The count chooses the noun: 1 gives "1 conflicting entry:", and 3 gives "3
            // conflicting entries:".
            int count = entries.Count();

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Protocols generated {0} conflicting {1}:",
                count,
                count == 1 ? "entry" : "entries");

            foreach (Tuple<HandleableEntry, HandleableEntry> entry in entries)
            {
                // Each pair is written as "first -> second", followed by a line break.
                sb.AppendFormat("{0} -> {1}", entry.Item1, entry.Item2);
                sb.AppendLine();
            }
            
            return sb.ToString();
        }

        #endregion

        #region Public Properties

        public IEnumerable<Tuple<HandleableEntry, HandleableEntry>> Entries { get; private set; }

        #endregion

        #region Constructor

        public ConflictingProtocolsException(IEnumerable<Tuple<HandleableEntry, HandleableEntry>> conflictingEntries) : 
            base(GetMessage(conflictingEntries))
        {
            // ToArray copies the pairs, so later changes to the caller's sequence do not alter
            // Entries.
            Entries = conflictingEntries.ToArray().AsReadOnly();
        }

        #endregion
    }
}
