using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a snapshot for a <see cref="MultiValueMultiObservableCondition"/>
    /// </summary>
    public class MultiValueMultiObservableSnapshot : Snapshot
    {
        private readonly ReadOnlyCollection<ReadOnlyCollection<object>> m_Values;

        /// <summary>
        /// The captured value sets, one for each observable
        /// </summary>
        public ReadOnlyCollection<ReadOnlyCollection<object>> Values
        {
            get => m_Values;
        }

        /// <summary>
        /// The token associated with this snapshot
        /// </summary>
        public new MultiObservableConditionToken Token
        {
            get => (MultiObservableConditionToken)base.Token;
        }

        /// <summary>
        /// Constructs a snapshot with the specified <paramref name="timestamp"/> and <paramref name="token"/>
        /// </summary>
        /// <param name="timestamp">The timestamp</param>
        /// <param name="token">The token</param>
        /// <param name="values">The values to capture</param>
        public MultiValueMultiObservableSnapshot(DateTime timestamp, MultiObservableConditionToken token, params object[][] values)
            : base(timestamp, token)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            if (values.Length < 1) throw new ArgumentException("At least a set of values should be provided", nameof(values));
            for (int i = 0; i < values.Length; i++)
            {
                // Null or empty sets are rejected one at a time, each with its index in the
                // parameter name.
                if (values[i] == null) throw new ArgumentNullException($"{nameof(values)}[{i}]");
                if (values[i].Length < 1) throw new ArgumentException("At least a value should be provided", $"{nameof(values)}[{i}]");
            }
            var valueInternalList = new List<ReadOnlyCollection<object>>();
            foreach (var set in values)
            {
                // The inner sets are wrapped but not copied, so edits to the caller's arrays show
                // through Values.
                valueInternalList.Add(set.AsReadOnly());
            };
            m_Values = valueInternalList.AsReadOnly();
        }
    }
}
